/*
 * Sends a trumpet chat message as the master player. Submitting strips symbols from the input and
 * sends the text through ChatManager, then toggles the TrumpetUI block; empty text or an empty
 * player name shows a notice instead. Closing asks for confirmation before toggling the block.
 */
using UnityEngine;
using Assets.GameLogic.GameModules.ChatModule;
using Assets.Core;
using Assets.GameLogic.GameModules.CharacterModule;
using Assets.GameLogic.GameModules.TeachingModule;

public class TrumpetUI : MonoBehaviour
{
	public ChatUIInput input;
    private bool _first = true;
	
	public void OnSubmit()
	{
		string text = NGUITools.StripSymbols(input.text);
        // MasterPlayer must return a player here; its Name becomes the sender.
        Player player = Assets.Core.Module<CharacterManager>.Instance.MasterPlayer();
        string fromName = player.Name;
        if (!string.IsNullOrEmpty(text) && !string.IsNullOrEmpty(fromName))
        {
            ChatMessage chat = new ChatMessage(10, 1, fromName, text, 0, null);
            Module<ChatManager>.Instance.SendMessage(chat);
            MainUI.Instance.ToggleUIBlock("TrumpetUI");
        }
        else
        {
            UIMsgCenter.Notify(Localization.GetString("chat_empty"), false);
        }
	}
	
	private void OnMsgBoxResult(UIMsgBox.Result result)
	{
        if (result.ResultID == UIMsgBox.ResultType.YES)
		{
			MainUI.Instance.ToggleUIBlock("TrumpetUI");
		}
	}
	
	private void OnClose()
	{
		UIMsgCenter.MsgBox(Localization.GetString("chat_trumpet_close"), UIMsgBox.ButtonType.YESNO, OnMsgBoxResult);
	}
	
	void OnEnable()
	{
		// Set on every enable and consumed by the next Update, so the input is selected once each
		// time the panel opens.
		_first = true;
	}
	
	void Start ()
	{
	
	}
	
	void Update ()
	{
        if (_first)
        {
            _first = false;
            input.selected = true;
        }
	}
}
