/*
 * Drives the destiny-stone panel. On open it subscribes to DestinyManager events and asks it for
 * info data. It then builds one grid cell for each role in the reply that is the master player or
 * a member of the buddy team. The selected role (monsterId) and the one-based astrolabe page
 * (LeftAndRight, 1 to MAXTYPE) decide which five socket slots RefeInfo draws as icons, backgrounds
 * and attribute labels. Insert and remove replies patch the cached DestinyInfo in place and redraw
 * it, and clicking a slot opens the Mosaic popup with the three stone ids for the current page.
 * Closing unsubscribes, destroys the grid cells and hides the popup.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Assets.GameLogic.Data;
using Assets.Core.Utils;
using Assets.Core;
using Assets.Core.Data;
using Assets.Core.Data.DataModel;
using Assets.Core.DataManager;

using Assets.GameLogic.GameModules.AnimationModle.LogicNode;
using Assets.GameLogic.GameModules.BuddyModule;
using Assets.GameLogic.GameModules.StageModules;
using Assets.GameLogic.GameModules.CharacterModule;
using Assets.GameLogic.GameModules.CombatModule.Controller;
using Assets.GameLogic.GameModules.CombatModule.Model;
using Assets.GameLogic.GameModules.DestinyModule;
using Assets.GameLogic.GameModules.Drop;
using Assets.GameLogic.GameModules.HangUpModule;
using Assets.GameLogic.GameModules.VIPModule;
using Assets.GameLogic.GameModules.WorkShop;

public class DestinyUIView : MonoBehaviour
{
	public UISlicedSprite bg_Light;
	public UISlicedSprite stone_0;
	public UISlicedSprite stone_1;
	public UISlicedSprite stone_2;
	public UISlicedSprite stone_3;
	public UISlicedSprite stone_4;
	/// <summary>
	/// Attribute labels indexed by slot 0 to 4, in step with stone_0 to stone_4, bgstone and
	/// HightLight.
	/// </summary>
	public UILabel[] stone_vales;

	public UISlicedSprite[] bgstone;
	public UISlicedSprite[] HightLight;
	public UIGrid Gr;
	public UICenterOnChild  uicenter;
	public UILabel ShowNumber;
	public GameObject Mosaic;
	public Transform Clone;
	public GameObject CharactorDetailObj;
	/// <summary>
	/// Highest page number. LeftAndRight runs from 1 to MAXTYPE, and RE has a case for each page,
	/// so it reads DestinyData_Id up to index 3*6-1 = 17.
	/// </summary>
	const int MAXTYPE = 6;

	/// <summary>
	/// Prefix joined to ItemData.iconID to form a slot sprite name, so an iconID of 12 gives
	/// "item12".
	/// </summary>
	const string ITEM_NUMBER = "item";
	const string NOT_ITEM_BG = "Dstone1";
	const string YES_ITEM_BG = "Dstone3";
	const string Hight_Light_ICON = "Dstone2";
	
	private uint monsterId;
	/// <summary>
	/// Slot index 0 to 4 last opened in the Mosaic popup. RefeInfo reopens that slot after a redraw
	/// while the popup is visible.
	/// </summary>
	private int position;
	private uint itemId;
	private MosaicInfo _curMosaicInfo;

	private DestinyInfo _InfoData;
	private DestinyInster _InsterData;
	private DestinyRemove _RemoveData;
	/// <summary>
	/// Role ids that received a grid cell, in the order of the info dictionary. The first entry is
	/// the default selection.
	/// </summary>
	private List<int> monsterNumber = new List<int>();
	/// <summary>
	/// One-based page index. Data is read at m_destinyStoneAstrolabe[LeftAndRight-1].
	/// </summary>
	public int LeftAndRight = 1;

	private DataManager<ItemData> _ItemData = new DataManager<ItemData>();
	private DataManager<DestinyStoneData> _DestinyData = new DataManager<DestinyStoneData>();
	/// <summary>
	/// Keys of the stone description table in dictionary order. RE takes them three per page.
	/// </summary>
	private List<short> DestinyData_Id = new List<short>();

	public UIPanel HeroPanel;
	public Transform HeroUI;
	const string HeroFrame = "icon_frame2";
	public SpringPanel HeroSpring;
	public UILabel centerlabel; 
	public UISlicedSprite wheelMiddle;
	/// <summary>
	/// Loads the item table early; Init loads it again on every open.
	/// </summary>
	void Start ()
	{
		_ItemData.Load("Data/ItemData");
	}

    public static DestinyUIView Instance;
	/* ui开关事件 */
	public void OnUIToggle (UIBlock ui) {
		if (ui.Opened) {
            OpenEvent();
			Init();
			CloseInster();
            Module<DestinyManager>.Instance.sendInfoData();
			reGr();
		}else {
            CloseEvent();
			ClearGr();
			CloseInster();
			heroPosition = 2;
		}
	}

	/// <summary>
	/// Resets to page 1 with slot 0 highlighted and reloads both tables. It rebuilds DestinyData_Id
	/// and returns the hero panel clip, position and spring target to their start values.
	/// </summary>
	void Init(){
		CloseInster();
		bg_Light.color = clickColor(1);
		LeftAndRight = 1;
		reNumber();
		for(int a=0; a< HightLight.Length;a++){
			HightLight[a].enabled = false;
		}
		// HightLight needs at least one entry here.
		HightLight[0].enabled = true;
		HightLight[0].spriteName = Hight_Light_ICON;

		_DestinyData.Load("Data/DestinyStone_Description");
		_ItemData.Load("Data/ItemData");
		DestinyData_Id.Clear();

		foreach(short key in _DestinyData.Data.Keys){


			DestinyData_Id.Add(key);
		}
		HeroPanel.clipRange = new Vector4(0,-276+9,740,141);
		HeroUI.transform.localPosition = new Vector3(0,-6,0); 
		HeroSpring.target = new Vector3(0,-6,0);
	}
	/// <summary>
	/// Handler for the info reply. Each key is checked first against the master player's role id,
	/// then against the buddy team; a key that matches neither gets no cell. Cells are named by
	/// role id so that ClickHero can parse the id back. Only the first cell added is initialised
	/// with true. At least one key must match, because monsterNumber[0] is read after the loop.
	/// </summary>
	public void DestinyInfo(DestinyInfo info){
		_InfoData = info;
		monsterNumber.Clear();
		foreach (int key in _InfoData.DestinyStoneInfo.Keys)
		{
			Player Pet = Module<CharacterManager>.Instance.MasterPlayer();
			if(Pet.RoleDynamicInfo.m_dwRoleID == key){
				GameObject Objclone = GameObject.Instantiate(Clone.gameObject) as GameObject;
				Objclone.transform.parent = Gr.transform;
				Objclone.transform.localScale = new Vector3(0.8f,0.8f,1);
				Objclone.transform.localPosition = new Vector3(0,0,0); 
				Objclone.name = key.ToString();
				monsterNumber.Add(key);

				if(Objclone.name == monsterNumber[0].ToString()){
					Objclone.GetComponent<DestinyUICell>().Init(key,true);
				}else{
					Objclone.GetComponent<DestinyUICell>().Init(key,false);
				}
				// Skips the buddy lookup, so the master player gets exactly one cell.
				continue;
			}

			Pet  = Module<BuddyManager>.Instance.BuddyTeam.GetBuddyByRoleID((uint)key);
			if (Pet != null ){
				GameObject Objclone = GameObject.Instantiate(Clone.gameObject) as GameObject;
				Objclone.transform.parent = Gr.transform;
				Objclone.transform.localScale = new Vector3(0.8f,0.8f,1);
				Objclone.transform.localPosition = new Vector3(0,0,0); 
				Objclone.name = key.ToString();
				monsterNumber.Add(key);
				if(Objclone.name == monsterNumber[0].ToString()){
					Objclone.GetComponent<DestinyUICell>().Init(key,true);
				}else{
					Objclone.GetComponent<DestinyUICell>().Init(key,false);
				}
			}
		}
		// Selects the first role added and draws its current page.
		monsterId = (uint)monsterNumber[0];
		RefeInfo((int)monsterId);
		reNumber();
		reGr();
	}

	/// <summary>
	/// Parses the role id from the clicked cell's name and returns to page 1 before redrawing.
	/// </summary>
	public void ClickHero(GameObject Obj){
		monsterId = uint.Parse(Obj.name);
		bg_Light.color = clickColor(1);
		LeftAndRight = 1;
		RefeInfo(int.Parse(Obj.name));
	}

	/// <summary>
	/// Redraws the five slots of page LeftAndRight for the given role, first raising a page of 0 to
	/// 1. The role must be a key of _InfoData.DestinyStoneInfo, and the page must hold at least
	/// five items.
	/// </summary>
	public void RefeInfo(int monsterId){
		RefeDetail(monsterId);
		if (LeftAndRight == 0) {
			LeftAndRight =1;
		}
		uint Action0 = _InfoData.DestinyStoneInfo[(uint)monsterId].m_destinyStoneAstrolabe[LeftAndRight-1].m_items[0].m_dwObjID;
		uint Action1 =  _InfoData.DestinyStoneInfo[(uint)monsterId].m_destinyStoneAstrolabe[LeftAndRight-1].m_items[1].m_dwObjID;
		uint Action2 =  _InfoData.DestinyStoneInfo[(uint)monsterId].m_destinyStoneAstrolabe[LeftAndRight-1].m_items[2].m_dwObjID;
		uint Action3 = _InfoData.DestinyStoneInfo[(uint)monsterId].m_destinyStoneAstrolabe[LeftAndRight-1].m_items[3].m_dwObjID;
		uint Action4 = _InfoData.DestinyStoneInfo[(uint)monsterId].m_destinyStoneAstrolabe[LeftAndRight-1].m_items[4].m_dwObjID;
		
		ushort Atrr0 = _InfoData.DestinyStoneInfo[(uint)monsterId].m_destinyStoneAstrolabe[LeftAndRight-1].m_items[0].m_wAttr;
		int Value0 = _InfoData.DestinyStoneInfo[(uint)monsterId].m_destinyStoneAstrolabe[LeftAndRight-1].m_items[0].m_wAttrAddValue;
		
		ushort Atrr1 = _InfoData.DestinyStoneInfo[(uint)monsterId].m_destinyStoneAstrolabe[LeftAndRight-1].m_items[1].m_wAttr;
		int Value1 = _InfoData.DestinyStoneInfo[(uint)monsterId].m_destinyStoneAstrolabe[LeftAndRight-1].m_items[1].m_wAttrAddValue;
		
		ushort Atrr2 = _InfoData.DestinyStoneInfo[(uint)monsterId].m_destinyStoneAstrolabe[LeftAndRight-1].m_items[2].m_wAttr;
		int Value2 = _InfoData.DestinyStoneInfo[(uint)monsterId].m_destinyStoneAstrolabe[LeftAndRight-1].m_items[2].m_wAttrAddValue;
		
		ushort Atrr3 = _InfoData.DestinyStoneInfo[(uint)monsterId].m_destinyStoneAstrolabe[LeftAndRight-1].m_items[3].m_wAttr;
		int Value3 = _InfoData.DestinyStoneInfo[(uint)monsterId].m_destinyStoneAstrolabe[LeftAndRight-1].m_items[3].m_wAttrAddValue;
		
		ushort Atrr4 = _InfoData.DestinyStoneInfo[(uint)monsterId].m_destinyStoneAstrolabe[LeftAndRight-1].m_items[4].m_wAttr;
		int Value4 = _InfoData.DestinyStoneInfo[(uint)monsterId].m_destinyStoneAstrolabe[LeftAndRight-1].m_items[4].m_wAttrAddValue;


		// An object id of 0 means an empty slot: the icon is hidden, the label cleared and the
		// empty background shown. Otherwise the icon comes from the item table, keyed by the id
		// cast to short, and the label comes from checkState. The same pattern repeats for slots 1
		// to 4.
		if(Action0!=0){
			ItemData IconID = _ItemData.GetData((short)Action0) as ItemData;
			stone_0.enabled = true;
			stone_0.spriteName = ITEM_NUMBER+IconID.iconID;
			stone_vales[0].text = checkState(Atrr0,Value0);
			bgstone[0].spriteName=  YES_ITEM_BG;
			
		}else{
			stone_0.enabled = false;
			stone_vales[0].text =string.Empty;
			bgstone[0].spriteName =  NOT_ITEM_BG;
			
		}
		
		if(Action1 !=0){
			ItemData IconID = _ItemData.GetData((short)Action1) as ItemData;
			stone_1.enabled =true;
			stone_1.spriteName = ITEM_NUMBER+IconID.iconID;	
			stone_vales[1].text = checkState(Atrr1,Value1);
			bgstone[1].spriteName= YES_ITEM_BG ;
		}else{
			stone_vales[1].text =string.Empty;
			stone_1.enabled = false;
			bgstone[1].spriteName = NOT_ITEM_BG;
		}
		if(Action2!=0){
			ItemData IconID = _ItemData.GetData((short)Action2) as ItemData;
			stone_2.enabled = true;
			stone_2.spriteName = ITEM_NUMBER+IconID.iconID;	
			stone_vales[2].text = checkState(Atrr2,Value2);
			bgstone[2].spriteName=  YES_ITEM_BG;
		}else{
			stone_2.enabled =false;
			stone_vales[2].text =string.Empty;
			bgstone[2].spriteName =  NOT_ITEM_BG;
		}
		if(Action3!=0){
			ItemData IconID = _ItemData.GetData((short)Action3) as ItemData;
			stone_3.enabled = true;
			stone_3.spriteName = ITEM_NUMBER+IconID.iconID;
			stone_vales[3].text = checkState(Atrr3,Value3);
			bgstone[3].spriteName = YES_ITEM_BG ;
		}else{
			stone_3.enabled =false;
			stone_vales[3].text =string.Empty;
			bgstone[3].spriteName =  NOT_ITEM_BG;
		}
		if(Action4!=0){
			ItemData IconID = _ItemData.GetData((short)Action4) as ItemData;
			stone_4.enabled = true;
			stone_4.spriteName = ITEM_NUMBER+IconID.iconID;
			stone_vales[4].text = checkState(Atrr4,Value4);
			bgstone[4].spriteName = YES_ITEM_BG;
		}else{
			stone_4.enabled =false;
			stone_vales[4].text =string.Empty;
			bgstone[4].spriteName =  NOT_ITEM_BG;
		}
		// While the popup is open, it is rebuilt for the same slot so that it follows the new role
		// or page.
		if(Mosaic.activeSelf == true){
			RE(position);
		}
		reNumber();
	}

	/// <summary>
	/// Looks the buddy up by the monsterId field, not by the parameter. When no buddy has that id
	/// it falls back to the master player, then refreshes the detail panel.
	/// </summary>
	public 	void RefeDetail(int monsterID){
		Player Pet  = Module<BuddyManager>.Instance.BuddyTeam.GetBuddyByRoleID(monsterId);
		if (Pet == null ){
			Pet  = Module<CharacterManager>.Instance.MasterPlayer();
		}
		CharactorDetailObj.GetComponent<CharactorDetail>().Refresh(Pet);
	}
	/// <summary>
	/// Asks the UIGrid to lay out its children again on its next update.
	/// </summary>
	void reGr(){
		Gr.repositionNow = true;
	}
	/// <summary>
	/// Shows the master player's destiny stone count attribute.
	/// </summary>
	void reNumber(){
		Player Pet  = Module<CharacterManager>.Instance.MasterPlayer();
		ShowNumber.text = (Pet.GetAttribute(CProto.CONSTANT.LIFEATT_DESTINY_STONE_COUNT)).ToString()  ;
	}
	/// <summary>
	/// A Result of 0 means success. On success, the inserted item's attribute, object id and value
	/// are written into the cached info at Type and Position, and that role is redrawn. Type is
	/// used here directly as a zero-based page index. Roles missing from the cache are skipped, and
	/// the count is refreshed in every case.
	/// </summary>
	public void DestinyInster(DestinyInster Inster){
		_InsterData = Inster;
		if(_InsterData.Result == 0){
			if(_InfoData.DestinyStoneInfo.ContainsKey(_InsterData.RoleId) == true){
				_InfoData.DestinyStoneInfo[_InsterData.RoleId].m_destinyStoneAstrolabe[(int)_InsterData.Type].m_items[(int)_InsterData.Position].m_wAttr = _InsterData.itemObj.m_wAttr;
				_InfoData.DestinyStoneInfo[_InsterData.RoleId].m_destinyStoneAstrolabe[(int)_InsterData.Type].m_items[(int)_InsterData.Position].m_dwObjID = _InsterData.itemObj.m_dwObjID;
				_InfoData.DestinyStoneInfo[_InsterData.RoleId].m_destinyStoneAstrolabe[(int)_InsterData.Type].m_items[(int)_InsterData.Position].m_wAttrAddValue = _InsterData.itemObj.m_wAttrAddValue;
				RefeInfo((int)_InsterData.RoleId);
			}
		}else{
			Debug.LogError("镶嵌失败");
		}
		reNumber();
	}
	/// <summary>
	/// Mirrors DestinyInster. On success it zeroes the slot's attribute, object id and value, which
	/// RefeInfo then draws as an empty slot.
	/// </summary>
	public void DestinyRemove(DestinyRemove remove){
		_RemoveData = remove;
		if(_RemoveData.Result == 0){
			if(_InfoData.DestinyStoneInfo.ContainsKey(_RemoveData.RoleId) == true){
				_InfoData.DestinyStoneInfo[_RemoveData.RoleId].m_destinyStoneAstrolabe[(int)_RemoveData.Type].m_items[(int)_RemoveData.Position].m_wAttr = (ushort)0 ;
				_InfoData.DestinyStoneInfo[_RemoveData.RoleId].m_destinyStoneAstrolabe[(int)_RemoveData.Type].m_items[(int)_RemoveData.Position].m_dwObjID = (uint)0;
				_InfoData.DestinyStoneInfo[_RemoveData.RoleId].m_destinyStoneAstrolabe[(int)_RemoveData.Type].m_items[(int)_RemoveData.Position].m_wAttrAddValue = (int)0;
				RefeInfo((int)_RemoveData.RoleId);
			}
		}else{
			Debug.LogError("剔除失败");
		}
		reNumber();
	}


	/// <summary>
	/// The slot index is the last character of the clicked object's name, so names must end in a
	/// digit from 0 to 4. A name ending in 3 opens slot 3.
	/// </summary>
	public void OpenInster(GameObject obj){
		RE(int.Parse((obj.name.Substring(obj.name.Length-1,1))));
	}

	/// <summary>
	/// Opens the popup for one slot. It highlights only that slot, builds a MosaicInfo with the
	/// three stone ids for the current page, passes it with the cached info to DestinyUIMosaic, and
	/// moves the popup near the slot.
	/// </summary>
	public void RE(int obj){
		position = obj;
		Mosaic.SetActive(true);
		for(int a=0; a< HightLight.Length;a++){
			HightLight[a].enabled = false;
		}
		HightLight[position].enabled = true;
		HightLight[position].spriteName = Hight_Light_ICON;
		switch(LeftAndRight){
		case 1:
			// Page n takes DestinyData_Id[3(n-1)] through [3(n-1)+2], so page 2 uses indices 3, 4
			// and 5. A page outside 1 to 6 keeps the previous MosaicInfo.
			_curMosaicInfo = new MosaicInfo (DestinyData_Id[ 0 ],DestinyData_Id[1],DestinyData_Id[2],position, (int)monsterId,LeftAndRight);
			break;
		case 2:
			_curMosaicInfo = new MosaicInfo (DestinyData_Id[3],DestinyData_Id[4],DestinyData_Id[5], position, (int)monsterId,LeftAndRight);
			break;
		case 3:
			_curMosaicInfo = new MosaicInfo (DestinyData_Id[6],DestinyData_Id[7],DestinyData_Id[8], position, (int)monsterId,LeftAndRight);
			break;
		case 4:
			_curMosaicInfo = new MosaicInfo (DestinyData_Id[9],DestinyData_Id[10],DestinyData_Id[11], position, (int)monsterId,LeftAndRight);
			break;
		case 5:
			_curMosaicInfo = new MosaicInfo (DestinyData_Id[12],DestinyData_Id[13],DestinyData_Id[14], position, (int)monsterId,LeftAndRight);
			break;
		case 6:
			_curMosaicInfo = new MosaicInfo (DestinyData_Id[15],DestinyData_Id[16],DestinyData_Id[17], position, (int)monsterId,LeftAndRight);
			break;
		}
		Mosaic.GetComponent<DestinyUIMosaic>().Info(_curMosaicInfo,_InfoData);
		
		if(position == 1){
			Mosaic.transform.localPosition = new Vector3(-569,272,6);

		}
		if(position ==2){
			Mosaic.transform.localPosition = new Vector3(-145,172,6);
		}
		if(position ==0){
			Mosaic.transform.localPosition = new Vector3(-286,252,6);
		}
		// Slots 3 and 4 share one popup position.
		if(position ==4 ||position == 3){
			Mosaic.transform.localPosition = new Vector3(-217,-17,6);
		}
	}

	public void CloseInster(){
		Mosaic.SetActive(false);
	}

	/// <summary>
	/// Moves to the next page, up to MAXTYPE. It fades the page label, the wheel centre, the stone
	/// icons and their labels in from alpha 0 to 1 over one second, then closes the popup and
	/// redraws. On the last page it does nothing.
	/// </summary>
	private void Right(){
		if(LeftAndRight <MAXTYPE){
			LeftAndRight ++;
			bg_Light.color  = clickColor(LeftAndRight);
			centerlabel.alpha = 0;
			TweenAlpha.Begin(centerlabel.gameObject,1,1);
			wheelMiddle.alpha = 0;
			TweenAlpha.Begin(wheelMiddle.gameObject,1,1);
			
			stone_0.alpha = 0;
			TweenAlpha.Begin(stone_0.gameObject,1,1);
			stone_1.alpha = 0;
			TweenAlpha.Begin(stone_1.gameObject,1,1);
			stone_2.alpha = 0;
			TweenAlpha.Begin(stone_2.gameObject,1,1);
			stone_3.alpha = 0;
			TweenAlpha.Begin(stone_3.gameObject,1,1);
			stone_4.alpha = 0;
			TweenAlpha.Begin(stone_4.gameObject,1,1);
			
			foreach(var stone in stone_vales){
				stone.alpha = 0;
				TweenAlpha.Begin(stone.gameObject,1,1);
			}
			
			CloseInster();
			RefeInfo((int)monsterId);
		}
	}
	/// <summary>
	/// Same as Right, but steps down to page 1. Here the colour is set after the fades start, which
	/// gives the same result.
	/// </summary>
	private void Left(){
		if(LeftAndRight > 1){
			LeftAndRight --;
			centerlabel.alpha = 0;
			TweenAlpha.Begin(centerlabel.gameObject,1,1);
			wheelMiddle.alpha = 0;
			TweenAlpha.Begin(wheelMiddle.gameObject,1,1);

			stone_0.alpha = 0;
			TweenAlpha.Begin(stone_0.gameObject,1,1);
			stone_1.alpha = 0;
			TweenAlpha.Begin(stone_1.gameObject,1,1);
			stone_2.alpha = 0;
			TweenAlpha.Begin(stone_2.gameObject,1,1);
			stone_3.alpha = 0;
			TweenAlpha.Begin(stone_3.gameObject,1,1);
			stone_4.alpha = 0;
			TweenAlpha.Begin(stone_4.gameObject,1,1);

			foreach(var stone in stone_vales){
				stone.alpha = 0;
				TweenAlpha.Begin(stone.gameObject,1,1);
			}
			bg_Light.color  = clickColor(LeftAndRight);
			CloseInster();
			RefeInfo((int)monsterId);
		}
	}


	/// <summary>
	/// Reset to 2 whenever the panel closes.
	/// </summary>
	int heroPosition = 2;
	private void HeroLeft(){
	}
	
	private void HeroRight(){
	}

	/// <summary>
	/// Destroys every cell under the grid so the next info reply starts from an empty grid.
	/// </summary>
	private   void ClearGr(){
		foreach(Transform child in Gr.transform){
			UnityEngine.GameObject.Destroy(child.gameObject);
		}
	}
	/// <summary>
	/// Maps attribute codes 0 to 11 to localized names; any other code gives "ERROR".
	/// </summary>
	private string checkState( ushort Attributes){
		string Re;
		switch (Attributes){
		case 0:
			Re = Localization.GetString ("role_physicAttack");
			break;
		case 1:
			Re =Localization.GetString("role_physicDef");
			break;
		case 2:
			Re = Localization.GetString ("role_magicAttack");
			break;
		case 3:
			Re = Localization.GetString ("role_magicDef");
			break;
		case 4:
			Re = Localization.GetString ("role_skillAttack");
			break;
		case 5:
			Re =Localization.GetString("role_skillDef");
			break;
		case 6:
			Re = Localization.GetString ("role_lifeval");
			break;
		case 7:
			Re = Localization.GetString ("role_criHitLev");
			break;
		case 8:
			Re = Localization.GetString ("role_antiCriHitLv");
			break;
		case 9:
			Re = Localization.GetString ("role_accuateLv");
			break;
		case 10:
			Re =Localization.GetString("role_missLv");
			break;
		case 11:
			Re = Localization.GetString("role_criHitValueLv");
			break;
		default : Re = "ERROR";
			break;
		}
		return Re;
	}
	/// <summary>
	/// Like the one-argument form, but appends the value. Codes 0 to 6 show the raw value. Codes 7
	/// to 10 divide by 10, so 125 shows 12.5. Code 11 divides by 100 and adds a percent sign, so
	/// 250 shows 2.5%.
	/// </summary>
	private string checkState( ushort Attributes,int Data){
		string Re;
		switch (Attributes){
		case 0:
			Re = Localization.GetString ("role_physicAttack") + ": " + Data;
			break;
		case 1:
			Re = Localization.GetString ("role_physicDef") + ": " + Data;
			break;
		case 2:
			Re = Localization.GetString ("role_magicAttack") + ": " + Data;
			break;
		case 3: 
			Re = Localization.GetString ("role_magicDef") + ": " + Data;
			break;
		case 4:
			Re = Localization.GetString ("role_skillAttack") + ": " + Data;
			break;
		case 5:
			Re = Localization.GetString ("role_skillDef") + ": " + Data;
			break;
		case 6:
			Re = Localization.GetString ("role_lifeval") + ": " + Data;
			break;
		case 7:
			Re = Localization.GetString ("role_criHitLev") + ": " + ((float)Data / 10).ToString ();
			break;
		case 8:
			Re = Localization.GetString ("role_antiCriHitLv") + ": " + ((float)Data / 10).ToString ();
			break;
		case 9:
			Re = Localization.GetString ("role_accuateLv") + ": " + ((float)Data / 10).ToString ();
			break;
		case 10:
			Re =Localization.GetString("role_missLv") + ": " + ((float)Data / 10).ToString ();
			break;
		case 11:
			Re = Localization.GetString("role_criHitValueLv") + ": " + ((float)Data / 100).ToString () + "%";
			break;
		default : Re = "ERROR";
			break;
		}
		return Re;
	}
	/// <summary>
	/// Returns the tint for page types 1 to 6. As a side effect it also sets centerlabel's text and
	/// colour to match. Any other type returns black and leaves the label unchanged.
	/// </summary>
	private Color clickColor(int type){
		Color Their = new Color (0,0,0);
		switch (type) {
			case 1:
			Their = new Color(1,0.6431373f,0);
			centerlabel.text = Localization.GetString("Destiny_Type_SOLL");
			centerlabel.color = Their;
			break;
			
			case 2:
			Their = new Color(0,0.6705883f,1);
			centerlabel.text = Localization.GetString("Destiny_Type_WATER");
			centerlabel.color = Their;
			break;
			
			case 3:
			Their = new Color(1,0.1803922f,0,1);
			centerlabel.text = Localization.GetString("Destiny_Type_FIRE");
			centerlabel.color = Their;
			break;
			
			case 4:
			Their = new Color(0.02745098f,0.972549f,0.1137255f,1);
			centerlabel.text = Localization.GetString("Destiny_Type_WIND");
			centerlabel.color = Their;
			break;
			
			case 5:
			Their = new Color(0.7176471f,0,0.6235294f,1);
			centerlabel.text = Localization.GetString("Destiny_Type_DARK");
			centerlabel.color = Their;
			break;
			
			case 6:
			Their = new Color(0.9607843f,0.7960784f,0.2705882f,1);
			centerlabel.text = Localization.GetString("Destiny_Type_OPTICAL");
			centerlabel.color = Their;
			break;
			default:
				break;
		}
		return Their;
	}

	/// <summary>
	/// Sends a mix request carrying the itemId field.
	/// </summary>
	public void SendMinMessage(){
		Module<DestinyManager>.Instance.SendMix(this.itemId);
	}

	/// <summary>
	/// Each open adds one handler per event and each close removes it again. Keeping these calls
	/// paired leaves at most one subscription per event.
	/// </summary>
	private void OpenEvent(){
		Module<DestinyManager>.Instance.Event_DestinyInfo += DestinyInfo;
		Module<DestinyManager>.Instance.Event_DestinyInster += DestinyInster;
		Module<DestinyManager>.Instance.Event_DestinyRemove += DestinyRemove;
	}

	private void CloseEvent(){
		Module<DestinyManager>.Instance.Event_DestinyInfo -= DestinyInfo;
		Module<DestinyManager>.Instance.Event_DestinyInster -= DestinyInster;
		Module<DestinyManager>.Instance.Event_DestinyRemove -= DestinyRemove;
	}
}
