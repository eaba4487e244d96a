using UnityEngine;
using Assets.Core;
using Assets.GameLogic.GameModules.CharacterModule;
using Assets.GameLogic.GameModules.PackModule;
using Assets.GameLogic.GameModules.TattooModule;

/// <summary>
/// The tattoo screen: the tattoo bag, the tattoos the current role wears and the cell a tattoo is
/// put in to be upgraded; redraws whenever the bag or the worn tattoos change.
/// </summary>
public class TattooBagView : MonoBehaviour
{
    public enum CellType
    {
        BagCell,
        WearCell
    }

    public static TattooBagView Instance;

    public CellTable BagTable;
    public WearTattooTable WearTable;
    public TattooUpdateCell UpdateCell;
    public UILabel NeedLabel;

    private Player _currentRole;
    private PackObjContainer _wearContainer;

    void Awake()
    {
        Instance = this;
    }

    void OnUIToggle(UIBlock ui)
    {
        PackObjContainer bag = TattooModule.Instance.TattooBag.Container;
        if (ui.Opened)
        {
            bag.ContainerChangeEvent += Refresh;
            SetRole(GetCurrentRole());
        }
        else
        {
            bag.ContainerChangeEvent -= Refresh;
            SetRole(null);
        }
    }

    public Player GetCurrentRole()
    {
        return _currentRole != null ? _currentRole : CharacterManager.Instance.MasterPlayer();
    }

    private void SetRole(Player role)
    {
        if (_wearContainer != null)
        {
            _wearContainer.ContainerChangeEvent -= Refresh;
        }
        _currentRole = role;
        _wearContainer = role == null ? null : role.TattooContainer;
        if (_wearContainer != null)
        {
            _wearContainer.ContainerChangeEvent += Refresh;
            Refresh();
        }
    }

    public void UnlockCell(int index)
    {
        TattooModule.Instance.TattooBag.UnlockCell(index);
    }

    /// <summary>
    /// Shows what upgrading the tattoo in the update cell costs: its row's cost times its level.
    /// </summary>
    public void RefreshNeedLabel()
    {
        TattooObj tattoo = UpdateCell.CellObject as TattooObj;
        NeedLabel.text = tattoo == null ? string.Empty : (tattoo.ExData.upgradeCost * tattoo.Level).ToString();
    }

    /// <summary>
    /// Bag cells past the bag's capacity are drawn locked.
    /// </summary>
    private void Refresh()
    {
        PackObjContainer bag = TattooModule.Instance.TattooBag.Container;
        BagTable.SetCellCount(BagTable.MaxCellCount);
        for (int i = 0; i < BagTable.MaxCellCount; i++)
        {
            TattooBagCell cell = BagTable.GetCell(i) as TattooBagCell;
            if (i < bag.Capacity)
            {
                cell.Reset(bag.GetObject(i));
            }
            else
            {
                cell.LockCell();
            }
        }
        WearTable.InitialTable(_wearContainer.Objects);
    }
}
