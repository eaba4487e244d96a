/*
 * Runs a popup for one socket of a destiny stone chart. Info receives a MosaicInfo holding three
 * candidate stone ids, the socket position, owner id and chart type, plus the DestinyInfo that
 * records what is socketed; it shows the bag counts of the candidates. Clicking a candidate asks
 * DestinyManager to inlay it into the socket, and Remove asks it to take out the socketed stone;
 * both hide the popup. When the socket is already occupied, the prompt shows a percentage derived
 * from that stone's sell rate. Each of the three prompts can be silenced by its check box.
 */
using Assets.Core.DataManager;
using Assets.GameLogic.Data;
using Assets.GameLogic.GameModules.CharacterModule;
using CProto;
using CProto.Enum;
using UnityEngine;

/// <summary>
/// 宝石镶嵌UI 命运
/// </summary>
public class DestinyUIMosaic : MonoBehaviour
{
    private const string ITEM_NUMBER = "item";
    public UILabel lable_0;  //技能一宝石数量
    public UILabel lable_1;  //技能二宝石数量
    public UILabel lable_2;  //技能三宝石数量
    public UISprite uisprite_0;  //技能一宝石
    public UISprite uisprite_1;  //技能二宝石
    public UISprite uisprite_2;  //技能三宝石

    // 技能镶嵌图片
    public UISprite[] StoneIconPosition;



    #region 数据
    Assets.GameLogic.GameModules.DestinyModule.DestinyInfo _destinyinfo;

    #endregion


    /// <summary>
    /// Set by Info. Every request uses its owner id, its type minus 1 as the chart index and its
    /// stone position, so Info must run before any click.
    /// </summary>
    MosaicInfo _Info;

    bool b_icon;

    uint uiposition;

    /// <summary>
    /// Prompt switches for removal, replacing an occupied socket, and the first inlay prompt. Each
    /// becomes false for this component once its box is ticked.
    /// </summary>
    private bool _notifyCostCrystal = true;
    private bool _notifyCostCrystal2 = true;
    private bool _notifyCostCrystal3 = true;
    /// <summary>
    /// 镶嵌当前石头的id
    /// </summary>
    uint _curClickId;

    DataManager<DestinyStoneData> _DestinyData = new DataManager<DestinyStoneData>();
    void Start()
    {
        // Loads the stone table used to price the stone already in the socket.
        _DestinyData.Load("Data/DestinyStone_Description");
    }

    #region 镶嵌
    /// <summary>
    /// 镶嵌
    /// </summary>
    /// <param name="uiPosition"></param>
    public void clickStone(GameObject uiPosition)
    {
        // Objects named 0, 1 or 2 are ignored; other names are stone ids that Info wrote onto the
        // sprite's parent. A slot counts only when its first child is active and its sprite is
        // enabled.
        if (uiPosition.name != "0" && uiPosition.name != "1" && uiPosition.name != "2")
        {
            if (uiPosition.transform.GetChild(0).gameObject.activeSelf && uiPosition.transform.GetChild(0).GetComponent<UISprite>().enabled)
            {
                if (_notifyCostCrystal3)
                {
                    // While the first prompt is on and the socket icon at the current position is
                    // disabled, the clicked id and sprite state are saved in uiposition and b_icon
                    // for EnsureReset3; otherwise stontclick runs at once.
                    if (StoneIconPosition[_Info._curStonePosition].enabled == false)
                    {
                        uiposition = uint.Parse(uiPosition.name);
                        b_icon = uiPosition.transform.GetChild(0).GetComponent<UISprite>().enabled;
                        UIMsgCenter.MsgBox(Localization.GetString("Destiny_Inster_check"), UIMsgBox.ButtonType.YESNO_CHECK, EnsureReset3, null);
                    }
                    else if (StoneIconPosition[_Info._curStonePosition].enabled == true)
                    {
                        stontclick(uint.Parse(uiPosition.name), uiPosition.transform.GetChild(0).GetComponent<UISprite>().enabled);
                    }

                }
                else
                {
                    stontclick(uint.Parse(uiPosition.name), uiPosition.transform.GetChild(0).GetComponent<UISprite>().enabled);
                }
            }
        }
        // The popup hides on every click, including ignored ones, so any confirmation box is
        // answered after the popup is gone.
        this.gameObject.SetActive(false);
    }

    void stontclick(uint uiPosition, bool enb)
    {
        _curClickId = uiPosition;
        // Reads the object already in the socket at chart index _curType minus 1 and slot
        // _curStonePosition.
        uint deON = _destinyinfo.DestinyStoneInfo[(uint)_Info._curMonsterId].m_destinyStoneAstrolabe[_Info._curType - 1].m_items[_Info._curStonePosition].m_dwObjID;

        // A non-zero id means replacement, so that stone's sell rate is shown as a percentage:
        // sell 2500 gives 2500/10000*100 = 25. An empty socket (0) sends the inlay directly.
        if (deON != 0)
        {
            DestinyStoneData D_data = _DestinyData.GetData((short)deON) as DestinyStoneData;
            float _sell = ((float)D_data.sell / 10000) * 100;
            if (_notifyCostCrystal2)
            {
                UIMsgCenter.MsgBox(string.Format(Localization.GetString("Destiny_Inster"), _sell), UIMsgBox.ButtonType.YESNO_CHECK, EnsureReset2, null);
            }
            else
            {
                Assets.Core.Module<Assets.GameLogic.GameModules.DestinyModule.DestinyManager>.Instance.SendInster((uint)_Info._curMonsterId, uiPosition, (byte)(_Info._curType - 1), _Info._curStonePosition);
            }
        }
        else if (deON == 0)
        {
            Assets.Core.Module<Assets.GameLogic.GameModules.DestinyModule.DestinyManager>.Instance.SendInster((uint)_Info._curMonsterId, uiPosition, (byte)(_Info._curType - 1), _Info._curStonePosition);
        }
    }

    /// <summary>
    /// 重置
    /// </summary>
    /// <param name="result"></param>
    void EnsureReset3(UIMsgBox.Result result)
    {
        // YES continues into stontclick with the saved id, which may open the replacement prompt
        // next.
        if (result.ResultID == UIMsgBox.ResultType.YES)
        {
            if (result.Checked)
            {
                _notifyCostCrystal3 = false;
            }
            stontclick(uiposition, b_icon);
        }
    }
    /// <summary>
    /// 变更提示
    /// </summary>
    /// <param name="result"></param>
    void EnsureReset2(UIMsgBox.Result result)
    {
        // Sends the inlay using _curClickId, which stontclick saved before opening this box.
        if (result.ResultID == UIMsgBox.ResultType.YES)
        {
            if (result.Checked)
            {
                _notifyCostCrystal2 = false;
            }
            Assets.Core.Module<Assets.GameLogic.GameModules.DestinyModule.DestinyManager>.Instance.SendInster((uint)_Info._curMonsterId, _curClickId, (byte)(_Info._curType - 1), _Info._curStonePosition);
        }
    }
    #endregion

    #region 摘除
    public void Remove()
    {

        // Only an occupied socket can be emptied. While prompting is on, the sell-rate percentage
        // is shown first and EnsureReset sends SendRemove.
        uint deON = _destinyinfo.DestinyStoneInfo[(uint)_Info._curMonsterId].m_destinyStoneAstrolabe[_Info._curType - 1].m_items[_Info._curStonePosition].m_dwObjID;

        if (deON != 0)
        {
            DestinyStoneData D_data = _DestinyData.GetData((short)deON) as DestinyStoneData;
            float _sell = ((float)D_data.sell / 10000) * 100;
            if (_notifyCostCrystal)
            {
                UIMsgCenter.MsgBox(string.Format(Localization.GetString("Destiny_Dlete"),_sell), UIMsgBox.ButtonType.YESNO_CHECK, EnsureReset, null);
            }
            else
            {
                Assets.Core.Module<Assets.GameLogic.GameModules.DestinyModule.DestinyManager>.Instance.SendRemove((uint)_Info._curMonsterId, (byte)(_Info._curType - 1), _Info._curStonePosition);
            }
        }
        else
        {
            UIMsgCenter.Notify(Localization.GetString("Destiny_NOTDlete"));
        }
        // Hides on every path, including the not-removable notice.
        this.gameObject.SetActive(false);
    }
    void EnsureReset(UIMsgBox.Result result)
    {
        if (result.ResultID == UIMsgBox.ResultType.YES)
        {
            if (result.Checked)
            {
                _notifyCostCrystal = false;
            }
            Assets.Core.Module<Assets.GameLogic.GameModules.DestinyModule.DestinyManager>.Instance.SendRemove((uint)_Info._curMonsterId, (byte)(_Info._curType - 1), _Info._curStonePosition);
        }
    }

    #endregion

    public void Info(MosaicInfo info, Assets.GameLogic.GameModules.DestinyModule.DestinyInfo destinyinfo)
    {
        _Info = info;
        _destinyinfo = destinyinfo;
        // Each candidate row appears only when the bag holds that id. The sprite's parent is
        // renamed to the id so clickStone can parse it back. Empty rows hide the sprite and clear
        // the count.
        if (Assets.Core.Module<Assets.GameLogic.GameModules.ItemBagModule.ItemBag>.Instance.GetItemCountByID(_Info._curId_0) != 0)
        {
            uisprite_0.gameObject.SetActive(true);
            uisprite_0.spriteName = ITEM_NUMBER + Assets.Core.Module<Assets.GameLogic.GameModules.ItemBagModule.ItemBag>.Instance.GetItemByID(_Info._curId_0).Data.iconID.ToString();
            lable_0.text = Assets.Core.Module<Assets.GameLogic.GameModules.ItemBagModule.ItemBag>.Instance.GetItemCountByID(_Info._curId_0).ToString();
            uisprite_0.transform.parent.name = _Info._curId_0.ToString();
        }
        else
        {
            lable_0.text = string.Empty;
            uisprite_0.gameObject.SetActive(false);
        }


        if (Assets.Core.Module<Assets.GameLogic.GameModules.ItemBagModule.ItemBag>.Instance.GetItemCountByID(_Info._curId_1) != 0)
        {
            uisprite_1.gameObject.SetActive(true);
            uisprite_1.spriteName = ITEM_NUMBER + Assets.Core.Module<Assets.GameLogic.GameModules.ItemBagModule.ItemBag>.Instance.GetItemByID(_Info._curId_1).Data.iconID.ToString();
            lable_1.text = Assets.Core.Module<Assets.GameLogic.GameModules.ItemBagModule.ItemBag>.Instance.GetItemCountByID(_Info._curId_1).ToString();
            uisprite_1.transform.parent.name = _Info._curId_1.ToString();
        }
        else
        {
            lable_1.text = string.Empty;
            uisprite_1.gameObject.SetActive(false);
        }


        if (Assets.Core.Module<Assets.GameLogic.GameModules.ItemBagModule.ItemBag>.Instance.GetItemCountByID(_Info._curId_2) != 0)
        {
            uisprite_2.gameObject.SetActive(true);
            uisprite_2.spriteName = ITEM_NUMBER + Assets.Core.Module<Assets.GameLogic.GameModules.ItemBagModule.ItemBag>.Instance.GetItemByID(_Info._curId_2).Data.iconID.ToString();
            lable_2.text = Assets.Core.Module<Assets.GameLogic.GameModules.ItemBagModule.ItemBag>.Instance.GetItemCountByID(_Info._curId_2).ToString();
            uisprite_2.transform.parent.name = _Info._curId_2.ToString();
        }
        else
        {
            lable_2.text = string.Empty;
            uisprite_2.gameObject.SetActive(false);
        }
    }
}


/// <summary>
/// Plain holder for the selection passed to DestinyUIMosaic.Info. _curType is 1-based, since the
/// receiver subtracts 1 to index the chart.
/// </summary>
public class MosaicInfo
{
    public int _curId_0;
    public int _curId_1;
    public int _curId_2;
    public int _curStonePosition;
    public int _curMonsterId;
    public int _curType;
    public MosaicInfo(int id0, int id1, int id2, int postiion, int monsterId, int type)
    {
        _curId_0 = id0;
        _curId_1 = id1;
        _curId_2 = id2;
        _curStonePosition = postiion;
        _curMonsterId = monsterId;
        _curType = type;
    }
}
