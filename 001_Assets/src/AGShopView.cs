/*
 * Drives the army group shop window. Opening it subscribes to player-info and sale-list events,
 * selects the shop tab, requests the list and fills the money labels; closing unsubscribes. The
 * tabs set the shop module's type (4 for shop, 6 for repurchase), swap the tab sprites and request
 * again, and the sale-list event passes the commodities to AGShopList. Prompts go through
 * SwitchHint, which records the hint type and item so that OnMsgBoxResult can act on YES.
 */
using UnityEngine;
using CProto;
using Assets.GameLogic.GameModules.ShopModule;
using Assets.GameLogic;
using System.Collections.Generic;
using Assets.Core;
using Assets.GameLogic.GameModules.PackModule;
using Assets.GameLogic.GameModules.ItemModule;
using Assets.GameLogic.GameModules.CharacterModule;
using Assets.GameLogic.GameModules.BuddyModule;
using Assets.GameLogic.GameModules.BattleModule;
using Assets.GameLogic.Proxy.Impl;
using Assets.GameLogic.GameModules.MessageTipModule;
using Assets.GameLogic.GameModules.FBPVP;
using Assets.Core.AssetUtility.Sound;
using Assets.Core.AssetUtility.Configuration;
using Assets.GameLogic.GameModules.ActivityModule;
using Assets.Core.Helper;

public class AGShopView : MonoBehaviour
{
	public const int GoldRefreshCost = 50;

    /// <summary>
    /// Singleton set in Awake; the last awakened instance wins.
    /// </summary>
    public static AGShopView Instance;

    public GameObject ShopBtn;

    public GameObject RepurchaseBtn;

    private UISprite _repurchaseBtnBG;
    private UISprite _shopBtnBG;

    private bool _isGoldEnough;

    public AGShopList List;

    public ShopInfo Info;

    public UISlicedSprite flashBG;
    public UILabel CountLabel;
    public UILabel FeatsCountLabel;
    private float _time;


    public enum HintType
    {
        RefreshMystical  = 1,
        GoldNotEnough = 2,
        BuyConsume = 3,
    };
    Dictionary<int, PackObject> _infoDict = new Dictionary<int, PackObject>();

    public HintType CurrentHint { get; set; }
    /// <summary>
    /// Cleared when the player ticks the message box checkbox on YES, and set again on NO.
    /// </summary>
    bool _isHint = true;
    public bool Hint { set { _isHint = value; } }

    /// <summary>
    /// Item recorded by SwitchHint, bought through its commodity when a BuyConsume prompt gets YES.
    /// </summary>
    PackObject _object;

    private void Awake()
    {
        Instance = this;
    }
    public void OnUIToggle(UIBlock ui)
    {
        // Handlers added on open are removed on close, so repeated toggles do not stack them; the
        // minimised-close handler is removed in CloseUI instead.
        if (ui.Opened)
        {
            if (ActivityManager.Instance.isMinimized)
                MainUI.Instance.MiniCloseUIEvent += CloseUI;

            CharacterManager.Instance.PlayerInfoChangeEvent += RefreshMoney;

            ShopModule.Instance.refreshShopSaleListEventHandler += RefreshView;

            
            // The shop tab is always the one shown on open, and the money labels are filled now
            // rather than waiting for the first change event.
            SwitchShop();
            Player master = CharacterManager.Instance.MasterPlayer();
            RefreshMoney(master);
        }
        else
        {
            CharacterManager.Instance.PlayerInfoChangeEvent -= RefreshMoney;
            ShopModule.Instance.refreshShopSaleListEventHandler -= RefreshView;
        }
    }

    public void RefreshView(Commodity[] comms)
    {
        // The list builds its rows from the shop type current at this moment.
        List.InitialList(comms);
    }

    private bool CheckAG()
    {
        Player master = CharacterManager.Instance.MasterPlayer();
        // True when the gang ID attribute is above 0.
        return master.GetAttribute(CONSTANT.LIFEATT_GANG_ID) > 0 ? true : false;
    }

    private void EnsureOpenAG(UIMsgBox.Result result)
    {
        if (result.ResultID == UIMsgBox.ResultType.YES)
        {
            MainUI.Instance.ToggleUIBlock("ArmyGroupUI");
        }
    }

    public bool Opened()
    {
        UIBlock block = this.GetComponent<UIBlock>();
        return block.Opened;
    }

    public bool CanSale(PackObject objt)
    {
        // Only a positive sell price counts; zero or below cannot be sold.
        if (objt.Data.sellPrice > 0)
        {
            return true;
        }
        return false;
    }

    void Start()
    {
        InitialBtn();
    }

    private void InitialBtn()
    {
        // The first UISprite under each tab is cached here; RefreshBtn needs these, so it needs
        // Start to have run.
        _repurchaseBtnBG = RepurchaseBtn.GetComponentInChildren<UISprite>();
        _shopBtnBG = ShopBtn.GetComponentInChildren<UISprite>();
    }

    public void SwitchShop()
    {
        // The type must be set before RequestList, because AGShopList reads it when the response
        // arrives.
        Module<ShopModule>.Instance.CurrentShopType = 4;
        RefreshBtn(true);
        Module<ShopModule>.Instance.RequestList();
    }

    public void SwitchRepurchase()
    {
        Module<ShopModule>.Instance.CurrentShopType = 6;
        RefreshBtn(false);
        Module<ShopModule>.Instance.RequestList();
    }

    public void RefreshBtn(bool para)
    {
        // True highlights the shop tab, false the repurchase tab.
        if (para)
        {
            _shopBtnBG.spriteName = "autobattle_timehl";
            _repurchaseBtnBG.spriteName = "autobattle_timenormal";
        }
        else
        {
            _shopBtnBG.spriteName = "autobattle_timenormal";
            _repurchaseBtnBG.spriteName = "autobattle_timehl";
        }
    }

    void OnDestroy()
    {
        _infoDict = null;
    }

    //for message box
    private void OnMsgBoxResult(UIMsgBox.Result result)
    {
        // YES opens the recharge window or buys the stored item's commodity, depending on the
        // stored hint. The checkbox on a YES result turns hints off, while NO turns them back on.
        if (result.ResultID == UIMsgBox.ResultType.YES)
        {
            switch (CurrentHint)
            {
                case HintType.GoldNotEnough:
                    MainUI.Instance.ToggleUIBlock("Recharge");
                    break;
                case HintType.BuyConsume:
                    Commodity comm = Module<ShopModule>.Instance.GetCommodity(_object);
                    Module<ShopModule>.Instance.BuyOperation(comm);
                    break;
                default:
                    break;
            }

            _isHint = !result.Checked;
        }
        else
        {
            _isHint = true;
        }
    }

    public void SwitchHint(HintType type,PackObject objt)
    {
        // Stored before the prompt so that the YES branch can find the item; the box result is
        // sent to this gameObject.
        _object = objt;
        switch (type)
        {
            case HintType.GoldNotEnough:
                CurrentHint = HintType.GoldNotEnough;
                UIMsgCenter.MsgBox(Localization.instance.Get("consume_notifynomoney"), UIMsgBox.ButtonType.YESNO, gameObject);
                break;
            case HintType.BuyConsume:
                CurrentHint = HintType.BuyConsume;
                // The prompt text is formatted with the item's buy price.
                UIMsgCenter.MsgBox(string.Format(Localization.instance.Get("shop_refreshnotify"), _object.Data.buyPrice), UIMsgBox.ButtonType.YESNO, gameObject);
                break;
            default:
                break;
        }
    }

    public void FlashBG(bool flash)
    {
        if (flash)
        {
            flashBG.spriteName = "bg_page2";
        }
        else
        {
            flashBG.spriteName = "bg_page1";
        }
    }

    private void OnAGBarrack()
    {
        BuddyManager.Instance.IsAG = true;
        MainUI.Instance.ToggleUIBlock("BarrackUI");
    }

    /// <summary>
    /// 刷新金钱
    /// </summary>
    private void RefreshMoney(Player player)
    {
        // The passed player is ignored and the master player's attributes are read, so any
        // player-info change redraws the viewer's own totals.
        Player master = CharacterManager.Instance.MasterPlayer();
        CountLabel.text = DRAVEVANHelper.ShortenNumberString(master.GetAttribute(CONSTANT.LIFEATT_DADI));
        FeatsCountLabel.text = DRAVEVANHelper.ShortenNumberString(master.GetAttribute(CONSTANT.LIFEATT_FEATS));
    }

    public void CloseUI()
    {
        // Detaches this handler, plus the item bag's when its object is active, before hiding the
        // shop block.
        if (!MainUI.Instance.IsMiniCloseUIEventNull())
        {
            MainUI.Instance.MiniCloseUIEvent -= CloseUI;
            if (ItemBagView.Instance.gameObject.activeInHierarchy)
                MainUI.Instance.MiniCloseUIEvent -= ItemBagView.Instance.CloseUI;
        }

        MainUI.Instance.ShowUIBlock("AGShopUI",false);
    }
}
