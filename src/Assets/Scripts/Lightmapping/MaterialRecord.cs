/*
 * Stores a material's earlier shader and render queue; -1 is Unity's value for using the shader's
 * own queue.
 */
using UnityEngine;

namespace Assets.Scripts.Lightmapping
{
    public class MaterialRecord
    {
        public Shader OldShader;
        public int OldRenderQueue = -1;
    }
}
