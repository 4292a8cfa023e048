using UnityEngine;

/// <summary>A state's room; SceneManager reads its shadow settings.</summary>
public class Room : MonoBehaviour
{
    public ShadowInfo ShadowInfo;
}
