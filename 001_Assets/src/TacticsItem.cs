/*
 * One entry in the tactics list: it shows a tactic's icon, name, level and bonus, or a locked
 * placeholder, and handles selection. Selection is single-choice through the static
 * TacticsView.SelectedTacticsItem: selecting an item first deselects the previous one, then
 * refreshes the info panel. Depending on the view type, it then builds the star map (TypeA) or
 * enables the upgrade button when JudgeLevel passes (TypeB). On both selection and deselection, ID
 * 111 items keep the disabled background, and selecting one turns the upgrade button off.
 */
using UnityEngine;
using Assets.Core;
using Assets.GameLogic.GameModules.TacticsModule;
using Assets.Core.Helper;

public class TacticsItem : MonoBehaviour {

    public UILabel Attribute;
    public UISprite Icon;
    public UILabel Name;
    public UILabel Level;

    public string NormalBG;
    public string SelectedBG;
    public string DisableBG;

    public UISprite BGSprite;
    public UISprite CheckerSprite;

    public Tactics Tactics { get; set; }

    public void ShowTactics(Tactics tactics) {
        Tactics = tactics;
        Icon.spriteName = tactics.ScriptName;
        Name.text = tactics.Name;
        if (TacticsView.Instance != null) {
            switch (TacticsView.Instance.tacticsType) {
                case TacticsModule.TacticsType.TypeA:
                    // The level label is hidden in TypeA and shown in TypeB; any other type leaves
                    // it unchanged.
                    Level.active = false;
                    break;
                case TacticsModule.TacticsType.TypeB:
                    Level.active = true;
                    Level.text = "Lv. " + tactics.Level;
                    break;
            }
        }
        // Uses the same per-ID formulas as the info panel, but prints the float result with
        // ToString, neither truncated nor shortened: ID 19 with Effect 25 at Level 7 shows
        // "+17.5". A zero Effect or Level clears the label.
        if (tactics.Effect * tactics.Level != 0) {
            if (tactics.ID == 9 || tactics.ID == 10 || tactics.ID == 12) {
                Attribute.text = "+" + tactics.Level.ToString();
            } else if (tactics.ID == 11) {
                Attribute.text = "+"+(tactics.Level * 0.5f).ToString()+"%";
            } else if (tactics.ID == 19) {
                Attribute.text = "+"+(tactics.Effect * tactics.Level * 0.1f).ToString();
            } else if (tactics.ID == 22) {
                Attribute.text = "+"+(tactics.Effect * tactics.Level * 0.1f).ToString();
            } else  if (tactics.ID == 13) {
                Attribute.text = "+" + (tactics.Effect * tactics.Level * 0.1f).ToString();
            } else  if (tactics.ID == 21) {
                Attribute.text = "+" + (tactics.Effect * tactics.Level * 0.1f).ToString();
            } else {
                Attribute.text = "+" +(tactics.Effect * tactics.Level).ToString();
            }
        } else {
            Attribute.text = string.Empty;
        }
    }

    /// <summary>
    /// Locked look: lock icon, no level or bonus, and the disabled background.
    /// </summary>
    public void ShowNextTactics(Tactics tactics) {
        Tactics = tactics;
        Icon.spriteName = "tactics_lock";
        Name.text = tactics.Name;
        Level.text = string.Empty;
        Attribute.text = string.Empty;
        BGSprite.spriteName = DisableBG;
    }

    void OnClick() {
        SelectTactics(true);
    }

    /// <summary>
    /// When another item's selection calls this with false, SelectedTacticsItem still refers to
    /// this item, because the new item assigns itself afterwards. The ID check in the deselect
    /// branch therefore tests this item's own tactic.
    /// </summary>
    public void SelectTactics(bool selected) {
        UIDisableButton btn = TacticsView.Instance.TacticsInfo.UpdateBtn.GetComponent<UIDisableButton>();
        if (selected) {
            // Deselects the previously selected item before taking its place; reselecting the same
            // item skips this.
            if (TacticsView.SelectedTacticsItem != null && TacticsView.SelectedTacticsItem != this) {
                TacticsView.SelectedTacticsItem.SelectTactics(false);
            }
            TacticsView.SelectedTacticsItem = this;
            if (TacticsView.SelectedTacticsItem.Tactics.ID == 111) {
                CheckerSprite.enabled = true;
                BGSprite.spriteName = DisableBG;
                TacticsView.Instance.TacticsInfo.RefreshTacticsInfo(Tactics);
                btn.EnableButton(false, Localization.GetString("tactics_levelrequest"));
            } else {
                switch (TacticsView.Instance.tacticsType) {
                    case TacticsModule.TacticsType.TypeA:
                        HandleTypeA();
                        break;
                    case TacticsModule.TacticsType.TypeB:
                        HandleTypeB();
                        break;
                }
            }          
        } else {
            if (TacticsView.SelectedTacticsItem.Tactics.ID == 111) {
                BGSprite.spriteName = DisableBG;
                CheckerSprite.enabled = false;
            } else {
                BGSprite.spriteName = NormalBG;
                CheckerSprite.enabled = false;
            }
            
        }
    }

    void HandleTypeA() {
        BGSprite.spriteName = SelectedBG;
        CheckerSprite.enabled = true;
        TacticsView.Instance.TacticsInfo.RefreshTacticsInfo(Tactics);
        TacticsView.Instance.StarManager.InitialStar(Tactics);
    }

    /// <summary>
    /// The item is highlighted either way; only the button state and its tip depend on JudgeLevel.
    /// </summary>
    void HandleTypeB() {
        UIDisableButton btn = TacticsView.Instance.TacticsInfo.UpdateBtn.GetComponent<UIDisableButton>();
        var para = Module<TacticsModule>.Instance.JudgeLevel(Tactics.ID);
        if (para) {
            BGSprite.spriteName = SelectedBG;
            CheckerSprite.enabled = true;
            btn.EnableButton(true, null);
        } else {
            BGSprite.spriteName = SelectedBG;
            CheckerSprite.enabled = true;
            btn.EnableButton(false, Localization.GetString("tactics_level"));
        }
        TacticsView.Instance.TacticsInfo.RefreshTacticsInfo(Tactics);
    }
}
