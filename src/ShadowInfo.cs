using UnityEngine;

/// <summary>Shadow settings of a room; shadows are the renderer's, so this build keeps none.</summary>
public class ShadowInfo : MonoBehaviour
{
}
