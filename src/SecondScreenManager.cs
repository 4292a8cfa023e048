using UnityEngine;
using Assets.Scripts.Configuration;
using Assets.Scripts.Platform;
using Assets.Scripts.VR;
using Assets.Scripts.Utility;

/// <summary>
/// Singleton manager class that's easily instantiated in all scene set up
/// to rely on self-existing.
/// </summary>
public class SecondScreenManager : MonoBehaviour {
    public enum SecondScreenModeEnum
    {
        /// <summary>
        /// Nothing to see here
        /// </summary>
        Disabled,
        /// <summary>
        /// Same view as the VR view, mirrored to the second screen.
        /// </summary>
        MirroredVR,
        /// <summary>
        /// Display a simple picture for the screen.
        /// </summary>
        StaticLogo,
        /// <summary>
        /// Display the non-3D manual scene that allows non-VR players to read the player manual
        /// </summary>
        InteractiveManual
    }

    public SecondScreenModeEnum CurrentMode { get; protected set; }
	public SelectableManager SelectableManager;
    public SecondScreenControls SecondScreenControls;
    public MirroredDisplayOverlay MirroredDisplayOverlay;
    public GameObject StaticLogo;
    public SecondScreenInteractiveManual InteractiveManualSecondScreen;
    public Camera SecondScreenOrthoCamera;
	public static SecondScreenManager Instance { get; protected set; }
    public bool IsInitialLoadComplete { get; set; }

    protected static log4net.ILog logger = log4net.LogManager.GetLogger(typeof(SecondScreenManager));

    protected void Awake()
    {
        // A second instance destroys itself and throws instead of replacing Instance, so only one
        // manager is kept across scene loads.
        if (Instance != null)
        {
            Destroy(gameObject);
            throw new System.Exception("Tried to instantiate a duplicate SecondScreenManager!");
        }
        Instance = this;
        DontDestroyOnLoad(gameObject);
    }

    protected void Start () 
    {
        if (AbstractPlatformUtil.Instance.IsVRMode())
        {
            logger.DebugFormat("VRMode=true, switching to {0}", KTInputManager.Instance.PlayerSettings.SecondScreenMode);
            SwitchMode(KTInputManager.Instance.PlayerSettings.SecondScreenMode);
        }
        else
        {
            logger.Debug("VRMode=false, disabling.");
            SwitchMode(SecondScreenModeEnum.Disabled);
        }
    }

    public void SwitchMode(SecondScreenModeEnum mode)
    {
        // Selecting the current mode again does nothing, except for Disabled, which always runs so
        // the object is switched off.
        if (CurrentMode != mode || mode == SecondScreenModeEnum.Disabled)
        {
            logger.InfoFormat("SecondScreen mode changed from {0} to {1}", CurrentMode, mode);
            // All mode screens are hidden first so that only the one for the new mode is left
            // active.
            MirroredDisplayOverlay.gameObject.SetActive(false);
            StaticLogo.SetActive(false);
            InteractiveManualSecondScreen.gameObject.SetActive(false);

            CurrentMode = mode;
            switch (CurrentMode)
            {
                case SecondScreenModeEnum.Disabled:
                    DisableSecondScreen();
                    break;
                case SecondScreenModeEnum.InteractiveManual:
                    ShowInteractiveManual();
                    SecondScreenOrthoCamera.enabled = true;
                    break;
                case SecondScreenModeEnum.MirroredVR:
                    ShowMirroredVR();
                    // The ortho camera is off when mirroring, leaving the second screen to show
                    // the headset view.
                    SecondScreenOrthoCamera.enabled = false;
                    break;
                case SecondScreenModeEnum.StaticLogo:
                    ShowStaticLogo();
                    SecondScreenOrthoCamera.enabled = true;
                    break;
            }
        }
    }

    protected void DisableSecondScreen()
    {
        // This deactivates the manager's own object, so Update and coroutines on it stop;
        // switching to a mode again needs the object re-enabled elsewhere.
        gameObject.SetActive(false);
    }

    protected void ShowStaticLogo()
    {
        SetVRMirroring(false);
        StaticLogo.SetActive(true);
    }

    protected void ShowInteractiveManual()
    {
        SetVRMirroring(false);
        InteractiveManualSecondScreen.gameObject.SetActive(true);
    }

    protected void ShowMirroredVR()
    {
        SetVRMirroring(true);
        MirroredDisplayOverlay.gameObject.SetActive(true);
    }

    /// <summary>
    /// If the mirroring state needs to change, run the mirroring fix routine.
    /// </summary>
    protected void SetVRMirroring(bool shouldMirror)
    {
        bool currentMirroring = AbstractVRDevice.Instance.IsMirrorDisplay();
        // The mirroring fix coroutine runs only when the current state differs from the one
        // needed.
        if (currentMirroring != shouldMirror)
        {
            StartCoroutine(Util.FixMirroringBug());
        }
        
    }
}
