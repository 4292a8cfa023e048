using UnityEngine;

public class MouseGlanceArrow : SizedAndAnchoredHUDObject
{
	/// <summary>
	/// Width is twice the boundary percent and height is one boundary percent, whatever the screen
	/// size.
	/// </summary>
	protected override void Scale(int screenWidth, int screenHeight)
	{
		// Don't scale the arrow to match the screen boundary, because that may cause the arrow
		// to become very wide, which looks bad.
		transform.localScale = new Vector3(MouseControls.SCREEN_BOUNDARY_PERCENT*2, MouseControls.SCREEN_BOUNDARY_PERCENT, MouseControls.SCREEN_BOUNDARY_PERCENT);
	}
}
