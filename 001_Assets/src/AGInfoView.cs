using UnityEngine;

/// <summary>
/// The guild emblem being edited: its icon sprites and the colour picked for it.
/// </summary>
public class AGInfoView : MonoBehaviour
{
    public static AGInfoView Instance;

    public Color color = Color.white;
    public int ColorIndex;
    public string IconName;
    public string BgIconName;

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
