// Stand-in for the Android phone (not a product): the start, and a typed shell in place of the
// touch screen.
using System;

namespace AndroidHost
{
    static class Program
    {
        static int Main(string[] args)
        {
            string server = args.Length > 1 && args[0] == "--server" ? args[1] : "http://127.0.0.1:5080";
            var phone = Phone.Start(server);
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
                        case "wait": phone.Wait(int.Parse(words[1])); break;
                        case "open": phone.Open(words[1], words.Length > 2 ? words[2] : null); break;
                        case "quit": return 0;
                        default: Console.WriteLine("[host] commands: screen, tap X, type X TEXT, pick X N, back, wait MS, open Class [TEXT], quit"); break;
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
