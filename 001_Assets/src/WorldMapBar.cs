using UnityEngine;
using Assets.GameLogic.GameModules.Worldmap;

/// <summary>
/// The bar over a territory tile in the guild war: the map's name and its bid, or its challenger once bidding is over.
/// </summary>
public class WorldMapBar : MonoBehaviour
{
    public UILabel nameLabel;
    public UILabel bidLabel;
    public UISprite ownSprite;

    public void ResetBar(PVPMapInfo info, bool bidding, bool own)
    {
        nameLabel.text = info.BaseData != null ? info.BaseData.name : string.Empty;
        if (bidding)
        {
            bidLabel.text = Mathf.Max((int)info.MapData.m_dwBid, info.BaseData != null ? info.BaseData.baseBid : 0).ToString();
        }
        else
        {
            bidLabel.text = info.MapData.m_dwChallengeGangID.ToString();
        }
        ownSprite.enabled = own;
    }
}
