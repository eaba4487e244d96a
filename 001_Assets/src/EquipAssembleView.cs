/*
 * Runs the assembly screen. On opening it clears the map guidance that a material cell's click
 * left behind, then redraws. RefreshView reads the current drawing, the equipment it makes and its
 * assemble data, then looks for the required base equipment in the bag and on every role. It feeds
 * each material row to one cell. OnAssemble sends the base equipment, where it was found and the
 * drawing to the equipment manager. EquipAssembleView itself only carries the OpenType enum.
 */
using System.Collections.Generic;
using Assets.Core;
using Assets.GameLogic.Data;
using Assets.GameLogic.GameModules.BuddyModule;
using Assets.GameLogic.GameModules.CharacterModule;
using Assets.GameLogic.GameModules.EquipModule;
using Assets.GameLogic.GameModules.ItemBagModule;
using Assets.GameLogic.GameModules.PackModule;
using Assets.GameLogic.GameModules.Worldmap;
using UnityEngine;

/// <summary>
/// How the assembly screen was opened.
/// </summary>
public class EquipAssembleView
{
    public enum OpenType
    {
        normal,
        bag,
    }
}

/// <summary>
/// The assembly screen: the current drawing, the equipment it takes and makes, and its materials.
/// </summary>
public class EquipAssemble : MonoBehaviour
{
    public static EquipAssemble Instance;

    public bool AutoBattle;

    public UILabel DrawingName;
    public UILabel EquipName;
    public UILabel BaseEquipName;
    public EquipAssembleCell[] Materials;

    private EquipObj _baseEquip;
    private Player _baseOwner;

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

    void OnUIToggle(UIBlock ui)
    {
        if (ui.Opened)
        {
            // Undoes what EquipAssembleCell.OnClick set: the warp handler, map navigation and the
            // world map hint.
            Module<EquipManager>.Instance.UnbindWarpHandler();
            Module<EquipManager>.Instance.NavingToMap = false;
            Module<WorldmapModule>.Instance.Reason = WorldmapModule.HintReason.Null;
            RefreshView();
        }
    }

    public void RefreshView()
    {
        EquipManager equip = Module<EquipManager>.Instance;
        ItemObj drawing = equip.CurrentDrawing;
        PackObject result = drawing != null ? equip.GetAssembleEquipData(drawing, false) : null;
        DrawingName.text = drawing != null ? drawing.Data.name : string.Empty;
        EquipName.text = result != null ? result.Data.name : string.Empty;
        EquipAssembleData data = drawing != null ? equip.GetAssembleData(drawing.Data.ID) : null;
        FindBaseEquip(data != null ? data.preID : 0);
        BaseEquipName.text = _baseEquip != null ? _baseEquip.Data.name : string.Empty;
        // Each row is id, count and map id. Without assemble data all six rows are zero, and an id
        // of 0 hides its cell.
        int[,] materials = data == null ? new int[6, 3] : new int[,] {
            { data.material1ID, data.material1Count, data.material1MapID }, { data.material2ID, data.material2Count, data.material2MapID },
            { data.material3ID, data.material3Count, data.material3MapID }, { data.material4ID, data.material4Count, data.material4MapID },
            { data.material5ID, data.material5Count, data.material5MapID }, { data.material6ID, data.material6Count, data.material6MapID } };
        for (int i = 0; i < Materials.Length; i++)
        {
            Materials[i].Reset(materials[i, 0], materials[i, 1], materials[i, 2]);
        }
    }

    private void FindBaseEquip(int preID)
    {
        _baseEquip = null;
        _baseOwner = null;
        // The search order is the bag (null owner), then the master's worn equipment, then each
        // buddy's. The first equipment whose id equals preID wins, so a copy in the bag is taken
        // before a worn one.
        List<Player> owners = new List<Player>();
        owners.Add(null);
        owners.Add(Module<CharacterManager>.Instance.MasterPlayer());
        owners.AddRange(Module<BuddyManager>.Instance.BuddyTeam.GetBuddys());
        foreach (Player owner in owners)
        {
            PackObjContainer container = owner == null ? Module<ItemBag>.Instance.Container : owner.WearContainer;
            foreach (EquipObj equip in Module<EquipManager>.Instance.GetDrawingEquips(container))
            {
                if (equip.Data.ID == preID)
                {
                    _baseEquip = equip;
                    _baseOwner = owner;
                    return;
                }
            }
        }
    }

    void OnAssemble()
    {
        ItemObj drawing = Module<EquipManager>.Instance.CurrentDrawing;
        // Nothing is sent without a drawing and a found base equipment.
        if (drawing == null || _baseEquip == null)
        {
            return;
        }
        // A base equipment found in the bag is sent with the master's role id and 1; one worn by a
        // role is sent with that role's id and 2.
        Player owner = _baseOwner != null ? _baseOwner : Module<CharacterManager>.Instance.MasterPlayer();
        Module<EquipManager>.Instance.AssembelEquip((uint)_baseEquip.Data.ID, owner.RoleDynamicInfo.m_dwRoleID, (_baseOwner != null) ? (byte)2 : (byte)1,
            _baseEquip.Pos, 0, (uint)drawing.Data.ID, drawing.Pos);
    }

    public void RefeshTeach()
    {
        Assets.GameLogic.GameModules.TeachingModule.TeachingManager.Instance.UpdatePrompt();
    }
}
