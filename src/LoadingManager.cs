/*
 * Runs the startup scene. Awake fixes an unusable screen size and creates the input manager. Start
 * configures logging, platform, services and tweening, then fades in from black. When the fade
 * ends, LoadScene loads the main scene in the background with activation held. It waits out a
 * minimum total time, starts title music and shows a continue prompt. While listenForContinue is
 * set, Update turns a button, mouse click or Escape into an action, and a touchpad tap does the
 * same through HandleContinueTap. LoadMainScene fades to black, and the fade callback releases the
 * held scene.
 */
using System.Collections;
using System.Collections.Generic;
using log4net;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadingManager : MonoBehaviour
{
    /// <summary>
    /// Assigned in LoadScene, after logging is configured; the Debug calls made on continue rely on
    /// that assignment, which happens before the prompt can appear.
    /// </summary>
    protected static ILog logger;

    public string SceneName = "mainScene";
    public GameObject InputManagerPrefab;
    public GameObject SecondScreenManagerPrefab;

    public DarkTonic.MasterAudio.PlaylistController PlaylistController;

    public TextMeshPro LoadingText;
    public PulseChildOpacity ContinueText;
    public TextMeshPro ManualVersionText;

    public Selectable ContinueSelectable;
    public GameObject Overlay;
    public GameObject SkySphere;
    public FollowCamera TitleFollowCamera;

    public float FadeInTime = 1.0f;

    /// <summary>
    /// Minimum seconds from load start until the prompt shows, even when loading is faster.
    /// </summary>
    public float MinTotalLoadTime = 5.0f;
    protected bool listenForContinue;
    public float FadeOutTime = 2.0f;
    public float QuickFadeOutTime = 0.5f;
    public float TextFadeTime = 0.5f;
    public float SkySphereFadeInTime = 2.0f;

    protected AsyncOperation loadAsyncOperation;

    public void Awake()
    {
        Application.runInBackground = true;

        EnsureValidScreenResolution();

        // The input manager must exist before KTInputManager.Instance is read on the next line.
        Instantiate(InputManagerPrefab).GetComponent<KTInputManager>();
        QualitySettings.vSyncCount = KTInputManager.Instance.PlayerSettings.VSync;
        KTInputManager.Instance.RootSelectable = null;
        listenForContinue = false;
        // Starts silent so the later FadeToVolume ramps up from zero.
        PlaylistController.PlaylistVolume = 0f;
        LoadingOverlay.Instance.Enable();

        Cursor.visible = false;
    }

    /// <summary>Corrects resolution if it is invalid or unsupported.</summary>
    private static void EnsureValidScreenResolution()
    {
        Debug
            .Log($"Resolution requested: {Screen.width}x{Screen.height}");

        // Set by either check below; the fallback is applied once afterwards.
        var isResolutionInvalidOrUnsupported = false;

        // --- First: Ensure valid resolution ratio
        if (Screen.width <= 0 || Screen.height <= 0)
        {
            Debug
                .LogWarning(
                    $"Invalid resolution ratio {Screen.width}x{Screen.height}, using fallback resolution.");

            isResolutionInvalidOrUnsupported = true;
        }
        else if (Screen.width / (float) Screen.height <
                 BombGame.Constants.MIN_ASPECT_RATIO)
        {
            // The float cast avoids integer division: 1080x1920 gives 0.5625 and falls back
            // whenever MIN_ASPECT_RATIO exceeds that, while integer division would yield 0.
            Debug
                .LogWarning(
                    $"Resolution ratio is < {BombGame.Constants.MIN_ASPECT_RATIO}, using fallback resolution.");

            isResolutionInvalidOrUnsupported = true;
        }

        // --- Second: Correct invalid resolution
        if (isResolutionInvalidOrUnsupported)
        {
            Debug
                .Log(
                    $"Setting resolutions to fallback: {BombGame.Constants.STANDALONE_FALLBACK_RESOLUTION.width}x{BombGame.Constants.STANDALONE_FALLBACK_RESOLUTION.height}");

            // Keeps the current fullscreen flag and changes only the size.
            Screen.SetResolution(
                BombGame.Constants.STANDALONE_FALLBACK_RESOLUTION.width,
                BombGame.Constants.STANDALONE_FALLBACK_RESOLUTION.height,
                Screen.fullScreen);
        }
    }

    public void Start()
    {
        Debug.Log("Initializing platform...");
        // The embedded config is applied first so platform initialisation logs through log4net.
        // The external file read two lines later may then replace it.
        Assets.Scripts.Logging.LogMan.SetupLoggingFromEmbeddedConfig();
        Assets.Scripts.Platform.AbstractPlatformUtil.Instance
            .Initialize();
        Assets.Scripts.Logging.LogMan
            .SetupLoggingFromExternalFile(Assets.Scripts.Logging.LogMan
                .DEFAULT_LOG_CONFIG);
        Assets.Scripts.Services.AbstractServices.Instance.Initialize();
        LeanTween.init();
        Instantiate(SecondScreenManagerPrefab, Vector3.zero,
            Quaternion.identity);

        Assets.Scripts.DemoManager.Instance.Initialize();

        KTInputManager.Instance.SetPlayerController(Assets.Scripts
            .Platform.AbstractPlatformUtil.Instance
            .PlayerController);

        LoadingText.gameObject.SetActive(true);
        ContinueText.gameObject.SetActive(false);
        ManualVersionText.gameObject.SetActive(false);
        SkySphere.gameObject.SetActive(false);

        TitleFollowCamera.TransformToFollow =
            Assets.Scripts.Platform.AbstractPlatformUtil.Instance
                .PlayerController.GetActiveCenterTransform();

        // Stays off until ShowContinueButton enables it.
        TitleFollowCamera.enabled = false;

        // Fades from opaque black to clear; loading starts only in the completion callback.
        ScreenFaderUtil.Instance.Fade(Color.black,
            new Color(0, 0, 0, 0),
            FadeInTime, false, FadeInComplete);
    }

    protected void FadeInComplete()
    {
        StartCoroutine(LoadScene());
    }

    protected IEnumerator LoadScene()
    {
        // Waits one frame before starting the load.
        yield return 0;

        Assets.Scripts.Platform.AbstractPlatformUtil.Instance
            .SetHardwareLevelsLoading();

        logger = log4net.LogManager.GetLogger(typeof(LoadingManager));
        logger.InfoFormat("Loading: {0}", SceneName);
        var startTime = Time.realtimeSinceStartup;
        Application.backgroundLoadingPriority = ThreadPriority.Low;
        loadAsyncOperation = UnityEngine.SceneManagement.SceneManager.LoadSceneAsync(SceneName);
        // With activation held, Unity stops the load at progress 0.9, so the loop below waits for
        // 0.9 rather than 1.
        loadAsyncOperation.allowSceneActivation = false;

        while (loadAsyncOperation.progress < 0.9f)
        {
            yield return 0;
        }

        // Example: a 3.2 s load with MinTotalLoadTime 5 waits a further 1.8 s; a 6 s load waits
        // nothing.
        var loadTime = (Time.realtimeSinceStartup - startTime);
        logger.InfoFormat("Finished loading: {0} sec(s)",
            loadTime.ToString("F2"));

        var timeLeft = MinTotalLoadTime - loadTime;
        if (timeLeft > 0)
        {
            yield return new WaitForSeconds(timeLeft);
        }

        PlaylistController.ChangePlaylist("Title", true);
        PlaylistController.PlayNextSong();
        // Fades the title music up to a quarter volume over FadeInTime.
        PlaylistController.FadeToVolume(0.25f, FadeInTime);

        SecondScreenManager.Instance.IsInitialLoadComplete = true;
        ShowContinueButton();

        Assets.Scripts.Platform.AbstractPlatformUtil.Instance
            .SetHardwareLevelsSetup();
    }

    /// <summary>
    /// Opens input for continuing, then fades the loading text out. When that fade ends, it shows
    /// the sky sphere with its "_Blend" at 0 and the continue and version texts at zero opacity. It
    /// then tweens the blend to 1 over SkySphereFadeInTime and both texts to 1 over TextFadeTime.
    /// </summary>
    protected void ShowContinueButton()
    {
        listenForContinue = true;
        KTInputManager.Instance.TouchpadControls.OnTapDown +=
            HandleContinueTap;
        TitleFollowCamera.enabled = true;

        if (Assets.Scripts.Platform.AbstractPlatformUtil.Instance
            .IsControlTypeSupported(Assets.Scripts.Input.ControlType
                .Mouse))
        {
            KTInputManager.Instance.MouseControls.Cursor.EnableCursor();
        }

        LoadingOverlay.Instance.Disable();

        LeanTween
            .value(LoadingText.gameObject, (float newValue) =>
            {
                var newColor = LoadingText.color;
                newColor.a = newValue;
                LoadingText.color = newColor;
            }, LoadingText.color.a, 0,
                TextFadeTime)
            .setOnComplete(() =>
            {
                LoadingText.gameObject.SetActive(false);

                SkySphere.GetComponent<Renderer>().material
                    .SetFloat("_Blend",
                        0);
                // Renderer.material makes a per-renderer material instance; that instance is
                // passed along with the sky sphere.
                InstanceDestroyer.AddObjectToDestroy(SkySphere.gameObject,
                    SkySphere.GetComponent<Renderer>().material);
                SkySphere.gameObject.SetActive(true);

                ContinueText.gameObject.SetActive(true);
                ContinueText.SetAnimation(PulseChildOpacity.AnimationState
                    .Idle);
                ContinueText.Opacity = 0;

                ManualVersionText.gameObject.SetActive(true);
                var colour = ManualVersionText.color;
                colour.a = 0;
                ManualVersionText.color = colour;

                LeanTween
                    .value(SkySphere.gameObject,
                        (float newValue) =>
                        {
                            SkySphere.GetComponent<Renderer>().material
                                .SetFloat("_Blend",
                                    newValue);
                        }, 0, 1,
                        SkySphereFadeInTime);

                LeanTween
                    .value(ManualVersionText.gameObject,
                        (float newValue) =>
                        {
                            ContinueText.Opacity = newValue;

                            // Reuses the colour variable captured from the enclosing callback.
                            colour = ManualVersionText.color;
                            colour.a = newValue;
                            ManualVersionText.color = colour;
                        }, 0, 1, TextFadeTime)
                    .setOnComplete(() =>
                    {
                        // Runs once the texts reach full opacity.
                        ContinueText.SetAnimation(PulseChildOpacity
                            .AnimationState
                            .FadeOut);
                    });
            });
    }

    protected void HandleContinueTap()
    {
        logger.Debug("Received tap input to continue," +
                     " loading main scene.");

        // A touchpad tap selects gaze control.
        KTInputManager.Instance.SetControlType(Assets.Scripts.Input
            .ControlType.Gaze);
        KTInputManager.Instance
            .SetCurrentDevice(InControl.InputManager.ActiveDevice);

        LoadMainScene();
    }

    public void Update()
    {
        // Services are ticked every frame, whether or not the prompt is showing.
        Assets.Scripts.Services.AbstractServices.Instance.OnUpdate();

        if (listenForContinue)
        {
            // Escape is checked first and returns, so it wins over any button pressed in the same
            // frame.
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                Assets.Scripts.Platform.AbstractPlatformUtil.Instance.QuitApplication();
                return;
            }

            // A controller button selects gamepad control and takes precedence over the mouse.
            if (InControl.InputManager.ActiveDevice.AnyButton.WasPressed)
            {
                logger
                    .Debug("Received button input to continue," +
                           " loading main scene.");

                KTInputManager.Instance.SetControlType(Assets.Scripts
                    .Input.ControlType.Gamepad);
                KTInputManager.Instance
                    .SetCurrentDevice(InControl.InputManager.ActiveDevice);

                LoadMainScene();
            }
            else if (Assets.Scripts.Platform.AbstractPlatformUtil
                .Instance.IsControlTypeSupported(Assets.Scripts.Input
                    .ControlType.Mouse))
            {
                // Left or right mouse button, only on platforms that support mouse control.
                if (Input.GetMouseButtonDown(0)
                    || Input.GetMouseButtonDown(1))
                {
                    logger.Debug(
                        "Received mouse input to continue," +
                        " loading main scene.");

                    KTInputManager.Instance.SetControlType(Assets.Scripts
                        .Input.ControlType.Mouse);

                    LoadMainScene();
                }
            }
        }
    }

    public void LoadMainScene()
    {
        // Stops Update and the tap handler from starting a second transition.
        listenForContinue = false;

        KTInputManager.Instance.TouchpadControls.OnTapDown -=
            HandleContinueTap;
        KTInputManager.Instance.ClearSelection();

        PlaylistController.FadeToVolume(0f, FadeOutTime);
        LoadingOverlay.Instance.Enable();
        // The screen goes black over QuickFadeOutTime, while the music fades over FadeOutTime (0.5
        // s and 2 s by default).
        ScreenFaderUtil.Instance.Fade(new Color(0, 0, 0, 0), Color.black,
            QuickFadeOutTime, true, OnQuickFadeComplete);
    }

    protected void OnQuickFadeComplete()
    {
        // Recentres the view while the screen is black.
        Assets.Scripts.VR.AbstractVRDevice.Instance.RecenterGameCamera();
        OnFadeComplete();
    }

    protected void OnFadeComplete()
    {
        // Stops tweens still driving these texts before the scene changes.
        LeanTween.cancel(LoadingText.gameObject);

        ContinueText.SetAnimation(PulseChildOpacity.AnimationState
            .Idle);

        LeanTween.cancel(ManualVersionText.gameObject);

        Destroy(PlaylistController.gameObject);

        // Lets the held load finish; it was started in single mode, so the main scene replaces
        // this one.
        loadAsyncOperation.allowSceneActivation = true;

        Assets.Scripts.Platform.AbstractPlatformUtil.Instance
            .SetHardwareLevelsLoading();
    }
}
