/*
 * Opening the block subscribes to the module's tactics change event and requests the list. Each
 * change notice shows a failure message when its result is nonzero, then rebuilds the grid through
 * InitialData. The selected item lives in a static field, so a rebuild can find the same tactic
 * again by ID. Closing or destroying the view removes the handler, and OnUpgradeStar sends an
 * upgrade for the star map's current tactic.
 */
using System.Collections.Generic;
using UnityEngine;
using Assets.Core;
using Assets.GameLogic.GameModules.TacticsModule;

/// <summary>
/// The tactics screen: lists the master's tactics from the server, shows the selected one in the
/// detail panel and on its star map, and sends an upgrade when a star node is opened.
/// </summary>
public class TacticsView : MonoBehaviour
{
    public static TacticsView Instance;
    public static TacticsItem SelectedTacticsItem;

    public TacticsModule.TacticsType tacticsType = TacticsModule.TacticsType.TypeA;
    public TacticsInfo TacticsInfo;
    public StarManager StarManager;
    public UIGrid TacticsGrid;
    public TacticsItem TacticsItemPrefab;

    private UIBlock _block;

    void Awake()
    {
        Instance = this;
        // The prefab stays inactive in the scene; each clone is switched on after it is added to
        // the grid.
        TacticsItemPrefab.gameObject.SetActive(false);
    }

    void OnDestroy()
    {
        // Removing a handler that was never added does nothing, so this is harmless when the view
        // was never opened.
        Module<TacticsModule>.Instance.TacticsChangeEvent -= OnTacticsChange;
        if (Instance == this)
        {
            Instance = null;
        }
    }

    public void OnUIToggle(UIBlock ui)
    {
        _block = ui;
        if (ui.Opened)
        {
            Module<TacticsModule>.Instance.TacticsChangeEvent += OnTacticsChange;
            Module<TacticsModule>.Instance.RequestTactics();
        }
        else
        {
            Module<TacticsModule>.Instance.TacticsChangeEvent -= OnTacticsChange;
        }
    }

    public bool Opened()
    {
        return _block != null && _block.Opened;
    }

    private void OnTacticsChange(byte result)
    {
        if (result != 0)
        {
            UIMsgCenter.Notify(Localization.GetString("tactics_updateFail"));
        }
        InitialData();
    }

    /// <summary>
    /// Rebuilds the list and selects the tactic selected before, or the first one.
    /// </summary>
    public void InitialData()
    {
        // The ID is read before the static is cleared; -1 stands for no earlier selection.
        int selectedID = SelectedTacticsItem != null && SelectedTacticsItem.Tactics != null ? SelectedTacticsItem.Tactics.ID : -1;
        SelectedTacticsItem = null;
        foreach (Transform child in TacticsGrid.transform)
        {
            Destroy(child.gameObject);
        }
        TacticsItem select = null;
        foreach (Tactics tactics in Module<TacticsModule>.Instance.AllTactics)
        {
            GameObject go = NGUITools.AddChild(TacticsGrid.gameObject, TacticsItemPrefab.gameObject);
            go.name = tactics.ID.ToString();
            go.SetActive(true);
            TacticsItem item = go.GetComponent<TacticsItem>();
            item.ShowTactics(tactics);
            // The first item is the fallback and a matching ID overrides it. For IDs 3, 5, 7 with
            // selectedID 5, item 5 is chosen. With selectedID 9 or -1, item 3 is chosen.
            if (select == null || tactics.ID == selectedID)
            {
                select = item;
            }
        }
        TacticsGrid.repositionNow = true;
        // An empty tactics list leaves select null, so the detail panel is reset instead.
        if (select != null)
        {
            select.SelectTactics(true);
        }
        else
        {
            TacticsInfo.ResetTacticsInfo();
        }
    }

    public void OnUpgradeStar()
    {
        // StarManager.CurrentTactics must already be set, or this throws.
        Module<TacticsModule>.Instance.RequestUpgrade(StarManager.CurrentTactics.ID);
    }
}
