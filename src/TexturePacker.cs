using UnityEngine;

/// <summary>Packs a bomb's module textures into an atlas; texture atlases are the renderer's, so Init does nothing here.</summary>
public class TexturePacker : MonoBehaviour
{
    public void Init()
    {
    }
}
