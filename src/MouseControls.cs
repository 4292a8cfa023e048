using UnityEngine;

/// <summary>
/// Mouse controls (desktop): the game's cursor, and the NonVRHUD edge hints, set each frame from
/// the cursor's nearness to each screen edge.
/// </summary>
public class MouseControls : AbstractControls
{
	/// <summary>Share of the screen, from each edge, in which the cursor glances that way.</summary>
	public const float SCREEN_BOUNDARY_PERCENT = 0.1f;

	public MouseCursor Cursor;
	public NonVRHUD HUD;

	public void Enable()
	{
		enabled = true;
	}

	public void Disable()
	{
		enabled = false;
		SetHUD(1, 1, 1, 1);
	}

	protected void Update()
	{
		float x = Input.mousePosition.x / Screen.width;
		float y = Input.mousePosition.y / Screen.height;
		SetHUD(x, 1 - x, y, 1 - y);
	}

	/// <summary>Takes the cursor's distances from the left, right, bottom and top edges as shares of the screen.</summary>
	protected void SetHUD(float left, float right, float bottom, float top)
	{
		SetEdge(ref HUD.LeftBarValue, ref HUD.LeftArrowValue, left);
		SetEdge(ref HUD.RightBarValue, ref HUD.RightArrowValue, right);
		SetEdge(ref HUD.BottomBarValue, ref HUD.BottomArrowValue, bottom);
		SetEdge(ref HUD.TopBarValue, ref HUD.TopArrowValue, top);
	}

	/// <summary>The bar fades in as the cursor comes within twice the boundary; the arrow shows inside it.</summary>
	protected static void SetEdge(ref float bar, ref float arrow, float distance)
	{
		bar = Mathf.Clamp01(2 - distance / SCREEN_BOUNDARY_PERCENT);
		arrow = distance < SCREEN_BOUNDARY_PERCENT ? 1 : 0;
	}
}
