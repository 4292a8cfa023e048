/*
 * Holds one serializable lighting setup as plain data with no behaviour: its lights, lightmap
 * textures and data, light probes, each renderer's lightmap placement, ambient colour and
 * intensity for play and for baking, and two lists of objects.
 */
using System;
using UnityEngine;

namespace Assets.Scripts.Lightmapping
{
    /// <summary>One baked lighting setup of a room: its lights, lightmaps, probes, ambient and the objects it hides.</summary>
    [Serializable]
    public class LightConfiguration
    {
        public string Name;
        public bool RoomLightsOn = true;
        /// <summary>
        /// The arrays start empty rather than null, so code that loops over a configuration that
        /// was never filled in sees no items.
        /// </summary>
        public Light[] Lights = new Light[0];
        public Texture2D[] LightMapTextures = new Texture2D[0];
        public LightmapData[] LightMaps = new LightmapData[0];
        public LightProbes LightProbes;
        public RendererInfo[] RendererInfoData = new RendererInfo[0];
        public Color Ambient = Color.white;
        public float AmbientIntensity = 1f;
        public Color BakingAmbient = Color.white;
        public float BakingAmbientIntensity = 1f;
        public GameObject[] LightmapInactiveGameObjects = new GameObject[0];
        public GameObject[] RealtimeInactiveGameObjects = new GameObject[0];
    }
}
