/*
 * Manages the pages of floor panels. RefreshView makes PanelGrid hold exactly _panelCount copies
 * of MainInfoPanel, lays them out, and tells PageController the page count. It then gives each
 * BabelFloorPanel its index and the BabelInfo, and centers the page that holds the current tower.
 * OnLeft and OnRight step one page from whichever panel the scroll container has centered, clamped
 * to 0 through _panelCount - 1, and RefreshSel asks UICenterOnChild to center that page.
 */
using UnityEngine;
using Assets.GameLogic.GameModules.BabelModule;

public class BabelFloorList : MonoBehaviour
{
    public BabelFloorCell CurrentCell { get; set; }
    public GameObject MainInfoPanel;
    public GameObject PanelGrid;
    public ScrollPageController PageController;
    private int _currentPanelIndex = 0;
    private int _panelCount = 7;


    void Start()
    {
    }

    public void RefreshView(BabelInfo info)
    {
        UnregisterPanelEvent();

        // Adds or removes children until the count matches; removal takes the last child with
        // DestroyImmediate so childCount updates inside the loop.
        while (PanelGrid.transform.childCount < _panelCount)
        {
            GameObject obj = NGUITools.AddChild(PanelGrid, MainInfoPanel);
        }
        while (_panelCount < PanelGrid.transform.childCount)
        {
            GameObject obj = PanelGrid.transform.GetChild(PanelGrid.transform.childCount - 1).gameObject;
            DestroyImmediate(obj);
        }

        UIGrid grid = PanelGrid.GetComponent(typeof(UIGrid)) as UIGrid;
        grid.Reposition(0);

        PageController.ResetPageCount(_panelCount);

        // Index must be set before RefreshPanel, because the panel derives its tower numbers and
        // floor comparison from it.
        for (int i = 0; i < _panelCount; i++)
        {
            GameObject obj = PanelGrid.transform.GetChild(i).gameObject;
            BabelFloorPanel p = obj.GetComponent(typeof(BabelFloorPanel)) as BabelFloorPanel;
            if (p)
            {
                p.Index = i;
                p.RefreshPanel(info);
            }
        }

        InitialFirstPanel(info);

        RegisterPanelEvent();
    }

    void RegisterPanelEvent()
    {

    }

    void UnregisterPanelEvent()
    {

    }

    void InitialFirstPanel(BabelInfo info)
    {
        // (TowerIndex - 1) / 25 picks the page; for example, TowerIndex 26 gives 1 and TowerIndex
        // 25 gives 0.
        _currentPanelIndex = (info.TowerIndex - 1) / 25;
        RefreshSel();
    }

    void OnLeft()
    {
        // Steps from the panel that is actually centered rather than from _currentPanelIndex, so a
        // page reached by dragging is respected.
        _currentPanelIndex = GetCurrentIndex() - 1;
        if (_currentPanelIndex < 0)
        {
            _currentPanelIndex = 0;
        }
        RefreshSel();
    }

    void OnRight()
    {
        _currentPanelIndex = GetCurrentIndex() + 1;
        if (_currentPanelIndex > _panelCount - 1)
        {
            _currentPanelIndex = _panelCount - 1;
        }
        RefreshSel();
    }

    void RefreshSel()
    {
        // An out-of-range index is ignored and the view stays where it is.
        if (_currentPanelIndex > _panelCount - 1)
            return;
        if (_currentPanelIndex < 0)
            return;

        UIGrid grid = PanelGrid.GetComponent(typeof(UIGrid)) as UIGrid;
        UICenterOnChild center = grid.GetComponent<UICenterOnChild>();
        center.SetCurrentSel(_currentPanelIndex);
    }

    public BabelFloorPanel GetCurrentPanel()
    {
        GameObject obj = PageController.PageContainer.centeredObject;
        return obj.GetComponent<BabelFloorPanel>();
    }

    public int GetCurrentIndex()
    {
        BabelFloorPanel panel = GetCurrentPanel();
        int index = panel.Index;
        return index;
    }
}
