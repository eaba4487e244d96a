/*
 * Runs the activity window. Opening it subscribes to activity-time, state, enter and
 * delayed-reward events, requests server activity times and the delayed-reward list, and builds
 * the list from the manager's current info; closing undoes the subscriptions and empties the list.
 * The shown list is filtered by the manager's openActivityType. A request to enter an activity
 * either queries settlement results or opens the matching UI block. Activity times from the server
 * are kept in static fields, so they stay readable through the class without an instance.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Assets.GameLogic.GameModules.ActivityModule;
using CProto;
using Assets.Core;
using Assets.GameLogic.GameModules.CharacterModule;
using Assets.GameLogic.GameModules.ServerTime;

public class ActivityView : MonoBehaviour
{

    public ActivityList ActList;

    public static ActivityView Instance = null;

    /// <summary>
    /// Replaced as a whole on every activity-time message; TimeOfGetAvtivityTimeInfo records when.
    /// </summary>
    public static List<ActTimeInfo> AvtivityTimeInfo = new List<ActTimeInfo>();

	public GameObject DelayedRewardBtn;

    private void Awake() 
    {
        Instance = this;
    }


    public void OnUIToggle(UIBlock ui)
    {
        if (ui.Opened)
        {
            // The handler is attached before the time request is sent, so the reply is caught.
            LoadEvent();
            GetServerTimeManager.SendActivityTimeMsg();
            Module<ActivityManager>.Instance._activityStateChange += ActivityStateChange;
            Module<ActivityManager>.Instance._enteredActivity += OnEnterAct;
            Module<ActivityManager>.Instance._requestEnterActivity += OnRequestEnterAct;
            List<STActivityInfo> listInfo = Module<ActivityManager>.Instance.GetActInfo();
            // Builds the list right away from cached info instead of waiting for a state-change
            // event.
            ActivityStateChange(listInfo);
            Module<ActivityManager>.Instance.OnRequestDelayedRewardActivityListEvent += RefreshDelayedRewardBtn;
            Module<ActivityManager>.Instance.RequestDelayedActivitiesList();
            // Hidden on open; RefreshDelayedRewardBtn shows it when the manager reports a delayed
            // reward as available.
            DelayedRewardBtn.SetActive(false);
        }
        else
        {
            Module<ActivityManager>.Instance._activityStateChange -= ActivityStateChange;
            Module<ActivityManager>.Instance._enteredActivity -= OnEnterAct;
            Module<ActivityManager>.Instance._requestEnterActivity -= OnRequestEnterAct;
            // A count of zero destroys every item in the list.
            ActList.ResetRewardCount(0);

            Module<ActivityManager>.Instance.OnRequestDelayedRewardActivityListEvent -= RefreshDelayedRewardBtn;
            CloseEvent();
        }
    }

    public void OnRequestEnterAct(STActivityInfo actInfo)
    {
        // A closed activity, or one whose nStartState is 2, goes to settlement queries. The gang
        // boss has its own query; any other activity uses the world boss query with its base id.
        if ((actInfo.bOpen == false) || (actInfo.nStartState == 2))
        {
            if (actInfo.queryString == "gangboss")
            {
                Module<ActivityManager>.Instance.QueryGangBossSettle();
            }
            else
            {
                Module<ActivityManager>.Instance.QueryWorldBossSettle((int)actInfo.nBaseId);
            }
        }
        else
        {
            if (actInfo.queryString == "babel")
            {
                uint version = Module<CharacterManager>.Instance.MasterPlayer().GetAttribute(CONSTANT.Version);
                // The Version attribute must lie inside minLevel..maxLevel inclusive; otherwise
                // nothing opens.
                if (version >= actInfo.minLevel && version <= actInfo.maxLevel)
                {
                    MainUI.Instance.ToggleUIBlock("BabelUI");
                }
            }
            if (actInfo.queryString == "newgangbattle")
            {
                if (actInfo.bOpen == false)
                {
                    UIMsgCenter.Notify(Localization.GetString("activity_warning_close"), false);
                }
                else
                {
                    MainUI.Instance.ToggleUIBlock("TransitionAGImperialUI");
                }

            }
        }
       
    }

    

    public void ActivityStateChange(List<STActivityInfo> actInfoData)
    {
        List<STActivityInfo> activityList = new List<STActivityInfo>();
        // Type 0 keeps only entries whose queryString is empty or one of the listed keys. Any
        // other type keeps only all-day activities.
        if(Module<ActivityManager>.Instance.openActivityType == 0)
        {
            foreach (STActivityInfo data in actInfoData)
	        {
                if (data.queryString == string.Empty || 
                    data.queryString == "gangboss" || 
                    data.queryString == "gangbattleshow" || 
                    data.queryString == "babel" || 
                    data.queryString == "newgangbattle" ||
                    data.queryString == "queshow")
                 {
                     activityList.Add(data);
                 }
	        }
        }
        else
        {
            foreach (STActivityInfo data in actInfoData)
            {
                if (data.bAllDay)
                {
                    activityList.Add(data);
                }
            }
        }

        
        ActList.InitialList(activityList);
    }

    public void OnEnterAct()
    {
        // The Activity block is toggled only while this object is active.
        if (gameObject.active)
        {
            MainUI.Instance.ToggleUIBlock("Activity");
        }
    }

    public void RefreshList(List<STActivityInfo> list)
    {
        ActList.InitialList(list);
    }

	private void OnDelayedRewardClick()
	{
		MainUI.Instance.ShowUIBlock("ActivityDelayedReward", true);
	}

	private void RefreshDelayedRewardBtn()
	{
		bool available = Module<ActivityManager>.Instance.DelayedRewardActivityAvailable();
		DelayedRewardBtn.SetActive(available);
	}

    #region -- 活动时间 --

    public static DateTime TimeOfGetAvtivityTimeInfo;
    private void LoadEvent()
    {
        Module<GetServerTimeManager>.Instance.Event_ActivytyTime += GetActivityTimeInfo;
    }

    private void CloseEvent()
    {
        Module<GetServerTimeManager>.Instance.Event_ActivytyTime -= GetActivityTimeInfo;
    }

    private void GetActivityTimeInfo(List<ActTimeInfo> Info)
    {
        // Local clock time when the reply arrived.
        TimeOfGetAvtivityTimeInfo = DateTime.Now;

        AvtivityTimeInfo.Clear();
        for (int i = 0; i < Info.Count; i++)
        {
            AvtivityTimeInfo.Add(Info[i]);
        }
    }

    #endregion

}
