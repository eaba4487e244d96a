/*
 * Keeps the MOL payment selection in static fields of MolData and drives the panels that read and
 * change it. MolData.AddMolEvent clears molInfoList and subscribes MolInfoMessage to VIPManager's
 * Event_MolInfo, so each received MOLItem array becomes one nation row; SubMolEvent unsubscribes.
 * MolMessage reads that list to fill the nation and item labels, and writes the chosen nation,
 * item and payment kind back into MolData. MolPayMessage.SendProduct reads those same fields to
 * build the order it sends through VIPManager. MolRoot shows or hides the surrounding panels, and
 * BtnShow gates both MolMessage and MolRoot, with only the value 1 showing them.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using Assets.Core;
using Assets.GameLogic.GameModules.VIPModule;
using CProto;
using Assets.Core.SDK;


public class MolData
{


    /// <summary>
    /// Each entry is one nation's item array, in arrival order; the code indexes it as
    /// molInfoList[Nation_Number][Item_Number], so both numbers must stay inside it.
    /// </summary>
    public static List<MOLItem[]> molInfoList = new List<MOLItem[]>();  //  玩家信息
    public static bool MolPoint = false;                                // 当前点卡支付
    public static bool Molwe = false;                                   // 当前钱包支付
    public static int Nation_Number = 0;                                // 国家编号
    public static int Item_Number = 0;                                  // 商品编号
    public static string Nation_Name = Localization.GetString("recharge_mol_A");        // 国家钱币
    public static int typeID = 0;                                       // 钱包类型ToggleButton  编号
    /// <summary>
    /// MolMessage and MolRoot treat every value other than 1, including this default of 10, as
    /// hidden.
    /// </summary>
    public static int BtnShow = 10;                                      // 控制mol开关

    public void AddMolEvent()
    {
        // The list is cleared before subscribing, so it holds only arrays delivered after this
        // call; pair each call with SubMolEvent, since a second subscription would add every array
        // twice.
        MolData.molInfoList.Clear();
        Module<VIPManager>.Instance.Event_MolInfo += MolInfoMessage;
    }

    public void MolInfoMessage(MOLItem[] item)
    {
        // The array is stored as is, so its position in the list becomes its nation number.
        MolData.molInfoList.Add(item);
    }

    public void SubMolEvent()
    {
        Module<VIPManager>.Instance.Event_MolInfo -= MolInfoMessage;
    }

}
public class MolMessage : MonoBehaviour
{

    public GameObject NationName_List;
    public GameObject Item_List;
    public UILabel check;
    public List<UISprite> CheckBack = new List<UISprite>();
    public GameObject ItemList;
    public GameObject back;
    public GameObject GoogList;

    /// <summary>
    /// The panel starts inactive, and Start runs only the first time it is activated.
    /// </summary>
    void Awake()
    {
        gameObject.SetActive(false);
    }
    void Start()
    {
        // InitData resets the shared selection before Init fills labels from it; Init reads
        // molInfoList[0], so at least one nation must have arrived by then.
        InitChange();
        InitData();
        Init();
    }
    #region Call Function
    void InitChange()
    {
        // The return leaves only InitChange; Start still goes on to call InitData and Init.
        if (MolData.BtnShow != 1)
        {
            gameObject.transform.parent.gameObject.SetActive(false);
            return;
        }
        if (MolData.BtnShow == 1){
           GoogList.SetActive(false);
        }
    }
    void InitData()
    {
        MolData.Nation_Number = 0;
        MolData.Item_Number = 0;
        MolData.Nation_Name = Localization.GetString("recharge_mol_A");
        MolData.MolPoint = false;
        MolData.Molwe = false;
        MolData.typeID = 0;
    }
    void Init()
    {
        // Funcitong_ItemType(0) and Check(0) index molInfoList[0] without a count check, and
        // Function_CheckBack_1(0) needs at least one CheckBack sprite.
        Funcitong_nation();
        Funcitong_ItemType(0);
        Check(0);
        Function_CheckBack_1(0);
        ItemList.SetActive(false);
        back.SetActive(false);
    }

    #endregion

    #region Close
    void OnDisable()
    {
        // The current item's highlight is removed with the old Item_Number before it resets to 0,
        // then entry 0 is highlighted, so the highlight follows the reset selection; MolPoint,
        // Molwe and typeID are not reset here.
        Function_CheckBack_2(MolData.Item_Number);
        MolData.Nation_Number = 0;
        MolData.Item_Number = 0;
        MolData.Nation_Name = Localization.GetString("recharge_mol_A");
        Function_CheckBack_1(0);
        // The guard keeps an empty list from being indexed; with data, the item labels go back to
        // nation 0.
        if (MolData.molInfoList.Count != 0)
            Funcitong_ItemType(0);
    }
    #endregion
    #region Click
    /// <summary>
    /// 玩家点击国家按钮 并给定国家编号
    /// </summary>
    public void Click_Nation(GameObject go)
    {
        // The button's name must be an integer string, since it becomes the nation index;
        // Convert.ToInt32 throws FormatException otherwise.
        MolData.Nation_Number = Convert.ToInt32(go.name);
        MolData.Nation_Name = go.transform.GetChild(1).GetComponent<UILabel>().text;
        // Nation_Name is set first so the refilled price labels show the new currency.
        Funcitong_ItemType(Convert.ToInt32(go.name));
    }
    /// <summary>
    /// 玩家点击商品按钮  并给定商品编号
    /// </summary>
    public void Click_ItemType(GameObject go)
    {
        // The old item is un-highlighted with the previous number before the new number is
        // highlighted and stored.
        Function_CheckBack_2(MolData.Item_Number);
        Function_CheckBack_1(Convert.ToInt32(go.name));
        MolData.Item_Number = Convert.ToInt32(go.name);

    }
    #endregion
    #region 供点击调用函数
    /// <summary>
    /// 供点击国家按钮 填写商品列表函数;
    /// 参数以供查询MolData,molInfoList[Nation_Number]数组;
    /// </summary>
    public void Funcitong_ItemType(int i)
    {
        // index pairs the n-th child of Item_List with molInfoList[i][n], so each nation's array
        // needs at least as many items as Item_List has children.
        int index = 0;
        foreach (Transform item in Item_List.transform)
        {

            item.transform.GetChild(0).GetChild(0).GetChild(0).GetComponent<UILabel>().text = "    " + string.Format(Localization.GetString("recharge_mol_item"), MolData.molInfoList[i][index].m_dwGold, MolData.molInfoList[i][index].m_dwGift);
            // The N format adds group separators and two decimals, and Substring drops the last
            // three characters; with a comma group and period decimal, 1234 gives
            // "[FFFF00]1,234.00" and then "[FFFF00]1,234".
            string str = "[FFFF00]" + string.Format("{0:N}", MolData.molInfoList[i][index].m_dwPrice);
            string s = str.Substring(0, str.Length - 3);
            item.transform.GetChild(0).GetChild(0).GetChild(1).GetComponent<UILabel>().text = s +MolData.Nation_Name;
            index++;
        }
        Check(i);
    }
    /// <summary>
    ///  供点击商品按钮 填写国家钱包函数
    /// </summary>
    public void Funcitong_nation()
    {
        // i advances only when a label is filled; an empty currency name leaves i unchanged, so
        // later labels test the same entry again and stay as they were.
        int i = 0;
        if (MolData.molInfoList.Count != 0)
        {
            foreach (Transform item in NationName_List.transform)
            {
                // Each nation's array must have at least two items, because the name is read from
                // index 1.
                if (MolData.molInfoList[i][1].m_szCurrencyName.Length != 0)
                {
                    // The currency name arrives as raw bytes and is decoded as UTF-8.
                    item.GetChild(1).GetComponent<UILabel>().text = Encoding.UTF8.GetString(MolData.molInfoList[i][1].m_szCurrencyName);
                    i++;
                }
             

            }
        }
    }
    /// <summary>
    /// 选中效果
    /// </summary>
    private void Function_CheckBack_1(int i)
    {
        // CheckBack is indexed by item number, so every item button's name must be a valid index
        // into it.
        CheckBack[i].spriteName = "barrack_cellHL";
    }
    /// <summary>
    /// 未选中效果
    /// </summary>
    private void Function_CheckBack_2(int i)
    {
        CheckBack[i].spriteName = "input_bg";
    }
    /// <summary>
    /// 提示框
    /// </summary>
    private void Check(int i)
    {
        // The prompt uses item 0 of nation i and prints the raw price, unlike the grouped and
        // trimmed price in the list labels.
        check.text = "[FFFF00]" + MolData.molInfoList[i][0].m_dwPrice.ToString() + "[DBDB70]" + MolData.Nation_Name + string.Format(Localization.GetString("recharge_mol_item"), MolData.molInfoList[i][0].m_dwGold, MolData.molInfoList[i][0].m_dwGift);
    }

    #endregion
    #region Button
    /// <summary>
    /// Button 点卡支付
    /// </summary>
    public void MolPoint()
    {
        // The two flags are set as a pair; SendProduct acts on a payment kind only when exactly
        // one of them is true.
        MolData.MolPoint = true;
        MolData.Molwe = false;
        Debug.LogError("当前点击的是点卡支付");
    }
    /// <summary>
    /// Button 钱包支付
    /// </summary>
    public void MolW()
    {
        MolData.MolPoint = false;
        MolData.Molwe = true;
        Debug.LogError("当前点击的是钱包支付");
        // Decodes the selected item's product id bytes as UTF-8, using the current nation and item
        // numbers.
        Debug.LogError("当前商品的ID是===》" + Encoding.UTF8.GetString(MolData.molInfoList[MolData.Nation_Number][MolData.Item_Number].m_szProductId));
    }


}
#endregion 

public class MolPayMessage : MonoBehaviour
{
    #region 发送点卡请求
    /// <summary>
    /// 发送点卡请求
    /// </summary>
    void SendProduct()
    {
        Debug.Log("->SendProuct");
        string productId = null;
        string payType = null;
        string currencyCode = null;
        if (MolData.MolPoint == true && MolData.Molwe == false)
        {
            // For point-card payment, all three order fields carry the literal "Pin".
            payType = "Pin";
            productId = "Pin";
            currencyCode = "Pin";
        }
        if (MolData.MolPoint == false && MolData.Molwe == true)
        {
            payType = "Wallet";
            // The currency code is the first three characters of the decoded id (for example,
            // "ABC123" gives "ABC"); an id shorter than three characters makes Substring throw
            // ArgumentOutOfRangeException.
            productId = Encoding.UTF8.GetString(MolData.molInfoList[MolData.Nation_Number][MolData.Item_Number].m_szProductId);
            if (!string.IsNullOrEmpty(productId))
                currencyCode = productId.Substring(0, 3);
            else
            {
                Debug.Log("Mol->ProuctId is empty");
                return;
            }
        }
        // If neither flag or both are set, none of the branches run, and the order is still sent
        // with all three values null.
        Debug.Log("send Mol order->:productId=" + productId + " currencyCode=" + currencyCode + "payType="+payType);
        Module<VIPManager>.Instance.SendMolOrder(productId, currencyCode, payType, CONSTANT.LIFEATT_ROLE_BITMAP);
    }
    #endregion
}

#region 隐藏或者显示Mol界面
public class MolRoot : MonoBehaviour
{

    public GameObject mol_root;
    public GameObject BtnList;
    public GameObject MolOpenBtn;
    public GameObject MolChoise;
    public GameObject MolChoiseBack;
    public GameObject MolItemtype;


    public UILabel openMolBtn;
    protected string MolOpentext;

    void Awake()
    {
        // When BtnShow is not 1, the open button stays active but is moved to a far-off local
        // position.
        if (MolData.BtnShow != 1)
            MolOpenBtn.transform.localPosition = new Vector3(10000, 10000, 0);
    }

    void Start()
    {
        mol_root.SetActive(false);
        MolItemtype.SetActive(false);
        if (MolData.BtnShow != 1)
            MolOpenBtn.transform.localPosition = new Vector3(10000, 10000, 0);
        else
        {
            // These settings are overridden by the MolChoiseOpen(false) call at the end of Start,
            // which hides MolChoise and shows the back and item-type panels.
            MolChoise.SetActive(true);
            MolChoiseBack.SetActive(false);
            MolItemtype.SetActive(false);
        }
        MolOpenBtn.transform.GetChild(1).GetComponent<UILabel>().text = Localization.GetString("recharge_mol_molOpen");
        MolChoiseOpen(false);
    }

    /// <summary>
    /// 是否启用方法.
    /// </summary>
    public void MolChoiseOpen(bool a)
    {
        // true shows the choice panel and hides the back and item-type panels; false does the
        // reverse, and the else-if test is just the opposite case.
        if (a)
        {
            MolChoise.SetActive(true);
            MolChoiseBack.SetActive(false);
            MolItemtype.SetActive(false);
        }
        else if (!a)
        {
            MolChoise.SetActive(false);
            MolChoiseBack.SetActive(true);
            MolItemtype.SetActive(true);

        }
    }
    /// <summary>
    /// 反向启动
    /// </summary>
    public void Change(GameObject go)
    {
        // The parent's name picks the direction: a child of "MolChoise" switches to item types, a
        // child of "ChoiseBack" returns to the choice, and any other parent does nothing.
        if (go.transform.parent.name == "MolChoise")
        {
            MolChoiseOpen(false);
        }

        else if (go.transform.parent.name == "ChoiseBack")
        {
            MolChoiseOpen(true);
        }

    }

    void molOpen(GameObject btn)
    {

        MolOpentext = btn.transform.GetChild(1).GetComponent<UILabel>().text;
        // Both tests compare the saved MolOpentext, not the label changed in the first branch, so
        // only one branch runs per click and the label toggles between the open and return texts.
        if (MolOpentext == Localization.GetString("recharge_mol_molOpen"))
        {
            BtnList.SetActive(false);
            mol_root.SetActive(true);
            btn.transform.GetChild(1).GetComponent<UILabel>().text = Localization.GetString("recharge_mol_molReturn");
            MolChoiseOpen(true);
        }
        if (MolOpentext == Localization.GetString("recharge_mol_molReturn"))
        {
            BtnList.SetActive(true);
            mol_root.SetActive(false);
            btn.transform.GetChild(1).GetComponent<UILabel>().text = Localization.GetString("recharge_mol_molOpen");
            MolChoiseOpen(false);

        }
    }
    /// <summary>
    /// 供返回按钮使用
    /// </summary>
    public void CloseMol()
    {
        // Resets through the openMolBtn field, not a clicked button, and always ends in the closed
        // state.
        BtnList.SetActive(true);
        mol_root.SetActive(false);
        openMolBtn.text = Localization.GetString("recharge_mol_molOpen");
        MolChoiseOpen(false);
    }

}
#endregion
