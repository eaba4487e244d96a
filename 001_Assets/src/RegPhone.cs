/*
 * Runs a two-step phone binding: the player submits a phone number, then a code, with a 60-second
 * countdown in between. CurrentState picks the mode and SwitchUI turns it into button states and
 * the countdown deadline. Update advances the countdown on real time and returns to the phone step
 * when it expires. The module's phone and code callbacks are subscribed only while the block is
 * open.
 */
using Assets.Core;
using Assets.Core.Helper;
using Assets.GameLogic.GameModules.GameSettingModule;
using UnityEngine;

public class RegPhone : MonoBehaviour
{
  public static RegPhone Instance;
  /// <summary>
  /// Set to Phone in Start and to Code after a phone submit; SwitchUI turns it into button states.
  /// </summary>
  public SendState CurrentState { get; set; }

  public GameObject CoolDown;
  public UIDisableButton PhoneBtn;
  public UIDisableButton CodeBtn;
  public ChatUIInput inputPhone;
  public ChatUIInput inputCode;
  private bool mIgnoreNextEnter;
  public UILabel TimeLabel;

  /// <summary>
  /// True while the countdown runs; Update uses it both to tick the timer and to pick which input
  /// Return focuses.
  /// </summary>
  private bool _isCountDown = false;
  /// <summary>
  /// Whole seconds left; 0 means no deadline is running, so the next Code state starts a fresh 60
  /// seconds.
  /// </summary>
  private int _currentTime;
  private float _startRunTime;
  private float _lastRunTime;
  /// <summary>
  /// Becomes true at the first Code state and keeps the code button enabled after the countdown
  /// ends.
  /// </summary>
  private bool _isSend = false;
  
  public enum SendState
  {
    Phone = 0,
      Wait = 1,
      Code=2,
  }


  private void Awake()
  {
    Instance = this;
  }

  private void Start()
  {
    CurrentState = SendState.Phone;
  }

  /// <summary>
  /// Subscribes the module callbacks on open, unsubscribes them on close, and redraws buttons for
  /// the current state on each open.
  /// </summary>
  public void OnUIToggle(UIBlock ui)
  {
    if (ui.Opened)
    {
      Module<GameSettingModule>.Instance.refreshPhoneHandler += PhoneSuccess;
      Module<GameSettingModule>.Instance.refreshCodeHandler += CodeSuccess;
      SwitchUI();
    }
    else
    {
      Module<GameSettingModule>.Instance.refreshPhoneHandler -= PhoneSuccess;
      Module<GameSettingModule>.Instance.refreshCodeHandler -= CodeSuccess;
    }
  }

  public void CloseRegPhone()
  {
    MainUI.Instance.ToggleUIBlock("Setting");
  }

  /// <summary>
  /// A non-empty number is sent and the view moves to the Code step, which starts the countdown.
  /// </summary>
  public void OnSubmitPhone()
  {
    string code = NGUITools.StripSymbols(inputPhone.text);

    code = code.Trim();
    if (!string.IsNullOrEmpty(code))
    {
      Module<GameSettingModule>.Instance.SendPhone(code);
      CurrentState = SendState.Code;
      SwitchUI();
      inputPhone.selected = false;
    }
    else
    {
      UIMsgCenter.Notify(Localization.GetString("chat_empty"));
    }
    mIgnoreNextEnter = true;
  }

  private void CodeSuccess()
  {
    UIMsgCenter.Notify(Localization.GetString("setting_codesuccess"));
    CloseRegPhone();
  }

  private void PhoneSuccess()
  {

  }

  public void OnSubmitCode()
  {
    string code = NGUITools.StripSymbols(inputCode.text);

    code = code.Trim();
    if (!string.IsNullOrEmpty(code))
    {
      Module<GameSettingModule>.Instance.SendCode(code);
      inputCode.selected = false;
    }
    else
    {
      UIMsgCenter.Notify(Localization.GetString("chat_empty"));
    }
    mIgnoreNextEnter = true;
  }

  /// <summary>
  /// Return focuses the phone input before the countdown and the code input during it, unless a
  /// submit just set mIgnoreNextEnter.
  /// </summary>
  private void Update()
  {
    if (Input.GetKeyUp(KeyCode.Return))
    {

      if (!_isCountDown)
      {
        if (!mIgnoreNextEnter)
        {
          if (!inputPhone.selected)
          {
            inputPhone.selected = true;
          }
        }
      }
      else
      {
        if (!mIgnoreNextEnter)
        {
          if (!inputCode.selected)
          {
            inputCode.selected = true;
          }
        }
      }
      mIgnoreNextEnter = false;
    }

    if (_isCountDown)
    {
      // Uses unscaled real time: with a deadline at 160.0 and realtime 130.4, (int)29.6 gives 29
      // seconds.
      _currentTime = (int)(_lastRunTime - Time.realtimeSinceStartup);
      // At expiry it resets to the Phone state, so the number can be sent again.
      if (_currentTime <= 0)
      {
        _currentTime = 0;
        CurrentState = SendState.Phone;
        SwitchUI();
      }
      TimeLabel.text = _currentTime.ToString();
    }
  }

  /// <summary>
  /// Phone enables the phone button and enables the code button only if a code step has happened.
  /// Wait disables both buttons. Code disables the phone button, enables the code button and shows
  /// the cooldown.
  /// </summary>
  private void SwitchUI()
  {
    switch (CurrentState)
    {
      case SendState.Phone:
        PhoneBtn.EnableButton(true);
        CoolDown.SetActiveRecursively(false);
        if (!_isSend)
        {
          CodeBtn.EnableButton(false);
        }
        else
        {
          CodeBtn.EnableButton(true);
        }
        _isCountDown = false;
        break;
      case SendState.Wait:
        PhoneBtn.EnableButton(false);
        CodeBtn.EnableButton(false);
        CoolDown.SetActiveRecursively(false);
        _isCountDown = false;
        break;
      case SendState.Code:
        _isSend = true;
        PhoneBtn.EnableButton(false);
        CodeBtn.EnableButton(true);
        CoolDown.SetActiveRecursively(true);
        // A deadline is only set when none is running, so reopening the block mid-countdown keeps
        // the existing 60-second window.
        if (_currentTime == 0)
        {
          _startRunTime = Time.realtimeSinceStartup;
          _lastRunTime = _startRunTime + 60f;
        }
        _isCountDown = true;
        break;
      default:
        break;
    }
  }
  public bool Opened()
  {
    var ui = GetComponent<UIBlock>();
    return ui.Opened;
  }
}
