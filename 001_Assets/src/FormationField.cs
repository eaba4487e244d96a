using UnityEngine;
using Assets.GameLogic.GameModules.BattleFormation;

/// <summary>
/// The formation being edited and the cells of its slots.
/// </summary>
public class FormationField : MonoBehaviour
{
    public FormationIconCell[] Cells;

    public BattleFormation SelectedFormation { get; set; }

    /// <summary>
    /// The first slot nobody stands in, or null when all are taken.
    /// </summary>
    public FormationIconCell GetFirstAvailableCell()
    {
        foreach (FormationIconCell cell in Cells)
        {
            if (cell.Cell.PlayerRoleID == 0)
            {
                return cell;
            }
        }
        return null;
    }
}
