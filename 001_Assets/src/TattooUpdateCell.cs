/*
 * Holds the tattoo picked for updating, copied from a bag cell or a worn cell, and can be neither
 * selected nor dragged. Reset refreshes the source cell, records its object and whether it is a
 * bag or a worn cell, moves the highlight to it through SetClientCell, and shows its icon. A null
 * source, an empty source, or any other cell type clears the cell instead. Each Reset ends by
 * asking TattooBagView to refresh its need label. A click clears the cell, and RefreshIconCell
 * repeats Reset on the stored source.
 */
using UnityEngine;
using Assets.Core.Helper;
using Assets.GameLogic.GameModules.PackModule;

/// <summary>
/// 更新中的纹身格子
/// </summary>
public class TattooUpdateCell : IconCell
{
    #region Interface

    public PackObject CellObject { get; set; }

    public TattooBagView.CellType CellType { get; set; }

    #endregion

    #region UI

    public UISprite Bg;
    public GameObject EffectPrefab;

    /// <summary>
    /// The highlighted source cell; SetClientCell keeps it, and RefreshIconCell reads it.
    /// </summary>
    private IconCell _clientCell = null;

    #endregion

    #region Overides

    void Start()
    {
        Bg.enabled = false;
        IconSprite.enabled = false;
    }

    public void RefreshIconCell()
    {
        // Re-reads the stored source, so an object that has since left it clears this cell.
        Reset(_clientCell);
    }

    #endregion

    #region Interface

    public void Reset(IconCell clientCell)
    {
        PackObject pack_obj = null;
        // Stays BagCell unless the source is a WearTattooCell.
        TattooBagView.CellType cell_type = TattooBagView.CellType.BagCell;

        if (clientCell is TattooBagCell)
        {
            TattooBagCell cell = clientCell as TattooBagCell;
            if (cell)
            {
                pack_obj = cell.CellObject;
                // The source is refreshed with its own object before that object is copied here.
                cell.Reset(pack_obj);
            }
        }
        else if (clientCell is WearTattooCell)
        {
            WearTattooCell cell = clientCell as WearTattooCell;
            if (cell)
            {
                pack_obj = cell.CellObject;
                cell_type = TattooBagView.CellType.WearCell;
                cell.Reset(pack_obj);
            }
        }

        if (pack_obj != null)
        {
            SetClientCell(clientCell);
            CellType = cell_type;
            CellObject = pack_obj;
            Bg.enabled = true;
            IconSprite.enabled = true;
            IconSprite.spriteName = PackObjManager.GetItemIcon(CellObject.Data.iconID);
        }
        else
        {
            SetClientCell(null);
            Bg.enabled = false;
            IconSprite.enabled = false;
            CellObject = null;
        }

        // Runs on both the set and the clear path, so TattooBagView.Instance must exist.
        TattooBagView.Instance.RefreshNeedLabel();
    }

    public override bool IsSelectable()
    {
        return false;
    }

    public override bool IsDragable()
    {
        return false;
    }

    public void ShowEffect()
    {
        // Each call adds another effect instance under this cell; nothing here removes them.
        GameObject go = Instantiate(EffectPrefab) as GameObject;
        go.transform.parent = transform;
        DRAVEVANHelper.SetLayer(go, gameObject.layer);
        go.transform.localPosition = Vector3.zero;
        go.transform.localScale = Vector3.one;
    }

    #endregion

    #region Event Handler

    protected override void OnCellClick()
    {
        Reset(null);
    }

    #endregion

    #region Internal

    /// <summary>
    /// 设置对应的客户端格子
    /// </summary>
    void SetClientCell(IconCell cell)
    {
        // Only one source stays highlighted: the old source's bgHL goes off before the new one
        // turns on, and passing null only clears.
        if (_clientCell != null)
        {
            if (_clientCell is TattooBagCell)
                (_clientCell as TattooBagCell).bgHL.enabled = false;
            else if (_clientCell is WearTattooCell)
                (_clientCell as WearTattooCell).bgHL.enabled = false;
            _clientCell = null;
        }

        if (cell != null)
        {
            if (cell is TattooBagCell)
                (cell as TattooBagCell).bgHL.enabled = true;
            else if (cell is WearTattooCell)
                (cell as WearTattooCell).bgHL.enabled = true;
            _clientCell = cell;
        }
    }

    #endregion
}
