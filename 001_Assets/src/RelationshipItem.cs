/*
 * One row of the relationship panel; its look and actions depend on RelationshipUI's current view.
 * ShowItem sets the labels, fades rows for offline or blacklisted players, shows the tag only for
 * InList friends, and stores the GUID and online flag. A click highlights the row and opens a
 * view-specific tip menu whose entries name the methods below. Those methods send relationship
 * operations with the stored GUID and displayed name, request player info, or open a private chat.
 */
using UnityEngine;
using Assets.GameLogic.GameModules.RelationshipModule;
using Assets.Core;
using Assets.GameLogic.GameModules.SceneManage;
using ProtoType;
using Assets.GameLogic.GameModules.CharacterModule;
using Resource_Updater;
using Assets.GameLogic.GameModules.ArmyGroupModule;

// Begin 09 Relationship Part
public class RelationshipItem : MonoBehaviour
{
	public UILabel				Name;
	public UILabel				Level;
	public UILabel				Profession;
	public UILabel				Army;
	public UILabel				Mood;
	public UISlicedSprite		tag;
	public UISlicedSprite		FrameHL;
	
	/// <summary>
	/// Set by the last ShowItem call and used by every operation sent from this row.
	/// </summary>
	private uint		GUID;
	private bool		_online;
	
	// Use this for initialization
	void Start ()
	{
		
	}
	
	public void ShowItem(PlayerInfoFriend info)
	{
		float alpha = 1.0f;
		// Recent contacts always get full opacity and blacklist rows are always faded; other views
		// fade only offline players.
		if (RelationshipUI.Instance.currentView == RelationshipUI.ViewType.RecentContacts)
		{
			alpha = 1;
		}
		else if (RelationshipUI.Instance.currentView == RelationshipUI.ViewType.Blacklist)
		{
			alpha = 0.7058824f;
		}
		else if (info.Online)
		{
			alpha = 1;
		}
		else
		{
			alpha = 0.7058824f;
		}
		Name.alpha = alpha;
		Level.alpha = alpha;
		Profession.alpha = alpha;
		Army.alpha = alpha;
		Mood.alpha = alpha;
		
		// The tag shows only in the Friends view for InList entries; elsewhere alpha 0 hides it.
		if (RelationshipUI.Instance.currentView == RelationshipUI.ViewType.Friends && info.InList)
		{
			tag.alpha = alpha;
		} 
		else
		{
			tag.alpha = 0;
		}
		
		// Recent contacts show only the name; every other field gets the localized unknown text.
		if(RelationshipUI.Instance.currentView == RelationshipUI.ViewType.RecentContacts){
			string unknown = Localization.GetString("relationship_unknown");
			
			Name.text = info.Name;
			Profession.text = unknown;
			Army.text = unknown;
			Mood.text = unknown;
			Level.text = unknown;
				
		}else{
		
			Name.text = info.Name;
			Profession.text = info.Profession;
			Army.text = info.Army;
			Mood.text = info.Mood;
			
			// Chinese puts the level before a localized suffix, while other languages use a "Lv."
			// prefix.
			if(Localization.instance.currentLanguage == "Chinese"){
				Level.text = info.Level + Localization.GetString("relationship_lv");	
			}else{
				Level.text = "Lv." + info.Level;
			}

		}
		
		GUID = info.GUID;
		_online = info.Online;
		
		FrameHL.transform.localScale = Vector3.zero;
		
		gameObject.SetActiveRecursively(true);
	}
	
	public void HideHL(){
		FrameHL.transform.localScale = Vector3.zero;
	}
	public void HLItem(){
		// The highlight is shown by scaling the frame to 990x55; HideHL scales it back to zero.
		FrameHL.transform.localScale = new Vector3(990,55,1);
	}
	
	void OnClick(){
		FrameHL.transform.localScale = new Vector3(990,55,1);//hl the item
		RelationshipUI.Instance.SelectItem(this);
		
		// Each view gets its own menu. Friends get the full set through ShowTipFriendBtn. Recent
		// contacts can be added, moved or messaged. Enemies also offer removal. Blacklist offers
		// removal or moving. Any other view opens no menu.
		switch (RelationshipUI.Instance.currentView)
		{
			case RelationshipUI.ViewType.Friends:
				ShowTipFriendBtn();
				break;
			case RelationshipUI.ViewType.RecentContacts:
				UIRelationshipTip.Instance.Show(gameObject,
					Localization.GetString("relationship_add_friend"),   "AddFriend",
					Localization.GetString("relationship_moveto_blacklist"),   "MoveToBlacklist",
					Localization.GetString("relationship_moveto_enemies"),   "MoveToEnemies",
					Localization.GetString("chat_private"),"OpenPrivateChat"
				);
				break;
			case RelationshipUI.ViewType.Enemies:
				UIRelationshipTip.Instance.Show(gameObject,
					Localization.GetString("chat_checkinfo"),   "CheckInfo",
					Localization.GetString("relationship_remove_enemy"),   "RemoveEnemy",
					Localization.GetString("relationship_add_friend"),   "AddFriend",
					Localization.GetString("relationship_moveto_blacklist"),   "MoveToBlacklist",
					Localization.GetString("chat_private"),"OpenPrivateChat"
				);
				break;
			case RelationshipUI.ViewType.Blacklist:
				UIRelationshipTip.Instance.Show(gameObject,
					Localization.GetString("relationship_removefrom_blacklist"),   "RemoveFromBlacklist",
					Localization.GetString("relationship_add_friend"),   "AddFriend",
					Localization.GetString("relationship_moveto_enemies"),   "MoveToEnemies"
				);
				break;
			default:
				break;
		}
	}
	
	private void ShowTipFriendBtn()
	{
		//获取主角阵营数据
		Player player = Module<CharacterManager>.Instance.MasterPlayer();
		CProto.GangRole agRole = Module<ArmyGroupManager>.Instance.GetAGRoleData((int)player.GetRoleDBID());
		UIRelationshipTip.Instance.Show(gameObject,
			Localization.GetString("chat_checkinfo"), "CheckInfo",
			Localization.GetString("relationship_remove_friend"),   "RemoveFriend",
			Localization.GetString("relationship_moveto_blacklist"), "MoveToBlacklist",
			Localization.GetString("relationship_moveto_enemies"),    "MoveToEnemies",
			Localization.GetString("chat_private"),"OpenPrivateChat"
		);	
	}
	
	void OnDoubleClick(){
	}
	
	void AddFriend()
	{
		// Each operation pairs the stored GUID and the displayed name with an opcode from
		// PlayerOpPlayer.
		Module<RelationshipManager>.Instance.SendOp(GUID, Name.text, (byte)PlayerOpPlayer.ADD_FRIEND);
	}
	void MoveToEnemies()	
	{
		Module<RelationshipManager>.Instance.SendOp(GUID, Name.text, (byte)PlayerOpPlayer.MOVETO_ENEMIES);
	}	
	
	void MoveToBlacklist()
	{
		Module<RelationshipManager>.Instance.SendOp(GUID, Name.text, (byte)PlayerOpPlayer.MOVETO_BLACKLIST);
	}
	
	void RemoveFriend()
	{
		Module<RelationshipManager>.Instance.SendOp(GUID, Name.text, (byte)PlayerOpPlayer.REMOVE_FRIEND);
	}
	void RemoveEnemy()
	{
		Module<RelationshipManager>.Instance.SendOp(GUID, Name.text, (byte)PlayerOpPlayer.REMOVE_ENEMIES);
	}
	void RemoveFromBlacklist()
	{
		Module<RelationshipManager>.Instance.SendOp(GUID, Name.text, (byte)PlayerOpPlayer.REMOVE_BLACKLIST);
	}	
	void CheckInfo()
	{
		// Info is requested with RelationshipUI's object name, not this row's.
		Module<RelationshipManager>.Instance.RequestPlayerInfos(Name.text, RelationshipUI.Instance.gameObject.name);
	}
	void PlayerKilling()
	{
		
	}
	void Revenge()
	{
		
	}
	void OpenPrivateChat()
	{
		// The online state is the one captured at the last ShowItem; offline players get a
		// notification instead of a chat.
		if(_online)
		{
			ChatView.Instance.OpenChatView(Name.text);
		}
		else
		{
			UIMsgCenter.Notify(Localization.GetString("relationship_role_offline"), false);
		}
	}
	
	/// <summary>
	/// 邀请玩家入团
	/// </summary>
	void InviteToJoinArmyGroup()
	{
		// GUID is cast to int for the army group manager.
		Module<ArmyGroupManager>.Instance.InviteRole((int)GUID);
	}
		
	// Update is called once per frame
	void Update ()
	{
	
	}
}
// End 09 Relationship Part
