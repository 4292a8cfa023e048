/*
 * Gates the second-screen manual behind a four-state machine. OnEnable picks the starting state
 * from the current load and device status, Update polls for the condition that moves it forward,
 * and ChangeState toggles the logo, instruction text and manual to match. States only advance:
 * from Loading, to waiting for the primary device, to waiting for a second-screen device, and
 * finally to showing the manual.
 */
using UnityEngine;
using InControl;
using Assets.Scripts.Utility;

/// <summary>
/// Second screen view that waits for loading and input devices before showing the interactive manual.
/// </summary>
public class SecondScreenInteractiveManual : MonoBehaviour
{
    public enum StateEnum
    {
        Loading,
        WaitingForPrimaryInput,
        WaitingForSecondScreenInput,
        SecondScreenInputAcquired,
    }

    public InteractiveManual InteractiveManual;
    public GameObject Logo;
    public TMPro.TextMeshPro InstructionText;

    protected StateEnum currentState;

    /// <summary>
    /// The checks run in state order, so enabling the object after some steps are already done
    /// skips straight to the first unmet one. For example, with loading complete and a primary
    /// device present but no second-screen device, it starts in WaitingForSecondScreenInput.
    /// </summary>
    public void OnEnable()
    {
        if (!SecondScreenManager.Instance.IsInitialLoadComplete)
        {
            ChangeState(StateEnum.Loading);
        }
        else if (KTInputManager.CurrentDevice == InputDevice.Null)
        {
            ChangeState(StateEnum.WaitingForPrimaryInput);
        }
        else if (KTInputManager.CurrentSecondScreenDevice == InputDevice.Null)
        {
            ChangeState(StateEnum.WaitingForSecondScreenInput);
        }
        else
        {
            ChangeState(StateEnum.SecondScreenInputAcquired);
        }
    }

    public void ChangeState(StateEnum newState)
    {
        currentState = newState;

        // Every branch sets the active state of the logo, the manual and the instruction text, so
        // the result does not depend on which state came before.
        switch (currentState)
        {
            case StateEnum.Loading:
                Logo.gameObject.SetActive(true);
                InteractiveManual.gameObject.SetActive(false);
                InstructionText.gameObject.SetActive(false);
                break;
            case StateEnum.WaitingForPrimaryInput:
                InteractiveManual.gameObject.SetActive(false);
                Logo.gameObject.SetActive(true);
                InstructionText.gameObject.SetActive(true);
                InstructionText.text = "Defuser: Please put on your VR headset now\nand select a gamepad to begin";

                // The animate-in component is optional on the instruction text; when it is absent,
                // the text simply appears.
                MenuAnimateInBase anim = InstructionText.GetComponent<MenuAnimateInBase>();
                if (anim != null)
                {
                    anim.AnimateIn();
                }

                break;
            case StateEnum.WaitingForSecondScreenInput:
                InteractiveManual.gameObject.SetActive(false);
                Logo.gameObject.SetActive(true);
                InstructionText.gameObject.SetActive(true);
                InstructionText.text = string.Format("{0}\n\nor\n\nPress a Gamepad Button or Spacebar\nto open the manual on this screen", Util.GetManualVersionRequiredString());

                MenuAnimateInBase anim2 = InstructionText.GetComponent<MenuAnimateInBase>();
                if (anim2 != null)
                {
                    anim2.AnimateIn();
                }

                break;
            case StateEnum.SecondScreenInputAcquired:
                InteractiveManual.gameObject.SetActive(true);
                Logo.gameObject.SetActive(false);
                InstructionText.gameObject.SetActive(false);
                break;
            default:
                break;
        }
    }

    protected void Update()
    {
        switch (currentState)
        {
            // Loading only waits for the manager's flag; no timeout applies.
            case StateEnum.Loading:
                if (SecondScreenManager.Instance.IsInitialLoadComplete)
                {
                    ChangeState(StateEnum.WaitingForPrimaryInput);
                }
                break;
            case StateEnum.WaitingForPrimaryInput:
                if (KTInputManager.CurrentDevice != InputDevice.Null)
                {
                    ChangeState(StateEnum.WaitingForSecondScreenInput);
                }
                break;
            case StateEnum.WaitingForSecondScreenInput:
                // A button press counts only from a device other than the primary one, so the
                // defuser's gamepad cannot claim the second screen.
                if (InputManager.ActiveDevice.AnyButton.WasPressed && InputManager.ActiveDevice != KTInputManager.CurrentDevice)
                {
                    KTInputManager.Instance.SetCurrentSecondScreenDevice(InputManager.ActiveDevice);
                    ChangeState(StateEnum.SecondScreenInputAcquired);
                    // Selection moves to the grid view after ChangeState has activated the manual.
                    SecondScreenManager.Instance.SelectableManager.Select(InteractiveManual.GridView.GetComponent<Selectable>());
                }
                else if (Input.GetKeyDown(KeyCode.Space))
                {
                    // Spacebar claims the manual without a gamepad, storing the null device as the
                    // second-screen device.
                    KTInputManager.Instance.SetCurrentSecondScreenDevice(InputDevice.Null);
                    ChangeState(StateEnum.SecondScreenInputAcquired);
                    SecondScreenManager.Instance.SelectableManager.Select(InteractiveManual.GridView.GetComponent<Selectable>());
                }
                break;
            case StateEnum.SecondScreenInputAcquired:
                //Nothing to do here
                break;
            default:
                break;
        }
    }
}
