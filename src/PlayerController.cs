using Assets.Scripts.Platform;
using UnityEngine;

/// <summary>The player's rig; its centre transform is the head, with the camera. Checks the screen size each frame.</summary>
public class PlayerController : MonoBehaviour
{
	public Transform CenterTransform;

	public Transform GetActiveCenterTransform()
	{
		return CenterTransform;
	}

	protected void Update()
	{
		AbstractPlatformUtil.Instance.CheckResolution();
	}
}
