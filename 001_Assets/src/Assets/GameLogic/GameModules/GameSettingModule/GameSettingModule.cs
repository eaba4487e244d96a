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

        public int VideoValue { get; set; }

        private GameSettingModule()
        {
            VideoValue = QualitySettings.GetQualityLevel();
        }

        public void SendGiftCode(string code)
        {
            CMD_GIFTCODECS msg = new CMD_GIFTCODECS();
            msg.m_szCode = Encoding.UTF8.GetBytes(code);
            msg.m_szCode_arraylen = (short)msg.m_szCode.Length;
            msg.Cmd = (UInt16)CmdID.NTF_GIFTCODE;
            GameOnlineManager.MainConnection.SendMsg(msg);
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
