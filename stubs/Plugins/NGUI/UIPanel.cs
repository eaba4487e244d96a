// Stand-in for NGUI's UIPanel: the parent of a set of widgets; it keeps its clipping settings.
using UnityEngine;

public class UIPanel : MonoBehaviour
{
    public enum Clipping
    {
        None,
        AlphaClip,
        SoftClip
    }

    public Clipping clipping;
    public Vector4 clipRange;

    public Transform cachedTransform
    {
        get { return transform; }
    }

    public void Refresh()
    {
    }
}
