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
        if (!Panel.InFormation.GetComponent<UITipObject>())
        {
            Panel.InFormation.gameObject.AddComponent<UITipObject>();
        }
        UIButtonMessage message = DetailButton.GetComponent<UIButtonMessage>() ?? DetailButton.AddComponent<UIButtonMessage>();
        message.target = Panel.gameObject;
        message.functionName = "OnPropertyDetail";
        DestroyImmediate(Panel.EquipTable.CellObject);
        Panel.EquipTable.CellObject = PlaceholderPrefab.Build("WearEquipCell", typeof(WearEquipCell));
        Panel.EquipTable.MaxColumns = 2;
        Panel.EquipTable.MaxRows = 3;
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
