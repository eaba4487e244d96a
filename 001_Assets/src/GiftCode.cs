/*
 * Lets the player enter a gift code and send it to the settings module. OnUIToggle subscribes
 * CodeSuccess to the module's gift-code callback only while the block is open. A success notifies
 * the player and swaps back to the settings panel. Update and OnSubmitCode share mIgnoreNextEnter
 * so the Return press that submits does not refocus the input.
 */
using System;
using Assets.Core;
using Assets.Core.Helper;
using Assets.GameLogic.GameModules.GameSettingModule;
using Assets.GameLogic.GameStates;
using UnityEngine;

public class GiftCode : MonoBehaviour
{
  public ChatUIInput inputCode;
  private bool mIgnoreNextEnter;

  private void Start()
  {

  }

  /// <summary>
  /// Subscribes on open and unsubscribes on close, so only an open panel reacts to a success.
  /// </summary>
  public void OnUIToggle(UIBlock ui)
  {
    if (ui.Opened)
    {
      Module<GameSettingModule>.Instance.refreshGiftCodeHandler += CodeSuccess;
    }
    else
    {
      Module<GameSettingModule>.Instance.refreshGiftCodeHandler -= CodeSuccess;
    }
  }

  /// <summary>
  /// Toggles both the GiftCode and Setting blocks.
  /// </summary>
  public void CloseGiftCode()
  {
    MainUI.Instance.ToggleUIBlock("GiftCode");
    MainUI.Instance.ToggleUIBlock("Setting");
  }

  private void CodeSuccess()
  {
    UIMsgCenter.Notify(Localization.GetString("setting_codesuccess"));
    CloseGiftCode();
  }

  /// <summary>
  /// Symbols are stripped and whitespace trimmed first; input that is then empty only produces a
  /// notice.
  /// </summary>
  public void OnSubmitCode()
  {
    string code = NGUITools.StripSymbols(inputCode.text);
    code = code.Trim();
    if (!string.IsNullOrEmpty(code))
    {
      Module<GameSettingModule>.Instance.SendGiftCode(code);
      inputCode.text = string.Empty;
      inputCode.selected = false;
    }
    else
    {
      UIMsgCenter.Notify(Localization.GetString("chat_empty"));
    }
    // Set on every submit, even an empty one, so the Return release that follows skips refocusing
    // once.
    mIgnoreNextEnter = true;
  }

  /// <summary>
  /// On Return release it focuses the input unless a submit just ran; the flag is cleared on every
  /// release.
  /// </summary>
  private void Update()
  {
    if (Input.GetKeyUp(KeyCode.Return))
    {
      if (!mIgnoreNextEnter)
      {
        if (!inputCode.selected)
        {
          inputCode.selected = true;
        }
      }
      mIgnoreNextEnter = false;
    }
  }
}
