using UnityEngine;

/// <summary>Static batching of a bomb's meshes; batching is the renderer's, so nothing is done here.</summary>
public static class StaticCombiner
{
    public static void CombineStatic(GameObject root)
    {
    }
}
