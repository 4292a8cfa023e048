using UnityEngine;

/// <summary>Animates a menu element out: fades it from opaque to transparent.</summary>
public class MenuAnimateOutBase : MonoBehaviour
{
	public float Duration = 0.25f;

	public virtual void AnimateOut()
	{
		LeanTween.cancel(gameObject);
		LeanTween.value(gameObject, (float alpha) => ChildTransparency.SetAlpha(gameObject, alpha), 1f, 0f, Duration);
	}
}
