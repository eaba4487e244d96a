/*
 * Renders the daily goal panel: an activity value bar, award markers and labels placed along it,
 * reward cells, and a paged list of quest cells. While the panel is open it subscribes to
 * DailyGoalManager's refresh events and rebuilds everything from the manager's current value,
 * awards and quests. Closing removes those subscriptions. Every fifth frame it polls a player
 * attribute and asks the manager for a new query when that value rises.
 */
using UnityEngine;
using Assets.GameLogic.GameModules;
using Assets.GameLogic.GameModules.DailyGoalModule;
using System;
using Assets.GameLogic.GameModules.CharacterModule;
using Assets.Core;
using CProto;
using Assets.GameLogic.GameModules.ActivityModule;

public class DailyGoalUI : MonoBehaviour
{
    /// <summary>
    /// Float divisor; e.g. a value of 45 gives slider 45/100f = 0.45 and label text "45/100".
    /// </summary>
    const float _upperLimit = 100f; //不知道为什么，不加这个变量算出来的double是0……

    public ScrollPageController PageController;
    public GoalPages Pages;

    public Transform Rewards;
    public Transform ActivityLabels;
    public Transform CheckSprites;

    public UILabel EnlivenLabel;
    public UISlider EnlivenSlider;

    private uint _enlivenValue;
    private SDailyQuest[] _quests;
    private SDailyAward[] _awards;
    /// <summary>
    /// Seeded from the manager in Start, then replaced on each polling frame in Update.
    /// </summary>
    private uint _oldLevel;
    
    void Start()
    {
        _oldLevel = DailyGoalManager.Instance.OldLevel;
    }

    /// <summary>
    /// The byte wraps from 255 to 0, and both are multiples of 5, so at each wrap the poll runs on
    /// two frames in a row.
    /// </summary>
    byte _frameCnt = 0;
    void Update()
    {
        if (++_frameCnt % 5 == 0)
        {
            uint level = CharacterManager.Instance.MasterPlayer().GetAttribute(CONSTANT.Version);
            // Only a rise triggers a query; an equal or lower value just replaces the stored one.
            if (level > _oldLevel)
                DailyGoalManager.Instance.EnlivenQuestQuery();
            _oldLevel = level;
        }
    }

    public void OnUIToggle(UIBlock ui)
    {
        if (ui.Opened)
        {
            if (ActivityManager.Instance.isMinimized)
            {
                // Added only when minimized, so MainUI's mini-close event can call CloseUI, which
                // removes it again.
                MainUI.Instance.MiniCloseUIEvent += CloseUI;
            }
            DailyGoalManager.Instance.RefreshViewEventHandler += RefreshView;
            DailyGoalManager.Instance.RefreshGetAwardCellEventHandler += RefreshGetAward;
            // Draws at once from the manager's cached data instead of waiting for the next event.
            RefreshView();
            if (DailyGoalBtn.Instance != null)
            {
                DailyGoalBtn.Instance.HighLight(false);
            }
        }
        else //unopened
        {
            DailyGoalManager.Instance.RefreshViewEventHandler -= RefreshView;
            DailyGoalManager.Instance.RefreshGetAwardCellEventHandler -= RefreshGetAward;
        }
    }

    private void RefreshView()
    {
        _enlivenValue = DailyGoalManager.Instance.EnlivenValue;
        _awards = DailyGoalManager.Instance.Awards;
        _quests = DailyGoalManager.Instance.Quests;

        EnlivenLabel.text = _enlivenValue + "/" + _upperLimit;
        EnlivenSlider.sliderValue = _enlivenValue / _upperLimit;

        // The reset passes pair child i with award i by index, so the child order under each
        // transform must match the award order.
        ResetCheckSprites();
        ResetActivityLvLabel();
        ResetGoalRewardCell();
        RefreshActivityLblColor();

        // Quest i fills cell i, so after SetCellCount the cell count must match the quest count;
        // null cells are skipped.
        Pages.SetCellCount(_quests.Length);
        PageController.ResetPageCount(Pages.PageCount);
        for (int i = 0; i < Pages.CellCount; i++)
        {
            GoalItem cell = Pages.GetCell(i);
            if (cell != null)
            {
                cell.Reset(_quests[i]);
            }
        }
    }

    private void RefreshGetAward(uint itemID)
    {
        GoalRewardCell cell = null;
        // Linear search by item ID; stops at the first match, and an unknown ID changes nothing.
        for (int i = 0; i < Rewards.childCount; i++)
        {
            cell = Rewards.GetChild(i).GetComponent<GoalRewardCell>();
            if (cell.ItemID == itemID)
            {
                cell.RefreshAccepted();
                break;
            }
        }
    }

    private void ResetCheckSprites()
    {
        UISprite[] chks = CheckSprites.GetComponentsInChildren<UISprite>();
        for (int i = 0; i < chks.Length; i++)
        {
            // Markers beyond the award count are hidden and logged.
            if (_awards.Length <= i)
            {
                chks[i].enabled = false;
                Debug.LogError("error: SDailyAwards' amount less than the GoalRewardCells' amount");
            }
            else
            {
                chks[i].enabled = true;
                Vector3 localPos = chks[i].transform.localPosition;
                // 3.67 units per activity point; e.g. an award value of 30 puts the marker at x ≈
                // 110.1.
                localPos.x = 3.67f * _awards[i].m_uiAwardValue;
                chks[i].transform.localPosition = localPos;
            }
        }
    }

    private void ResetActivityLvLabel()
    {
        UILabel[] lbls = ActivityLabels.GetComponentsInChildren<UILabel>();
        for (int i = 0; i < lbls.Length; i++)
        {
            if (_awards.Length <= i)
            {
                lbls[i].text = string.Empty;
                Debug.LogError("error: SDailyAwards' amount less than the GoalRewardCells' amount");
            }
            else
            {
                lbls[i].text = _awards[i].m_uiAwardValue + string.Empty;
                Vector3 localPos = lbls[i].transform.localPosition;
                localPos.x = 3.67f * _awards[i].m_uiAwardValue;
                lbls[i].transform.localPosition = localPos;
            }
        }
    }

    private void ResetGoalRewardCell()
    {
        GoalRewardCell[] rewards = Rewards.GetComponentsInChildren<GoalRewardCell>();
        for (int i = 0; i < rewards.Length; i++)
        {
            if (_awards.Length <= i)
            {
                rewards[i].Reset(null);
                Debug.LogError("error: SDailyAwards' amount less than the GoalRewardCells' amount");
            }
            else
            {
                rewards[i].Reset(_awards[i]);
                Vector3 localPos = rewards[i].transform.localPosition;
                localPos.x = 0;
                // Reward cells are spaced 100 units apart whatever the award value; cell 2 sits at
                // x = 200.
                localPos.x += i * 100;
                rewards[i].transform.localPosition = localPos;
            }
        }
    }

    private void RefreshActivityLblColor()
    {
        for (int i = 0; i < _awards.Length; i++)
        {
            // Labels whose value is reached turn green; labels not reached are not reset here, so
            // a color set earlier stays.
            if (_enlivenValue >= _awards[i].m_uiAwardValue)
            {
                Transform lblTrans = ActivityLabels.GetChild(i);
                if (lblTrans != null)
                {
                    UILabel lbl = lblTrans.GetComponent<UILabel>();
                    lbl.color = new Color(35.0f / 255, 215.0f / 255, 79.0f / 255);
                }

            }
        }
    }

    public void CloseUI()
    {
        // Unsubscribes only when MainUI reports handlers on the event, then hides the block by
        // name.
        if (!MainUI.Instance.IsMiniCloseUIEventNull())
        {
            MainUI.Instance.MiniCloseUIEvent -= CloseUI;
        }
        MainUI.Instance.ShowUIBlock("DailyGoalUI", false);
    }
}
