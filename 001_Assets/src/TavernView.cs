/*
 * Runs the tavern card-drawing screen with two panels: an entrance showing the free-draw timer and
 * prices, and a play area of TarotCards. A PlayType handler sets _playType (0 free, 1 and 2 paid),
 * checks cooldown or funds and deals the cards. A card click calls OpenCard, which may first ask
 * for confirmation and then asks the Tavern module to open. CardOpen receives the drawn and missed
 * amounts, reveals the clicked card first and the rest 0.3s later, then returns to the entrance or
 * redeals. The radio cells set _openRate, which multiplies costs; a value of 10 switches to the
 * ten-times texts.
 */
using UnityEngine;
using CProto;
using Assets.Core;
using Assets.Core.Helper;
using Assets.GameLogic.GameModules.CharacterModule;
using Assets.GameLogic.GameModules.BuddyModule;
using Assets.GameLogic.GameModules.TeachingModule;
using static Assets.GameLogic.GameDefines;

public class TavernView : MonoBehaviour
{
    /// <summary>
    /// Set in Awake and cleared in OnDestroy. Cards reach this view through it to report clicks and
    /// finished deals.
    /// </summary>
    public static TavernView Instance;

    public UILabel MyToken;
    public UILabel MyCrystal;
    public UILabel LuckyInfo;


    public GameObject Introduction;
    public UILabel FreeInfo;
    public UILabel MasterInfo;
    public UILabel PriestInfo;


    public GameObject PlayCard;

    public UIDisableButton ReturnBtn;

    public UILabel CostInfo;
    public UILabel RewardInfo;

    public UIItemGrid Cards;

    public GameObject Teaching;

    public TweenPosition TokenFly;

    /// <summary>
    /// The card the player clicked. CardOpen gives it the drawn reward and gives the missed values
    /// to the other cards.
    /// </summary>
    private int _cardIndex = 0;

    private Tavern _tavern;
    private int _playType = 0;

    /// <summary>
    /// Cached in RefreshCostString. CheckPlayCondition compares _myCrystal against costs, so it is
    /// only as current as the last refresh.
    /// </summary>
    private int _myCrystal = 0;
    private int _myToken = 0;

    private bool _showEntrance = false;

    /// <summary>
    /// Turned off when the player ticks the box in the spending confirmation; after that, paid
    /// opens skip the prompt.
    /// </summary>
    bool _notifyUseMoney = true;

    public GameObject radios;
    public RadioCell[] AllMode = new RadioCell[2];
    /// <summary>
    /// The cost multiplier chosen with the radio cells. It is forced back to 1 each time the screen
    /// opens.
    /// </summary>
    int _openRate = 1;

    void Awake()
    {
        Instance = this;
    }

    void OnDestroy()
    {
        Instance = null;
    }

    // Use this for initialization
    void Start()
    {
        _tavern = Module<BuddyManager>.Instance.Tavern;
    }

    /// <summary>
    /// Only type 2 reports 10. TarotCard divides reward amounts by this value when it picks icons.
    /// </summary>
    public int OpenRate
    {
        get
        {
            switch (_playType)
            {
                case 2:
                    return 10;
                default:
                    return 1;
            }
        }
    }

    public void OnUIToggle(UIBlock ui)
    {
        if (ui.Opened)
        {
            AllMode[0].Select();
            _tavern.GetTavernInfo();
            ShowEntrance();
            // Set after AllMode[0].Select, which only changes that cell's sprite and does not go
            // through SelectMode.
            this._openRate = 1;
        }
        else
        {
            // Cancels pending Invokes here and on every card, so no delayed deal, flip, token fly
            // or return runs after the screen closes.
            CancelInvoke();
            for (int i = 0; i < Tavern.MaxCardCount; ++i)
            {
                TarotCard card = Cards.GetItem(i).GetComponent<TarotCard>();
                card.CancelInvoke();
            }
        }
    }

    /// <summary>
    /// Receives RadioCell's SelectMode message. It highlights the sender, takes its nRadioValue as
    /// _openRate, deselects the other cells and refreshes the cost texts.
    /// </summary>
    void SelectMode(GameObject selected)
    {
        foreach (RadioCell cell in AllMode)
        {
            if (selected == cell.gameObject)
            {
                cell.Select();
                Debug.Log(cell);
                this._openRate = cell.nRadioValue;
            }
            else
            {
                cell.ResetMethod();
            }
        }
        SetTextByMultiply();
    }

    void ShowEntrance()
    {
        _showEntrance = true;

        Introduction.SetActiveRecursively(true);
        PlayCard.SetActiveRecursively(false);

        RefreshCostString();

        TokenFly.GetComponent<UISprite>().enabled = false;

        RefreshFreeIfo();
        MasterInfo.text = string.Format(Localization.GetString("tavern_intro23"), CSConfig.TavernCost1);
        PriestInfo.text = string.Format(Localization.GetString("tavern_intro23"), CSConfig.TavernCost2);
        
        TeachingManager tm = Module<TeachingManager>.Instance;
        // During the barrack teaching step, a prompt points at the entrance's child named Button.
        if (tm != null && tm.Prompt == PromptType._barrack)
        {
            Transform t = Introduction.transform.FindChild("Button");
            if (t != null)
            {
                tm.showHorizonPrompt(t.gameObject, 180, showMode._right, 0);
                tm.setHorizonText(Localization.GetString("teach_tavern_begin"));
            }
        }
    }

    void Update()
    {
        // The free-draw countdown text is refreshed every frame, but only while the entrance is
        // showing.
        if (_showEntrance)
        {
            RefreshFreeIfo();
        }
    }

    public void RefreshFreeIfo()
    {
        float currentTime = Time.realtimeSinceStartup;
        // FreeCDTime is a point on the realtimeSinceStartup clock. A remaining 90.7s is truncated
        // to 90 before formatting; once the time has passed, the text shows the free count against
        // the configured total.
        if (currentTime < _tavern.FreeCDTime)
        {
            FreeInfo.text = string.Format(Localization.GetString("tavern_intro13_1"), DRAVEVANHelper.Time2String((int)(_tavern.FreeCDTime - currentTime)));
        }
        else
        {
            FreeInfo.text = string.Format(Localization.GetString("tavern_intro13_2"), _tavern.FreeCount, CSConfig.TavernFreeCount);
        }
    }

    void PlayType1()
    {        
        _playType = 0;
        if (CheckPlayCondition(false))
        {
            BeginPlay();
        }
    }

    void PlayType2()
    {
        _playType = 1;
        if (CheckPlayCondition(false))
        {
            BeginPlay();
        }
    }

    void PlayType3()
    {
        _playType = 2;
        if (CheckPlayCondition(false))
        {
            BeginPlay();
        }
    }

    /// <summary>
    /// Returns true only when the draw may proceed now. A free draw needs the cooldown passed and a
    /// free count above 0. A paid draw needs crystals of at least cost times _openRate, so a cost
    /// of 100 at rate 10 needs 1000; short funds offer a recharge. With notifyMoneyUse set and the
    /// reminder on, a confirmation box opens and false is returned, and EnsureOpenCard then
    /// performs the open.
    /// </summary>
    bool CheckPlayCondition(bool notifyMoneyUse)
    {
        if (_playType == 0)
        {
            if (Time.realtimeSinceStartup < _tavern.FreeCDTime)
            {
                UIMsgCenter.MsgBox(Localization.GetString("tavern_waitingcd"), UIMsgBox.ButtonType.OK, gameObject, null, null, null, null);
                return false;
            }
            if (_tavern.FreeCount <= 0)
            {
                UIMsgCenter.MsgBox(Localization.GetString("tavern_nomorecount"), UIMsgBox.ButtonType.OK, gameObject, null, null, null, null);
                return false;
            }
        }
        else if(_playType == 1)
        {
            if (_myCrystal < CSConfig.TavernCost1 * _openRate)
            {
                UIMsgCenter.MsgBox(Localization.GetString("notify_nomoney"), UIMsgBox.ButtonType.YESNO,
                    new UIMsgBox.OnMsgBoxResult(EnsureEncharge), null, Localization.GetString("consume_encharge"), null, null);
                return false;
            }
            if (notifyMoneyUse && _notifyUseMoney)
            {
                UIMsgCenter.MsgBox(string.Format(Localization.GetString("tavern_notifymoney"), CSConfig.TavernCost1 * _openRate), UIMsgBox.ButtonType.YESNO_CHECK,
                    new UIMsgBox.OnMsgBoxResult(EnsureOpenCard), null, null, null, null);
                return false;
            }
        }
        else if(_playType == 2)
        {
             if (_myCrystal < CSConfig.TavernCost2 * _openRate)
             {
                 UIMsgCenter.MsgBox(Localization.GetString("notify_nomoney"), UIMsgBox.ButtonType.YESNO,
                    new UIMsgBox.OnMsgBoxResult(EnsureEncharge), null, Localization.GetString("consume_encharge"), null, null);
                return false;
             }
            if (notifyMoneyUse && _notifyUseMoney)
            {
                UIMsgCenter.MsgBox(string.Format(Localization.GetString("tavern_notifymoney"), CSConfig.TavernCost2 * _openRate), UIMsgBox.ButtonType.YESNO_CHECK,
                    new UIMsgBox.OnMsgBoxResult(EnsureOpenCard), null, null, null, null);
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// On YES, opens with the same arguments OpenCard uses. A ticked box turns off later reminders.
    /// </summary>
    void EnsureOpenCard(UIMsgBox.Result result)
    {
        if (result.ResultID == UIMsgBox.ResultType.YES)
        {
            _tavern.OpenCard(_playType, _openRate == 10);
            if (result.Checked)
            {
                _notifyUseMoney = false;
            }
        }
    }

    /// <summary>
    /// Switches to the play panel and deals. A free draw routes the first radio cell through
    /// SelectMode, which sets _openRate to that cell's value, and hides the radios.
    /// </summary>
    void BeginPlay()
    {
        _showEntrance = false;

        Introduction.SetActiveRecursively(false);
        PlayCard.SetActiveRecursively(true);
        
        if(_playType == 0)
        {
            CostInfo.text = Localization.GetString("tavern_cost1");
            RewardInfo.text = Localization.GetString("tavern_reward1");
            SelectMode(AllMode[0].gameObject);
            radios.SetActive(false);
        }
        else if(_playType == 1)
        {
            SetTextByMultiply();
            radios.SetActive(true);
        }
        else if (_playType == 2)
        {
            SetTextByMultiply();
            radios.SetActive(true);
        }

        DealCards();
    }

    private void SetTextByMultiply()
    {
        if(_playType == 1)
        {
            CostInfo.text = string.Format(Localization.GetString("tavern_cost2"), CSConfig.TavernCost1 * _openRate);
            if (_openRate == 10)
            {
                RewardInfo.text = Localization.GetString("tavern_reward2_10");
                LuckyInfo.text = Localization.GetString("tavern_luckyinfo_10");
            }
            else
            {
                RewardInfo.text = Localization.GetString("tavern_reward2");
                LuckyInfo.text = Localization.GetString("tavern_luckyinfo");
            }
        }
        else if(_playType == 2)
        {
            CostInfo.text = string.Format(Localization.GetString("tavern_cost2"), CSConfig.TavernCost2 * _openRate);
            if (_openRate == 10)
            {
                RewardInfo.text = Localization.GetString("tavern_reward3_10");
                LuckyInfo.text = Localization.GetString("tavern_luckyinfo_10");
            }
            else
            {
                RewardInfo.text = Localization.GetString("tavern_reward3");
                LuckyInfo.text = Localization.GetString("tavern_luckyinfo");
            }
        }
    }

    /// <summary>
    /// missCard needs at least MaxCardCount-1 values, handed out in index order while skipping the
    /// clicked card. With 3 cards and card 1 clicked, card 0 gets missCard[0] and card 2 gets
    /// missCard[1].
    /// </summary>
    public void CardOpen(uint[] missCard, uint getCard)
    {
        if (missCard.Length < Tavern.MaxCardCount - 1)
        {
            Debug.LogError("Error card count");
            return;
        }

        int j = 0;
        for (int i = 0; i < Tavern.MaxCardCount; ++i)
        {
            TarotCard card = Cards.GetItem(i).GetComponent<TarotCard>();
            if (i == _cardIndex)
            {
                card.SetRewardNum(getCard, _openRate);
                card.OpenCard(0f);
                FlyToken(card.transform.localPosition);
            }
            else
            {
                card.SetRewardNum(missCard[j++], _openRate);
                card.OpenCard(0.3f);
            }
        }

        // A free draw returns to the entrance after 3s, and a paid draw redeals after 2s. The
        // return button stays off until OnCardDealOver turns it on.
        if (_playType == 0)
        {
            Invoke("OnReturnClick", 3f);
        }
        else
        {
            Invoke("DealCards", 2f);
        }
        ReturnBtn.EnableButton(false);
    }

    /// <summary>
    /// Hides the token, moves its start to the clicked card, then shows and plays it 0.5s later.
    /// OnFlyOver hides it again and refreshes the balances.
    /// </summary>
    void FlyToken(Vector3 startPos)
    {
        TokenFly.GetComponent<UISprite>().enabled = false;
        TokenFly.from = startPos;
        TokenFly.Reset();
        Invoke("DoFly", 0.5f);
    }

    void DoFly()
    {
        TokenFly.GetComponent<UISprite>().enabled = true;
        TokenFly.Play(true);
    }

    void OnFlyOver()
    {
        TokenFly.GetComponent<UISprite>().enabled = false;
        RefreshCostString();                               
    }

    public void DealCards()
    {
        ReturnBtn.EnableButton(false);
        for (int i = 0; i < Tavern.MaxCardCount; ++i)
        {
            TarotCard card = Cards.GetItem(i).GetComponent<TarotCard>();
            card.DealCard();
        }
    }

    /// <summary>
    /// Called from TarotCard on click. The open request is sent here only when no confirmation box
    /// was needed. The tutorial object is destroyed on the first click either way.
    /// </summary>
    public void OpenCard(int index)
    {
        _cardIndex = index;

        if (CheckPlayCondition(true))
        {
            _tavern.OpenCard(_playType,_openRate == 10);
        }
        
        if (this.Teaching != null)
        {
            Destroy(this.Teaching);
            this.Teaching = null;
        }
    }

    void EnsureEncharge(UIMsgBox.Result result)
    {
        if (result.ResultID == UIMsgBox.ResultType.YES)
        {
            MainUI.Instance.ToggleUIBlock("Recharge");
        }
    }

    void RefreshCostString()
    {
        Player p = Module<CharacterManager>.Instance.MasterPlayer();
        _myCrystal = (int)p.GetAttribute(CONSTANT.LIFEATT_GOLD);
        _myToken = (int)p.GetAttribute(CONSTANT.LIFEATT_BUDDYTOKEN);
        MyToken.text = DRAVEVANHelper.ShortenNumberString((uint)_myToken);
        MyCrystal.text = DRAVEVANHelper.ShortenNumberString((uint)_myCrystal);
    }

    /// <summary>
    /// Only the last card's report turns the return button on, because deals are staggered by index
    /// and that card starts last.
    /// </summary>
    public void OnCardDealOver(int index)
    {
        if (index == Tavern.MaxCardCount - 1)
        {
            ReturnBtn.EnableButton(true);
        }
    }

    void OnReturnClick()
    {
        ShowEntrance();
    }
}
