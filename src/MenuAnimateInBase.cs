using UnityEngine;

/// <summary>Animates a menu element in: fades it from transparent to opaque.</summary>
public class MenuAnimateInBase : MonoBehaviour
{
	public float Duration = 0.25f;

	public virtual void AnimateIn()
	{
		LeanTween.cancel(gameObject);
		LeanTween.value(gameObject, (float alpha) => ChildTransparency.SetAlpha(gameObject, alpha), 0f, 1f, Duration);
	}
}
