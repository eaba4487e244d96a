using Assets.GameLogic.GameModules.BattleFormation;

/// <summary>
/// A slot of the formation field: shows the role standing there.
/// </summary>
public class FormationIconCell : IconCell
{
    public FormationSlot Cell = new FormationSlot();

    public override bool IsDragable()
    {
        return Cell.PlayerRoleID != 0;
    }

    /// <summary>
    /// Puts roleID in this slot of the formation in place of oldRoleID.
    /// </summary>
    public void SwapFormation(BattleFormation formation, int index, uint oldRoleID, uint roleID)
    {
        formation.Swap(index, oldRoleID, roleID);
        Cell.Index = index;
        Cell.PlayerRoleID = formation.GetRole(index);
    }
}
