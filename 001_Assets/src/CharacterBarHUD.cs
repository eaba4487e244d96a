using UnityEngine;

/// <summary>
/// The bar over a character: its name and colour, HP and MP values, and which parts are shown.
/// </summary>
public class CharacterBarHUD : MonoBehaviour
{
    public string Name;
    public Color NameColor = Color.white;
    public int MaxHP;
    public int MaxMP;
    public int CurHP;
    public int CurMP;

    public bool BarShown { get; private set; }
    public bool HPShown { get; private set; }
    public bool MPShown { get; private set; }
    public bool PvpBarShown { get; private set; }

    public void Initalize()
    {
        BarShown = true;
        HPShown = true;
        MPShown = true;
    }

    public void ShowBar(bool show)
    {
        BarShown = show;
    }

    public void ShowHP(bool show)
    {
        HPShown = show;
    }

    public void ShowMP(bool show)
    {
        MPShown = show;
    }

    public void ShowPvpBar(bool show)
    {
        PvpBarShown = show;
    }

    public void ResetCamera()
    {
    }
}
