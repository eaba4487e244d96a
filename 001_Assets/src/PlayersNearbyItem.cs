/*
 * One row of the nearby-players list. ShowItem fills it from a PlayerInfoNearby. A click
 * highlights the row through PlayersNearby and opens a tip menu. The menu's actions use the
 * displayed name to request info, add a friend or open a chat.
 */
using UnityEngine;
using Assets.GameLogic.GameModules.RelationshipModule;
using Assets.Core;

//Begin 09 Relationship Part
public class PlayersNearbyItem : MonoBehaviour
{
	public UISlicedSprite	icon;
	public UILabel				name;
	public UILabel				army;
	public UILabel				level;
	public UILabel				arenaRank;
	public UISlicedSprite	FrameHL;

	
	// Use this for initialization
	void Start ()
	{
		
	}
	
	public void ShowItem(PlayerInfoNearby info)
	{	
		name.text = info.Name;
		level.text = "Lv." + info.Level;
		army.text = string.IsNullOrEmpty(info.Army) ? Localization.GetString("relationship_nearby_notin_armygroup") : Localization.GetString("relationship_armygroup") + info.Army;
		arenaRank.text = Localization.GetString("relationship_arenaRank") + info.ArenaRank;
		
		icon.spriteName = info.Icon;
		// The highlight frame is shown or hidden only by scaling: zero hides it, and 990x100 shows
		// it.
		FrameHL.transform.localScale = Vector3.zero;
		
		gameObject.SetActiveRecursively(true);
	}
	
	public void HideHL(){
		FrameHL.transform.localScale = Vector3.zero;
	}
	public void HLItem(){
		FrameHL.transform.localScale = new Vector3(990,100,1);
	}
	
	void OnClick(){
		FrameHL.transform.localScale = new Vector3(990,100,1);//hl the item
		PlayersNearby.Instance.SelectItem(this);
		
		// Each label is paired with the name of one of the methods below, and each of those
		// methods acts on this row.
		UIRelationshipTip.Instance.Show(gameObject,
			Localization.GetString("chat_checkinfo"),   "CheckInfo",
			Localization.GetString("relationship_add_friend"),   "AddFriend",
			Localization.GetString("chat_private"),   "OpenPrivateChat"
		);
	}
	
	void CheckInfo()
	{
		Module<RelationshipManager>.Instance.RequestPlayerInfos(name.text, PlayersNearby.Instance.gameObject.name);
	}
	void AddFriend()
	{
		// GUID 0 is sent, so the target is identified by name alone.
		Module<RelationshipManager>.Instance.SendOp(0u, name.text, (byte)PlayerOpPlayer.ADD_FRIEND);
	}

	void OpenPrivateChat()
	{
		string name = this.name.text;
		ChatView.Instance.OpenChatView(name);
	}
	
	void OnDoubleClick(){
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
}
// End 09 Relationship Part
