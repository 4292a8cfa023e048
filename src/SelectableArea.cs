/*
 * Groups the trigger colliders that make a Selectable targetable, so they can be switched
 * together. Awake registers the GameObject's own collider if it has one.
 */
using UnityEngine;
using System.Collections.Generic;

public class SelectableArea : MonoBehaviour
{
	public List<Collider> Colliders = new List<Collider>();
	public Selectable Selectable;

	public void Awake()
	{
		if (GetComponent<Collider>() != null)
		{
			Colliders.Add(GetComponent<Collider>());
		}
	}

	public void ActivateSelectableArea()
	{
		foreach (Collider collider in Colliders)
		{
			collider.enabled = true;
		}
	}

	public void DeactivateSelectableArea()
	{
		foreach (Collider collider in Colliders)
		{
			collider.enabled = false;
		}
	}
}
