/*
 * Plain record of one server's ID, name, BingAccount value, and the IP and port that ConnectServer
 * dials.
 */
namespace Assets.GameLogic.GameModules.GameOnlineModule
{
    public class GameServer
    {
        public int ID { get; set; }
        public string Name { get; set; }
        public int BingAccount { get; set; }
        public string IP { get; set; }
        public int Port { get; set; }
    }
}
