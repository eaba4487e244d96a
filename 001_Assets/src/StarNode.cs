/*
 * One clickable star on the map, shown in one of the three states set by Reset: opened, next or
 * locked. Clicking a next or locked node stores a goal level on the map and starts an upgrade
 * through TacticsView, while clicking an opened node only shows a tip. Reset also resizes the
 * collider and, for the next node, moves StarManager's effect label onto this node.
 */
using UnityEngine;
using Assets.Core.Helper;
using Assets.GameLogic.GameModules.TeachingModule;
using Assets.GameLogic.GameModules.TacticsModule;


public class StarNode:MonoBehaviour {

    public UISlicedSprite PointBg;

    public UISlicedSprite LineBg;

    public BoxCollider Collider;

    public GameObject ShowNext;
    public GameObject Lighten;

    int _nodeIndex;
    public int NodeIndex {
        get {
            return _nodeIndex;
        }
    }

    /// <summary>
    /// 1.opened  2.next  3.none
    /// </summary>
    public int State = 0;

    void Awake() {
        ShowNext.SetActiveRecursively(false);
        Lighten.SetActiveRecursively(false);
    }

    void Start() {
    }

    void OnClick() {
        Debug.Log("触发效果");
        if (State == 2) {
            // The goal level is tier * 10 + node index. For PreLevel 2 and node 5 that is 25,
            // which StarMap.ResetMap compares against after each upgrade.
            TacticsView.Instance.StarManager.CurrentStarMap.GoalLevel = TacticsView.Instance.StarManager.CurrentStarMap.PreLevel * 10 + _nodeIndex;
            OpenNode();
        } else if (State == 1) {
            string showString = Localization.GetString("tactics_state1");

            UITextTip.Instance.ShowText(showString);
        } else {
            // Locked nodes take the same path and set the goal to their own position.
            TacticsView.Instance.StarManager.CurrentStarMap.GoalLevel = TacticsView.Instance.StarManager.CurrentStarMap.PreLevel * 10 + _nodeIndex;
            OpenNode();
        }
    }

    public void OpenNode() {

        // During the tactics teaching prompt in the TypeA view, the prompt then moves to the close
        // button and the teaching step advances.
        TacticsView.Instance.OnUpgradeStar();

        TeachingManager _teach = Assets.Core.Module<Assets.GameLogic.GameModules.TeachingModule.TeachingManager>.Instance;
        if (_teach.Prompt == PromptType._tactics && TacticsView.Instance.tacticsType == TacticsModule.TacticsType.TypeA) {
            GameObject button_Close = DRAVEVANHelper.GetChildRecursively(TacticsView.Instance.gameObject, "btn_Close").gameObject;
            Assets.Core.Module<Assets.GameLogic.GameModules.TeachingModule.TeachingManager>.Instance.showHorizonPrompt(button_Close, 130, Assets.GameLogic.GameModules.TeachingModule.showMode._left, 0, Assets.GameLogic.GameModules.TeachingModule.ArrowLocation.noSpecify);
            _teach.setHorizonText(Localization.GetString("teach_close"));
            _teach.UpdatePrompt();
        }
    }

    /// <summary>
    /// The index stored here is what OnClick uses to compute the goal level.
    /// </summary>
    public void Reset(int state, int index) {
        _nodeIndex = index;
        Lighten.SetActiveRecursively(false);
        State = state;

        switch (State) {
            case 1:
                PointBg.spriteName = "star_pointHL";
                LineBg.spriteName = "star_lineHL";
                Lighten.SetActiveRecursively(false);
                ShowNext.SetActiveRecursively(false);
                ResetCollider(false);
                break;

            case 2:
                PointBg.spriteName = "star_point";
                LineBg.spriteName = "star_line";

                Lighten.SetActiveRecursively(false);
                ShowNext.SetActiveRecursively(true);
                // The next node gets a 200 x 200 collider so it is easier to hit; opened and
                // locked nodes get 60 x 60.
                ResetCollider(true);

                // Repositions the shared effect label under this node.
                TacticsView.Instance.StarManager.ResetLabel(transform);
                break;
            case 3:
                PointBg.spriteName = "star_point";
                LineBg.spriteName = "star_line";

                Lighten.SetActiveRecursively(false);
                ShowNext.SetActiveRecursively(false);
                ResetCollider(false);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Looks up the BoxCollider on this object and sets its size.
    /// </summary>
    void ResetCollider(bool para) {
        var collider = gameObject.GetComponent<BoxCollider>();
        if (para) {
            collider.size = new Vector3(200, 200, 10);
        } else {
            collider.size = new Vector3(60, 60, 1f);
        }

    }

    void Update() {
    }
}
