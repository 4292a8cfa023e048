/*
 * Sizes and places a HUD element against edges at plus and minus 0.5 in local space. Both steps
 * run on Start and again on every resolution change that AbstractPlatformUtil reports. Scale runs
 * before Position because the anchoring reads the scale that was just set. Subclasses override
 * Scale to change the size.
 */
using UnityEngine;
using Assets.Scripts.Platform;

public class SizedAndAnchoredHUDObject : MonoBehaviour
{
	public enum VertAnchor{Top, Middle, Bottom};
	public enum HorizAnchor{Left, Center, Right};

	public VertAnchor VerticalAnchor;
	public HorizAnchor HorizontalAnchor;

	protected AbstractPlatformUtil abstractPlatformUtil;

	/// <summary>
	/// Width beyond a square screen, measured in screen heights. Example: 1920 by 1080 gives 840 /
	/// 1080, about 0.78. A portrait screen gives a negative value.
	/// </summary>
	protected float ExtraWidth(int screenWidth, int screenHeight)
	{
		return (screenWidth - screenHeight) / (float)screenHeight;
	}

	protected virtual void Start()
	{
		Scale(Screen.width, Screen.height);
		Position(Screen.width, Screen.height);
		AbstractPlatformUtil.Instance.OnResolutionChange += OnResolutionChange;

		abstractPlatformUtil = AbstractPlatformUtil.Instance;
	}

	/// <summary>
	/// Unsubscribes through the cached instance, which Start stores only after subscribing.
	/// </summary>
	protected virtual void OnDestroy(){
		if(abstractPlatformUtil != null){
			abstractPlatformUtil.OnResolutionChange -= OnResolutionChange;
		}
	}

	protected virtual void OnResolutionChange(int newScreenWidth, int newScreenHeight, bool fullScreen)
	{
		Scale(newScreenWidth, newScreenHeight);
		Position(newScreenWidth, newScreenHeight);
	}

	protected virtual void Scale(int screenWidth, int screenHeight)
	{
		transform.localScale = new Vector3(MouseControls.SCREEN_BOUNDARY_PERCENT, MouseControls.SCREEN_BOUNDARY_PERCENT, MouseControls.SCREEN_BOUNDARY_PERCENT);
	}

	/// <summary>
	/// Left and right anchors push the element outward by half the extra width on wide screens.
	/// Both use the y scale for the inset from the edge.
	/// </summary>
	protected virtual void Position(int screenWidth, int screenHeight)
	{
		Vector3 newPos = transform.localPosition;

		switch (VerticalAnchor)
		{
			case VertAnchor.Top:
				newPos.y = 0.5f - (transform.localScale.y / 2);
			break;
			case VertAnchor.Middle:
				newPos.y = 0;
				break;
			case VertAnchor.Bottom:
				newPos.y = -0.5f + (transform.localScale.y / 2);
				break;
		}

		switch (HorizontalAnchor)
		{
			case HorizAnchor.Left:
				newPos.x = -0.5f + (transform.localScale.y / 2) - (ExtraWidth(screenWidth, screenHeight)/2);
				break;
			case HorizAnchor.Center:
				newPos.x = 0;
				break;
			case HorizAnchor.Right:
				newPos.x = 0.5f - (transform.localScale.y / 2) + (ExtraWidth(screenWidth, screenHeight)/2);
				break;
		}

		transform.localPosition = newPos;
	}
}
