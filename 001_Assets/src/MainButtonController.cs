using UnityEngine;

/// <summary>
/// The main function buttons; tells its listeners when a function has finished opening.
/// </summary>
public class MainButtonController : MonoBehaviour
{
    public delegate void FinishOpenFunction(bool poped);

    public static MainButtonController Instance;

    public event FinishOpenFunction FinishEvent;

    void Awake()
    {
        Instance = this;
    }
}
