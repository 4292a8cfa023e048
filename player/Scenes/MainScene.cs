using UnityEngine;

/// <summary>mainScene. PLACEHOLDER: an empty scene until the real builder replaces this file.</summary>
public static class MainScene
{
    public static void Register()
    {
        Host.RegisterScene("mainScene", () => new GameObject("MainScene (placeholder)"));
    }
}
