using System.Collections.Generic;
using UnityEngine;
using Assets.Core;
using Assets.Core.Helper;
using Assets.GameLogic.GameModules.BuddyModule;
using Assets.GameLogic.GameModules.CharacterModule;

/// <summary>
/// The formation screen: its field, and the copies of the roles' models shown while dragging them.
/// </summary>
public class FormationView : MonoBehaviour
{
    public static FormationView Instance;

    public FormationField formationField;

    private Dictionary<GameObject, GameObject> _madeAppearances = new Dictionary<GameObject, GameObject>();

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

    /// <summary>
    /// While the screen is open, dragging a team member shows its model instead of its icon.
    /// </summary>
    public void OnUIToggle(UIBlock ui)
    {
        if (ui.Opened)
        {
            GetComponent<BuddyTeamView>().DragIcon(false);
        }
    }

    public static bool IsValid()
    {
        return Instance != null;
    }

    /// <summary>
    /// The model of the master or of the team buddy with this role id.
    /// </summary>
    public GameObject GetAppearanceByRoleId(uint roleID)
    {
        Player player = Module<BuddyManager>.Instance.BuddyTeam.GetBuddyByRoleID(roleID);
        if (player == null && CharacterManager.Instance.MasterPlayer().GetRoleID() == roleID)
        {
            player = CharacterManager.Instance.MasterPlayer();
        }
        Transform appearance = player == null ? null : player.transform.Find("Appearance");
        return appearance == null ? null : appearance.gameObject;
    }

    /// <summary>
    /// Shows a copy of a model under parent on the given layer, unlit when asked.
    /// </summary>
    public GameObject MakeAppearance(GameObject appearance, Transform parent, int layer, bool unlit)
    {
        DestroyAppearance(appearance);
        GameObject copy = NGUITools.AddChild(parent.gameObject, appearance);
        copy.SetActive(true);
        DRAVEVANHelper.SetLayer(copy, layer);
        if (unlit)
        {
            DRAVEVANHelper.UnlitMaterial(copy);
        }
        _madeAppearances[appearance] = copy;
        return copy;
    }

    public void DestroyAppearanceByRoleId(uint roleID)
    {
        GameObject appearance = GetAppearanceByRoleId(roleID);
        if (appearance != null)
        {
            DestroyAppearance(appearance);
        }
    }

    private void DestroyAppearance(GameObject appearance)
    {
        GameObject copy;
        if (_madeAppearances.TryGetValue(appearance, out copy))
        {
            _madeAppearances.Remove(appearance);
            Destroy(copy);
        }
    }
}
