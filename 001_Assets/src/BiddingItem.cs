/*
 * Fills one bidding row. Every label starts as a dash. Map name, bid total and result then come
 * from the map data, and the attacker and defender names come from the group infos looked up by
 * the challenger and owner ids.
 */
using UnityEngine;
using Assets.GameLogic.GameModules;
using Assets.GameLogic.GameModules.ArmyGroupModule;
using Assets.GameLogic.GameModules.Worldmap;
using Assets.Core;

public class BiddingItem : MonoBehaviour
{
    public UILabel Attack;
    public UILabel MapName;
    public UILabel Defend;
    public UILabel TotalMoney;
    public UILabel BattleResult;

    private PVPMapInfo _info;

    public void ResetItem(PVPMapInfo data)
    {
        _info = data;

        ArmyGroupInfo attacker = ArmyGroupManager.Instance.GetAGInfo((int)data.MapData.m_dwChallengeGangID);
        ArmyGroupInfo defender = ArmyGroupManager.Instance.GetAGInfo((int)data.MapData.m_dwOwnerGangID);

        // A dash remains for any group the manager cannot find.
        Attack.text = "-";
        Defend.text = "-";
        MapName.text = "-";
        TotalMoney.text = "-";
        BattleResult.text = "-";

        if (data != null)
        {
            MapName.text = data.BaseData.name;
            TotalMoney.text = data.MapData.m_dwBid.ToString();
            BattleResult.text = data.BidResult.ToString();
        }

        if (attacker != null)
        {
            Attack.text = attacker.AGName;
        }
            
        if (defender != null)
        {
            Defend.text = defender.AGName;
        }
    }

    void Update()
    {
    }
}
