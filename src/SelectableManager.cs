using BombGame;
using UnityEngine;

/// <summary>
/// Holds the current selection in the tree of Selectables and moves it: by direction among a
/// parent's children, down into children on interact and up to the parent on cancel.
/// </summary>
public class SelectableManager : MonoBehaviour
{
	protected Selectable currentSelectable;
	protected Selectable lockedSelectable;
	protected Quaternion controlRotation = Quaternion.identity;
	protected Quaternion baseRotation = Quaternion.identity;

	public Selectable GetCurrentSelectable()
	{
		return currentSelectable;
	}

	/// <summary>A selectable with children selects its current child instead, down to a leaf.</summary>
	public void Select(Selectable selectable, bool playSound = false)
	{
		while (selectable != null && selectable.Children != null && selectable.GetCurrentChild() != null)
		{
			selectable = selectable.GetCurrentChild();
		}
		SetCurrent(selectable, playSound);
	}

	/// <summary>While a selection is locked, nothing else can be selected.</summary>
	protected void SetCurrent(Selectable selectable, bool playSound)
	{
		if (selectable == currentSelectable || (lockedSelectable != null && selectable != lockedSelectable))
		{
			return;
		}
		Selectable previous = currentSelectable;
		currentSelectable = selectable;
		if (previous != null)
		{
			previous.HandleDeselect(selectable);
		}
		if (selectable != null)
		{
			if (selectable.Parent != null)
			{
				selectable.Parent.LastSelectedChild = selectable;
			}
			selectable.HandleSelect(playSound);
		}
	}

	public void ClearSelection()
	{
		Selectable previous = currentSelectable;
		currentSelectable = null;
		if (previous != null)
		{
			previous.HandleDeselect();
		}
	}

	/// <summary>The current selectable may use the direction itself; if not, its neighbour that way is selected.</summary>
	public void HandleDirectionChange(Direction direction)
	{
		if (currentSelectable == null || currentSelectable.HandleDirection(direction))
		{
			return;
		}
		Selectable next = currentSelectable.GetSelectable(direction);
		if (next != null)
		{
			Select(next, true);
		}
	}

	/// <summary>Interacts with the current selectable; if it is still selected and has children, drills into them.</summary>
	public void HandleInteract()
	{
		Selectable selectable = currentSelectable;
		if (selectable == null)
		{
			return;
		}
		selectable.HandleInteract();
		if (selectable == currentSelectable && selectable.Children != null && selectable.GetCurrentChild() != null)
		{
			selectable.OnDrillTo();
			Select(selectable.GetCurrentChild(), true);
		}
	}

	/// <summary>Cancels on the current selectable, then goes up to its parent unless that is the root.</summary>
	public void HandleCancel()
	{
		Selectable selectable = currentSelectable;
		if (selectable == null || lockedSelectable != null)
		{
			return;
		}
		selectable.HandleCancel();
		Selectable parent = selectable.Parent;
		if (selectable == currentSelectable && parent != null && parent != KTInputManager.Instance.RootSelectable)
		{
			SetCurrent(parent, true);
		}
	}

	/// <summary>Selects the default child of KTInputManager's root selectable (nothing without a root).</summary>
	public void SelectRootDefault()
	{
		Selectable root = KTInputManager.Instance.RootSelectable;
		Select(root != null ? root.GetDefaultChild() : null);
	}

	/// <summary>Ends the interaction with the current selectable.</summary>
	public void LetGo()
	{
		if (currentSelectable != null)
		{
			currentSelectable.OnInteractEnded();
		}
	}

	public void LockSelection(Selectable selectable)
	{
		lockedSelectable = selectable;
		SetCurrent(selectable, false);
	}

	public void UnlockSelection()
	{
		lockedSelectable = null;
	}

	public Quaternion GetControlRotation()
	{
		return controlRotation;
	}

	/// <summary>The rear is shown while the base object is turned half round.</summary>
	public FaceEnum GetActiveFace()
	{
		float yaw = baseRotation.eulerAngles.y;
		return yaw > 90 && yaw < 270 ? FaceEnum.Rear : FaceEnum.Front;
	}

	public void RotateBaseObject(Quaternion startingRotation, Quaternion targetRotation, float tweenTime)
	{
		baseRotation = targetRotation;
	}

	public void RotateControlsToFocus(Quaternion targetRotation, float tweenTime)
	{
		controlRotation = targetRotation;
	}
}
