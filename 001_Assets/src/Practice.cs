/*
 * Shows one role's practice screen. Selecting a ModeCell resets the one selected before and sets
 * the new one waiting to practise. The role shown stays the first one given until a refresh asks
 * to replace it.
 */
using Assets.GameLogic.GameModules.CharacterModule;
using UnityEngine;

/// <summary>
/// The practice screen of one role.
/// </summary>
public class Practice : MonoBehaviour
{
    public enum PracticeMode
    {
        Dan1,
        Normal,
        Dan2,
        Dream,
    }

    public UILabel NameLabel;

    private ModeCell _selectedMode;

    public PracticeMode CurrentMode { get; set; }

    public void SelectMode(GameObject cell)
    {
        if (_selectedMode != null)
        {
            _selectedMode.ResetMethod();
        }
        _selectedMode = cell.GetComponent<ModeCell>();
        _selectedMode.WaitPractice();
    }

    public Player Player { get; private set; }

    public void RefreshRole(Player player, bool resetPlayer)
    {
        // Without resetPlayer the first role given stays, so later calls only redraw its name.
        if (resetPlayer || Player == null)
        {
            Player = player;
        }
        NameLabel.text = Player.Name;
    }
}
