/*
 * Turns raw touches into a four-way directional pad. Update reads one or two touches through
 * InputEx and switches between one-finger and two-finger modes. It tells each registered receiver
 * when play begins, when it ends and when the direction changes, and VirtualPadIndicator shows the
 * direction and mode icon. All static members go through the single _instance set in Awake, so
 * they rely on the pad having woken first.
 */
using System;
using System.Collections.Generic;
using Assets.Core.Helper;
using static Assets.GameLogic.GameDefines;
using UnityEngine;

public class VirtualPad : MonoBehaviour
{
    public enum Mode
    {
        NoFinger = 0,
        OneFinger = 1,
        TwoFinger = 2,
    }

    /// <summary>
    /// Set by the last pad to wake. Activate and the receiver methods do nothing while it is null,
    /// but the static properties read it directly.
    /// </summary>
    static VirtualPad _instance = null;

    Vector3 _padPosition = new Vector3();
    Dir _direction = Dir.Center;
    Mode _mode = Mode.NoFinger;
    bool _show = false;

    List<IVirtualPadReceiver> _registered = new List<IVirtualPadReceiver>();

    void Awake()
    {
        _instance = this;
        // The pad starts hidden until Activate(true) turns it on.
        gameObject.SetActiveRecursively(false);
    }

    void Update()
    {
        int touchcount = InputEx.exTouchCount();
        // With one finger, Began starts one-finger play and Ended stops it. Moved either updates
        // the direction or, in two-finger mode, ends play. Small moves already arrive from InputEx
        // as Stationary and change nothing.
        if (touchcount == 1)
        {
            InputEx.TouchEx touch = InputEx.exGetTouch(0);
            _padPosition = touch.position;

            if (touch.phase == TouchPhase.Began)
            {
                BeginTouch(Mode.OneFinger);
            }
            else if (touch.phase == TouchPhase.Ended)
            {
                EndTouch();
            }
            else if (touch.phase == TouchPhase.Moved)
            {
                if (_mode == Mode.OneFinger)
                {
                    Dir dir = GetDir(touch.deltaPosition);
                    // Receivers hear only changes, so a drag held in one direction notifies them
                    // once.
                    if (_direction != dir)
                    {
                        _direction = dir;
                        foreach (IVirtualPadReceiver r in _registered)
                        {
                            if (r != null)
                            {
                                r.OnDirectionChange(_direction);
                            }
                        }
                    }
                }
                else if (_mode == Mode.TwoFinger)
                {
                    EndTouch();                    
                }
            }

            ShowDirection();
        }
        else if (touchcount == 2)
        {
            InputEx.TouchEx touch1 = InputEx.exGetTouch(0);
            InputEx.TouchEx touch2 = InputEx.exGetTouch(1);

            _padPosition = touch1.position;

            // A second finger landing switches to two-finger play, and lifting the first finger
            // ends play and restarts it as one-finger. The direction changes only when both
            // fingers move the same way.
            if (touch2.phase == TouchPhase.Began)
            {
                BeginTouch(Mode.TwoFinger);
            }
            else if (touch1.phase == TouchPhase.Ended)
            {
                EndTouch();
                BeginTouch(VirtualPad.Mode.OneFinger);
            }
            else if (touch1.phase == TouchPhase.Moved && _mode == Mode.TwoFinger)
            {                
                Dir dir1 = GetDir(touch1.deltaPosition);
                Dir dir2 = GetDir(touch2.deltaPosition);

                if (dir1 == dir2 && _direction != dir1)
                {
                    _direction = dir1;
                    foreach (IVirtualPadReceiver r in _registered)
                    {
                        if (r != null)
                        {
                            r.OnDirectionChange(_direction);
                        }
                    }
                }
            }

            ShowDirection();
        }
    }

    static public void Activate(bool active)
    {
        if (_instance != null)
        {
            // Also toggles the indicator through VirtualPadIndicator.Instance.
            _instance.gameObject.active = active;
            VirtualPadIndicator.Instance.Activate(active);
        }
    }

    static public Vector3 PadPosition
    {
        get { return _instance._padPosition; }
    }

    static public Dir Direction
    {
        get { return _instance._direction; }
        set { _instance._direction = value; }
    }

    /// <summary>
    /// The setter swaps the indicator icon only when the mode really changes. EndTouch writes _mode
    /// directly, so ending play leaves the icon as it was.
    /// </summary>
    static public Mode FingerMode
    {
        get { return _instance._mode; }
        protected set 
        {
            if ( _instance._mode != value)
            {
                _instance._mode = value; 
                if (value == Mode.OneFinger || value == Mode.NoFinger)
                {
                    VirtualPadIndicator.Instance.SetDirIcon("paddir");                    
                }
                else if (value == Mode.TwoFinger)
                {
                    VirtualPadIndicator.Instance.SetDirIcon("paddir2");                    
                }
            }
        }
    }
    static public bool Show
    {
        get { return _instance._show; }
        set { _instance._show = value; }
    }

    /// <summary>
    /// Duplicates are ignored, and receivers passed in before the pad wakes are not kept.
    /// </summary>
    static public void RegisterReceiver(IVirtualPadReceiver receiver)
    {
        if (_instance != null && !_instance._registered.Contains(receiver))
        {
            _instance._registered.Add(receiver);
        }
    }

    static public void UnregisterReceiver(IVirtualPadReceiver receiver)
    {
        if (_instance != null && _instance._registered.Contains(receiver))
        {
            _instance._registered.Remove(receiver);
        }
    }

    /// <summary>
    /// The direction resets to Center before receivers are told that play has begun.
    /// </summary>
    void BeginTouch(Mode mode)
    {
        _direction = Dir.Center;
        FingerMode = mode;
        foreach (IVirtualPadReceiver r in _registered)
        {
            if (r != null)
            {
                r.OnPlayBegin();
            }
        }
    }

    /// <summary>
    /// Receivers get OnPlayEnd while the old direction and mode are still set.
    /// </summary>
    void EndTouch()
    {
        foreach (IVirtualPadReceiver r in _registered)
        {
            if (r != null)
            {
                r.OnPlayEnd();
            }
        }
        _direction = Dir.Center;
        _mode = Mode.NoFinger;
    }

    void ShowDirection()
    {
        // Nothing is drawn unless Show was set to true.
        if (_show)
        {
            VirtualPadIndicator.Instance.ShowDirection(_direction);
        }
    }

    /// <summary>
    /// Splits the circle into four 90-degree sectors around the screen axes. Vector3.Angle gives 0
    /// to 180, and deltas pointing down are mapped to 180 to 360. For example, (0,-5) gives 90,
    /// then 270, which is Down; (-3,3) gives 135, which falls in Up. A zero delta returns Center.
    /// </summary>
    static Dir GetDir(Vector3 deltaPos)
    {
        Dir dir = Dir.Center;
        if (deltaPos != Vector3.zero)
        {
            float angle = Vector3.Angle(Vector3.right, deltaPos);
            if (Vector3.Dot(Vector3.up, deltaPos) < 0)
            {
                angle = 360 - angle;
            }
            if (angle <= 45 || angle > 315)
            {
                dir = Dir.Right;
            }
            else if (angle > 45 && angle <= 135)
            {
                dir = Dir.Up;
            }
            else if (angle > 135 && angle <= 225)
            {
                dir = Dir.Left;
            }
            else if (angle > 225 && angle <= 315)
            {
                dir = Dir.Down;
            }
        }
        return dir;
    }
}
