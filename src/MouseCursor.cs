using UnityEngine;

/// <summary>The game's own mouse cursor; the system cursor stays hidden.</summary>
public class MouseCursor : MonoBehaviour
{
	public void EnableCursor()
	{
		gameObject.SetActive(true);
	}
}
