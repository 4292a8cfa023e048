using System;
using UnityEngine;

namespace Assets.Scripts.Lightmapping
{
    /// <summary>A renderer's lightmap slot and atlas rectangle in one light configuration.</summary>
    [Serializable]
    public class RendererInfo
    {
        public Renderer renderer;
        public int lightmapIndex;
        public Vector4 lightmapOffsetScale;
    }
}
