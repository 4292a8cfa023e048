/*
 * Sizes a glance bar to fill the space between both screen-boundary margins, and widens horizontal
 * bars by the extra width of a wider-than-square screen.
 */
using UnityEngine;

public class MouseGlanceBar : SizedAndAnchoredHUDObject
{
	public bool Horizontal=false;

	protected override void Scale(int screenWidth, int screenHeight)
	{
		Vector3 newScale = new Vector3(MouseControls.SCREEN_BOUNDARY_PERCENT, MouseControls.SCREEN_BOUNDARY_PERCENT, MouseControls.SCREEN_BOUNDARY_PERCENT);

		newScale.x = 1 - (MouseControls.SCREEN_BOUNDARY_PERCENT*2);

		if (Horizontal)
		{
			newScale.x += ExtraWidth(screenWidth, screenHeight);
		}

		transform.localScale = newScale;
	}
}
