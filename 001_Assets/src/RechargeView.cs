/*
 * Drives the recharge screen. When its UIBlock opens, OnUIToggle subscribes to server-time updates
 * and requests the time. It then shows or hides the QQObjt group from a game setting, fills the
 * shop list from VIPManager's products, and shows the master player's gold, kept current through
 * PlayerInfoChangeEvent. Closing undoes both subscriptions, using the _master stored at open so
 * the same player is unsubscribed. Instance, TimeOfGetTimeInfo and serverSecond are static, so
 * they outlive a single opening. openMoreMoney offers a temporary account the choice to switch,
 * which returns to the login scene.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using Assets.Core;
using Assets.Core.Helper;
using Assets.GameLogic.GameModules.VIPModule;
using Assets.GameLogic.GameModules.GameSettingModule;
using Assets.GameLogic.GameModules.ServerTime;
using Assets.GameLogic.GameModules.ActivityModule;
using Assets.GameLogic.GameModules.CharacterModule;
using Assets.GameLogic.GameModules.GameOnlineModule;
using CProto;
using Assets.GameLogic.GameStates;

public class RechargeView : MonoBehaviour  
{
	public static RechargeView Instance;
	public RechargeShopList List;
	public GameObject BoxUI;
	public GameObject Slogan;
	public GameObject QQObjt;
	public GameObject MoreMoney;
    private Player _master;
	public GameObject MolRoot;
	
	public UILabel goldLabel;
	public UILabel TimeLabel;
	private float currentTime = 0;
	
	private string Day;
	private string Month;
	public static DateTime TimeOfGetTimeInfo;
	/// <summary>
	/// Starting value, kept until GetTimeInfo receives a value of 86400 or less.
	/// </summary>
	public static uint serverSecond = 90000;

	void Awake()
	{
		Instance = this;
		EnableCollider (false);
	}
	
	void GetTimeInfo(uint Second)
    {
        Month = Assets.Core.Helper.DRAVEVANHelper.GetTimeDateMDayString();
        // Day becomes the last two characters of the returned string: for one ending in "0915",
        // Substring(Length - 3) gives "915" and Substring(1, 2) gives "15". A string shorter than
        // three characters throws here.
        Day = Month.Substring(Month.Length - 3).Substring(1, 2);
        // Stamped with local time on every update, whether or not serverSecond changes below.
        TimeOfGetTimeInfo = DateTime.Now;
        // Larger values are ignored and the previous serverSecond stays.
        if (Second <= 86400)
        {
            serverSecond = Second;
        }
    }
	
    void LoadEvent()
    {
        Day = Assets.Core.Helper.DRAVEVANHelper.GetTimeDateString();
        // Must be paired with CloseEvent, or a closed view keeps receiving server-time updates.
        Assets.Core.Module<GetServerTimeManager>.Instance.Event_ServerTime_Update += GetTimeInfo;
    }
	
    void CloseEvent()
    {
        Assets.Core.Module<GetServerTimeManager>.Instance.Event_ServerTime_Update -= GetTimeInfo;
    }
	
	public void OnUIToggle(UIBlock ui)
    {
        if (ui.Opened)
        {
            if (Assets.Core.Module<ActivityManager>.Instance.isMinimized)
            {
                // While minimized, MainUI's MiniCloseUIEvent closes this view; CloseUI removes the
                // handler again.
                MainUI.Instance.MiniCloseUIEvent += CloseUI;
            }
            // Puts TimeLabel at a fixed far local position each time the view opens.
            TimeLabel.transform.localPosition = new Vector3(-1000, 1000, 0);
            // Subscribing before sending the request lets a reply that raises
            // Event_ServerTime_Update reach GetTimeInfo.
            LoadEvent();
            GetServerTimeManager.SendServerTimeMsg();
            InitialPanel();
            RefreshList();
            EnableCollider(false);
            _master = Assets.Core.Module<CharacterManager>.Instance.MasterPlayer();
            if (_master)
            {
                RefreshGold(_master);
                _master.PlayerInfoChangeEvent += RefreshGold;
            }
            MoreMoney.SetActive(false);
            MoreMoney.SetActive(false);
            // Any open Mol panel is closed both when the view opens and when it closes.
            MolRoot.GetComponent<MolRoot>().CloseMol();
            QQObjt.SetActiveRecursively(true);
        }
        else
        {
            MolRoot.GetComponent<MolRoot>().CloseMol();
            if (_master)
            {
                _master.PlayerInfoChangeEvent -= RefreshGold;
            }
            CloseEvent();
        }
    }
	
	
	void InitialPanel()
    {
        QQObjt.SetActiveRecursively(true);
        // A value of 0 at index 5 of OpenFunction hides the group; any other value leaves it
        // shown.
        if (Assets.Core.Module<GameSettingModule>.Instance.OpenFunction[5] == 0)
        {
            QQObjt.SetActiveRecursively(false);
        }
    }
	
	void RefreshList()
    {
        List<RechargeShopProduct> list = new List<RechargeShopProduct>();
        list = Assets.Core.Module<VIPManager>.Instance.ProductList;
        // The product list from VIPManager is handed to InitialList as is.
        List.InitialList(list);
    }
	
	public void EnableCollider(bool isEnable)
    {
        BoxUI.SetActiveRecursively(false);
    }
	
    void OpenActivity()
    {
        MainUI.Instance.ShowUIBlock("RechargeActivityUI", true);
    }
	
    public bool Opened()
    {
        UIBlock block = GetComponent<UIBlock>();
        return block.Opened;
    }
    void OpenVIP()
    {
        MainUI.Instance.ShowUIBlock("VIPShow", true);
    }
	
    void openMoreMoney()
    {
        Debug.Log("TaiwanSDK : MoreMoney!");
        UIMsgCenter.Instance.MessageBox.BoxHideType = UIMsgBox.HideType.Manual;
        UIMsgBox.ButtonType btntype = UIMsgBox.ButtonType.YESNO;
        // The message box is shown only for a temporary account; other accounts get just the
        // hide-type setting and the log.
        if (Assets.Core.Module<GameOnlineManager>.Instance.AccountManager.CurrentAccount.Temp)
        {
            UIMsgCenter.Instance.MessageBox.Show(Localization.GetString("recharge_tmpaccount"), btntype, OnSwitchAcc, null,
                 Localization.GetString("yes"), Localization.GetString("no"), string.Empty);
            return;
        }
    }
	
    void OnSwitchAcc(UIMsgBox.Result result)
    {
        // NO only logs. YES flags LoginState to show account login, loads the login scene, empties
        // the state stack and pushes GameBaseState, in that order.
        if (result.ResultID == UIMsgBox.ResultType.NO)
        {
            Debug.Log("TaiwanSDK : MoreMoney! NO");
            return;
        }
        else
        {
            Debug.Log("TaiwanSDK : MoreMoney! YES");
            LoginState.bShowAccountLogin = true;
            SceneManager.Instance.LoadLevelScene("login", false);
            StateManager.Instance.PopAllState();
            StateManager.Instance.PushState("GameBaseState");
        }
    }
	
	public void RefreshGold(Player master)
	{
		// Also the PlayerInfoChangeEvent handler, so the shortened gold text is rewritten on every
		// player info change while the view is open.
		var gold = master.GetAttribute(CONSTANT.LIFEATT_GOLD);             
		var goldString = Assets.Core.Helper.DRAVEVANHelper.ShortenNumberString(gold);
		
		goldLabel.text = goldString+"";
	}
	
	public void CloseUI()
    {
        // Detaches itself from MiniCloseUIEvent only when MainUI reports handlers present, then
        // hides the Recharge block.
        if (!MainUI.Instance.IsMiniCloseUIEventNull())
        {
            MainUI.Instance.MiniCloseUIEvent -= CloseUI;
        }
        MainUI.Instance.ShowUIBlock("Recharge", false);
    }
}
