using Assets.GameLogic.GameModules.GameOnlineModule;
using Assets.GameLogic.GameModules.ItemBagModule;
using Assets.GameLogic.GameModules.PackModule;
using CProto;
using UnityEngine;

/// <summary>
/// The bag: one cell per slot of the bag container, redrawn whenever the container changes; slots
/// past the opened capacity up to MaxSize show locked.
/// </summary>
public class ItemBagView : MonoBehaviour
{
    public static ItemBagView Instance;

    public CellTable BagTable;
    public bool isLearned;

    void Awake()
    {
        Instance = this;
    }

    void OnDestroy()
    {
        if (Instance == this)
        {
            Instance = null;
        }
        ItemBag.Instance.Container.ContainerChangeEvent -= RefreshCells;
    }

    public void OnUIToggle(UIBlock ui)
    {
        ItemBag.Instance.Container.ContainerChangeEvent -= RefreshCells;
        if (ui.Opened)
        {
            ItemBag.Instance.Container.ContainerChangeEvent += RefreshCells;
            RefreshCells();
        }
    }

    public void RefreshCells()
    {
        PackObjContainer container = ItemBag.Instance.Container;
        BagTable.SetCellCount(Mathf.Max(container.Capacity, container.MaxSize));
        for (int i = 0; i < BagTable.CellCount; i++)
        {
            ItemBagCell cell = BagTable.GetCell(i) as ItemBagCell;
            if (i < container.Capacity)
            {
                cell.Reset(container.GetObject(i));
            }
            else
            {
                cell.LockCell();
            }
        }
    }

    /// <summary>
    /// Asks the server to open the bag up to and including the given slot.
    /// </summary>
    public void UnlockCell(int index)
    {
        CMD_PACKOBJ_ENLARGECS cmd = new CMD_PACKOBJ_ENLARGECS();
        cmd.Cmd = (int)CmdID.NTF_PACKOBJ_ENLARGE;
        cmd.m_bCapacity = (byte)(index + 1);
        GameOnlineManager.MainConnection.SendMsg(cmd);
    }

    public void CloseUI()
    {
        MainUI.Instance.ShowUIBlock(gameObject.name, false);
    }

    public void HintTips(string hint)
    {
        UIMsgCenter.Notify(hint, false);
    }
}
