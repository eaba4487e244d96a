using UnityEngine;

/// <summary>
/// The shop screen; while open, bag objects are sold to it. FlashBG lights its background while a
/// bag object is dragged.
/// </summary>
public class ShopView : MonoBehaviour
{
    public static ShopView Instance;

    public UISprite BG;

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

    public void FlashBG(bool flash)
    {
        BG.color = flash ? Color.yellow : Color.white;
    }
}
