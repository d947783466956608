// Stands in for the game server's process: serves on 127.0.0.1:<port> until stdin closes or the process is killed.
using System;

namespace GameServer
{
    public class Program
    {
        public static void Main(string[] args)
        {
            Server server = new Server(args.Length > 0 ? int.Parse(args[0]) : 9102);
            server.Start();
            Console.WriteLine("GameServer on http://127.0.0.1:" + server.Port + "/");
            while (Console.In.ReadLine() != null)
            {
            }
            server.Stop();
        }
    }
}
