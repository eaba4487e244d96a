/*
 * Makes the update cell a drop target that accepts only bag or worn tattoo cells, shows the
 * response sprite while one hovers, and passes the dropped cell to the TattooUpdateCell on the
 * same GameObject.
 */
using UnityEngine;
using Assets.GameLogic.GameModules.GameOnlineModule;
using Assets.GameLogic.GameModules.CharacterModule;
using Assets.GameLogic.GameModules.PackModule;
using CProto;
using Assets.GameLogic.GameModules.DungeonModule;
using Assets.GameLogic.GameModules.BarrackCampModule;
using Assets.GameLogic.GameModules.TattooModule;

/// <summary>
/// 纹身更新格子的拖放控件
/// </summary>
public class TattooUpdateDropSlot : IconDropSlot
{
    public UISprite response;
    private TattooUpdateCell _cell;

    void Start()
    {
        response.enabled = false;
        // A TattooUpdateCell must sit on this same GameObject; otherwise OnDropedIn has no cell to
        // reset.
        _cell = GetComponent<TattooUpdateCell>();
    }

    protected override void ShowDropedIn(bool show)
    {
        response.enabled = show;
    }

    protected override bool CanDropIn(IconCell cell)
    {
        return cell != null && (cell is TattooBagCell || cell is WearTattooCell);
    }

    protected override void OnDropedIn(IconCell cell)
    {
        _cell.Reset(cell);
    }
}
