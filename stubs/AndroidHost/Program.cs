// Stand-in for the Android phone (not a product): the start, and a typed shell in place of the
// touch screen.
using System;

namespace AndroidHost
{
    static class Program
    {
        static int Main(string[] args)
        {
            // AndroidHost [--server URL] [--rummy PORT]: the game server and its rummy table socket.
            string server = "http://127.0.0.1:5080";
            int rummyPort = 5082;
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                if (args[i] == "--server") server = args[i + 1];
                else if (args[i] == "--rummy") rummyPort = int.Parse(args[i + 1]);
            }
            var phone = Phone.Start(server, rummyPort);
            phone.AppClosed = () => Environment.Exit(0);
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                var words = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
                if (words.Length == 0)
                    continue;
                try
                {
                    switch (words[0])
                    {
                        case "screen": Console.Write(phone.Screen()); break;
                        case "tap": phone.Tap(line.Trim().Substring(4)); break;
                        case "type": phone.Type(words[1], words.Length > 2 ? words[2] : ""); break;
                        case "pick": phone.Pick(words[1], int.Parse(words[2])); break;
                        case "back": phone.Back(); break;
                        case "pinch": phone.Pinch(words[1]); break;
                        case "wait": phone.Wait(int.Parse(words[1])); break;
                        case "open": phone.Open(words[1], words.Length > 2 ? words[2] : null); break;
                        case "quit": return 0;
                        default: Console.WriteLine("[host] commands: screen, tap X, type X TEXT, pick X N, back, wait MS, open Class [WORD], quit"); break;
                    }
                }
                catch (Exception ex)
                {
                    Console.WriteLine("[host] " + ex.Message);
                }
            }
            return 0;
        }
    }
}
