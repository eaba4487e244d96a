/*
 * Fills the detail panel for a selected tactic: name, current and next-level effect, level, feat
 * cost, upgrade requirement and owned feats. TacticsItem calls RefreshTacticsInfo on selection. ID
 * 111 takes a separate branch that shows the raw description and an opening requirement instead of
 * effects and cost. Effect values come from two helpers that share one per-ID formula, one at the
 * current level and one at the next.
 */
using UnityEngine;
using Assets.GameLogic.GameModules.TacticsModule;
using Assets.Core;
using Assets.Core.Helper;

public class TacticsInfo:MonoBehaviour {

    public UILabel TacticsName;
    public UILabel TacticsDescribe;
    public UILabel TacticsDescribeNext;
    public UILabel TacticsLevel;
    public UILabel CostFeats;
    public UILabel CurrentFeats;
    public UILabel UpdateRequair;

    public UILabel UpdateRequireLabel;

    public GameObject UpdateBtn;

    public void RefreshTacticsInfo(Tactics tactics) {
        // In the ID 111 branch, the description is not formatted with an effect value and
        // TacticsDescribeNext is not written, so it keeps the text set by the previous tactic.
        if (tactics.ID != 111) {
            TacticsName.text = tactics.Name;
            // The current effect is shown in green via ColorConvertCSS. The next line prefixes the
            // "equip_effectadd" text in red and formats the description with the value at Level +
            // 1.
            TacticsDescribe.text = DRAVEVANHelper.ColorConvertCSS(Color.green) + string.Format(tactics.Description, GetTacticsEffect(tactics));
            TacticsDescribeNext.text =  "[ff0000]" + Localization.GetString("equip_effectadd") +  string.Format(tactics.Description, GetNextTacticsEffect(tactics));
            TacticsLevel.text = "Lv." + tactics.Level;
            UpdateRequireLabel.text = Localization.GetString("tactics_updateRequair");
            CostFeats.text = tactics.Feats.ShortenNumberString() + Localization.GetString("tips_feats");
            // An UpdateLevel below 999 shows the required level; otherwise the end-reached text is
            // shown.
            if (tactics.UpdateLevel < 999) {
                UpdateRequair.text = string.Format(Localization.instance.Get("tactics_levelRequair"), tactics.UpdateLevel);
            } else {
                UpdateRequair.text = string.Format(Localization.instance.Get("tactics_reachEnd"));
            }
            CurrentFeats.text = Module<TacticsModule>.Instance.CurrentFeats.ShortenNumberString();
        } else {
            TacticsName.text = tactics.Name;
            TacticsDescribe.text = tactics.Description;
            TacticsLevel.text = tactics.Level.ToString();
            UpdateRequireLabel.text = Localization.GetString("tactics_openRequair");
            CostFeats.text = string.Empty;
            if (tactics.UpdateLevel < 999) {
                // The requirement is wrapped in a red NGUI colour tag that "[-]" closes.
                UpdateRequair.text = "[ff0000]" + string.Format(Localization.instance.Get("tactics_levelRequair"),tactics.UpdateLevel)+ "[-]";
            } else {
                UpdateRequair.text = string.Format(Localization.instance.Get("tactics_reachEnd"));
            }
            CurrentFeats.text = Module<TacticsModule>.Instance.CurrentFeats.ShortenNumberString();
        }
    }

    /// <summary>
    /// Same formulas as StarManager's GetTacticsEffect. It returns "0" when Effect or Level is
    /// zero, the level itself for IDs 9, 10 and 12, and Level * 0.5 percent for ID 11. IDs 19, 22,
    /// 13 and 21 give Effect * Level * 0.1 truncated to uint; any other ID gives Effect * Level,
    /// shortened.
    /// </summary>
    string GetTacticsEffect(Tactics tactics) {
        string value = "0";
        if (tactics.Effect * tactics.Level != 0) {
            if (tactics.ID == 9 || tactics.ID == 10 || tactics.ID == 12) {
                value = tactics.Level.ToString();
            } else if (tactics.ID == 11) {
                value = (tactics.Level * 0.5f).ToString()+"%";
            } else if (tactics.ID == 19) {
                value = ((uint)(tactics.Effect * tactics.Level * 0.1f)).ShortenNumberString();
            } else if (tactics.ID == 22) {
                value = ((uint)(tactics.Effect * tactics.Level * 0.1f)).ShortenNumberString();
            } else if (tactics.ID == 13) {
                value = ((uint)(tactics.Effect * tactics.Level * 0.1f)).ShortenNumberString();
            } else if (tactics.ID == 21) {
                value = ((uint)(tactics.Effect * tactics.Level * 0.1f)).ShortenNumberString();
            } else {
                value = ((uint)(tactics.Effect * tactics.Level)).ShortenNumberString();
            }
        }
        return value;
    }
    /// <summary>
    /// GetTacticsEffect evaluated at Level + 1, so the preview shows what the next upgrade reaches.
    /// Example: ID 11 at Level 7 gives "4%", and ID 21 with Effect 25 at Level 7 gives 20.
    /// </summary>
    string GetNextTacticsEffect(Tactics tactics) {
        string value = "0";
        if (tactics.Effect * (tactics.Level + 1) != 0) {
            if (tactics.ID == 9 || tactics.ID == 10 || tactics.ID == 12) {
                value = (tactics.Level + 1).ToString();
            } else if (tactics.ID == 11) {
                value = ((tactics.Level + 1) * 0.5f).ToString() + "%";
            } else if (tactics.ID == 19) {
                value = ((uint)(tactics.Effect * (tactics.Level + 1) * 0.1f)).ShortenNumberString();
            } else if (tactics.ID == 22) {
                value = ((uint)(tactics.Effect * (tactics.Level + 1) * 0.1f)).ShortenNumberString();
            } else if (tactics.ID == 13) {
                value = ((uint)(tactics.Effect * (tactics.Level + 1) * 0.1f)).ShortenNumberString();
            } else if (tactics.ID == 21) {
                value = ((uint)(tactics.Effect * (tactics.Level + 1) * 0.1f)).ShortenNumberString();
            } else {
                value = ((uint)(tactics.Effect * (tactics.Level + 1))).ShortenNumberString();
            }
        }
        return value;
    }

    /// <summary>
    /// Clears the text labels but leaves TacticsDescribeNext and UpdateRequireLabel unchanged.
    /// Owned feats are written with plain ToString rather than ShortenNumberString.
    /// </summary>
    public void ResetTacticsInfo() {
        TacticsName.text = string.Empty;
        TacticsDescribe.text = string.Empty;
        TacticsLevel.text = string.Empty;
        CostFeats.text = string.Empty;
        UpdateRequair.text = string.Empty;
        CurrentFeats.text = Module<TacticsModule>.Instance.CurrentFeats.ToString();
    }

    public void DisableUpdate() {
    }

}
