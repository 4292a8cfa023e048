using UnityEngine;

/// <summary>Prefabs shared by the scene's code, reached through Instance (set in Awake).</summary>
public class Prefabs : MonoBehaviour
{
    public static Prefabs Instance { get; protected set; }

    public GameObject MusicControllerPrefab;

    private void Awake()
    {
        Instance = this;
    }
}
