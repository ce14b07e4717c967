// Stand-in for Quartz.Server.exe, the job-server service host that Instutil installs (outside code
// that can't be had here). It accepts only the command line Instutil passes,
// "install -servicename:NAME --disabled", prints what it would install and exits 0; anything else
// exits 1. No service is registered.
using System;

namespace Quartz.Server
{
    internal static class Program
    {
        private static int Main(string[] args)
        {
            if (args.Length == 3 && args[0] == "install" && args[2] == "--disabled"
                && args[1].StartsWith("-servicename:") && args[1].Length > "-servicename:".Length)
            {
                Console.WriteLine("Service '{0}' installed (disabled).", args[1].Substring("-servicename:".Length));
                return 0;
            }
            Console.Error.WriteLine("Usage: Quartz.Server install -servicename:NAME --disabled");
            return 1;
        }
    }
}
