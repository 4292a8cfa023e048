/*
 * Reads keyboard and gamepad input for the second screen. Start binds the arrow keys, D-pad and
 * left stick to selection moves, the bumpers to page turns, and Space, Return, Action1 and Action2
 * to select and deselect. Each Update first checks the M key, which switches between
 * interactive-manual and mirrored-VR modes and saves the choice. Only in interactive-manual mode
 * does Update then pass new directions and select presses to the shared SelectableManager, and
 * route page and deselect presses according to the manual's current view. SetDevice switches the
 * actions to another device and stops Update for two frames.
 */
using UnityEngine;
using System.Collections;
using BombGame;
using log4net;
using Assets.Scripts.Input;

public class SecondScreenControls : MonoBehaviour
{
	protected static ILog logger = LogManager.GetLogger("Input");

	protected InteractiveManualActions actions;
	/// <summary>
	/// Direction from the previous frame. A selection move fires only when the direction changes to
	/// a value other than None, so holding the stick moves the selection one step.
	/// </summary>
	protected Direction currentDirection;
	protected SelectableManager selectableManager;

	/// <summary>
	/// Set by SetDevice and cleared after two end-of-frame waits. While it is set, Update returns
	/// at once, so the M toggle is skipped too.
	/// </summary>
	protected bool deviceJustChanged = false;

	private void Start()
	{
		selectableManager = SecondScreenManager.Instance.SelectableManager;
		actions = new InteractiveManualActions();
		
		actions.ChangeSelectionLeft.AddDefaultBinding( new InControl.Key[] { InControl.Key.LeftArrow });
		actions.ChangeSelectionLeft.AddDefaultBinding( InControl.InputControlType.DPadLeft );
		actions.ChangeSelectionLeft.AddDefaultBinding( InControl.InputControlType.LeftStickLeft );
		actions.ChangeSelectionUp.AddDefaultBinding( new InControl.Key[] { InControl.Key.UpArrow });
		actions.ChangeSelectionUp.AddDefaultBinding( InControl.InputControlType.DPadUp );
		actions.ChangeSelectionUp.AddDefaultBinding( InControl.InputControlType.LeftStickUp );
		actions.ChangeSelectionRight.AddDefaultBinding( new InControl.Key[] { InControl.Key.RightArrow });
		actions.ChangeSelectionRight.AddDefaultBinding( InControl.InputControlType.DPadRight );
		actions.ChangeSelectionRight.AddDefaultBinding( InControl.InputControlType.LeftStickRight );
		actions.ChangeSelectionDown.AddDefaultBinding( new InControl.Key[] { InControl.Key.DownArrow });
		actions.ChangeSelectionDown.AddDefaultBinding( InControl.InputControlType.DPadDown );
		actions.ChangeSelectionDown.AddDefaultBinding( InControl.InputControlType.LeftStickDown );
		
		actions.PreviousPage.AddDefaultBinding( InControl.InputControlType.LeftBumper );
		
		actions.NextPage.AddDefaultBinding( InControl.InputControlType.RightBumper );
		
		actions.Select.AddDefaultBinding( new InControl.Key[] { InControl.Key.Space });
		actions.Select.AddDefaultBinding( new InControl.Key[] { InControl.Key.Return });
		actions.Select.AddDefaultBinding( InControl.InputControlType.Action1 );
		
		actions.Deselect.AddDefaultBinding( InControl.InputControlType.Action2 );
		
		// Starts on the device that KTInputManager reports for the second screen. SetDevice
		// replaces it later.
		actions.Device = KTInputManager.CurrentSecondScreenDevice;
	}

	public void SetDevice(InControl.InputDevice device)
	{
		actions.Device = device;
		deviceJustChanged = true;
		StartCoroutine(WaitAfterDeviceChange());
	}

	protected IEnumerator WaitAfterDeviceChange()
	{
		// It takes two frames after this before the value of mirrored.IsPressed becomes false
		// and thus the user could accidentally exit the interactive manual, so we'll wait two frames.
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();

		deviceJustChanged = false;
	}

	private void Update()
	{
		if (deviceJustChanged)
		{
			return;
		}
		
		HandleMirrorToggling();
		
		if (SecondScreenManager.Instance.CurrentMode == SecondScreenManager.SecondScreenModeEnum.InteractiveManual)
		{
			float vertical = actions.ChangeSelection.Y;
			float horizontal = actions.ChangeSelection.X;
			// Combines the Y and X values of the ChangeSelection action into one direction.
			// InputUtil decides how diagonals and small values are treated.
			Direction direction = Assets.Scripts.Input.InputUtil.GetDirection(vertical, horizontal);
			
			// Example: pushing right yields Right once and moves the selection. While Right is
			// held, it equals currentDirection, so nothing repeats until the input returns to
			// None.
			if (direction != currentDirection && direction != Direction.None)
			{
				selectableManager.HandleDirectionChange(direction);
				logger.DebugFormat("Selecting based on direction input (dir: {0}, curDir: {1})", direction, currentDirection);
			}
			
			// Stored even when the direction is None, so releasing the input allows the next move.
			currentDirection = direction;
			
			if (actions.Select.WasPressed)
			{
				selectableManager.HandleInteract();
			}
			
			// In the large-page view only one of previous page, next page or deselect is handled
			// per frame, in that order of priority. In the grid view only deselect is handled.
			switch (SecondScreenManager.Instance.InteractiveManualSecondScreen.InteractiveManual.CurrentView)
			{
				case InteractiveManual.ViewEnum.LargePages:
					if (actions.PreviousPage.WasPressed)
					{
						SecondScreenManager.Instance.InteractiveManualSecondScreen.InteractiveManual.LargePageView.PreviousPage();
					}
					else if (actions.NextPage.WasPressed)
					{
						SecondScreenManager.Instance.InteractiveManualSecondScreen.InteractiveManual.LargePageView.NextPage();
					}
					else if (actions.Deselect.WasPressed)
					{
						SecondScreenManager.Instance.InteractiveManualSecondScreen.InteractiveManual.LargePageView.SwitchToGridView();
					}
					break;
				case InteractiveManual.ViewEnum.GridView:
					if (actions.Deselect.WasPressed)
					{
						SecondScreenManager.Instance.InteractiveManualSecondScreen.InteractiveManual.GridView.SwitchToLargeManualPageView();
					}
					break;
			}
		}
	}

	/// <summary>
	/// Runs before the mode check, so M works in either mode. Any mode other than interactive
	/// manual switches to interactive manual. The new mode is written to the player settings, which
	/// are then saved.
	/// </summary>
	static void HandleMirrorToggling()
	{
		if (Input.GetKeyDown(KeyCode.M))
		{
			if (SecondScreenManager.Instance.CurrentMode == SecondScreenManager.SecondScreenModeEnum.InteractiveManual)
			{
				KTInputManager.Instance.PlayerSettings.SecondScreenMode = SecondScreenManager.SecondScreenModeEnum.MirroredVR;
				SecondScreenManager.Instance.SwitchMode(SecondScreenManager.SecondScreenModeEnum.MirroredVR);
			}
			else
			{
				KTInputManager.Instance.PlayerSettings.SecondScreenMode = SecondScreenManager.SecondScreenModeEnum.InteractiveManual;
				SecondScreenManager.Instance.SwitchMode(SecondScreenManager.SecondScreenModeEnum.InteractiveManual);
			}
			KTInputManager.Instance.SavePlayerSettings();
		}
	}
}
