using TMPro;
using UnityEngine;

/// <summary>Sets the opacity (alpha) of the renderers and texts under this object.</summary>
public class ChildTransparency : MonoBehaviour
{
	protected float transparency = 1f;

	/// <summary>0 is invisible, 1 opaque.</summary>
	public float Transparency
	{
		get { return transparency; }
		set
		{
			transparency = value;
			SetAlpha(gameObject, value);
		}
	}

	public static void SetAlpha(GameObject root, float alpha)
	{
		foreach (Renderer renderer in root.GetComponentsInChildren<Renderer>(true))
		{
			Color color = renderer.material.color;
			color.a = alpha;
			renderer.material.color = color;
		}
		foreach (TextMeshPro text in root.GetComponentsInChildren<TextMeshPro>(true))
		{
			Color color = text.color;
			color.a = alpha;
			text.color = color;
		}
	}
}
