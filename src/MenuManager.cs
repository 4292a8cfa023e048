using System;
using System.Collections.Generic;
using Assets.Scripts.Input;
using InControl;
using UnityEngine;

/// <summary>
/// Shows the unlock room's screens by ScreenType. Push lays a screen over the current one, and cancel
/// or its Back button returns; Swap replaces the current one.
/// </summary>
public class MenuManager : MonoBehaviour
{
    public enum ScreenType
    {
        VerificationScreen,
        ControlsScreen,
        LearnMoreScreen,
        ControlsTutorialIntro,
        GameOverviewScreen
    }

    public enum TransitionType
    {
        Push,
        Swap
    }

    public static MenuManager Instance { get; protected set; }

    /// <summary>One screen per ScreenType, in the enum's order.</summary>
    public MenuScreen[] Screens;

    protected List<MenuScreen> screenStack = new List<MenuScreen>();

    private void Awake()
    {
        Instance = this;
        foreach (MenuScreen screen in Screens)
        {
            screen.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// True when this frame's press came from an input the active control type does not use: a
    /// gamepad button while the mouse or gaze is in use, or (when includeMouse) a mouse click while
    /// the gamepad is.
    /// </summary>
    public static bool WasIncorrectInput(bool includeMouse)
    {
        if (KTInputManager.Instance.CurrentControlType == ControlType.Gamepad)
        {
            return includeMouse && (UnityEngine.Input.GetMouseButtonDown(0) || UnityEngine.Input.GetMouseButtonDown(1));
        }
        return InputManager.ActiveDevice.AnyButton.WasPressed;
    }

    protected MenuScreen CurrentScreen
    {
        get { return screenStack.Count > 0 ? screenStack[screenStack.Count - 1] : null; }
    }

    public void TransitionToScreen(ScreenType type, TransitionType transition, Action onComplete)
    {
        MenuScreen current = CurrentScreen;
        if (current != null)
        {
            current.ReleaseSelection();
            if (transition == TransitionType.Push)
            {
                current.Pause();
            }
            else
            {
                current.gameObject.SetActive(false);
                screenStack.RemoveAt(screenStack.Count - 1);
            }
        }
        MenuScreen screen = Screens[(int)type];
        screenStack.Add(screen);
        screen.gameObject.SetActive(true);
        if (transition == TransitionType.Push)
        {
            Selectable selectable = screen.GetComponent<Selectable>();
            selectable.OnCancel = PopScreen;
            foreach (Selectable child in selectable.Children)
            {
                child.OnCancel = PopScreen;
                child.OnInteract = () => { PopScreen(); return false; };
            }
        }
        screen.EnterScreenComplete();
        screen.SetupSelection();
        if (onComplete != null)
        {
            onComplete();
        }
    }

    /// <summary>Closes the pushed screen and gives the selection back to the one beneath it.</summary>
    protected void PopScreen()
    {
        MenuScreen top = CurrentScreen;
        top.ReleaseSelection();
        top.gameObject.SetActive(false);
        screenStack.RemoveAt(screenStack.Count - 1);
        CurrentScreen.Resume();
        CurrentScreen.SetupSelection();
    }
}
