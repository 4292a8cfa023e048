using UnityEngine;

/// <summary>The highlight of a selectable: on with a type, or off.</summary>
public class Highlightable : MonoBehaviour
{
	public enum HighlightType
	{
		Selection,
		Interaction
	}

	public bool IsOn { get; protected set; }
	public HighlightType CurrentType { get; protected set; }

	public void On(HighlightType type)
	{
		IsOn = true;
		CurrentType = type;
	}

	public void Off()
	{
		IsOn = false;
	}
}
