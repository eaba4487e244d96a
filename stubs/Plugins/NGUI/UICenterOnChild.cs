// Stand-in for NGUI's UICenterOnChild: centres one child of its object by moving the object so that
// the child sits at the origin; centeredObject is the child centred last.
using UnityEngine;

public class UICenterOnChild : MonoBehaviour
{
    public GameObject centeredObject { get; private set; }

    public void SetCurrentSel(int index)
    {
        Transform child = transform.GetChild(index);
        transform.localPosition = -child.localPosition;
        centeredObject = child.gameObject;
    }
}
