using UnityEngine;

/// <summary>Flashes the renderers under it to full opacity, then fades them out over FadeTime.</summary>
public class FlashAndFadeVertAlpha : MonoBehaviour
{
	public float FadeTime = 1f;

	protected float alpha;
	protected bool paused;

	protected void Start()
	{
		SetAlpha(0);
	}

	public void Flash()
	{
		SetAlpha(1);
	}

	public void Cancel()
	{
		SetAlpha(0);
	}

	public void Pause()
	{
		paused = true;
	}

	public void Resume()
	{
		paused = false;
	}

	protected void Update()
	{
		if (!paused && alpha > 0)
		{
			SetAlpha(Mathf.Max(0, alpha - Time.deltaTime / FadeTime));
		}
	}

	protected void SetAlpha(float value)
	{
		alpha = value;
		ChildTransparency.SetAlpha(gameObject, value);
	}
}
