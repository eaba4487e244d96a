/*
 * Controls the nearby-players panel. Opening it subscribes the list to the relationship manager's
 * refresh event and requests page 0. Closing it unsubscribes and clears the selection. Each frame,
 * further pages are requested as the list scrolls down.
 */
using UnityEngine;
using Assets.GameLogic.GameModules.RelationshipModule;
using ProtoType;
using gprotocol;
using Assets.Core;

// Begin 09 Relationship Part
public class PlayersNearby : MonoBehaviour
{
	public PlayersNearbyList	list;
	
	public static PlayersNearby Instance;
	
	private PlayersNearbyItem	_selectedItem;

	// Use this for initialization
	void Awake () {
		Instance = this;
	}
	
	void Start(){
		
	}
	
	public void SelectItem(PlayersNearbyItem item){
		
		if(_selectedItem != null){
			_selectedItem.HideHL();
		}
		
		if(item != null){
			item.HLItem();
		}
		
		_selectedItem = item;
	}
	public bool Opened()
	{
		UIBlock block = this.GetComponent<UIBlock>();
		return block.Opened;
	}
	public void OnUIToggle(UIBlock ui)
	{		
		if (ui.Opened)
		{
			// Subscribing before the request means the reply is delivered to list.InitialList.
			Module<RelationshipManager>.Instance.RefreshNearbyListEventHandler += list.InitialList;
			Module<RelationshipManager>.Instance.RequestPlayersNearby(0);
		}
		else
		{
			Module<RelationshipManager>.Instance.RefreshNearbyListEventHandler -= list.InitialList;
			this.SelectItem(null);
		}
	}
	
	void Update()
	{
		int itemCount = list.transform.childCount;
		// 80 item height
		float overstepHeight = itemCount * 80 + 247 - 1120;
		if (list.transform.localPosition.y > overstepHeight)
		{
			int newPage = Module<RelationshipManager>.Instance.CurNearbyPage + 1;
			int pageCnt = Module<RelationshipManager>.Instance.NearbyPageCnt;
			if (newPage < pageCnt)
			{
				Module<RelationshipManager>.Instance.RequestPlayersNearby(newPage);
			}
		}
	}
}
// End 09 Relationship Part
