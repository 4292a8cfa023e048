/*
 * Turns one gamepad's input into menu navigation and rumble. Awake binds the d-pad and left stick
 * to four direction actions, and two face buttons to select and cancel. SetDevice points both the
 * actions and the rumble at one device. Update works only while these are the active controls, and
 * forwards new directions, interact and cancel to the SelectableManager.
 */
using System.Collections;
using Assets.Scripts.Input;
using BombGame;
using InControl;
using UnityEngine;

/// <summary>
/// Gamepad controls. While they are the active controls, the device's d-pad or left stick moves the
/// selection (once per new direction), Action1 interacts and Action2 cancels.
/// </summary>
public class GamepadControls : AbstractControls
{
	protected InteractiveManualActions actions;
	protected InputDevice device = InputDevice.Null;
	protected Direction currentDirection;

	protected void Awake()
	{
		actions = new InteractiveManualActions();
		Bind(actions.ChangeSelectionLeft, InputControlType.DPadLeft, InputControlType.LeftStickLeft);
		Bind(actions.ChangeSelectionUp, InputControlType.DPadUp, InputControlType.LeftStickUp);
		Bind(actions.ChangeSelectionRight, InputControlType.DPadRight, InputControlType.LeftStickRight);
		Bind(actions.ChangeSelectionDown, InputControlType.DPadDown, InputControlType.LeftStickDown);
		Bind(actions.Select, InputControlType.Action1);
		Bind(actions.Deselect, InputControlType.Action2);
	}

	protected static void Bind(PlayerAction action, params InputControlType[] controls)
	{
		foreach (InputControlType control in controls)
		{
			action.AddDefaultBinding(control);
		}
	}

	public void SetDevice(InputDevice newDevice)
	{
		device = newDevice;
		actions.Device = newDevice;
	}

	protected void Update()
	{
		if (!KTInputManager.Instance.IsActiveController(this))
		{
			// Clearing the direction here means a direction still held when these controls become
			// active again counts as new.
			currentDirection = Direction.None;
			return;
		}

		SelectableManager selectableManager = KTInputManager.Instance.SelectableManager;
		Direction direction = InputUtil.GetDirection(actions.ChangeSelection.Y, actions.ChangeSelection.X);
		// A held direction fires only once, and the same direction fires again only after input
		// passes through None: Up, Up, None, Up gives two moves.
		if (direction != currentDirection && direction != Direction.None)
		{
			selectableManager.HandleDirectionChange(direction);
		}
		currentDirection = direction;

		// Select is checked first, so when both buttons go down in one frame only the interact is
		// handled.
		if (actions.Select.WasPressed)
		{
			selectableManager.HandleInteract();
		}
		else if (actions.Deselect.WasPressed)
		{
			selectableManager.HandleCancel();
		}
	}

	public void Vibrate(float duration, float intensity)
	{
		// The earlier routine is stopped first, so its delayed StopVibration cannot cut the new
		// rumble short; this also stops every other coroutine on this component.
		StopVibrate();
		StartCoroutine(VibrateRoutine(duration, intensity));
	}

	protected IEnumerator VibrateRoutine(float duration, float intensity)
	{
		device.Vibrate(intensity);
		yield return new WaitForSeconds(duration);
		device.StopVibration();
	}

	public void StopVibrate()
	{
		StopAllCoroutines();
		device.StopVibration();
	}

	/// <summary>A punch at the point of contact is felt as a short rumble.</summary>
	public void AddInteractionPunch(Vector3 pointOfContact, float punchAmplitudeModifier, float punchDuration, float punchOscillationPeriod)
	{
		// Intensity is half the amplitude modifier, clamped to 0..1: a modifier of 1 rumbles at
		// 0.5, and a modifier of 3 rumbles at 1.
		Vibrate(punchDuration, Mathf.Clamp01(0.5f * punchAmplitudeModifier));
	}
}
