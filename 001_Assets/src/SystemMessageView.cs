/*
 * Scrolling system notices and level-up alerts for the main UI. ShowSystemMsg shows the notice
 * bar, sets its text and runs one tween that carries the label from the right side past the left.
 * CheckShowCondition tells whether notices may appear, and CheckLeft and CheckRight tell whether
 * the message module has queued entries. HintNewRole and HintInvite post push messages through the
 * message module.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using static Assets.GameLogic.GameDefines;
using Assets.GameLogic.Data;
using Assets.Core.DataManager;
using Assets.Core.Helper;
using UnityEngine;
using Log = Assets.Core.Log;
using Assets.Core;
using Assets.GameLogic.GameModules.TaskModule;
using Assets.GameLogic.GameModules.MessageModule;
using Assets.GameLogic.GameModules.GuildModule;
using Assets.GameLogic.Script.CMap.AreaEventRuntime;
using Assets.GameLogic.GameModules.PackModule;
using Assets.GameLogic.GameModules.BuddyModule;
using CProto;
using Assets.GameLogic.GameModules.CharacterModule;

using Assets.GameLogic.GameModules.ToggleModule;
using Assets.GameLogic.GameModules.Worldmap;
using Assets.GameLogic.GameModules.EquipModule;
using Assets.GameLogic.GameModules.ChatModule;
using Assets.GameLogic.GameModules.ExchangeModule;
using Assets.GameLogic.GameModules.DialogModule;
using Assets.GameLogic.GameModules.MenuTip;
using Assets.GameLogic.GameModules.ServerTime;
using Assets.GameLogic.GameModules.Rank;

public class SystemMessageView : MonoBehaviour
{
    #region field

    private const int DISTANCE = 80;    //每条信息之间的距离
    private const int MAXCOUNT = 5;     //每条消息最大循环次数

    public static SystemMessageView Instance;

    public GameObject SystemMessageItem;
    public GameObject SystemMsg;
    public UILabel SystemLabel;
    public int ContinueTime = 30;
    public int ShowTime = 1;
    public int Frequency;
    private int _startTime;
    private int _oldTime;
    private int _newTime;
    public TweenPosition moveTween;

    public List<ShowMsg> AllShowList = new List<ShowMsg>();
    public List<ShowMsg> ShowList = new List<ShowMsg>();
    public int Index;
    private bool _isShow;

    public bool ShowLeft;
    public bool ShowRight;

    public UISprite BtnBg;
    private List<SystemMsg> _msgList = new List<SystemMsg>();
    private int _oldLevel;
    private int _roleCount;

    //邀请能力者
    public int InviteID;
    public int TargetID;
    public int AGID;
    public string Name;
    public string AGName;
    #endregion

    public List<SystemMsg> MsgList
    {
        get
        {
            return _msgList;
        }
    }

    // Use this for initialization
    void Start()
    {
        // The notice bar starts hidden and is shown again only by ShowSystemMsg with non-empty
        // text.
        SystemMsg.SetActiveRecursively(false);
    }

    public void ShowSystemMsg(string content)
    {

        if (!(string.IsNullOrEmpty(content)))
        {
            SystemMsg.SetActiveRecursively(true);
            SystemLabel.text = content;
            SetMoveAnimation();
            moveTween.Play(true);
            Debug.Log("开启流动信息");
        }
    }

    private void SetMoveAnimation()
    {
        moveTween.Reset();
        moveTween.@from = new Vector3(375f, 0, -10f);
        // The tween starts 375 to the right and ends 375 past the label's scaled width on the
        // left, so all of the text leaves view. Its duration grows with the text width. Example:
        // relativeSize.x 10 at scale 20 ends at x = -575 and lasts 5 seconds.
        moveTween.to = new Vector3((-SystemLabel.relativeSize.x * SystemLabel.transform.localScale.x) - 375f, 0, -10f);
        moveTween.duration = SystemLabel.relativeSize.x * 0.5f;
        moveTween.style = UITweener.Style.Once;
    }

    public void ShowNextMsg()
    {
        Module<ChatManager>.Instance.ShowNextMsg();
    }

    // Update is called once per frame
    void Update()
    {

    }

    void Awake()
    {
        Instance = this;
        // The level read here is the baseline for HintNewRole. MasterPlayer() is dereferenced
        // directly, so the player has to exist when this object wakes.
        _oldLevel = (int)(Module<CharacterManager>.Instance.MasterPlayer().GetAttribute(CONSTANT.Version));
    }

    private void InitialWindow(DisplayerMessage msg)
    {
    }

    /// <summary>
    /// Returns false while the guide mask is active, while the world map is open, or when the
    /// player is outside the main city. Without a worldmap module, only the first two checks apply.
    /// </summary>
    public bool CheckShowCondition()
    {
        bool flag = true;
        if (GuideModalStateManager.Instance != null && GuideModalStateManager.Instance.Mask.gameObject.active)
        {
            flag = false;
            return flag;
        }

        if (WorldMapView.Instance.Opened())
        {
            flag = false;
            return flag;
        }

        WorldmapModule modal = Module<WorldmapModule>.Instance;
        if (modal != null)
        {
            bool inMain = modal.InMainCity();
            if (!inMain)
            {
                flag = false;
                return flag;
            }
        }

        return flag;
    }

    public bool CheckLeft()
    {
        bool flag = false;

        if (
            Module<MessageModule>.Instance != null
            && Module<MessageModule>.Instance.LeftList.Count > 0
                && Module<MessageModule>.Instance.LeftList[0] != null
            )
        {
            flag = true;
        }

        return flag;
    }

    public bool CheckRight()
    {
        // Besides a non-empty RightList, this also requires the right message box view to exist;
        // the first entry itself is not inspected.
        bool flag = false;

        if (
            Module<MessageModule>.Instance != null
            && Module<MessageModule>.Instance.RightList.Count > 0
                && DisplayerRightMsgBoxView.Instance != null
            )

        {
            flag = true;
        }

        return flag;
    }

    public void UpdataInMainCity()
    {

    }

	/// <summary>
	/// Counts roles whose recruit level is above the stored level and at most the new level; if any
	/// match, it posts UnlockAbilityMsg and a notice. Example: moving from 9 to 11 counts roles
	/// recruited at 10 and 11. The counter then resets and the new level becomes the baseline,
	/// whether or not anything matched.
	/// </summary>
	public void HintNewRole(int level)
	{
		if (level != _oldLevel)
		{
			// 玩家升级
			Dictionary<Int16, RoleBaseParam> datas = Assets.Core.Module<CharacterManager>.Instance.GetPlayerDatas().Data;
			foreach (KeyValuePair<Int16, RoleBaseParam> param in datas)
			{
				if (param.Value.recruitLevel > _oldLevel
					&& param.Value.recruitLevel <= level)
				{	
                    BarrackRole role = new BarrackRole(param.Value);
					_roleCount++;
				}
			}
			if (_roleCount >= 1) 
			{	
				Assets.Core.Module<MessageModule>.Instance.OnClient((int)PushMessageID.UnlockAbilityMsg);		
				UIMsgCenter.Notify(Localization.GetString("function_roleopen"), false);
			}

			_roleCount = 0;
			_oldLevel = level;
		}
	}

    /// <summary>
    /// The fields are filled before the message is posted, and each call overwrites the previous
    /// invite.
    /// </summary>
    public void HintInvite(string name,string agName,int roleID,int agID, int targetID)
    {
        InviteID = roleID;
        TargetID = targetID;
        AGID = agID;
        Name = name;
        AGName = agName;
        Module<MessageModule>.Instance.OnClient((int)PushMessageID.AcceptAbilityChanllengeMsg);
    }
}
