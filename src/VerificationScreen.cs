/*
 * Menu screen that asks the player to type the manual's verification code with on-screen buttons
 * or number keys. Digits fill the Digits fields left to right, while currentDigit marks the next
 * field and the backings animate to show it. Submit joins the fields and compares them with
 * ManualMetaData.LOCK_CODE. A match fades in the correct backing, records the bomb class as
 * unlocked and, after ExitDelay, moves on. A mismatch flashes the incorrect backing and clears the
 * entry.
 */
using System;
using System.Linq;
using Assets.Scripts.Input;
using Assets.Scripts.Manual;
using Assets.Scripts.Platform;
using Assets.Scripts.Progression;
using DarkTonic.MasterAudio;
using TMPro;
using UnityEngine;

public class VerificationScreen : MenuScreen
{
  public TextMeshPro DescriptionText;
  public TextMeshPro VeriCodeFieldLabelText;
  public TextMeshPro[] Digits;
  public VerificationDigitBacking[] DigitBackings;
  /// <summary>
  /// Index of the next field to fill, kept between 0 and Digits.Length, where Digits.Length means
  /// every field is filled.
  /// </summary>
  private int currentDigit;
  public FlashAndFadeVertAlpha IncorrectBacking;
  public VertexColor CorrectBacking;
  /// <summary>
  /// Index among the screen's child selectables to reselect when selection is set up again.
  /// </summary>
  protected int lastSelectionIndex;

  public float CorrectFadeTime = 0.75f;
  public float ExitDelay = 1f;

  protected override void Awake()
  {
    base.Awake();
    this.DescriptionText.text = string.Format("This game requires Bomb Defusal Manual version {0} to play.\nPlease ensure that you have the correct manual version by\nentering its verification code below.", ManualMetaData.BOMB_CLASSIFICATION);
    this.VeriCodeFieldLabelText.text = string.Format("Manual version {0}\nverification code", ManualMetaData.BOMB_CLASSIFICATION);
    this.SetupButtons(this.GetComponent<Selectable>());
    foreach (VerificationDigitBacking digitBacking in this.DigitBackings)
    {
      digitBacking.Opacity = digitBacking.MinOpacity;
      digitBacking.SetAnimation(VerificationDigitBacking.AnimationState.Idle);
    }
    this.CorrectBacking.gameObject.SetActive(false);
  }

  protected void SetupButtons(Selectable buttonParent)
  {
    // Children 0 to 8 enter digits 1 to 9, child 10 enters 0, 11 deletes, 13 opens the learn-more
    // screen and 14 submits. No handler is attached to children 9 and 12. The digit is copied into
    // a per-iteration local so each lambda keeps its own value.
    for (int index = 0; index < 9; ++index)
    {
      int digit = index + 1;
      buttonParent.Children[index].OnInteract += () =>
      {
        this.AddDigit(digit);
        return false;
      };
    }
    buttonParent.Children[10].OnInteract += () =>
    {
      this.AddDigit(0);
      return false;
    };
    buttonParent.Children[11].OnInteract += () =>
    {
      this.RemoveDigit();
      return false;
    };
    buttonParent.Children[13].OnInteract += () =>
    {
      this.LearnMore();
      return false;
    };
    buttonParent.Children[14].OnInteract += () =>
    {
      this.Submit();
      return false;
    };
    this.lastSelectionIndex = buttonParent.DefaultSelectableIndex;
  }

  public override void EnterScreenComplete() => this.ClearDigits();

  public override void SetupSelection()
  {
    base.SetupSelection();
    KTInputManager.Instance.RootSelectable = this.GetComponent<Selectable>();
    KTInputManager.Instance.Select(this.GetComponent<Selectable>().Children[this.lastSelectionIndex]);
  }

  public override void ReleaseSelection()
  {
    base.ReleaseSelection();
    // Remembers which child was selected so SetupSelection can return to it.
    Selectable[] children = this.GetComponent<Selectable>().Children;
    Selectable currentSelectable = KTInputManager.Instance.GetCurrentSelectable();
    for (int index = 0; index < children.Length; ++index)
    {
      if (currentSelectable == children[index])
      {
        this.lastSelectionIndex = index;
        break;
      }
    }
    KTInputManager.Instance.RootSelectable = null;
  }

  protected override void Update()
  {
    base.Update();
    // When input is neither mouse nor gaze and MenuManager reports incorrect input, the controls
    // screen is pushed.
    if (KTInputManager.Instance.CurrentControlType != ControlType.Mouse 
     && KTInputManager.Instance.CurrentControlType != ControlType.Gaze 
     && this.selectionActive 
     && MenuManager.WasIncorrectInput(true))
    {
      MenuManager.Instance.TransitionToScreen(MenuManager.ScreenType.ControlsScreen, MenuManager.TransitionType.Push, null);
    }
    // Keyboard entry is skipped in VR mode and while the screen's selection is inactive.
    if (AbstractPlatformUtil.Instance.IsVRMode() || !this.selectionActive)
      return;
    KeyCode[] alphaKeys = new KeyCode[10]
    {
      KeyCode.Alpha0,
      KeyCode.Alpha1,
      KeyCode.Alpha2,
      KeyCode.Alpha3,
      KeyCode.Alpha4,
      KeyCode.Alpha5,
      KeyCode.Alpha6,
      KeyCode.Alpha7,
      KeyCode.Alpha8,
      KeyCode.Alpha9
    };
    // Array position equals the digit, so index is the value entered.
    for (int index = 0; index < alphaKeys.Length; ++index)
    {
      if (UnityEngine.Input.GetKeyDown(alphaKeys[index]))
        this.AddDigit(index);
    }
    KeyCode[] keypadKeys = new KeyCode[10]
    {
      KeyCode.Keypad0,
      KeyCode.Keypad1,
      KeyCode.Keypad2,
      KeyCode.Keypad3,
      KeyCode.Keypad4,
      KeyCode.Keypad5,
      KeyCode.Keypad6,
      KeyCode.Keypad7,
      KeyCode.Keypad8,
      KeyCode.Keypad9
    };
    for (int index = 0; index < keypadKeys.Length; ++index)
    {
      if (UnityEngine.Input.GetKeyDown(keypadKeys[index]))
        this.AddDigit(index);
    }
    if (UnityEngine.Input.GetKeyDown(KeyCode.Return))
      this.Submit();
    if (!UnityEngine.Input.GetKeyDown(KeyCode.Backspace))
      return;
    this.RemoveDigit();
  }

  protected void LearnMore()
  {
    MasterAudio.PlaySound3DAtTransformAndForget("titlemenupressed", this.transform);
    MenuManager.Instance.TransitionToScreen(MenuManager.ScreenType.LearnMoreScreen, MenuManager.TransitionType.Push, null);
  }

  protected void Submit()
  {
    // Empty fields add nothing, so a partial entry submits a shorter string.
    string code = string.Empty;
    foreach (TMPro.TextMeshPro digit in this.Digits)
      code += digit.text;
    this.CheckCode(code);
  }

  protected void ClearDigits()
  {
    this.currentDigit = 0;
    foreach (TMPro.TextMeshPro digit in this.Digits)
      digit.text = string.Empty;
    foreach (VerificationDigitBacking digitBacking in this.DigitBackings)
    {
      digitBacking.Opacity = digitBacking.MinOpacity;
      digitBacking.SetAnimation(VerificationDigitBacking.AnimationState.Idle);
    }
    // Only the first backing fades in, marking the first field as next.
    this.DigitBackings[0].SetAnimation(VerificationDigitBacking.AnimationState.FadeIn);
  }

  public void AddDigit(int num)
  {
    MasterAudio.PlaySound3DAtTransformAndForget("titlemenupressed", this.transform);
    // Once all fields are full, further digits are ignored but still play the press sound.
    if (this.currentDigit < this.Digits.Length)
    {
      this.Digits[this.currentDigit].text = num.ToString();
      this.DigitBackings[this.currentDigit].SetAnimation(VerificationDigitBacking.AnimationState.Idle);
      this.DigitBackings[this.currentDigit].Opacity = this.DigitBackings[this.currentDigit].MaxOpacity;
    }
    // Can briefly reach Digits.Length + 1 and is clamped back. With four fields, the fourth digit
    // leaves 4 and fades no backing in; a fifth press makes it 5 and the clamp returns it to 4.
    ++this.currentDigit;
    if (this.currentDigit < this.Digits.Length)
      this.DigitBackings[this.currentDigit].SetAnimation(VerificationDigitBacking.AnimationState.FadeIn);
    if (this.currentDigit <= this.Digits.Length)
      return;
    this.currentDigit = this.Digits.Length;
  }

  public void RemoveDigit()
  {
    MasterAudio.PlaySound3DAtTransformAndForget("titlemenupressed", this.transform);
    // The backing at currentDigit is the pending next field; it is reset to idle and dim unless
    // the entry is empty or full, when no such field exists.
    if (this.currentDigit > 0 && this.currentDigit < this.DigitBackings.Length)
    {
      this.DigitBackings[this.currentDigit].SetAnimation(VerificationDigitBacking.AnimationState.Idle);
      this.DigitBackings[this.currentDigit].Opacity = this.DigitBackings[this.currentDigit].MinOpacity;
    }
    // Steps back to the last filled field, fades its backing out and clears its text. On an empty
    // entry the index goes to -1, skips the fade, is clamped to 0, and field 0 is cleared again.
    --this.currentDigit;
    if (this.currentDigit >= 0)
      this.DigitBackings[this.currentDigit].SetAnimation(VerificationDigitBacking.AnimationState.FadeOut);
    if (this.currentDigit < 0)
      this.currentDigit = 0;
    this.Digits[this.currentDigit].text = string.Empty;
  }

  public void CheckCode(string code)
  {
    if (code == ManualMetaData.LOCK_CODE)
      this.CorrectCode();
    else
      this.IncorrectCode();
  }

  protected void CorrectCode()
  {
    MasterAudio.PlaySoundAndForget("CorrectDigitalChime");
    this.ReleaseSelection();
    // Cancels any running incorrect flash, then fades the correct backing's alpha from 0 to 1 over
    // CorrectFadeTime before calling Unlock.
    this.IncorrectBacking.Cancel();
    this.CorrectBacking.VertColor = new UnityEngine.Color(1f, 1f, 1f, 0.0f);
    this.CorrectBacking.gameObject.SetActive(true);
    LeanTween.value(this.CorrectBacking.gameObject, newValue => this.CorrectBacking.VertColor = new UnityEngine.Color(1f, 1f, 1f, newValue), 0.0f, 1f, this.CorrectFadeTime).setOnComplete(this.Unlock);
  }

  protected void IncorrectCode()
  {
    MasterAudio.PlaySoundAndForget("strike");
    this.ClearDigits();
    this.IncorrectBacking.Flash();
  }

  protected void Unlock()
  {
    // The unlock is recorded at once. The screen change waits ExitDelay seconds, then goes to the
    // controls tutorial intro if that tutorial isn't completed, or otherwise runs the unlock
    // state's exit transition.
    ProgressionManager.Instance.RecordUnlockedBombClass(ManualMetaData.BOMB_CLASSIFICATION);
    this.ReleaseSelection();
    this.StartCoroutine(Assets.Scripts.Utility.Util.PerformDelegateAfterDelayRoutine(this.ExitDelay, () =>
    {
      if (!ProgressionManager.Instance.HasCompletedControlsTutorial())
        MenuManager.Instance.TransitionToScreen(MenuManager.ScreenType.ControlsTutorialIntro, MenuManager.TransitionType.Swap, null);
      else
        SceneManager.Instance.UnlockState.ExitTransition();
    }));
  }

  public override void Pause()
  {
    base.Pause();
    // Pause and Resume pass through to every digit backing and the incorrect backing.
    foreach (VerificationDigitBacking digitBacking in this.DigitBackings)
      digitBacking.Pause();
    this.IncorrectBacking.Pause();
  }

  public override void Resume()
  {
    base.Resume();
    foreach (VerificationDigitBacking digitBacking in this.DigitBackings)
      digitBacking.Resume();
    this.IncorrectBacking.Resume();
  }
}
