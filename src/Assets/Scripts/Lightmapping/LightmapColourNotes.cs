using System;
using UnityEngine;

namespace Assets.Scripts.Lightmapping
{
    /// <summary>A note kept with a room's lightmaps about a colour used in them (editor notes only).</summary>
    [Serializable]
    public class LightmapColourNotes
    {
        public Color Colour = Color.white;
        [TextArea(2, 4)]
        public string Notes;
    }
}
