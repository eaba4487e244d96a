/*
 * Drives the settings panel: it loads the settings module's stored values into sliders, checkboxes
 * and buttons, and writes the player's changes back. InitialSetting rebuilds the whole panel on
 * Awake and again each time OnUIToggle reports the block opened. Sound, music, consume-hint and
 * push toggles save straight to prefs. The video slider only records a pending level, which is
 * applied when the panel closes. Logout and role removal share one yes/no box, told apart by the
 * _isLogOut and _isRemoveRole flags that OnMsgBoxResult reads and clears. Button layout depends on
 * the OpenFunction switches from the settings module and on TranPosition.
 */
using System;
using Assets.Core;
using Assets.Core.Helper;
using Assets.GameLogic.GameModules.ActivityModule;
using Assets.GameLogic.GameModules.CharacterModule;
using Assets.GameLogic.GameModules.DungeonModule;
using Assets.GameLogic.GameModules.GameOnlineModule;
using Assets.GameLogic.GameModules.GameSettingModule;
using Assets.GameLogic.GameModules.MainCityModule;
using Assets.GameLogic.GameModules.MessageModule;
using Assets.GameLogic.GameModules.NetModule;
using Assets.GameLogic.GameModules.ServerTime;
using Assets.GameLogic.GameModules.TeachingModule;
using Assets.GameLogic.GameStates;
using CProto;
using UnityEngine;

public class GameSettingView : MonoBehaviour
{
    /// <summary>
    /// Fixed addresses opened by OpenWeb, OpenBBS and FeedBack through Application.OpenURL.
    /// </summary>
    private const string _officialSite = "http://www.game-portal.example/game-detail-id-1010";
    private const string _bbs = "http://bbs.game-portal.example/forum.php?gid=78";
    private const string url = "http://chat.support-desk.example/chatClient/chatbox.jsp?companyID=000000&jid=0000000000&configID=00000&lan=zh&chatType=1&accept=1&enterurl";
    /// <summary>
    /// Set in Awake, so it points at the most recently awakened panel.
    /// </summary>
    public static GameSettingView Instance = null;

    public UISlider videoSlider;
    public UISlider personSlider;
    public GameObject videoQuality;
    public GameObject playerCount;
    public UILabel videoLabel;
    public UILabel countLabel;
    public UICheckbox SoundEffect;
    public UICheckbox Music;
    public UICheckbox chech_vip;
    /// <summary>
    /// Static, so the VIP-hide choice outlives this view; onCheckVIP stores 0 or 1 here and
    /// InitialSetting restores the checkbox from it.
    /// </summary>
    public static uint c_VIP;
    public UICheckbox ConsumeHint;
    public UICheckbox PushSet;
    public GameObject BtnPushSet;
    /// <summary>
    /// Pending quality index in 0..2; it can differ from QualitySettings until OnUIToggle applies
    /// it on close.
    /// </summary>
    private int _videoValue;
    private int _screenPersons;
    private int _effectValue;
    private bool _isOpen;
    private bool _regPhone;
    /// <summary>
    /// Set when a confirmation box is raised so OnMsgBoxResult knows which action the shared YES
    /// answer confirms.
    /// </summary>
    private bool _isLogOut;
    private bool _isRemoveRole;
    private bool _openPhone;
    private bool _openGift;
    private bool _openWechat;
    public GameObject PP;
    public GameObject S91;
    public GameObject DravevanWeb;
    public GameObject BBS;
    public GameObject QQObj;
    public GameObject BtnCode;
    public GameObject BtnInviteCode;
    public GameObject BtnLogout;
    public GameObject BtnWechat;
    public GameObject BtnPhone;
    public GameObject BtnAccount;
    public GameObject BtnFeedBack;
    public GameObject BtnRealReg;
    public GameObject BtnAnti;
    public GameObject BtnRemoveRole;
    public GameObject BtnFaceBookUrl;
    public UISprite SettingBG_Top;
    public UISprite SettingBG_Bottom;
    public GameObject ElmeroInfo;
    public UILabel elmero_ver;
    public UILabel elmero_server;
    public UILabel elmero_email;
    public UILabel elmero_thanks;
    public UILabel CusterLabel;
    public UILabel FacebookURL_ov_en;
    public UILabel lable_btnWechat;
    public UILabel Lable_GUID;

    private bool _isShowSprite = false;

    /// <summary>
    /// Asks the settings module to load from the server before InitialSetting reads the module's
    /// values into the widgets.
    /// </summary>
    private void Awake()
    {
        Instance = this;
        Module<GameSettingModule>.Instance.LoadFromServer();
        InitialSetting();
    }
    /// <summary>
    /// Called with the panel's UIBlock when it opens or closes; the tutorial prompt is anchored to
    /// the child found as btn_wechat, and goWx stays null if that child is absent.
    /// </summary>
    public void OnUIToggle(UIBlock ui)
    {
        GameObject goWx = null;

        var trans = DRAVEVANHelper.GetChildRecursively(gameObject, "btn_wechat");
        if (trans != null)
        {
            goWx = trans.gameObject;
        }

        TeachingManager teaching = Module<TeachingManager>.Instance;
        if (ui.Opened)
        {
            if (Module<ActivityManager>.Instance.isMinimized)
            {
                // Lets the minimized-activity close event hide this panel; CloseUI removes the
                // handler again.
                MainUI.Instance.MiniCloseUIEvent += new MainUI.MiniCloseUI(CloseUI);
            }
            // Re-reads every setting on each open, so widgets reflect changes made elsewhere since
            // the last open.
            InitialSetting();
            if (teaching.Prompt == PromptType._weixin)
            {
                Module<TeachingManager>.Instance.showHorizonPrompt(goWx, 0, showMode._bottom, -80);
                teaching.setHorizonText(Localization.GetString("teach_click"));
            }
        }
        else
        {
            teaching.closeHorizonPrompt(goWx);
            // Quality is applied only on close and only if it changed: moving the slider from 1 to
            // 2 and closing fires one apply, while closing with the level untouched does nothing.
            if (_videoValue != QualitySettings.GetQualityLevel())
            {
                VideoSettingApply();
            }
        }
    }

    private void InitialSetting()
    {
        // Switching the checkbox object off and on runs its disable and enable callbacks again
        // before its state is set below.
        Lable_GUID.gameObject.SetActive(false);

        chech_vip.gameObject.SetActive(false);
        chech_vip.gameObject.SetActive(true);

        // Any nonzero value checks the box, but the label is only rewritten for exactly 0 or 1.
        chech_vip.isChecked = Convert.ToBoolean(c_VIP);

        if (c_VIP == 1)
        {
            chech_vip.transform.GetChild(2).GetComponent<UILabel>().text = Localization.GetString("setting_onVIP");
        }
        if (c_VIP == 0)
        {
            chech_vip.transform.GetChild(2).GetComponent<UILabel>().text = Localization.GetString("setting_offVIP");
        }

        InitQQObj();

        // Hides optional entries first; some are shown again further down, and the later calls
        // decide the final state.
        BtnInviteCode.SetActiveRecursively(false);
        ConsumeHint.gameObject.SetActiveRecursively(false);
        BtnPushSet.SetActiveRecursively(false);
        PushSet.gameObject.SetActiveRecursively(false);
        ElmeroInfo.SetActiveRecursively(false);
        BtnRealReg.SetActiveRecursively(false);
        BtnAnti.SetActiveRecursively(false);
        CusterLabel.gameObject.SetActiveRecursively(false);

        BtnFaceBookUrl.SetActive(false);
        FacebookURL_ov_en.gameObject.SetActive(false);

        // music & sound Effect
        SoundEffect.isChecked = Module<GameSettingModule>.Instance.Effect;
        Music.isChecked = Module<GameSettingModule>.Instance.Music;
        ConsumeHint.isChecked = Module<GameSettingModule>.Instance.ConsumeHint;
        PushSet.isChecked = Module<GameSettingModule>.Instance.PushSet;

        _videoValue = Module<GameSettingModule>.Instance.VideoValue;

        // Clamps stored levels above 2 so the slider and QualitySettings.names stay in range, and
        // saves the clamped value back to the module.
        if (_videoValue > 2)
        {
            _videoValue = 2;
            Module<GameSettingModule>.Instance.VideoValue = _videoValue;
        }

        // Maps level 0, 1 or 2 onto slider positions 0, 0.5 and 1.
        videoSlider.sliderValue = _videoValue / 2f;
        videoLabel.text = Localization.GetString(QualitySettings.names[_videoValue]);
        // Applies the stored level at once, even though slider changes are only applied on close.
        QualitySettings.SetQualityLevel(_videoValue);

        // -1 marks "never saved" and selects a default from the video level.
        _screenPersons = PlayerPrefs.GetInt("MaxScenePlayerCount", -1);

        // default amount different in each level
        if (_screenPersons == -1)
        {
            if (_videoValue == 0)
            {
                _screenPersons = 0;
            }
            else if (_videoValue == 1)
            {
                _screenPersons = 30;
            }
            else if (_videoValue == 2)
            {
                _screenPersons = 50;
            }
        }

        // Catches any value still negative, such as a stored negative count or an unmatched level,
        // and uses 20.
        if (_screenPersons < 0)
        {
            _screenPersons = 20;
        }

        // The slider spans 0..50 players, so 30 sits at 0.6.
        personSlider.sliderValue = _screenPersons / 50.0f;
        countLabel.text = _screenPersons.ToString();

        _regPhone = Module<GameSettingModule>.Instance.RegPhone;

        UILabel bbs = BBS.GetComponentInChildren<UILabel>();
        if (bbs != null)
        {
            bbs.text = Localization.GetString("bbs_apple");
        }

        BtnAccount.SetActiveRecursively(false);
        BtnPhone.SetActiveRecursively(false);
        BtnFeedBack.SetActiveRecursively(false);
        _openPhone = false;
        // OpenFunction[0] controls BtnCode and OpenFunction[1] controls BtnWechat; zero hides the
        // button and any other value shows it, with each mix of the two handled by its own branch.
        if (Module<GameSettingModule>.Instance.OpenFunction[0] == 0 || Module<GameSettingModule>.Instance.OpenFunction[1] == 0)
        {
            if (Module<GameSettingModule>.Instance.OpenFunction[1] == 0 &&
                Module<GameSettingModule>.Instance.OpenFunction[0] == 0)
            {
                BtnWechat.SetActiveRecursively(false);
                BtnCode.SetActiveRecursively(false);
                TranPosition();
            }
            else if (Module<GameSettingModule>.Instance.OpenFunction[1] == 0 &&
                Module<GameSettingModule>.Instance.OpenFunction[0] != 0)
            {
                BtnWechat.SetActiveRecursively(false);
                BtnCode.SetActiveRecursively(true);
                TranPosition();
            }
            else if (Module<GameSettingModule>.Instance.OpenFunction[1] != 0 &&
                Module<GameSettingModule>.Instance.OpenFunction[0] == 0)
            {
                BtnWechat.SetActiveRecursively(true);
                BtnCode.SetActiveRecursively(false);
                TranPosition();
            }
        }
        else
        {
            BtnCode.SetActiveRecursively(true);
            BtnWechat.SetActiveRecursively(true);
            TranPosition();
        }
        // These entries stay hidden regardless of the OpenFunction switches.
        BtnFeedBack.SetActiveRecursively(false);
        PP.SetActiveRecursively(false);
        S91.SetActiveRecursively(false);
        DravevanWeb.SetActiveRecursively(false);
        BBS.SetActiveRecursively(false);

        // Shown again after being hidden above, placed at a fixed position with localized text.
        CusterLabel.gameObject.SetActiveRecursively(true);
        CusterLabel.text = Localization.GetString("customer_qq_En");
        CusterLabel.transform.localPosition = new Vector3(-203, 95, 0);

        // Changes the localization key, so the button text comes from that key.
        lable_btnWechat.GetComponent<UILocalize>().key = "setting_weixi_En";

        // Shown after the earlier hide, and given its position, scale and text here.
        FacebookURL_ov_en.gameObject.SetActive(true);
        FacebookURL_ov_en.transform.localPosition = new Vector3(30f, 48f, 0);

        FacebookURL_ov_en.transform.localScale = new Vector3(22f, 22f, 1);
        FacebookURL_ov_en.text = Localization.GetString("FacebookUrl_ov_en");

        // Runs once more after all visibility changes so the layout matches the final button
        // states.
        TranPosition();
    }

    void OnWeiXinUrl()
    {
        Application.OpenURL("https://www.social-page.example/pages/game-page");
    }
    /// <summary>
    /// Arranges the code, phone and chat buttons by which ones are active. Three buttons form a
    /// triangle, with two at y = -30 and one centred at (0, 80). Two buttons sit side by side at x
    /// = ±120. A single button is centred at (0, 80). Hidden buttons keep their old positions.
    /// </summary>
    void TranPosition()
    {
        // Caches the current active flags in fields, so the visibility calls before each call
        // decide the layout.
        _openGift = BtnCode.active;
        _openWechat = BtnWechat.active;
        _openPhone = BtnPhone.active;

        if (_openWechat && _openGift && _openPhone)
        {
            BtnPhone.transform.localPosition = new Vector3(-120, -30, 0);
            BtnCode.transform.localPosition = new Vector3(120, -30, 0);
            BtnWechat.transform.localPosition = new Vector3(0, 80, 0);
        }
        else if (_openWechat && _openGift && !_openPhone) //code wechat level
        {
            // With BtnPhone hidden and the other two shown, BtnCode goes right and BtnWechat left.
            BtnCode.transform.localPosition = new Vector3(120, -30, 0);
            BtnWechat.transform.localPosition = new Vector3(-120, -30, 0);
        }
        else if (_openWechat && !_openGift && _openPhone) //phone wechat level
        {
            BtnPhone.transform.localPosition = new Vector3(-120, -30, 0);
            BtnWechat.transform.localPosition = new Vector3(120, -30, 0);
        }
        else if (_openWechat && !_openGift && !_openPhone) // only wechat
        {
            // BtnWechat alone takes the top-centre slot.
            BtnWechat.transform.localPosition = new Vector3(0, 80, 0);
        }
        else if (!_openWechat && !_openGift && !_openPhone)//none buttons
        {

        }
        else if (!_openWechat && _openGift && _openPhone)
        {
            BtnPhone.transform.localPosition = new Vector3(-120, -30, 0);
            BtnCode.transform.localPosition = new Vector3(120, -30, 0);
        }
        else if (!_openWechat && !_openGift && _openPhone)
        {
            BtnPhone.transform.localPosition = new Vector3(0, 80, 0);
        }
        else if (!_openWechat && _openGift && !_openPhone)
        {
            BtnCode.transform.localPosition = new Vector3(0, 80, 0);
        }
    }

    /// <summary>
    /// Reports whether the UIBlock on this same object is open; it requires that component to be
    /// present.
    /// </summary>
    public bool Opened()
    {
        var ui = GetComponent<UIBlock>();
        return ui.Opened;
    }

    /// <summary>
    /// Slider moves only update the pending level and label: position 0.6 gives (int)1.2 = 1, and
    /// only the full-right position 1.0 reaches level 2.
    /// </summary>
    private void VideoQualitySetting()
    {
        _videoValue = (int)(videoSlider.sliderValue * 2f);
        videoLabel.text = Localization.GetString(QualitySettings.names[_videoValue]);

    }

    /// <summary>
    /// Stores the level in the module, persists it, raises the effect-change event with the level
    /// and then sets Unity's quality level.
    /// </summary>
    private void VideoSettingApply()
    {
        Module<GameSettingModule>.Instance.VideoValue = _videoValue;
        Module<GameSettingModule>.Instance.SaveToPrefs();
        Module<GameSettingModule>.Instance.FireChangeEffectHandlerEvent(_videoValue);
        QualitySettings.SetQualityLevel(_videoValue);
    }

    /// <summary>
    /// Applied immediately rather than on close: slider 0.61 gives (int)30.5 = 30 players. The
    /// value is saved under the same prefs key InitialSetting reads.
    /// </summary>
    private void PersonCountSetting()
    {
        _screenPersons = (int)(personSlider.sliderValue * 50f);
        countLabel.text = _screenPersons.ToString();
        PlayerPrefs.SetInt("MaxScenePlayerCount", _screenPersons);
        PlayerPrefs.Save();
        // The main city module takes priority; the dungeon state is adjusted only when no main
        // city module instance exists.
        if (Module<MainCityModule>.Instance != null)
        {
            Module<MainCityModule>.Instance.PlayerMgr.MaxShowPlayerCount = _screenPersons;
        }
        else if (Module<DungeonModule>.Instance != null)
        {
            Module<DungeonModule>.Instance.State.AdjustVisiblePlayer(_screenPersons);
        }
    }

    private void OpenWeb()
    {
        Application.OpenURL(_officialSite);
    }

    private void Open91()
    {
    }

    private void OpenPP()
    {
    }

    private void OpenBBS()
    {
        Application.OpenURL(_bbs);
    }

    /// <summary>
    /// Each toggle writes its value to the module and saves prefs at once.
    /// </summary>
    private void OnSoundEffect()
    {
        Module<GameSettingModule>.Instance.Effect = SoundEffect.isChecked;
        Module<GameSettingModule>.Instance.SaveToPrefs();
    }

    private void OnMusic()
    {
        Module<GameSettingModule>.Instance.Music = Music.isChecked;
        Module<GameSettingModule>.Instance.SaveToPrefs();
    }

    private void OnConsumeHint()
    {
        Module<GameSettingModule>.Instance.ConsumeHint = ConsumeHint.isChecked;
        Module<GameSettingModule>.Instance.SaveToPrefs();
    }

    private void OnBindPhone()
    {
        MainUI.Instance.ToggleUIBlock("RegPhone");

    }

    /// <summary>
    /// Only raises the confirmation box; the logout itself happens in OnMsgBoxResult on YES.
    /// </summary>
    private void OnLogOut()
    {
        UIMsgCenter.MsgBox(Localization.GetString("setting_logouthint"), UIMsgBox.ButtonType.YESNO, gameObject);
        _isLogOut = true;
    }

    /// <summary>
    /// Returns on NO; any other result logs out directly without going through the flags.
    /// </summary>
    private void OnGameExit(UIMsgBox.Result result)
    {
        if (result.ResultID == UIMsgBox.ResultType.NO)
        {
            return;
        }
        Module<GameOnlineManager>.Instance.LogoutServer();
    }

    private void OnRealReg()
    {
        QH360Interface.QH360RealNameRegister();
    }

    private void OnAnti()
    {
        QH360Interface.QH360AntiAddictionQuery();
    }

    /// <summary>
    /// Does nothing without a master player, and refuses with a warning while the gang-id attribute
    /// is positive; otherwise it asks for confirmation and marks removal as pending.
    /// </summary>
    private void OnRemoveRole()
    {
        Player player = Module<CharacterManager>.Instance.MasterPlayer();
        if (player != null)
        {
            int armyGroupId = (int)player.GetAttribute(CONSTANT.LIFEATT_GANG_ID);
            if (armyGroupId > 0)
            {
                UIMsgCenter.Warning(Localization.GetString("armygroup_removerole"));
                return;
            }
            UIMsgCenter.MsgBox(Localization.GetString("setting_removerolehint"), UIMsgBox.ButtonType.YESNO, gameObject);
            _isRemoveRole = true;
        }
    }

    private void OnGiftCode()
    {
        MainUI.Instance.ToggleUIBlock("GiftCode");
    }

    private void OnInviteCode()
    {
        MainUI.Instance.ToggleUIBlock("InviteCode");
    }

    /// <summary>
    /// Opens the chat block and, if the tutorial is on its chat step, moves the tutorial on.
    /// </summary>
    private void OnWeChat()
    {
        MainUI.Instance.ToggleUIBlock("WeChat");
        TeachingManager teaching = Module<TeachingManager>.Instance;
        if (teaching.Prompt == PromptType._weixin)
        {
            teaching.UpdatePrompt();
        }
    }

    /// <summary>
    /// Receives the answer to boxes raised with this object as target.
    /// </summary>
    public void OnMsgBoxResult(UIMsgBox.Result result)
    {
        if (result.ResultID == UIMsgBox.ResultType.YES)
        {
            // On YES, clears the placard info and closes minimized windows before whichever action
            // is pending.
            GetServerTimeManager.PlacardInfo.Clear();
            if (Module<ActivityManager>.Instance.isMinimized)
            { MainUI.Instance.MiniMultiClose(); }
            // Logout is checked first, so removal is skipped if both flags were somehow set.
            if (_isLogOut)
            {
                Module<GameOnlineManager>.Instance.LogoutServer();
                _isLogOut = false;
            }
            else if (_isRemoveRole)
            {
                Module<GameSettingModule>.Instance.DelRole();
                _isRemoveRole = false;
            }
        }
        else
        {
            // Any non-YES answer drops both pending actions.
            _isLogOut = false;
            _isRemoveRole = false;
        }
    }

    /// <summary>
    /// Wraps the text as a string-type notification and queues it with the message manager.
    /// </summary>
    public void HintTips(string tips)
    {
        NotifyInfo info = new NotifyInfo();
        info = new NotifyInfo();
        info.type = NotifyType._string;
        info.notifyString = tips;
        Module<MessageModule>.Instance.MessageMgr.addNotifyString(info);
    }

    private void FeedBack()
    {
        Application.OpenURL(url);
    }

    /// <summary>
    /// Flags the login state to show account login, then loads the login scene and resets the state
    /// stack to GameBaseState alone.
    /// </summary>
    public void onBindAccount()
    {
        LoginState.bShowAccountLogin = true;
        SceneManager.Instance.LoadLevelScene("login", false);
        StateManager.Instance.PopAllState();
        StateManager.Instance.PushState("GameBaseState");
    }

    /// <summary>
    /// The box hides only when closed manually, and its result goes to OnSwitchAcc.
    /// </summary>
    public void onPushSet()
    {
        UIMsgCenter.Instance.MessageBox.BoxHideType = UIMsgBox.HideType.Manual;
        UIMsgBox.ButtonType type = UIMsgBox.ButtonType.YESNO;
        UIMsgCenter.Instance.MessageBox.Show(Localization.GetString("elmero_pushset_title"), type, OnSwitchAcc, null, Localization.GetString("elmero_yes"), Localization.GetString("elmero_close"), string.Empty);
    }
    /// <summary>
    /// YES turns push off and NO turns it on; the choice is stored in the module, passed to
    /// BootScript.OpenAndroidNotification and saved.
    /// </summary>
    private void OnSwitchAcc(UIMsgBox.Result result)
    {
        if (result.ResultID == UIMsgBox.ResultType.NO)
        {
            PushSet.isChecked = true;
        }
        else
        {
            PushSet.isChecked = false;
        }
        Module<GameSettingModule>.Instance.PushSet = PushSet.isChecked; ;
        BootScript.OpenAndroidNotification(PushSet.isChecked);
        Module<GameSettingModule>.Instance.SaveToPrefs();
    }
    /// <summary>
    /// The object is visible only when OpenFunction[5] equals exactly 1.
    /// </summary>
    private void InitQQObj()
    {
        bool bVisible = (Module<GameSettingModule>.Instance.OpenFunction[5] == 1) ? true : false;
        QQObj.SetActive(bVisible);
    }

    private void OnFaceBookUrl()
    {
    }

    /// <summary>
    /// Sends the checkbox state to the server as 0 or 1 and keeps the same value in c_VIP so the
    /// next InitialSetting restores it.
    /// </summary>
    private void onCheckVIP()
    {
        CMD_HIDE_VIPCS sendinfo = new CMD_HIDE_VIPCS();
        sendinfo.Cmd = (UInt16)CmdID.NTF_HIDE_VIP;
        // Checked becomes 1 and unchecked becomes 0.
        sendinfo.m_bHide = Convert.ToUInt32(chech_vip.isChecked);
        c_VIP = Convert.ToUInt32(chech_vip.isChecked);

        if (c_VIP == 1)
        {
            chech_vip.transform.GetChild(2).GetComponent<UILabel>().text = Localization.GetString("setting_onVIP");
        }
        if (c_VIP == 0)
        {
            chech_vip.transform.GetChild(2).GetComponent<UILabel>().text = Localization.GetString("setting_offVIP");
        }


        Debug.LogError("===> "+Convert.ToUInt32(chech_vip.isChecked));
        GameOnlineManager.MainConnection.SendMsg(sendinfo);
    }

    /// <summary>
    /// Removes its handler from the minimized-close event when the event has subscribers, then
    /// hides the Setting block.
    /// </summary>
    public void CloseUI()
    {
        if (!MainUI.Instance.IsMiniCloseUIEventNull()) { MainUI.Instance.MiniCloseUIEvent -= new MainUI.MiniCloseUI(CloseUI); }
        MainUI.Instance.ShowUIBlock("Setting", false);
    }

}
