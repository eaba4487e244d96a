/*
 * One tower cell in a floor panel. BabelFloorPanel sets TowerIndex, IsPass, IsReward and IsCurrent
 * and then calls ResetCell. ResetCell shows the player marker on the current cell, registers that
 * cell as the list's CurrentCell and picks an icon sprite. Clicking a passed cell whose reward
 * flag is set asks BabelManager for that tower's reward info.
 */
using UnityEngine;
using Assets.GameLogic.GameModules.BabelModule;
using Assets.GameLogic.GameModules.CharacterModule;

public class BabelFloorCell : MonoBehaviour
{
    bool _isReward = false;
    bool _isPass = false;
    public UISprite Icon;
    public GameObject RoleCheck;
    public UISprite RoleIcon;
    public UILabel Name;
    public int TowerIndex = 0;
    /// <summary>
    /// Write-only; SetIcon and OnClick read the backing field, so it must be set before ResetCell
    /// runs.
    /// </summary>
    public bool IsReward
    {
        set { _isReward = value; }
    }

    public bool IsPass
    {
        set { _isPass = value; }
    }

    public bool IsCurrent = false;

    BabelInfo _info;

    public void ResetCell(BabelInfo info)
    {
        _info = info;
        RoleCheck.SetActiveRecursively(IsCurrent);
        if (BabelUIView.Instance && IsCurrent)
        {
            BabelUIView.Instance.FloorList.CurrentCell = this;
        }
        SetIcon();
        Name.text = string.Format(Localization.GetString("babel_tower"), TowerIndex);
    }

    void SetIcon()
    {
        Player player = Assets.Core.Module<CharacterManager>.Instance.MasterPlayer();
        RoleIcon.spriteName = CharacterManager.GetCharacterIcon(player.RoleBaseInfo.iconID);
        if (!_isPass)
        {
            // BestRecord / 5 uses integer division; for example, BestRecord 23 gives 4, so
            // unpassed cells with TowerIndex 1 to 4 show "babel_current" even when they are not
            // current.
            int validIndex = _info.BestRecord / 5;
            if (validIndex >= TowerIndex)
            {
                Icon.spriteName = "babel_current";
            }
            else
            {
                if (IsCurrent)
                {
                    Icon.spriteName = "babel_current";
                }
                else
                {
                    Icon.spriteName = "babel_lock";
                }

            }
        }
        else
        {
            // A passed cell shows "babel_have" when its reward bit is set and "babel_get"
            // otherwise.
            if (_isReward)
            {
                Icon.spriteName = "babel_have";
            }
            else
            {
                Icon.spriteName = "babel_get";
            }
        }
        Icon.transform.localScale = new Vector3(85, 85, 1);
    }

    void OnClick()
    {
        if (_isPass && _isReward)
        {
            Assets.Core.Module<Assets.GameLogic.GameModules.BabelModule.BabelManager>.
                Instance.BabelState = 2;
            Assets.Core.Module<Assets.GameLogic.GameModules.BabelModule.BabelManager>.
                Instance.RequestRewardInfo(0, TowerIndex);
        }
    }
}
