using UnityEngine;

/// <summary>
/// Keeps this object Distance behind its target, raised by BaseOffset, facing the way it faces.
/// </summary>
public class FollowTarget : MonoBehaviour
{
    public Transform Target;
    public float Distance = 2f;
    public float BaseOffset = 0.6f;

    void LateUpdate()
    {
        if (Target == null)
        {
            return;
        }
        Vector3 pos = Target.position + Target.forward * -Distance;
        pos.y += BaseOffset;
        transform.position = pos;
        transform.forward = Target.forward;
    }
}
