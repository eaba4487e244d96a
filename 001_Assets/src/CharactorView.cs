using UnityEngine;

/// <summary>
/// The character screen.
/// </summary>
public class CharactorView : MonoBehaviour
{
    public static CharactorView Instance;

    void Awake()
    {
        Instance = this;
    }

    public bool Opened()
    {
        UIBlock block = GetComponent<UIBlock>();
        return block != null && block.Opened;
    }
}
