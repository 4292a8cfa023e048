using TMPro;
using UnityEngine;

/// <summary>Registers every scene and prefab the game loads; tests call this after Host.Reset.</summary>
public static class Scenes
{
    public static void Register()
    {
        LoadingScene.Register();
        MainScene.Register();
    }
}

/// <summary>Small helpers that make objects as the editor would: children, components, texts, blank art.</summary>
public static class Build
{
    /// <summary>A new child; it is parented before it gets components, so a prefab's children get no messages.</summary>
    public static GameObject Child(GameObject parent, string name, bool active = true)
    {
        var go = new GameObject(name);
        go.transform.parent = parent.transform;
        go.SetActive(active);
        return go;
    }

    /// <summary>A new child carrying a T.</summary>
    public static T Add<T>(GameObject parent, string name, bool active = true) where T : Component
    {
        return Child(parent, name, active).AddComponent<T>();
    }

    public static TextMeshPro Text(GameObject parent, string name, string text, bool active = true)
    {
        var tmp = Add<TextMeshPro>(parent, name, active);
        tmp.text = text;
        return tmp;
    }

    /// <summary>A blank placeholder material (missing art) with a blank texture of the same name.</summary>
    public static Material Blank(string name)
    {
        return new Material(Shader.Find("Unlit/Texture")) { name = name, mainTexture = new Texture2D(1, 1) { name = name } };
    }

    /// <summary>A child with a renderer showing the blank material of that name.</summary>
    public static MeshRenderer Quad(GameObject parent, string name, bool active = true)
    {
        var renderer = Add<MeshRenderer>(parent, name, active);
        renderer.sharedMaterial = Blank(name);
        return renderer;
    }
}
