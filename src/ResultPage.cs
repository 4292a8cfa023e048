using Assets.Scripts.Utility;
using System.Collections;
using UnityEngine;

/**
 *  Base class for the pages that display the result of a game.
 *
 *  Specifically handles a generic "Continue" command which will dismiss the page.
 */
public abstract class ResultPage : MonoBehaviour
{
    public BombBinder BombBinder;

    public Selectable ContinueButton;
    public Selectable RetryButton;

    public MissionIdentifierText MissionName;
    public float InitialDelay;
    public GameObject Stamp;
    public float AfterStampPause;

    protected Coroutine displayRoutine = null;
    protected OnDismissEvent onDismiss;

    public enum UserAction
    {
        Continue,
        Retry
    }

    public delegate void OnDismissEvent(UserAction action);

    protected abstract IEnumerator DisplayCoroutine();
    protected abstract void ImmediatelyShow();

    public void Awake()
    {
        if (ContinueButton != null)
        {
            ContinueButton.OnInteract += Continue;
        }

        if (RetryButton != null)
        {
            RetryButton.OnInteract += Retry;
        }

        if (Stamp != null)
        {
            Stamp.SetActive(false);
        }
    }

    public virtual void DebugShowResultsPage()
    {
        Stamp.SetActive(false);
        ShowResultsPage((UserAction action) => { });
    }

    public virtual void ShowResultsPage(OnDismissEvent onDismiss)
    {
        this.onDismiss = onDismiss;
        SetupSelectable();
        // The coroutine handle doubles as the "still animating" flag that ButtonPressed checks.
        displayRoutine = StartCoroutine(DisplayCoroutine());
    }

    protected void SetupSelectable()
    {
        if (RetryButton != null)
        {
            // With a retry button, Continue takes slot 0 and Retry slot 1, and Retry is the
            // default selection. Without one, Continue is the only child.
            BombBinder.Selectable.Children = new Selectable[2];
            BombBinder.Selectable.DefaultSelectableIndex = 1;

            BombBinder.Selectable.Children[1] = RetryButton;
            RetryButton.Parent = BombBinder.Selectable;
            RetryButton.Init();
        }
        else
        {
            BombBinder.Selectable.Children = new Selectable[1];
        }

        BombBinder.Selectable.Children[0] = ContinueButton;
        ContinueButton.Parent = BombBinder.Selectable;
        ContinueButton.Init();

        KTInputManager.Instance.RootSelectable = BombBinder.Selectable;
        KTInputManager.Instance.SelectRootDefault();
    }

    public bool Continue()
    {
        return ButtonPressed(UserAction.Continue);
    }

    public bool Retry()
    {
        return ButtonPressed(UserAction.Retry);
    }

    /// <summary>
    /// Always returns false.
    /// </summary>
    public bool ButtonPressed(UserAction action)
    {
        // If the page is waiting to display still, then we just hit continue and want to dismiss it right away
        if (displayRoutine == null)
        {
            KTInputManager.Instance.RootSelectable = null;
            if (onDismiss != null)
            {
                onDismiss(action);
                // Cleared after the call so repeat presses cannot dismiss the page twice.
                onDismiss = null;
            }
        }
            // Otherwise, skip waiting around for the text to appear and just jump to the display
        else
        {
            StopCoroutine(displayRoutine);
            displayRoutine = null;
            ImmediatelyShow();

            // Need to delay by a couple of frames, otherwise the selectable that is corrected to will be registerd
            // as the same interact press that started this chain.
            Selectable rootSel = KTInputManager.Instance.RootSelectable;
            KTInputManager.Instance.RootSelectable = null;
            // Input is restored after 0.2 seconds, so the skip press is not also taken as a press
            // on the newly selected button.
            StartCoroutine(Util.PerformDelegateAfterDelayRoutine(0.2f, delegate()
            {
                KTInputManager.Instance.RootSelectable = rootSel;
                KTInputManager.Instance.SelectRootDefault();
            }));
        }

        return false;
    }
}
