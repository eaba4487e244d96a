using Assets.GameLogic.GameModules.CharacterModule;
using UnityEngine;

/// <summary>
/// The practice screen of one role.
/// </summary>
public class Practice : MonoBehaviour
{
    public UILabel NameLabel;

    public Player Player { get; private set; }

    public void RefreshRole(Player player, bool resetPlayer)
    {
        if (resetPlayer || Player == null)
        {
            Player = player;
        }
        NameLabel.text = Player.Name;
    }
}
