/*
 * Plain data holders for chat. ChatMessage carries one chat line with its channel, sender, text,
 * time and optional attached item. GMMessage groups a command string with two numbers and a
 * message.
 */
using Assets.Core.Helper;
using Assets.GameLogic.GameModules.PackModule;
using CProto;
using Google.ProtocolBuffers;
using ProtoBuf;

namespace Assets.GameLogic.GameModules.ChatModule
{
    public class ChatMessage
    {
        public int messageType;
        public int channelID;
        public int channelType;
        public string name;

        public string content;
        public long time;
        public bool isRecord;
        public bool received;
        public PackObject itemObjt;
        public int vipLv;
        public int IsGM;

        /// <summary>
        /// New messages start with channel ID 0, VIP level 0, isRecord false and received true.
        /// Time defaults to 0 and the attached item to null.
        /// </summary>
        public ChatMessage(int msgType, int chType, string namePara, string contentPara, long timePara = 0, PackObject objt = null)
        {
            messageType = msgType;
            channelID = 0;
            channelType = chType;
            name = namePara;
            content = contentPara;
            time = timePara;
            isRecord = false;
            received = true;
            itemObjt = objt;

            vipLv = 0;
        }
    }

    public class GMMessage
    {
        public string cmd;
        public int number1;
        public int number2;
        public string message;
    }
}
