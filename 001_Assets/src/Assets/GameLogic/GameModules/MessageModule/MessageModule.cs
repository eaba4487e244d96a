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

        /// <summary>
        /// Raises the client-side message of the given id as a system notice.
        /// </summary>
        public void OnClient(int id)
        {
            MessageMgr.addNotifyString(Localization.GetString("client_message_" + id), NotifyType._system);
        }
    }
}
