/*
 * Moves AnimationObjt around the rectangle of this object's BoxCollider in a loop. AnimationStart
 * puts it at the bottom-left corner and starts AnimationLeft. Each leg sets the tween's
 * callWhenFinished to the next leg's method name, so the object goes up the left edge, across the
 * top, down the right edge and back along the bottom. AnimationEnd clears the moving flag and
 * hides the object. Start must run first so that the half-size and centre are read from the
 * collider.
 */
using UnityEngine;
using VersionAll;
using Facebook;
public class Shine : MonoBehaviour {

    public GameObject AnimationObjt;
    public TweenPosition tween;
    BoxCollider _collider;
    float _width;
    float _height;
    float _centerX;
    float _centerY;
    bool 								_isMoving;    
	/// <summary>
	/// Seconds per unit of half-edge length; a leg with a half-length of 50 lasts 0.4 seconds.
	/// </summary>
	private float _duration = 0.008f;

    // Use this for initialization
    void Start () {
        _collider = GetComponent<BoxCollider>();
        // Half extents, so each corner is the centre plus or minus these values.
        _width = _collider.size.x*0.5f;
        _height = _collider.size.y*0.5f;
        _centerX = _collider.center.x;
        _centerY = _collider.center.y;
    }
    
    // Update is called once per frame
    void Update () {
    }

    public void OnDisable()
    {
    }
    public bool isMoving()
    {
        return _isMoving;
    }

    public void AnimationStart()
    {
        _isMoving = true;
        AnimationObjt.transform.localPosition = new Vector3(-_width,-_height,0) +
            new Vector3(_centerX,_centerY,0);
        AnimationObjt.SetActiveRecursively(true);
        AnimationLeft();
    }

    public void AnimationEnd()
    {
        _isMoving = false;
        // Clears the flag that isMoving reports and hides the animated object.
        AnimationObjt.SetActiveRecursively(false);
    }

    public void AnimationLeft()
    {
        // The tween is reset before new end points are set so that it restarts from the beginning.
        tween.Reset();

        tween.from = new Vector3(-_width,-_height,0) + new Vector3(_centerX,_centerY,0) ;
        tween.to =  new Vector3(-_width,_height,0) + new Vector3(_centerX,_centerY,0) ;
        
        tween.callWhenFinished = "AnimationUp";
        // The duration uses the half-height, so vertical legs scale with the collider's height.
        tween.duration = _height * _duration;
        tween.Play(true);
    }

    public void AnimationUp()
    {
        tween.Reset();
        tween.from = new Vector3(-_width,_height,0) + new Vector3(_centerX,_centerY,0) ;
        tween.to = new Vector3(_width,_height,0) + new Vector3(_centerX,_centerY,0) ;
        tween.callWhenFinished = "AnimationRight";
        tween.duration = _width * _duration;
        tween.Play(true);
    }
    

    public void AnimationRight()
    {
        tween.Reset();
        tween.from = new Vector3(_width,_height,0) + new Vector3(_centerX,_centerY,0) ;
        tween.to = new Vector3(_width,-_height,0) + new Vector3(_centerX,_centerY,0) ;
        tween.callWhenFinished = "AnimationDown";
        tween.duration = _height * _duration;
        tween.Play(true);
    }

    public void AnimationDown()
    {
        tween.Reset();
        tween.from =  new Vector3(_width,-_height,0) + new Vector3(_centerX,_centerY,0) ;
        tween.to = new Vector3(-_width,-_height,0) + new Vector3(_centerX,_centerY,0) ;
        tween.callWhenFinished = "AnimationLeft";
        tween.duration = _width * _duration;
        tween.Play(true);
    }
}
