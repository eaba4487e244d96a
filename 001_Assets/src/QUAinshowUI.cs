/*
 * Runs a Unity panel for an event in which the player joins fights, reads fight logs, replays a
 * logged fight and sees a ranking by win streak. OnUIToggle opens the panel in a fixed order:
 * InitTime turns the time stamp taken by WarInfo into a remaining cooldown, Init resets the labels
 * and subscribes five QUAinshowManager events, and OpenUIinfo fills in the reward data last stored
 * by UIInfo. The event handlers keep their data in static fields, so logs, ranking and cooldown
 * survive while the panel is closed. Update counts the join wait and the cooldown down each frame.
 * JoinWar, LookWar and the close handlers send their requests through QUAinshowManager.
 */
using UnityEngine;
using System.Collections.Generic;
using Assets.Core;
using Assets.Core.DataManager;
using Assets.GameLogic.Data;
using Assets.GameLogic.GameModules.Worldmap;
using System.Text;
using Assets.GameLogic.Net;
using Assets.GameLogic.GameModules.PackModule;
using Assets.GameLogic.GameModules.CharacterModule;
using Assets.GameLogic.GameModules.QUAinshowModule;


public class QUAinshowUI : MonoBehaviour
{

    /// <summary>
    /// Sprite name prefixes used by wordui so that prefix plus icon ID always spells four digits:
    /// icon 7 gives "item0007", 42 gives "item0042", 512 gives "item0512", 1234 gives "item1234".
    /// </summary>
    private const string ITEM_NUMBER_0 = "item";
    private const string ITEM_NUMBER_1 = "item0";
    private const string ITEM_NUMBER_2 = "item00";
    private const string ITEM_NUMBER_3 = "item000";
    /// <summary>
    /// Names longer than MAX_NAME are cut to NAME_LENGTH characters plus "...": a 14-character name
    /// shows as 12 characters and "...", while a 13-character name stays whole.
    /// </summary>
    private const int NAME_LENGTH = 12;
    private const int MAX_NAME = 13;
    /// <summary>
    /// Streak value treated as the top streak: OpenUIinfo shows the QUA_Show_OY notice when
    /// WinValues equals it, and ranking rows at this value with zero counts use the QUA_Show_RANK2
    /// format.
    /// </summary>
    private const int MAX_WIN = 7;
    public UILabel JoinTimes;
    /// <summary>
    /// Log rows, filled by position: entry i of the shown log list goes into Poster_lab[i], so a
    /// log list longer than this list makes the indexing throw.
    /// </summary>
    public List<UILabel> Poster_lab = new List<UILabel>();
    public UILabel CONTimes;
    public UISprite reward1_sp;
    public UISprite reward2_sp;
    public UILabel reward1_lab;
    public UILabel reward3_lab;
    public UILabel Winreward;
    public UILabel Log_lab;
    public UILabel time_lab;
    /// <summary>
    /// Ranking rows, indexed the same way as rankInfoClass.Alluser in Init and RankInfo; both lists
    /// need at least as many labels as there are ranked users.
    /// </summary>
    public List<UILabel> rankName = new List<UILabel>();
    public List<UILabel> rankValues = new List<UILabel>();
    public UILabel Myrank;
    public UILabel MyrankName;
    public UILabel MyrankValues;
    public GameObject Rank;
    public UILabel timeLabel;
    /// <summary>
    /// Time.time at the moment the panel opened, used only inside InitTime and zeroed there.
    /// </summary>
    private float time_point_1 = 1;

    /// <summary>
    /// Seconds that have passed between WarInfo and the last panel open; Update runs the cooldown
    /// branch only while this is no larger than _CDTime.
    /// </summary>
    private float time_point_2 = 1;

    /// <summary>
    /// True from WarInfo until the cooldown reaches zero in Update; while it is set, JoinWar and
    /// LookWar refuse with notices.
    /// </summary>
    private bool check_CD = false;
    /// <summary>
    /// Milliseconds shown while a join request is pending; JoinWar and EnsureCharge reset it to
    /// 1000, and Update raises it by each frame's duration.
    /// </summary>
    private uint waitJoinTime = 1000;//等待时间1000毫秒
    /// <summary>
    /// Remaining cooldown in milliseconds, set by InitTime and reduced frame by frame in Update.
    /// </summary>
    private uint WarTime;
    private string battleScene = "BattleScene_posuichengzhan";
    public static QUAinshowUI Instance;

    /// <summary>
    /// Becomes join once a join message is sent and goes back to NULL in WarInfo, Init and
    /// OnLeaveClose; while it is join, MyLog, JoinWar and LookWar refuse.
    /// </summary>
    private cdstate e_CDstate = cdstate.NULL;
    private DataManager<ItemData> _ItemData = new DataManager<ItemData>();

    /// <summary>
    /// Cooldown length in seconds, as received by WarInfo.
    /// </summary>
    private static float _CDTime = 1;

    /// <summary>
    /// Time.time stamp taken by WarInfo; InitTime uses it and then sets it to 0, so a later open
    /// without a new WarInfo skips the recomputation and keeps the last WarTime.
    /// </summary>
    private static float time_point_0 = 1;


    /// <summary>
    /// Static fight logs (all fights and the player's own), replaced by reference in WarLogInfo and
    /// cleared by the close handlers.
    /// </summary>
    private static List<QUAinshowLogClass> LogInfoList = new List<QUAinshowLogClass>();
    private static List<QUAinshowLogClass> MyLogInfoList = new List<QUAinshowLogClass>();
    private static string st_Winreward = string.Empty;
    /// <summary>
    /// True while the five manager events are subscribed; it also gates the cooldown countdown in
    /// Update.
    /// </summary>
    private static bool checkUIevent = false;
    /// <summary>
    /// True when the panel shows the player's own log, false when it shows all fights.
    /// </summary>
    private static bool checkUIme = true;
    /// <summary>
    /// Set by RankInfo so that the next Init redraws the ranking; Init and CloseRank clear it.
    /// </summary>
    private static bool activytyEnd = false;
    public static bool OpenUI = false;
    public static bool OpenWar = false;
    private static QUAinshowClass uiInfoClass;
    private static QUARankClass rankInfoClass;
    void Awake()
    {
        // Only the first instance is kept; the close and WarInfo handlers reach the UIBlock
        // through this static Instance.
        if (Instance == null)
        {
            Instance = this;
        }
    }
    void Start()
    {
        _ItemData.Load("Data/ItemData");
    }

    void Update()
    {

        // Join wait display: it runs while a join request is pending and no cooldown is active.
        if (check_CD == false && e_CDstate == cdstate.join)
        {
            if (waitJoinTime >= 0 || waitJoinTime < 31)
            {
                // Whole seconds within the minute: 1000 ms gives 1, and 61500 ms gives 61 and then
                // 1 after the modulo by 60.
                uint t = waitJoinTime / 1000; //s

                t %= 3600; //保留剩余时间
                t %= 60; //保留剩余时间



                // The wait grows by the frame's milliseconds, but only when the stored value is
                // larger than one frame's worth.
                if (waitJoinTime > Time.deltaTime * 1000)//大于这次接收的时间因为已经转过的部分不用减
                {
                    waitJoinTime += (uint)(Time.deltaTime * 1000);
                }

                // The wait starts at 1 s, so about 30 seconds later the frame whose whole seconds
                // equal 31 hides the number and clears the prompt.
                if (t == 31)
                {
                    time_lab.text = t.ToString();
                    time_lab.gameObject.SetActive(false);
                    timeLabel.text = string.Empty;
                }
                else
                {
                    timeLabel.text = Localization.GetString("QUA_Show_Wite");
                    time_lab.text = t.ToString();
                }
            }
        }

        // Cooldown display: it needs the elapsed time from InitTime still within the cooldown, an
        // active cooldown from WarInfo and subscribed events.
        if (time_point_2 <= _CDTime)//大于实际时间戳说明还没过时间
        {
            if (check_CD == true)
            {
                if (checkUIevent)
                {
                    if (!time_lab.gameObject.activeSelf)
                    {
                        time_lab.gameObject.SetActive(true);
                    }
                    // The whole remaining seconds are shown: 75000 ms shows as 75.
                    uint t = WarTime / 1000; //s

                    // The subtraction happens only when more than one frame remains, so the
                    // unsigned value cannot wrap below zero. Because t is read before the
                    // subtraction, the number shown is the value at the start of the frame.
                    if (WarTime > Time.deltaTime * 1000)//大于这次接收的时间因为已经转过的部分不用减
                    {
                        WarTime -= (uint)(Time.deltaTime * 1000);
                    }

                    // When whole seconds reach 0 (for example WarTime 999), the number hides and
                    // check_CD clears, which lets JoinWar and LookWar act again.
                    if (t == 0)
                    {
                        time_lab.text = t.ToString();
                        time_lab.gameObject.SetActive(false);
                        check_CD = false;
                        timeLabel.text = string.Empty;
                    }
                    else
                    {

                        timeLabel.text = Localization.GetString("QUA_Show_CDD");
                        time_lab.text = t.ToString();
                    }
                }
            }
        }
    }
    public void OnUIToggle(UIBlock ui)
    {

        // The order matters. InitTime must run before Init, and Init before OpenUIinfo. Init
        // subscribes the events that the Update countdown needs, and it sets checkUIme to false,
        // so OpenUIinfo scans the all-fights list.
        if (ui.Opened)//开起界面备注状态
        {
            OpenUI = true;
            InitTime();//记录时间戳
            Init();
            OpenUIinfo();

        }
        else
        {
            OpenUI = false;
        }
    }
    //我和全部切换按钮
    public void MyLog(GameObject obj)
    {
        // The button's GameObject name records which list it will show next, and it is renamed on
        // each click so the next click shows the other list. Switching is refused while a join
        // request is pending.
        if (e_CDstate == cdstate.NULL)
        {
            time_lab.gameObject.SetActive(true);
            if (obj.name == "MyLog")//我的战局
            {
                obj.name = "AllLog";
                Log_lab.text = Localization.GetString("QUA_Show_ALL");
                checkUIme = true;
                // All labels are blanked first, so rows left from a longer earlier list do not
                // stay visible. Only rows with an entry are activated.
                foreach (var mypoint in Poster_lab)
                {
                    mypoint.text = string.Empty;
                }


                for (int i = 0; i < MyLogInfoList.Count; i++)
                {
                    Poster_lab[i].gameObject.SetActive(true);
                    Poster_lab[i].text = Myword(MyLogInfoList[i].AttName, MyLogInfoList[i].AttWinValues, MyLogInfoList[i].DeName, MyLogInfoList[i].DeWinValues, MyLogInfoList[i].WinOrLose);
                }
                time_lab.gameObject.SetActive(false);
            }
            else if (obj.name == "AllLog")//全部战局
            {
                obj.name = "MyLog";
                Log_lab.text = Localization.GetString("QUA_Show_ME");
                checkUIme = false;
                foreach (var poinnt in Poster_lab)
                {
                    poinnt.text = string.Empty;
                }
                for (int i = 0; i < LogInfoList.Count; i++)
                {
                    Poster_lab[i].gameObject.SetActive(true);
                    Poster_lab[i].text = word(LogInfoList[i].AttName, LogInfoList[i].AttWinValues, LogInfoList[i].DeName, LogInfoList[i].DeWinValues, LogInfoList[i].WinOrLose);
                }
                time_lab.gameObject.SetActive(false);
            }
        }
        else
        {
            UIMsgCenter.Notify(Localization.GetString("QUA_Show_NOTLOOK"),false);
        }
    }
    /// <summary>
    /// 全部战局的当值
    /// </summary>
    private string word(string WinName, int WINvalues, string LName, int Lvalues, byte result)
    {
        // Builds one line of the all-fights log. First and second names are the attacker and
        // defender from the log entry, and the two values are their stored streaks. The streak of
        // the side that won this fight is raised by one and compared with the other side's streak
        // to choose between two localized formats.
        string gough = string.Empty;
        string newname;
        string temporaryWinName = WinName;
        string temporaryLName = LName;
        // The names of the local player are compared against the untruncated copies, so a cut name
        // still matches.
        Player player = CharacterManager.Instance.MasterPlayer();
        if (WinName.Length > MAX_NAME)//当名字大于了13字符则名字取12个字符+...
        {
            WinName = WinName.Substring(0, NAME_LENGTH) + "..."; ;
        }
        if (LName.Length > MAX_NAME)//当名字大于了13字符则名字取12个字符+...
        {
            LName = LName.Substring(0, NAME_LENGTH) + "..."; ;
        }

        // Result 1 is a win for the first name. For example, values 5 and 2 give 6 > 2, so LOgWin1
        // is used with 6; values 3 and 5 give 4, which is not above 5, so LOgWin2 is used with the
        // loser's 5.
        if (result == 1)//玩家赢了
        {
            WINvalues = WINvalues + 1;
            if (WINvalues > Lvalues)
            {
                // Only one side is coloured: the first name is checked before the second. The name
                // is wrapped in FFFF00 and then FFFFFF colour tags after it has been truncated.
                if (temporaryWinName == player.name)
                {
                    newname = string.Empty;
                    newname = "[FFFF00]" + WinName + "[FFFFFF]";
                    WinName = string.Empty;
                    WinName = newname;
                }
                else if (temporaryLName == player.name)
                {
                    newname = string.Empty;
                    newname = "[FFFF00]" + LName + "[FFFFFF]";
                    LName = string.Empty;
                    LName = newname;
                }
                gough = string.Format(Localization.GetString("QUA_Show_LOgWin1"), WinName, LName, WINvalues);//LogWin1成为连胜玩家后击败了*+**次数
                return gough;
            }
            else//赢了却不是连胜则对方是连胜玩家
            {
                if (temporaryWinName == player.name)
                {
                    newname = string.Empty;
                    newname = "[FFFF00]" + WinName + "[FFFFFF]";
                    WinName = string.Empty;
                    WinName = newname;
                }
                else if (temporaryLName == player.name)
                {
                    newname = string.Empty;
                    newname = "[FFFF00]" + LName + "[FFFFFF]";
                    LName = string.Empty;
                    LName = newname;
                }

                gough = string.Format(Localization.GetString("QUA_Show_LOgWin2"), WinName, LName, Lvalues);//LogWin2击败了******双连冠军的连胜*+**
                return gough;
            }
        }
        else
        {
            // Result other than 1 is a win for the second name, so the names swap places in the
            // format arguments. For example, values 4 and 1 give 2, so LOgWin2 is used with the
            // first side's 4; values 1 and 3 give 4, so LOgWin1 is used with 4.
            Lvalues = Lvalues + 1;//失败连胜数+1上面什么都不用做因为记录的连胜是胜方
            if (WINvalues > Lvalues)
            {
                if (temporaryWinName == player.name)
                {
                    newname = string.Empty;
                    newname = "[FFFF00]" + WinName + "[FFFFFF]";
                    WinName = string.Empty;
                    WinName = newname;
                }
                else if (temporaryLName == player.name)
                {
                    newname = string.Empty;
                    newname = "[FFFF00]" + LName + "[FFFFFF]";
                    LName = string.Empty;
                    LName = newname;
                }

                gough = string.Format(Localization.GetString("QUA_Show_LOgWin2"), LName, WinName, WINvalues);//LogWin2击败了******双连冠军的连胜*+**
                return gough;
            }
            else
            {
                if (temporaryWinName == player.name)
                {
                    newname = string.Empty;
                    newname = "[FFFF00]" + WinName + "[FFFFFF]";
                    WinName = string.Empty;
                    WinName = newname;
                }
                else if (temporaryLName == player.name)
                {
                    newname = string.Empty;
                    newname = "[FFFF00]" + LName + "[FFFFFF]";
                    LName = string.Empty;
                    LName = newname;
                }

                gough = string.Format(Localization.GetString("QUA_Show_LOgWin1"), LName, WinName, Lvalues);//LogWin1成为连胜玩家后击败了*+**次数
                return gough;
            }
        }
    }

    /// <summary>
    /// 我的战局当值
    /// </summary>
    private string Myword(string Name, int values1, string Name2, int values2, byte result)
    {

        // Builds one line of the player's own log from the player's point of view, with only the
        // opponent's name shown (and truncated). The streak of whichever side won is raised by one
        // before the comparison.
        string gough = string.Empty;
        Player player = CharacterManager.Instance.MasterPlayer();
        // If the first name is the local player, the player was the attacker. Otherwise the player
        // is taken to be the defender, and the outcome checks below are mirrored.
        if (Name == player.name)
        {
            if (Name2.Length > MAX_NAME)//当名字大于了13字符则名字取12个字符+...
            {
                string temporaryStr = Name2;
                Name2 = string.Empty;
                Name2 = (temporaryStr).Substring(0, NAME_LENGTH) + "..."; ;
            }


            // As attacker, result 1 is a win. For example, streaks 2 and 2 give 3 > 2, so LogMEWin
            // is used with 3; streaks 1 and 4 give 2, so LogMEWin2 is used with 2.
            if (result == 1)
            {
                values1 = values1 + 1;
                if (values1 > values2)//是否赢了击败了最大的连胜次数为胜方记录赢的当值做比较，=为失败方记录了胜方的值
                {
                    gough = string.Format(Localization.GetString("QUA_Show_LogMEWin"), Name2, values1);//赢了100玩家MEwin击败***双连冠军的连胜
                    return gough;
                }
                else
                {
                    gough = string.Format(Localization.GetString("QUA_Show_LogMEWin2"), Name2, values1);//赢了101玩家MEwin2你击败***玩家的连胜次数页是*+**次数
                    return gough;
                }
            }
            else
            {
                
                // On a loss, a stored streak above zero is reported with LogMELos. A streak of
                // zero uses Los2, which takes only the opponent's name.
                if (values1 > 0)//大于0连胜数说明失败就会打断连胜失败的LOS1输了前玩家的连胜
                {
                    gough = string.Format(Localization.GetString("QUA_Show_LogMELos"), Name2, values1);
                    return gough;
                }
                else//等于0说明玩家加冷本身没有连胜
                {
                    gough = string.Format(Localization.GetString("QUA_Show_Los2"), Name2);//LOS2你心犯错了***我还是断线
                    return gough;
                }

            }
        }
        else
        {
            if (Name.Length > MAX_NAME)//当名字大于了13字符则名字取12个字符+...
            {
                string temporaryStr = Name;
                Name = string.Empty;
                Name = (temporaryStr).Substring(0, NAME_LENGTH) + "..."; ;
            }

            // As defender, result 0 is the player's win, so the defender's streak plus one is
            // compared with the attacker's streak.
            if (result == 0)
            {
                values2 = values2 + 1;//加我的对手赢了则显示对方连胜
                if (values2 > values1)//是否赢了击败了最大的连胜次数为胜方记录赢的当值做比较，=为失败方记录了胜方的值
                {
                    gough = string.Format(Localization.GetString("QUA_Show_LogMEWin"), Name, values2);//赢了100玩家MEwin击败***双连冠军的连胜
                    return gough;
                }
                else
                {
                    gough = string.Format(Localization.GetString("QUA_Show_LogMEWin2"), Name, values2);//赢了101玩家MEwin2你击败***玩家的连胜次数页是*+**次数
                    return gough;
                }
            }
            else
            {
                if (values2 > 0)//大于0连胜数说明失败就会打断连胜失败的LOS1输了前玩家的连胜
                {
                    gough = string.Format(Localization.GetString("QUA_Show_LogMELos"), Name, values2);
                    return gough;
                }
                else//等于0说明玩家加冷本身没有连胜
                {
                    gough = string.Format(Localization.GetString("QUA_Show_Los2"), Name);//LOS2你心犯错了***我还是断线
                    return gough;
                }
            }
        }
    }
    #region 排行榜关闭按钮

    public void CloseRank()
    {
        // Closes from the ranking view. It does everything OnClose does and also clears
        // activytyEnd and hides the ranking.
        check_CD = false;
        activytyEnd = false;
        Rank.SetActive(false);
        LogInfoList.Clear();
        MyLogInfoList.Clear();
        CloseUIMessage();
        ClearEvent();
        uiInfoClass = null;
        st_Winreward = string.Empty;
        Instance.GetComponent<UIBlock>().KeepInStack = false;
        MainUI.Instance.ToggleUIBlock("QUAinshowUI");
    }
    #endregion

    #region 战旗界面关闭按钮
    public void OnClose()
    {
        // Stops the countdown, drops the logs and the reward text, tells the manager the panel
        // closed and unsubscribes. It then clears KeepInStack before toggling the panel off.
        check_CD = false;
        LogInfoList.Clear();
        MyLogInfoList.Clear();
        CloseUIMessage();
        ClearEvent();
        uiInfoClass = null;
        st_Winreward = string.Empty;
        Instance.GetComponent<UIBlock>().KeepInStack = false;
        MainUI.Instance.ToggleUIBlock("QUAinshowUI");
    }
    #endregion

    /// <summary>
    /// 如果再战斗中掉线怎么处理
    /// </summary>

    public void OnLeaveClose()
    {
        
        // Leaving while a fight is pending: it clears the pending join and the logs without
        // sending the close message. The reward text is kept.
        e_CDstate = cdstate.NULL;
        check_CD = false;
        LogInfoList.Clear();
        MyLogInfoList.Clear();
        ClearEvent();
        uiInfoClass = null;
        Instance.GetComponent<UIBlock>().KeepInStack = false;
        MainUI.Instance.ToggleUIBlock("QUAinshowUI");
    }



    /// <summary>
    /// 检测包裹内是否有空位
    /// </summary>
    /// <returns></returns>
    private bool CheckEmptyCell()
    {
        // Looks at the main pack (container index 0). A negative empty position means the bag is
        // full: a warning is shown and false is returned.
        PackObjContainer tcontainer = null;
        tcontainer = PackObjManager.Instance.GetContainer((int)PackBagDefine.ePackType.MAINPACK, 0, true);
        int index = tcontainer.GetEmptyPos();
        if (index < 0)
        {

            UIMsgCenter.Warning(Localization.GetString("bag_full"));
            return false;
        }
        return true;
    }

    public void InitTime()
    {
        // Runs only after WarInfo has stamped time_point_0 and before any earlier open has
        // consumed it. For example, with the stamp at 100 s, a cooldown of 30 and an open at 112
        // s, elapsed is 12 and WarTime becomes 18000.
        if (time_point_0 != 0)//是否已经赋值表示第一次点击已经选了
        {
            time_point_1 = Time.time;
            time_point_2 = time_point_1 - time_point_0;//界面运行时间-记录时间戳得到我真实划过的时间戳
            // The cooldown is cleared early when the elapsed time already covers it. A _CDTime of
            // 1 is left out of this check.
            if (time_point_2 >= _CDTime && _CDTime != 1)
            {
                check_CD = false;
            }

            time_point_0 = 0;
            time_point_1 = 0;

            // The cast applies to the seconds before the multiplication, so fractions are dropped:
            // 17.6 s remaining gives 17000 ms.
            WarTime = (uint)(_CDTime - time_point_2) * 1000;
        }
    }

    /// <summary>
    /// 初始化数值
    /// </summary>
    public void Init()
    {
        // Resets every label and hides rows. The log rows stay hidden until a log list fills them.
        Rank.SetActive(false);
        _ItemData.Load("Data/ItemData");
        e_CDstate = cdstate.NULL;
        // AddEvent always leaves checkUIevent true, so the all-fights rows below are always
        // redrawn on open.
        AddEvent();
        checkUIme = false;
        Log_lab.text = Localization.GetString("QUA_Show_ME");
        time_lab.gameObject.SetActive(false);
        foreach (var Point in Poster_lab)
        {
            Point.gameObject.SetActive(false);
        }
        Winreward.text = st_Winreward;
        JoinTimes.text = string.Empty;
        CONTimes.text = string.Empty;
        timeLabel.text = string.Empty;
        reward1_lab.text = string.Empty;
        reward3_lab.text = string.Empty;
        reward2_sp.gameObject.SetActive(false);
        if (checkUIevent)
        {
            foreach (var Point in Poster_lab)
            {
                Point.text = string.Empty;
            }

            for (int i = 0; i < LogInfoList.Count; i++)
            {
                Poster_lab[i].gameObject.SetActive(true);
                Poster_lab[i].text = word(LogInfoList[i].AttName, LogInfoList[i].AttWinValues, LogInfoList[i].DeName, LogInfoList[i].DeWinValues, LogInfoList[i].WinOrLose);
            }
        }

        // A ranking received earlier is shown again here once. The flag is cleared at the end, so
        // later opens skip it until RankInfo runs again.
        if (activytyEnd)
        {
            Rank.SetActive(true);
            for (int i = 0; i < rankInfoClass.Alluser.Length; i++)
            {
                // Names arrive as byte arrays and are decoded as UTF-8.
                rankName[i].text = Encoding.UTF8.GetString(rankInfoClass.Alluser[i].m_szName);
                // A row uses RANK2 with the streak alone when the streak is at MAX_WIN with zero
                // counts, or when the streak is 0. Any other row uses RANK1 with the streak and
                // its count.
                if (rankInfoClass.Alluser[i].m_sWinningStreakFirst == MAX_WIN && rankInfoClass.Alluser[i].m_sWinningStreakFirstCounts == 0)
                {
                    rankValues[i].text = string.Format(Localization.GetString("QUA_Show_RANK2"), rankInfoClass.Alluser[i].m_sWinningStreakFirst);
                }
                else if (rankInfoClass.Alluser[i].m_sWinningStreakFirst == 0)
                {
                    rankValues[i].text = string.Format(Localization.GetString("QUA_Show_RANK2"), rankInfoClass.Alluser[i].m_sWinningStreakFirst);
                }
                else
                {
                    rankValues[i].text = string.Format(Localization.GetString("QUA_Show_RANK1"), rankInfoClass.Alluser[i].m_sWinningStreakFirst, rankInfoClass.Alluser[i].m_sWinningStreakFirstCounts);
                }
            }
            Myrank.text = rankInfoClass.me.m_sRank.ToString();
            MyrankName.text = Encoding.UTF8.GetString(rankInfoClass.me.m_szName);
            // For the player's own row here, any zero count selects RANK2, and RANK1 is used only
            // when the count is nonzero.
            if (rankInfoClass.me.m_sWinningStreakFirst == MAX_WIN && rankInfoClass.me.m_sWinningStreakFirstCounts == 0)
            {
                MyrankValues.text = string.Format(Localization.GetString("QUA_Show_RANK2"), rankInfoClass.me.m_sWinningStreakFirst);
            }
            else if (rankInfoClass.me.m_sWinningStreakFirstCounts == 0)
            {
                MyrankValues.text = string.Format(Localization.GetString("QUA_Show_RANK2"), rankInfoClass.me.m_sWinningStreakFirst, rankInfoClass.me.m_sWinningStreakFirstCounts);
            }
            else
            {
                MyrankValues.text = string.Format(Localization.GetString("QUA_Show_RANK1"), rankInfoClass.me.m_sWinningStreakFirst, rankInfoClass.me.m_sWinningStreakFirstCounts);
            }
        }
        activytyEnd = false;
    }
    /// <summary>
    /// 根据服务器数据更新自己的参赛信息
    /// </summary>
    public void WarInfo(short cd)
    {
        
        // Handles the fight start: it ends the join wait, stamps the time and cooldown for
        // InitTime, and locks joining. It keeps the panel on the UI stack and pushes the battle
        // state with the fixed battle scene.
        e_CDstate = cdstate.NULL;
        time_point_0 = Time.time;//记录一次时间
        _CDTime = cd;
        check_CD = true;
        Instance.GetComponent<UIBlock>().KeepInStack = true;
        WorldmapModule.Instance.BattleScene = battleScene;
        StateManager.Instance.PushState("BattleState");
        OpenWar = true;
    }
    /// <summary>
    /// 更新全部日志信息
    /// </summary>
    public void WarLogInfo(List<QUAinshowLogClass> DataAll, List<QUAinshowLogClass> DataMe)
    {


        // The lists are stored by reference, not copied. The redraw follows whichever view
        // checkUIme selects, using the same row rules as MyLog.
        LogInfoList = DataAll;
        MyLogInfoList = DataMe;
        if (checkUIme)
        {
            foreach (var mypoint in Poster_lab)
            {
                mypoint.text = string.Empty;
            }


            for (int i = 0; i < MyLogInfoList.Count; i++)
            {
                Poster_lab[i].gameObject.SetActive(true);
                Poster_lab[i].text = Myword(MyLogInfoList[i].AttName, MyLogInfoList[i].AttWinValues, MyLogInfoList[i].DeName, MyLogInfoList[i].DeWinValues, MyLogInfoList[i].WinOrLose);
            }
        }
        else if (!checkUIme)
        {
            foreach (var poinnt in Poster_lab)
            {
                poinnt.text = string.Empty;
            }
            for (int i = 0; i < LogInfoList.Count; i++)
            {
                Poster_lab[i].gameObject.SetActive(true);
                Poster_lab[i].text = word(LogInfoList[i].AttName, LogInfoList[i].AttWinValues, LogInfoList[i].DeName, LogInfoList[i].DeWinValues, LogInfoList[i].WinOrLose);
            }
        }
    }

    public void LooKLogInfo()
    {
        // Same scene switch as WarInfo but without starting a cooldown; it is used for replaying a
        // logged fight.
        Instance.GetComponent<UIBlock>().KeepInStack = true;
        WorldmapModule.Instance.BattleScene = battleScene;
        StateManager.Instance.PushState("BattleState");
        OpenWar = true;
    }
    public void RankInfo(QUARankClass data)
    {
        // Shows the ranking at once and also sets activytyEnd, so the next Init draws it again.
        // Here the player's row uses RANK2 only for MAX_WIN with zero counts.
        rankInfoClass = data;
        activytyEnd = true;


        if (activytyEnd)
        {
            Rank.SetActive(true);
            for (int i = 0; i < rankInfoClass.Alluser.Length; i++)
            {
                rankName[i].text = Encoding.UTF8.GetString(rankInfoClass.Alluser[i].m_szName);
                if (rankInfoClass.Alluser[i].m_sWinningStreakFirst == MAX_WIN && rankInfoClass.Alluser[i].m_sWinningStreakFirstCounts == 0)
                {
                    rankValues[i].text = string.Format(Localization.GetString("QUA_Show_RANK2"), rankInfoClass.Alluser[i].m_sWinningStreakFirst);
                }
                else if (rankInfoClass.Alluser[i].m_sWinningStreakFirst == 0)
                {
                    rankValues[i].text = string.Format(Localization.GetString("QUA_Show_RANK2"), rankInfoClass.Alluser[i].m_sWinningStreakFirst);
                }
                else
                {
                    rankValues[i].text = string.Format(Localization.GetString("QUA_Show_RANK1"), rankInfoClass.Alluser[i].m_sWinningStreakFirst, rankInfoClass.Alluser[i].m_sWinningStreakFirstCounts);
                }
            }
            Myrank.text = rankInfoClass.me.m_sRank.ToString();
            MyrankName.text = Encoding.UTF8.GetString(rankInfoClass.me.m_szName);
            if (rankInfoClass.me.m_sWinningStreakFirst == MAX_WIN && rankInfoClass.me.m_sWinningStreakFirstCounts == 0)
            {
                MyrankValues.text = string.Format(Localization.GetString("QUA_Show_RANK2"), rankInfoClass.me.m_sWinningStreakFirst);
            }
            else
            {
                MyrankValues.text = string.Format(Localization.GetString("QUA_Show_RANK1"), rankInfoClass.me.m_sWinningStreakFirst, rankInfoClass.me.m_sWinningStreakFirstCounts);
            }
        }
    }

    public void UIInfo(QUAinshowClass data)
    {
        // Only stores the data; the labels change on the next OpenUIinfo.
        uiInfoClass = data;
    }
    public void OpenUIinfo()
    {
        // With no stored data, every counter shows zero and the reward icon is hidden.
        if (uiInfoClass != null)
        {
            reward2_sp.gameObject.SetActive(true);
            JoinTimes.text = string.Format(Localization.GetString("QUA_Show_JoinTines"), uiInfoClass.AllWarTimes);
            CONTimes.text = string.Format(Localization.GetString("QUA_Show_CONTines"), uiInfoClass.WinValues);
            if (uiInfoClass.WinValues == MAX_WIN)
            {
                UIMsgCenter.Notify(Localization.GetString("QUA_Show_OY"),false);
            }
            reward1_lab.text = uiInfoClass.AllGold.ToString();
            reward3_lab.text = uiInfoClass.ItemNumber.ToString();



            Player Me = CharacterManager.Instance.MasterPlayer();
            // Each log entry that involves the player overwrites st_Winreward, so the last
            // matching entry decides between the win text and the loss text. As attacker, result 1
            // is a win; as defender, result 0 is a win.
            if (checkUIme)
            {
                for (int i = 0; i < MyLogInfoList.Count; i++)
                {
                    if (MyLogInfoList[i].AttName == Me.name)
                    {
                        if (MyLogInfoList[i].WinOrLose == 1)
                        {
                            st_Winreward = string.Format(Localization.GetString("QUA_Show_WINreward"), uiInfoClass.Gold);
                        }
                        else if (MyLogInfoList[i].WinOrLose == 0)
                        {
                            st_Winreward = string.Format(Localization.GetString("QUA_Show_LOSreward"), uiInfoClass.Gold);
                        }
                    }
                    else if (MyLogInfoList[i].DeName == Me.name)
                    {
                        if (MyLogInfoList[i].WinOrLose == 1)
                        {
                            st_Winreward = string.Format(Localization.GetString("QUA_Show_LOSreward"), uiInfoClass.Gold);
                        }
                        else if (MyLogInfoList[i].WinOrLose == 0)
                        {
                            st_Winreward = string.Format(Localization.GetString("QUA_Show_WINreward"), uiInfoClass.Gold);

                        }
                    }
                }
            }
            else
            {
                for (int i = 0; i < LogInfoList.Count; i++)
                {

                    if (LogInfoList[i].AttName == Me.name)
                    {
                        if (LogInfoList[i].WinOrLose == 1)
                        {
                            st_Winreward = string.Format(Localization.GetString("QUA_Show_WINreward"), uiInfoClass.Gold);
                        }
                        else if (LogInfoList[i].WinOrLose == 0)
                        {
                            st_Winreward = string.Format(Localization.GetString("QUA_Show_LOSreward"), uiInfoClass.Gold);
                        }
                    }
                    else if (LogInfoList[i].DeName == Me.name)
                    {
                        if (LogInfoList[i].WinOrLose == 1)
                        {
                            st_Winreward = string.Format(Localization.GetString("QUA_Show_LOSreward"), uiInfoClass.Gold);
                        }
                        else if (LogInfoList[i].WinOrLose == 0)
                        {
                            st_Winreward = string.Format(Localization.GetString("QUA_Show_WINreward"), uiInfoClass.Gold);
                        }
                    }
                }
            }
            Winreward.text = st_Winreward;
            wordui();
        }
        else
        {
            reward2_sp.gameObject.SetActive(false);
            JoinTimes.text = string.Format(Localization.GetString("QUA_Show_JoinTines"), " 0 ");
            CONTimes.text = string.Format(Localization.GetString("QUA_Show_CONTines"), " 0 ");
            reward1_lab.text = "0";
            reward3_lab.text = "0";
        }
    }

    private void wordui()
    {
        reward2_sp.gameObject.SetActive(true);
        // Looks up the reward item by ID and builds its sprite name from the prefix constants, so
        // that the icon ID is padded to four digits.
        ItemData tmpData = _ItemData.GetData((short)uiInfoClass.ItemId) as ItemData;
        if (tmpData.iconID <= 9)
        {
            reward2_sp.spriteName = ITEM_NUMBER_3 + tmpData.iconID;
        }
        else if (((tmpData.iconID)) <= 99)
        {
            reward2_sp.spriteName = ITEM_NUMBER_2 + tmpData.iconID;
        }
        else if (((tmpData.iconID)) <= 999)
        {
            reward2_sp.spriteName = ITEM_NUMBER_1 + tmpData.iconID;
        }
        else if (((tmpData.iconID)) >= 1000)
        {
            reward2_sp.spriteName = ITEM_NUMBER_0 + tmpData.iconID;
        }




    }

    /// <summary>
    /// 参战按钮消息发送
    /// </summary>
    public void JoinWar()
    {

        // Joining needs no active cooldown, no pending join and a free bag slot. A full bag asks
        // for confirmation through EnsureCharge instead of refusing.
        if (!check_CD)
        {
            if (e_CDstate == cdstate.NULL)
            {
                if (CheckEmptyCell())
                {
                    // Marks the join as pending, shows the timer and restarts the wait at 1000 ms
                    // for Update.
                    QUAinshowManager.Instance.SendWarJoinMessage();
                    e_CDstate = cdstate.join;
                    time_lab.gameObject.SetActive(true);
                    waitJoinTime = 1000;
                }
                else
                {
                    UIMsgCenter.MsgBox(string.Format(Localization.GetString("mainui_Multiplayer_NoBag")), UIMsgBox.ButtonType.YESNO, EnsureCharge);
                }
            }
            else
            {
                UIMsgCenter.Notify(Localization.GetString("QUA_Show_NOTLOOK"),false);
            }

        }
        else
        {
            UIMsgCenter.Notify(Localization.GetString("QUA_Show_CD"),false);
        }

    }

    void EnsureCharge(UIMsgBox.Result result)
    {
        // Only a YES answer sends the join; it repeats the same steps as JoinWar.
        if (result.ResultID == UIMsgBox.ResultType.YES)
        {
            QUAinshowManager.Instance.SendWarJoinMessage();
            e_CDstate = cdstate.join;
            time_lab.gameObject.SetActive(true);
            waitJoinTime = 1000;

        }
    }
    /// <summary>
    /// 查看战斗
    /// </summary>
    /// <param name="number"></param>
    public void LookWar(GameObject number)
    {
        // The clicked row's GameObject name must be a decimal index into the list currently shown,
        // and that entry's LogID is sent. Replay is refused during a pending join or a cooldown.
        if (e_CDstate == cdstate.NULL && !check_CD)
        {
            if (checkUIme)
            {
                QUAinshowManager.Instance.SendLookLogMessage(MyLogInfoList[int.Parse(number.name)].LogID);
            }
            else
            {
                QUAinshowManager.Instance.SendLookLogMessage(LogInfoList[int.Parse(number.name)].LogID);
            }
        }
        else
        {
            UIMsgCenter.Notify(Localization.GetString("QUA_Show_WARLOOK"),false);
        }
    }
    public void OpenUIMessage()
    {
        // Thin wrappers around the manager's open and close messages; CloseRank and OnClose send
        // the close message.
        QUAinshowManager.Instance.SendOpenUIMessage();
    }
    public void CloseUIMessage()
    {
        QUAinshowManager.Instance.SendCloseUIMessage();
    }
    /// <summary>
    /// 添加服务器消息通知机制
    /// </summary>
    private void AddEvent()
    {
        // Guarded by checkUIevent, so opening the panel repeatedly does not add the handlers
        // twice.
        if (!checkUIevent)
        {
            QUAinshowManager.Instance.QUAinshowWarInfoEvent += WarInfo;
            QUAinshowManager.Instance.QUAinshowLogInfoEvent += WarLogInfo;
            QUAinshowManager.Instance.QUAinshowLooKInfoEvent += LooKLogInfo;
            QUAinshowManager.Instance.QUAinshowUIInfoEvent += UIInfo;
            QUAinshowManager.Instance.QUAinshowRankInfoEvent += RankInfo;
            checkUIevent = true;
        }
    }
    /// <summary>
    /// Removes all five handlers and resets the flag, so the next Init subscribes them again. While
    /// the flag is false, the Update cooldown countdown does not run.
    /// </summary>
    private void ClearEvent()
    {
        QUAinshowManager.Instance.QUAinshowWarInfoEvent -= WarInfo;
        QUAinshowManager.Instance.QUAinshowLogInfoEvent -= WarLogInfo;
        QUAinshowManager.Instance.QUAinshowLooKInfoEvent -= LooKLogInfo;
        QUAinshowManager.Instance.QUAinshowUIInfoEvent -= UIInfo;
        QUAinshowManager.Instance.QUAinshowRankInfoEvent -= RankInfo;
        checkUIevent = false;
    }
}
