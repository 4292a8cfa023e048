using UnityEngine;

/// <summary>A way of controlling the game (gamepad, gaze or mouse); KTInputManager keeps one active.</summary>
public abstract class AbstractControls : MonoBehaviour
{
	public virtual void ResetRotation()
	{
	}

	public virtual bool ShouldPushFloatingHoldablesBackFromCamera()
	{
		return false;
	}

	public virtual bool HighlightOnInteraction()
	{
		return true;
	}
}
