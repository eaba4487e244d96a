using UnityEngine;

/// <summary>
/// The tutorial's overlay object.
/// </summary>
public class Teaching : MonoBehaviour
{
    public static Teaching Instance;
    public GameObject _uiObject;

    private void Awake()
    {
        Instance = this;
    }
}
