/*
 * Holds the master's wing and pet state from the server's miracle messages. MiracleMgr registers
 * the info handler and routes each message by its type byte, sending wing data to WingManager and
 * pet data to PetManager. It makes the pet's object on the first pet message. WingManager also
 * sends wing upgrades and applies the replies. It raises a MiracleChange event with the reason for
 * each init, pending upgrade and result. It also tracks on the Time.realtimeSinceStartup clock
 * when gathered luck resets.
 */
using System;
using Assets.Core;
using Assets.Core.DataManager;
using Assets.GameLogic.Data;
using Assets.GameLogic.GameModules.CharacterModule;
using Assets.GameLogic.GameModules.GameOnlineModule;
using CProto;
using UnityEngine;

namespace Assets.GameLogic.GameModules.MiracleModule
{
    public enum MiracleChangeReason
    {
        Init,
        PreUpgrade,
        Upgrade
    }

    /// <summary>
    /// The master's miracles: the wing and the pet, filled from the server's miracle info; the pet's
    /// object follows the master.
    /// </summary>
    public class MiracleMgr
    {
        public delegate void MiracleChange(MiracleChangeReason reason);

        /// <summary>
        /// Values of the type byte of miracle messages; OnMiracleInfo ignores any other value.
        /// </summary>
        public const byte TypeWing = 1;
        public const byte TypePet = 3;

        public static MiracleMgr Instance
        {
            get { return Module<MiracleMgr>.Instance; }
        }

        public WingManager WingMgr { get; private set; }
        public PetManager PetMgr { get; private set; }

        /// <summary>
        /// Created on the first pet message and then kept; later messages only update its info.
        /// </summary>
        private Pet _pet;

        private MiracleMgr()
        {
            WingMgr = new WingManager();
            PetMgr = new PetManager();
            GameOnlineManager.MainConnection.RegisterMsg((UInt16)CmdID.NTF_MIRACLE_INFO, OnMiracleInfo);
        }

        private void OnMiracleInfo(ref byte[] data, int msgLen)
        {
            CMD_MIRACLE_INFOSC info = new CMD_MIRACLE_INFOSC();
            info.Decode(ref data, 0, msgLen);
            if (info.m_bType == TypeWing)
            {
                WingMgr.SetInfo(info.m_bWingID, info.m_bWingStar, info.m_wWingMerit);
            }
            else if (info.m_bType == TypePet)
            {
                PetMgr.PetInfo = info.m_petRoleBase;
                if (_pet == null)
                {
                    // The pet object is built with the motion and health-bar components and then
                    // follows the master, so CharacterManager.Instance.Master is used as it stands
                    // on the first pet message.
                    _pet = new GameObject("Pet", typeof(NavMotionControler), typeof(CharacterBarHUD)).AddComponent<Pet>();
                    _pet.Initialize(PetMgr.PetInfo, CharacterManager.Instance.Master, false);
                    _pet.Follow(CharacterManager.Instance.Master);
                }
                // Set on every pet message, including the first.
                _pet.DynInfo = PetMgr.PetInfo;
            }
        }
    }

    /// <summary>
    /// The master's wing: its row, star and gathered luck; sends upgrades and tells listeners of
    /// each change. Luck gathered by failed upgrades is reset upgradeResetTime seconds later.
    /// </summary>
    public class WingManager
    {
        private event MiracleMgr.MiracleChange _changeEvent;
        /// <summary>
        /// Point on the realtimeSinceStartup clock at which luck resets; TimeToResetLucky reads it
        /// only while CurrentWingMerit is above 0.
        /// </summary>
        private float _luckyResetAt;

        public MiracleWingData WingData { get; private set; }
        public int CurrentWingStar { get; private set; }
        public int CurrentWingMerit { get; private set; }

        public WingManager()
        {
            GameOnlineManager.MainConnection.RegisterMsg((UInt16)CmdID.NTF_MIRACLE_WING_UPGRADE, OnUpgrade);
        }

        public int TimeToResetLucky
        {
            // Whole seconds left, never negative, and 0 when there is no luck: a reset at 100.5
            // with the clock at 40.2 gives (int)60.3 = 60.
            get { return CurrentWingMerit > 0 ? Mathf.Max(0, (int)(_luckyResetAt - Time.realtimeSinceStartup)) : 0; }
        }

        public void RegisterEvent(MiracleMgr.MiracleChange handler)
        {
            _changeEvent += handler;
        }

        public void UnregisterEvent(MiracleMgr.MiracleChange handler)
        {
            _changeEvent -= handler;
        }

        public void SetInfo(byte wingID, byte star, ushort merit)
        {
            // If this row is null, UpgradeWing does nothing and SetMerit starts no reset timer.
            WingData = CharacterManager.Instance.GetMiracleWingData(wingID);
            CurrentWingStar = star;
            SetMerit(merit);
            Fire(MiracleChangeReason.Init);
        }

        /// <summary>
        /// currency: 2 pays with the upgrade item, 1 with crystal.
        /// </summary>
        public void UpgradeWing(byte currency)
        {
            if (WingData == null)
            {
                return;
            }
            CMD_MIRACLE_WING_UPGRADECS cmd = new CMD_MIRACLE_WING_UPGRADECS();
            cmd.Cmd = (int)CmdID.NTF_MIRACLE_WING_UPGRADE;
            cmd.m_bType = MiracleMgr.TypeWing;
            cmd.m_bWingID = (byte)WingData.ID;
            // The request carries the current luck.
            cmd.m_wWingMerit = (ushort)CurrentWingMerit;
            cmd.m_bCurrency = currency;
            GameOnlineManager.MainConnection.SendMsg(cmd);
            // PreUpgrade fires right after the send, before any reply arrives.
            Fire(MiracleChangeReason.PreUpgrade);
        }

        private void OnUpgrade(ref byte[] data, int msgLen)
        {
            CMD_MIRACLE_WING_UPGRADESC res = new CMD_MIRACLE_WING_UPGRADESC();
            res.Decode(ref data, 0, msgLen);
            MiracleWingData wing = CharacterManager.Instance.GetMiracleWingData(res.m_bWingID);
            // A reply naming another wing, or the first known wing, replaces WingData and restarts
            // the star at 0; a null row leaves the wing unchanged.
            if (wing != null && (WingData == null || wing.ID != WingData.ID))
            {
                WingData = wing;
                CurrentWingStar = 0;
            }
            // Luck is taken from the reply in every case.
            SetMerit(res.m_wWingMerit);
            Fire(MiracleChangeReason.Upgrade);
        }

        private void SetMerit(int merit)
        {
            // The reset timer starts only when luck goes from 0 to above 0, so later gains keep
            // the first deadline; after luck drops back to 0, the next gain starts a new one.
            if (CurrentWingMerit == 0 && merit > 0 && WingData != null)
            {
                _luckyResetAt = Time.realtimeSinceStartup + WingData.upgradeResetTime;
            }
            CurrentWingMerit = merit;
        }

        private void Fire(MiracleChangeReason reason)
        {
            // With no registered handlers the event is null, so it is checked before the call.
            if (_changeEvent != null)
            {
                _changeEvent(reason);
            }
        }
    }

    /// <summary>
    /// The master's pet: the info the server sent and the pet table.
    /// </summary>
    public class PetManager
    {
        private DataManager<MiraclePetData> _petData = new DataManager<MiraclePetData>();

        public PetRoleBase PetInfo { get; set; }

        public PetManager()
        {
            _petData.Load("Data/MiraclePetData");
        }

        public MiraclePetData GetMiraclePetData(short id)
        {
            // The as cast gives null when the row is not a MiraclePetData.
            return _petData.GetData(id) as MiraclePetData;
        }
    }
}
