using UnityEngine;

/// <summary>Where a holdable (the bomb) is created, and the rest point it is given.</summary>
public class HoldableSpawnPoint : MonoBehaviour
{
    public Transform HoldableTarget;
}
