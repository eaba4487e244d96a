using Assets.GameLogic.GameModules.CharacterModule;
using UnityEngine;

/// <summary>
/// The panel of the character screen. WirePanel makes its equipment slots and wires its detail
/// button; opening the screen shows the master on it.
/// </summary>
public partial class CharactorView
{
    public CharactorPanel Panel;
    public GameObject DetailButton;

    partial void WirePanel()
    {
        UIButtonMessage message = DetailButton.AddComponent<UIButtonMessage>();
        message.target = Panel.gameObject;
        message.functionName = "OnPropertyDetail";
        Panel.EquipTable.SetCellCount(6);
    }

    public void OnUIToggle(UIBlock ui)
    {
        Panel.UnRegisterEventHandler();
        if (ui.Opened)
        {
            currentPlayer = CharacterManager.Instance.MasterPlayer();
            Panel.Initialize(0, currentPlayer, false, true);
            Panel.RegisterEventHandler();
        }
    }

    public CharactorPanel GetCurrentPanel()
    {
        return Panel;
    }
}
