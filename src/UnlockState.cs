using Assets.Scripts.Progression;
using UnityEngine;

/// <summary>
/// The unlock room: through MenuManager it shows the manual verification while the bomb class is
/// locked, then the controls tutorial intro and the game overview until each is done, then leaves for
/// setup.
/// </summary>
public class UnlockState : MonoBehaviour
{
    public enum DisplayType
    {
        FirstLaunch,
        Controls,
        GameOverview
    }

    public GameObject Room;
    public float FadeInTime = 1f;

    /// <summary>The continue buttons of the controls tutorial intro and the game overview screens.</summary>
    public Selectable ControlsTutorialDoneButton;
    public Selectable GameOverviewDoneButton;

    private void Awake()
    {
        Room.SetActive(false);
        ControlsTutorialDoneButton.OnInteract += () =>
        {
            ProgressionManager.Instance.RecordCompletedControlsTutorial();
            ShowNextScreen();
            return false;
        };
        GameOverviewDoneButton.OnInteract += () =>
        {
            ProgressionManager.Instance.RecordWatchedGameOverview();
            ShowNextScreen();
            return false;
        };
    }

    public void EnterState(DisplayType type)
    {
        Room.SetActive(true);
        switch (type)
        {
            case DisplayType.Controls:
                MenuManager.Instance.TransitionToScreen(MenuManager.ScreenType.ControlsTutorialIntro, MenuManager.TransitionType.Swap, null);
                break;
            case DisplayType.GameOverview:
                MenuManager.Instance.TransitionToScreen(MenuManager.ScreenType.GameOverviewScreen, MenuManager.TransitionType.Swap, null);
                break;
            default:
                ShowNextScreen();
                break;
        }
    }

    /// <summary>The verification, controls tutorial or overview screen, whichever is first not done; setup when all are.</summary>
    protected void ShowNextScreen()
    {
        ProgressionManager progression = ProgressionManager.Instance;
        if (!progression.HasUnlockedCurrentBombClass())
        {
            MenuManager.Instance.TransitionToScreen(MenuManager.ScreenType.VerificationScreen, MenuManager.TransitionType.Swap, null);
        }
        else if (!progression.HasCompletedControlsTutorial())
        {
            MenuManager.Instance.TransitionToScreen(MenuManager.ScreenType.ControlsTutorialIntro, MenuManager.TransitionType.Swap, null);
        }
        else if (!progression.HasWatchedGameOverview())
        {
            MenuManager.Instance.TransitionToScreen(MenuManager.ScreenType.GameOverviewScreen, MenuManager.TransitionType.Swap, null);
        }
        else
        {
            ExitTransition();
        }
    }

    /// <summary>Nothing left to do: the first screen took the selection when EnterState showed it.</summary>
    public void EnterTransitionComplete()
    {
    }

    public void ExitState()
    {
        KTInputManager.Instance.RootSelectable = null;
        Room.SetActive(false);
    }

    /// <summary>Fades out and enters the setup state.</summary>
    public void ExitTransition()
    {
        KTInputManager.Instance.RootSelectable = null;
        SceneManager.Instance.FadeOut(FadeInTime, SceneManager.Instance.EnterSetupState);
    }
}
