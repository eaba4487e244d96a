// Stands in for the game server: a console program on 127.0.0.1 that prints the requests it
// receives and answers them from a replies file. It computes nothing of the game.
using System;
using System.IO;
using System.Threading;

namespace GameServerStandIn
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            int port = 9001;
            string replies = "{}";
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                if (args[i] == "--port")
                    port = int.Parse(args[i + 1]);
                else if (args[i] == "--replies")
                    replies = File.ReadAllText(args[i + 1]);
            }
            StandInServer server = new StandInServer(port, replies, Console.Out);
            server.Start();
            Console.WriteLine("listening on 127.0.0.1:" + server.Port);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
