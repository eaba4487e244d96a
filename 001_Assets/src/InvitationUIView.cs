/*
 * Shows an incoming relationship invitation and sends the player's reply. SetInvitation stores the
 * server ack in a shared static and notifies the message module. When the panel opens, OnUIToggle
 * fills the labels from that ack; when it closes, it clears the invitation and the block. Accept,
 * deny and ignore each send a reply built from the stored invitation and then hide the panel.
 * Accepting while the activity view is minimized first asks the player to confirm.
 */
using UnityEngine;
using ProtoType;
using CProto;
using Assets.Core;
using Assets.Core.Helper;
using Resource_Updater;
using Assets.GameLogic.GameModules.Worldmap;
using Assets.GameLogic.GameModules.RelationshipModule;
using Assets.GameLogic.GameModules.GameOnlineModule;
using Assets.GameLogic.GameModules.ActivityModule;
using Assets.GameLogic.GameModules.MessageModule;
using Assets.GameLogic.GameModules.CharacterModule;

// Begin 09 relationship part
public class InvitationUIView : MonoBehaviour {
	/// <summary>
	/// Shared by all instances; null means nothing is pending, and SendReply then sends nothing.
	/// </summary>
	public static CMD_RELATION_INVITATION_ACKSC invitation = null;
	public UILabel from;
	public UILabel body;

	private UIBlock _block;
	
	public static void SetInvitation(CMD_RELATION_INVITATION_ACKSC inv)
	{
		invitation = inv;
		if (invitation != null)
		{
			Module<MessageModule>.Instance.OnClient(14);
		}
	}

	public void OnUIToggle(UIBlock ui)
	{
		if (ui.Opened)
		{
			if (invitation != null)
			{
				InitWithInvitation();
			}
			_block = ui;
		}
		else
		{
			// Because the invitation is cleared here, a button pressed after the panel closes
			// sends no reply.
			invitation = null;
			_block = null;
		}
	}
	private void InitWithInvitation() {
		string from_name = DRAVEVANHelper.ConvertToString(invitation.m_szName);
		from.text = string.Format(Localization.GetString("relationship_invitation_from"), from_name);

		string body_text = null;
		if (invitation.m_bType == (byte)InvitationType.MUTUAL)
		{
			body_text = "relationship_invitation_mutual_body";
		}
		else
		{
			body_text = "relationship_invitation_normal_body";
		}
		
		// If the map ID is not found, the body label keeps whatever text it had before.
		SceneMap map = Module<WorldmapModule>.Instance.GetSceneMap(invitation.m_dwMapID);
		if (map != null)
		{
			body.text = string.Format(Localization.GetString(body_text), map.Name);
		}
	}

	void SendReply(byte reply)
	{
		if (invitation != null)
		{
			CMD_RELATION_INVITATION_ACKCS req = new CMD_RELATION_INVITATION_ACKCS();
			req.Cmd = (ushort)CmdID.NTF_RELATION_INVITATION_ACK;
			// The reply echoes the sender GUID and the invitation ID from the stored ack.
			req.m_dwGUID = invitation.m_dwGUID;
			req.m_wInvID = invitation.m_wInvID;
			req.m_bReply = reply;
			GameOnlineManager.MainConnection.SendMsg(req);
		}
	}
	
	void OnAccept()
	{
		if(Module<ActivityManager>.Instance.isMinimized)
		{
			UIMsgCenter.MsgBox(Localization.GetString("Multi_Minimize_Toggle_Tip"),UIMsgBox.ButtonType.YESNO, EnsureToggle,null, null, null, null);
		}
		else
		{
			SendReply((byte)InvitationReply.ACCEPTED);
			if(_block)
			{
				MainUI.Instance.ShowUIBlock(_block, false);
			}
		}
	}
	void EnsureToggle(UIMsgBox.Result result)
	{
		if(result.ResultID == UIMsgBox.ResultType.YES)
		{
			MainUI.Instance.MiniMultiClose();
			// This re-enters OnAccept, which checks the minimized flag again before replying.
			OnAccept();
		}
	}
	
	void OnDeny()
	{
		SendReply((byte)InvitationReply.DENIED);
		if (_block)
		{
			MainUI.Instance.ShowUIBlock(_block, false);
		}	
	}
	
	void OnIgnore()
	{
		SendReply((byte)InvitationReply.IGNORED);
		if (_block)
		{
			MainUI.Instance.ShowUIBlock(_block, false);
		}
	}
}
// End 09 relationship part
