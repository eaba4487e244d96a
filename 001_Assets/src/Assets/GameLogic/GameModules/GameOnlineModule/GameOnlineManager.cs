/*
 * Owns the one static Connection that every module registers handlers on and sends through, plus
 * the server and account managers. ConnectServer dials the current server's IP and port,
 * LogoutServer closes the connection, and Update forwards to it.
 */
using Assets.Core.Network;

namespace Assets.GameLogic.GameModules.GameOnlineModule
{
    public class GameOnlineManager
    {
        /// <summary>
        /// Static, so modules can register handlers before any GameOnlineManager exists.
        /// </summary>
        private static Connection _mainConnection = new Connection();

        public static Connection MainConnection
        {
            get { return _mainConnection; }
        }

        public ServerManager ServerManager { get; private set; }

        public Assets.GameLogic.GameModules.Account.AccountManager AccountManager { get; private set; }

        private GameOnlineManager()
        {
            ServerManager = new ServerManager();
            AccountManager = new Assets.GameLogic.GameModules.Account.AccountManager();
        }

        public void ConnectServer()
        {
            GameServer server = ServerManager.CurrentServer;
            MainConnection.Connect(server.IP, server.Port);
        }

        public void LogoutServer()
        {
            MainConnection.Close();
        }

        public void Update()
        {
            MainConnection.Update();
        }
    }
}
