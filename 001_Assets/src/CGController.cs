using UnityEngine;

/// <summary>
/// A playing CG movie; while one exists the cutscene dialogue holds.
/// </summary>
public class CGController : MonoBehaviour
{
    public static CGController Instance = null;

    void Awake()
    {
        Instance = this;
    }

    void OnDestroy()
    {
        Instance = null;
    }
}
