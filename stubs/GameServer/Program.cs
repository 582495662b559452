// The stand-in for the game's server (not a product): run it from the command line.
namespace GameServer
{
    public static class Program
    {
        /// <summary>GameServer [--http PORT] [--lobby PORT] [--rummy PORT]; runs until killed or Ctrl+C.
        /// A stdin line "admin TEXT" sends an admin message to the lobby; "deal c1,c2,..." fixes the
        /// next round's deal (RummyOptions.Deal).</summary>
        public static int Main(string[] args)
        {
            int httpPort = 5080, lobbyPort = 5081, rummyPort = 5082;
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i] == "--http" && i + 1 < args.Length && int.TryParse(args[i + 1], out httpPort)) i++;
                else if (args[i] == "--lobby" && i + 1 < args.Length && int.TryParse(args[i + 1], out lobbyPort)) i++;
                else if (args[i] == "--rummy" && i + 1 < args.Length && int.TryParse(args[i + 1], out rummyPort)) i++;
                else
                {
                    Console.Error.WriteLine("usage: GameServer [--http PORT] [--lobby PORT] [--rummy PORT]");
                    return 2;
                }
            }

            using var server = GameServer.Start(httpPort, lobbyPort, rummyPort);
            Console.WriteLine("GameServer listening on " + server.BaseUrl + ", lobby " + server.LobbyPort + ", rummy tables " + server.RummyPort);

            var stop = new ManualResetEvent(false);
            Console.CancelKeyPress += (sender, e) => { e.Cancel = true; stop.Set(); };
            AppDomain.CurrentDomain.ProcessExit += (sender, e) => stop.Set();
            var stdin = new Thread(() =>
            {
                string line;
                while ((line = Console.ReadLine()) != null) // at end of stdin keep running
                    if (line.StartsWith("admin "))
                        server.SendAdminMessage(line.Substring("admin ".Length));
                    else if (line.StartsWith("deal "))
                        server.SetDeal(line.Substring("deal ".Length));
            }) { IsBackground = true };
            stdin.Start();

            stop.WaitOne();
            return 0;
        }
    }
}
