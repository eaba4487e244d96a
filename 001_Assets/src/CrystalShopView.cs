using UnityEngine;

/// <summary>
/// The crystal shop screen; while open, bag objects are sold to it.
/// </summary>
public class CrystalShopView : MonoBehaviour
{
    public static CrystalShopView Instance;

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

    public bool Opened()
    {
        UIBlock block = GetComponent<UIBlock>();
        return block != null && block.Opened;
    }
}
