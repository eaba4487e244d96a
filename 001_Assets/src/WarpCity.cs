/*
 * A single button whose role depends on the game state. Each FixedUpdate it reads the current
 * state. In showState it is a warp-to-city button; in the main-city state it opens the bible UI
 * and shows a highlight effect while CurrentBible is above zero; in any other state it is hidden
 * and cannot be clicked. A click in showState or the battle state starts a half-second fade and
 * calls Warp at its midpoint.
 */
using UnityEngine;
using Assets.GameLogic.GameModules.Worldmap;
using Assets.Core;
using CProto;
using Assets.Core.DataManager;

public class WarpCity : MonoBehaviour {

    public static WarpCity Instance;

    private const string _bibleState = "InMainCityState";
    private const string _battleState = "BattleState";

	public UISprite background;
    public UILabel label;
    public Collider collider;
    public string[] shutdownUIs;
    /*BibleView*/
    private bool _isElite;
    public GameObject EffectPrefab;
    public Transform Root;
    private GameObject _highLight;
    /// <summary>
    /// An empty showState stops FixedUpdate from changing the button at all.
    /// </summary>
    public string showState = "DungeonState";
    /**Bible***/
    public UILabel LabelBtn;
    public int CurrentBible = 0;

    

    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
    }

    void FixedUpdate()
    {
        if (!string.IsNullOrEmpty(showState))
        {
            var state = StateManager.Instance.CurrentState();
            if (state != null && state.IsState(showState))
            {
                EnableParticle(false);
                background.spriteName = "btn_warpcity";
                // Every physics step, the matching branch resets the sprite, scale, labels and
                // collider, so changes made elsewhere are overwritten.
                background.transform.localScale = new Vector3(135, 107, 1);
                label.enabled = true;
                LabelBtn.enabled = false;
                label.text = Localization.GetString("mainui_warpcity");
                background.enabled = true;
                label.enabled = true;
                collider.enabled = true;
            }
            else if (state != null && state.IsState(_bibleState))
            {

                if (CurrentBible > 0)
                {
                    EnableParticle(true);
                }
                else
                {
                    EnableParticle(false);
                }
                background.spriteName = "main_bible";
                background.transform.localScale = new Vector3(100, 100, 1);
                LabelBtn.enabled = true;
                label.enabled = false;
                LabelBtn.text = Localization.GetString("mainui_bible");
                background.enabled = true;
                collider.enabled = true;
            }
            else
            {
                EnableParticle(false);
                background.enabled = false;
                label.enabled = false;
                LabelBtn.enabled = false;
                collider.enabled = false;
            }
        }
    }

    void OnClick()
    {
        QUAinshowUI.OpenWar = false;
        var state = StateManager.Instance.CurrentState();
        if (state != null && state.IsState(showState))
        {
            // IsInvoking stops repeated clicks during the fade from queuing a second warp. With
            // time 0.5, Warp runs 0.25 seconds after the click.
            if (!IsInvoking("Warp"))
            {
                float time = 0.5f;
                IppManager.Instance.CreateImageEffect(null, "FadeInOutEffect", time);

                Invoke("Warp", time / 2);
            }
        }
        else if (state != null && state.IsState(_bibleState))
        {
            MainUI.Instance.ToggleUIBlock("BibleUI");
        }
        else if(state!=null && state.IsState(_battleState)) 
        {
            if (!IsInvoking("Warp"))
            {
                float time = 0.5f;
                IppManager.Instance.CreateImageEffect(null, "FadeInOutEffect", time);

                Invoke("Warp", time / 2);
            }
        }
    }

    /// <summary>
    /// After the warp, a hide notice is queued for each name in shutdownUIs, and the countdown UI
    /// is closed.
    /// </summary>
    void Warp()
    {
        UIMsgCenter.HideModuleState();
        Module<WorldmapModule>.Instance.WarpMainCity();

        foreach (var ui in shutdownUIs)
        {
            Module<Assets.GameLogic.GameModules.MessageModule.MessageModule>.Instance.MessageMgr.addNotifyString(ui, Assets.GameLogic.GameModules.MessageModule.NotifyType._hideUI);
        }


        MainUI.Instance.ShowUIBlock("CountDownUI", false);
    }
    /*Bible***/
    public void EnableParticle(bool enable)
    {
        // Creates the effect under Root only once and destroys it when disabled, so per-frame
        // calls never stack copies. Nothing happens while Root is unset.
        if (Root != null)
        {
            if (enable)
            {
                if (_highLight == null)
                {
                    _highLight = NGUITools.AddChild(Root.gameObject, EffectPrefab);
                }
            }
            else
            {
                if (_highLight != null)
                {
                    GameObject.DestroyImmediate(_highLight);
                    _highLight = null;
                }
            }
        }
    }
}
