// Stand-in for the handheld scanner (see Handheld.cs): starts the app, shows its top page as text
// and reads the user's commands from standard input, one a line.
using System;

namespace MobileScanner.Device
{
    public static class Program
    {
        public static void Main()
        {
            var handheld = new Handheld();
            handheld.Loop.Crashed = ex => Console.WriteLine("!! the app failed: " + ex.Message);
            handheld.Start(() => new App());
            Console.WriteLine(Handheld.Help);
            Console.Write(handheld.Screen());
            string line;
            while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
            {
                Console.WriteLine("> " + line);
                try
                {
                    Console.Write(line.Trim() == "help" ? Handheld.Help + Environment.NewLine : handheld.Do(line));
                }
                catch (Exception ex)
                {
                    Console.WriteLine("?? " + ex.Message);
                }
            }
            handheld.Loop.Invoke(() => handheld.App.SendSleep());
            handheld.Loop.WaitIdle();
        }
    }
}
