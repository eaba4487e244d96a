using UnityEngine;

/// <summary>
/// Base cell that handles selection, background state and click timing. A single click is delayed
/// 0.25 s so that a second click inside that window is reported as a double click instead.
/// </summary>
public class IconCellItemUse : MonoBehaviour {
	/// <summary>
	/// The different foreground texture names.
	/// </summary>
	
	public string NormalBG;
	public string SelectedBG;
	public string DropBG;
	public UISprite BGSprite;
	public UISprite IconSprite;	
	public UILabel NameLabel;
	
	/// <summary>
	/// Only one cell can be selected at a time across all instances; selecting a new cell clears
	/// the previous one.
	/// </summary>
	public static IconCellItemUse SelectedCell;
	
	public GameObject EventReceiver;	// 事件接受者
    public bool DirectDrag = true;
	private bool _cancelClick = false;	
    private bool _delayClicked = false;
    public bool UseDoubleClick = true;
	private bool _enableDrag = true;
	
	public int Index{ get; set;	}
	
	public virtual void Select(bool selected)
	{
		if(selected)
		{
			BGSprite.spriteName = SelectedBG;
			SelectedCell = this;
			if(EventReceiver)
			{
				EventReceiver.SendMessage("OnCellSelected", this, SendMessageOptions.DontRequireReceiver);
			}
		}
		else
		{
			BGSprite.spriteName = NormalBG;
			if(SelectedCell == this)
			{
				SelectedCell = null;
			}
		}
	}
	
	public virtual void ShowDropBG(bool show)
	{
		if(show)
		{
			BGSprite.spriteName = DropBG;
		}
		else
		{
			// When the drop highlight is removed, the background returns to the selected sprite if
			// this cell is still selected.
			if(SelectedCell == this)
			{
				BGSprite.spriteName = SelectedBG;
			}
			else
			{
				BGSprite.spriteName = NormalBG;
			}
		}
	}
		
	public void Show(bool show)
	{
		// Calling with the current state does nothing; hiding the icon also disables the collider
		// and clears the selection.
		if(IconSprite.enabled == show)
		{
			return;
		}
		
		IconSprite.enabled = show;
		if(NameLabel)
		{
			NameLabel.enabled = show;
		}
		
		BoxCollider collider = GetComponent<BoxCollider>();
		
		if(collider)
		{
			collider.enabled = show;
		}
		
		if(!show)
		{
			Select(false);
		}
	}
	
    void OnClick()
    {
        // A click cancelled through CancelClick is ignored until the next press down resets the
        // flag.
        if (_cancelClick) return;
		
		if(IsSelectable() && SelectedCell != this)
		{
			if(SelectedCell)
			{
				SelectedCell.Select(false);
			}
			
			Select(true);
		}

        if (UseDoubleClick)
        {
            // The second click within 0.25 s consumes the pending flag, so DelayClick then does
            // nothing and no single click is fired.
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
    private void DelayClick()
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
		// Every press re-enables drag panel scrolling.
		CancelDrag(false);
		
		if(isDown)
		{
			_cancelClick = false;
		}
		else
		{
		}
	}
	
	/// <summary>
	/// Determines whether this instance is dragable.
	/// </summary>
	/// <returns>
	/// <c>true</c> if this instance is dragable; otherwise, <c>false</c>.
	/// </returns>
	public virtual bool IsDragable()
	{
		return _enableDrag;
	}
	
	/// <summary>
	/// Determines whether this instance is selectable.
	/// </summary>
	/// <returns>
	/// <c>true</c> if this instance is selectable; otherwise, <c>false</c>.
	/// </returns>
	public virtual bool IsSelectable()
	{
		return IconSprite.enabled;
	}
	
	public void EnableDrag(bool enable)
	{
		_enableDrag = enable;

		if(enable)
		{
			IconSprite.alpha = 1.0f;
		}
		else
		{
			// A cell with drag disabled is drawn at 30% alpha.
			IconSprite.alpha = 0.3f;

		}	
	}
	
	/// <summary>
	/// Called when the icon cell is dragged.
	/// </summary>
	public void OnDrag()
	{
		if(!IconSprite.enabled)
		{
			return;
		}
	}
	
	/// <summary>
	/// Cancels the drag.
	/// </summary>
	/// <param name='cancel'>
	/// If set to <c>true</c> cancel.
	/// </param>
	public void CancelDrag(bool cancel)
	{
		UIDragPanelContents contents = GetComponent<UIDragPanelContents>();
		
		if(contents)
		{
			contents.enabled = !cancel;
		}
	}
	
	/// <summary>
	/// Cancels the click.
	/// </summary>
	/// <param name='cancel'>
	/// If set to <c>true</c> cancel.
	/// </param>
	public void CancelClick(bool cancel)
	{
		_cancelClick = cancel;
	}
	
	/// <summary>
	/// Shows the drag cursor.
	/// </summary>
	public virtual void ShowDragCursor(bool show)
	{
		if(show)
		{
			UICursor.Set(IconSprite.atlas, IconSprite.spriteName);
		}
		else
		{
			UICursor.Clear();
		}
	}
}
