/*
 * Splits a flat list of CellCount icon cells across page objects cloned from PageObject. Each page
 * holds a CellTable found under a child named "Table". Start, or the first Reset, caches the
 * template's CellTable to learn how many cells one page holds. Reset then grows or trims the child
 * pages to ceil(CellCount / capacity) and gives each page its share of cells, its index and its
 * flags before resetting it. GetCell maps a global index to a page and a local slot; with capacity
 * 12, index 27 gives page 2, slot 3. Every child of this transform is treated as a page.
 */
using UnityEngine;
using Facebook;


public class CellPages : MonoBehaviour
{
	public GameObject PageObject;

    public int PageWidth;
    
	public int CellCount;

	public bool ShowEmptySlot = false;

    private CellTable _pageTable;

    /// <summary>
    /// Both branches call Reset, so setting the same count still rebuilds the pages.
    /// </summary>
    public void SetCellCount( int count )
    {
        if (count != CellCount)
        {
            CellCount = count;
            Reset();
        }
        else
        {
            Reset();
        }
    }

	/// <summary>
	/// When empty slots are shown, every page holds a full table, so the addressable range covers
	/// every slot on every page rather than just CellCount.
	/// </summary>
	public int MaxCellCount()
	{
		if (ShowEmptySlot)
		{
			return (transform.childCount * _pageTable.MaxCellCount);
		}
        return CellCount;
	}
	
    public IconCell GetCell(int index)
    {
        if (index >= 0 && index < MaxCellCount())
        {
            // _pageTable must already be set by Start or Reset, because its capacity does the
            // division.
            int pageIndex = index / _pageTable.MaxCellCount;
            CellTable page = GetPage(pageIndex);
            if (page)
            {
                return page.GetCell(index - pageIndex * _pageTable.MaxCellCount);
            }                
        }
        return null;
    }
	
    public CellTable GetPage(int index)
    {
        // Pages are looked up by child order, so the n-th child is page n.
        if (index >= 0 && index < transform.GetChildCount())
        {
            Transform parent = transform.GetChild(index);
            if (parent)
            {
                Transform child = parent.Find("Table");
                if (child)
                {
                    return child.GetComponent<CellTable>();
                }
            }
        }
        return null;
    }
    
    void Start()
    {   
        if (PageObject)
        {
            _pageTable = PageObject.transform.GetComponentInChildren<CellTable>();
        }
    }

    /// <summary>
    /// Places the new page one PageWidth to the right of the previous one; the third child with
    /// PageWidth 800 sits at x = 1600. z is fixed at 2.
    /// </summary>
    void AddPage()
    {       
        GameObject obj = Instantiate(PageObject) as GameObject;
        obj.transform.parent = transform;

        Vector3 pos = obj.transform.localPosition;
        pos.x = (transform.GetChildCount() - 1) * PageWidth;
        pos.y = 0;
        pos.z = 2;
        obj.transform.localPosition = pos;
        obj.transform.localScale = Vector3.one;
    }
    
    /// <summary>
    /// Immediate destruction makes childCount drop at once, which the trimming loop in Reset relies
    /// on to end.
    /// </summary>
    void RemovePage()
    {
        GameObject obj = transform.GetChild(transform.childCount - 1).gameObject;
        DestroyImmediate(obj);
    }


	public int PageCount
    {
        get { return transform.childCount; }
    }
	
	public void Reset()
	{
        if (PageObject == null)
        {
            return;
        }
        
        // Caches the template table on demand, so Reset also works when it is called before Start.
        if (_pageTable == null)
        {
            _pageTable = PageObject.transform.GetComponentInChildren<CellTable>();

            if (_pageTable == null)
            {
                return;
            }
        }

        bool directDrag = false;
        // With 25 cells at 12 per page, ceil(2.08) gives 3 pages. Zero cells still yields one
        // page, and having a single page turns on direct dragging for its cells.
        int pageCount = Mathf.CeilToInt((float) CellCount / _pageTable.MaxCellCount);
        if (pageCount <= 1)
        {
            pageCount = 1;
            directDrag = true;
        }

        while (transform.childCount < pageCount)
        {
            AddPage();
        }
        while (pageCount < transform.childCount)
        {
            RemovePage();
        }

        for (int i = 0; i < pageCount; ++i)
        {
            CellTable page = GetPage(i);
            if (i == pageCount - 1)
            {
                // The last page gets the remainder; 25 - 2*12 leaves it 1 cell, and with zero
                // cells it gets 0.
                page.CellCount = CellCount - i * _pageTable.MaxCellCount;
            }
            else
            {
                page.CellCount = _pageTable.MaxCellCount;
            }
            page.Index = i;
			page.ShowEmptySlot = ShowEmptySlot;
            page.DirectDrag = directDrag;
            page.Reset();
        }
    }
}
