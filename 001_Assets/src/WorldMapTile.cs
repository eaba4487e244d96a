/*
 * Drives one clickable tile of a world map: it greys out locked tiles, highlights a selected one,
 * flies the shared airship model to a transmit point, zooms the map camera and warps the player to
 * the chosen map. A click sends SelectMapTile through SendMessage, WaitVerify raises and turns the
 * airship, and OnEnter leads to ConfirmTransmit, Judge and EnterLinkmap, which picks the target
 * and starts the move tween. EndAnimation starts the warp and subscribes FinishLoadScene, and
 * Update resets the tile once both the load flag and the zoom flag are set. PVP and Imperial modes
 * reuse the tile with lock states and HUD bars that follow it.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Threading;
using Assets.GameLogic.GameModules.ArmyGroupModule;
using Assets.GameLogic.GameModules.Worldmap;
using Assets.Core.Module;
using Assets.Core;
using Assets.Core.Helper;
using Assets.GameLogic.GameModules.CharacterModule;
using CProto;
using Assets.GameLogic.GameModules.ActivityModule;
using Assets.GameLogic.Data;
using Assets.Core.DataManager;
[AddComponentMenu("DRAVEVAN/WorldMapTool/Map Tile")]
public class WorldMapTile : MonoBehaviour
{
    /// <summary>
    /// Set in the Inspector. Awake and Judge copy it into ID, the value used for warps, selection
    /// and data lookups. Zero marks the tile that Judge routes to the main city, and SelectedTile
    /// never highlights it.
    /// </summary>
    public int mapID;
    /// <summary>
    /// DisplayLock draws locked tiles grey unless isPlayer is set, and OnClick skips every branch
    /// for them. Judge and the PVP reset methods rewrite it.
    /// </summary>
    public bool isLock = true;
    /// <summary>
    /// Has the same signature as StartLoadScene, so AsyncLoading can run that method through
    /// BeginInvoke.
    /// </summary>
    private delegate void MapSceneLoadingHandler(uint para, SceneManager.SceneLoadedEventHandler eventHandler);
    public enum Direct
    {
        LeftUp,
        LeftDown,
        RightUp,
        RightDown,
    }
    private enum TargetType
    {
        ClickMap,
        NearMap,
        MainCity,
    }
    private string _preMapTile = "MapTile";
    /// <summary>
    /// Prefix for the scene object names that FindTransmitPoint looks up. With id 5 it searches for
    /// "Point5".
    /// </summary>
    private string _prePoint = "Point";
    private string msgBtnCloseName = "WMCancle";
    private string _playerName = "AirShipMap";
    private int _mapTileCount = 43;
    /// <summary>
    /// Unsigned copy of mapID. It is written to WorldMapView.mapID and passed to GetSceneMap.
    /// </summary>
    private uint ID;
    private uint _mainCityID;
    private uint _currentTaskID;
    /// <summary>
    /// Map to warp to. TransmitTarget chooses it, and EndAnimation reads it later when the zoom
    /// ends.
    /// </summary>
    private uint _targetID;

    private List<MeshCollider> _meshGroup;
    /// <summary>
    /// Bounds that keep the map camera's x within [-12, 12] and y within [-11, 11] when
    /// MoveCenterFast or CalculateCenter recentre it.
    /// </summary>
    private float _minX = -12f;
    private float _maxX = 12f;
    private float _minY = -11f;
    private float _maxY = 11f;

    /// <summary>
    /// isPlayer marks the tile the airship currently sits on, and isFly marks a tile that may be
    /// flown to directly. Judge reads both to choose between a direct, a nearest-neighbour and a
    /// main-city transfer.
    /// </summary>
    public bool isPlayer;
    public bool isTask;
    public bool isFly;
    /// <summary>
    /// Set by WaitVerify and cleared by CancelWait and ResetMethod. OnEnter does nothing unless it
    /// is set.
    /// </summary>
    private bool _isSelect = false;
    /// <summary>
    /// Raised by InitialMeshColliderMethod. ResetMethod turns colliders back on only once it is
    /// true.
    /// </summary>
    private bool _isInitial = false;
    /// <summary>
    /// Set by EnterLinkmap. EndAnimation starts the load only while it is set, so a zoom that ends
    /// without a confirmed transfer does nothing.
    /// </summary>
    private bool _isConfirm = false;

    private GameObject _lock;
    private GameObject _player;
    private Transform _playerTransform;
    private GameObject _thisObject;
    /// <summary>
    /// Scene map record for this tile, fetched for the nearest-neighbour transfer so its adjoining
    /// map ids can be read.
    /// </summary>
    private SceneMap _currentTile;

    /// <summary>
    /// Clip names that DoAction plays on the airship while it moves and while it rests.
    /// </summary>
    private string moveAnimation = "enable";
    private string idleAnimation = "normal";

    /// <summary>
    /// Airship scale at rest and while raised by WaitVerify. ZoomIn tweens it from raised back to
    /// rest, and ResetMethod snaps it to rest.
    /// </summary>
    private Vector3 _playerOrigineScale = new Vector3(0.1f,0.1f,0.1f);
    private Vector3 _playerRiseScale = new Vector3(0.2f, 0.2f, 0.2f);
    public GameObject locationPoint;

    private string _scenenName;
    private string _cameraName = "CameraMap";

    /// <summary>
    /// Map camera positions. ResetMethod snaps the camera to _cmOrigineZ, and ZoomIn keeps the
    /// current x and y while it tweens z from -26 to -12.
    /// </summary>
    private Vector3 _cmOrigineZ = new Vector3(0f,-1f,-26f);
    private Vector3 _cmZoomZ = new Vector3(0f, -1f, -12f);
    /// <summary>
    /// Written by the SceneLoadedEvent handler and by resets, always under lock(this). Update reads
    /// it together with _zoomEnd to finish the transfer.
    /// </summary>
    private bool _isLoaded = false;

    private GameObject msg;
    private GameObject msgLabel;
    public BoxCollider btnCloseBox;

    public GameObject question;
    private Animation _questionAnimation;
    /// <summary>
    /// Set by EndAnimation when a confirmed zoom finishes. Update waits for it as well as for
    /// _isLoaded.
    /// </summary>
    private bool _zoomEnd = false;
    private Animation _actionAnimation;

    private GameObject _target;
    private TweenPosition _twPosition;
    private TweenScale _twScale;
    private Camera _cameraMap;
    private TweenPosition _cmTWP;

    /// <summary>
    /// Receiver of the SendMessage calls made by Send. When it is unassigned, Send falls back to
    /// this tile's own GameObject.
    /// </summary>
    public GameObject managerTarget;
    private Material _material;
    private ParticleSystem _airshipPS;
    /// <summary>
    /// Imperial map table handed in by getPVPImperialMapInfo. OnClick cancels an Imperial click
    /// while it is null.
    /// </summary>
    private DataManager<PVPImperialMapInfoData> _pvpImperialData;
    /// <summary>
    /// Real map id for the Imperial warp. OnClick takes it from the table row and OnEnter uses it.
    /// </summary>
    private uint _pvpCurrentImperialMapID;
    public string HUDIcon;
    /// <summary>
    /// Caches the shared view objects (close button, airship, map camera and camera tween) only
    /// when a WorldMapView instance exists. The tile's own material is cached in every case,
    /// because DisplayLock tints it.
    /// </summary>
    void Awake()
    {
        ID = (uint)mapID;
        if (WorldMapView.Instance != null)
        {
            WorldMapView worldMapView = WorldMapView.Instance;
            btnCloseBox = worldMapView.MsgBtnClose;
            IntialAirShip();

            _cameraMap = worldMapView.CameraMap;
            _cmTWP = worldMapView.CameraTW;
        }

        _thisObject = gameObject;
        _material = _thisObject.renderer.material;
        InitialMeshColliderMethod();
    }

    /// <summary>
    /// Looks up the shared airship together with its position tween, scale tween and Animation. It
    /// runs again before each selection and each transfer, so these references are re-read from the
    /// view every time.
    /// </summary>
    public void IntialAirShip()
    {
        WorldMapView worldMapView = WorldMapView.Instance;
        _player = worldMapView.AirShipMap;
        _playerTransform = _player.transform;
        _twPosition = _playerTransform.GetComponent<TweenPosition>();
        _twScale = _playerTransform.GetComponent<TweenScale>();
        _actionAnimation = _playerTransform.GetComponent<Animation>();
    }


    /// <summary>
    /// Chooses the kind of transfer. The tile holding the airship is forced to fly and unlocked,
    /// reset, and the WorldMap UI is hidden; no transfer follows, because every transfer branch
    /// requires !isPlayer. An unlocked fly tile goes straight to its own map, or to the main city
    /// when ID is 0. An unlocked tile without isFly goes to the lowest-numbered adjoining map. A
    /// locked tile without isFly only loses its colliders and highlight.
    /// </summary>
    public void Judge()
    {
        Debug.Log("Judge state!");
        ID = (uint)this.mapID;

        // Colliders stay off for the whole transfer. ResetMethod turns them back on.
        ColliderEnable(false);
        SelectedTile(_thisObject, false);
        if (isPlayer)
        {
            isFly = true;
            isLock = false;
            ResetMethod();
            MainUI.Instance.ShowUIBlock("WorldMap", false);
        }
        else if (isFly)
        {
            isLock = false;
        }
        if (!isLock)
        {
            if (isFly)
            {
                if (!isPlayer)
                {
                    if (ID == 0)
                    {
                        EnterLinkmap(TargetType.MainCity);
                    }
                    else
                    {
                        EnterLinkmap(TargetType.ClickMap);
                    }
                }
            }
            else
            {                
                EnterLinkmap(TargetType.NearMap);
            }
        }
    }

    /// <summary>
    /// Only raises _isInitial. ColliderEnable and WaitVerify call it lazily when the flag is still
    /// false.
    /// </summary>
    private void InitialMeshColliderMethod()
    {        
        _isInitial = true;
    }

    /// <summary>
    /// The tile holding the airship stays white even when isLock is set.
    /// </summary>
    public void DisplayLock()
    {
        if (isLock && !isPlayer)
        {
            _material.color = Color.gray;
        }
        else
        {
            _material.color = Color.white;
        }
    }

    /// <summary>
    /// Runs only for an unlocked player tile. It snaps the airship onto this tile's locationPoint
    /// with the move tween disabled, then loops the idle clip.
    /// </summary>
    public void DisplayPlayer()
    {
        Debug.Log("Player state");
        Debug.Log(ID);
        if (isPlayer && !isLock)
        {
            if (_player)
            {
                Vector3 temp = locationPoint.transform.localPosition;
                _twPosition.enabled = false;
                _playerTransform.localPosition = temp;
                DoAction(idleAnimation);
            }
            else
            {
                Debug.Log("prefab is NULL!");
            }

        }
    }

    /// <summary>
    /// Returns the negated x and z of the given transform, offset by the camera's current x and y
    /// and clamped to the camera bounds. For a point at x 20 with the camera at x 0, the raw -20
    /// becomes -12.
    /// </summary>
    private Vector3 CalculateCenter(Transform para)
    {
        float tempX = -para.localPosition.x - _cameraMap.transform.localPosition.x;
        float tempY = -para.localPosition.z - _cameraMap.transform.localPosition.y;

        Vector3 center = new Vector3(tempX, tempY, 0);
        center.x = Mathf.Max(_minX, center.x);
        center.x = Mathf.Min(_maxX, center.x);

        center.y = Mathf.Max(_minY, center.y);
        center.y = Mathf.Min(_maxY, center.y);

        return center;
    }

    private void MoveCenterFast(Transform para)
    {
        Debug.Log(para.localPosition);
        // Map points lie on the x–z plane while the camera moves in x–y, so the point's z becomes
        // the camera's y, negated like x. For example, a point at (5, 0, 15) gives (-5, -15),
        // which is clamped to (-5, -11), and the camera is placed at (-5, -12, -26).
        Vector3 center = new Vector3(-para.localPosition.x, -para.localPosition.z, 0);
        Debug.Log(center);
        center.x = Mathf.Max(_minX, center.x);
        center.x = Mathf.Min(_maxX, center.x);

        center.y = Mathf.Max(_minY, center.y);
        center.y = Mathf.Min(_maxY, center.y);
        // The -1 on y and the -26 on z match _cmOrigineZ, so the jump lands at the un-zoomed
        // height that ZoomIn starts from.
        _cameraMap.transform.localPosition = new Vector3(center.x, center.y-1, -26);
    }
    

    private void DisplayColor()
    {
    }

    /// <summary>
    /// Stores the given marker as this tile's question object. When shown, it is placed at
    /// locationPoint offset by -1 in x and +1 in z and its animation loops. Otherwise it is
    /// deactivated together with its children.
    /// </summary>
    public void DisplayQuestion(bool para,GameObject questionShow)
    {
        Debug.Log("声明显示");
        question = questionShow;
        Debug.Log(question);
        _questionAnimation = question.GetComponent<Animation>();
        if (para)
        {
            question.transform.localPosition = new Vector3(locationPoint.transform.localPosition.x - 1f, locationPoint.transform.localPosition.y, locationPoint.transform.localPosition.z + 1f);
            _questionAnimation.Play();
            _questionAnimation.wrapMode = WrapMode.Loop;
        }
        else
        {
            question.SetActiveRecursively(false);
        }

    }
    /// <summary>
    /// Jumps the camera to the target point, then tweens the airship from its current position to
    /// the _target field and plays the move clip. EnterLinkmap must have set _target before this
    /// call.
    /// </summary>
    void TransitionMethod(GameObject para)
    {
        MoveCenterFast(para.transform);
        MoveTween(_twPosition, _playerTransform.localPosition, _target.transform.localPosition);
        DoAction(moveAnimation);
    }


    /// <summary>
    /// Enables and rewinds the tween before assigning its endpoints, then plays it forward. A tween
    /// that ResetTween disabled, or that has already finished, therefore starts over.
    /// </summary>
    private void MoveTween(TweenPosition tween, Vector3 from, Vector3 to)
    {
        tween.enabled = true;
        tween.Reset();
        tween.from = from;
        tween.to = to;
        tween.Play(true);
    }

    /// <summary>
    /// Follows the same sequence as MoveTween, for a scale tween.
    /// </summary>
    private void ScaleTween(TweenScale tween, Vector3 from, Vector3 to)
    {
        tween.enabled = true;
        tween.Reset();
        tween.from = from;
        tween.to = to;
        tween.Play(true);
    }

    /// <summary>
    /// Shrinks the airship from raised to resting scale and tweens the camera z from -26 to -12,
    /// keeping its current x and y.
    /// </summary>
    public void ZoomIn()
    {
        Vector3 temp = _cameraMap.transform.localPosition;
        Vector3 from = new Vector3(temp.x, temp.y, _cmOrigineZ.z);
        Vector3 to = new Vector3(temp.x, temp.y, _cmZoomZ.z);


        ScaleTween(_twScale, _playerRiseScale, _playerOrigineScale);
        MoveTween(_cmTWP, from, to);
    }

    /// <summary>
    /// Starts the warp only for a confirmed transfer. It sets _zoomEnd first, so Update can finish
    /// the transfer once the load handler has also fired.
    /// </summary>
    public void EndAnimation()
    {
        Debug.Log("动画结束");
        if (_isConfirm)
        {
            _zoomEnd = true;
            Debug.Log(_targetID);
            StartLoadScene(_targetID, FinishLoadScene);
        }
    }


    /// <summary>
    /// Returns the tile, the shared airship and the camera to rest. The camera goes back to its
    /// un-zoomed position, the airship to resting scale, colliders come back on if initialised, and
    /// the highlight, transfer flags and all three tweens are switched off. Update calls it after a
    /// completed load, and EnterLinkmap calls it when no target is found.
    /// </summary>
    public void ResetMethod()
    {
        _cameraMap.transform.localPosition = _cmOrigineZ;
        _playerTransform.localScale = _playerOrigineScale;
        if (_isInitial)
        {
            ColliderEnable(true);
        }
        
        SelectedTile(_thisObject,false);
        _isSelect = false;
        // FinishLoadScene also writes _isLoaded, so it is changed under the same lock.
        lock (this)
        {
            _isLoaded = false;
        }
        _zoomEnd = false;
        _isConfirm = false;
        ResetTween(false);
    }

    private void ResetTween(bool para)
    {
        _twPosition.enabled = para;
        _cmTWP.enabled = para;
        _twScale.enabled = para;
    }

    /// <summary>
    /// Collider switching is handed to WorldMapView. Without a view instance, only the initialised
    /// flag changes.
    /// </summary>
    public void ColliderEnable(bool para)
    {
        if (!_isInitial)
        {
            InitialMeshColliderMethod();
        }

        if (WorldMapView.Instance != null)
        {
            WorldMapView.Instance.ColliderEnable(para);
        }
    }

    /// <summary>
    /// Turns the airship about y so it faces from start toward target on the x–z plane. The angle
    /// is the atan2 of the absolute z and x gaps, and a quadrant then places it. For a target 3
    /// further in both x and z than start, the angle is 45 and the heading is 90 - 45 = 45.
    /// </summary>
    private void RotateAnimate(GameObject target, GameObject start)
    {
        start.transform.localEulerAngles = new Vector3(0f, 0f, 0f);
        float disX = Mathf.Abs(start.transform.localPosition.x - target.transform.localPosition.x);
        float disY = Mathf.Abs(start.transform.localPosition.z - target.transform.localPosition.z);
        // 57.29578 is the number of degrees in one radian.
        float angle = Mathf.Atan2(disY, disX) * 57.29578f;
        if (start.transform.localPosition.x > target.transform.localPosition.x)
        {
            if (start.transform.localPosition.z > target.transform.localPosition.z)
            {
                _playerTransform.localEulerAngles = new Vector3(0f, 270f - angle, 0f);
                Debug.Log("rightup");
            }
            else
            {
                _playerTransform.localEulerAngles = new Vector3(0f, 270f + angle, 0f);
                Debug.Log("rightdown");
            }
        }
        else
        {
            if (start.transform.localPosition.z > target.transform.localPosition.z)
            {
                _playerTransform.localEulerAngles = new Vector3(0f, angle + 90f, 0f);
                Debug.Log("leftup");
            }
            else
            {
                _playerTransform.localEulerAngles = new Vector3(0f,90f - angle, 0f);
                Debug.Log("leftdown");
            }
        }
    }

    

    /// <summary>
    /// Re-reads the airship references, clears the completion flags and marks the transfer
    /// confirmed before choosing the target, so that a later EndAnimation will load the map.
    /// </summary>
    private void EnterLinkmap(TargetType para)
    {
        Debug.Log("开始传送");
        Debug.Log(ID);
        IntialAirShip();

        _zoomEnd = false;
        _isLoaded = false;
        _isConfirm = true;
        // _target is null when no matching point object exists or when the tile has no
        // adjoining maps; the transfer is then called off and the tile reset.
        _target = TransmitTarget(para);
        if (_target == null)
        {
            ResetMethod();
            return;
        }
        TransitionMethod(_target);

        if (WorldMapView.Instance != null)
        {            
            WorldMapView.Instance.SetBlackholeEffShow(false);
        }
    }
    
    /// <summary>
    /// Sets _scenenName and _targetID for the chosen kind and returns the point to fly to. ClickMap
    /// uses this tile's own locationPoint and id. MainCity uses the module's main-city id but flies
    /// to the object named with id 0. NearMap sorts the adjoining list and takes the smallest id,
    /// so adjoining maps [7, 3, 9] target map 3 and the object "Point3".
    /// </summary>
    private GameObject TransmitTarget(TargetType para)
    {
        GameObject temp = null;
        switch (para)
        {
            case TargetType.ClickMap:
                _scenenName = "LinkMap";
                _targetID = ID;
                temp = FindTransmitPoint(_scenenName,0);
                break;
            case TargetType.NearMap:
                _scenenName = "NearMap";
                _currentTile = Assets.Core.Module<WorldmapModule>.Instance.GetSceneMap(ID);
                if (_currentTile.AdjoinMaps.Count > 0)
                {
                    _currentTile.AdjoinMaps.Sort();
                    _targetID = _currentTile.AdjoinMaps[0];
                    temp = FindTransmitPoint(_scenenName, _targetID);
                }
                break;
            case TargetType.MainCity:
                _scenenName = "MainCityMap";
                _targetID = WorldmapModule.Instance.MainCity.Id;
                temp = FindTransmitPoint(_scenenName, 0);
                break;
        }
        // Unity's overloaded bool test also treats a destroyed object as missing.
        if (temp)
        {
            return temp;
        }
        return null;
        
    }
    
    /// <summary>
    /// LinkMap returns locationPoint without a search. The other two names search the scene for an
    /// active object named _prePoint plus the id. An unknown name or a failed search returns null.
    /// </summary>
    private GameObject FindTransmitPoint(string sceneName,uint id)
    {
        GameObject target = null;
        switch (sceneName)
        {
            case "LinkMap":
                target = locationPoint;
                break;
            case "NearMap":
                string temp = _prePoint + id;
                target = GameObject.Find(temp);
                break;
            case "MainCityMap":
                string tempMainCity = _prePoint + id;
                target = GameObject.Find(tempMainCity);
                break;
        }

        if (target)
        {
            return target;
        }
        else
        {
            return null;
        }

    }


    /// <summary>
    /// SceneLoadedEvent handler subscribed by StartLoadScene. It only raises _isLoaded, under the
    /// lock that ResetMethod also takes, and leaves the unsubscribe and the reset to Update.
    /// </summary>
    private void FinishLoadScene(string para)
    {
        lock (this)
        {
            _isLoaded = true;
        }
        
    }

    /// <summary>
    /// Polls each frame until both the load and the zoom have finished, then unsubscribes the load
    /// handler, hides the WorldMap UI and resets. ResetMethod clears both flags, so this runs once
    /// per transfer.
    /// </summary>
    void Update()
    {
        if (_isLoaded&&_zoomEnd)
        {                        
            Debug.Log("close UI");
            SceneManager.Instance.SceneLoadedEvent -= FinishLoadScene;
            MainUI.Instance.ShowUIBlock("WorldMap", false);
            ResetMethod();
        }
    }

    /// <summary>
    /// Loops the named clip on the airship. It does nothing when no Animation component was found.
    /// </summary>
    private void DoAction(string name)
    {
        if (_actionAnimation != null)
        {
            _actionAnimation.Play(name);
            _actionAnimation.wrapMode = WrapMode.Loop;
        }
    }

    /// <summary>
    /// Switches this tile between a highlight shader and a plain texture shader and plays the
    /// matching clip when an Animation exists. Tile 0 is never highlighted, even when change is
    /// true.
    /// </summary>
    private void SelectedTile(GameObject para, bool change)
    {
        if (change && mapID != 0)
        {
            DRAVEVANHelper.SetMaterialShader(para, "DRAVEVAN/HighLight With Alpha Ref", 4000);
            if (para.animation != null)
            {
                para.animation.Play("HLAnimation");
            }
        }
        else
        {
            DRAVEVANHelper.SetMaterialShader(para, "DRAVEVAN/Pure Texture", 4000);
            if (para.animation != null)
            {
                para.animation.Play("Normal");
            }
        }
    }

    private void AirShipRise()
    {
        _playerTransform.localScale = _playerRiseScale;
    }

    /// <summary>
    /// Every click records this tile in WorldMapView.mapID, locked or not. For a locked tile
    /// nothing else happens.
    /// </summary>
    public void OnClick()
    {
        WorldMapView.Instance.mapID = ID;
        Debug.Log("click respond");
        Debug.Log(ID);
        // Every unlocked tile outside Imperial mode sends SelectMapTile here. The Imperial branch
        // below sends it after its checks.
        if (!isLock && !WorldMapView.Instance.IsPVPImperial)
        {
            Send("SelectMapTile");
        }

        // Needs the player's army-group role, the master army-group info and the Imperial table.
        // If any of them is missing, a notice cancels the click before any table row is read.
        if (WorldMapView.Instance.IsPVPImperial && !isLock)
        {
            //帝国

            Player theMasetPlayer = CharacterManager.Instance.MasterPlayer();
            GangRole roleData = ArmyGroupManager.Instance.GetAGRoleData((int)theMasetPlayer.GetRoleDBID());
            ArmyGroupInfo agInfo = ArmyGroupManager.Instance.GetMasterAGInfo();
            if (roleData == null || agInfo == null || _pvpImperialData == null)
            {
                UIMsgCenter.Notify(Localization.GetString("armygroup_transfer_cancel"));
                return;
            }
            // The row is keyed by the tile id cast to short. Its realMapID becomes the warp target
            // that OnEnter uses later, and its name and output fill the view's tip texts.
            PVPImperialMapInfoData tempData = _pvpImperialData.GetData((short)ID) as PVPImperialMapInfoData;
            _pvpCurrentImperialMapID = (uint)tempData.realMapID;
            WorldMapView.ImperialTip1 = tempData.name;
            WorldMapView.ImperialTip2 = tempData.output;
            PVPImperialAGBattleUIView.PVPImperial_MapName = tempData.name;

            //检查开启
            int actPvpid = 101;
            STActivityInfo actInfo = ActivityManager.Instance.LookupActInfo(actPvpid);
            // A closed activity only shows a notice. SelectMapTile is still sent below.
            if (!actInfo.bOpen)
            {
                UIMsgCenter.Notify(Localization.GetString("activity_warning_close"));
            }
            
            if (!isLock)
            {
                Send("SelectMapTile");
            }
            
        }
        else if (WorldMapView.Instance.IsPVP && !isLock)
        {
            Player theMasetPlayer = CharacterManager.Instance.MasterPlayer();
            GangRole roleData = ArmyGroupManager.Instance.GetAGRoleData((int)theMasetPlayer.GetRoleDBID());
            ArmyGroupInfo agInfo = ArmyGroupManager.Instance.GetMasterAGInfo();
            if (roleData == null || agInfo == null)
            {
                UIMsgCenter.Notify(Localization.GetString("armygroup_transfer_cancel"));
                return;
            }
            DoPVPTips(roleData, agInfo);
        }
    }



    /// <summary>
    /// Acts only on a selected tile outside plain PVP. The notice appears when count is 2 or less,
    /// for any tile other than 0 that does not hold the airship, and the flow continues either way.
    /// In Imperial mode the player warps to the stored Imperial map and the battle UI opens.
    /// Otherwise ConfirmTransmit runs.
    /// </summary>
    public void OnEnter(int count)
    {
        if (_isSelect && !WorldMapView.Instance.IsPVP)
        {
            if (ID != 0 && !isPlayer && count <= 2)
            {
                UIMsgCenter.Notify(Localization.GetString("bag_full"));
            }

            Send("InitialTips");
            if (null != question)			//切换场景可能被销毁
            {
                question.SetActiveRecursively(false);
            }

            if (WorldMapView.Instance.IsPVPImperial)
            {
                WorldmapModule.Instance.Warp(_pvpCurrentImperialMapID, 0, 101, 0);
                MainUI.Instance.ShowUIBlock("PVPImperialAGBattleUI", true);
            }
            else
            {
                ConfirmTransmit();
            }
        }
    }

    /// <summary>
    /// Empty names are ignored. DontRequireReceiver turns a message that has no handler into a
    /// no-op.
    /// </summary>
    void Send(string functionName)
    {
        if (string.IsNullOrEmpty(functionName))
            return;

        if (managerTarget == null)
        {
            managerTarget = gameObject;
        }

        managerTarget.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
    }

    /// <summary>
    /// Shows the pending selection. It marks the tile selected, raises the airship, stops all three
    /// tweens, turns the airship toward this tile's locationPoint and highlights the tile. OnEnter
    /// then confirms the selection, or CancelWait backs out of it.
    /// </summary>
    public void WaitVerify()
    {
        _isSelect = true;

        if (!_isInitial)
        {
            InitialMeshColliderMethod();
        }
        IntialAirShip();
        AirShipRise();
        ResetTween(false);
        RotateAnimate(locationPoint, _player);
        SelectedTile(_thisObject, true);
    }

    /// <summary>
    /// Drops the highlight and the selection, but leaves the airship's raised scale and rotation as
    /// WaitVerify set them.
    /// </summary>
    public void CancelWait()
    {
        SelectedTile(_thisObject, false);
        _isSelect = false;
    }


    /// <summary>
    /// Reads the master player's CONSTANT.OBJNPC attribute. Below 5, any tile except 0 opens a
    /// yes/no box and stops, so Judge runs only when the value is at least 5 or the tile is 0. For
    /// example, a value of 4 on tile 3 asks, while 4 on tile 0 proceeds.
    /// </summary>
    public void ConfirmTransmit()
    {
        Debug.Log("进来确认");
        uint tmEnerge = CharacterManager.Instance.MasterPlayer().GetAttribute(CONSTANT.OBJNPC);
        if (tmEnerge < 5 && ID != 0)
        {
            UIMsgCenter.MsgBox(Localization.GetString("autobattle_hintstrength"), UIMsgBox.ButtonType.YESNO, EnsureSP);
            return;
        }
        Judge();
    }

    /// <summary>
    /// A YES answer calls AddSP on the master info view. The transfer itself is not retried
    /// afterwards.
    /// </summary>
    private void EnsureSP(UIMsgBox.Result result)
    {
        if (result.ResultID == (uint)UIMsgBox.ResultType.YES)
        {
            MasterInfoView.Instance.AddSP();
        }
    }

    //pvp===============================================================================================
    public WorldMapBar Bar { get; set; }
    public WorldMapBarImperial BarImperial { get; set; }

    /// <summary>
    /// Last map info passed to ResetPVPTile. DoPVPTips and CheckCount read its challenge and bid
    /// fields.
    /// </summary>
    private PVPMapInfo _pvpInfo;
    private PVPImperialMapInfoData _pvpImperialInfo;


    /// <summary>
    /// Shows the bar and resets it with info. The second argument is false only while
    /// CurrentPVPState is 1, and own is passed through unchanged. Bar is used directly, so
    /// CreateBar must have run first.
    /// </summary>
    public void InitialBar(PVPMapInfo info, bool own)
    {
        Bar.gameObject.SetActiveRecursively(true);
        if (WorldmapModule.Instance.CurrentPVPState == 1)
        {
            Bar.ResetBar(info, false, own);
        }
        else
        {
            Bar.ResetBar(info, true, own);
        }
        
        
    }

    /// <summary>
    /// Creates the bar prefab under the HUD root once per tile, makes it follow locationPoint and
    /// puts it on the same layer as the view's CompeteBox. Later calls keep the existing bar.
    /// </summary>
    public void CreateBar()
    {
        if (Bar == null)
        {
            GameObject tempObj = NGUITools.AddChild(HUDRoot.go, ResourceMgr.Load("Prefabs/WorldMapBar") as GameObject);

            Bar = tempObj.GetComponentInChildren<WorldMapBar>();
            UIFollowTarget followTarget = tempObj.GetComponent<UIFollowTarget>();
            followTarget.target = locationPoint.transform;
            followTarget.ResetCamera();
            followTarget.gameObject.layer = WorldMapView.Instance.CompeteBox.layer;
        }
    }
    /// <summary>
    /// Does the same as CreateBar for the Imperial bar prefab and stores the result in BarImperial.
    /// </summary>
    public void CreatePVPImperialBar()
    {
        if (BarImperial == null)
        {
            GameObject tempObj = NGUITools.AddChild(HUDRoot.go, ResourceMgr.Load("Prefabs/WorldMapBarImperial") as GameObject);

            BarImperial = tempObj.GetComponentInChildren<WorldMapBarImperial>();
            UIFollowTarget followTarget = tempObj.GetComponent<UIFollowTarget>();
            followTarget.target = locationPoint.transform;
            followTarget.ResetCamera();
            followTarget.gameObject.layer = WorldMapView.Instance.CompeteBox.layer;
        }
    }


    /// <summary>
    /// Either bar may not have been created yet, hence the null checks.
    /// </summary>
    public void DisBar()
    {
        if (Bar != null)
        {
            Bar.gameObject.SetActiveRecursively(false);
        }
        if (BarImperial != null)
        {
            BarImperial.gameObject.SetActiveRecursively(false);
        }
    }


    //state 0 不能占领  1 可以占领 2 被挑战
    public static class MapTileState
    {
        /// <summary>
        /// ResetPVPTile's switch uses the literal values 0, 1 and 2 that these constants name.
        /// </summary>
        public const int NONE = 0;
        public const int OWN = 1;
        public const int NEAR = 2;
    }

    /// <summary>
    /// State 0 locks the tile and hides its bars. States 1 and 2 unlock it as a fly tile and show
    /// the bar, with own true for 1 and false for 2. Any other value leaves the flags unchanged,
    /// but DisplayLock still repaints. A null info keeps the stored _pvpInfo, while InitialBar
    /// receives the argument as given.
    /// </summary>
    public void ResetPVPTile(int state = MapTileState.NONE, PVPMapInfo info = null)
    {
        if (info != null)
        {
            _pvpInfo = info;
        }

        switch (state)
        {
            case 0://不能选择
                isFly = false;
                isLock = true;
                isPlayer = false;
                DisBar();
                break;
            case 1://可以占领
                isFly = true;
                isLock = false;
                isPlayer = false;
                InitialBar(info, true);
                break;
            case 2://已挑战
                isFly = true;
                isLock = false;
                isPlayer = false;
                InitialBar(info, false);
                break;
        }
        DisplayLock();
    }

    /// <summary>
    /// Without data, the tile is locked and its bars are hidden. With data, the Imperial bar is
    /// shown only if an entry in the shared new-map list matches data.ID and has a non-zero owner
    /// gang. The tile unlocks when the player's army-group level is at least data.legionLevel, and
    /// stays locked when no army group is found. BarImperial must already exist.
    /// </summary>
    public void ResetPVPImperialTile(PVPImperialMapInfoData data = null)
    {
        Player theMasetPlayer = CharacterManager.Instance.MasterPlayer();
        int gangID = (int)theMasetPlayer.GetAttribute(CProto.CONSTANT.LIFEATT_GANG_ID);
        ArmyGroupInfo agInfo = ArmyGroupManager.Instance.GetAGInfo(gangID);
        if (data == null)
        {
            DisBar();
            isLock = true;
        }
        else
        {
            _pvpImperialInfo = data;
            if (agInfo != null)
            {
                BarImperial.gameObject.SetActiveRecursively(false);
                for (int i = 0; i < TransitionAGImperialUIView.PVPImperialMapDataNewLen; i++)
                {
                    // For example, an entry with map id 10125 matches data.ID 5.
                    uint mapID = TransitionAGImperialUIView.PVPImperialMapDataNew[i].m_dwMapID - 10120u;
                    uint ownerGangID = TransitionAGImperialUIView.PVPImperialMapDataNew[i].m_dwOwnerGangID;
                    if (data.ID == mapID && ownerGangID != 0)
                    {
                        BarImperial.gameObject.SetActiveRecursively(true);
                        BarImperial.ResetBar(data, data.ID, (uint)TransitionAGImperialUIView.PVPImperialMapDataNew[i].m_dwOwnerGangID);
                    }
                }
                
                // For example, level 3 against a legionLevel of 3 unlocks the tile, while level 2
                // keeps it locked.
                if (agInfo.AGLevel >= data.legionLevel)
                {
                    isLock = false;
                }
                else
                {
                    isLock = true;
                }
            }
            else
            {
                DisBar();
                isLock = true;
            }
        }
        DisplayLock();
    }

    /// <summary>
    /// Forces the locked look without consulting any data.
    /// </summary>
    public void ResetPVPImperialTileLock()
    {
        isLock = true;
        DisBar();
        DisplayLock();
    }

    /// <summary>
    /// Must be called before Imperial clicks are handled, because OnClick cancels them while this
    /// table is unset.
    /// </summary>
    public void getPVPImperialMapInfo(DataManager<PVPImperialMapInfoData> data)
    {
        _pvpImperialData = data;
    }


    /// <summary>
    /// CurrentPVPState decides the outcome. In state 2, or in state 0 for a role type other than 0,
    /// the bidding box opens with this tile's info. In state 1 the player warps to mapID plus
    /// 10100, but only when the map has a challenging gang. Every other case shows the cancel
    /// notice.
    /// </summary>
    public void DoPVPTips(GangRole data, ArmyGroupInfo info)
    {
        if ((WorldmapModule.Instance.CurrentPVPState == 0 && data.m_dwRoleType != 0) ||
            WorldmapModule.Instance.CurrentPVPState == 2)
        {
            WorldMapView.Instance.CompeteBox.SetActiveRecursively(true);
            CompeteBiddingBox cb = WorldMapView.Instance.CompeteBox.GetComponent<CompeteBiddingBox>();
            cb.InitialBox(_pvpInfo);
        }
        else if (WorldmapModule.Instance.CurrentPVPState == 1)
        {
            if (_pvpInfo.MapData.m_dwChallengeGangID != 0)
            {
                WorldmapModule.Instance.Warp((uint)(mapID + 10100), 0, 100, 0);
            }
            else
            {
                UIMsgCenter.Notify(Localization.GetString("armygroup_nobattle"));
            }
            
        }
        else
        {
            UIMsgCenter.Notify(Localization.GetString("armygroup_transfer_cancel"));
        }
    }

    /// <summary>
    /// Returns true when the effective bid, the larger of the map's current bid and its base bid,
    /// exceeds the master army group's JuLongCount, which counts as 0 when there is no army group.
    /// For example, a bid of 30 over a base of 20, against a count of 25, returns true.
    /// </summary>
    private bool CheckCount()
    {

        bool remind = false;
        int bid = 0;

        int level = 0;

        if (_pvpInfo.MapData.m_dwBid > _pvpInfo.BaseData.baseBid)
        {
            bid = (int)_pvpInfo.MapData.m_dwBid;
        }
        else
        {
            bid = _pvpInfo.BaseData.baseBid;
        }

        if (ArmyGroupManager.Instance.GetMasterAGInfo() != null)
        {
            level = ArmyGroupManager.Instance.GetMasterAGInfo().JuLongCount;
        }

        if (bid > level)
        {
            remind = true;
        }

        return remind;
    }

    /// <summary>
    /// Shows the bidding box and resets it, without passing map info as DoPVPTips does.
    /// </summary>
    public void CompeteBidding()
    {
        WorldMapView.Instance.CompeteBox.SetActiveRecursively(true);
        CompeteBiddingBox cb = WorldMapView.Instance.CompeteBox.GetComponent<CompeteBiddingBox>();
        cb.ResetBox();
    }



    /// <summary>
    /// Ends a BeginInvoke call whose AsyncState is the MapSceneLoadingHandler.
    /// </summary>
    private void FinishLoadedScene(IAsyncResult result)
    {
        MapSceneLoadingHandler handler = (MapSceneLoadingHandler)result.AsyncState;
        handler.EndInvoke(result);

    }

    /// <summary>
    /// Turns on the module's loading display, requests the warp to the given map and subscribes the
    /// handler. For FinishLoadScene, Update removes the subscription again when the transfer
    /// completes.
    /// </summary>
    private void StartLoadScene(uint para, SceneManager.SceneLoadedEventHandler eventHandler)
    {
        Debug.Log("Loading!!!");
        WorldmapModule.Instance.ShowLoading = true;
        WorldmapModule.Instance.Warp(para, 0, 0, 0);
        SceneManager.Instance.SceneLoadedEvent += eventHandler;
    }

    /// <summary>
    /// Runs StartLoadScene through the delegate's BeginInvoke.
    /// </summary>
    private void AsyncLoading(uint para, SceneManager.SceneLoadedEventHandler eventHandler)
    {
        MapSceneLoadingHandler handler = new MapSceneLoadingHandler(this.StartLoadScene);
        IAsyncResult call1 = handler.BeginInvoke(para, eventHandler, null, null);
    }

    /// <summary>
    /// Runs LoadingScene.StartLoadScene on a background thread at the lowest priority. Because it
    /// is a background thread, it does not keep the process alive.
    /// </summary>
    private void MultithreadLoading(uint para, SceneManager.SceneLoadedEventHandler eventHandler)
    {
        LoadingScene scene = new LoadingScene(para, eventHandler);

        Thread loadScene = new Thread(new ThreadStart(scene.StartLoadScene));

        loadScene.IsBackground = true;
        loadScene.Priority = System.Threading.ThreadPriority.Lowest;

        loadScene.Start();
    }

}

/// <summary>
/// Carries a map id and a load handler to a thread entry point. Unlike the tile's StartLoadScene,
/// it turns the loading display off.
/// </summary>
public class LoadingScene
{
    public uint mapID;
    public SceneManager.SceneLoadedEventHandler loadingEventHandler;

    public LoadingScene(uint para, SceneManager.SceneLoadedEventHandler eventHandler)
    {
        mapID = para;
        loadingEventHandler = eventHandler;
    }

    public void StartLoadScene()
    {
        WorldmapModule.Instance.ShowLoading = false;
        WorldmapModule.Instance.Warp(mapID, 0, 0, 0);
        SceneManager.Instance.SceneLoadedEvent += loadingEventHandler;
    }



}

/// <summary>
/// Tips panel that scales its name label at start and forwards a click on its own object to
/// WorldMapView.InitialTips.
/// </summary>
public class WorldMapTips : MonoBehaviour
{

    public WorldMapView worldMapView;
    public UILabel nameLabel;
    public UILabel describeLabel;
    public UILabel levelLabel;
    public UIButton doAll;

    private void Start()
    {
        nameLabel.transform.localScale = new Vector3(17.0f, 17.0f, 0.0f);
    }

    private void OnClick()
    {
        worldMapView.InitialTips();
    }


}
