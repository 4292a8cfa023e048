using System.Collections.Generic;
using UnityEngine;

/// <summary>Destroys objects made for a GameObject (such as material instances) when it is destroyed.</summary>
public class InstanceDestroyer : MonoBehaviour
{
	protected List<Object> objectsToDestroy = new List<Object>();

	public static void AddObjectToDestroy(GameObject owner, Object objectToDestroy)
	{
		InstanceDestroyer destroyer = owner.GetComponent<InstanceDestroyer>();
		if (destroyer == null)
		{
			destroyer = owner.AddComponent<InstanceDestroyer>();
		}
		destroyer.objectsToDestroy.Add(objectToDestroy);
	}

	protected void OnDestroy()
	{
		foreach (Object objectToDestroy in objectsToDestroy)
		{
			Destroy(objectToDestroy);
		}
	}
}
