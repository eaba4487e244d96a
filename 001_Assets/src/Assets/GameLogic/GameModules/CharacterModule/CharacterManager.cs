using System;
using Assets.Core;
using Assets.Core.DataManager;
using Assets.GameLogic.Data;
using Assets.GameLogic.GameModules.GameOnlineModule;
using CProto;
using UnityEngine;

namespace Assets.GameLogic.GameModules.CharacterModule
{
    /// <summary>
    /// Keeps the master player, filled from CMD_MASTER_INFOSC, and the role and attribute board
    /// tables. PlayerInfoChangeEvent is raised for every player whose info changes.
    /// </summary>
    public class CharacterManager
    {
        public event Player.PlayerInfoChange PlayerInfoChangeEvent;

        private DataManager<RoleBaseParam> _roleData = new DataManager<RoleBaseParam>();
        private DataManager<MiracleWingData> _wingData;
        private GameObject _master;

        public static CharacterManager Instance
        {
            get { return Module<CharacterManager>.Instance; }
        }

        public DataManager<AttributeboardData> AttributeDataManager { get; private set; }

        /// <summary>
        /// The master's object, made on first use with an empty player and an "Appearance" child that stands.
        /// </summary>
        public GameObject Master
        {
            get
            {
                if (!_master)
                {
                    _master = new GameObject("Master");
                    Animation appearance = new GameObject("Appearance").AddComponent<Animation>();
                    appearance.AddClip(new AnimationClip { name = "stand" }, "stand");
                    appearance.transform.parent = _master.transform;
                    _master.AddComponent<Player>();
                    UnityEngine.Object.DontDestroyOnLoad(_master);
                }
                return _master;
            }
        }

        private CharacterManager()
        {
            _roleData.Load("Data/RoleBaseParam");
            AttributeDataManager = new DataManager<AttributeboardData>();
            AttributeDataManager.Load("Data/AttributeboardData");
            GameOnlineManager.MainConnection.RegisterMsg((UInt16)CmdID.NTF_MASTER_INFO, OnMasterInfo);
        }

        public Player MasterPlayer()
        {
            return Master.GetComponent<Player>();
        }

        public RoleBaseParam GetPlayerData(short id)
        {
            return _roleData.GetData(id) as RoleBaseParam;
        }

        public DataManager<RoleBaseParam> GetPlayerDatas()
        {
            return _roleData;
        }

        public static string GetCharacterIcon(int iconID)
        {
            return "role_" + iconID;
        }

        public static string GetCharacterIconPlayer(int iconID)
        {
            return GetCharacterIcon(iconID);
        }

        public MiracleWingData GetMiracleWingData(short id)
        {
            if (_wingData == null)
            {
                _wingData = new DataManager<MiracleWingData>();
                _wingData.Load("Data/MiracleWingData");
            }
            return _wingData.GetData(id) as MiracleWingData;
        }

        /// <summary>
        /// Puts the model of wing id under the given attach point.
        /// </summary>
        public GameObject CreateMiracleWing(Transform wingPoint, int id)
        {
            GameObject prefab = Resources.Load("Prefabs/Wings/wing" + id, typeof(GameObject)) as GameObject;
            GameObject wing = (GameObject)UnityEngine.Object.Instantiate(prefab);
            wing.transform.parent = wingPoint;
            wing.transform.localPosition = Vector3.zero;
            wing.transform.localRotation = Quaternion.identity;
            wing.transform.localScale = Vector3.one;
            return wing;
        }

        /// <summary>
        /// A figure shown on its own (dialogue portraits): a holder under root with the model as its
        /// "Appearance" child, on root's layer, wearing wing wingId when it is above zero.
        /// </summary>
        public GameObject CreateCharacterAppearance(Transform root, string figure, bool keepShadow, short wingId)
        {
            GameObject holder = new GameObject(figure);
            holder.transform.parent = root;
            holder.transform.localPosition = Vector3.zero;
            holder.layer = root.gameObject.layer;
            GameObject model = GenerateCharacterChildren(holder.transform, figure, holder.layer, keepShadow);
            if (wingId > 0)
            {
                CreateMiracleWing(model.transform, wingId);
            }
            return holder;
        }

        /// <summary>
        /// A figure its CharacterAppearance builds on GenerateAppearance: a holder under root, named after
        /// the figure's last path part, with an empty "Appearance" child whose Animation an NPC readies
        /// with its "ready" stance.
        /// </summary>
        public GameObject CreateCharacterAppearance(Transform root, string figure, bool isNpc)
        {
            GameObject holder = new GameObject(figure.Substring(figure.LastIndexOf('/') + 1));
            holder.transform.parent = root;
            holder.transform.localPosition = Vector3.zero;
            holder.layer = root.gameObject.layer;
            GameObject appearance = new GameObject("Appearance");
            appearance.transform.parent = holder.transform;
            appearance.transform.localPosition = Vector3.zero;
            Animation animation = appearance.AddComponent<Animation>();
            if (isNpc)
            {
                animation.AddClip(new AnimationClip { name = "ready" }, "ready");
            }
            holder.AddComponent<CharacterAppearance>().Figure = figure;
            return holder;
        }

        /// <summary>
        /// Builds a character's model from its prefab as the "Appearance" child of parent, on the given
        /// layer; without keepShadow its "Shadow" child is dropped.
        /// </summary>
        public GameObject GenerateCharacterChildren(Transform parent, string prefabName, int layer, bool keepShadow)
        {
            GameObject prefab = Resources.Load(prefabName, typeof(GameObject)) as GameObject;
            GameObject model = (GameObject)UnityEngine.Object.Instantiate(prefab);
            model.name = "Appearance";
            model.transform.parent = parent;
            model.transform.localPosition = Vector3.zero;
            model.transform.localRotation = Quaternion.identity;
            model.layer = layer;
            Transform shadow = model.transform.Find("Shadow");
            if (!keepShadow && shadow != null)
            {
                UnityEngine.Object.Destroy(shadow.gameObject);
            }
            return model;
        }

        public void DestroyMaster()
        {
            if (_master)
            {
                UnityEngine.Object.Destroy(_master);
                _master = null;
            }
        }

        public void FireChangeEvent(Player player)
        {
            if (PlayerInfoChangeEvent != null)
            {
                PlayerInfoChangeEvent(player);
            }
        }

        private void OnMasterInfo(ref byte[] data, int msgLen)
        {
            CMD_MASTER_INFOSC info = new CMD_MASTER_INFOSC();
            info.Decode(ref data, 0, msgLen);
            MasterPlayer().SetRoleInfo(info.m_stRole, GetPlayerData((short)info.m_stRole.m_dwBaseID));
            TalkingDataFacade.Inst.SetAccount(MasterPlayer().Name, (int)AccountType.ND91);
            TalkingDataFacade.Inst.SetPlayerLevel((int)MasterPlayer().GetAttribute(CONSTANT.LIFEATT_LEVEL));
        }
    }
}
