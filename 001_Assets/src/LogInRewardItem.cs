/*
 * Fills one row of the login-reward list from a BenefitData record. It collects the non-zero
 * reward kinds in a fixed order: coin, gold, sp, then item1 to item4. It turns on that many slots
 * from Objts and writes an icon name and an amount into each slot. The claim button's label and
 * enabled state come from the isToDay code the list passes in, together with BenefitModule's
 * LogIned flag. SendGetRequest asks BenefitModule to claim the login reward.
 */
using UnityEngine;
using Assets.Core.Helper;
using System.Collections.Generic;
using Assets.GameLogic.GameModules.BenefitModule;
using Assets.GameLogic.GameModules.CharacterModule;
using Assets.GameLogic.GameModules.PackModule;
using Assets.GameLogic.Data;

public class LogInRewardItem : MonoBehaviour
{

    public UILabel daysLabel;
    public UILabel BtnLabel;
    public UIDisableButton Button;

    /// <summary>
    /// Reward slots, filled in order, so slot i holds the i-th non-zero reward kind; the seven
    /// entries match the seven possible kinds.
    /// </summary>
    public GameObject[] Objts = new GameObject[7];
    /// <summary>
    /// Reused on every call; holds the names of the non-zero reward kinds in the order they are
    /// shown.
    /// </summary>
    List<string> _list = new List<string>();

    /// <summary>
    /// Hides every assigned slot, skipping null entries, so a reused row does not keep showing
    /// rewards from an earlier record.
    /// </summary>
    public void InitialItem()
    {
        foreach (GameObject objt in Objts)
        {
            if (objt != null)
            {
                objt.SetActiveRecursively(false);
            }
        }
    }

    public void ResetItem(BenefitData data,int days,int isToDay)
    {
        // Clearing first matters when a row is reused: one that showed four rewards and now gets
        // two must hide slots 2 and 3.
        InitialItem();

        _list.Clear();
        int count = 0;
        if (data.coin != 0)
        {
            count++;
            _list.Add("coin");
        }
        if (data.gold != 0)
        {
            count++;
            _list.Add("gold");
        }
        if (data.sp != 0)
        {
            count++;
            _list.Add("sp");
        }
        if (data.item1 != 0)
        {
            count++;
            _list.Add("item1");
        }
        if (data.item2 != 0)
        {
            count++;
            _list.Add("item2");
        }
        if (data.item3 != 0)
        {
            count++;
            _list.Add("item3");
        }
        if (data.item4 != 0)
        {
            count++;
            _list.Add("item4");
        }

        // For a record with only coin and item2 set, count is 2, so slots 0 and 1 are shown; the
        // loop below puts coin in slot 0 and item2 in slot 1.
        for (int i = 0; i < count; i++)
        {
            Objts[i].SetActiveRecursively(true);
        }

        int index = 0;
        foreach (string str in _list)
        {
            if (str != null)
            {
                SetObject(str, Objts[index], data);
                index++;
            }
        }

        daysLabel.text = days.ToString();

        // 0 marks the current day, which is claimable unless BenefitModule reports the login as
        // already claimed. 1 marks a later day, shown as upcoming and disabled. Any other value is
        // treated as an earlier day that was already claimed.
        if (isToDay == 0)
        {
            if (BenefitModule.Instance.LogIned)
            {
                Button.EnableButton(false, null);
                BtnLabel.text = Localization.GetString("signin_stateed");
            }
            else
            {
                Button.EnableButton(true, null);
                BtnLabel.text = Localization.GetString("signin_stateok");
            }
        }
        else if (isToDay == 1)
        {
            BtnLabel.text = Localization.GetString("signin_statewill");
            Button.EnableButton(false, null);
        }
        else
        {
            BtnLabel.text = Localization.GetString("signin_stateed");
            Button.EnableButton(false, null);
        }
       
    }

    public void SendGetRequest()
    {
        BenefitModule.Instance.BenefitLogin();
    }

    void SetObject(string name, GameObject objt,BenefitData data)
    {
        Player man = CharacterManager.Instance.MasterPlayer();
        // The shown coin amount depends on the master player's Version attribute.
        int ver = (int)man.GetAttribute(CProto.CONSTANT.Version);
        switch (name)
        {
            case "coin":
                objt.GetComponentInChildren<UISprite>().spriteName = "icn_money";
                // The shown coins are data.coin times the version plus 20000; for example, coin 3
                // and version 2 give 20006, which is then shortened for display.
                objt.GetComponentInChildren<UILabel>().text = DRAVEVANHelper.ShortenNumberString((uint)(data.coin * ver + 20000));
                break;
            case "gold":
                objt.GetComponentInChildren<UISprite>().spriteName = "diamond";
                objt.GetComponentInChildren<UILabel>().text = data.gold.ToString();
                break;
            case "sp":
                objt.GetComponentInChildren<UISprite>().spriteName = "sp";
                objt.GetComponentInChildren<UILabel>().text = data.sp.ToString();
                break;
            case "item1":
                // Item ids are narrowed to short for the lookup. If no item data is found, the
                // slot stays active with the sprite and text it already had.
                ItemData item = PackObjManager.Instance.GetItemData((short)data.item1);
                if (item != null)
                {
                    objt.GetComponentInChildren<UISprite>().spriteName = PackObjManager.GetItemIcon(item.iconID);
                    objt.GetComponentInChildren<UILabel>().text = data.item1Count.ToString();
                }
                break;
            case "item2":
                ItemData item1 = PackObjManager.Instance.GetItemData((short)data.item2);
                if (item1 != null)
                {
                    objt.GetComponentInChildren<UISprite>().spriteName = PackObjManager.GetItemIcon(item1.iconID);
                    objt.GetComponentInChildren<UILabel>().text = data.item2Count.ToString();
                }
                break;
            case "item3":
                ItemData item2 = PackObjManager.Instance.GetItemData((short)data.item3);
                if (item2 != null)
                {
                    objt.GetComponentInChildren<UISprite>().spriteName = PackObjManager.GetItemIcon(item2.iconID);
                    objt.GetComponentInChildren<UILabel>().text = data.item3Count.ToString();
                }
                break;
            case "item4":
                ItemData item3 = PackObjManager.Instance.GetItemData((short)data.item4);
                if (item3 != null)
                {
                    objt.GetComponentInChildren<UISprite>().spriteName = PackObjManager.GetItemIcon(item3.iconID);
                    objt.GetComponentInChildren<UILabel>().text = data.item4Count.ToString();
                }
                break;
            default: break;
        }

    }
}
