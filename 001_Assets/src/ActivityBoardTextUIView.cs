/*
 * Shows the title and body text of the activity board. Opening its block subscribes to the
 * manager's text event and requests the text. Closing unsubscribes and, if a main city module
 * exists, refreshes its quest state. Each frame the collider follows the panel's clip position.
 */
using UnityEngine;
using CProto;
using Assets.Core;
using Assets.Core.Helper;
using Assets.GameLogic.GameModules.ActivityBoardModule;
using Assets.GameLogic.GameModules.MainCityModule;

public class ActivityBoardTextUIView : MonoBehaviour
{
    public UILabel lbl_title;
    public UILabel lbl_content;

    public UIPanel ui_panel;
    public BoxCollider collider;

    public static ActivityBoardTextUIView Instance;

    void Awake()
    {
        Instance = this;
    }

	void Start () {
	}
	
    public void OnUIToggle(UIBlock ui)
    {
        if (ui.Opened)
        {
            // Subscribed before the request so the reply reaches RefreshTextList.
            Module<ActivityBoardManager>.Instance.RefreshTextEvent += RefreshTextList;
            Module<ActivityBoardManager>.Instance.RequestText();
        }
        else
        {
            Module<ActivityBoardManager>.Instance.RefreshTextEvent -= RefreshTextList;
            if (Module<MainCityModule>.Instance != null)
            {
                Module<MainCityModule>.Instance.InteractiveUnitMgr.updateQuestState();
            }
        }
    }

	// Update is called once per frame
	void Update () {
        // 滚动列表，变更碰撞体
        Vector3 vec = collider.center;
        // Only the y of the center changes, copied from the clip range so the collider tracks the
        // scrolled content.
        collider.center = new Vector3(vec.x, ui_panel.clipRange.y, vec.z);
	}

    void RefreshTextList(CMD_ACTIVITYBOARD_TEXTSC info)
    {
        lbl_title.text = DRAVEVANHelper.ConvertToString(info.m_Title);
        lbl_content.text = DRAVEVANHelper.ConvertToString(info.m_szDesc);
    }
}
