/*
 * One entry in the activity-board list. It holds its activity info and shows the name. On click it
 * becomes the single selection shared through ActivityBoardUIView.SelectActivityBoard, swaps
 * highlight sprites and asks the board manager for that activity's details.
 */
using UnityEngine;
using CProto;
using Assets.Core.Helper;
using Assets.GameLogic.GameModules.ActivityBoardModule;
using Assets.Core;

public class ActivityBoardItem : MonoBehaviour
{
    public UILabel DesLabel;
    public UISlicedSprite Bg;

    private ActivityBoardInfo _info;

    public ActivityBoardInfo Info
    {
        get { return _info; }
    }

    public void ResetItem(ActivityBoardInfo info)
    {
        // A null info leaves the previous info and label untouched.
        if (info == null)
            return;

        _info = info;
        DesLabel.text = DRAVEVANHelper.ConvertToString(info.m_szName);

    }

    public void OnClick()
    {
        // Clicking the item that is already selected does nothing, so no repeated detail request
        // is sent.
        if (ActivityBoardUIView.SelectActivityBoard == null)
        {
            ActivityBoardUIView.SelectActivityBoard = this;
            ActivityBoardUIView.SelectActivityBoard.HLItem(true);
            //refresh RightUI
            Module<ActivityBoardManager>.Instance.RequestInfoDetail(_info.m_dwActivityID);
        }
        else if (ActivityBoardUIView.SelectActivityBoard != this)
        {
            // The previous selection loses its highlight before this item takes over, so only one
            // entry stays highlighted.
            ActivityBoardUIView.SelectActivityBoard.HLItem(false);
            ActivityBoardUIView.SelectActivityBoard = this;
            ActivityBoardUIView.SelectActivityBoard.HLItem(true);
            Module<ActivityBoardManager>.Instance.RequestInfoDetail(_info.m_dwActivityID);
        }

    }

    public void HLItem(bool hl)
    {
        if (hl)
        {
            Bg.spriteName = "tactics_itemHL";
        }
        else
        {
            Bg.spriteName = "tactics_itemdisable";
        }

    }
}
