using UnityEngine;
using Assets.GameLogic.GameModules.Worldmap;

/// <summary>
/// The bidding box of the guild war: the territory bid on and the lowest bid it takes now.
/// </summary>
public class CompeteBiddingBox : MonoBehaviour
{
    public UILabel nameLabel;
    public UILabel bidLabel;
    private PVPMapInfo _info;

    public void InitialBox(PVPMapInfo info)
    {
        _info = info;
        ResetBox();
    }

    public void ResetBox()
    {
        if (_info == null)
        {
            nameLabel.text = string.Empty;
            bidLabel.text = string.Empty;
            return;
        }
        nameLabel.text = _info.BaseData != null ? _info.BaseData.name : string.Empty;
        bidLabel.text = Mathf.Max((int)_info.MapData.m_dwBid, _info.BaseData != null ? _info.BaseData.baseBid : 0).ToString();
    }
}
