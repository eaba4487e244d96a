using System;

namespace Assets.GameLogic.GameModules.GameOnlineModule
{
    /// <summary>
    /// The server to play on. Its address comes from the GAME_SERVER environment variable,
    /// "host" or "host:port", else DefaultIP:DefaultPort.
    /// </summary>
    public class ServerManager
    {
        public const string AddressSetting = "GAME_SERVER";
        public const string DefaultIP = "127.0.0.1";
        public const int DefaultPort = 9001;

        public GameServer CurrentServer { get; set; }

        public ServerManager()
        {
            CurrentServer = new GameServer { ID = 1, Name = DefaultIP, IP = DefaultIP, Port = DefaultPort };
            string address = Environment.GetEnvironmentVariable(AddressSetting);
            if (string.IsNullOrEmpty(address))
                return;
            string[] parts = address.Split(':');
            CurrentServer.IP = parts[0];
            CurrentServer.Name = parts[0];
            if (parts.Length > 1)
                CurrentServer.Port = int.Parse(parts[1]);
        }
    }
}
