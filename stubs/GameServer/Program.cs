// Stand-in game server (not the game's real server): `GameServer --port PORT [--refuse-login REASON] [--queue N] [--start-region REGION] [--class NAME] [--edit-mode]` serves 127.0.0.1:PORT until stopped.
using System;
using System.Threading;

namespace GameServer
{
    public static class ServerMain
    {
        public static int Main(string[] args)
        {
            int port = -1;
            ServerOptions options = new ServerOptions();
            for (int i = 0; i < args.Length; i += 2)
            {
                string value = i + 1 < args.Length ? args[i + 1] : null;
                if (args[i] == "--edit-mode")
                {
                    // A flag: the next word is the next option.
                    options.EditMode = true;
                    i--;
                }
                else if (value != null && args[i] == "--port" && int.TryParse(value, out int p) && p >= 0 && p < 65536)
                {
                    port = p;
                }
                else if (value != null && args[i] == "--refuse-login")
                {
                    options.RefuseLogin = value;
                }
                else if (value != null && args[i] == "--queue" && int.TryParse(value, out int n) && n >= 0)
                {
                    options.Queue = n;
                }
                else if (value != null && args[i] == "--start-region")
                {
                    options.StartRegion = value;
                }
                else if (value != null && args[i] == "--class")
                {
                    options.CharacterClass = value;
                }
                else
                {
                    port = -1;
                    break;
                }
            }
            if (port < 0)
            {
                Console.Error.WriteLine("usage: GameServer --port PORT [--refuse-login REASON] [--queue N] [--start-region REGION] [--class NAME] [--edit-mode]   (PORT 0 picks a free port)");
                return 2;
            }
            Server server = Server.Start(port, options);
            Console.WriteLine("[GameServer] listening on 127.0.0.1:" + server.Port);
            ManualResetEventSlim stop = new ManualResetEventSlim();
            Console.CancelKeyPress += (sender, e) =>
            {
                e.Cancel = true;
                stop.Set();
            };
            AppDomain.CurrentDomain.ProcessExit += (sender, e) => stop.Set();
            stop.Wait();
            server.Stop();
            return 0;
        }
    }
}
