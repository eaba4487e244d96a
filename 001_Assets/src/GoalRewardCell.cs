/*
 * Shows one daily award's item icon and accepted mark, and asks the daily goal manager for the
 * award when clicked.
 */
using Assets.GameLogic.Data;
using Assets.GameLogic.GameModules.DailyGoalModule;
using Assets.GameLogic.GameModules.PackModule;
using CProto;
using UnityEngine;

/// <summary>
/// One daily goal award: a click claims it once today's activity points reach its value.
/// </summary>
public class GoalRewardCell : MonoBehaviour
{
    public UISprite Icon;
    public GameObject Accepted;

    private SDailyAward _award;

    public uint ItemID { get; private set; }

    public void Reset(SDailyAward award)
    {
        _award = award;
        Icon.enabled = award != null;
        // A null award hides both the icon and the mark and sets ItemID to 0.
        Accepted.SetActive(award != null && award.m_uiAcceptFlag != 0);
        ItemID = award == null ? 0 : DailyGoalManager.Instance.AwardItemID(award.m_uiID);
        ItemData item = PackObjManager.Instance.GetItemData((short)ItemID);
        // The sprite only changes when the item has data; otherwise the old sprite stays.
        if (item != null)
        {
            Icon.spriteName = PackObjManager.GetItemIcon(item.iconID);
        }
    }

    public void RefreshAccepted()
    {
        Accepted.SetActive(true);
    }

    void OnClick()
    {
        // A claim needs an unaccepted award and enough activity points.
        if (_award != null && _award.m_uiAcceptFlag == 0 && DailyGoalManager.Instance.EnlivenValue >= _award.m_uiAwardValue)
        {
            DailyGoalManager.Instance.GetAward(_award.m_uiID);
        }
    }
}
