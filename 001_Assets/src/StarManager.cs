/*
 * Drives the star-map upgrade panel for one tactic. It instantiates the tactic's star-map prefab,
 * fills the level requirement, feat cost and owned-feat labels, and tints the background and title
 * by tier. InitialStar is the entry point: CreateStarMap swaps the prefab only when the tactic ID
 * changes, and then the map's ResetMap calls StarNode.Reset, which calls back into ResetLabel
 * here, so CurrentTactics must be assigned before ResetMap runs. RefreshInfo derives the tier as
 * Level / 10 and asks TacticsView to reload when the tier changes while the same tactic stays
 * shown.
 */
using UnityEngine;
using Assets.GameLogic.GameModules.TeachingModule;
using Assets.Core.Helper;
using Assets.Core;
using Assets.GameLogic.GameModules.TacticsModule;


public class StarManager:MonoBehaviour {

    public UILabel MasterLevel;
    public UILabel Cost;
    public UILabel Have;

    public Tactics CurrentTactics;
    public StarMap CurrentStarMap;
    public StarNode CurrentStarNode;

    /// <summary>
    /// The instantiated star-map prefab for the current tactic; CreateStarMap replaces it when the
    /// tactic ID changes.
    /// </summary>
    private GameObject _currentObject;

    public UISlicedSprite Bg;
    public  UISprite TitleBg;
    public UILabel Name;

    public UILabel AllEffectLabel;
    public UILabel EffectLabel;
    /// <summary>
    /// Horizontal scale of EffectLabel, captured in Awake. ResetLabel uses it to turn the label's
    /// relative width into local units and also as the label's vertical offset below the node.
    /// </summary>
    float _sizeX;

    /// <summary>
    /// Star-map prefabs indexed by tactic ID minus one, so tactic ID n uses Prefabs[n - 1].
    /// </summary>
    public GameObject[] Prefabs = new GameObject[12];

    /// <summary>
    /// Last tier seen by RefreshInfo (Level / 10). It starts at 0, so a first tactic at tier 0 does
    /// not trigger OpenNewTactics.
    /// </summary>
    int _quality = 0;

    /// <summary>
    /// False right after CreateStarMap switched to a different tactic, and true when it was called
    /// again with the same ID. RefreshInfo reloads the view on a tier change only in the latter
    /// case.
    /// </summary>
    bool _isSame = true;

    public int CurrentStarNodeIndex;

    void Awake() {
        _sizeX = EffectLabel.transform.localScale.x;
    }

    public void InitialStar(Tactics tactics) {

        // Must run before CurrentTactics is overwritten, because it compares the old tactic's ID
        // with the new one to decide whether to rebuild the map.
        CreateStarMap(tactics);
        CurrentTactics = tactics;
        CurrentStarMap = _currentObject.GetComponent<StarMap>();
        // ResetMap splits the level into tier and opened nodes and resets every node. The next
        // node's Reset calls ResetLabel, which reads CurrentTactics, hence this order.
        CurrentStarMap.ResetMap((int)CurrentTactics.Level);

        RefreshInfo();

        TeachingManager _teach = Module<TeachingManager>.Instance;
        // During the tactics teaching prompt in the TypeA view, a horizontal prompt points at the
        // view's "node1" child.
        if (_teach.Prompt == PromptType._tactics && TacticsView.Instance.tacticsType == TacticsModule.TacticsType.TypeA) {
            GameObject node1 = DRAVEVANHelper.GetChildRecursively(TacticsView.Instance.gameObject, "node1").gameObject;
            Assets.Core.Module<Assets.GameLogic.GameModules.TeachingModule.TeachingManager>.Instance.showHorizonPrompt(node1, 120, Assets.GameLogic.GameModules.TeachingModule.showMode._right, 0, Assets.GameLogic.GameModules.TeachingModule.ArrowLocation.noSpecify);
            _teach.setHorizonText(Localization.GetString("teach_tactics_node"));
        }

    }

    public void RefreshInfo() {

        // The description is a format string whose {0} receives the cumulative effect from
        // GetTacticsEffect.
        AllEffectLabel.text = string.Format(CurrentTactics.Description, GetTacticsEffect(CurrentTactics));

        // The requirement is shown in normal colour when JudgeLevel passes. When it fails and
        // UpdateLevel is below 999, it gets the red "[FF0000]" NGUI colour tag; otherwise the
        // end-reached text is shown.
        if (Module<TacticsModule>.Instance.JudgeLevel(CurrentTactics.ID)) {
            MasterLevel.text = string.Format(Localization.instance.Get("tactics_levelRequair"), CurrentTactics.UpdateLevel);
        } else if (CurrentTactics.UpdateLevel<999) {
            MasterLevel.text = "[FF0000]" + string.Format(Localization.instance.Get("tactics_levelRequair"), CurrentTactics.UpdateLevel);
        } else {
            MasterLevel.text = string.Format(Localization.instance.Get("tactics_reachEnd"));
        }

        // The cost turns red when JudgeFeats fails for this tactic.
        if (Module<TacticsModule>.Instance.JudgeFeats(CurrentTactics.ID)) {
            Cost.text = CurrentTactics.Feats.ShortenNumberString() + Localization.GetString("tips_feats");
        } else {
            Cost.text = "[FF0000]"+CurrentTactics.Feats.ShortenNumberString() + Localization.GetString("tips_feats");
        }
        Have.text = Module<TacticsModule>.Instance.CurrentFeats.ShortenNumberString() + Localization.GetString("tips_feats");

        // Example: Level 19 gives tier 1. After an upgrade to 20 the tier becomes 2, and because
        // the same tactic is still shown (_isSame), OpenNewTactics reloads the view.
        int quality = (int)CurrentTactics.Level / 10;
        if (_quality != quality) {
            _quality = quality;
            if (_isSame) {
                OpenNewTactics();
            }  
        }
        // Applied on every refresh, not only on a tier change, so switching tactics always
        // repaints the background and name.
        ChangeQuality(quality);

        TitleBg.spriteName = Module<TacticsModule>.Instance.AllTacticsData[CurrentTactics.ID].titleIcon;

    }

    /// <summary>
    /// 开启下一阶战法的逻辑
    /// </summary>
    public void OpenNewTactics()
    {
        if(TacticsView.Instance != null)
        {
            TacticsView.Instance.InitialData();
        }
    }

    /// <summary>
    /// Maps tiers 0 to 9 to a background colour and a localized name, where tier n uses key
    /// "tactics_level" followed by n + 1. Any other tier leaves Bg and Name as they were.
    /// </summary>
    void ChangeQuality(int quality) {

        switch (quality) {

            case 0:
                Bg.color = new Color(0.2509804f,0.2509804f,0.2509804f);
                Name.text = Localization.GetString("tactics_level1");
                break;
            case 1:
                Bg.color = new Color(0.6509804f,0.6509804f,0.6509804f);
                Name.text = Localization.GetString("tactics_level2");
                break;
            case 2:
                Bg.color = new Color(0.7803922f,0.7803922f,0.7803922f);
                Name.text = Localization.GetString("tactics_level3");
                break;
            case 3:
               Bg.color = new Color(0.5960785f,0.9843137f,0.5960785f);
               Name.text = Localization.GetString("tactics_level4");
               break;
            case 4:
                Bg.color = new Color(0.6039216f,0.8039216f,0.1960784f);
                Name.text = Localization.GetString("tactics_level5");
                break;
            case 5:
                Bg.color = new Color(0.5607843f,0.7372549f,0.5607843f);
                Name.text = Localization.GetString("tactics_level6");
                break;
            case 6:
                Bg.color = new Color(0.5921569f,1f,1f);
                Name.text = Localization.GetString("tactics_level7");
                break;
            case 7:
                Bg.color = new Color(0.6784314f,0.8470588f,0.9019608f);
                Name.text = Localization.GetString("tactics_level8");
                break;
            case 8:
                Bg.color = new Color(0.682353f,0.9333334f,0.9333334f);
                Name.text = Localization.GetString("tactics_level9");
                break;
            case 9:
                Bg.color = new Color(1f,0.8431373f,0);
                Name.text = Localization.GetString("tactics_level10");
                break;
            default:
                break;
        }
    }


    /// <summary>
    /// Shows the per-level increment in green and centres the label horizontally on the given node.
    /// x is the node's x minus half of relativeSize.x * _sizeX, y sits _sizeX below the node, and z
    /// is fixed at -150. Example: relativeSize.x 4 and _sizeX 20 give a width of 80 and a shift of
    /// -40.
    /// </summary>
    public void ResetLabel(Transform transform) {
        EffectLabel.text = DRAVEVANHelper.ColorConvertCSS(Color.green) + string.Format(CurrentTactics.Description, GetTacticsOnceEffect(CurrentTactics));
        EffectLabel.transform.localPosition = new Vector3(transform.localPosition.x - (EffectLabel.relativeSize.x * _sizeX) / 2, transform.localPosition.y - _sizeX, -150f);
    }

    /// <summary>
    /// Cumulative effect text; returns "0" when Effect or Level is zero. IDs 9, 10 and 12 show the
    /// level itself. ID 11 shows Level * 0.5 as a percentage (Level 7 gives "3.5%"). IDs 19, 22, 13
    /// and 21 scale Effect * Level by 0.1 and truncate to uint (Effect 25, Level 7 gives 17). Every
    /// other ID shows Effect * Level, shortened by ShortenNumberString.
    /// </summary>
    string GetTacticsEffect(Tactics tactics) {
        string value = "0";
        if (tactics.Effect *tactics.Level != 0) {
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
    /// Uses the same branches as GetTacticsEffect with the level fixed at one, giving what a single
    /// upgrade adds; ID 19 with Effect 25 gives 2.
    /// </summary>
    string GetTacticsOnceEffect(Tactics tactics) {
        string value = "0";
        if (tactics.Effect != 0) {
            if (tactics.ID == 9 || tactics.ID == 10 || tactics.ID == 12) {
                value = "1";
            } else if (tactics.ID == 11) {
                value = "0.5%";
            } else if (tactics.ID == 19) {
                value = ((uint)(tactics.Effect * 0.1f)).ShortenNumberString();
            } else if (tactics.ID == 22) {
                value = ((uint)(tactics.Effect * 0.1f)).ShortenNumberString();
            } else if (tactics.ID == 13) {
                value = ((uint)(tactics.Effect * 0.1f)).ShortenNumberString();
            } else if (tactics.ID == 21) {
                value = ((uint)(tactics.Effect * 0.1f)).ShortenNumberString();
            }else {
                value = ((uint)tactics.Effect).ShortenNumberString();
            }
        }
        return value;
    }

    /// <summary>
    /// DestroyImmediate removes the old map in the same frame, before the new prefab is added as an
    /// NGUI child. A repeated call with the same ID keeps the existing map and only sets _isSame.
    /// </summary>
    public void CreateStarMap(Tactics tactics) {
        if (CurrentTactics == null || CurrentTactics.ID != tactics.ID) {
            _isSame = false;
            if (_currentObject != null) {
                DestroyImmediate(_currentObject);
            }
            _currentObject = NGUITools.AddChild(gameObject, Prefabs[tactics.ID - 1]);
        } else {
            _isSame = true;
        }
    }
}
