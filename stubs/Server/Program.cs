// Stand-in for the game's server: run it alone with `dotnet run --project stubs/Server -- --port N --data DIR [--maintenance] [--tutorial]`
// (DIR = the game's Resources folder, default src/Resources; --tutorial: new users start at the tutorial's first step).
using System;
using System.IO;
using System.Threading;

namespace GameServerStandIn
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            int port = 0;
            bool maintenance = false, tutorial = false;
            string data = Path.Combine("src", "Resources");
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i] == "--maintenance") maintenance = true;
                else if (args[i] == "--tutorial") tutorial = true;
                else if (i + 1 >= args.Length) break;
                else if (args[i] == "--port") port = int.Parse(args[++i]);
                else if (args[i] == "--data") data = args[++i];
            }
            using (var server = new GameServer(data, port))
            {
                server.SetMaintenance(maintenance);
                if (tutorial) server.StartNewUsersAtTutorial();
                server.Start();
                Console.WriteLine("server stand-in at " + server.Url + " (data " + Path.GetFullPath(data) + ")");
                var stop = new ManualResetEventSlim();
                Console.CancelKeyPress += (s, e) => { e.Cancel = true; stop.Set(); };
                stop.Wait();
            }
        }
    }
}
