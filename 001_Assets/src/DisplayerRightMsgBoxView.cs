using UnityEngine;

/// <summary>
/// The message box on the right of the main city that shows the waiting client messages.
/// </summary>
public class DisplayerRightMsgBoxView : MonoBehaviour
{
    public static DisplayerRightMsgBoxView Instance;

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
}
