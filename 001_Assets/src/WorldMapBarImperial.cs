using UnityEngine;
using Assets.GameLogic.Data;
using Assets.GameLogic.GameModules.ArmyGroupModule;

/// <summary>
/// The bar over an imperial tile: the map's name and the army group that holds it.
/// </summary>
public class WorldMapBarImperial : MonoBehaviour
{
    public UILabel nameLabel;
    public UILabel ownerLabel;

    public void ResetBar(PVPImperialMapInfoData data, int mapId, uint ownerGangID)
    {
        nameLabel.text = data.name;
        ArmyGroupInfo info = ArmyGroupManager.Instance.GetAGInfo((int)ownerGangID);
        ownerLabel.text = info != null ? info.AGName : ownerGangID.ToString();
    }
}
