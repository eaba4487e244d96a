/*
 * Keeps client settings and the server calls tied to them. Five flags and the video level are read
 * from PlayerPrefs at construction and written back only by SaveToPrefs, while the consume-hint
 * properties and the per-cost gift hints read and write PlayerPrefs on every access. Querying game
 * settings fills RegPhone and the OpenFunction table. Phone binding sends the number, then the
 * code, and sets RegPhone when the code succeeds. Gift codes and role deletion are sent too, and
 * each reply raises its refresh event; effect level changes reach listeners through
 * FireChangeEffectHandlerEvent.
 */
using System;
using System.Text;
using Assets.GameLogic.GameModules.GameOnlineModule;
using CProto;
using UnityEngine;

namespace Assets.GameLogic.GameModules.GameSettingModule
{
    public class GameSettingModule
    {
        public delegate void ChangeEffectHandler(int level);

        public event ChangeEffectHandler ChangeEffectHandlerEvent;

        public delegate void RefreshHandler();

        public event RefreshHandler refreshPhoneHandler;
        public event RefreshHandler refreshCodeHandler;
        public event RefreshHandler refreshGiftCodeHandler;

        public int VideoValue { get; set; }
        public bool Effect { get; set; }
        public bool Music { get; set; }
        public bool ConsumeHint { get; set; }
        public bool PushSet { get; set; }
        public bool RegPhone { get; private set; }
        /// <summary>
        /// Always eight slots; OnGameSetting fills them from the server and zeroes the rest.
        /// </summary>
        public int[] OpenFunction = new int[8];

        private GameSettingModule()
        {
            // On first run this falls back to the current Unity quality level; the flags below
            // default to on (1).
            VideoValue = PlayerPrefs.GetInt("VideoValue", QualitySettings.GetQualityLevel());
            Effect = PlayerPrefs.GetInt("Effect", 1) == 1;
            Music = PlayerPrefs.GetInt("Music", 1) == 1;
            ConsumeHint = PlayerPrefs.GetInt("ConsumeHint", 1) == 1;
            PushSet = PlayerPrefs.GetInt("PushSet", 1) == 1;
            GameOnlineManager.MainConnection.RegisterMsg((UInt16)CmdID.NTF_QUERY_GAME_SETTING, OnGameSetting);
            GameOnlineManager.MainConnection.RegisterMsg((UInt16)CmdID.NTF_BIND_PHONE, OnBindPhone);
            GameOnlineManager.MainConnection.RegisterMsg((UInt16)CmdID.NTF_BIND_PHONE_CODE, OnBindPhoneCode);
            GameOnlineManager.MainConnection.RegisterMsg((UInt16)CmdID.NTF_GIFTCODE, OnGiftCode);
        }

        public void SaveToPrefs()
        {
            // Properties set since construction live only in memory until this runs.
            PlayerPrefs.SetInt("VideoValue", VideoValue);
            PlayerPrefs.SetInt("Effect", Effect ? 1 : 0);
            PlayerPrefs.SetInt("Music", Music ? 1 : 0);
            PlayerPrefs.SetInt("ConsumeHint", ConsumeHint ? 1 : 0);
            PlayerPrefs.SetInt("PushSet", PushSet ? 1 : 0);
            // Save flushes all pending PlayerPrefs changes, including those made by the hint
            // setters.
            PlayerPrefs.Save();
        }

        /// <summary>
        /// Whether opening a paid gift pack of this crystal cost asks first; kept per cost.
        /// </summary>
        public bool WorldMapHint
        {
            // Reads PlayerPrefs on every get and defaults to on. The setter writes at once but
            // leaves flushing to the next PlayerPrefs.Save.
            get { return PlayerPrefs.GetInt("WorldMapHint", 1) == 1; }
            set { PlayerPrefs.SetInt("WorldMapHint", value ? 1 : 0); }
        }

        public bool WingUpgradeConsumeHint
        {
            get { return PlayerPrefs.GetInt("WingUpgradeConsumeHint", 1) == 1; }
            set { PlayerPrefs.SetInt("WingUpgradeConsumeHint", value ? 1 : 0); }
        }

        public static GameSettingModule Instance
        {
            get { return Assets.Core.Module<GameSettingModule>.Instance; }
        }

        public bool ReviveConsumeHint
        {
            get { return PlayerPrefs.GetInt("ReviveConsumeHint", 1) == 1; }
            set { PlayerPrefs.SetInt("ReviveConsumeHint", value ? 1 : 0); }
        }

        public bool GetGiftItemHint(int cost)
        {
            // Each cost has its own key, so a cost of 50 is stored under GiftItemHint50; a cost
            // with no key defaults to on.
            return PlayerPrefs.GetInt("GiftItemHint" + cost, 1) == 1;
        }

        public void SetGiftItemHint(int cost, bool hint)
        {
            PlayerPrefs.SetInt("GiftItemHint" + cost, hint ? 1 : 0);
            // Unlike the property setters, this flushes right away.
            PlayerPrefs.Save();
        }

        public void LoadFromServer()
        {
            CMD_QUERY_GAME_SETTINGCS msg = new CMD_QUERY_GAME_SETTINGCS();
            msg.Cmd = (UInt16)CmdID.NTF_QUERY_GAME_SETTING;
            // The reply is handled by OnGameSetting.
            GameOnlineManager.MainConnection.SendMsg(msg);
        }

        private void OnGameSetting(ref byte[] data, int msgLen)
        {
            CMD_QUERY_GAME_SETTINGSC msg = new CMD_QUERY_GAME_SETTINGSC();
            msg.Decode(ref data, 0, msgLen);
            // Any nonzero byte counts as registered.
            RegPhone = msg.m_cRegPhone != 0;
            for (int i = 0; i < OpenFunction.Length; i++)
            {
                // Copies at most eight values. If the server sends 3, slots 3 to 7 become 0, and
                // values past the eighth are dropped.
                OpenFunction[i] = i < msg.m_OpenFunction_arraylen ? (int)msg.m_OpenFunction[i] : 0;
            }
        }

        public void SendPhone(string phone)
        {
            CMD_BIND_PHONECS msg = new CMD_BIND_PHONECS();
            msg.m_szPhone = Encoding.UTF8.GetBytes(phone);
            msg.m_szPhone_arraylen = (short)msg.m_szPhone.Length;
            msg.Cmd = (UInt16)CmdID.NTF_BIND_PHONE;
            GameOnlineManager.MainConnection.SendMsg(msg);
        }

        private void OnBindPhone(ref byte[] data, int msgLen)
        {
            CMD_BIND_PHONESC msg = new CMD_BIND_PHONESC();
            msg.Decode(ref data, 0, msgLen);
            // Only a zero result raises refreshPhoneHandler; RegPhone stays unchanged until the
            // code step succeeds.
            if (msg.m_cResult == 0 && refreshPhoneHandler != null)
            {
                refreshPhoneHandler();
            }
        }

        public void SendCode(string code)
        {
            CMD_BIND_PHONE_CODECS msg = new CMD_BIND_PHONE_CODECS();
            msg.m_szCode = Encoding.UTF8.GetBytes(code);
            msg.m_szCode_arraylen = (short)msg.m_szCode.Length;
            msg.Cmd = (UInt16)CmdID.NTF_BIND_PHONE_CODE;
            GameOnlineManager.MainConnection.SendMsg(msg);
        }

        private void OnBindPhoneCode(ref byte[] data, int msgLen)
        {
            CMD_BIND_PHONE_CODESC msg = new CMD_BIND_PHONE_CODESC();
            msg.Decode(ref data, 0, msgLen);
            // A zero result marks the phone as registered before the listeners are told.
            if (msg.m_cResult == 0)
            {
                RegPhone = true;
                if (refreshCodeHandler != null)
                {
                    refreshCodeHandler();
                }
            }
        }

        public void DelRole()
        {
            CMD_DELETE_ROLECS msg = new CMD_DELETE_ROLECS();
            msg.Cmd = (UInt16)CmdID.NTF_DELETE_ROLE;
            // Only the command is sent; the request carries no role ID.
            GameOnlineManager.MainConnection.SendMsg(msg);
        }

        public void SendGiftCode(string code)
        {
            CMD_GIFTCODECS msg = new CMD_GIFTCODECS();
            msg.m_szCode = Encoding.UTF8.GetBytes(code);
            msg.m_szCode_arraylen = (short)msg.m_szCode.Length;
            msg.Cmd = (UInt16)CmdID.NTF_GIFTCODE;
            GameOnlineManager.MainConnection.SendMsg(msg);
        }

        private void OnGiftCode(ref byte[] data, int msgLen)
        {
            // The reply is not decoded, so every NTF_GIFTCODE message raises
            // refreshGiftCodeHandler.
            if (refreshGiftCodeHandler != null)
            {
                refreshGiftCodeHandler();
            }
        }

        public void FireChangeEffectHandlerEvent(int level)
        {
            if (ChangeEffectHandlerEvent != null)
            {
                ChangeEffectHandlerEvent(level);
            }
        }
    }
}
