/*
 * Defines a quest goal's interface, the parameter that carries progress to a goal, the ranking of
 * building quest markers, and a factory that builds a goal object from the server's goal type
 * byte.
 */
using Assets.GameLogic.GameModules.DungeonModule;

namespace Assets.GameLogic.GameModules.QuestModule
{
    /// <summary>
    /// A quest goal: Initialize takes it from the server, update takes its progress.
    /// </summary>
    public interface IQuestTarget
    {
        void update(stTargetParam target, bool needNofity);
        void Initialize(Quest host, CProto.QuestTarget questTarget);
        string getTarget();
        bool isQuestEvent(LinkEvent le);
    }

    public struct stTargetParam
    {
        public CProto.QuestTarget _qTarget;
        /// <summary>
        /// Count the server reports done for this goal, as QuestManager copies it from the target
        /// message.
        /// </summary>
        public uint _accomplishCount;
    }

    /// <summary>
    /// A building's quest marker, numbered as CONSTANT.SHOW_*: a lower value outranks a higher one.
    /// </summary>
    public enum _HouseState
    {
        /// <summary>
        /// Lowest value, so a submittable quest outranks every other marker.
        /// </summary>
        _submitable = 0,
        _acceptable = 1,
        _unsubmitable = 2,
        _none = 3,
    }

    public class QuestTargetFactory
    {
        public IQuestTarget createTarget(byte targetType)
        {
            // The byte is read as CProto.QuestTargetType; a type with no case below yields null,
            // so the caller gets no goal object for it.
            switch ((CProto.QuestTargetType)targetType)
            {
                case CProto.QuestTargetType.QUEST_STT_KILLMONSTER:
                    return new KillMonsterTarget();
                case CProto.QuestTargetType.QUEST_STT_GOTOMAP:
                    return new GotoMapTarget();
                case CProto.QuestTargetType.QUEST_STT_HIRESERVANT:
                    return new HireServant();
                case CProto.QuestTargetType.QUEST_STT_GIFTEXCHANGE:
                    return new GiftExchangeTarget();
                case CProto.QuestTargetType.QUEST_STT_EXAMINE:
                    return new ExamineTarget();
                case CProto.QuestTargetType.QUEST_STT_EXCHANGE:
                    return new ExchangeItemTarget();
                default:
                    return null;
            }
        }
    }
}
