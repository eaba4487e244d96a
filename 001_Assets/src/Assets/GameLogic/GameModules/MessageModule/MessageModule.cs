namespace Assets.GameLogic.GameModules.MessageModule
{
    public class MessageModule
    {
        public MessageManager MessageMgr { get; private set; }

        private MessageModule()
        {
            MessageMgr = new MessageManager();
        }

        public void Update()
        {
            MessageMgr.Update();
        }
    }
}
