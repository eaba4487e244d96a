// Stand-in for NGUI's UIFollowTarget: keeps a UI object over a 3D target; the position follows the target's each frame.
using UnityEngine;

public class UIFollowTarget : MonoBehaviour
{
    public Transform target;

    public void ResetCamera()
    {
    }

    private void Update()
    {
        if (target != null)
        {
            transform.position = target.position;
        }
    }
}
