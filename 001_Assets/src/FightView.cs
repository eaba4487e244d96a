using UnityEngine;

/// <summary>
/// The fight screen; RefreshBattleInfo redraws the master's state on it.
/// </summary>
public class FightView : MonoBehaviour
{
    public static FightView Instance;

    public UILabel HPLabel;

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

    public void RefreshBattleInfo()
    {
        Assets.GameLogic.GameModules.CharacterModule.Player master = Assets.GameLogic.GameModules.CharacterModule.CharacterManager.Instance.MasterPlayer();
        HPLabel.text = master.HP() + "/" + master.MaxHP();
    }
}
