using UnityEngine;

/// <summary>
/// The master player's info panel. Adding strength asks first; the answer comes back to this
/// view's OnMsgBoxResult.
/// </summary>
public class MasterInfoView : MonoBehaviour
{
    public static MasterInfoView Instance;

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

    public void AddSP()
    {
        UIMsgCenter.MsgBox(Localization.GetString("masterinfo_buy_sp"), UIMsgBox.ButtonType.YESNO, gameObject);
    }
}
