using UnityEngine;
using Assets.GameLogic.Data;
using Assets.GameLogic.GameModules.TattooModule;

/// <summary>
/// Shows the soul summoner now in use.
/// </summary>
public class CatcherView : MonoBehaviour
{
    public UILabel CatcherName;

    public void RefreshView()
    {
        SoulCatcherData data = TattooModule.Instance.GetCatcherData(TattooModule.Instance.CurrentCatcher);
        CatcherName.text = data != null ? data.name : string.Empty;
    }
}
