/*
 * The revive prompt for the tower. RefreshPanel shows the tower number and keeps the BabelInfo
 * that OnRevive reads, so it must run first. With free revives left, OnRevive hides the panel and
 * requests revival directly. Otherwise it checks the player's gold and shows either a paid-revive
 * confirmation or an offer to open the recharge window.
 */
using UnityEngine;
using Assets.GameLogic.GameModules.BabelModule;
using Assets.GameLogic.GameModules.CharacterModule;

public class BabelRevivePanel : MonoBehaviour
{
    public UILabel DecLabel;
    public BabelInfo _info;

    public void RefreshPanel(BabelInfo info)
    {
        DecLabel.text = string.Format(Localization.GetString("babel_revivietip"), info.TowerIndex);
        _info = info;
    }

    void OnRevive()
    {
        // This path and EnsureRevive both set BabelState to 2 and hide the panel before sending
        // the revival request.
        if (_info.ReviveTimes > 0)
        {
            Assets.Core.Module<Assets.GameLogic.GameModules.BabelModule.BabelManager>.
                Instance.BabelState = 2;
            BabelUIView.Instance.EnableRevivePanel(false);
            Assets.Core.Module<Assets.GameLogic.GameModules.BabelModule.BabelManager>.
                Instance.RequestRevivalInfo();
        }
        else
        {
            if (JudgGold())
            {
                UIMsgCenter.MsgBox(Localization.GetString("babel_payrevive"),
                     UIMsgBox.ButtonType.YESNO, EnsureRevive, null,
                     null, null, null);
            }
            else
            {
                UIMsgCenter.MsgBox(Localization.GetString("consume_notifynomoney"),
                     UIMsgBox.ButtonType.YESNO, EnsureRecharge, null,
                     null, null, null);
            }
        }

    }

    bool JudgGold()
    {
        bool result = false;

        Player player = Assets.Core.Module<CharacterManager>.Instance.MasterPlayer();
        int gold = (int)player.GetAttribute(CProto.CONSTANT.LIFEATT_GOLD);
        // A player with exactly 5 gold qualifies.
        if (gold >= 5)
            result = true;

        return result;
        
    }

    void EnsureRevive(UIMsgBox.Result result)
    {
        if (result.ResultID == UIMsgBox.ResultType.YES)
        {
            Assets.Core.Module<Assets.GameLogic.GameModules.BabelModule.BabelManager>.
                Instance.BabelState = 2;
            BabelUIView.Instance.EnableRevivePanel(false);
            Assets.Core.Module<Assets.GameLogic.GameModules.BabelModule.BabelManager>.
                Instance.RequestRevivalInfo();
        }
    }

    void EnsureRecharge(UIMsgBox.Result result)
    {
        // Only a YES answer opens the recharge window; any other answer does nothing.
        if (result.ResultID == UIMsgBox.ResultType.YES)
        {
            MainUI.Instance.ToggleUIBlock("Recharge");
        }
    }
}
