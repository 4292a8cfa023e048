using UnityEngine;

/// <summary>
/// Used to make a singleton loading overlay to prevent VR from rotating the view while loading
/// </summary>
public class LoadingOverlay {
    private static LoadingOverlay instance;

    private GameObject overlayGameObject = null;
    private LoadingOverlayLabel nonVRLoadingLabel;


    /// <summary>
    /// Constructor that spawns in the loading overlay object and keeps it alive across scene loads
    /// </summary>
    private LoadingOverlay() {
        GameObject overlay = Resources.Load<GameObject>("All/Prefabs/LoadingOverlay");
        overlayGameObject = Object.Instantiate(overlay);
        overlayGameObject.gameObject.SetActive(true);

        // Placed after SetActive(true) because GetComponentInChildren skips inactive objects, and
        // this stays null if no active label exists.
        nonVRLoadingLabel = overlayGameObject.GetComponentInChildren<LoadingOverlayLabel>();
        // Keeps the one overlay alive across scene loads.
        Object.DontDestroyOnLoad(overlayGameObject);
    }

    /// <summary>
    /// available singleton instance
    /// </summary>
    public static LoadingOverlay Instance {
        get {
            // First access loads and instantiates the prefab, so call this from Unity's main
            // thread.
            if (instance == null) {
                instance = new LoadingOverlay();
            }
            return instance;
        }
    }

    /// <summary>
    /// Enables the labels of the overlay
    /// </summary>
    public void Enable() {
        // A missing label makes this do nothing.
        if (nonVRLoadingLabel != null) {
            nonVRLoadingLabel.Enable();
        }
    }

    /// <summary>
    /// Disables the labels of the overlay
    /// </summary>
    public void Disable() {
        if (nonVRLoadingLabel != null) {
            nonVRLoadingLabel.Disable();
        }
    }
}
