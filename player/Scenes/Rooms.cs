using Assets.Scripts.Lightmapping;
using UnityEngine;

/// <summary>A room's baked lighting (lit and unlit configurations with blank lightmaps) and the bomb case's class label.</summary>
public static class Rooms
{
    /// <summary>Adds a LightmapRoom to the room and, given a bomb case, its BombClassification label.</summary>
    public static LightmapRoom Light(GameObject room, GameObject bombCase = null)
    {
        if (bombCase != null) Build.Text(bombCase, "Classification", "").gameObject.AddComponent<BombClassification>();
        var lightmaps = room.AddComponent<LightmapRoom>();
        lightmaps.BakingShader = Shader.Find("Standard");
        lightmaps.BakingInvisibleMaterial = Build.Blank("Invisible");
        var glow = Build.Quad(room, "LampGlow").gameObject;
        lightmaps.BakingDisabledObjects = new[] { glow };
        var unlit = Config(room, "Unlit", false);
        unlit.LightmapInactiveGameObjects = unlit.RealtimeInactiveGameObjects = new[] { glow };
        lightmaps.LightingConfigs = new[] { Config(room, "Lit", true), unlit };
        return lightmaps;
    }

    static LightConfiguration Config(GameObject room, string name, bool on)
    {
        return new LightConfiguration
        {
            Name = name, RoomLightsOn = on, Lights = new[] { Build.Add<Light>(room, name + "Light") },
            LightMapTextures = new[] { new Texture2D(1, 1) { name = name + "-Lightmap-0" } },
        };
    }
}
