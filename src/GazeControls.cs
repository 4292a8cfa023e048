using UnityEngine;

/// <summary>Gaze controls (VR): the tracker is the crosshair; while enabled the volume popup follows it.</summary>
public class GazeControls : AbstractControls
{
	public GazeTracker Tracker;
	public KTVolumeControl VolumeControl;
	public float CrosshairDistance = 1f;

	public void Enable()
	{
		enabled = true;
	}

	public void Disable()
	{
		enabled = false;
		Tracker.ClearSelection();
	}

	protected void Update()
	{
		VolumeControl.UpdatePosition(Tracker.transform, CrosshairDistance);
	}
}
