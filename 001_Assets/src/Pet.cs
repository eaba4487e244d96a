/*
 * Drives one pet character in the scene. Initialize takes the role info, looks up the pet's static
 * data by base ID, builds the model under this transform and sets up the name bar. UpdateBar keeps
 * that bar in step with the cached name, HP and MP. Other methods hide and restore the pet, move
 * it into or out of a scene parent, and keep it trailing a target through a FollowTarget
 * component.
 */
using UnityEngine;
using CProto;
using Assets.Core;
using Assets.Core.Helper;
using Assets.GameLogic.Data;
using Assets.GameLogic.GameModules.MiracleModule;
using Assets.GameLogic.GameModules.CharacterModule;

public class Pet : MonoBehaviour
{
    private string _name;
    private int _HP;
    private int _MaxHP;
    private int _MaxMP;
    private int _MP;

    private PetRoleBase _dynInfo;
    private MiraclePetData _petData;
    private CharacterBarHUD _barControl;
    private string _masterName;
    private Vector3 _lastPos;
    private NavMotionControler _motionControler;
    private SkinnedMeshRenderer _mesh;

    public string BattleAction = "walk";

    #region Member get/set

    public int HP
    {
        get { return _HP; }
        set { _HP = value; }
    }

    public int MaxHP
    {
        get { return _MaxHP; }
        set { _MaxHP = value; }
    }

    public int MaxMP
    {
        get { return _MaxMP; }
        set { _MaxMP = value; }
    }

    public int MP
    {
        get { return _MP; }
        set { _MP = value; }
    }

    public PetRoleBase DynInfo
    {
        get { return _dynInfo; }
        // Setting the info decodes the stored name and refreshes the bar. Before Initialize has
        // fetched the bar component, that refresh does nothing.
        set
        {
            _dynInfo = value;
            _name = DRAVEVANHelper.ConvertToString(_dynInfo.m_szName);
            UpdateBar();
        }
    }

    public short BaseID
    {
        get { return (short)(_dynInfo != null ? _dynInfo.m_dwBaseID : 0); }
    }

    public GameObject Target { get; private set; }

    public bool Following
    {
        // True only when a FollowTarget component exists and is enabled. The setter does nothing
        // if the component is absent, so Follow must have added it first.
        get
        {
            FollowTarget ft = GetComponent<FollowTarget>();
            return ft != null && ft.enabled;
        }

        set
        {
            FollowTarget ft = GetComponent<FollowTarget>();
            if (ft != null)
            {
                ft.enabled = value;
            }
        }
    }

    #endregion Memver get/set


    public void Initialize(PetRoleBase petInfo, GameObject master, bool invisible)
    {
        // DynInfo goes first because BaseID reads it for the data lookup. The bar refresh inside
        // its setter is skipped here because _barControl is still null, which is why UpdateBar
        // runs again below.
        DynInfo = petInfo;
        _motionControler = GetComponent<NavMotionControler>();
        _masterName = master.name;
        _petData = MiracleMgr.Instance.PetMgr.GetMiraclePetData(BaseID);


        // Pet data must exist for this base ID, or reading the prefab name throws.
        string prefabName = _petData.prefabName;
        if (invisible)
        {
            prefabName = "Prefabs/Players/invisible";
        }
        CharacterManager.Instance.GenerateCharacterChildren(transform, prefabName, 0, false);
        _barControl = GetComponent<CharacterBarHUD>();
        _barControl.Initalize();
        _barControl.ShowHP(false);
        _barControl.ShowMP(false);
        _barControl.ShowPvpBar(false);
        _barControl.NameColor = new Color(1.0f, 0.82f, 0.0f);
        UpdateBar();

        if (invisible)
        {
            showAllBar(false);
        }
        
        _mesh = GetComponentInChildren<SkinnedMeshRenderer>();
    }

    public string Name
    {
        get
        {
            // Falls back to the data's name when the decoded name is empty, so the pet data must
            // already be set.
            return string.IsNullOrEmpty(_name) ? _petData.miracleName : _name;
        }
    }


    public MiraclePetData  Data
    {
        get { return _petData; }
        set { _petData = value; }
    }

    public string GetBarName()
    {
        // Formats the localized pattern with the pet name and the master name. With no master
        // name, the bare pet name is returned.
        string name = string.IsNullOrEmpty(_name) ? _petData.miracleName : _name;
        string petName = Localization.GetString("miracle_pet_name");
        string fullName = string.Format(petName, name, _masterName);
        return string.IsNullOrEmpty(_masterName) ? name : fullName;
    }

    public void SetMasterName(string masterName)
    {
        _masterName = masterName;
    }

    #region Control function

    /// <summary>
    /// Pushes the cached fields to the bar. The HP, MP and max setters do not call this, so callers
    /// refresh after changing them.
    /// </summary>
    public void UpdateBar()
    {
        if (_barControl == null)
        {
            return;
        }

        _barControl.MaxHP = _MaxHP;
        _barControl.MaxMP = _MaxMP;
        _barControl.Name = GetBarName();
        _barControl.CurHP = _HP;
        _barControl.CurMP = _MP;
    }

    public void ShowPet(bool show)
    {
        gameObject.SetActive(show);
        _barControl.ShowBar(show);
    }

    public void showValueBar(bool show)
    {
        _barControl.ShowHP(show);
        _barControl.ShowMP(show);
    }

    public void showAllBar(bool show)
    {
        _barControl.ShowHP(show);
        _barControl.ShowMP(show);
        _barControl.ShowBar(show);
    }

    /// <summary>
    /// Hiding saves the position, stops movement, moves the pet far off along (1,1,1) and hides its
    /// mesh. Showing reverses this, so a show should follow an earlier hide; otherwise the saved
    /// position is still the zero vector.
    /// </summary>
    public void SendAwayPet(bool visiable)
    {
        if (visiable)
        {
            gameObject.transform.position = _lastPos;
            _motionControler.EnableMove(true);
            if (_mesh) _mesh.enabled = true;
        }
        else
        {
            _lastPos = gameObject.transform.position;
            _motionControler.EnableMove(false);
            gameObject.transform.position = Vector3.one * 100000000;
            if (_mesh) _mesh.enabled = false;
        }
    }

    public void MoveBackToScene(Transform parent, Vector3 pos)
    {
        // Reparents and reactivates the pet, then resets its local transform so it sits at pos
        // relative to the new parent. The layer is copied only when a parent is given.
        transform.parent = parent;
        gameObject.SetActiveRecursively(true);
        transform.localPosition = pos;
        transform.localRotation = Quaternion.identity;
        transform.localScale = Vector3.one;

        if (parent != null)
        {
            DRAVEVANHelper.SetLayer(gameObject, parent.gameObject.layer);
        }

        // The bar comes back with HP and MP hidden, and its camera is reset.
        _barControl.ShowBar(true);
        showValueBar(false);
        _barControl.ResetCamera();
    }

    public void RemoveFromScene()
    {
        // Stops following and navigation, and lets any component react to OnRemoveFromScene
        // without requiring a receiver. It then hands the object to the scene manager and hides
        // the bars.
        Following = false;
        NavMotionControler mc = gameObject.GetComponent<NavMotionControler>();
        if (mc)
        {
            mc.Stop();
        }

        gameObject.SendMessage("OnRemoveFromScene", SendMessageOptions.DontRequireReceiver);
        SceneManager.Instance.AddInterchangeObject(gameObject);
        showAllBar(false);
    }

    public void Follow(GameObject target, float distance = 2f, float baseOffset = 0.6f)
    {
        // Places the pet distance units behind the target, raised by baseOffset and facing the
        // same way. With the defaults, a target at the origin facing +z puts the pet at (0, 0.6,
        // -2).
        Target = target;

        Transform thisTransform = transform;
        Transform targetTransform = target.transform;
        thisTransform.forward = targetTransform.forward;
        Vector3 pos = targetTransform.position + targetTransform.forward * -distance;
        pos.y += baseOffset;
        thisTransform.position = pos;

        // The same distance and offset configure the FollowTarget component, which is added if
        // missing.
        FollowTarget ft = GetComponent<FollowTarget>();
        if (ft == null)
        {
            ft = gameObject.AddComponent<FollowTarget>();
        }

        ft.enabled = true;
        ft.Target = target.transform;
        ft.Distance = distance;
        ft.BaseOffset = baseOffset;
    }

    public void DoBattleAction()
    {
        // Plays BattleAction on the Animation of the child named Appearance. Does nothing when
        // that child or its animation is missing.
        Transform appearance = transform.Find("Appearance");
        if (appearance != null && appearance.animation != null)
        {
            DRAVEVANHelper.DoAction(appearance.animation, BattleAction, true, true);
        }
    }

    #endregion
}
