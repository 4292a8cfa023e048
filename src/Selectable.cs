/*
 * One node in a tree of navigable items. Each Selectable can hold Children laid out in rows of
 * ChildRowLength, and Init gives each child its x and y grid coordinates. Select, deselect,
 * interact, direction and cancel events go to the object's own InteractiveObject or BombComponent,
 * if present, and to the assignable callback fields. GetSelectable finds a neighbouring cell in
 * the parent's grid. Drilling to or away from a node turns SelectableArea trigger colliders on for
 * the children that can now be reached, and off for the others.
 */
using BombGame;
using System;
using UnityEngine;
using log4net;
using DarkTonic.MasterAudio;
using Assets.Scripts.Input;

public class Selectable : MonoBehaviour
{
	public delegate void OnDeselectHandler(Selectable newSelectable);
	public delegate bool OnInteractHandler();

	protected static ILog logger = LogManager.GetLogger("Input");

	/// <summary>
	/// Returned by GetFocusDistance when FocusDistance is left at zero.
	/// </summary>
	protected static readonly float DEFAULT_FOCUS_DISTANCE = 0.52f;

	public Selectable Parent;
	public Selectable[] Children;
	/// <summary>
	/// Init clears it when it is no longer one of the Children. GetCurrentChild prefers it over the
	/// default child.
	/// </summary>
	public Selectable LastSelectedChild {get; set;}
	public bool IsPassThrough;
	/// <summary>
	/// Number of children per grid row. When it is zero, Init skips the layout. GetSelectable
	/// divides by the parent's value, so grid navigation needs it to be non-zero.
	/// </summary>
	public int ChildRowLength;
	public int x;
	public int y;
	
	public Vector3 HighlightScale = Vector3.zero;
	
	public Highlightable Highlight;
	public bool ForceSelectionHighlight = false;
	public bool ForceInteractionHighlight = false;

	public bool FocusOnInteraction = false;
	public float FocusDistance = 0;
	
	public SelectableArea SelectableArea;

	public Action OnSelect;
	public OnDeselectHandler OnDeselect;
	public Action OnCancel;
	public OnInteractHandler OnInteract;
	public Action OnHighlight;
	
	public Action OnLeft;
	public Action OnRight;

	public int DefaultSelectableIndex = 0;

	public BoxCollider[] AdditionalCrosshairColliders;

	// Used for keeping an object selected until the user looks elsewhere
	public bool StickyGaze = true;

	private void Awake()
	{

	}

	private void Start()
	{
		CreateSelectableArea();
		Init();
	}

	public void Init()
	{
		if (ChildRowLength == 0 || Children == null)
		{
			return;
		}

		// Runs one row past the last full row so that a partial final row is included; the index
		// check skips cells beyond the array. Example: 7 children with a row length of 3 give rows
		// 0 to 2, and child 6 gets x 0 and y 2.
		for (int i = 0; i <= Children.Length/ChildRowLength; i += 1)
		{
			for (int j = 0; j < ChildRowLength; j += 1)
			{
				int index = (i * ChildRowLength) + j;
				if (index < Children.Length && Children[index] != null)
				{
					Children[index].y = i;
					Children[index].x = j;
				}
			}
		}

		if (LastSelectedChild != null)
		{
			bool clearChild = true;
			for (int i = 0; i < Children.Length; i += 1)
			{
				if (Children[i] == LastSelectedChild)
				{
					clearChild = false;
					break;
				}
			}

			if (clearChild)
			{
				LastSelectedChild = null;
			}
		}
	}

	public void SetHighlight(bool on)
	{
		if (Highlight == null)
		{
			return;
		}

		if (Highlight != null)
		{			
			if (on)
			{
				Highlight.On(GetHighlightType());

				if (OnHighlight != null)
				{
					OnHighlight();
				}
			}
			else
			{
				Highlight.Off();
			}
		}
	}

	/// <summary>
	/// A forced flag wins, and interaction is checked before selection. Otherwise, an
	/// InteractiveObject on the same GameObject gives the interaction type.
	/// </summary>
	protected Highlightable.HighlightType GetHighlightType()
	{
		Highlightable.HighlightType type;
		
		if (ForceInteractionHighlight)
		{
			type = Highlightable.HighlightType.Interaction;
		}
		else if (ForceSelectionHighlight)
		{
			type = Highlightable.HighlightType.Selection;
		}
		else if (GetComponent<InteractiveObject>() != null)
		{
			type = Highlightable.HighlightType.Interaction;
		}
		else
		{
			type = Highlightable.HighlightType.Selection;
		}

		return type;
	}
	
	public virtual void HandleSelect(bool playSound)
	{
		logger.DebugFormat("HandleSelect: {0}", name);
		
		SetHighlight(true);
		
		if (playSound)
		{
			MasterAudio.PlaySound3DAtTransformAndForget("selectiontick", transform);
		}

		if (OnSelect != null)
		{
			OnSelect();
		}
	}

	/// <summary>
	/// Also calls OnInteractEnded, so deselecting in the middle of an interaction ends it on the
	/// InteractiveObject.
	/// </summary>
	public void HandleDeselect(Selectable newSelectable = null)
	{
		logger.DebugFormat("HandleDeselect: {0} (new selectable will be {1})", name, newSelectable);
		
		SetHighlight(false);
		
		OnInteractEnded();
		
		if (OnDeselect != null)
		{
			OnDeselect(newSelectable);
		}
	}

	protected virtual void HandleLeftPush()
	{
		if (OnLeft != null)
		{
			OnLeft();
		}
	}

	protected virtual void HandleRightPush()
	{
		if (OnRight != null)
		{
			OnRight();
		}
	}
	
	/// <summary>
	/// Calls, in order, Focused on any BombComponent, Interact on any InteractiveObject, and then
	/// the OnInteract callback. The returned dragAllowed is true unless OnInteract returns false.
	/// </summary>
	public bool HandleInteract()
	{
		bool dragAllowed = true;
		logger.DebugFormat("OnInteract: {0}", name);

		BombComponent bombComponent = GetComponent<BombComponent>();
		if (bombComponent != null)
		{
			bombComponent.Focused();
		}
		
		InteractiveObject interactiveObject = GetComponent<InteractiveObject>();
		if (interactiveObject != null)
		{
			interactiveObject.Interact();
		}

		if (OnInteract != null)
		{
			dragAllowed &= OnInteract();
		}

		return dragAllowed;
	}
	
	public void OnInteractEnded()
	{
		InteractiveObject interactiveObject = GetComponent<InteractiveObject>();
		if (interactiveObject != null)
		{
			interactiveObject.InteractEnded();
		}
	}
	
	public void HandleAnalog(float horizontal, float vertical)
	{
		InteractiveObject interactiveObject = GetComponent<InteractiveObject>();
		if (interactiveObject != null)
		{
			interactiveObject.HandleAnalog(horizontal, vertical);
		}
	}

	/// <summary>
	/// The InteractiveObject gets the direction first. Only when it does not take the direction do
	/// Left and Right go on to OnLeft and OnRight; Up and Down then trigger nothing further here.
	/// </summary>
	public virtual bool HandleDirection(Direction direction)
	{
		bool directionTaken = false;
		
		InteractiveObject interactiveObject = GetComponent<InteractiveObject>();
		if (interactiveObject != null)
		{
			directionTaken = interactiveObject.HandleDirection(direction);
		}
		
		if (!directionTaken)
		{
			if (direction == Direction.Left)
			{
				HandleLeftPush();
			}

			if (direction == Direction.Right)
			{
				HandleRightPush();
			}
		}

		return directionTaken;
	}

	public void HandleCancel()
	{
		logger.DebugFormat("HandleCancel: {0}", name);
		
		if (Parent != null && Parent.GetComponent<BombComponent>() != null)
		{
			Parent.GetComponent<BombComponent>().Defocused();
		}
		
		if (OnCancel != null)
		{
			OnCancel();
		}
	}

	/// <summary>
	/// Values that Mathf.Approximately treats as zero count as unset. Example: 0 gives 0.52, and
	/// 0.3 gives 0.3.
	/// </summary>
	public float GetFocusDistance()
	{
		if (!Mathf.Approximately(this.FocusDistance, 0))
			return this.FocusDistance;
		return DEFAULT_FOCUS_DISTANCE;
	}

	/// <summary>
	/// Falls back to the first non-null child when DefaultSelectableIndex is out of range or points
	/// to a null slot. Returns null if no child is non-null.
	/// </summary>
	public Selectable GetDefaultChild()
	{
		if (Children.Length > 0)
		{
			if (DefaultSelectableIndex >= 0 && 
				DefaultSelectableIndex < Children.Length && 
				Children[DefaultSelectableIndex] != null)
			{
				return Children[DefaultSelectableIndex];
			}
			else
			{
				for (int i = 0; i < Children.Length; i++)
				{
					if (Children[i] != null)
					{
						return Children[i];
					}
				}
			}
		}

		return null;
	}

	/// <summary>
	/// Rejects a negative x, an x at or past the row length, and any index outside the array, so a
	/// column cannot wrap into the next row. A negative y gives a negative index and is rejected
	/// too. Example: with a row length of 3, (3, 0) returns null instead of index 3.
	/// </summary>
	public Selectable GetChild(int cX, int cY)
	{
		int index = (cY * ChildRowLength) + cX;
		if (index >= Children.Length || index < 0 || cX >= ChildRowLength || cX < 0)
			return null;

		return Children[index];
	}

	/// <summary>
	/// Searches outward from this item's cell in the parent's grid. Here i is the distance along
	/// the chosen direction and j is the sideways offset, tried on the minus side first. Because j
	/// is the outer loop, the straight line is searched to its full length before any offset line.
	/// Items with no parent, and pass-through items, return null.
	/// </summary>
	public Selectable GetSelectable(Direction direction)
	{
		if (this.Parent == null)
			return null;

		if (IsPassThrough)
			return null;

		// Example: 10 children in rows of 3 give max(3, 10 / 3 = 3) = 3, so i runs over 1 and 2,
		// and j over 0 to 2.
		int maxRange = Mathf.Max (this.Parent.ChildRowLength, this.Parent.Children.Length / this.Parent.ChildRowLength);

		for (int j = 0; j < maxRange; j++)
		{
			for (int i = 1; i < maxRange; i++)
			{
				Selectable firstOption = null;
				Selectable secondOption = null;
				switch (direction)
				{
					case Direction.Up:
							firstOption = this.Parent.GetChild (this.x - j, this.y - i);
							secondOption = this.Parent.GetChild (this.x + j, this.y - i);
							break;
					case Direction.Down:
							firstOption = this.Parent.GetChild (this.x - j, this.y + i);
							secondOption = this.Parent.GetChild (this.x + j, this.y + i);
							break;
					case Direction.Left:
							firstOption = this.Parent.GetChild (this.x - i, this.y - j);
							secondOption = this.Parent.GetChild (this.x - i, this.y + j);
							break;
					case Direction.Right:
							firstOption = this.Parent.GetChild (this.x + i, this.y - j);
							secondOption = this.Parent.GetChild (this.x + i, this.y + j);
							break;
					default:
						break;
				}

				if (firstOption != null)
					return firstOption;

				if (secondOption != null)
					return secondOption;
			}
		}

		return null;
	}

	/// <summary>
	/// Builds an area only when none exists and a Highlight is set. It adds a disabled MeshRenderer
	/// if one is missing, then a trigger BoxCollider and a SelectableArea, and leaves the area
	/// deactivated.
	/// </summary>
	public void CreateSelectableArea()
	{
		if (SelectableArea == null && Highlight != null)
		{
			MeshRenderer renderer = Highlight.gameObject.GetComponent<MeshRenderer>();
			if (renderer == null)
			{
				renderer = Highlight.gameObject.AddComponent<MeshRenderer>();
				renderer.enabled = false;
			}
			// The collider is added before SelectableArea because SelectableArea.Awake registers
			// the GameObject's collider. Unity runs Awake inside AddComponent when the GameObject
			// is active.
			BoxCollider newCollider = Highlight.gameObject.AddComponent<BoxCollider>();
			newCollider.isTrigger = true;
			SelectableArea = Highlight.gameObject.AddComponent<SelectableArea>();
			SelectableArea.Selectable = this;
			SelectableArea.gameObject.layer = 11; //Selectables layer
			
			if (AdditionalCrosshairColliders != null)
			{
				for (int i = 0; i < AdditionalCrosshairColliders.Length; i++)
				{
					// Copies only the size and center into a new trigger on the Highlight object,
					// registers that trigger, then destroys the source collider's GameObject.
					BoxCollider additionalCollider = Highlight.gameObject.AddComponent<BoxCollider>();
					additionalCollider.size = AdditionalCrosshairColliders[i].size;
					additionalCollider.center = AdditionalCrosshairColliders[i].center;
					additionalCollider.isTrigger = true;
					SelectableArea.Colliders.Add(additionalCollider);
					Destroy(AdditionalCrosshairColliders[i].gameObject);
				}
			}
			
			SelectableArea.DeactivateSelectableArea();
		}
	}

	public void OnDrillAway(Selectable newParent)
	{
		DeactivateChildSelectableAreas(newParent);
	}

	public void OnDrillTo()
	{
		ActivateChildSelectableAreas();
	}

	protected void ActivateChildSelectableAreas()
	{
		// Deactivate current selectable area - Don't activate our child selectable areas if parent is still selected
		// ie. the panel edge case
		if (SelectableArea != null)
		{
			SelectableArea.DeactivateSelectableArea();
		}
		
		// A child that has no area yet gets one built and then activated. A child without a
		// Highlight still ends up with no area.
		for (int i = 0; i < Children.Length; i++)
		{
			if (Children[i] != null)
			{
				if (Children[i].SelectableArea != null)
				{
					Children[i].SelectableArea.ActivateSelectableArea();
				}
				else
				{
					Children[i].CreateSelectableArea();
					if (Children[i].SelectableArea != null)
					{
						Children[i].SelectableArea.ActivateSelectableArea();
					}
				}
			}
		}
	}

	public void DeactivateImmediateChildSelectableAreas()
	{
		// Deactivate all children states
		for (int i = 0; i < Children.Length; i++)
		{
			if (Children[i] != null && Children[i].SelectableArea != null)
			{
				Children[i].SelectableArea.DeactivateSelectableArea();
			}
		}
	}

	/// <summary>
	/// Returns early when newParent is this node or one of its descendants, so drilling deeper
	/// keeps this level's children active. Otherwise it climbs toward newParent, turning off each
	/// level's children, and reactivates newParent's own area when it gets there. Example: from C,
	/// whose parent is B under A, to A, the children of C and B are turned off and A's area is
	/// turned on.
	/// </summary>
	protected void DeactivateChildSelectableAreas(Selectable newParent)
	{
		Selectable checkParent = newParent;
		while (checkParent != null)
		{
			if (checkParent == this)
			{
				return;
			}
			checkParent = checkParent.Parent;
		}
		
		Selectable curParent = this;
		while (curParent != newParent && curParent != null)
		{
			// Deactivate all children states
			for (int i = 0; i < curParent.Children.Length; i++)
			{
				if (curParent.Children[i] != null && curParent.Children[i].SelectableArea != null)
				{
					curParent.Children[i].SelectableArea.DeactivateSelectableArea();
				}
			}

			curParent = curParent.Parent;

			// Don't deactivate if it's the new parent, since we want the panel to remain and still be clickable
			if (curParent != null && curParent == newParent && curParent.SelectableArea != null)
			{
				curParent.SelectableArea.ActivateSelectableArea();
			}
		}
	}

	public Selectable GetCurrentChild()
	{
		// Uses the remembered child first, then the default child, and can return null.
		return LastSelectedChild ?? GetDefaultChild();
	}

	/// <summary>
	/// Returns the index of the first null slot, or -1 when every slot is filled.
	/// </summary>
	public int GetNextEmptyChildIndex()
	{
		for (int i = 0; i < Children.Length; i += 1)
		{
			if (Children[i] == null)
				return i;
		}
		return -1;
	}
}
