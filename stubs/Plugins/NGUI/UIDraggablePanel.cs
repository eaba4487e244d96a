// Stand-in for NGUI's draggable panel (UIDraggablePanel, UIDragPanelContents): a drag moves the
// panel's content.
using UnityEngine;

public class UIDraggablePanel : MonoBehaviour
{
    public delegate void OnDragFinished();

    public Vector3 scale = new Vector3(1f, 0f, 0f);
    public float momentumAmount = 35f;
    public Vector3 currentMomentum = Vector3.zero;
    public OnDragFinished onDragFinished;

    public UIPanel panel
    {
        get { return GetComponent<UIPanel>(); }
    }

    /// <summary>
    /// NGUI's MoveRelative moves by relative unscaled and shifts the panel's clip range to match;
    /// this stub scales it and moves no clip range.
    /// </summary>
    public void MoveRelative(Vector3 relative)
    {
        transform.localPosition += Vector3.Scale(relative, scale);
    }

    public void Drag(Vector2 delta)
    {
        MoveRelative(new Vector3(delta.x, delta.y, 0f));
    }

    public void ResetPosition()
    {
        transform.localPosition = Vector3.zero;
    }
}

public class UIDragPanelContents : MonoBehaviour
{
    public UIDraggablePanel draggablePanel;

    private void OnDrag(Vector2 delta)
    {
        if (enabled && draggablePanel != null)
        {
            draggablePanel.Drag(delta);
        }
    }

    private void OnPress(bool pressed)
    {
        if (!pressed && enabled && draggablePanel != null && draggablePanel.onDragFinished != null)
        {
            draggablePanel.onDragFinished();
        }
    }
}
