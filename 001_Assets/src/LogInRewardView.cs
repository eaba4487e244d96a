/*
 * Controls the login-reward panel. When the panel opens, it marks the login panel as shown,
 * attaches RefreshDays and CloseUI to BenefitModule's events and requests the day details.
 * RefreshDays passes the incoming list on to LogInRewardList. When the panel closes, it detaches
 * those handlers and may open the activity board.
 */
using UnityEngine;
using Assets.GameLogic.GameModules.BenefitModule;
using Assets.GameLogic.Data;
using System.Collections.Generic;
using Assets.GameLogic.GameModules.ActivityModule;
using Assets.Core.ResMgr;
using Assets.GameLogic.GameModules.ActivityBoardModule;
using Assets.Core;

public class LogInRewardView : MonoBehaviour {

    public LogInRewardList List;

    DailyReward reward;
    public DailyReward Reward
    {
        get { return reward; }
        set { reward = value; }
    }

    void Start()
    {
        
    }

    public void OnUIToggle(UIBlock ui)
    {
        // Handlers are attached before the request is sent and removed again on close, so
        // reopening the panel does not add a second copy of each handler.
        if (ui.Opened)
        {
            if (ActivityManager.Instance.isMinimized)
                MainUI.Instance.MiniCloseUIEvent += CloseUI;
            BenefitModule.Instance.LoginHasShown = true;
            BenefitModule.Instance.refreshLogInEventHandler += RefreshDays;
            BenefitModule.Instance.refreResultEventHandler += CloseUI;
            SendDaysRequest();
        }
        else
        {
            BenefitModule.Instance.refreshLogInEventHandler -= RefreshDays;
            BenefitModule.Instance.refreResultEventHandler -= CloseUI;
            // The activity board opens only if bulletins may be shown, its text has not been shown
            // yet, the game is not in BattleState and the board is not already open.
            if (UrlMgr.Instance.CanShowActivityBulletin && !ActivityBoardManager.Instance.HasShowedText)
            {
                string str = StateManager.Instance.CurrentStateName;
                if (str != "BattleState")
                {
                    UIBlock uiBlock = MainUI.Instance.GetUIBlock("TransitionActivityBoardUI");
                    if (uiBlock == null || !uiBlock.Opened)
                        MainUI.Instance.ShowUIBlock("TransitionActivityBoardUI", true);
                }
            }
        }
    }

    void RefreshDays(List<BenefitData> list)
    {
        List.InitialList(list);
    }

    void SendDaysRequest()
    {
        BenefitModule.Instance.BenefitDetail();
    }

    /// <summary>
    /// Runs from the result event or from the minimized-close event. It detaches itself from the
    /// minimized-close event, then toggles the panel and shows the success notice.
    /// </summary>
    public void CloseUI()
    {
        if (!MainUI.Instance.IsMiniCloseUIEventNull())
            MainUI.Instance.MiniCloseUIEvent -= CloseUI;
        MainUI.Instance.ToggleUIBlock("LogInRewardUI");
        UIMsgCenter.Notify(Localization.GetString("signin_loginsuccess"), false);
    }
}
