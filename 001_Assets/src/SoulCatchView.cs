/*
 * Runs the soul-catching panel. Its button handlers check the VIP level, the player's currency and
 * any confirmation dialog, then call the matching TattooModule action: catch, catch-all, hire or
 * convert. It listens to the module's change event only while its UIBlock is open (through
 * OnUIToggle). OnTattooModuleChange handles each change reason by redrawing catcherView and/or
 * soulContainerView. When the tattoo teaching step is active, it also moves the tutorial prompt.
 * The hint flags record whether the player ticked a dialog's checkbox to skip that dialog next
 * time, and the static Instance lets the drop slots reach this panel.
 */
using UnityEngine;
using System;
using System.Collections;
using Assets.GameLogic.GameModules.TattooModule;
using Assets.Core;
using Assets.GameLogic.GameModules.PackModule;
using Assets.Core.Helper;
using Assets.GameLogic.GameModules.TeachingModule;
using Assets.GameLogic.GameModules.CharacterModule;
using Assets.GameLogic.Data;
using static Assets.GameLogic.GameDefines;
using Assets.GameLogic.GameModules.VIPModule;
using CProto;



public class SoulCatchView : MonoBehaviour {

    public CatcherView              catcherView;
    public SoulContainerView        soulContainerView;
    public GameObject               catchFunc;
    public GameObject               convertFunc;
    public GameObject               catchAllFunc;
    public float                    catchAllInterval;
    public Transform                seniorCatcher;
    public GameObject               effectPrefab;
    /// <summary>
    /// Set to true each time the panel opens; nothing here sets it back to false.
    /// </summary>
    public static bool b_CheckOneKey = false;

    //  是否显示功能开关
    private bool                    _showCatchAll = true;
    private bool                    _showHire = true;
    //  是否显示提示
    private bool                    _hintConvert = true;
    /// <summary>
    /// True means hiring shows a confirmation dialog. Confirming with the checkbox ticked clears
    /// it, and refusing sets it back to true.
    /// </summary>
    private bool                    _hintHire = true;
    /// <summary>
    /// Same rule as _hintHire, but for the dialog that offers to pay gold when the player lacks
    /// copper for a one-click catch.
    /// </summary>
    private bool                    _checkMoney = true;

    /// <summary>
    /// Kept in a field so that the += on open and the -= on close use the same delegate instance; a
    /// new delegate would not be removed.
    /// </summary>
    private TattooModule.Change     _changeEvent;
    /// <summary>
    /// True while catch-all mode is on. In that mode single catch, hiring and converting do
    /// nothing, and closing the panel turns the mode off.
    /// </summary>
    private bool                    _repeatCatch;

    private uint Coin;//玩家拥有铜钱量
    private uint Money;//玩家拥有元宝量
    /// <summary>
    /// Controls the crystal-cost warning before a one-click catch. It stays true until the player
    /// confirms that warning with its checkbox ticked.
    /// </summary>
    private bool _notifyCostCrystal = true;

    /// <summary>
    /// Flipped on each catch-all press that passes the VIP check, and cleared whenever convert is
    /// pressed.
    /// </summary>
    public static bool B_SoulCell = false;
    /// <summary>
    /// Set in Awake, so it points at the most recently awakened panel. SoulForceDropSlot uses it to
    /// find tutorial targets.
    /// </summary>
    public static SoulCatchView Instance = null;
    public bool RepeatCatch
    {
        get
        {
            return _repeatCatch;
        }
    }

    private void Awake()
    {
        Instance = this;
    }

    private void Start()
    {
        // If the panel opens before Start has run, _changeEvent is still null and the += in
        // OnUIToggle subscribes nothing.
        _changeEvent = new TattooModule.Change(OnTattooModuleChange);
    }

    private void OnDestroy()
    {
    }

    public void ShowHireEffect()
    {
        // Assigning transform.parent keeps the world transform, so the local position and scale
        // are reset afterwards to put the effect at the catcher's origin at unit size; its layer
        // is copied from seniorCatcher.
        GameObject efGo = Instantiate(effectPrefab) as GameObject;
        efGo.transform.parent = seniorCatcher;
        DRAVEVANHelper.SetLayer(efGo, seniorCatcher.gameObject.layer);
        efGo.transform.localPosition = Vector3.zero;
        efGo.transform.localScale = Vector3.one;
    }

    private void OnTattooModuleChange(TattooModule.ChangeReason reason)
    {
        // Open and ConvertSouls redraw both views. CatchSoul redraws only the new soul's cell plus
        // the catcher, DropSoul redraws everything and points the tutorial at the ToTattoo button,
        // Hire redraws only the catcher, and any other reason is ignored.
        if (reason == TattooModule.ChangeReason.Open)
        {
            RefreshView();
        }
        else if (reason == TattooModule.ChangeReason.CatchSoul)
        {
            TattooObj newSoul = Module<TattooModule>.Instance.RencentCatched;
            // If the module reports no recent catch, only the catcher view is redrawn.
            if (newSoul != null)
            {
                soulContainerView.RefreshCell(newSoul);
                TeachingManager teach = Module<TeachingManager>.Instance;
                if (teach.Prompt == PromptType._tattoo)
                {
                    // The tutorial arrow goes to the first occupied soul cell. If every cell is
                    // empty, no prompt is shown.
                    SoulCell cell = soulContainerView.GetFirstSoulCell();
                    if (cell != null)
                    {
                        Module<TeachingManager>.Instance.showHorizonPrompt(cell.gameObject, 130, showMode._right);
                        teach.setHorizonText(Localization.GetString("teach_drag"));
                    }
                }
            }
            catcherView.RefreshView();
        }
        else if (reason == TattooModule.ChangeReason.DropSoul)
        {
            RefreshView();
            TeachingManager teach = Module<TeachingManager>.Instance;
            if (teach.Prompt == PromptType._tattoo)
            {
                // Searches every level below this panel for a child named ToTattoo.
                Transform tr = DRAVEVANHelper.GetChildRecursively(Instance.gameObject, "ToTattoo");
                Module<TeachingManager>.Instance.showHorizonPrompt(tr.gameObject, 130, showMode._left);
                teach.setHorizonText(Localization.GetString("teach_goto_tattoo_bag"));
            }
        }
        else if (reason == TattooModule.ChangeReason.ConvertSouls)
        {
            RefreshView();
        }
        else if (reason == TattooModule.ChangeReason.Hire)
        {
            catcherView.RefreshView();
        }
    }

    private void OnUIToggle(UIBlock ui)
    {
        if (ui.Opened)
        {
            // Subscribing here, not in Start, means changes that happen while the panel is closed
            // are not redrawn; the full RefreshView that follows catches up.
            Module<TattooModule>.Instance.ChangeEvent += _changeEvent;
            RefreshView();
            TeachingManager teach = Module<TeachingManager>.Instance;
            if (teach.Prompt == PromptType._tattoo)
            {
                Module<TeachingManager>.Instance.showHorizonPrompt(catchFunc, 130, showMode._right);
                teach.setHorizonText(Localization.GetString("teach_call_tattoo"));
            }
            b_CheckOneKey = true;
        }
        else
        {
            // Clearing the flag on close also ends any catch attempts still waiting on it, so
            // RepeatCatch reads false once the panel is hidden.
            _repeatCatch = false;
            Module<TattooModule>.Instance.ChangeEvent -= _changeEvent;
        }
    }

	private void OnCatchSoul ()
    {
        // Ignored while catch-all mode is on, so a manual catch can't overlap the automatic ones.
        if (!_repeatCatch) {
			Module<TattooModule>.Instance.DoCatchSoul();
        }
	}

    private void OnCatchSoulAll()
    {
        if (VipOneKeyFunction())
        {
            if (B_SoulCell)
            {
                B_SoulCell = false;
            }
            else if (!B_SoulCell)
            {
                B_SoulCell = true;
            }
            UILabel soulCatchAllLabel = catchAllFunc.GetComponentInChildren<UILabel>();
            // The button's label doubles as its state. When it shows the start text, the press
            // starts catch-all: the flag is set, the label changes to the stop text and one catch
            // is tried. When it shows the stop text, the press reverses both.
            if (soulCatchAllLabel.text == Localization.GetString("tattoo_soul_catchall"))
            {
                _repeatCatch = true;
                soulCatchAllLabel.text = Localization.GetString("tattoo_soul_catchall_stop");
                OneKeyCatchSoul();
            }
            else
            {
                _repeatCatch = false;
                soulCatchAllLabel.text = Localization.GetString("tattoo_soul_catchall");
            }

        }
        else
        {
            NotifyVipOneKeyFunction();
        }
            
        
    }


    private void OnCatchOneClick()
    {
        //检查图标，没有crystal图标，直接使用一键召魂
        if (checkIcon())
        {
            if (_notifyCostCrystal)
            {
                UIMsgCenter.MsgBox(Localization.GetString("Tattoo_CHECK_Prompt"), UIMsgBox.ButtonType.YESNO_CHECK, EnsureReset);
            }
            else
            {
                OnCatchOneClickInfo();
            }
        }
        else
        {
            OnCatchOneClickInfo();
        } 

        
    }

    /// <summary>
    /// On Yes, a ticked checkbox silences the warning for this panel's lifetime before the catch
    /// goes ahead. On No, nothing changes.
    /// </summary>
    void EnsureReset(UIMsgBox.Result result)
    {
        if (result.ResultID == UIMsgBox.ResultType.YES)
        {

            if (result.Checked)
            {
                _notifyCostCrystal = false;
            }
            
            OnCatchOneClickInfo();
        }

    }

    private bool checkIcon()
    {
        // Looks only at direct children of the container. It returns true at the first child whose
        // first child has an enabled UISprite, and false when there are no children or none has
        // one; a child with no children of its own would throw.
        foreach (Transform cell in soulContainerView.transform)
        {
            if (cell.GetChild(0).GetComponent<UISprite>().enabled == true)
            {
                return true;
            }
        }
        
        return false;
    }

    private void OnCatchOneClickInfo()
    {
        if (VipHireFunction())
        {
            // Both balances are read again on each attempt, so the checks below use current
            // values.
            this.Coin = Module<CharacterManager>.Instance.MasterPlayer().GetAttribute(CONSTANT.LIFEATT_COPPER);
            this.Money = Module<CharacterManager>.Instance.MasterPlayer().GetAttribute(CONSTANT.LIFEATT_GOLD);
            // Copper is tried first and spent without asking. Gold is considered only when copper
            // is below CSConfig.OneGold.
            if (this.Coin >= CSConfig.OneGold)
            {
                Module<TattooModule>.Instance.DoCatchSoulAll();
            }
            else
            {
                if (this.Money >= CSConfig.OneMoney && _checkMoney)
                {
                    // With enough gold and the dialog not silenced, the player confirms first. If
                    // it was silenced, the catch runs straight away.
                    UIMsgCenter.MsgBox(string.Format(Localization.instance.Get("quest_bulletin_oneKeyMoney"), CSConfig.OneMoney), UIMsgBox.ButtonType.YESNO_CHECK, OnCheckMoneySoul);
                }
                else if (this.Money >= CSConfig.OneMoney && !_checkMoney)
                {
                    Module<TattooModule>.Instance.DoCatchSoulAll();
                }
                else
                {
                    // With neither currency enough, both shortage warnings are shown.
                    UIMsgCenter.Warning(Localization.GetString("generic_lack_crystal_confirm"));
                    UIMsgCenter.Warning(Localization.GetString("generic_lack_gold_confirm"));
                }
            }
        }
        else
        {
            NotifyVipHireFunction();
        }
    }

    void OnCheckMoneySoul(UIMsgBox.Result result)
    {
        if (result.ResultID == UIMsgBox.ResultType.YES)
        {
            TattooModule tattooModule = Module<TattooModule>.Instance;
            tattooModule.DoCatchSoulAll();

            // Yes with the checkbox ticked skips this dialog next time. No brings the dialog back.
            _checkMoney = !result.Checked;
        }
        else
        {
            _checkMoney = true;
        }
    }

    void EnsureVIP(UIMsgBox.Result result)
    {
        if (result.ResultID == UIMsgBox.ResultType.YES)
        {
            // Yes opens the VIPShow UI block.
            MainUI.Instance.ToggleUIBlock("VIPShow");
        }
    }

    public void OneKeyCatchSoul()
    {
        UILabel soulCatchAllLabel = catchAllFunc.GetComponentInChildren<UILabel>();
        TattooModule tattooModule = Module<TattooModule>.Instance;
        // Makes a single catch attempt. If catch-all is off, or DoCatchSoul returns false, the
        // mode is cleared and the button shows its start text again.
        if (_repeatCatch && tattooModule.DoCatchSoul())
        {

        }
        else
        {
            _repeatCatch = false;
            soulCatchAllLabel.text = Localization.GetString("tattoo_soul_catchall");
        }
    }

    /// <summary>
    /// Coroutine form of catch-all: it catches, then waits interval seconds, and repeats until the
    /// flag is cleared or a catch fails. It then resets the flag and the label.
    /// </summary>
    private IEnumerator CatchSoulRepeat(float interval)
    {
        UILabel soulCatchAllLabel = catchAllFunc.GetComponentInChildren<UILabel>();
        TattooModule tattooModule = Module<TattooModule>.Instance;
        while (_repeatCatch && tattooModule.DoCatchSoul())
        {
            yield return new WaitForSeconds(interval);
        }
        _repeatCatch = false;
        soulCatchAllLabel.text = Localization.GetString("tattoo_soul_catchall");
    }

    private void OnHireCatcher()
    {
        if (VipHireFunction() == true)
        {
            // While catch-all is on, a hire press does nothing and shows no message.
            if (!_repeatCatch)
            {
                Player player = Module<CharacterManager>.Instance.MasterPlayer();
                uint coin = player.GetAttribute(CONSTANT.LIFEATT_GOLD);
                int cost = CSConfig.HireCatcherCost;
                // coin is a uint and cost an int, so C# compares them as long and no wraparound
                // occurs.
                if (coin >= cost)
                {
                    SoulCatcherData catcherData = Module<TattooModule>.Instance.GetCatcherData(CSConfig.HireCatcherID);
                    // Hiring is allowed only when the current catcher id is below
                    // CSConfig.HireCatcherID. Otherwise the player is told the hire is
                    // unnecessary.
                    if (Module<TattooModule>.Instance.CurrentCatcher < CSConfig.HireCatcherID)
                    {
                        if (_hintHire)
                        {
                            UIMsgCenter.MsgBox(string.Format(Localization.instance.Get("tattoo_soul_hire_hint"),
                                catcherData.name, cost), UIMsgBox.ButtonType.YESNO_CHECK, OnConfirmHireCatcher);
                        }
                        else
                        {
                            Module<TattooModule>.Instance.DoHireCatcher();
                        }
                    }
                    else
                    {
                        UIMsgCenter.Warning(string.Format(Localization.instance.Get("tattoo_soul_hire_cond_unnecessary"), catcherData.name));
                    }
                }
                else
                {
                    UIMsgCenter.Warning(Localization.GetString("tattoo_soul_catch_cond_lackgold"));
                }
            }
        }
        else
        {
            NotifyVipHireFunction();
        }

    }

    private void OnConfirmHireCatcher(UIMsgBox.Result result)
    {
        if (result.ResultID == UIMsgBox.ResultType.YES)
        {
            Module<TattooModule>.Instance.DoHireCatcher();
            // Yes with the checkbox ticked skips the hire dialog next time. No brings it back.
            _hintHire = !result.Checked;
        }
        else
        {
            _hintHire = true;
        }
    }

    private void OnConvertSoul()
    {
        // Cleared even when catch-all mode blocks the conversion below.
        B_SoulCell = false;
        if (!_repeatCatch)
        {
            // The dialog appears only when there are souls to convert. With zero souls,
            // DoConvertSouls is called without asking.
            if (_hintConvert && Module<TattooModule>.Instance.SoulWorksInst.SoulCount != 0)
            {
                UIMsgCenter.MsgBox(string.Format(Localization.instance.Get("tattoo_soul_convert_hint")), UIMsgBox.ButtonType.YESNO_CHECK, OnConfirmConvertSoul);
            }
            else
            {
                Module<TattooModule>.Instance.DoConvertSouls();
            }
        }
    }

    private void OnConfirmConvertSoul(UIMsgBox.Result result)
    {
        if (result.ResultID == UIMsgBox.ResultType.YES)
        {
            Module<TattooModule>.Instance.DoConvertSouls();
            // Same checkbox rule as the hire and payment dialogs.
            _hintConvert = !result.Checked;
        }
        else
        {
            _hintConvert = true;
        }
    }

    private void OnOpenTattooBag()
    {
        MainUI.Instance.ToggleUIBlock("TattooBag");
    }

    private void RefreshView()
    {
        catcherView.RefreshView();
        soulContainerView.RefreshView();
    }

    public bool Opened()
    {
        UIBlock block = GetComponent<UIBlock>();
        // Reads the UIBlock on this same object; it would throw if that component were missing.
        return block.Opened;
    }


    #region Function Control 
    
    private bool VipOneKeyFunction()
    {
        // Enabled when the current VIP level's openTattooOnekey is non-zero.
        bool b = VIPManager.Instance.CurrentVipInfo.BasData.openTattooOnekey == 0 ? false : true;

        return b;
    }

    private bool VipHireFunction()
    {
        bool b = VIPManager.Instance.CurrentVipInfo.BasData.openTattooHire == 0 ? false : true;

        return b;
    }

    private void NotifyVipOneKeyFunction()
    {
        VIPManager vipMgr = VIPManager.Instance;
        // Falls back to level 1 when no level enables the feature. Otherwise it takes the first
        // enabled level, for example 2 when levels 0 and 1 have the flag at zero and level 2 does
        // not.
        Int16 minVip = 0x01;

        for (Int16 index = 0; index < VIPManager.VipLevelCount; index++)
        {
            VIPInfo info = vipMgr.GetVipInfo(index);
            if (info.BasData.openTattooOnekey != 0)
            {
                minVip = index;
                break;
            }
        }

        UIMsgCenter.Notify(string.Format(Localization.GetString("vip_function_tip"), minVip));
    }

    private void NotifyVipHireFunction()
    {
        VIPManager vipMgr = VIPManager.Instance;
        // Same scan as NotifyVipOneKeyFunction, but over openTattooHire.
        Int16 minVip = 0x01;

        for (Int16 index = 0; index < VIPManager.VipLevelCount; index++)
        {
            VIPInfo info = vipMgr.GetVipInfo(index);
            if (info.BasData.openTattooHire != 0)
            {
                minVip = index;
                break;
            }
        }

        UIMsgCenter.Notify(string.Format(Localization.GetString("vip_function_tip"), minVip));
    }

    #endregion
}
