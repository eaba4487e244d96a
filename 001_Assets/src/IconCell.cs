/*
 * An NGUI icon slot that handles selection, single and double clicks, and long-press or direct
 * drags. One static SelectedCell is shared by all cells. Selecting a cell swaps its background
 * sprite and sends the cell index to EventReceiver. Presses and drags are passed to
 * DragController, which calls back EnableDrag, ShowDragCursor, CancelDrag and CancelClick while
 * the cell is dragged. Subclasses supply the click actions and can limit dragging or selection.
 */
using UnityEngine;
using Facebook;


public class IconCell : MonoBehaviour
{
    public static IconCell SelectedCell;
    
    public string NormalBG;
    public string SelectedBG;
    public string DropBG;

    public UISprite BGSprite;
    public UISprite IconSprite;
    public UILabel  NameLabel;

    public GameObject EventReceiver;
    
    public int Index { get; set; }
    
    public bool DirectDrag = true;
    public bool UseDoubleClick = true;

    bool _cancelClick = false;
    bool _delayClicked = false;

    bool _enableDrag = true;

    public virtual void Select(bool selected)
    {
        if (selected)
        {
            BGSprite.spriteName = SelectedBG;
            // Only the latest selected cell is recorded; OnClick deselects the previous one first.
            SelectedCell = this;

            if (EventReceiver)
            {
                EventReceiver.SendMessage("OnCellSelected", Index, SendMessageOptions.DontRequireReceiver);
            }
        }
        else
        {
            BGSprite.spriteName = NormalBG;
            if (SelectedCell == this)
            {
                SelectedCell = null;
            }
        }
    }
    
    public virtual void ShowDropBG( bool show )
    {
        if (show)
        {
            BGSprite.spriteName = DropBG;
        }
        else
        {
            // When a drop highlight ends, the cell goes back to the selected or normal background,
            // depending on whether it is still the selected cell.
            if (SelectedCell == this)
            {
                BGSprite.spriteName = SelectedBG;
            }
            else
            {
                BGSprite.spriteName = NormalBG;
            }
        }
    }

    public void Show( bool show )
    {
        // Returning early when nothing changes keeps a hidden cell from being deselected twice and
        // avoids touching the collider again.
        if (IconSprite.enabled == show)
        {
            return;
        }
        
        IconSprite.enabled = show;
        if (NameLabel)
        {
            NameLabel.enabled = show;
        }
        BoxCollider collider = GetComponent<BoxCollider>();
        if (collider)
        {
            collider.enabled = show;
        }
        // A hidden cell cannot stay selected.
        if (!show) 
        {
            Select(false);
        }
    }

    void OnClick()
    {      
        // This flag is set while the cell is being dragged, so the release after a drag does not
        // count as a click.
        if (_cancelClick)
        {
            return;
        }

        if (IsSelectable() && SelectedCell != this)
        {
            if (SelectedCell)
            {
                SelectedCell.Select(false);
            }
            Select(true);
        }
        
        // A first click arms a 0.25-second timer. A second click before the timer fires clears the
        // flag, so DelayClick does nothing and only the double-click action runs.
        if (UseDoubleClick)
        {
            if (_delayClicked)
            {
                _delayClicked = false;
                OnCellDoubleClick();
            }
            else
            {
                _delayClicked = true;
                Invoke("DelayClick", 0.25f);
            }
        }
        else
        {
            OnCellClick();
        }  
    }
    
    void DelayClick()
    {
        if (_delayClicked)
        {
            _delayClicked = false;
            OnCellClick();
        }      
    }
    
    protected virtual void OnCellClick()
    {
    }
    
    protected virtual void OnCellDoubleClick()
    {
    }
    
    protected void OnPress(bool isDown)
    {
        // Every press or release turns panel dragging back on in case a drag turned it off.
        CancelDrag(false);
        if (isDown)
        {
            _cancelClick = false;
            if (IsDragable())
            {
                DragController.SetPressed(true, this);
            }
        }
        else
        {
            // Releasing cancels any pending long press and ends a drag, which sets off the drop.
            DragController.SetPressed(false, null);
            DragController.DragedCell = null;
        }
    }
    
    public virtual bool IsDragable()
    {
        return _enableDrag;
    }
    
    public virtual bool IsSelectable()
    {
        return IconSprite.enabled;
    }
    
    public void EnableDrag(bool enable)
    {
        _enableDrag = enable;
        if (enable)
        {
            IconSprite.alpha = 1.0f;
        }
        else
        {
            // A dragged cell's icon stays in place at 30% opacity while the cursor shows its
            // sprite.
            IconSprite.alpha = 0.3f;
        }
    }
    
    public void OnDrag()
    {
        if (!IconSprite.enabled)
        {
            return;
        }
        
        // Dragging cancels the long-press timer; with DirectDrag the drag starts at once instead.
        DragController.SetPressed(false, null);
        if (DirectDrag && IsDragable())
        {
            DragController.DragedCell = this;
        }
    }
    
    public void CancelDrag(bool cancel)
    {
        UIDragPanelContents contents = GetComponent<UIDragPanelContents>();
        if (contents)
        {
            contents.enabled = !cancel;
        } 
    }
    
    public void CancelClick(bool cancel)
    {
        _cancelClick = cancel;
    }

    
    public virtual void ShowDragCursor(bool show)
    {   
        if (show)
        {
            UICursor.Set(IconSprite.atlas, IconSprite.spriteName);
        }
        else
        {
            UICursor.Clear();
        }
    }
}
