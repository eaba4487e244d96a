using UnityEngine;

/// <summary>
/// The main screen's daily goals button; its highlight draws the eye while a goal award waits.
/// </summary>
public class DailyGoalBtn : MonoBehaviour
{
    public static DailyGoalBtn Instance;

    public GameObject HighLightSprite;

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

    public void HighLight(bool show)
    {
        HighLightSprite.SetActive(show);
    }
}
