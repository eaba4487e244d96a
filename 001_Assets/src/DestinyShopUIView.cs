/*
 * Drives a shop panel with two modes over the destiny stones in the DestinyStone_Description
 * table. Buy mode shows a stone's element, stat ranges and prices and spends destiny fragments.
 * Change mode converts bag copies of the selected stone. OnUIToggle loads both tables, fills the
 * grid with one cell per table key and subscribes to DestinyManager's buy and sell events; closing
 * unsubscribes and destroys the cells. Cell clicks set the static _curitemId, which later buy,
 * price and conversion calls read. Buy and conversion requests pass through confirmation boxes
 * whose check box can suppress later prompts, and server replies arrive through BuyEnd and
 * StoneChange.
 */
using UnityEngine;
using CProto;
using CProto.Enum;
using System;
using System.Collections.Generic;
using Assets.GameLogic.Data;
using Assets.GameLogic.GameModules.DestinyModule;
using Assets.GameLogic.GameModules.ItemBagModule;
using Assets.GameLogic.GameModules.CharacterModule;
using Assets.Core;
using Assets.Core.DataManager;

/// <summary>
/// 命运商店界面
/// </summary>
public class DestinyShopUIView : MonoBehaviour
{
    public GameObject Clone;
    public UIGrid Gr;

    public UILabel Type;  //属性类别
    public UILabel Att;   //命运属性
    public UILabel buyValue;   //购买价值
    public UILabel SellValue;   //出售价值

    public UILabel number;  //当前拥有的命运碎片数量

    int stoneNumber = 0;    //命运碎片

    /// <summary>
    /// Keys of the destiny stone table in enumeration order, cleared and rebuilt by Init; the first
    /// key becomes the default selection.
    /// </summary>
    List<short> Id = new List<short>();
    /// <summary>
    /// Static, so it is shared by every instance. Init resets it to the first key on each open, and
    /// ItemInfo overwrites it on each cell click.
    /// </summary>
    public static int _curitemId;  // 当前的商店是命运碎片还是积分

    /// <summary>
    /// Bag count of the selected stone. It is re-read from ItemBag before each conversion check
    /// rather than tracked through events.
    /// </summary>
    public static int _itemNumber; //当前物品背包数量

    DataManager<DestinyStoneData> _DestinyData = new DataManager<DestinyStoneData>();
    DataManager<ItemData> _ItemData = new DataManager<ItemData>();
    public static DestinyShopUIView Instance = null;

    DestinyStoneData DestinyData;

    private const string ITEM_NUMBER = "item";


    public GameObject itemDescription;  //商品信息  
    public GameObject stoneChangeDescription;  //命运碎片互换
    /// <summary>
    /// Buy mode shows itemDescription and change mode shows stoneChangeDescription. ItemInfo and
    /// OpenStoneChange branch on this to choose which panel to refresh.
    /// </summary>
    enum shopState
    {
        BuyStore = 0,
        ChangeStore
    };
    shopState E_shopstate;
    /// <summary>
    /// Order on open matters: Init must load the tables and pick _curitemId before Create builds
    /// cells and reInfo reads the selection. reNumber fills the fragment count label in between.
    /// </summary>
    public void OnUIToggle(UIBlock ui)
    {
        if (ui.Opened)
        {
            AddEvent();
            Init();
            Create();

            reNumber();

            reInfo((short)_curitemId);
        }
        else
        {
            // Unsubscribing on close stops the closed panel from reacting to later buy or sell
            // replies. ClearGr removes the cells so the next open does not add a second set.
            ClearEvent();
            ClearGr();
        }
    }
    /// <summary>
    /// Paired with ClearEvent; the two must stay balanced, because each open adds one handler per
    /// event.
    /// </summary>
    private void AddEvent()
    {
        Module<DestinyManager>.Instance.Event_Destinybuy += BuyEnd;                                       /// 命运商店购买事件
        Module<DestinyManager>.Instance.Event_DestinySellStone += StoneChange;                          /// 命运碎片切换事件	
    }
    private void ClearEvent()
    {
        Module<DestinyManager>.Instance.Event_Destinybuy -= BuyEnd;
        Module<DestinyManager>.Instance.Event_DestinySellStone -= StoneChange;
    }

    #region 回调
    /// <summary>
    /// 购买结束
    /// </summary>
    /// <param name="re"></param>
    public void BuyEnd(byte re)
    {
        // re is a result code where 0 means success and any other value shows the failure text.
        // The fragment count is refreshed in both cases.
        reNumber();
        if (re == 0)  
        {
            UIMsgCenter.Notify(Localization.GetString("buy_success"));
        }
        else  //购买道具失败
        {
            UIMsgCenter.Notify(Localization.GetString("buy_false"));
        }

    }

    /// <summary>
    /// 命运碎片互换返回
    /// </summary>
    /// <param name="re"></param>
    public void StoneChange(byte re, uint Nnmber)
    {
        // On success the fragment label is set from the player attribute and Nnmber is formatted
        // into the message. ChangeStone then re-reads the bag so the conversion panel shows the
        // new counts.
        if (re == 0)  //碎片互换成功
        {
            Player player = Module<CharacterManager>.Instance.MasterPlayer();
            number.text = player.GetAttribute(CONSTANT.LIFEATT_DESTINY_STONE_COUNT).ToString();


            UIMsgCenter.Notify(string.Format(Localization.GetString("Destiny_Shop_Seccess"), Nnmber));
            ChangeStone((short)_curitemId);
        }
        else
        {
            UIMsgCenter.Notify(Localization.GetString("Destiny_Shop_Error"));
        }

    }
    #endregion

    #region 出售zhuangtai效果
    public void Sellstone()
    {
     
    }

    #endregion

    /// <summary>
    /// Resets to buy mode and reloads both tables on every open. At least one destiny row is
    /// required; with none, Id[0] throws ArgumentOutOfRangeException.
    /// </summary>
    private void Init()
    {
        E_shopstate = shopState.BuyStore;
        itemDescription.SetActive(true);
        stoneChangeDescription.SetActive(false);

        _DestinyData.Load("Data/DestinyStone_Description");
        _ItemData.Load("Data/ItemData");
        Id.Clear();
        foreach (short id in _DestinyData.Data.Keys)
        {

            Id.Add(id);
        }

        _curitemId = Id[0];

        _itemNumber = Module<ItemBag>.Instance.GetItemCountByID((short)_curitemId);
    }

    #region 生成格子
    /// <summary>
    /// Creates one cell per key and names it with the key, so ItemInfo can parse the id back from
    /// the clicked object. Each cell is filled from the destiny row (price) and the item row with
    /// the same key (name, description, icon). Both tables must share keys, because a missing item
    /// row leaves I_data null.
    /// </summary>
    private void Create()
    {
        for (int i = 0; i < Id.Count; i++)
        {
            GameObject go;
            go = (GameObject)UnityEngine.GameObject.Instantiate(this.Clone);
            go.transform.SetParent(Gr.transform);
            go.transform.localScale = new Vector3(1, 1, 1);
            go.transform.localPosition = new Vector3(0, 0, 0);
            go.name = Id[i].ToString();

            DestinyStoneData D_data = _DestinyData.GetData(Id[i]) as DestinyStoneData;
            ItemData I_data = _ItemData.GetData(Id[i]) as ItemData;

            go.GetComponent<DestinyShopUICell>().Init(I_data.name, D_data.buy.ToString(), I_data.description, ITEM_NUMBER + I_data.iconID.ToString(), Id[0]);

        }
        // The grid is flagged for repositioning and toggled off and on so it lays out the newly
        // parented cells.
        Gr.repositionNow = true;
        Gr.gameObject.SetActive(false);
        Gr.gameObject.SetActive(true);
    }
    #endregion


    #region 检测类型
    /// <summary>
    /// Only id affects the result; the type argument is not read.
    /// </summary>
    private string checkValue(int type, short id)
    {
        string typen = string.Empty;
        typen = attName(id);
        return typen;
    }

    /// <summary>
    /// Builds one line per stat whose maximum is non-zero, in the form "localized name:min - max"
    /// plus a newline; stats with maximum 0 are left out. Also stores the row in the shared
    /// DestinyData field.
    /// </summary>
    private string attName(short id)
    {
        string typen = string.Empty;
        DestinyData = _DestinyData.GetData(id) as DestinyStoneData;
        #region 属性值
        if (DestinyData.AttackMax != 0)
        {
            typen = typen + Localization.GetString("role_physicAttack") + ":" + DestinyData.AttackMin + " - " + DestinyData.AttackMax + "\n";   //物理attack
        }

        if (DestinyData.DefMax != 0)
        {
            typen = typen + Localization.GetString("role_physicDef") + ":" + DestinyData.DefMin + " - " + DestinyData.DefMax + "\n";   //物理 防御attack
        }

        if (DestinyData.MagicMax != 0)
        {
            typen = typen + Localization.GetString("role_magicAttack") + ":" + DestinyData.MagicMin + " - " + DestinyData.MagicMax + "\n";   //魔法attack
        }

        if (DestinyData.MagicDefMax != 0)
        {
            typen = typen + Localization.GetString("role_magicDef") + ":" + DestinyData.MagicDefMin + " - " + DestinyData.MagicDefMax + "\n";   //魔法 防御attack
        }

        if (DestinyData.SkillAttackMax != 0)
        {
            typen = typen + Localization.GetString("role_skillAttack") + ":" + DestinyData.SkillAttackMin + " - " + DestinyData.SkillAttackMax + "\n";
        }

        if (DestinyData.SkillDefAttackMax != 0)
        {
            typen = typen + Localization.GetString("role_skillDef") + ":" + DestinyData.SkillDefAttackMin + " - " + DestinyData.SkillDefAttackMax + "\n";
        }

        if (DestinyData.HitLevelMax != 0)
        {
            // Level stats are shown divided by 10. For example, HitLevelMin 150 and HitLevelMax
            // 300 display as 15 - 30.
            typen = typen + Localization.GetString("role_criHitLev") + ":" + DestinyData.HitLevelMin / 10 + " - " + DestinyData.HitLevelMax / 10 + "\n";
        }

        if (DestinyData.HitDefLevelMax != 0)
        {
            typen = typen + Localization.GetString("role_antiCriHitLv") + ":" + DestinyData.HitDefLevelMin / 10 + " - " + DestinyData.HitDefLevelMax / 10 + "\n";
        }

        if (DestinyData.AccuateLevelMax != 0)
        {
            typen = typen + Localization.GetString("role_accuateLv") + ":" + DestinyData.AccuateLevelMin / 10 + " - " + DestinyData.AccuateLevelMax / 10 + "\n";
        }

        if (DestinyData.MissLevelMax != 0)
        {
            typen = typen + Localization.GetString("role_missLv") + ":" + DestinyData.MissLevelMin / 10 + " - " + DestinyData.MissLevelMax / 10 + "\n";
        }

        if (DestinyData.HPMax != 0)
        {
            typen = typen + Localization.GetString("role_lifeval") + ":" + DestinyData.HPMin + " - " + DestinyData.HPMax + "\n";
        }

        if (DestinyData.HitValueMax != 0)
        {
            // The crit value is shown divided by 100 with a percent sign, so a stored 2500 reads
            // 25%.
            typen = typen + Localization.GetString("role_criHitValueLv") + ":" + DestinyData.HitValueMin / 100 + "%" + " - " + DestinyData.HitValueMax / 100 + "%" + "\n";
        }
        #endregion
        return typen;
    }

    /// <summary>
    /// Maps element codes 0 to 5 to localized element names; any other code shows the literal text
    /// ERROR.
    /// </summary>
    private string checkState(int type)
    {
        string typen = string.Empty;
        switch (type)
        {
            case 0:
                typen = Localization.GetString("Destiny_Type_SOLL");
                break;
            case 1:
                typen = Localization.GetString("Destiny_Type_WATER");
                break;
            case 2:
                typen = Localization.GetString("Destiny_Type_FIRE");
                break;
            case 3:
                typen = Localization.GetString("Destiny_Type_WIND");
                break;
            case 4:
                typen = Localization.GetString("Destiny_Type_DARK");
                break;
            case 5:
                typen = Localization.GetString("Destiny_Type_OPTICAL");
                break;
            default:
                typen = "ERROR";
                break;
        }
        return typen;
    }
    #endregion

    #region 设置价格
    private string checkBuy(short id)
    {
        DestinyData = _DestinyData.GetData(id) as DestinyStoneData;
        return DestinyData.buy.ToString();
    }

    /// <summary>
    /// The sell price is buy times sell/10000, so sell is a ratio in ten-thousandths. With buy 100
    /// and sell 5000, the result is 100 * 0.5 = 50.
    /// </summary>
    private string checkSell(short id)
    {
        DestinyData = _DestinyData.GetData(id) as DestinyStoneData;
        return (DestinyData.buy * ((float)DestinyData.sell / 10000)).ToString();
    }

    #endregion



    #region 点击子类的显示事件

    /// <summary>
    /// The clicked object's name is the stone id set by Create. That id becomes the selection, and
    /// then either the buy panel or the change panel is refreshed, depending on the mode.
    /// </summary>
    public void ItemInfo(GameObject itemID)
    {
        _itemNumber = Module<ItemBag>.Instance.GetItemCountByID((short)_curitemId);
        if (E_shopstate == shopState.BuyStore)
        {
            
            _curitemId = short.Parse(itemID.name);
            reInfo(short.Parse(itemID.name));
        }
        else if (E_shopstate == shopState.ChangeStore)
        {
            _curitemId = short.Parse(itemID.name);
            ChangeStone(short.Parse(itemID.name));
        }
    }
    private void reInfo(short itemID)
    {
        // Fills the four description labels for itemID; the row's Attributes value selects the
        // element name.
        DestinyData = _DestinyData.GetData(itemID) as DestinyStoneData;
        Type.text = checkState(DestinyData.Attributes);
        Att.text = checkValue(0, itemID);
        buyValue.text = checkBuy(itemID);
        SellValue.text = checkSell(itemID);
    }

    #endregion

    #region 刷新
    /// <summary>
    /// Reads the fragment attribute for both the label and stoneNumber; OnBuyItem re-reads it
    /// anyway before comparing with the price.
    /// </summary>
    void reNumber()
    {
        Player player = Module<CharacterManager>.Instance.MasterPlayer();
        number.text = player.GetAttribute(CONSTANT.LIFEATT_DESTINY_STONE_COUNT).ToString();
        stoneNumber = (int)player.GetAttribute(CONSTANT.LIFEATT_DESTINY_STONE_COUNT);
    }

    #endregion

    #region 购买
    public void OnBuyItem()
    {
        Player player = Module<CharacterManager>.Instance.MasterPlayer();
        stoneNumber = (int)player.GetAttribute(CONSTANT.LIFEATT_DESTINY_STONE_COUNT);
        DestinyStoneData D_data = _DestinyData.GetData((short)_curitemId) as DestinyStoneData;

        Debug.LogError("+++++++++++++++++++++++++++++++++++++");
        Debug.LogError("stoneNumber===>" +stoneNumber);
        Debug.LogError(" D_data.buy===>" + D_data.buy);
        Debug.LogError(" _curitemId===>" + _curitemId);
        Debug.LogError("+++++++++++++++++++++++++++++++++++++");


        // This if has no braces. The later else pairs with this stone check, because the inner
        // _notifyCostCrystal if already has its own else. A purchase needs fragments at least
        // equal to the buy price.
        if (stoneNumber >= D_data.buy)
            if (_notifyCostCrystal)
            {
                // While prompting is on, the price is shown in a yes/no box with a check box, and
                // EnsureReset sends the request. Otherwise SendMix goes out directly.
                UIMsgCenter.MsgBox(string.Format(Localization.GetString("Destiny_Shop_CheckBuy"), D_data.buy), UIMsgBox.ButtonType.YESNO_CHECK, EnsureReset, null);
            }
            else
            {
                Module<DestinyManager>.Instance.SendMix((uint)_curitemId);
            }
        else
        {
            UIMsgCenter.Notify(Localization.GetString("Destiny_Shop_NOT"));
        }
    }

    /// <summary>
    /// Once the user ticks the box, this stays false for the life of the component, so later
    /// purchases skip the confirmation.
    /// </summary>
    private bool _notifyCostCrystal = true;

    private void EnsureReset(UIMsgBox.Result result)
    {
        // Only YES sends. The id sent is whatever _curitemId holds when the box is answered, not
        // when it was opened.
        if (result.ResultID == UIMsgBox.ResultType.YES)
        {
            if (result.Checked)
            {
                _notifyCostCrystal = false;
            }
            Module<DestinyManager>.Instance.SendMix((uint)_curitemId);
        }
    }

    #endregion

    #region 清空信息
    void ClearGr()
    {

        // Destroys every child of the grid.
        foreach(Transform trans in Gr.transform)
        {
            UnityEngine.GameObject.DestroyObject(trans.gameObject);
        }
    }
    #endregion

    #region 命运碎片互换转换
    public void OpenStoneChange()
    {
        // Toggles between the two modes, swapping the visible panel and refreshing it for the
        // current selection.
        if (E_shopstate == shopState.BuyStore)
        {
            E_shopstate = shopState.ChangeStore;
            itemDescription.SetActive(false);
            stoneChangeDescription.SetActive(true);

            ChangeStone((short)_curitemId);
        }
        else if(E_shopstate == shopState.ChangeStore)
        {
            E_shopstate = shopState.BuyStore;
            itemDescription.SetActive(true);
            stoneChangeDescription.SetActive(false);

            reInfo((short)_curitemId);
        }
    }

    void ChangeStone(short itemID)
    {
        // Resets the conversion amount to 1 when the bag holds the stone and to 0 when it does
        // not; SendChangeStoneMessage refuses an amount of 0.
        _itemNumber = Module<ItemBag>.Instance.GetItemCountByID((short)_curitemId);
        DestinyData = _DestinyData.GetData(itemID) as DestinyStoneData;
        ItemData itemd = _ItemData.GetData(itemID) as ItemData;
        if (_itemNumber> 0) //背包中有需要转换的命运碎片
        {
            sellValues = 1;
            SellNumber.text = sellValues.ToString();
            StoneNumber.text = Localization.GetString("Destiny_Shop_Number") + sellValues.ToString();
        }
        else
        {
            sellValues = 0;
            SellNumber.text = sellValues.ToString();
            StoneNumber.text = Localization.GetString("Destiny_Shop_Number") + 1.ToString();
        }

        // Labels show the per-stone value from checkSell, the icon from the item row and the bag
        // total for itemID.
        dustNumber.text = Localization.GetString("Destiny_Shop_Number") + checkSell(itemID);
        StoneIconName.GetComponent<UISprite>().spriteName = ITEM_NUMBER + itemd.iconID;
        StoneAllCountIcon.GetComponent<UISprite>().spriteName = ITEM_NUMBER + itemd.iconID;
        StoneAllCountLabel.text = Localization.GetString("Destiny_Shop_AllCount") + Module<ItemBag>.Instance.GetItemCountByID(itemID).ToString();

    }

    public UISprite StoneIconName;   //左下角icon图片
    public UILabel StoneNumber;  //需要转换的数量
    public UILabel dustNumber;  //获得多少积分
    public UILabel SellNumber;   //当前需要转换的碎片
    public UISprite StoneAllCountIcon;  //总数icon
    public UILabel StoneAllCountLabel; //总数

    /// <summary>
    /// Static conversion amount, kept between 1 and the bag count by stoneValue's buttons; 0 means
    /// nothing can be converted.
    /// </summary>
    static int sellValues;
    public void stoneValue(GameObject state)
    {
        // The button object's name picks the action. Min sets 1 and Max sets the bag count.
        // minimize and Plus step by one but stay within 1 and the bag count: with 4 in the bag and
        // an amount of 4, Plus leaves it at 4. Any other name changes nothing but still refreshes
        // the totals. With an empty bag, only a notice is shown.
        _itemNumber = Module<ItemBag>.Instance.GetItemCountByID((short)_curitemId); //分解碎片数量

        if (_itemNumber > 0)
        {
            switch (state.name)
            {
                case "Min":
                    sellValues = 1;
                    SellNumber.text = sellValues.ToString();
                    break;
                case "Max":
                    sellValues = _itemNumber;
                    SellNumber.text = sellValues.ToString();
                    break;
                case "minimize":
                    if (sellValues > 1)
                    {
                        sellValues--;
                        SellNumber.text = sellValues.ToString();
                    }
                    break;
                case "Plus":
                    if (sellValues < _itemNumber)
                    {
                        sellValues++;
                        SellNumber.text = sellValues.ToString();
                    }
                    break;
            }
            if (sellValues > 0)
            {
                StoneNumber.text = Localization.GetString("Destiny_Shop_Number") + sellValues.ToString();
                // checkSell may return a fraction such as "12.5", so it is parsed as a float. The total is the
                // per-stone value times the amount. For example, 50 * 3 = 150.
                dustNumber.text = Localization.GetString("Destiny_Shop_Number") + (float.Parse((checkSell((short)_curitemId))) * sellValues);
            }

        }
        else
        {
            UIMsgCenter.Notify(Localization.GetString("Destiny_Shop_AllNnmber"));
        }


    }

    /// <summary>
    /// Separate prompt switch for conversion, independent of the purchase prompt.
    /// </summary>
    private bool _notifyCostCrystal2 = true;
    /// <summary>
    /// 发送重铸信息
    /// </summary>
    public void SendChangeStoneMessage()
    {
        // An amount of 0 shows an error instead of sending. Otherwise SendSellStone carries the
        // stone id and amount, either after confirmation or directly, and StoneChange handles the
        // reply.
        if (sellValues > 0)
        {
            if (_notifyCostCrystal2)
            {
                UIMsgCenter.MsgBox(string.Format(Localization.GetString("Destiny_Shop_ChangeQuestion"), sellValues), UIMsgBox.ButtonType.YESNO_CHECK, EnsureReset2, null);
            }
            else
            {
                Module<DestinyManager>.Instance.SendSellStone((uint)_curitemId, (uint)sellValues);
            }
        }
        else
        {
            UIMsgCenter.Notify(Localization.GetString("Destiny_Shop_Error2"));
        }
    }

    private void EnsureReset2(UIMsgBox.Result result)
    {
        // sellValues and _curitemId are read when the box is answered; a ticked box turns off
        // later conversion prompts.
        if (result.ResultID == UIMsgBox.ResultType.YES)
        {
            if (result.Checked)
            {
                _notifyCostCrystal2 = false;
            }
            Module<DestinyManager>.Instance.SendSellStone((uint)_curitemId, (uint)sellValues);
        }
    }
    #endregion
}
