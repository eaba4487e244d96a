/*
 * A drop slot on a team cell that accepts only formation cells. A drop swaps the formation cell's
 * occupant with this cell's buddy in the selected formation, passing role 0 when this cell has no
 * draggable buddy.
 */
using System;
using UnityEngine;
using Assets.GameLogic.GameModules.CharacterModule;

public class TeamCellDropSlot : IconDropSlot
{
    TeamBuddyCell _cell;

    void Start()
    {
        _cell = GetComponent<TeamBuddyCell>();
    }

    protected override bool CanDropIn(IconCell cell)
    {
        return cell is FormationIconCell;
    }

    protected override void OnDropedIn(IconCell cell)
    {
        if (cell is FormationIconCell && FormationView.IsValid())
        {
            FormationIconCell targetSlot = cell as FormationIconCell;
            uint roleId = _cell != null && _cell.IsDragable() ? _cell.RoleID : 0;
            Assets.GameLogic.GameModules.BattleFormation.BattleFormation selectedFormation = FormationView.Instance.formationField.SelectedFormation;
            targetSlot.SwapFormation(selectedFormation, targetSlot.Cell.Index, targetSlot.Cell.PlayerRoleID, roleId);
        }
    }
}
