/*
 * Fills one activity-list entry from an STActivityInfo and, when the entry sits under an object
 * named Activity, keeps a countdown label up to date each frame. SetInfo must run before Start,
 * because Start copies nBaseId into the countdown clone's name and into ID. Update then matches
 * that name against ActivityView.AvtivityTimeInfo and recomputes the remaining seconds. OnClick
 * either opens the multiplayer scene or asks ActivityManager to enter the activity. If a
 * multiplayer view is minimized, some ids ask the player to confirm first.
 */
using System;
using System.Text;
using UnityEngine;

using Assets.Core.Helper;
using Assets.GameLogic.GameModules.ActivityModule;

public class ActItem : MonoBehaviour
{
    public UILabel name;
    public UILabel   opened;
    public UILabel    desc;
    public UILabel duration;
    public UISprite    icon;
	public UISlider  hpBar;

    private uint nBaseId = 0;	
	
	private GameObject goTime = null;
	private int start = 0;	
	private uint ID = 0;
	private int timeInfo = 0;
	
    void Start()
    {
		// The layout changes and the countdown clone apply only when the grandparent is named
		// Activity. Update tests the same name and duration text, so it reads goTime only where
		// this block could have created it.
		if(gameObject.transform.parent.parent.name == "Activity")
		{
	        name.transform.localPosition = new Vector3(-1, 65, -25);
	        icon.transform.localPosition = new Vector3(0.5f, 2f, -38);
	        hpBar.transform.localPosition = new Vector3(-305, 10.5f, -29);
	
	        if (icon.spriteName == "act_boss_robot")
	        {
	            icon.transform.localScale = new Vector3(99, 96, 1);
	        }
			
			if(duration.text != "Whole Day")
			{
				// Cloning the name label gives the countdown the same label component and style.
				// The clone is named after nBaseId so that timeUpdate can find its
				// AvtivityTimeInfo record by m_ActID.
				goTime = (GameObject)Instantiate(name.gameObject);
				goTime.transform.parent = transform;
				goTime.transform.localPosition = new Vector3(-250,-99,0);
				goTime.transform.localScale = new Vector3(22, 22, 1);
				goTime.name = nBaseId.ToString();
				ID = nBaseId;
			}
		}
    }
	
	void Update()
	{
		if(gameObject.transform.parent.parent.name == "Activity" && duration.text != "Whole Day")
		{
			if(ActivityView.AvtivityTimeInfo.Count != 0)
				timeUpdate();
			else
			{
				goTime.GetComponent<UILabel>().text = string.Empty;		
			}
		}
	}
	
	void timeUpdate()
	{
		for(int i = 0; i < ActivityView.AvtivityTimeInfo.Count; i++)
		{
			if(goTime.name == ActivityView.AvtivityTimeInfo[i].m_ActID.ToString())
			{
				// Remaining seconds are the server rest time minus the seconds since
				// ActivityView.TimeOfGetAvtivityTimeInfo, rounded to a whole number. For example,
				// a rest time of 3000 fetched 120.4 s ago gives 2880.
				int TimeInfo = (int)ActivityView.AvtivityTimeInfo[i].m_dwRestTime;
				double span = System.DateTime.Now.Subtract(ActivityView.TimeOfGetAvtivityTimeInfo).TotalSeconds;
				timeInfo = TimeInfo - System.Convert.ToInt32(span);
				if(ActivityView.AvtivityTimeInfo[i].m_dwRestTime == 90000)
				{
					goTime.GetComponent<UILabel>().text = Localization.GetString("Time_Color_1")
														 + Localization.GetString("activity_servertime_update");
				}
				
				if(ID == ActivityManager.ActivityID && ActivityManager.ActivityStart == 1)
				{
					goTime.GetComponent<UILabel>().text = Localization.GetString("Time_Color_1")
														 + Localization.GetString("activity_servertime_update");
				}
				
				
				// Later writes replace earlier ones, so the last matching branch wins. At exactly
				// 600, both bands match and Time_Color_3 is shown. A rest time of 90000, or the
				// current activity once it has started, keeps the update text until timeInfo drops
				// to 0 or below.
				else if(ActivityView.AvtivityTimeInfo[i].m_dwRestTime != 90000)
				{
					goTime.GetComponent<UILabel>().text = Localization.GetString("Time_Color_1") + "- " 
																  + DRAVEVANHelper.Time2String(timeInfo);
					
					// For example, timeInfo 2880 falls in the 600 to 3600 band, so the
					// Time_Color_2 prefix replaces the Time_Color_1 text set just above.
					if(timeInfo <= 3600 && timeInfo >= 600)
					{
					goTime.GetComponent<UILabel>().text = Localization.GetString("Time_Color_2") + "- " 
																+ DRAVEVANHelper.Time2String(timeInfo);
					}
					
					if(timeInfo <= 600 && timeInfo >= 1)
					{
						goTime.GetComponent<UILabel>().text = Localization.GetString("Time_Color_3") + "- " 
																+ DRAVEVANHelper.Time2String(timeInfo);
					}
				}
		
				// This is checked last, so for the matched record a remainder of 0 or less ends
				// with the activity_wait text whatever was written before.
				if(timeInfo <= 0)
				{
					goTime.GetComponent<UILabel>().text = Localization.GetString("Time_Color_1") + Localization.GetString("activity_wait");
				}
			}
		}
	}

    public void SetInfo(STActivityInfo info)
    {
        name.text = info.strName;
        // The HP bar is shown only for gangboss entries, and the check below hides it again unless
        // the status text is activity_open.
        hpBar.gameObject.SetActiveRecursively(info.queryString == "gangboss");
		         
        opened.text = info.bOpen ? Localization.GetString("activity_open")
                                 : Localization.GetString("activity_close");
        if (info.nStartState == 2)
        {
            opened.text = Localization.GetString("activity_bosskilled");
        }
        if (opened.text != Localization.GetString("activity_open"))
        {
            hpBar.gameObject.SetActiveRecursively(false);
        }

        hpBar.sliderValue = info.nHPPercent/100.0f;
        desc.text = info.strDesc;
        // Start and end times pack a leading part, a two-digit month and a two-digit day. For
        // example, 30512 gives 3, 5 and 12. For gangbattleshow entries the leading part is used as
        // a weekday key.
        uint year = (info.nStartTime / 10000);
        uint startMon = ((info.nStartTime - year * 10000) / 100);
        uint startDay = ((info.nStartTime - year * 10000) % 100);
        uint endYear = info.nEndTime / 10000;
        uint endMon = ((info.nEndTime - endYear * 10000) / 100);
        uint endDay = ((info.nEndTime - endYear * 10000) % 100);

        // Crossing is judged on month and day only. For example, start month 12 day 28 with end
        // month 1 day 3 picks the crossday format.
        bool crossday = false;
        if (startMon > endMon)
            crossday = true;
        else if (startMon == endMon && startDay > endDay)
            crossday = true;
        if (info.bAllDay)
            duration.text = Localization.GetString("activity_allday");
        else
        {
            if (crossday)
                duration.text = String.Format(Localization.GetString("activity_duration_crossday"),
                startMon, startDay, endMon, endDay);
            else
                duration.text = String.Format(Localization.GetString("activity_duration"),
startMon, startDay, endMon, endDay);
            if (info.queryString == "gangbattleshow")
            {	           
                duration.text = Localization.GetString("week") + Localization.GetString("day_"+year) + 
								String.Format(Localization.GetString("activity_duration_time"),
                              startMon, startDay, endMon, endDay);
            }
        }

        nBaseId = info.nBaseId;
        icon.spriteName = info.strIcon;
        // Status and duration turn white only when the activity is open and the player's Version
        // attribute lies between minLevel and maxLevel inclusive. Otherwise both are red.
        uint ver = Assets.GameLogic.GameModules.CharacterModule.CharacterManager.Instance.MasterPlayer().GetAttribute(CProto.CONSTANT.Version);
        if (info.bOpen && ver >= info.minLevel && ver <= info.maxLevel)
        {
            opened.color = Color.white;
            duration.color = Color.white;
        }
        else
        {
            opened.color = Color.red;
            duration.color = Color.red;
        }
    }

    void OnClick()
    {
        if (opened)
        {
            // Multiplayer-dungeon activities open the multiplayer scene, request its info and
            // store nBaseId in MultiplayerDate.ActiveID, instead of entering directly.
            if (ActivityManager.Instance.GetActivityDataByID((short)nBaseId).MultiPlayerDungeon == 1)
            {
                MainUI.Instance.ToggleUIBlock("MultiplayerUIScene");
                ActivityManager.Instance.SendMulityplayerGetInfoCS(nBaseId);
                MultiplayerDate.ActiveID = nBaseId;
            }
            else
            {
                if (ActivityManager.Instance.isMinimized)
                {
                    STActivityInfo tmp = ActivityManager.Instance.LookupActInfo((int)nBaseId);
                    if (tmp.bOpen)
                    {
                        // For these ids the player must confirm a YES/NO box. EnsureToggle then
                        // closes the minimized multiplayer view before entering.
                        if (nBaseId == 1 || nBaseId == 2 || nBaseId == 3 || nBaseId == 4 || nBaseId == 5
                            || nBaseId == 6 || nBaseId == 7 || nBaseId == 101
                            || nBaseId == 200 || nBaseId == 201 || nBaseId == 10001 || nBaseId == 10)
                        {
                            UIMsgCenter.MsgBox(Localization.GetString("Multi_Minimize_Toggle_Tip"), UIMsgBox.ButtonType.YESNO, EnsureToggle, null,null);
                        }
                        else
                        {
                            ActivityManager.Instance.RequestEnterActivity(nBaseId);
                        }
                    }

                }
                else
                {
                    ActivityManager.Instance.RequestEnterActivity(nBaseId);
                }
            }
        }	
    }
	/// <summary>
	/// Only a YES result acts; any other answer enters nothing.
	/// </summary>
	void EnsureToggle(UIMsgBox.Result result)
	{
		if(result.ResultID == UIMsgBox.ResultType.YES)
		{	
			MainUI.Instance.MiniMultiClose();
			ActivityManager.Instance.RequestEnterActivity(nBaseId);
		}

	}
}
