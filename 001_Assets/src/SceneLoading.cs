using UnityEngine;

/// <summary>
/// The loading screen: it is shown while a scene loads, so a scene is loading while it is active.
/// </summary>
public class SceneLoading : MonoBehaviour
{
    public static SceneLoading Instance;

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

    public bool IsLoading()
    {
        return gameObject.activeInHierarchy;
    }
}
