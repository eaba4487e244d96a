namespace Assets.GameLogic.GameModules.QuestModule
{
    /// <summary>
    /// The quest module: holds the master's quest manager.
    /// </summary>
    public class QuestModule
    {
        public static QuestModule Instance
        {
            get { return Assets.Core.Module<QuestModule>.Instance; }
        }

        public QuestManager QuestMgr { get; private set; }

        private QuestModule()
        {
            QuestMgr = new QuestManager();
        }
    }
}
