using Assets.Scripts.Platform;
using BombGame;
using UnityEngine;

/// <summary>The headset's touchpad: in VR mode a primary press is a tap.</summary>
public class TouchpadControls : MonoBehaviour
{
	public event VoidDelegate OnTapDown;

	protected void Update()
	{
		if (OnTapDown != null && AbstractPlatformUtil.Instance.IsVRMode() && Input.GetMouseButtonDown(0))
		{
			OnTapDown();
		}
	}
}
