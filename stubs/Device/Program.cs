// Stand-in for the phone (see Phone.cs): reads commands from standard input, one per line, and
// prints the screen after each.
using System;
using System.Collections.Concurrent;
using System.Threading;

namespace PelteRix.Device
{
    public static class Program
    {
        public static int Main()
        {
            var phone = new Phone();
            phone.Start();
            Console.WriteLine(phone.Screen());

            var commands = new BlockingCollection<string>();
            new Thread(() =>
            {
                string line;
                while ((line = Console.ReadLine()) != null)
                    commands.Add(line);
                commands.CompleteAdding();
            }) { IsBackground = true }.Start();

            while (!phone.Closed)
            {
                string command;
                // Background work and timers go on while the user is idle.
                while (!commands.TryTake(out command))
                {
                    if (commands.IsCompleted)
                        return 0;
                    phone.Idle(50);
                }
                if (string.IsNullOrWhiteSpace(command) || command.TrimStart().StartsWith("#"))
                    continue;
                Console.WriteLine("> " + command);
                if (command.Trim() == "quit")
                    return 0;
                Console.WriteLine(phone.Execute(command));
            }
            Console.WriteLine("(the app has closed)");
            return 0;
        }
    }
}
