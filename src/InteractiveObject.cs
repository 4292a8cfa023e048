using BombGame;
using UnityEngine;

/// <summary>Something on a selectable that reacts to interaction, directions and analog input.</summary>
public class InteractiveObject : MonoBehaviour
{
	/// <summary>True when the direction was used here, so the selection does not move.</summary>
	public virtual bool HandleDirection(Direction direction)
	{
		return false;
	}

	public virtual void Interact()
	{
	}

	public virtual void InteractEnded()
	{
	}

	public virtual void HandleAnalog(float horizontal, float vertical)
	{
	}
}
