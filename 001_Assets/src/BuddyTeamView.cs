/*
 * Shows the master player's buddy team as a table of icon cells and keeps it current while the UI
 * block is open. Start caches the team and wraps Refresh in one delegate. OnUIToggle refreshes and
 * subscribes that delegate on open and unsubscribes it on close, and OnDestroy unsubscribes it
 * again.
 */
using System;
using UnityEngine;

using CProto;
using Assets.GameLogic.GameModules.BuddyModule;
using Assets.GameLogic.GameModules.CharacterModule;

public class BuddyTeamView : MonoBehaviour
{
    public CellTable TeamTable;

    private BuddyTeam _buddyTeam;
    private BuddyTeam.BuddyTeamChange _buddyTeamEvent;

    // Use this for initialization
    void Start()
    {
        _buddyTeam = Assets.Core.Module<BuddyManager>.Instance.BuddyTeam;
        // The same delegate instance is added and removed, so each += in OnUIToggle is paired with
        // a matching -=.
        _buddyTeamEvent = new BuddyTeam.BuddyTeamChange(Refresh);
    }

    public void OnUIToggle(UIBlock ui)
    {
        if (ui.Opened)
        {
            Refresh();
            _buddyTeam.BuddyTeamChangeEvent += _buddyTeamEvent;
        }
        else
        {
            _buddyTeam.BuddyTeamChangeEvent -= _buddyTeamEvent;
        }
    }

    void OnDestroy()
    {
        _buddyTeam.BuddyTeamChangeEvent -= _buddyTeamEvent;
    }

    public void Refresh()
    {
        // With 3 buddies and a MaxCellCount of 5, cells 0 to 2 get a player and the loop below
        // clears cells 3 and 4 with Reset(null).
        TeamTable.SetCellCount(_buddyTeam.GetBuddys().Count);
        int i = 0;

        foreach (Player p in _buddyTeam.GetBuddys())
        {
            TeamBuddyCell cell = TeamTable.GetCell(i) as TeamBuddyCell;
            if (cell)
            {
                cell.Reset(p);
            }
            ++i;
        }
        for (; i < TeamTable.MaxCellCount; ++i)
        {
            TeamBuddyCell cell = TeamTable.GetCell(i) as TeamBuddyCell;
            if (cell)
            {
                cell.Reset(null);
            }
        }
    }

    /// <summary>
    /// Every cell up to MaxCellCount gets the flag, and TeamBuddyCell.ShowDragCursor reads it to
    /// pick the icon cursor or the mannequin.
    /// </summary>
    public void DragIcon(bool dragIcon)
    {
        for (int i = 0; i < TeamTable.MaxCellCount; ++i)
        {
            TeamBuddyCell cell = TeamTable.GetCell(i) as TeamBuddyCell;            
            cell.DragIcon = dragIcon;            
        }
    }
}
