using UnityEngine;

/// <summary>
/// The motion of a character on the navigation mesh: whether it may move, and whether it is moving.
/// </summary>
public class NavMotionControler : MonoBehaviour
{
    public bool CanMove { get; private set; } = true;
    public bool Moving { get; set; }

    public void EnableMove(bool enable)
    {
        CanMove = enable;
        if (!enable)
        {
            Stop();
        }
    }

    public void Stop()
    {
        Moving = false;
    }
}
