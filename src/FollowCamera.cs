using UnityEngine;

/// <summary>While enabled, keeps this object at the position and rotation of TransformToFollow.</summary>
public class FollowCamera : MonoBehaviour
{
	public Transform TransformToFollow;

	protected void LateUpdate()
	{
		transform.position = TransformToFollow.position;
		transform.rotation = TransformToFollow.rotation;
	}
}
