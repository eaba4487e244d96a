/*
 * Counts down the tactics cooldown on a label and shows the default tactics caption once it
 * expires. The cooldown end is read when the object is enabled and compared with
 * Time.realtimeSinceStartup every frame.
 */
using UnityEngine;
using Assets.GameLogic.GameModules.TacticsModule;
using Assets.Core;
using Assets.Core.Helper;

public class TacticsCD : MonoBehaviour {

    private float _cdTime = 0;

    public UILabel Label;

    // Use this for initialization
    void Start () {
        if (Label == null) {
            Label = GetComponent<UILabel>();
        }
    }

    void OnEnable() {
        if (Module<TacticsModule>.Instance != null) {
            _cdTime = Module<TacticsModule>.Instance.TacticsCDTime;
        }
    }

    // Update is called once per frame
    void Update () {
        var currentTime = Time.realtimeSinceStartup;
        if (currentTime < _cdTime) {
            // Shows the remaining whole seconds, truncated: an end of 130.7 at time 100.2 shows
            // 30.
            Label.text = DRAVEVANHelper.Time2String((int)(_cdTime - currentTime));
        } else {
            if (TacticsView.Instance != null && TacticsView.Instance.Opened()) {
                // While the tactics view is open, the label is left as it is after expiry.
                return;
            }
            Label.text = Localization.GetString("mainui_tactics");
        }
        
    }
}
