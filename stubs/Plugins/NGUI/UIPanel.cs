// Stand-in for NGUI's UIPanel: the parent of a set of widgets; it keeps its clip range.
using UnityEngine;

public class UIPanel : MonoBehaviour
{
    public Vector4 clipRange;

    public Transform cachedTransform
    {
        get { return transform; }
    }

    public void Refresh()
    {
    }
}
