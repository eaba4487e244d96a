/*
 * Shows one scrollable panel per VIP level and a summary of the player's VIP progress. Opening the
 * UIBlock rebuilds PanelGrid so it holds exactly _vipCount copies of MainInfoPanel and fills child
 * i with level i + 1's VIPInfo. It then passes VIPManager's current and next VIP info and recharge
 * total to infoPanel. The left and right handlers derive the selected index from the level ID of
 * the centered panel and ask the grid's UICenterOnChild to center the neighbour. Instance is set
 * in Awake and cleared in OnDestroy.
 */
using UnityEngine;
using Assets.Core;
using Assets.Core.Helper;
using Assets.GameLogic.GameModules.VIPModule;
using Assets.GameLogic.GameModules.ActivityModule;

public class VIPShowView : MonoBehaviour
{
    public static VIPShowView Instance;
    public VipRechargeInfo infoPanel;
    public GameObject MainInfoPanel;
    public GameObject PanelGrid;
    public ScrollPageController PageController;
    /// <summary>
    /// Zero-based child index, equal to the level ID minus one.
    /// </summary>
    private int _currentIndex = 0;
    public GameObject LeftBtn;
    public GameObject RightBtn;
    /// <summary>
    /// Number of VIP panels in the grid, covering levels 1 to 11.
    /// </summary>
    private int _vipCount = 11;

    public VIPInfo CurrentVIP { get; set; }    

    public VIPInfo NextVIP { get; set; }

    public int CurrentRecharge { get; set; }

    void Awake()
    {
        Instance = this;
    }


    void Start()
    {
        if (PageController)
        {
            // The handler is attached only when a PageController is assigned.
            PageController.PageChangeEvent += OnPageChange;
        }
    }
    void Update()
    {
    }

    public void RefreshView()
    {
        UnregisterPanelEvent();
        VipPanel panel = MainInfoPanel.GetComponent(typeof(VipPanel)) as VipPanel;
        // Clones MainInfoPanel until the grid has _vipCount children.
        while (PanelGrid.transform.childCount < _vipCount)
        {
            GameObject vipPanel = NGUITools.AddChild(PanelGrid, MainInfoPanel);
        }
        while (_vipCount < PanelGrid.transform.childCount)
        {
            GameObject objt = PanelGrid.transform.GetChild(PanelGrid.transform.childCount - 1).gameObject;
            // DestroyImmediate lowers childCount at once; Destroy waits until the end of the
            // frame, so this loop would never see the count drop.
            DestroyImmediate(objt);
        }
        UIGrid gridTable = PanelGrid.GetComponent(typeof(UIGrid)) as UIGrid;
        int preLV = Assets.Core.Module<VIPManager>.Instance.CurrentVipLevel;
        // Levels above 10 are mapped to 11 before Reposition.
        if (preLV > _vipCount - 1)
        {
            preLV = _vipCount;
        }
        int nextLV = Assets.Core.Module<VIPManager>.Instance.CurrentVipLevel + 1;
        if (nextLV > _vipCount)
        {
            nextLV = _vipCount;
        }
        gridTable.Reposition(preLV);
        if (gridTable == null)
            Debug.LogError("YEAL THIS IS COOL");
        PageController.ResetPageCount(_vipCount);
        int count = 0;
        // count tracks i, so child 0 gets level 1 and child 10 gets level 11; children without a
        // VipPanel are skipped.
        for (int i = 0; i < _vipCount; ++i)
        {
            GameObject gameObj = PanelGrid.transform.GetChild(count).gameObject;
            VipPanel newPanel = gameObj.GetComponent(typeof(VipPanel)) as VipPanel;
            if (newPanel)
            {
                VIPInfo vipInfo = Assets.Core.Module<VIPManager>.Instance.GetVipInfo((short)(count + 1));
                newPanel.ResetPanel(vipInfo);
            }
            count++;
        }
        RegisterPanelEvent();
    }

    void OnLeft()
    {
        // ID minus one is the centered child's index, and a further minus one moves left: with
        // level 5 centered, the index goes from 4 to 3, never below 0.
        _currentIndex = GetCurrentIndex() - 1 - 1;
        if (_currentIndex < 0)
        {
            _currentIndex = 0;
        }
        RefreshSel();
    }

    void OnRight()
    {
        // With level 5 centered, index 4 becomes 5, capped at 10.
        _currentIndex = GetCurrentIndex() - 1 + 1;
        if (_currentIndex > _vipCount - 1)
        {
            _currentIndex = _vipCount - 1;
        }
        RefreshSel();
    }

    void RefreshSel()
    {
        // Indices outside 0 to 10 leave the selection unchanged.
        if (_currentIndex > _vipCount - 1)
        {
            return;
        }
        if (_currentIndex < 0)
        {
            return;
        }
        UIGrid grid = PanelGrid.GetComponent(typeof(UIGrid)) as UIGrid;
        UICenterOnChild child = grid.GetComponent<UICenterOnChild>();
        child.SetCurrentSel(_currentIndex);
    }

    public void OnPageChange(int index)
    {
    }

    public void OnUIToggle(UIBlock ui)
    {
        if (ui.Opened)
        {
            if (Assets.Core.Module<ActivityManager>.Instance.isMinimized)
            {
                MainUI.Instance.MiniCloseUIEvent += CloseUI;
            }
            RefreshView();
            RefreshCurrentVIPInfo();
        }
        else
        {

        }
    }

    void RegisterPanelEvent()
    {
    }

    void UnregisterPanelEvent()
    {
    }

    void RefreshCurrentVIPInfo()
    {
        // infoPanel accepts a null CurrentVIP and shows level 0, but it needs a non-null NextVIP.
        CurrentVIP = Assets.Core.Module<VIPManager>.Instance.CurrentVipInfo;
        NextVIP = Assets.Core.Module<VIPManager>.Instance.NextVipInfo;
        CurrentRecharge = Assets.Core.Module<VIPManager>.Instance.CurrentRecharge;
        infoPanel.RefreshInfoPanel(CurrentVIP, NextVIP, CurrentRecharge);
        OnNextVip();
    }

    void OnNextVip()
    {

    }

    void OnRechangeUI()
    {
    }
    void OnDestroy()
    {
        Instance = null;
    }

    public VipPanel GetCurrentPanel()
    {
        GameObject currentPanel = PageController.PageContainer.centeredObject;
        return currentPanel.GetComponent<VipPanel>();
    }

    public int GetCurrentIndex()
    {
        VipPanel panel = GetCurrentPanel();
        // A one-based level ID, not a child index; callers subtract one.
        int id = panel.VipInfo.BasData.ID;
        return id;
    }
    public void CloseUI()
    {
        // Detaches itself from MiniCloseUIEvent before hiding the VIPShow block, so a later
        // minimized close does not call it again.
        if (!MainUI.Instance.IsMiniCloseUIEventNull())
        {
            MainUI.Instance.MiniCloseUIEvent -= CloseUI;
        }
        MainUI.Instance.ShowUIBlock("VIPShow", false);
    }
}
