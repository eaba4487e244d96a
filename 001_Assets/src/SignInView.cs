/*
 * Manages the sign-in panel and exposes itself through the static Instance that SignInItem uses.
 * On open, it requests the reward info, hides the message box, attaches RefreshList to
 * BenefitModule's list event and fires that event. It then lets BenefitModule open the welfare
 * box. A confirmed message box claims CurrentReward through BenefitGet, after a gold check for
 * welfare rewards. CloseUI either dismisses the open box or closes the panel.
 */
using UnityEngine;
using Assets.GameLogic.GameModules.BenefitModule;
using System.Collections.Generic;
using Assets.GameLogic.GameModules.ActivityModule;
using Assets.GameLogic.GameModules.CharacterModule;
using Assets.GameLogic.GameModules.TeachingModule;
using Assets.Core;

public class SignInView : MonoBehaviour {

    public UIImageMsgBox Box;

    /// <summary>
    /// Set in Awake, so it holds the view that awoke most recently.
    /// </summary>
    public static SignInView Instance;


    private Player _master;

    public DailyReward CurrentReward { get; set; }

    void Awake()
    {
        Instance = this;
    }

    public SignInList List;

    public bool MiniMsgOpen = false;

    public void OnUIToggle(UIBlock ui)
    {
        if (ui.Opened)
        {
            if (ActivityManager.Instance.isMinimized)
                MainUI.Instance.MiniCloseUIEvent += CloseUI;
            SendListRequest();
            Box.gameObject.SetActiveRecursively(false);
            BenefitModule.Instance.refreshRewardListEventHandler += RefreshList;
            BenefitModule.Instance.FireRefreshListEvent();
            BenefitModule.Instance.CheckAndOpenWelfareBox();
        }
        else
        {
            BenefitModule.Instance.refreshRewardListEventHandler -= RefreshList;
        }
    }
    void Start()
    {
        Box.Show(false);
        // Centres the pivot of the box's gainLabel widget.
        Box.transform.FindChild("gainLabel").GetComponent<UILabel>().pivot = UIWidget.Pivot.Center;
    }

    public void SendListRequest()
    {
        BenefitModule.Instance.BenefitInfo();
    }

    void OnImageMsgBoxResult(UIImageMsgBox.Result result)
    {
        if (result.ResultID == UIImageMsgBox.ReturnType.Confirmed)
        {
            if (CurrentReward.Type == BenefitModule.RewardType.Welfare)
            {
                // If a welfare claim costs more gold than the player has, a YES/NO box opens with
                // this GameObject as receiver; YES in OnMsgBoxResult opens the Recharge panel.
                uint gold = CharacterManager.Instance.MasterPlayer().GetAttribute(CProto.CONSTANT.LIFEATT_GOLD);
                if (CurrentReward.ConsumeGold > gold)
                {
                    UIMsgCenter.MsgBox(Localization.GetString("consume_notifynomoney"), UIMsgBox.ButtonType.YESNO, gameObject);
                }
                else
                {
                    BenefitModule.Instance.BenefitGet();
                }
            }
            else
            {
                BenefitModule.Instance.BenefitGet();
            }
        }

        // Set by SignInItem.OnWelfare while minimized, so the whole panel closes after the box
        // result.
        if (MiniMsgOpen)
        {
            MiniMsgOpen = false;
            CloseUI();
        }
    }

    public bool Opened()
    {
        UIBlock ui = GetComponent<UIBlock>();
        return ui.Opened;
    }
    
    public void RefreshList(List<DailyReward> list)
    {
        List.InitialList(list);
    }

    public bool CheckListItem(DailyReward reward)
    {
        // Returns false for any reward.
        bool ret = false;
        return ret;
    }

    public void CloseUI()
    {
        // While a box opened in minimized mode is showing, closing goes through the box's second
        // button instead of toggling the panel.
        if (MiniMsgOpen)
        {
            Box.OnButton2Click();
        }
        else
        {
            if (!MainUI.Instance.IsMiniCloseUIEventNull())
                MainUI.Instance.MiniCloseUIEvent -= CloseUI;
            TeachingManager manager = TeachingManager.Instance;
            // The teaching prompt is advanced only when it is on the salary or welfare step.
            if (manager.Prompt == PromptType._salary || manager.Prompt == PromptType._welfare)
            {
                manager.UpdatePrompt();
            }
            MainUI.Instance.ToggleUIBlock("SignIn");
        }
    }

    void Update()
    {
        
    }


    public void OnMsgBoxResult(UIMsgBox.Result result)
    {
        if (result.ResultID == UIMsgBox.ResultType.YES)
        {
            MainUI.Instance.ToggleUIBlock("Recharge");
        }
        else
        {
            
        }
    }

}
