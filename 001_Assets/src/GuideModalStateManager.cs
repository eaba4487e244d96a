using UnityEngine;

/// <summary>
/// The tutorial's modal state: while its mask is shown, the rest of the screen takes no input.
/// </summary>
public class GuideModalStateManager : MonoBehaviour
{
    public static GuideModalStateManager Instance;

    public GameObject Mask;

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
