/*
 * Drop target that converts a bag tattoo: it accepts only TattooBagCell drops and asks the module
 * to convert the tattoo at the dropped cell's position.
 */
using Assets.GameLogic.GameModules.TattooModule;
using Assets.Core;
using UnityEngine;

public class SoulChangeDropSlot : IconDropSlot {
    public TattooUpdateCell updateCell;

	protected override bool CanDropIn(IconCell cell)
    {
        return cell != null && cell is TattooBagCell;
	}
	
	protected override void OnDropedIn(IconCell cell)
    {
        TattooBagCell tarCell = cell as TattooBagCell;
	    if (tarCell)
	    {
            // If the dropped tattoo is the one loaded in the upgrade cell, that cell is cleared
            // before conversion so it doesn't keep showing a converted item.
            if (tarCell.CellObject == updateCell.CellObject)
            {
                updateCell.Reset(null);
            }
            TattooModule mod = Module<TattooModule>.Instance;
            mod.DoConvertTattoo(tarCell.CellObject.Pos);
	    }
	}
}
