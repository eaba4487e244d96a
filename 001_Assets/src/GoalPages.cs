/*
 * Grows or shrinks a list of goal cells, placing each cell by its index on pages laid side by
 * side.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The daily goal cells, laid out in pages of CellsPerPage rows side by side.
/// </summary>
public class GoalPages : MonoBehaviour
{
    public GameObject GoalItem;
    public int CellsPerPage = 4;
    public float PageWidth = 600f;
    public float CellHeight = 90f;

    private List<GoalItem> _cells = new List<GoalItem>();

    public int CellCount
    {
        get { return _cells.Count; }
    }

    public int PageCount
    {
        // Pages are rounded up: 9 cells at 4 per page make (9 + 3) / 4 = 3.
        get { return (_cells.Count + CellsPerPage - 1) / CellsPerPage; }
    }

    public void SetCellCount(int count)
    {
        while (_cells.Count < count)
        {
            int index = _cells.Count;
            GameObject obj = NGUITools.AddChild(gameObject, GoalItem);
            // Index 5 at 4 per page goes to page 1, row 1, which is x = 600, y = -90.
            obj.transform.localPosition = new Vector3(index / CellsPerPage * PageWidth, -CellHeight * (index % CellsPerPage), 0f);
            _cells.Add(obj.GetComponent<GoalItem>());
        }
        // Shrinking removes cells from the end, so the remaining cells keep their places.
        while (_cells.Count > count)
        {
            DestroyImmediate(_cells[_cells.Count - 1].gameObject);
            _cells.RemoveAt(_cells.Count - 1);
        }
    }

    public GoalItem GetCell(int index)
    {
        return index < _cells.Count ? _cells[index] : null;
    }
}
