/*
 * Runs long-press and drag handling for IconCells through one static instance. A press starts a
 * half-second timer, and if the timer runs out while the cell is still pressed, that cell becomes
 * the dragged cell. While a cell is dragged, each frame casts a ray from the first touch through
 * the registered UI cameras and sends OnDropTouch to the object under the pointer. Releasing sends
 * OnDropedIn to the last object hit. All static members go through _instance, so they need this
 * component to have run Awake first.
 */
using UnityEngine;
using System.Collections.Generic;
using Assets.Core.Helper;


public class DragController : MonoBehaviour
{
    private static DragController _instance;
    
    List<Camera> _uiCameras = new List<Camera>();
    
    /// <summary>
    /// Setting this goes through SetDragedCell, which sends the drop messages and updates the
    /// cell's visual state.
    /// </summary>
    public static IconCell DragedCell
    {
        get 
        { 
            return _instance._dragedCell; 
        }
        set 
        {
            _instance.SetDragedCell(value);
        }
    }
    
    public static void SetPressed(bool pressed, IconCell cell)
    {
        if (pressed)
        {
            _instance.DoPressed(cell);
        }
        else
        {
            _instance.CancelPressed();
        }
    }
    
    IconCell _dragedCell;

    void Awake()
    {
        // Only the first instance registers itself. Later ones leave the static instance
        // untouched. This object's own camera is added to the raycast list.
        if (_instance == null)
        {
            _instance = this;
            AddUICamera(GetComponent<Camera>());
        }
    }

    public static void AddUICamera(Camera camera)
    {
        if (!_instance._uiCameras.Contains(camera))
        {
            _instance._uiCameras.Add(camera);
        }
    }
    
    public static void RemoveUICamera(Camera camera)
    {
        _instance._uiCameras.Remove(camera);
    }

    void OnDestroy()
    {
        if (_instance == this)
        {
            _instance = null;
        }
        _uiCameras.Clear();
    } 
    
    void SetDragedCell(IconCell dragedCell)
    {
        // Assigning the same cell again does nothing, so drop messages are not repeated.
        if (dragedCell == _dragedCell)
        {
            return;
        }

        if (_dragedCell != null)
        {
            _dragedCell.EnableDrag(true);
            _dragedCell.ShowDragCursor(false);
        }

        // Clearing the drag while something is under the pointer counts as a drop: the target
        // first loses its highlight, then receives the cell that was being dragged.
        if (dragedCell == null && _dragHit)
        {
            _dragHit.SendMessage("OnDropTouch", false, SendMessageOptions.DontRequireReceiver);
            if (_dragedCell)
            {
                _dragHit.SendMessage("OnDropedIn", _dragedCell, SendMessageOptions.DontRequireReceiver);
            }
        }

        _dragedCell = dragedCell;

        // The new dragged cell is dimmed and shows the cursor, and its panel dragging and click
        // handling are turned off.
        if (_dragedCell != null)
        {
            _dragedCell.EnableDrag(false);
            _dragedCell.ShowDragCursor(true);
            _dragedCell.CancelDrag(true);
            _dragedCell.CancelClick(true);
        }
    }
    
    GameObject _dragHit;

    void Update()
    {
        if (_dragedCell)
        {
            InputEx.TouchEx touch = InputEx.exGetTouch(0);
            GameObject hit = null;
            // Cameras are tried in list order and the first hit wins; each ray only hits layers in
            // that camera's culling mask.
            foreach (Camera camera in _uiCameras)
            {
                Ray mouseRay = camera.ScreenPointToRay(touch.position);
                
                RaycastHit hitInfo;
                if (Physics.Raycast(mouseRay, out hitInfo, float.PositiveInfinity, camera.cullingMask))
                {
                    if (hitInfo.collider.gameObject)
                    {
                        // When the pointer moves onto a different object, the old target is
                        // unhighlighted before the new one is highlighted.
                        if (_dragHit && _dragHit != hitInfo.collider.gameObject)
                        {
                            _dragHit.SendMessage("OnDropTouch", false, SendMessageOptions.DontRequireReceiver);
                        }
                        
                        hit = hitInfo.collider.gameObject;
                        hit.SendMessage("OnDropTouch", true, SendMessageOptions.DontRequireReceiver);
                        break;
                    }
                }
            }

            if (hit == null && _dragHit != null)
            {
                _dragHit.SendMessage("OnDropTouch", false, SendMessageOptions.DontRequireReceiver);
            }
            _dragHit = hit;
        }
        else if (_pressedCell)
        {
            // For a press at time 0, the timer drops below zero after 0.5 seconds of frames and
            // the pressed cell starts dragging.
            _timeToDrag -= Time.deltaTime;
            if (_timeToDrag < 0)
            {
                DragedCell = _pressedCell;
                _pressedCell = null;
            }
        }
    }

    IconCell _pressedCell;
    float _timeToDrag;

    void DoPressed(IconCell cell)
    {
        _pressedCell = cell;
        _timeToDrag = 0.5f;
    }

    void CancelPressed()
    {
        _pressedCell = null;
    }
}
