using System;

namespace Assets.Scripts.Lightmapping
{
    /// <summary>Editor notes kept with a room's lightmaps; the game reads nothing from them.</summary>
    [Serializable]
    public class LightmapColourNotes
    {
    }
}
