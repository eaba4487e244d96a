using UnityEngine;

/// <summary>
/// The main city camera: MoveTo glides it to a point, and CameraMoveEndEvent is raised when it
/// gets there.
/// </summary>
public class CameraController : MonoBehaviour
{
    public delegate void CameraMoveEnd();

    public static CameraController Instance;

    public event CameraMoveEnd CameraMoveEndEvent;

    public float Speed = 10f;

    private Vector3 _target;
    private bool _moving;

    void Awake()
    {
        Instance = this;
    }

    void OnDestroy()
    {
        if (Instance == this)
        {
            Instance = null;
        }
    }

    public void MoveTo(Vector3 target)
    {
        _target = target;
        _moving = true;
    }

    void Update()
    {
        if (!_moving)
        {
            return;
        }
        transform.position = Vector3.MoveTowards(transform.position, _target, Speed * Time.deltaTime);
        if (transform.position == _target)
        {
            _moving = false;
            if (CameraMoveEndEvent != null)
            {
                CameraMoveEndEvent();
            }
        }
    }
}
