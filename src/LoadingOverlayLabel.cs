/*
 * Shows and hides a pulsing label through its PulseChildOpacity. Enable resets opacity to 0 so
 * each fade-in starts from invisible.
 */
using UnityEngine;

public class LoadingOverlayLabel : MonoBehaviour
{
	public PulseChildOpacity ChildOpacity;

	[ContextMenu("Enable")]
	public void Enable()
	{
		ChildOpacity.Opacity = 0f;
		ChildOpacity.SetAnimation(PulseChildOpacity.AnimationState.FadeIn);
	}

	[ContextMenu("Disable")]
	public void Disable()
	{
		ChildOpacity.SetAnimation(PulseChildOpacity.AnimationState.FadeOutAndStop);
	}
}
