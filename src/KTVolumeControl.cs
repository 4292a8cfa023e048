using UnityEngine;

using Assets.Scripts.VR;

/// <summary>
/// Controls the fading and appearance of the Volume Control based on the users
/// headset.
/// </summary>
public class KTVolumeControl: MonoBehaviour {
  /// <summary>
  /// Rendering mode of "VolumeControlImage" element.
  /// </summary>
  protected enum RenderModeEnum {
    /// <summary>
    /// Image object is visible.
    /// </summary>
    Visible,

    /// <summary>
    /// Image object rendering mode toggles to visible mode, but then begins
    /// doing a "fade-out" tween.
    /// </summary>
    FadingOut,

    /// <summary>
    /// Image object is not rendering.
    /// </summary>
    Disabled
  }

  // Constants
  protected const float showPopupTime = 1.5f;
  protected const float popupOffsetY = 0.128f;
  protected const float popupDepth = 1.8f;
  protected const int maxVolume = 15;
  protected const int numVolumeImages = 16;

  
  // Configurable public variables
  public float MinScale;
  public float MaxScale;
  public float FadeOutTime;


  // Private member variables
  protected Vector3 baseScale;
  protected RenderModeEnum currentRenderMode;

  /// <summary>
  /// Negative infinity keeps the popup hidden until the first real volume change.
  /// </summary>
  protected double lastVolumeChange = double.NegativeInfinity;
  /// <summary>
  /// -1 marks "not yet read"; the first read is stored without counting as a change, so the popup
  /// does not show at startup.
  /// </summary>
  protected float prevVolumeLevel = -1;


  /// <summary>
  /// Perform initial setup.
  /// </summary>
  protected void Start() {
    GetComponent<Renderer>().enabled = false;
    baseScale = transform.localScale;

    SwitchRenderMode(RenderModeEnum.Disabled);
  }


  /// <summary>
  /// Perform per-frame update.
  /// </summary>
  public virtual void UpdatePosition(Transform crosshairTransform, float distanceFromCamera) {
    // Volume level is expected in the range 0 to 1.
    if(prevVolumeLevel == -1.0f) {
      prevVolumeLevel = AbstractVRDevice.Instance.GetVolumeLevel();
    }

    if(prevVolumeLevel != AbstractVRDevice.Instance.GetVolumeLevel()) {
      prevVolumeLevel = AbstractVRDevice.Instance.GetVolumeLevel();
      lastVolumeChange = Time.time;
    }

    if(Time.time - lastVolumeChange < showPopupTime) {
      SwitchRenderMode(RenderModeEnum.Visible);
      
      // Volume 0..1 is rounded to a step 0..15; e.g. 0.6 * 15 + 0.5 = 9.5, giving 9 steps and a
      // vertical texture offset of (15 - 9) / 16 = 0.375 across the 16-image strip.
      int imageCount = (int)(AbstractVRDevice.Instance.GetVolumeLevel() * maxVolume + 0.5f);
      GetComponent<Renderer>().material.mainTextureOffset =
          new Vector2(0.0f, (maxVolume - imageCount) / (numVolumeImages * 1.0f));

      if(crosshairTransform != null) {
        // Scale grows with distance, reaching MaxScale at 10 units; e.g. distance 5 gives the
        // midpoint of MinScale and MaxScale.
        float depthScale = Mathf.Clamp(Mathf.Lerp(MinScale, MaxScale, distanceFromCamera / 10f), MinScale, MaxScale);

        transform.rotation = crosshairTransform.rotation;
        transform.position = crosshairTransform.position + transform.up * popupOffsetY * depthScale;
        transform.localScale = new Vector3(depthScale * baseScale.x, depthScale * baseScale.y, depthScale * baseScale.z);
      }
    }
    else {
      SwitchRenderMode(RenderModeEnum.FadingOut);
    }
  }

  /// <summary>
  /// Enable/disable the Volume Control blackout effect.
  /// </summary>
  protected void SwitchRenderMode(RenderModeEnum renderMode) {
    // Repeated calls with the same mode do nothing, so calling FadingOut every frame does not
    // restart the tween.
    if (currentRenderMode != renderMode) {
      currentRenderMode = renderMode;
      // Cancels a running fade so a volume change during fade-out shows the popup at full opacity
      // at once.
      LeanTween.cancel(gameObject);

      switch (currentRenderMode) {
        case RenderModeEnum.Visible:
          GetComponent<Renderer>().enabled = true;
          // sharedMaterial changes the color on every renderer that shares this material.
          GetComponent<Renderer>().sharedMaterial.color = Color.white;
          break;

        case RenderModeEnum.FadingOut:
          LeanTween.value(gameObject, UpdateFadeColor, Color.white, new Color(1f, 1f, 1f, 0f), FadeOutTime)
            .setOnComplete(AfterFadeOut);
          break;

        case RenderModeEnum.Disabled:
          GetComponent<Renderer>().enabled = false;
          break;
      }
    }
  }


  /// <summary>
  /// Sets the color of the rendered element.
  /// </summary>
  protected void UpdateFadeColor(Color color) {
    GetComponent<Renderer>().sharedMaterial.color = color;
  }


  /// <summary>
  /// Forcefully sets the rendering mode of the Volume Control blackout element
  /// to "Disabled"
  /// </summary>
  protected void AfterFadeOut() {
    SwitchRenderMode(RenderModeEnum.Disabled);
  }
}
