/*
 * Displays one party member: name, occupation, stats, skill, HP, worn equipment and a 3D model
 * rendered into a texture. Initialize binds the panel to a player, creates the render texture and
 * refreshes everything. RegisterEventHandler and UnRegisterEventHandler attach the stored
 * delegates to that player's info and worn-container events, which then redraw the panel and, when
 * open, the detail and practice panels. DestroyAppearance releases the texture and drops the
 * player and the delegates. The panel index names the texture and is passed to equipment cells.
 */
using System;
using Assets.Core;
using Assets.Core.Helper;
using Assets.GameLogic;
using Assets.GameLogic.Data;
using Assets.GameLogic.GameModules.CharacterModule;
using Assets.GameLogic.GameModules.DataModule;
using Assets.GameLogic.GameModules.PackModule;
using CProto;
using UnityEngine;

public class CharactorPanel : MonoBehaviour
{
#region Public members

public UILabel Name;
public UILabel OcupationName;
public UILabel Strength;
public UILabel Intelligence;
public UILabel SkillValue;
public UILabel SkillName;
public UILabel HP;
public UILabel MaxHP;	
public CellTable EquipTable;
public UISprite InFormation;
public UITexture AppearanceUI;
public GameObject AppearanceRoot;
public Camera AppearanceCamera;

#endregion
#region Public properties

public Player Player { get; set; }

public int Index { get { return _index; } }
#endregion
#region Private variables

/// <summary>
/// These label colors are captured in Awake, and HP uses the max color only when full.
/// </summary>
private Color _maxHpColor;
private Color _hpColor;
private int _index;
private GameObject _appearance;
private RenderTexture _appearanceTexture;
private Player.PlayerInfoChange _infoChangeEvent;
private PackObjContainer.ContainerChangeEventHandler _equipChangeEvent;
/// <summary>
/// Passed to every equipment cell in RefreshEquip; Initialize sets it and defaults it to true.
/// </summary>
private bool _isMasterPanel = true;
#endregion
#region Public functions

void Awake()
{
	_maxHpColor = MaxHP.color;
	_hpColor = HP.color;
}

void Start()
{
    SkillName.transform.localScale = new Vector3(20, 20, 1);
}

public void Initialize(int index, Player player, bool inFormation, bool isMasterPanel = true)
{	
	if (player == null)
	{
		Debug.LogError("Error player initialized to character panel.");
		// A null player stops here before the index or flags change, so the previous binding
		// stays.
		return;
	}
	_isMasterPanel = isMasterPanel;
	_index = index;
	
	// Only a different player rebuilds state: DestroyAppearance also nulls Player, which is then
	// set again, and fresh delegates are created but not subscribed until RegisterEventHandler
	// runs.
	if (player != Player)
	{
		DestroyAppearance();
		Player = player;
		_infoChangeEvent = new Player.PlayerInfoChange(OnPlayerInfoChange);
		_equipChangeEvent = new PackObjContainer.ContainerChangeEventHandler(RefreshEquip);
	}
	
	if (!_appearanceTexture)
	{
		// The 340x560 target has a 32-bit depth buffer. It is created once and kept across player
		// changes unless DestroyAppearance released it.
		_appearanceTexture = new RenderTexture(340, 560, 32);
		_appearanceTexture.name = "appTexure" + _index;
		_appearanceTexture.Create();
		AppearanceCamera.targetTexture = _appearanceTexture;
		AppearanceUI.mainTexture = _appearanceTexture;
		// The camera object is switched off and then on again after its target texture is
		// assigned.
		AppearanceCamera.gameObject.active = false;
		AppearanceCamera.gameObject.active = true;
	}
	
	InFormation.enabled = inFormation;
	InFormation.GetComponent<UITipObject>().enabled = inFormation;
	
	// Passing true forces the appearance model to be rebuilt for the bound player.
	RefreshPanel(true);
	RefreshEquip();
}

public void DestroyAppearance()
{
    AppearanceCamera.targetTexture = null;
    AppearanceUI.material = null;
    if (_appearanceTexture)
    {
        _appearanceTexture.Release();
        _appearanceTexture = null;
    }
    
    // Because the delegates are dropped here, a later UnRegisterEventHandler cannot remove ones
    // still attached to the old player.
    Player = null;
    _equipChangeEvent = null;
    _infoChangeEvent = null;
}

public void RegisterEventHandler()
{
    // Player is a Unity object, so this check is false for both null and destroyed players.
    if (Player)
    {
        Player.PlayerInfoChangeEvent += _infoChangeEvent;
        Player.WearContainer.ContainerChangeEvent += _equipChangeEvent;
    }
}

public void UnRegisterEventHandler()
{
    if (Player)
    {
        Player.PlayerInfoChangeEvent -= _infoChangeEvent;
        Player.WearContainer.ContainerChangeEvent -= _equipChangeEvent;
    }
}

void OnDestroy()
{
    UnRegisterEventHandler();
	if (_appearanceTexture)
	{
	    _appearanceTexture.Release();
	}
}

#endregion
#region Private functions

private void RefreshPanel(bool resetAppearance)
{
	// The name is wrapped in an NGUI color tag chosen by role type, so role type 1 uses quality
	// color index 0.
	Name.text = "[" + NGUITools.EncodeColor(GameDefines.QualityTextColor(Player.RoleBaseInfo.roleType - 1)) +"]" + Player.Name;
			
	uint vipLevel = Player.GetAttribute(CONSTANT.LIFEATT_VIP);
	string ocupationName = null;
	// For role type 1 with VIP above 0, the text becomes "VIP<level>.<occupation>" when the master
	// player's VIP level is positive. When the master's level is 0, the later check replaces it
	// with the plain occupation name.
	if (Player.RoleBaseInfo.roleType == 1 && vipLevel > 0)
    {
	    int masterVipLevel = (int)Module<CharacterManager>.Instance.MasterPlayer().GetAttribute(CONSTANT.LIFEATT_VIP);
	    
        if (masterVipLevel > 0)
        {
            ocupationName = "VIP" + vipLevel + "." + Localization.GetString(GameDefines.OcupationName[Player.RoleBaseInfo.ocupation - 1]);
        }
        else
        {
            ocupationName = "VIP." + Localization.GetString(GameDefines.OcupationName[Player.RoleBaseInfo.ocupation - 1]);
        }
	    
		if (masterVipLevel == 0)
		{
		    ocupationName = Localization.GetString(GameDefines.OcupationName[Player.RoleBaseInfo.ocupation - 1]);
		}
	}
	else
	{
		ocupationName = Localization.GetString(GameDefines.OcupationName[Player.RoleBaseInfo.ocupation - 1]);
	}
	
	OcupationName.text = ocupationName;
	
	Strength.text = Player.Strength().ToString();
	
	Intelligence.text = Player.Intelligence().ToString();
	SkillValue.text = Player.SkillValue().ToString();
	SkillData sData = Module<SkillDataManager>.Instance.GetSkillData((short)Player.RoleBaseInfo.skillID);
	if (sData != null)
	{
	    SkillName.text = sData.name + ":" + sData.uidescription;
	}
	
	uint hp = Player.HP();
	uint maxhp = Player.MaxHP();
	HP.text = hp.ToString();
	HP.color = (hp == maxhp) ? _maxHpColor : _hpColor;
	MaxHP.text = maxhp.ToString();
	
	if (resetAppearance)
	{
		// Each child is removed with DestroyImmediate, so the child count drops at once and the
		// loop ends.
		while(AppearanceRoot.transform.GetChildCount() > 0)
		{
			GameObject app = AppearanceRoot.transform.GetChild(0).gameObject;
			GameObject.DestroyImmediate(app);
		}
	}
	
	// A model is built only when the root is empty, so a false resetAppearance keeps the existing
	// one.
	if (AppearanceRoot.transform.GetChildCount() == 0)
	{
		//handle appearance
		GameObject appPrefab = Player.gameObject.transform.FindChild("Appearance").gameObject;
		// Clones the player's "Appearance" child under the root and moves it to the root's layer
		// so the appearance camera renders it. It then loops the clone's "stand" animation.
		GameObject app = NGUITools.AddChild(AppearanceRoot, appPrefab);
		app.SetActiveRecursively(true);
		DRAVEVANHelper.SetLayer(app, AppearanceRoot.layer);
		DRAVEVANHelper.UnlitMaterial(app);
	    if(null != app && null != app.animation)
	    {
	        app.animation["stand"].wrapMode = WrapMode.Loop;
	        app.animation.Play("stand");
	    }


		//set appearance height
		Vector3 pos = AppearanceRoot.transform.localPosition;
		// offsetY is in tenths, so offsetY 5 gives y = -1 + 0.5 = -0.5.
		float heightFactor = -1.0f + ((float)Player.RoleBaseInfo.offsetY / 10.0f);
		pos.y = heightFactor;
		AppearanceRoot.transform.localPosition = pos;
		AppearanceCamera.orthographicSize = 0.6f;
		// Values up to 50 keep the 0.6 default. Larger values are read as hundredths, so 120 gives
		// 1.2.
		if (Player.RoleBaseInfo.orthographicSize > 50)
		{
			AppearanceCamera.orthographicSize = ((float)Player.RoleBaseInfo.orthographicSize) / 100.0f;
		}
	}
}

/// <summary>
/// refresh equipment
/// </summary>
public void RefreshEquip()
{
	int occDef = 0;
	if (Player)
	{
		occDef = Player.RoleBaseInfo.ocupation;
	}
	
	// Cell i shows the object in worn slot i. occDef is the player's occupation, or 0 when there
	// is no player.
	for (int i = 0; i < EquipTable.CellCount; i++)
	{
		WearEquipCell cell = EquipTable.GetCell(i) as WearEquipCell;
		
		PackObject obj = Player.WearContainer.GetObject(i);
		cell.Index = i;
		cell.Reset(obj, occDef, _index, _isMasterPanel);
		
	}
}


public void FlashEquipCell(int index, bool flash)
{
	WearEquipCell cell = EquipTable.GetCell(index) as WearEquipCell;
	cell.FlashCell(flash);
	
	Assets.GameLogic.GameModules.TeachingModule.TeachingManager tm = Module<Assets.GameLogic.GameModules.TeachingModule.TeachingManager>.Instance;
}

/// <summary>
/// player's info change
/// </summary>
public void OnPlayerInfoChange(Player player)
{
	// A mismatched player is only logged; the panel still refreshes with its own Player.
	if (player != Player)
	{
		Debug.LogError("Recept error player info change event.");
	}
	RefreshPanel(false);	
	// Passing false means the detail and practice panels update only if they already show this
	// player.
	RefreshDeatilInfo(false);
	RefreshPracticePanel(false);
}

public void OnPropertyDetail()
{
    // In battle, with the detail panel already open, a second press is ignored so the toggle does
    // not close it.
    if (StateManager.Instance.CurrentStateName == "BattleState" &&
        CharactorDetail.Instance != null && CharactorDetail.Instance.Opened())
    {
        return;
    }

	MainUI.Instance.ToggleUIBlock("CharactorDetail");
	//set value
	RefreshDeatilInfo(true);

}

public void RefreshDeatilInfo(bool resetPlayer)
{
	if (!MainUI.Instance)
	{
		return;
	}
	UIBlock ui = MainUI.Instance.GetUIBlock("CharactorDetail");

	if (ui && ui.Opened)
	{
		CharactorDetail info = ui.gameObject.GetComponent(typeof(CharactorDetail)) as CharactorDetail;
		if (info)
		{
			// resetPlayer switches the open detail panel to this player. Otherwise the panel
			// refreshes only when it already shows this player.
			if (resetPlayer || info.Player == Player)
			{
				info.Refresh(Player);
			}
		}
	}
}

public void RefreshPracticePanel(bool resetPlayer)
{
	if (!MainUI.Instance)
	{
		return;
	}
	UIBlock ui = MainUI.Instance.GetUIBlock("PracticeUI");
	
	if (ui && ui.Opened)
	{
		Practice info = ui.gameObject.GetComponent(typeof(Practice)) as Practice;
		if (info)
		{
			if (resetPlayer || info.Player == Player)
			{
				// The practice panel is refreshed with the character view's current player, not
				// with this panel's Player.
				info.RefreshRole(CharactorView.Instance.currentPlayer, resetPlayer);
			}
		}
	}
}

private void OpenPracticeUI()
{
	MainUI.Instance.ToggleUIBlock("PracticeUI");
}


public void LeaveTeam()
{
	// Sends the leave request using the bound player's role id.
	Module<Assets.GameLogic.GameModules.BuddyModule.BuddyManager>.Instance.Barrack.RequestLeaveTeam(Player.RoleDynamicInfo.m_dwRoleID);
}

#endregion
}
