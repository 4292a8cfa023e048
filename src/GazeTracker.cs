using UnityEngine;

/// <summary>The gaze crosshair and the selectable it highlights; this build casts no rays, so only code sets Target.</summary>
public class GazeTracker : MonoBehaviour
{
	public Selectable Target;

	public void ClearSelection()
	{
		if (Target != null)
		{
			Target.SetHighlight(false);
		}
		Target = null;
	}
}
