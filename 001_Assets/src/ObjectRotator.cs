/*
 * Spins a target about its y axis while the pointer is held, then tweens it back to its starting
 * yaw on release.
 */
using UnityEngine;

public class ObjectRotator : MonoBehaviour {

    public float Sensitivity = 0.4f;
    public GameObject TargetObject;
    private Vector3 _mouseReference;
    private Vector3 _mouseOffset;
    private Vector3 _rotation;
    private bool _isRotating;
    private float _originalRotate;
    private TweenRotation _tween;
	// Use this for initialization
	void Start () {
        _rotation = Vector3.zero;
        _originalRotate = TargetObject.transform.localRotation.eulerAngles.y;
        // The tween is created disabled so that it runs only after OnPress reports a release.
        _tween = TargetObject.AddComponent<TweenRotation>();
        _tween.duration = 0.6f;
        _tween.enabled = false;
	}
	
	// Update is called once per frame
	void Update () {
        if (_isRotating)
        {
            _mouseOffset = Input.mousePosition - _mouseReference;
            // Horizontal and vertical movement both turn it: with Sensitivity 0.4, moving 10
            // pixels right and 5 up rotates by -6 degrees.
            _rotation.y = -(_mouseOffset.x + _mouseOffset.y) * Sensitivity;
            TargetObject.transform.Rotate(_rotation);
            _mouseReference = Input.mousePosition;
        }
	}

    void OnPress(bool isDown)
    {
        if (isDown)
        {
            _isRotating = true;
            _mouseReference = Input.mousePosition;

        }
        else
        {
            _isRotating = false;
            // The tween runs from the current angles to the same x and z, with y reset to the
            // stored original.
            Vector3 from = TargetObject.transform.localRotation.eulerAngles;
            _tween.from = from;
            from.y = _originalRotate;
            _tween.to = from;
            _tween.Reset();
            _tween.Play(true);
        }

    }

}
