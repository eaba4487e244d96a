// Stand-in for NGUI's UIGrid: lays its active children out in cells, one row or column, when
// repositionNow is set; Reposition(index) also centres its UICenterOnChild on that child (the last one
// for an index past the end).
using UnityEngine;

public class UIGrid : MonoBehaviour
{
    public enum Arrangement
    {
        Horizontal,
        Vertical
    }

    public Arrangement arrangement = Arrangement.Horizontal;
    public float cellWidth = 200f;
    public float cellHeight = 200f;
    public bool repositionNow = false;

    void Start()
    {
        Reposition();
    }

    void Update()
    {
        if (repositionNow)
        {
            repositionNow = false;
            Reposition();
        }
    }

    public void Reposition(int startIndex)
    {
        Reposition();
        GetComponent<UICenterOnChild>().SetCurrentSel(Mathf.Min(startIndex, transform.childCount - 1));
    }

    public void Reposition()
    {
        int index = 0;
        foreach (Transform child in transform)
        {
            if (!child.gameObject.activeSelf)
            {
                continue;
            }
            child.localPosition = arrangement == Arrangement.Horizontal
                ? new Vector3(cellWidth * index, 0f, child.localPosition.z)
                : new Vector3(0f, -cellHeight * index, child.localPosition.z);
            index++;
        }
    }
}
