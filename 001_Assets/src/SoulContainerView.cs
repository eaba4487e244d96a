/*
 * Fills the soul container's CellTable from the module's SoulWorks. It can redraw every slot or
 * just one, and find the first cell that holds a soul, which the tutorial prompts point at.
 */
using UnityEngine;
using Assets.GameLogic.GameModules.TattooModule;
using Assets.Core;
using Assets.GameLogic.GameModules.PackModule;


public class SoulContainerView : MonoBehaviour {
	
	private CellTable _cellTable;

	void Start() {
		_cellTable = GetComponent<CellTable>();
	}

	public void RefreshView(){
        SoulWorks works = Module<TattooModule>.Instance.SoulWorksInst;
	    // Skipped if called before Start has cached the table, or if SoulWorks doesn't exist yet.
	    if (works != null && _cellTable != null) {
            int count = SoulWorks.SoulCountMax;
            for (int i=0; i<count; i++) {
				SoulCell cell = _cellTable.GetCell(i) as SoulCell;
			    if (cell != null) {
					// An empty slot gives null, which blanks the cell.
					cell.Soul = works[i];
				}
			}
		}
	}
	
	public void RefreshCell(TattooObj soul){
		// The soul's Pos is its slot index in the table.
		SoulCell cell = GetSoulCell (soul.Pos);
		if (cell != null) {
			cell.Soul = soul;
		}
	}

	public SoulCell GetSoulCell(byte i){
		return _cellTable.GetCell (i) as SoulCell;
	}

	public SoulCell GetFirstSoulCell(){
		// Scans up to MaxCellCount, not SoulCountMax, and returns null when no cell holds a soul.
		int count =_cellTable.MaxCellCount;
		for (int i=0; i<count; i++) {
			SoulCell cell = _cellTable.GetCell(i) as SoulCell;
			if(cell != null && cell.Soul != null){
				return cell;
			}
		}
		return null;
	}
}
