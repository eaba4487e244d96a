/*
 * Displays one VIP level. ResetPanel stores its VIPInfo and writes the description and titles. It
 * also sets the gift and salary buttons from the info's flags and the player's current level, and
 * fills in the salary rewards. The GetSalary and GetGift handlers forward claims to VIPManager.
 */
using UnityEngine;
using Assets.Core;
using Assets.Core.Helper;
using Assets.GameLogic.GameModules.VIPModule;

public class VipPanel : MonoBehaviour
{
    public UILabel FunctionDescribe;
    public UILabel VipRight;

    public UILabel spLabel;
    public UILabel coinLabel;
    public UILabel tarotLabel;
    public UILabel GiftLabel;
    public VIPInfo VipInfo;
    public UIDisableButton DisableGift;
    public UIDisableButton DisableSalary;
    public UILabel btnGiftLabel;
    public UILabel btnSalaryLabel;
    void Start()
    {
    }


    public void ResetPanel(VIPInfo info)
    {
        // A null info leaves the panel showing whatever it held before.
        if (info != null)
        {
            VipInfo = info;
            FunctionDescribe.text = info.BasData.description; ;
            VipRight.text = string.Format(Localization.GetString("vip_functionTitle"), info.BasData.ID);
            RefreshBtnState();
            RefreshSalary();
        }
    }

    public void RefreshSalary()
    {
        spLabel.text = VipInfo.SalaryData.spReward.ToString();
        // coinReward is cast to uint for ShortenNumberString.
        coinLabel.text = DRAVEVANHelper.ShortenNumberString((uint)VipInfo.SalaryData.coinReward);
        GiftLabel.text =  string.Format(Localization.GetString("vip_gift"), VipInfo.BasData.ID);
    }

    public void RefreshBtnState()
    {
        // The gift button is enabled only while GetVipGift is true.
        if (VipInfo.GetVipGift)
        {
            DisableGift.EnableButton(true);
            btnGiftLabel.text = Localization.GetString("rankUI_btn_1");
        }
        else
        {
            DisableGift.EnableButton(false);
            // When the button is disabled, levels above the player's current VIP level show the
            // rankUI_btn_1 text and reached levels show rankUI_btn_2.
            if (VipInfo.BasData.ID > Assets.Core.Module<VIPManager>.Instance.CurrentVipLevel)
            {
                btnGiftLabel.text = Localization.GetString("rankUI_btn_1");
            }
            else
            {
                btnGiftLabel.text = Localization.GetString("rankUI_btn_2");
            }
        }
        if (VipInfo.GetVipSalary)
        {
            DisableSalary.EnableButton(true);
        }
        else
        {
            DisableSalary.EnableButton(false);
        }
        btnSalaryLabel.text = string.Format(Localization.GetString("vip_dailyget"), VipInfo.BasData.ID);
    }

    void GetSalary()
    {
        // No level is passed here, unlike GetGift, which claims this panel's own level.
        Assets.Core.Module<VIPManager>.Instance.GetSalary();
    }
    void GetGift()
    {
        Assets.Core.Module<VIPManager>.Instance.GetGift(VipInfo.BasData.ID);
    }

    void Update()
    {
    }
}
