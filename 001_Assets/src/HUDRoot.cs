using UnityEngine;

/// <summary>
/// The object under which head-up bars are created.
/// </summary>
public class HUDRoot : MonoBehaviour
{
    public static GameObject go;

    private void Awake()
    {
        go = gameObject;
    }
}
