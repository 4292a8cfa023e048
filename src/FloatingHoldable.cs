using UnityEngine;

/// <summary>An object the player can pick up; HoldableTarget is where it rests when let go.</summary>
public class FloatingHoldable : MonoBehaviour
{
    public Transform HoldableTarget;
}
