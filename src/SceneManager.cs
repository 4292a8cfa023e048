/*
 * Runs the main scene's state machine across unlock, setup, gameplay and post-game states. Awake
 * registers the singleton, initializes the save-data managers and instantiates a child object for
 * each state prefab that is assigned, and Start then picks the first state. Transitions pair a
 * screen fade with a music fade through FadeIn and FadeOut, and run the next step in the fade's
 * completion callback. During a fade CurrentState is Transitioning, so the guards in Exit,
 * ResetOrientation, ReturnToSetupState and BombDefused reject requests. Entering gameplay or
 * resetting loads a new scene instead of switching state objects in place.
 */
using Assets.Scripts;
using Assets.Scripts.ASM;
using Assets.Scripts.Platform;
using Assets.Scripts.Records;
using Assets.Scripts.Services;
using Assets.Scripts.Utility;
using BombGame;
using DarkTonic.MasterAudio;
using log4net;
using System;
using System.Collections;
using UnityEngine;
using Assets.Scripts.Progression;
using Assets.Scripts.Stats;
using Assets.Scripts.Missions;
using Assets.Scripts.VR;

public class SceneManager : MonoBehaviour
{
    public enum State
    {
        Gameplay,
        Setup,
        PostGame,
        Transitioning,
        Unlock,
        Quitting
    }

    public Prefabs Prefabs;

    public string MainSceneName = "mainScene";

    public GameObject UnlockStatePrefab;
    public GameObject SetupStatePrefab;
    public GameObject GameplayStatePrefab;
    public GameObject PostGameStatePrefab;
    public GameObject InputManagerPrefab;

    public float RapidFadeInTime = 0.5f;

    protected static ILog logger = LogManager.GetLogger(typeof(SceneManager));

    /// <summary>
    /// Set in Awake and cleared in OnDestroy, so it is null once this manager has been destroyed.
    /// </summary>
    public static SceneManager Instance { get; protected set; }

    public PlayerController PlayerController { get; protected set; }

    public SetupState SetupState { get; protected set; }

    public GameplayState GameplayState { get; protected set; }

    public PostGameState PostGameState { get; protected set; }

    public UnlockState UnlockState { get; protected set; }

    public AnalyticsManager AnalyticsManager { get; protected set; }

    public State CurrentState { get; protected set; }

    public MusicController MusicController { get; protected set; }

    /// <summary>
    /// Checks the states in a fixed priority of gameplay, setup, unlock, then post-game, and
    /// returns the first whose room is active in the hierarchy. It returns null when no state room
    /// is active.
    /// </summary>
    public Room CurrentRoom
    {
        get
        {
            Room result = null;
            if (this.GameplayState != null && this.GameplayState.Room != null && this.GameplayState.Room.gameObject.activeInHierarchy)
            {
                result = this.GameplayState.Room;
            }
            else if (this.SetupState != null && this.SetupState.Room != null && this.SetupState.Room.gameObject.activeInHierarchy)
            {
                result = this.SetupState.Room.GetComponent<Room>();
            }
            else if (this.UnlockState != null && this.UnlockState.Room != null && this.UnlockState.Room.activeInHierarchy)
            {
                result = this.UnlockState.Room.GetComponent<Room>();
            }
            else if (this.PostGameState != null && this.PostGameState.Room != null && this.PostGameState.Room.gameObject.activeInHierarchy)
            {
                result = this.PostGameState.Room.GetComponent<Room>();
            }
            return result;
        }
    }

    /// <summary>
    /// Null whenever CurrentRoom is null, for example when no state room is active.
    /// </summary>
    public ShadowInfo ShadowInfo
    {
        get
        {
            ShadowInfo result = null;
            Room currentRoom = this.CurrentRoom;
            if (currentRoom != null)
            {
                result = currentRoom.ShadowInfo;
            }
            return result;
        }
    }

    private void Awake()
    {
        // Starting in Transitioning means guarded requests are ignored until Start picks a real
        // state.
        this.CurrentState = State.Transitioning;
        SceneManager.Instance = this;
        this.PlayerController = AbstractPlatformUtil.Instance.PlayerController;

        this.AnalyticsManager = new AnalyticsManager();

        this.MusicController = GameObject.Instantiate<GameObject>(Prefabs.Instance.MusicControllerPrefab).GetComponent<MusicController>();

        // LoadData also creates the state objects, so they exist before services are told data is
        // loaded and before Start runs.
        LoadData();
        AbstractServices.Instance.OnDataLoaded();

        // Applies the stored volumes, passing false as the update flag, before anything has faded
        // in.
        UpdateSoundSettings(false);

        UpdateGraphicsSettings();
    }

    protected void OnDestroy()
    {
        // Analytics are stopped here as well as in ResetGame, so a scene change without a reset
        // still stops them.
        this.AnalyticsManager.Stop();

        Instance = null;
    }

    /// <summary>
    /// Managers are initialized in this order before the state objects are created, because Start
    /// reads progression right after.
    /// </summary>
    protected void LoadData()
    {
        ProgressionManager.Instance.Initialize();
        MissionManager.Instance.Initialize();
        RecordManager.Instance.Initialize();
        StatsManager.Instance.Initialize();

        this.CreateGameStates();
    }

    /// <summary>
    /// Each prefab is optional, and a missing one leaves its state property null; Start,
    /// CurrentRoom and UnlockState checks rely on that. Each instance is placed at the origin under
    /// this manager with unit local scale.
    /// </summary>
    private void CreateGameStates()
    {
        logger.Info("Creating game states...");

        // Create our game states.
        if (this.UnlockStatePrefab)
        {
            this.UnlockState = GameObject.Instantiate(this.UnlockStatePrefab, Vector3.zero, Quaternion.identity).GetComponent<UnlockState>();
            this.UnlockState.transform.parent = this.transform;
            this.UnlockState.transform.localScale = Vector3.one;
        }

        if (this.SetupStatePrefab)
        {
            this.SetupState = GameObject.Instantiate(this.SetupStatePrefab, Vector3.zero, Quaternion.identity).GetComponent<SetupState>();
            this.SetupState.transform.parent = this.transform;
            this.SetupState.transform.localScale = Vector3.one;
        }

        if (this.GameplayStatePrefab)
        {
            this.GameplayState = GameObject.Instantiate(this.GameplayStatePrefab, Vector3.zero, Quaternion.identity).GetComponent<GameplayState>();
            this.GameplayState.transform.parent = this.transform;
            this.GameplayState.transform.localScale = Vector3.one;
        }

        if (this.PostGameStatePrefab)
        {
            this.PostGameState = GameObject.Instantiate(this.PostGameStatePrefab, Vector3.zero, Quaternion.identity).GetComponent<PostGameState>();
            this.PostGameState.transform.parent = this.transform;
            this.PostGameState.transform.localScale = Vector3.one;
        }
    }

    private void Start()
    {
        // Stays true for both unlock branches, so the unlock flow also runs with the setup
        // hardware levels.
        bool isSetupState = true;

        // When an unlock state exists, the first-launch flow wins if any of these holds: a locked
        // bomb class, an unwatched overview, or an unfinished controls tutorial.
        if (this.UnlockState && (!ProgressionManager.Instance.HasUnlockedCurrentBombClass() ||
            !ProgressionManager.Instance.HasWatchedGameOverview() ||
            !ProgressionManager.Instance.HasCompletedControlsTutorial()))
        {
            // Example: a player with the current bomb class unlocked who has watched the overview
            // but not finished the controls tutorial lands here.
            this.EnterUnlockState(UnlockState.DisplayType.FirstLaunch);
        }
        else if (this.UnlockState && DemoManager.Instance.Settings.AlwaysShowControlsTutorial)
        {
            this.EnterUnlockState(UnlockState.DisplayType.Controls);
        }
        else if (this.SetupState)
        {
            this.EnterSetupState();
        }
        else
        {
            // Reached only with no unlock or setup state, so GameplayState must exist in that
            // case.
            isSetupState = false;

            this.FadeIn(this.GameplayState.FadeInTime);

            this.CurrentState = State.Gameplay;
            this.GameplayState.EnterState();
        }

        // Turn off extra processing.
        if (isSetupState)
        {
            AbstractPlatformUtil.Instance.SetHardwareLevelsSetup();
        }
        else
        {
            AbstractPlatformUtil.Instance.SetHardwareLevelsGameplay();
        }
    }

    /// <summary>
    /// The state is entered before the fade-in starts, and EnterTransitionComplete runs only after
    /// the screen is fully clear.
    /// </summary>
    public void EnterUnlockState(UnlockState.DisplayType type)
    {
        this.CurrentState = State.Unlock;
        this.UnlockState.EnterState(type);

        this.FadeIn(this.UnlockState.FadeInTime, delegate()
            {
                this.UnlockState.EnterTransitionComplete();
            });
    }

    /// <summary>
    /// Setup is prepared, the screen fades to black, and only then is setup exited and unlock
    /// entered. This way the swap happens out of sight.
    /// </summary>
    public void EnterUnlockStateFromSetup(UnlockState.DisplayType type)
    {
        this.SetupState.PrepareForExitState();

        this.FadeOut(this.SetupState.FadeOutTime, delegate()
        {
            this.CurrentState = State.Unlock;
            this.SetupState.ExitState();
            this.UnlockState.EnterState(type);

            this.FadeIn(this.UnlockState.FadeInTime, delegate()
                {
                    this.UnlockState.EnterTransitionComplete();
                });
        });
    }

    public void EnterSetupState()
    {
        // There is no fade-out here: FadeIn starts from opaque black, so the screen turns black at
        // once and then clears.
        this.CurrentState = State.Setup;

        if (this.UnlockState)
        {
            this.UnlockState.ExitState();
        }

        // Progress is written every time setup is entered, including coming back from the unlock
        // flow.
        this.SaveData();

        this.FadeIn(this.SetupState.FadeInTime);

        this.SetupState.EnterState();
    }

    public void EnterGameplayState(bool isRetry)
    {
        this.CurrentState = State.Transitioning;

        // A retry skips setup preparation and uses a fixed 2-second fade-out. Otherwise setup's
        // own fade-out time is used.
        float fadeOutTime = 2;
        if (!isRetry)
        {
            this.SetupState.PrepareForExitState();

            fadeOutTime = this.SetupState.FadeOutTime;
        }

        LoadingOverlay.Instance.Enable();
        
        this.FadeOut(fadeOutTime, delegate()
        {
            if (isRetry)
            {
                this.SaveData();
            }

            AbstractPlatformUtil.Instance.SetHardwareLevelsLoading();

            // Retries and VR mode load the gameplay scene directly, and all other cases go through
            // the loading scene.
            if (isRetry || AbstractPlatformUtil.Instance.IsVRMode())
            {
                Application.LoadLevel("gameplayScene");
            }
            else
            {
                Application.LoadLevel("gameplayLoadingScene");
            }
        });
    }

    /// <summary>
    /// The sequence is an optional wait, a fade out, a wait of fadeInDelay, then the callback,
    /// exiting gameplay, entering post-game, and a fade in. Example from BombDefused: wait 6 s,
    /// fade out 3 s, wait 1 s, then a 2 s fade-in, so post-game is entered about 10 s after the
    /// call.
    /// </summary>
    public void EnterPostGameState(float fadeOutDelay, float fadeOutTime, float fadeInDelay, float fadeInTime, bool success, System.Action onFadeOutComplete=null)
    {
        this.CurrentState = State.Transitioning;

        System.Action fadeInDelegate = () => {
            
            if (onFadeOutComplete != null)
            {
                onFadeOutComplete();
            }

            this.CurrentState = State.PostGame;

            this.GameplayState.ExitState();
            
            this.PostGameState.EnterState(success);

            this.FadeIn(fadeInTime);
        };

        // A delay of zero or less skips the delay coroutine, so the fade-out starts this frame.
        if (fadeOutDelay <= 0)
        {
            this.FadeOut(fadeOutTime, delegate()
            {
                this.StartCoroutine(Util.PerformDelegateAfterDelayRoutine(fadeInDelay, fadeInDelegate));
            });
        }
        else
        {
            this.StartCoroutine(Util.PerformDelegateAfterDelayRoutine(fadeOutDelay, () => {
                this.FadeOut(fadeOutTime, delegate() {
                    this.StartCoroutine(Util.PerformDelegateAfterDelayRoutine(fadeInDelay, fadeInDelegate));
                });
            }));
        }
    }

    /// <summary>
    /// Writes progression, records and stats. It is called on entering setup and before a retry
    /// reloads the gameplay scene.
    /// </summary>
    public void SaveData()
    {
        ProgressionManager.Instance.WriteProgressionSaveData();
        RecordManager.Instance.WriteRecordsSaveData();
        StatsManager.Instance.WriteStatsSaveData();
    }

    public void QuitGame()
    {
        this.CurrentState = State.Transitioning;

        // Uses RapidFadeInTime as the length of the fade-out before the application quits.
        this.FadeOut(this.RapidFadeInTime, delegate()
        {
            Application.Quit();
        });
    }

    private void Update()
    {
        // Forwards each frame to the services layer.
        AbstractServices.Instance.OnUpdate();
    }

    /// <summary>
    /// The visual fade goes from opaque black to clear without hold, so the overlay stops drawing
    /// when it ends. onComplete runs at that point.
    /// </summary>
    public void FadeIn(float fadeTime, VoidDelegate onComplete=null)
    {
        logger.Info("Fading in...");

        this.StartCoroutine(this.FadeInMusicRoutine(fadeTime));

        // Hides the loading overlay that EnterGameplayState and ReturnToSetupState turn on.
        LoadingOverlay.Instance.Disable();

        ScreenFaderUtil.Instance.Fade(Color.black, new Color(0, 0, 0, 0), fadeTime, false, onComplete);
    }

    protected IEnumerator FadeInMusicRoutine(float fadeTime)
    {
        // Music starts rising 0.1 s after the visual fade begins.
        yield return new WaitForSeconds(0.1f);

        this.MusicController.FadeToVolume(1, fadeTime);
    }

    public void FadeOut(float fadeTime, VoidDelegate onComplete=null)
    {
        logger.Info("Fading out...");

        // Example: a 3 s fade-out silences music at 2.9 s, before the screen is fully black.
        this.MusicController.FadeToVolume(0, fadeTime - 0.1f); // Slightly faster than the visual fade.

        // Hold keeps the black quad drawn after the fade, so the screen stays black until a later
        // FadeIn clears it.
        ScreenFaderUtil.Instance.Fade(new Color(0, 0, 0, 0), Color.black, fadeTime, true, onComplete);
    }

    /// <summary>
    /// Only allowed during gameplay. It returns to setup by reloading the main scene rather than by
    /// entering SetupState.
    /// </summary>
    public void ReturnToSetupState()
    {
        if (this.CurrentState == SceneManager.State.Gameplay)
        {
            LoadingOverlay.Instance.Enable();

            // Gameplay has its own music controller, so it is faded separately from the manager's
            // music.
            this.GameplayState.MusicController.FadeToVolume(0, this.RapidFadeInTime);

            this.FadeOutAndRestart(this.RapidFadeInTime, 0, 0);
        }
        else
        {
            logger.ErrorFormat("Tried to return to setup state but current state is: {0}", this.CurrentState);
        }
    }
    
    public void BombDefused(System.Action onCompletedWithoutExplosion)
    {
        // A defuse during a transition or after an explosion does nothing.
        if (this.CurrentState == SceneManager.State.Gameplay)
        {
            this.EnterPostGameState(6, 3, 1, 2, true, onCompletedWithoutExplosion);
        }
    }

    /// <summary>
    /// There is no state guard here. Stopping this manager's coroutines first cancels any pending
    /// delayed steps, such as a defuse sequence already under way, before the explosion sequence
    /// starts: fade out at once, wait 4 s, then a 2 s fade-in.
    /// </summary>
    public void BombExploded()
    {
        this.StopAllCoroutines();

        this.EnterPostGameState(0, 0, 4, 2, false);
    }

    /// <summary>
    /// Sets Transitioning at once, then fades out and calls ResetGame after the given delays.
    /// </summary>
    public void FadeOutAndRestart(float fadeDuration, float delay, float restartDelay)
    {
        this.CurrentState = State.Transitioning;

        this.StartCoroutine(this.DelayedFadeOutRoutine(fadeDuration, delay, restartDelay, delegate()
        {
            this.ResetGame();
        }));
    }

    /// <summary>
    /// Waits delay seconds if positive, fades to black and holds it, waits completionDelay, then
    /// calls onComplete. Music is not faded here, and onComplete is invoked without a null check.
    /// </summary>
    protected IEnumerator DelayedFadeOutRoutine(float fadeDuration, float delay, float completionDelay, VoidDelegate onComplete)
    {
        if (delay > 0)
        {
            logger.InfoFormat("Waiting {0} seconds before fade out...", delay);

            yield return new WaitForSeconds(delay);
        }

        logger.Info("Fading out...");

        ScreenFaderUtil.Instance.Fade(new Color(0, 0, 0, 0), Color.black, fadeDuration, true, delegate() {

            logger.InfoFormat("Waiting {0} seconds before completing fade...", completionDelay);

            this.StartCoroutine(Util.PerformDelegateAfterDelayRoutine(completionDelay, () => {
                onComplete();
            }));
        });
    }

    /// <summary>
    /// Stops analytics and all mixer audio, and sets the loading hardware profile, before reloading
    /// the main scene by name.
    /// </summary>
    public void ResetGame()
    {
        logger.Info("Resetting game!");

        this.AnalyticsManager.Stop();

        MasterAudio.StopMixer();

        AbstractPlatformUtil.Instance.SetHardwareLevelsLoading();

        Application.LoadLevel(this.MainSceneName);
    }

    public void Exit()
    {
        // Ignored while a transition is running, so repeated exit requests start only one quit
        // fade.
        if (this.CurrentState != State.Transitioning)
        {
            logger.Info("Fading out and exiting.");

            this.stateBeforeQuitting = this.CurrentState;
            this.CurrentState = State.Transitioning;

            this.MusicController.FadeToVolume(0, this.RapidFadeInTime - 0.1f);

            ScreenFaderUtil.Instance.Fade(new Color(0, 0, 0, 0), Color.black, this.RapidFadeInTime, true, delegate()
            {
                // Set just before the platform quit call, after the screen is fully black.
                this.CurrentState = State.Quitting;
                AbstractPlatformUtil.Instance.QuitApplication();
            });
        }
    }

    /// <summary>
    /// Records the state Exit interrupted.
    /// </summary>
    private State stateBeforeQuitting;

    /// <summary>
    /// Stays true from the start of a recenter until its fade back in completes, which blocks
    /// overlapping recenters.
    /// </summary>
    protected bool isResettingOrientation = false;

    /// <summary>
    /// VR only: fades to black, recenters the camera, waits the device's reset time, then fades
    /// back. It is skipped during transitions and while a recenter is in progress.
    /// </summary>
    public void ResetOrientation()
    {
        if (AbstractPlatformUtil.Instance.IsVRMode() && !this.isResettingOrientation && this.CurrentState != State.Transitioning)
        {
            this.isResettingOrientation = true;

            ScreenFaderUtil.Instance.Fade(new Color(0, 0, 0, 0), Color.black, this.RapidFadeInTime, true, delegate() {
                AbstractVRDevice.Instance.RecenterGameCamera();

                this.StartCoroutine(Util.PerformDelegateAfterDelayRoutine(AbstractVRDevice.Instance.GetDeviceResetOrientationTime(), () => {

                    ScreenFaderUtil.Instance.Fade(Color.black, new Color(0, 0, 0, 0), this.RapidFadeInTime, false, delegate() {
                        this.isResettingOrientation = false;
                    });
                }));
            });
        }
    }

    public void UpdateSoundSettings(bool updateVolume)
    {
        // Player settings store volumes on a 0 to 100 scale, so 80 becomes 0.8.
        float musicVolume = KTInputManager.Instance.PlayerSettings.MusicVolume / 100f;
        float sfxVolume = KTInputManager.Instance.PlayerSettings.SFXVolume / 100f;

        if (this.MusicController != null)
        {
            this.MusicController.SetVolume(musicVolume, updateVolume);
        }

        // If we're in gameplay, update the gameplay music volume as well.
        if (this.GameplayState != null && this.GameplayState.MusicController != null)
        {
            this.GameplayState.MusicController.SetVolume(musicVolume, updateVolume);
        }
        
        // Sound-effect volume is applied through MasterAudio's master level, not through either
        // music controller.
        MasterAudio.MasterVolumeLevel = sfxVolume;
    }

    public void UpdateGraphicsSettings()
    {
        QualitySettings.antiAliasing = (int)KTInputManager.Instance.PlayerSettings.AntiAliasing;

        if (AbstractPlatformUtil.Instance.IsVRMode())
        {
            // In VR mode this also starts the mirroring coroutine from Util after anti-aliasing
            // changes.
            this.StartCoroutine(Util.FixMirroringBug());
        }
    }
}
