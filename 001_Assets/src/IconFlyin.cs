using UnityEngine;

/// <summary>
/// Announces a newly opened function: its icon is added here and flies to the function's button.
/// </summary>
public class IconFlyin : MonoBehaviour
{
    public enum FlyTarget
    {
        Bag,
        Compass,
        forge,
        tactics,
        Team,
        Trainning,
        Tattoo,
        End,
    }

    public static IconFlyin Instance = null;

    void Awake()
    {
        Instance = this;
    }

    void OnDestroy()
    {
        Instance = null;
    }

    public void AddIcon(string iconName, FlyTarget target, bool fly)
    {
        GameObject icon = NGUITools.AddChild(gameObject);
        icon.name = target.ToString();
        icon.AddComponent<UISprite>().spriteName = iconName;
        if (fly)
        {
            TweenPosition.Begin(icon, 0.5f, Vector3.zero);
        }
    }
}
