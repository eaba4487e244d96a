using Assets.Core;
using Assets.GameLogic.GameModules.EquipModule;
using Assets.GameLogic.GameModules.PackModule;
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
/// The assembly screen: the current drawing and the equipment it makes.
/// </summary>
public class EquipAssemble : MonoBehaviour
{
    public static EquipAssemble Instance;

    public bool AutoBattle;

    public UILabel DrawingName;
    public UILabel EquipName;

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

    public void RefreshView()
    {
        EquipManager equip = Module<EquipManager>.Instance;
        ItemObj drawing = equip.CurrentDrawing;
        PackObject result = drawing != null ? equip.GetAssembleEquipData(drawing, false) : null;
        DrawingName.text = drawing != null ? drawing.Data.name : string.Empty;
        EquipName.text = result != null ? result.Data.name : string.Empty;
    }

    public void RefeshTeach()
    {
        Assets.GameLogic.GameModules.TeachingModule.TeachingManager.Instance.UpdatePrompt();
    }
}
