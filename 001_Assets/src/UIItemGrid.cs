using UnityEngine;

/// <summary>
/// A grid of items laid out as its children; GetItem gives the item at a position.
/// </summary>
public class UIItemGrid : MonoBehaviour
{
    public GameObject GetItem(int index)
    {
        return transform.GetChild(index).gameObject;
    }
}
