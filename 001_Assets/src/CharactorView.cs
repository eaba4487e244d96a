using Assets.GameLogic.GameModules.CharacterModule;
using UnityEngine;

/// <summary>
/// The character screen: the role shown, the master by default; with CharactorViewPanel.cs, its
/// panel of attributes and worn equipment.
/// </summary>
public partial class CharactorView : MonoBehaviour
{
    public static CharactorView Instance;

    public Player currentPlayer;

    public bool IsMasterView
    {
        get { return currentPlayer == CharacterManager.Instance.MasterPlayer(); }
    }

    void Awake()
    {
        Instance = this;
        WirePanel();
    }

    partial void WirePanel();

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

    public Player GetCurrentRole()
    {
        return currentPlayer;
    }
}
