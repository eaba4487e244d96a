/*
 * Fades a tooltip in and out by easing a value toward a target of 0 or 1 each frame and applying
 * its square as the alpha of every widget. ShowTip sets the target; on show it places the tip at
 * the mouse position, kept on screen. Depending on TipHideType, ShowTip(false) is called by a
 * touch outside UI colliders, a press on the tip, or a countdown. When the fade-out settles, the
 * object is deactivated.
 */
using UnityEngine;
using Assets.Core.Helper;

/// <summary>
/// A basic tooltip that fades in at the mouse position when shown and fades out when hidden.
/// </summary>

public class UITooltip : MonoBehaviour
{
	
	public Camera UICamera;
	
    protected Transform _trans;
    protected float _target = 0f;
    protected float _current = 0f;
    protected Vector3 _pos;
    /// <summary>
    /// Widget bounds measured once in Start; used for screen clamping and the fade-out offset.
    /// </summary>
    protected Vector3 _size = Vector3.zero;
    protected UIWidget[] _widgets;

    protected float _hideTime = 0;
    /// <summary>
    /// Copy of the inspector hide type taken in Start; ShowTip(false) restores TipHideType from it,
    /// so a runtime change lasts only until the next hide.
    /// </summary>
    protected HideType _hideType;
    public enum HideType
    {
        Manual,
        LoseFocus,
        TimeOut
    }
    public HideType TipHideType = HideType.LoseFocus;
    public float AppearSpeed = 10f;
    public bool ScalingTransitions = true;
    public float HideTimeOut = 2f;

    protected bool _visiable = true;

    protected void Start()
    {
        _trans = transform;
        _widgets = GetComponentsInChildren<UIWidget>();
        _pos = _trans.localPosition;

        Bounds b = NGUIMath.CalculateRelativeWidgetBounds(_trans);
        _size = b.size;
        if (UICamera == null)
        {
            UICamera = NGUITools.FindCameraForLayer(gameObject.layer);
        }

        _hideType = TipHideType;
    }

    protected void Update()
    {
        // Detect whether labels are supposed to be visible
        if (_current != _target)
        {
            // Exponential ease: each frame closes deltaTime*AppearSpeed of the gap, about a sixth
            // at 60 fps with speed 10. The snap below ends the approach, which would otherwise
            // never reach the target exactly.
            _current = Mathf.Lerp(_current, _target, Time.deltaTime * AppearSpeed);
            if (Mathf.Abs(_current - _target) < 0.001f) _current = _target;
            // Squared, so half progress gives 0.25 alpha.
            SetAlpha(_current * _current);

            // Runs only while fading out: scale grows from 1 to 1.5 as the value falls to zero,
            // and the position drifts by a quarter of the size, left and up.
            if (ScalingTransitions && _target < float.Epsilon)
            {
                Vector3 offset = _size * 0.25f;
                offset.y = -offset.y;
                Vector3 scale = Vector3.one * (1.5f - _current * 0.5f);
                Vector3 pos = Vector3.Lerp(_pos - offset, _pos, _current);
                _trans.localPosition = pos;
                _trans.localScale = scale;
            }
            else
            {
                _trans.localScale = Vector3.one;
            }
        }
        else if (_target < float.Epsilon)
        {
            SetVisiable(false);
        }

        if (_target > float.Epsilon)
        {
            if (TipHideType == HideType.LoseFocus)
            {
                if (InputEx.exTouchCount() == 1)
                {
                    InputEx.TouchEx t = InputEx.exGetTouch(0);
                    if (t.phase == TouchPhase.Began)
                    {
                        Ray ray = UICamera.ScreenPointToRay(t.position);
                        RaycastHit rch;
                        // A touch whose ray hits no collider on the UI camera's layers hides the
                        // tip; touching one keeps it.
                        if (Physics.Raycast(ray, out rch, Mathf.Infinity, UICamera.cullingMask) == false)
                        {
                            ShowTip(false);
                        }
                    }
                }
            }
            else if (TipHideType == HideType.TimeOut)
            {
                // _hideTime is reset to HideTimeOut on each show.
                _hideTime -= Time.deltaTime;
                if (_hideTime < 0)
                {
                    ShowTip(false);
                }
            }
        }
    }

    private void OnPress(bool isDown)
    {
        if (isDown && TipHideType == HideType.LoseFocus)
        {
            ShowTip(false);
        }
    }

    protected void SetVisiable(bool visiable)
    {
        if (_visiable != visiable)
        {
            _visiable = visiable;
            gameObject.SetActiveRecursively(visiable);
        }
    }

    /// <summary>
    /// Set the alpha of all the tooltip's widgets.
    /// </summary>
    private void SetAlpha(float val)
    {
        for (int i = 0, b = _widgets.Length; i < b; ++i)
        {
            UIWidget w = _widgets[i];
            Color c = w.color;
            c.a = val;
            w.color = c;
        }
    }

    /// <summary>
    /// Show or hide the tooltip.
    /// </summary>
    public void ShowTip(bool show)
    {

        if (show)
        {
            _hideTime = HideTimeOut;
            _target = 1f;
            SetVisiable(true);

            _pos = Input.mousePosition;

            if (UICamera != null)
            {
                // Normalizes the mouse position to 0..1 viewport coordinates.
                _pos.x = Mathf.Clamp01(_pos.x / Screen.width);
                _pos.y = Mathf.Clamp01(_pos.y / Screen.height);
                // Converts the tip size into viewport fractions from the orthographic size and the
                // parent's scale, then clamps so the tip's right edge and bottom stay on screen,
                // with the mouse at its top-left.
                float width = UICamera.orthographicSize / _trans.parent.lossyScale.y;
                float height = Screen.height * 0.5f / width;
                Vector2 offset = new Vector2(height * _size.x / Screen.width, height * _size.y / Screen.height);

                _pos.x = Mathf.Min(_pos.x, 1f - offset.x);
                _pos.y = Mathf.Max(_pos.y, offset.y);

                _trans.position = UICamera.ViewportToWorldPoint(_pos);
                // Local position rounded to whole units; this also becomes the rest position used
                // by the fade-out offset.
                _pos = _trans.localPosition;
                _pos.x = Mathf.Round(_pos.x);
                _pos.y = Mathf.Round(_pos.y);
                _trans.localPosition = _pos;
            }
            else
            {
                // Without a camera the same clamp is done in pixels, then shifted to a center
                // origin; this branch updates only _pos, not the transform.
                if (_pos.x + _size.x > Screen.width)
                    _pos.x = Screen.width - _size.x;
                if (_pos.y - _size.y < 0f)
                    _pos.y = _size.y;
                _pos.x -= Screen.width * 0.5f;
                _pos.y -= Screen.height * 0.5f;
            }
        }
        else
        {
            TipHideType = _hideType;
            _target = 0f;
        }
    }
}
