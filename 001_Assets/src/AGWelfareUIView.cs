using UnityEngine;
using Assets.GameLogic.Data;
using Assets.GameLogic.GameModules.ArmyGroupModule;

/// <summary>
/// The guild perks, one cell per row, open where the guild's level reaches the perk's ID.
/// </summary>
public class AGWelfareUIView : MonoBehaviour
{
    public AGWelfareCell[] Cells;

    public void OnUIToggle(UIBlock ui)
    {
        if (ui.Opened)
        {
            ArmyGroupManager.Instance.RefreshAGInfoEvent += RefreshCells;
            ArmyGroupManager.Instance.OnWelfareBuff();
        }
        else
        {
            ArmyGroupManager.Instance.RefreshAGInfoEvent -= RefreshCells;
        }
    }

    void RefreshCells()
    {
        int i = 0;
        foreach (GangBuffData data in ArmyGroupManager.Instance.GangBuffs)
        {
            Cells[i++].ResetCell(data, ArmyGroupManager.Instance.CurrentAGInfo.AGLevel >= data.ID);
        }
    }
}
