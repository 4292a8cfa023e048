using UnityEngine;

/// <summary>
/// Sets the opacity of the texts and renderers under it and animates it: FadeIn and FadeOut hand
/// over to each other (a pulse), FadeOutAndStop ends at the minimum.
/// </summary>
public class PulseChildOpacity : MonoBehaviour
{
	public enum AnimationState
	{
		Idle,
		FadeIn,
		FadeOut,
		FadeOutAndStop
	}

	/// <summary>Seconds for one fade from minimum to maximum.</summary>
	public float AnimationTime = 1f;
	public float MinOpacity = 0f;
	public float MaxOpacity = 1f;

	protected AnimationState animationState;
	protected float opacity;
	protected bool paused;

	public float Opacity
	{
		get { return opacity; }
		set
		{
			opacity = value;
			ChildTransparency.SetAlpha(gameObject, value);
		}
	}

	public void SetAnimation(AnimationState state)
	{
		animationState = state;
	}

	public void Pause()
	{
		paused = true;
	}

	public void Resume()
	{
		paused = false;
	}

	protected void Update()
	{
		if (paused || animationState == AnimationState.Idle)
		{
			return;
		}
		float step = (MaxOpacity - MinOpacity) * Time.deltaTime / AnimationTime;
		if (animationState == AnimationState.FadeIn)
		{
			Opacity = Mathf.Min(MaxOpacity, opacity + step);
			if (opacity >= MaxOpacity)
			{
				animationState = AnimationState.FadeOut;
			}
		}
		else
		{
			Opacity = Mathf.Max(MinOpacity, opacity - step);
			if (opacity <= MinOpacity)
			{
				animationState = animationState == AnimationState.FadeOut ? AnimationState.FadeIn : AnimationState.Idle;
			}
		}
	}
}
