/*
 * Target for dragged icons: DragController sends OnDropTouch while the pointer hovers over it and
 * OnDropedIn on release. Subclasses choose which cells are accepted and what a drop does.
 */
using UnityEngine;
using Facebook;


public class IconDropSlot : MonoBehaviour
{   
    public UISprite BGSprite;
    public string NormalBG;
    public string DropBG;
    
    protected virtual void OnDropedIn(IconCell cell)
    {
        Debug.Log("Droped in.");
    }
    
    protected virtual void ShowDropedIn( bool show )
    {
        BGSprite.spriteName = show ? DropBG : NormalBG;
    }

    protected virtual bool CanDropIn( IconCell cell )
    {
        return true;
    }

    void OnDropTouch( bool isOver )
    {
        // The highlight is shown only when the slot accepts the cell being dragged. Without its
        // own BGSprite, the request goes to other components on this object through ShowDropBG,
        // such as an IconCell.
        if (isOver && CanDropIn(DragController.DragedCell))
        {
            if (BGSprite)
            {
                ShowDropedIn(true);
            }
            else
            {
                SendMessage("ShowDropBG", true, SendMessageOptions.DontRequireReceiver);
            }
        }
        else
        {
            if (BGSprite)
            {
                ShowDropedIn(false);
            }
            else
            {
                SendMessage("ShowDropBG", false, SendMessageOptions.DontRequireReceiver);
            }
        }        
    }
}
