/*
 * Names the manual's navigation actions in one InControl action set. The four direction actions
 * also combine into one two-axis action, which GamepadControls reads to pick a direction.
 */
using InControl;

/// <summary>The actions that navigate the interactive manual; the bindings are added by their user.</summary>
public class InteractiveManualActions : PlayerActionSet
{
	public PlayerAction ChangeSelectionLeft;
	public PlayerAction ChangeSelectionUp;
	public PlayerAction ChangeSelectionRight;
	public PlayerAction ChangeSelectionDown;
	public PlayerTwoAxisAction ChangeSelection;
	public PlayerAction PreviousPage;
	public PlayerAction NextPage;
	public PlayerAction Select;
	public PlayerAction Deselect;

	public InteractiveManualActions()
	{
		ChangeSelectionLeft = CreatePlayerAction("Change Selection Left");
		ChangeSelectionUp = CreatePlayerAction("Change Selection Up");
		ChangeSelectionRight = CreatePlayerAction("Change Selection Right");
		ChangeSelectionDown = CreatePlayerAction("Change Selection Down");
		// Arguments run negative then positive X, then negative then positive Y, so left gives X
		// -1 and up gives Y +1.
		ChangeSelection = CreateTwoAxisPlayerAction(ChangeSelectionLeft, ChangeSelectionRight, ChangeSelectionDown, ChangeSelectionUp);
		PreviousPage = CreatePlayerAction("Previous Page");
		NextPage = CreatePlayerAction("Next Page");
		Select = CreatePlayerAction("Select");
		Deselect = CreatePlayerAction("Deselect");
	}
}
