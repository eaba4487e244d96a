/*
 * Builds the recharge shop grid and starts purchases from it. RechargeShopList grows or shrinks
 * its children to match a product list, laying them out in two columns, then hands each non-null
 * product to a RechargeShopItem. An item shows the name, price, gain, discount and sprite, and
 * keeps the product id. When an item is bought, it checks the account state, moves the list's time
 * label, sends an anti-cheat notice to the server, and then asks the user to confirm or to
 * register; a confirmation starts the Google Play purchase for the stored id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;
using Assets.Core;
using Assets.Core.Helper;
using Assets.GameLogic.GameModules.VIPModule;
using CProto;
using Assets.GameLogic.GameModules.GameOnlineModule;
using Assets.Core.SDK;

public class RechargeShopItem : MonoBehaviour
{
    public UILabel Name;
    public UILabel Cost;
    public UILabel Gain;
    public UILabel Discount;
    public UISprite itemSprite;
    public string ProductID;
    private bool _logOut = false;

    public static bool bNeedRegist = false;

    public RechargeShopProduct Product { get; set; }

    void Start()
    {
        Name.transform.localScale = new Vector3(22f, 22f, 1f);
    }

    public void Reset(RechargeShopProduct product)
    {
        _logOut = false;
        Product = product;
        Name.text = product.BaseData.Name;
        // Price is in hundredths, so 499 becomes 4.99, rounded to two places, before it goes into
        // the localized format.
        Cost.text = String.Format(Localization.GetString("recharge_meidao"), DRAVEVANHelper.Round((product.BaseData.Price / 100f), 2));
        Gain.text = product.BaseData.Gain.ToString();
        // The exact string "0" hides the discount label; any other string is shown as is.
        if (product.BaseData.Discount.Equals("0"))
        {
            Discount.active = false;
        }
        else
        {
            Discount.active = true;
            Discount.text = product.BaseData.Discount;
        }
        itemSprite.spriteName = product.BaseData.SpriteName;
        ProductID = product.ProductID;
    }

    void BuyProduct()
    {
        bool bLogIn = Module<VIPManager>.Instance.CheckAccountState();
        // The parent must carry a RechargeShopList component.
        transform.parent.GetComponent<RechargeShopList>().OpenBug();
        // The anti-cheat notice goes out on every tap, before any confirmation, whether or not the
        // account check passed.
        SendCheckIOS();
        if (bLogIn)
        {
            UIMsgCenter.MsgBox(String.Format(Localization.GetString("recharge_confirm_E"), Product.BaseData.Gain, DRAVEVANHelper.Round((Product.BaseData.Price / 100f), 2)),
                    UIMsgBox.ButtonType.YESNO, EnsureBuy);
        }
        else
            UIMsgCenter.MsgBox(Localization.GetString("login_reg_noreg"), UIMsgBox.ButtonType.OK, gameObject);
    }

    public void SendCheckIOS()
    {
        CMD_AGAINST_IAP_CHEATCS msg = new CMD_AGAINST_IAP_CHEATCS();
        msg.m_cBuf = 0;
        msg.Cmd = (UInt16)CmdID.NTF_AGAINST_IAP_CHEAT;
        GameOnlineManager.MainConnection.SendMsg(msg);
    }

    public void OnMsgBoxResult(UIMsgBox.Result result)
    {
    }

    private void EnsureBuy(UIMsgBox.Result result)
    {
        if (result.ResultID == UIMsgBox.ResultType.YES)
        {
            // ProductID comes from Reset; an empty id or a missing IAP instance only logs an
            // error.
            if (!String.IsNullOrEmpty(ProductID) && IAP.Instance != null)
            {
                IAP.DRAVEVAN_GooglePlay_BuyProduct(ProductID);
            }
            else
                Debug.LogError("Apple ID is Null");
        }
    }
}

public class RechargeShopList : MonoBehaviour
{
    public GameObject RechargeShopItem;
    public Transform TimeLabel;

    public void InitialList(List<RechargeShopProduct> products)
    {
        // The children are sized to the full count, but null products are skipped without
        // advancing index, so the trailing children keep whatever they showed before.
        ResetProductCount(products.Count);
        int index = 0;
        foreach (RechargeShopProduct p in products)
        {
            if (p != null)
            {
                RechargeShopItem item = (transform.GetChild(index)).GetComponent<RechargeShopItem>();
                item.Reset(p);
                index++;
            }
        }
    }

    private void ResetProductCount(int count)
    {
        while (transform.childCount < count)
        {
            GameObject obj = NGUITools.AddChild(gameObject, this.RechargeShopItem);
            // childCount already includes the new child: an odd count goes in the left column at
            // row count/2, and an even count goes in the right column at row count/2-1. Child 1
            // lands at (-279,177), child 2 at (125,177), and child 3 at (-279,-18).
            if (transform.childCount % 2 != 0)
            {
                obj.transform.localPosition = new Vector3(-279, 177 - 195 * (transform.childCount / 2), 0);
            }
            else
            {
                obj.transform.localPosition = new Vector3(125, 177 - 195 * (transform.childCount / 2 - 1), 0);
            }
        }
        while (transform.childCount > count)
        {
            GameObject obj = transform.GetChild(transform.childCount - 1).gameObject;
            // DestroyImmediate lowers childCount at once; Destroy waits for the end of the frame,
            // so this loop would never end.
            DestroyImmediate(obj);
        }
    }

    public void timeLabelPosition()
    {
        TimeLabel.transform.localPosition = new Vector3(-533, 331, 0);
    }

    public void OpenBug()
    {
        timeLabelPosition();
    }
}
