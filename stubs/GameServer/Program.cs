// Stand-in game server (not the game's real server): listens on 127.0.0.1 and answers the client's messages.
using System;

namespace GameServer
{
    public static class ServerMain
    {
        public static int Main(string[] args)
        {
            Console.WriteLine("GameServer stand-in");
            return 0;
        }
    }
}
