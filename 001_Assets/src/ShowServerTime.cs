/*
 * Displays a running server clock. Awake subscribes GetTimeInfo to the server-time update event
 * and sends a request. Each reply stores the seconds since midnight and the local moment the reply
 * arrived. Update adds the local seconds elapsed since then and formats the result with the month
 * name and the day.
 */
using UnityEngine;
using Assets.Core.Helper;
using Assets.GameLogic.GameModules.ServerTime;
using Assets.Core;
using static Assets.GameLogic.GameDefines;
using Assets.Core.DataManager;
using System;

public class ShowServerTime : MonoBehaviour {
    /// <summary>
    /// Seconds since midnight from the last valid reply. The starting value of 90000 is above
    /// 86400, so Update shows nothing until a valid reply arrives.
    /// </summary>
    public static uint serverSecond = 90000;

    public UILabel ShowTime;

    private float currentTime = 0;
    private string Day;
    private string Month;
    
    void Awake()
    {
        this.gameObject.transform.localPosition = new Vector3(0, 0, 0);
        LoadEvent();
    }

	// Update is called once per frame
	void Update () 
    {
		// Whole seconds since the last reply or midnight rollover. TimeOfGetTimeInfo is static, so
		// every instance shares it.
		double n=DateTime.Now.Subtract(TimeOfGetTimeInfo).TotalSeconds;
		currentTime=System.Convert.ToInt32(n);

        if (serverSecond <= 86400)
        {
            // When the hour reads "24", the day has rolled over. For example, 86000 plus 400
            // seconds elapsed gives 86400. The clock then resets to midnight and the month and day
            // strings are reloaded.
            if (DRAVEVANHelper.Time3String((int)(serverSecond + currentTime)).Substring(0, 2) != "24")
            {
                ShowTime.text = Localization.GetString("Server_Time") + "   " + System.Enum.GetName(typeof(Date), int.Parse(Month.Substring(0, 2))) + "-" + Day + " " + DRAVEVANHelper.Time2String((int)(serverSecond + currentTime));
            }
            else
            {
                serverSecond = 0;
                currentTime = 0;
                TimeOfGetTimeInfo = DateTime.Now;
                Month = DRAVEVANHelper.GetTimeDateMDayString();
			    Day = DRAVEVANHelper.GetTimeDateString();
            }
        }
	}

    void LoadEvent()
    {
        Debug.Log("装载时间事件");

        Day = DRAVEVANHelper.GetTimeDateString();
        Module<GetServerTimeManager>.Instance.Event_ServerTime_Update += GetTimeInfo;
        GetServerTimeManager.SendServerTimeMsg();
    }

    private void GetTimeInfo(uint Second)
    {
		Month=DRAVEVANHelper.GetTimeDateMDayString();
        Debug.Log("客户端回收时间消息"+Second);
        Day = Month.Substring(Month.Length - 3).Substring(1,2);
        
		TimeOfGetTimeInfo = DateTime.Now;

        // Values above 86400 are only logged. The previous base stays in place, but the reply time
        // and date strings above have already been updated.
        if (Second <= 86400)
        {
            serverSecond = Second;
        }
        else
        {
            Debug.Log("时间溢出已超过86400");
        }
    }

    public static DateTime TimeOfGetTimeInfo;
}
