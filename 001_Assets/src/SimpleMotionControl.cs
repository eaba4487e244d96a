/*
 * Moves a CharacterController object straight toward a point, turning as it goes and switching
 * between looping walk and idle animations. WalkTo sets the target and starts walking, Update
 * steers and moves each frame until the target is reached or passed, and Stop returns to idle.
 */
using System;
using UnityEngine;


public class SimpleMotionControl : MonoBehaviour
{
    public enum Status
    {
        Idle = 0,
        Walk
    }

    private Animation _actionAnimation;
    private Transform _transform;
    private Vector3 _target;

    public string WalkAnimation = "walk";
    public string IdleAnimation = "stand";

    public float WalkSpeed = 10.0f;
    public float RotateSpeed = 8.0f;

    public Status MotionStatus { get; set; }

    public void ResetAnimation()
    {
        _actionAnimation = GetComponentInChildren<Animation>();
        _transform = gameObject.transform;

        // Missing clips throw here and are logged rather than rethrown.
        try
        {
            _actionAnimation[WalkAnimation].wrapMode = WrapMode.Loop;
            _actionAnimation[IdleAnimation].wrapMode = WrapMode.Loop;

            _actionAnimation.clip = _actionAnimation[IdleAnimation].clip;
        }
        catch (Exception)
        {
            Debug.LogError("Player animation miss.");
        }
    }

    private void Start()
    {
        ResetAnimation();
        GetComponent<CharacterController>().detectCollisions = false;
        GetComponent<CharacterController>().isTrigger = true;
    }

    private void Update()
    {
        // Steering uses only x and z. Speed scales with how well the facing lines up with the
        // target: at 60 degrees off the dot is 0.5, so a WalkSpeed of 10 gives 5, and facing away
        // gives 0.
        if (MotionStatus == Status.Walk)
        {
            Vector3 disTarget = _target - _transform.position;
            disTarget.y = 0.0f;

            _transform.rotation = Quaternion.Slerp(base.transform.rotation, Quaternion.LookRotation(disTarget), RotateSpeed * Time.deltaTime);
            _transform.eulerAngles = new Vector3(0, _transform.eulerAngles.y, 0);
            Vector3 forward = _transform.TransformDirection(Vector3.forward);
            float componets = Vector3.Dot(forward, disTarget.normalized);
            componets = Mathf.Clamp01(componets);
            Vector3 resVelocity = (forward * WalkSpeed) * componets;

            GetComponent<CharacterController>().SimpleMove(resVelocity);

            Vector3 nextDisTarget = _target - _transform.position;
            // Arrival counts when the remaining x or z distance changed sign or reached zero this
            // frame, for example x going from 2 to -0.1. It also counts when the target started
            // straight above or below. A last move toward the target then runs before stopping.
            if ((disTarget.x != 0.0f && nextDisTarget.x * disTarget.x < float.Epsilon)
                || (disTarget.z != 0.0f && nextDisTarget.z * disTarget.z < float.Epsilon)
                || (disTarget.x == 0.0f && disTarget.z == 0.0f))
            {
                GetComponent<CharacterController>().SimpleMove(_target - base.transform.position);
                Stop();
            }
        }
    }

    public void WalkTo(Vector3 target)
    {
        _target = target;
        // Only a change from idle restarts the walk animation. If that fails, the status stays
        // idle, so the new target is kept but not walked to.
        if (MotionStatus != Status.Walk)
        {
            try
            {
                _actionAnimation.CrossFade(WalkAnimation);
                _actionAnimation.clip = _actionAnimation[WalkAnimation].clip;
            }
            catch (Exception)
            {
                Debug.LogError("Error play animation: " + WalkAnimation);
                return;
            }
            MotionStatus = Status.Walk;
        }
    }

    public void Stop()
    {
        if (MotionStatus != Status.Idle)
        {
            // Status goes idle before the animation call, so a failed crossfade still leaves the
            // object stopped.
            MotionStatus = Status.Idle;
            try
            {
                _actionAnimation.CrossFade(IdleAnimation);
                _actionAnimation.clip = _actionAnimation[IdleAnimation].clip;
            }
            catch (Exception)
            {
                Debug.LogError("Error play animation: " + IdleAnimation);
            }
        }
    }

    public bool IsMoving()
    {
        return MotionStatus == Status.Walk;
    }
}
