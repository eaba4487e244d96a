/*
 * Maps main-city click actions onto opening a UI block or entering an activity, using one UI block
 * name given at construction. Each boss or war handler looks up its activity by a fixed ID. If the
 * activity is open, the handler enters it at once; while the activity view is minimized, it asks
 * the player to confirm first. The matching Ensure callback then closes the minimized view and
 * reruns the same handler. If the activity is closed, OpenActivityUI refuses to open the block
 * while another timed activity shown on the main UI is open. The unit handlers hide two panels and
 * route the main-city input controller to an interactive unit by ID.
 */
using Assets.Core;
using Assets.GameLogic.GameModules.ActivityModule;
using Assets.GameLogic.GameModules.CharacterModule;
using Assets.GameLogic.GameModules.MainCityModule;
using Assets.GameLogic.GameModules.Worldmap;
using Assets.GameLogic.GameModules.BenefitModule;
using System.Collections.Generic;

public class ClickFunction
{
    /// <summary>
    /// Block name used by OpenUI; when the view is minimized it is passed to MainUI even if null or
    /// empty.
    /// </summary>
    string _uiName;
    bool _eliteDungeon;

    public ClickFunction(string uiName)
    {
        _uiName = uiName;
    }

    /// <summary>
    /// When minimized, the block is toggled with no empty-name check; otherwise it is shown only
    /// for a non-empty name.
    /// </summary>
    public void OpenUI()
    {
        if (ActivityManager.Instance.isMinimized)
        {
            MainUI.Instance.ToggleUIBlock(_uiName);
        }
        else
        {
            if (!string.IsNullOrEmpty(_uiName))
            {
                MainUI.Instance.ShowUIBlock(_uiName, true);
            }
        }
    }

    public void OnSolomonTreasure()
    {
        OpenActivityUI();
    }

    public void OnFireBoss()
    {
        // Fixed activity ID; the same int is cast to uint for the enter request, so lookup and
        // entry use one number.
        int fireBossID = 2;
        STActivityInfo firebossinfo = ActivityManager.Instance.LookupActInfo(fireBossID);

        // Open: enter now, or confirm first when minimized. Closed: fall back to the activity UI.
        if (firebossinfo.bOpen)
        {
            if (ActivityManager.Instance.isMinimized)
            {
                // EnsureToggleFireBoss receives the YES/NO result; the four trailing arguments are
                // passed as null.
                UIMsgCenter.MsgBox(Localization.GetString("Multi_Minimize_Toggle_Tip"), UIMsgBox.ButtonType.YESNO, EnsureToggleFireBoss, null, null, null, null);
            }
            else
            {
                ActivityManager.Instance.RequestEnterActivity((uint)fireBossID);
            }
        }
        else
        {
            OpenActivityUI();
        }
    }

    public void EnsureToggleFireBoss(UIMsgBox.Result result)
    {
        // On YES, closes the minimized view and calls OnFireBoss again, so the open check is
        // repeated with a fresh lookup; NO does nothing.
        if (result.ResultID == UIMsgBox.ResultType.YES)
        {
            MainUI.Instance.MiniMultiClose();
            OnFireBoss();
        }
    }

    public void OnCrystalWar()
    {
        int crystalWarID = 3;
        int warpvpId = 5;
        STActivityInfo crystalInfo = ActivityManager.Instance.LookupActInfo(crystalWarID);
        STActivityInfo warInfo = ActivityManager.Instance.LookupActInfo(warpvpId);

        // The first ID has priority: if both are open, only the crystal war is entered; the second
        // is entered only when the first is closed.
        if (crystalInfo.bOpen)
        {
            if (ActivityManager.Instance.isMinimized)
            {
                UIMsgCenter.MsgBox(Localization.GetString("Multi_Minimize_Toggle_Tip"), UIMsgBox.ButtonType.YESNO, EnsureToggleCrystalWar, null, null, null, null);
            }
            else
            {
                ActivityManager.Instance.RequestEnterActivity((uint)crystalWarID);
            }
        }
        else if (warInfo.bOpen)
        {
            if (ActivityManager.Instance.isMinimized)
            {
                // Shares the first branch's confirm callback; on YES, OnCrystalWar reruns and
                // repeats the first-then-second choice.
                UIMsgCenter.MsgBox(Localization.GetString("Multi_Minimize_Toggle_Tip"), UIMsgBox.ButtonType.YESNO, EnsureToggleCrystalWar, null, null, null, null);
            }
            else
            {
                ActivityManager.Instance.RequestEnterActivity((uint)warpvpId);
            }
        }
        else
        {
            OpenActivityUI();
        }
    }

    public void EnsureToggleCrystalWar(UIMsgBox.Result result)
    {
        if (result.ResultID == UIMsgBox.ResultType.YES)
        {
            MainUI.Instance.MiniMultiClose();
            OnCrystalWar();
        }
    }

    public void OnBadBoss()
    {
        int badBossID = 4;
        STActivityInfo badbossinfo = ActivityManager.Instance.LookupActInfo(badBossID);

        if (badbossinfo.bOpen)
        {
            if (ActivityManager.Instance.isMinimized)
            {
                UIMsgCenter.MsgBox(Localization.GetString("Multi_Minimize_Toggle_Tip"), UIMsgBox.ButtonType.YESNO, EnsureToggleBadBoss, null, null, null, null);
            }
            else
            {
                ActivityManager.Instance.RequestEnterActivity((uint)badBossID);
            }
        }
        else
        {
            OpenActivityUI();
        }
    }

    public void EnsureToggleBadBoss(UIMsgBox.Result result)
    {
        if (result.ResultID == UIMsgBox.ResultType.YES)
        {
            MainUI.Instance.MiniMultiClose();
            OnBadBoss();
        }
    }

    public void OnAGBoss()
    {
        // Unlike the other bosses, no activity lookup is made: the minimized check comes first,
        // then gang membership.
        if (ActivityManager.Instance.isMinimized)
        {
            UIMsgCenter.MsgBox(Localization.GetString("Multi_Minimize_Toggle_Tip"), UIMsgBox.ButtonType.YESNO, EnsureToggleAGBoss, null, null, null, null);
        }
        else
        {
            uint gangID = CharacterManager.Instance.MasterPlayer().GetAttribute(CProto.CONSTANT.LIFEATT_GANG_ID);
            // A gang ID of zero counts as no gang, so the player gets a notice instead of the UI.
            if (gangID == 0)
            {
                UIMsgCenter.Notify(Localization.GetString("activity_nogang"), false);
            }
            else
            {
                OpenUI();
            }
        }
    }

    public void EnsureToggleAGBoss(UIMsgBox.Result result)
    {
        if (result.ResultID == UIMsgBox.ResultType.YES)
        {
            MainUI.Instance.MiniMultiClose();
            OnAGBoss();
        }
    }

    public void OnAGBattle()
    {
        // A new AGBattle is created and its RefreshData subscribed on every call, before the
        // request is sent, so the handler is in place when the map info comes back.
        WorldmapModule.Instance.refreshPVPMapInfoEvent += new WorldmapModule.RefreshPVPMapInfoEventHandler(new AGBattle().RefreshData);

        Player pPlayer = CharacterManager.Instance.MasterPlayer();
        WorldmapModule.Instance.RequestPVPMapInfo(pPlayer.GetAttribute(CProto.CONSTANT.LIFEATT_GANG_ID));
    }

    public void OnAutoBattle()
    {
        GoToUnit(6);
    }

    public void OnEliteDungeon()
    {
        GoToUnit(6);
        _eliteDungeon = true;
    }

    public void OnBulletinBoard()
    {
        GoToUnit(5);
    }

    public void OnBuySP()
    {
        MasterInfoView.Instance.AddSP();
    }

    /// <summary>
    /// Message-box callback: on YES, asks BenefitModule to buy SP with an argument of 1.
    /// </summary>
    private void EnsureUseMoney(UIMsgBox.Result result)
    {
        if (result.ResultID == UIMsgBox.ResultType.YES)
        {
           BenefitModule.Instance.BuySP(1);
        }
    }

    /// <summary>
    /// Message-box callback: on YES, toggles the Recharge block.
    /// </summary>
    private void EnchargeMoney(UIMsgBox.Result result)
    {
        if (result.ResultID == UIMsgBox.ResultType.YES)
        {
            MainUI.Instance.ToggleUIBlock("Recharge");
        }
    }

    private void OpenActivityUI()
    {
        List<STActivityInfo> actInfoList = ActivityManager.Instance.GetActInfo();
        bool hasActBox = false;
        for (int i = 0; i < actInfoList.Count; i++)
        {
            // An activity counts only if it is open, not all-day, has a start state other than 2
            // and has dontShowInMainUI of 0; a single match blocks the UI.
            if (actInfoList[i].bOpen && !actInfoList[i].bAllDay && actInfoList[i].nStartState != 2 && actInfoList[i].dontShowInMainUI == 0)
            {
                hasActBox = true;
            }
        }
        if (hasActBox)
        {
            UIMsgCenter.Notify(Localization.GetString("activity_warning_close"), false);
        }
        else
        {
            OpenUI();
        }
    }

    private void GoToUnit(int unitID)
    {
        // Hides both panels before routing to the unit, so neither stays open during the move.
        MainUI.Instance.ShowUIBlock("DailyGoalUI", false);
        MainUI.Instance.ShowUIBlock("BibleUI", false);
        InteractiveUnit unit = MainCityModule.Instance.InteractiveUnitMgr.GetUnit(unitID);
        // The unit is fetched even when no input controller exists; in that case nothing selects
        // it.
        if (MainCityInputController.Instance != null)
        {
            MainCityInputController.Instance.SelectAndGotoITAUnit(unit);
        }
        // One subscription per call; OnUnitInteractived removes itself at the next camera-move
        // end.
        CameraController.Instance.CameraMoveEndEvent += OnUnitInteractived;
    }

    private void OnUnitInteractived()
    {
        CameraController.Instance.CameraMoveEndEvent -= OnUnitInteractived;
    }
}
