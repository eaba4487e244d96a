/*
 * Loads the talk message table once when constructed and serves rows by short ID through the
 * shared Module instance, or null when the stored entry is not a TalkMessageData.
 */
using Assets.Core;
using Assets.Core.DataManager;
using Assets.GameLogic.Data;

namespace Assets.GameLogic.GameModules.DataModule
{
    public class TalkMessageManager
    {
        private DataManager<TalkMessageData> _talkData = new DataManager<TalkMessageData>();

        public static TalkMessageManager Instance
        {
            get { return Module<TalkMessageManager>.Instance; }
        }

        private TalkMessageManager()
        {
            _talkData.Load("Data/TalkMessageData");
        }

        public TalkMessageData GetTalkMessageData(short id)
        {
            return _talkData.GetData(id) as TalkMessageData;
        }
    }
}
