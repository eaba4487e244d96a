/*
 * Main-UI button that shows either the first running activity or a generic activities label, and
 * opens or enters it on click. InitialActivityButton caches the sliced sprite and subscribes
 * ActivityStateChange to ActivityManager's _activityStateChange, and OnDestroy removes that
 * subscription. Each state change stores the chosen activity's id in nOpenedAct and adds or
 * removes a highlight effect. OnClick opens the Activity panel when nOpenedAct is 0, and otherwise
 * requests entry into that activity, confirming first for the listed ids while a multiplayer view
 * is minimized.
 */
using UnityEngine;
using System.Collections.Generic;

using Assets.GameLogic.GameModules.ActivityModule;
using Assets.GameLogic.GameModules.TeachingModule;

public class ActivityButton : MonoBehaviour
{
    /// <summary>
    /// A value of 0 means no qualifying activity, so a click opens the Activity panel instead.
    /// </summary>
    private uint nOpenedAct = 0;
    public UILabel _lable = null;
    public int activityType = 0;
    private GameObject goHighlight = null;
	private UISlicedSprite spriteBtn = null;
    public bool IsActivity = false;
    // Use this for initialization
    void Start()
    {

    }
    public void InitialActivityButton()
    {
        spriteBtn = (UISlicedSprite)gameObject.GetComponentInChildren<UISlicedSprite>();
        ActivityManager.Instance._activityStateChange += ActivityStateChange;
        IsActivity = true;
    }
	void OnDestroy()
	{
        if (ActivityManager.Instance != null)
        {
            ActivityManager.Instance._activityStateChange -= ActivityStateChange;
        }
    }
	
    // Update is called once per frame
    void Update()
    {


    }

    public void OnClick()
    {
        // IsActivity becomes true only through InitialActivityButton; without that call, clicks
        // open NewRewardUI.
        if (IsActivity == true)
        {
            TeachingManager tm = TeachingManager.Instance;
            if (tm.Prompt == PromptType._activity)
            {
                TeachingManager.Instance.UpdatePrompt();
            }

            ActivityManager.Instance.openActivityType = activityType;
            if (nOpenedAct == 0)
            {
                MainUI.Instance.ToggleUIBlock("Activity");
            }
            else if (ActivityManager.Instance.isMinimized)
            {
                // This id list matches the one in ActItem.OnClick. These ids show the minimize
                // confirmation before EnsureToggle enters the activity.
                if (nOpenedAct == 1 || nOpenedAct == 2 || nOpenedAct == 3 || nOpenedAct == 4 || nOpenedAct == 5
                    || nOpenedAct == 6 || nOpenedAct == 7 || nOpenedAct == 101
                    || nOpenedAct == 200 || nOpenedAct == 201 || nOpenedAct == 10001 || nOpenedAct == 10)
                {
                    UIMsgCenter.MsgBox(Localization.GetString("Multi_Minimize_Toggle_Tip"), UIMsgBox.ButtonType.YESNO, EnsureToggle, null, null);
                }
                else
                {
                    ActivityManager.Instance.RequestEnterActivity(nOpenedAct);
                }
            }
            else
            {
                ActivityManager.Instance.RequestEnterActivity(nOpenedAct);
            }
        }
        else
        {
            MainUI.Instance.ToggleUIBlock("NewRewardUI");
        }
    }

    public void EnsureToggle(UIMsgBox.Result result)
    {
        if (result.ResultID == UIMsgBox.ResultType.YES)
        {
            MainUI.Instance.MiniMultiClose();
            ActivityManager.Instance.RequestEnterActivity(nOpenedAct);
        }

    }

    public void ActivityStateChange(List<STActivityInfo> actInfoData)
    {
        // State is reset on every change, so a list with no qualifying entry restores the default
        // label, icon and id 0.
        nOpenedAct = 0;
        _lable.text = Localization.GetString("mainui_activities");
        if (activityType == 1)
        {
            _lable.text = Localization.GetString("mainui_alldayactivities");
        }
        bool challenging = false;
        string spName = "main_activities";
        foreach (STActivityInfo info in actInfoData)
        {
            // The loop stops at the first open, timed entry that is not in start state 2 and has
            // dontShowInMainUI 0, so list order decides which activity is shown.
            if (info.bOpen && !info.bAllDay && info.nStartState != 2&&info.dontShowInMainUI == 0)
            {
                challenging = true;
                nOpenedAct = info.nBaseId;
                _lable.text = info.strName;
                spName = info.strIcon;
                break;
            }
        }
        spriteBtn.spriteName = spName;
        if (challenging == true)
        {
            if (goHighlight == null)
            {
                goHighlight =
                    NGUITools.AddChild(gameObject, ResourceMgr.Load("Prefabs/Effect/UI/huodong") as GameObject);
                // The highlight is created once and starts with the button's active state. It is
                // destroyed only when no activity qualifies.
                goHighlight.SetActiveRecursively(gameObject.active);
                goHighlight.transform.localPosition = new Vector3(0, 0, -1);
            }
        }
        else
        {
            if (goHighlight != null)
            {
                Destroy(goHighlight);
                goHighlight = null;
            }
        }
    }
}
