using UnityEngine;

/// <summary>
/// A special 'Marker' only component used to specify that the light is only active during runtime and not during the lightmap baking phase.
/// It is important to have this script on a different gameobject than the light so we have a reference to it while disabling all the other lights.
/// </summary>
public class RuntimeOnlyLight : MonoBehaviour
{
}
