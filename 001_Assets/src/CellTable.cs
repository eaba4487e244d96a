/*
 * Lays out one page of icon cells in a MaxColumns by MaxRows grid by cloning CellObject as
 * children of this transform. Reset sizes the child list through CreateCells. It then gives each
 * cell a global index (page Index times capacity, plus its slot) and the drag mode. With
 * ShowEmptySlot the grid is always full, and cells past CellCount are hidden instead of removed.
 * Whenever cells are added or removed, the nearest parent ColliderController is asked to collect
 * its colliders again.
 */
using UnityEngine;
using Facebook;


public class CellTable : MonoBehaviour
{
	public GameObject CellObject;
	
	public int MaxColumns;
	
    public int MaxRows;
    
	public int CellSizeX = 0;
	
    public int CellSizeY = 0;
    
	public int CellCount;
	
	public bool ShowEmptySlot = false;
	
	public Arrangement CellArrangement;

    public int Index { get; set; }
    
    public bool DirectDrag = true;

    /// <summary>
    /// Always stores the count and rebuilds, even when the count is unchanged.
    /// </summary>
    public void SetCellCount(int count)
    {
            CellCount = count;
            Reset();
        
    }
    
	public int MaxCellCount
	{
		get { return MaxColumns * MaxRows; }
	}
	
	/// <summary>
	/// Cells are addressed by child order, which matches the order in which AddCell appends them.
	/// </summary>
	public IconCell GetCell(int index)
	{
        if (index >= 0 && index < transform.GetChildCount())
        {
            return transform.GetChild(index).GetComponent<IconCell>();
        }
        return null;
	}

	public void Reset()
	{
        if (ShowEmptySlot)
        {
            CreateCells(MaxCellCount);
            // Cells at or beyond CellCount stay in place but hidden; CellCount 5 in a 3x4 grid
            // shows slots 0-4 and hides slots 5-11.
            for (int i = 0; i < MaxCellCount; ++i)
            {
                IconCell cell = transform.GetChild(i).GetComponent<IconCell>();
                if (cell)
                {
                    cell.Show(i < CellCount);
                    // On the page with Index 2 and 12 slots per page, slot 3 gets the global index
                    // 27.
                    cell.Index = Index * MaxCellCount + i;
                    cell.DirectDrag = DirectDrag;
                }
            }
        }
        else
        {
            CreateCells(CellCount);
           
            for (int i = 0; i < CellCount; ++i)
            {
                IconCell cell = transform.GetChild(i).GetComponent<IconCell>();
                if (cell)
                {
                    cell.Show(true);
                    cell.Index = Index * MaxCellCount + i;
                    cell.DirectDrag = DirectDrag;
                }
            }
        }
	}
    
    void CreateCells(int count)
    {
        bool colliderChanged = false;
        
        while (transform.childCount < count)
        {
            colliderChanged = true;
            AddCell();
        }

        while (count < transform.childCount)
        {
            colliderChanged = true;
            RemoveCell();
        }

        // The collider set only changes when children were added or destroyed, so the parent's
        // cached list is refreshed only then.
        if (colliderChanged)
        {
            ColliderController controller = NGUITools.FindInParents<ColliderController>(gameObject);
            if (controller)
            {
                controller.Collect();
            }
        }
    }

    void RemoveCell()
    {
        GameObject obj = transform.GetChild(transform.childCount - 1).gameObject;
        // Immediate destruction keeps childCount accurate for the loop condition in CreateCells.
        DestroyImmediate(obj);    
    }
 
    void AddCell()
    {
        int indexX, indexY;
        // The grid position comes from the child count before the new cell is parented. Horizontal
        // fills rows first, so with 4 columns child 6 lands in column 2, row 1. Vertical fills
        // columns first, so with 3 rows child 6 lands in column 2, row 0.
        if (CellArrangement == Arrangement.Horizontal)
        {
            indexY = transform.childCount / MaxColumns;
            indexX = transform.childCount - indexY * MaxColumns;
        }
        else
        {
            indexX = transform.childCount / MaxRows;
            indexY = transform.childCount - indexX * MaxRows;
        }
         
        GameObject obj = Instantiate(CellObject) as GameObject;
        obj.transform.parent = transform;

        Vector3 pos = obj.transform.localPosition;
        pos.x = indexX * CellSizeX;
        // Rows step downward, so y is negated.
        pos.y = -1 * indexY * CellSizeY;
        pos.z = 0;
        obj.transform.localPosition = pos;
        obj.transform.localScale = CellObject.transform.localScale;
    }
	
	public enum Arrangement
    {
        Horizontal,
        Vertical,
    }
}
