/*
 * Fades up to eight optional screen-edge indicators, a bar and an arrow for each side, toward
 * target values that other code writes into the hidden Value fields. Start sets every indicator to
 * zero. Each LateUpdate that is not paused calls FadeTo, which steps each indicator toward its
 * target. SetTransparency turns an indicator's GameObject off whenever its value is zero or below,
 * and on otherwise.
 */
using UnityEngine;

public class NonVRHUD : MonoBehaviour
{
	public ChildTransparency TopBar;
	public ChildTransparency TopArrow;
	public ChildTransparency BottomBar;
	public ChildTransparency BottomArrow;
	public ChildTransparency LeftBar;
	public ChildTransparency LeftArrow;
	public ChildTransparency RightBar;
	public ChildTransparency RightArrow;

	[HideInInspector]
	public float TopBarValue;
	[HideInInspector]
	public float TopArrowValue;
	[HideInInspector]
	public float BottomBarValue;
	[HideInInspector]
	public float BottomArrowValue;
	[HideInInspector]
	public float LeftBarValue;
	[HideInInspector]
	public float LeftArrowValue;
	[HideInInspector]
	public float RightBarValue;
	[HideInInspector]
	public float RightArrowValue;

	public float FadeInDuration = 0.75f;
	public float FadeOutDuration = 0.2f;

	protected bool paused=false;

	protected void Start()
	{
		SetTransparency(TopBar, 0);
		SetTransparency(TopArrow, 0);
		SetTransparency(BottomBar, 0);
		SetTransparency(BottomArrow, 0);
		SetTransparency(LeftBar, 0);
		SetTransparency(LeftArrow, 0);
		SetTransparency(RightBar, 0);
		SetTransparency(RightArrow, 0);
	}

	public void Pause(){paused=true;}
	public void Resume(){paused=false;}

	protected void LateUpdate()
	{
		if(!paused){
			FadeTo(TopBar, TopBarValue);
			FadeTo(TopArrow, TopArrowValue);
			FadeTo(BottomBar, BottomBarValue);
			FadeTo(BottomArrow, BottomArrowValue);
			FadeTo(LeftBar, LeftBarValue);
			FadeTo(LeftArrow, LeftArrowValue);
			FadeTo(RightBar, RightBarValue);
			FadeTo(RightArrow, RightArrowValue);
		}
	}

	/// <summary>
	/// Each step moves up by 1/FadeInDuration per second or down by 1/FadeOutDuration per second.
	/// If a step would pass the target, the value is set to the target instead. Example: fading
	/// from 0.1 toward 0 with duration 0.2 and deltaTime 0.05 gives -0.15, and the value is set to
	/// 0.
	/// </summary>
	protected void FadeTo(ChildTransparency thing, float value)
	{
		if (thing != null && thing.Transparency != value)
		{
			bool fadeIn = value > thing.Transparency;
			float newValue;
			if (fadeIn)
			{
				newValue = thing.Transparency + ((1/FadeInDuration) * Time.deltaTime);
			}
			else
			{
				newValue = thing.Transparency - ((1/FadeOutDuration) * Time.deltaTime);
			}
			bool fadeDirChanged = value > newValue;

			if (fadeDirChanged != fadeIn)
			{
				newValue = value;
			}

			SetTransparency(thing, newValue);
		}
	}

	protected void SetTransparency(ChildTransparency thing, float transparency)
	{
		if (thing != null)
		{
			if (transparency <= 0)
			{
				thing.gameObject.SetActive(false);
			}
			else
			{
				thing.gameObject.SetActive(true);
			}
			
			thing.Transparency = transparency;
		}
	}
}
