/*
 * Switches a room between several lighting setups. Each setup has its own baked lightmap textures,
 * light probes, per-renderer lightmap placement, lights, ambient colour and object groups.
 * RefreshLightMaps turns each setup's textures into LightmapData, and it must run before SetConfig
 * applies a setup to LightmapSettings. ConfigureLightsAndObjects enables only the chosen setup's
 * lights. In its baking mode it also swaps renderers to an invisible material and records their
 * previous state in a shared list, which RestoreRendererStates replays afterwards. A named
 * override can temporarily replace the base setup, which is remembered and restored when the
 * override is cleared.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Events;
using Assets.Scripts.Lightmapping;
using Assets.Scripts.Utility;
using UnityEngine;
using UnityEngine.Rendering;
using Logger = log4net.ILog;

public class LightmapRoom : MonoBehaviour
{
    protected static Logger logger = log4net.LogManager.GetLogger(typeof (LightmapRoom));

    [Tooltip("Baking shader should be the Unity Standard shader because it supports coloured bounces, etc.")]
    public Shader BakingShader;

    [Tooltip(
        "Should be a material that uses the KT/Lightmapping/Invisible shader. This will enable turning on/off objects while ensuring they always have a spot in the lightmap texture."
        )]
    public Material BakingInvisibleMaterial;

    [Tooltip(
        "Objects like light glows and other renderers that may incorrectly block indirect lighting (even when cast shadows is off) should be listed here."
        )]
    public GameObject[] BakingDisabledObjects;

    /// <summary>
    /// Index into LightingConfigs applied in Awake; it is skipped when the index is not below the
    /// array length.
    /// </summary>
    public int DefaultLightingConfig = 0;
    public LightConfiguration[] LightingConfigs;
    public LightmapTextureResolution[] LightmapTexResolutions;
    public LightmapColourNotes[] Notes;
    public int AndroidMaxResolution = 2048;

    /// <summary>
    /// Filled only by a baking call to ConfigureLightsAndObjects and emptied by
    /// RestoreRendererStates().
    /// </summary>
    protected List<OriginalRendererState> bakingOriginalRenderStates = new List<OriginalRendererState>();

    /// <summary>
    /// The setup to return to when the override is cleared.
    /// </summary>
    protected string baseConfigName;
    /// <summary>
    /// A non-empty value means an override is active, which makes SetConfig(string) without
    /// isOverride only record the base name.
    /// </summary>
    protected string overrideConfigName;

    // Properties

    public LightConfiguration CurrentLightingConfig { get; protected set; }

    public bool LightsOn
    {
        get
        {
            // Before any setup is applied, the room counts as lit.
            var result = true;
            if (CurrentLightingConfig != null)
            {
                result = CurrentLightingConfig.RoomLightsOn;
            }
            return result;
        }
    }

    // Methods

    protected virtual void Awake()
    {
        // Builds LightMaps first, because the SetConfig call below assigns config.LightMaps to
        // LightmapSettings.
        RefreshLightMaps();

        if (LightingConfigs != null && LightingConfigs.Length > DefaultLightingConfig)
        {
            SetConfig(LightingConfigs[DefaultLightingConfig], true);
        }
    }

    /// <summary>
    /// Runs only when the first setup has textures; in that case every setup is processed the same
    /// way.
    /// </summary>
    [ContextMenu("Refresh LightMaps")]
    public void RefreshLightMaps()
    {
        if (UseLightMapping())
        {
            foreach (var lightingConfig in LightingConfigs)
            {
                foreach (var light in lightingConfig.Lights)
                {
                    // Marks every light of every setup as already baked into lightmaps.
                    light.alreadyLightmapped = true;
                }

                if (lightingConfig.LightMapTextures.Contains(null))
                {
                    Debug.LogErrorFormat("Config {0} has null lightmap textures. Removing null textures...",
                        lightingConfig.Name);
                    // If any textures are null, unity will scream and burst (hang during scene load)
                    lightingConfig.LightMapTextures =
                        lightingConfig.LightMapTextures.Where(t => t != null).ToArray();
                }

                // Renderers' stored lightmapIndex values point into this array, so it is ordered
                // by the numbers in the texture names. Natural sort puts "...-2" before "...-10",
                // which plain string order would not.
                lightingConfig.LightMapTextures = lightingConfig.LightMapTextures
                    .OrderBy(t2d => t2d.name, new NaturalSortComparer<string>(true))
                    .ToArray();

                // One LightmapData per texture, with only the colour (lightmapFar) texture filled;
                // this matches the NonDirectional mode set in SetConfig.
                lightingConfig.LightMaps = new LightmapData[lightingConfig.LightMapTextures.Length];

                for (var lightMapId = 0; lightMapId < lightingConfig.LightMapTextures.Length; lightMapId++)
                {
                    lightingConfig.LightMaps[lightMapId] = new LightmapData();
                    lightingConfig.LightMaps[lightMapId].lightmapFar = lightingConfig.LightMapTextures[lightMapId];
                }
            }
        }
    }

    /// <summary>
    /// Only setup 0 is inspected; if it has no textures, all lightmap handling is skipped even when
    /// other setups have textures.
    /// </summary>
    protected bool UseLightMapping()
    {
        return LightingConfigs != null && LightingConfigs.Length > 0 && LightingConfigs[0].LightMapTextures.Length > 0;
    }

    /// <summary>
    /// Ids at or past the array length are ignored; this path does not check for an active
    /// override.
    /// </summary>
    public virtual void SetConfig(int id)
    {
        if (LightingConfigs.Length > id)
        {
            SetConfig(LightingConfigs[id]);
        }
    }

    /// <summary>
    /// Example: with override "Alarm" active, SetConfig("Night") changes nothing on screen and only
    /// stores "Night" as the base, which ClearOverrideConfig later applies. Names must match
    /// exactly, and the first match wins.
    /// </summary>
    public virtual void SetConfig(string configName, bool isOverride = false)
    {
        if (string.IsNullOrEmpty(overrideConfigName) || isOverride)
        {
            var found = false;
            for (var index = 0; index < LightingConfigs.Length; index++)
            {
                var lightConfiguration = LightingConfigs[index];
                if (lightConfiguration.Name == configName)
                {
                    SetConfig(lightConfiguration);
                    found = true;
                    break;
                }
            }
            if (!found)
            {
                logger.WarnFormat("Trying to set light config to \"{0}\", but no config of that name was found!",
                    configName);
            }
        }
        else
        {
            baseConfigName = configName;
        }
    }

    /// <summary>
    /// The current name is captured as the base only when no override is active yet. Stacking "A"
    /// then "B" over base "Day" therefore still returns to "Day".
    /// </summary>
    public void SetOverrideConfig(string name)
    {
        if (string.IsNullOrEmpty(overrideConfigName))
        {
            baseConfigName = CurrentLightingConfig != null ? CurrentLightingConfig.Name : null;
        }
        overrideConfigName = name;
        SetConfig(overrideConfigName, true);
    }

    public void ClearOverrideConfig()
    {
        // If the override is cleared, go back to the base config
        overrideConfigName = null;
        // If no base was ever recorded, this looks up a null name, which usually finds nothing and
        // only logs a warning, leaving the lights as they are.
        SetConfig(baseConfigName);
    }

    public virtual void SetConfig(LightConfiguration config, bool initialState = false)
    {
        // This needs to be set first since ConfigureLightsAndObjects, which is called below, needs to know what it is.
        // 	This is used to check whether the lights are on or off.

        CurrentLightingConfig = config;

        // An empty or null-first lightmap array is logged but still assigned.
        if (UseLightMapping())
        {
            if (config.LightMaps.Length == 0 || config.LightMaps[0] == null)
            {
                logger.ErrorFormat("Trying to set lightmap with an empty texture array! Configuration: {0}", config.Name);
            }
            LightmapSettings.lightmaps = config.LightMaps;
            LightmapSettings.lightProbes = config.LightProbes;
            LightmapSettings.lightmapsMode = LightmapsMode.NonDirectional;
            // Gives each renderer the atlas index and scale/offset it had when this setup was
            // baked, since every setup's atlas layout can differ.
            ApplyRendererInfo(config.RendererInfoData);
        }

        // Runtime mode; only callers that pass isBaking true get the baking material swap.
        ConfigureLightsAndObjects(config, false);

        // initialState is true only for the default setup applied in Awake, letting listeners tell
        // the first state from later switches.
        if (config.RoomLightsOn)
        {
            if (EnvironmentEvents.OnLightsOn != null)
            {
                EnvironmentEvents.OnLightsOn(initialState);
            }
        }
        else
        {
            if (EnvironmentEvents.OnLightsOff != null)
            {
                EnvironmentEvents.OnLightsOff(initialState);
            }
        }
    }

    /// <summary>
    /// Each entry's renderer must be non-null; lightmapOffsetScale is copied into Unity's
    /// lightmapScaleOffset.
    /// </summary>
    private static void ApplyRendererInfo(RendererInfo[] infos)
    {
        for (var index = 0; index < infos.Length; index++)
        {
            var rendererInfo = infos[index];
            rendererInfo.renderer.lightmapIndex = rendererInfo.lightmapIndex;
            rendererInfo.renderer.lightmapScaleOffset = rendererInfo.lightmapOffsetScale;
        }
    }

    /// <summary>
    /// Configures the lights and objects based on a passed in lightmapConfig
    /// </summary>
    public virtual void ConfigureLightsAndObjects(LightConfiguration activeConfig, bool isBaking)
    {
        // Switch to static ambient mode so our configs decide the lighting
        RenderSettings.ambientMode = AmbientMode.Flat;

        // Baking uses a separate ambient colour and intensity from runtime.
        if (isBaking)
        {
            RenderSettings.ambientLight = activeConfig.BakingAmbient;
            RenderSettings.ambientIntensity = activeConfig.BakingAmbientIntensity;
        }
        else
        {
            RenderSettings.ambientLight = activeConfig.Ambient;
            RenderSettings.ambientIntensity = activeConfig.AmbientIntensity;
        }

        // Turn off all the lights
        foreach (var lightingConfig in LightingConfigs)
        {
            // Lights of every setup are switched off first, so only the active setup's lights stay
            // on afterwards.
            foreach (var light in lightingConfig.Lights)
            {
                light.enabled = false;
            }

            // Re-enable all the lightmap inactive gameobjects because their graphics are included in the lightmap when the light is off!
            foreach (var lightmapInactiveGameObject in lightingConfig.LightmapInactiveGameObjects)
            {
                // Both object groups of every setup are reactivated before the active setup hides
                // its own, so leftovers from a previous setup never stay hidden.
                lightmapInactiveGameObject.SetActive(true);
            }
            foreach (var realtimeInactiveGameObject in lightingConfig.RealtimeInactiveGameObjects)
            {
                realtimeInactiveGameObject.SetActive(true);
            }
        }

        // Turn on our active lightmap lights
        foreach (var activeLight in activeConfig.Lights)
        {
            // While baking, a light whose GameObject carries RuntimeOnlyLight stays off; at
            // runtime every light of the setup is enabled.
            if (isBaking)
            {
                // This section disables lights that are marked to only show up during runtime.
                // RuntimeOnlyLight.cs should always be on a different GameObject to avoid the following complications:
                // 	It is not possible to differentiate between disabling a Unity object because of bRuntimeOnly and 
                // 	activating / deactivating an object in a lightconfig
                if (activeLight.GetComponent<RuntimeOnlyLight>() == null)
                {
                    // should be lightmapped
                    activeLight.enabled = true;
                }
            }
            else
            {
                activeLight.enabled = true;
            }
        }

        // Turn off any realtimeInactive gameObjects
        if (isBaking)
        {
            // Clearing drops any earlier snapshot. RestoreRendererStates() should therefore run
            // between two bakes, or the new snapshot would record the invisible material as the
            // original.
            bakingOriginalRenderStates.Clear();
            RememberAndChangeRendererStates(activeConfig.LightmapInactiveGameObjects, bakingOriginalRenderStates);
        }
        else
        {
            foreach (var realtimeInactiveGameObject in activeConfig.RealtimeInactiveGameObjects)
            {
                realtimeInactiveGameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// For each renderer under the given objects, records its shadow, material and probe state. It
    /// then switches shadows off and gives every material slot BakingInvisibleMaterial, keeping the
    /// objects in the bake while they add no light.
    /// </summary>
    protected void RememberAndChangeRendererStates(GameObject[] gameObjects,
        List<OriginalRendererState> originalStates)
    {
        if (BakingInvisibleMaterial == null)
        {
            // Only logged; the loop below still runs and fills material slots with null.
            Debug.LogError(
                "BakingInvisibleMaterial on Lightmap Room is null. This means that objects that should be inactive during baking will sill contribute indirect lighting!",
                this);
        }

        foreach (var gameObject in gameObjects)
        {
            // Includes the object's own renderer plus those of active children.
            var renderers = gameObject.GetComponentsInChildren<Renderer>();

            foreach (var rend in renderers)
            {
                originalStates.Add(new OriginalRendererState
                {
                    renderer = rend,
                    shadowCastingMode = rend.shadowCastingMode,
                    receiveShadows = rend.receiveShadows,
                    sharedMaterials = rend.sharedMaterials,
                    useLightProbes = rend.useLightProbes
                });

                rend.shadowCastingMode = ShadowCastingMode.Off;
                rend.receiveShadows = false;
                // One entry per original slot keeps the submesh count unchanged.
                var invisibleMaterials = new Material[rend.sharedMaterials.Length];
                for (int i = 0; i < invisibleMaterials.Length; i++)
                {
					invisibleMaterials[i] = BakingInvisibleMaterial;
                }
                rend.sharedMaterials = invisibleMaterials;
                rend.useLightProbes = false;
            }
        }
    }

    /// <summary>
    /// Clears after restoring, so a second call does nothing.
    /// </summary>
    public void RestoreRendererStates()
    {
        RestoreRendererStates(bakingOriginalRenderStates);
        bakingOriginalRenderStates.Clear();
    }

    protected void RestoreRendererStates(List<OriginalRendererState> rendererStates)
    {
        foreach (var rendererState in rendererStates)
        {
            rendererState.renderer.shadowCastingMode = rendererState.shadowCastingMode;
            rendererState.renderer.receiveShadows = rendererState.receiveShadows;
            rendererState.renderer.sharedMaterials = rendererState.sharedMaterials;
            rendererState.renderer.useLightProbes = rendererState.useLightProbes;
        }
    }
}
