using System;
using System.Diagnostics;
using System.IO;

namespace Jaldeto.Tests
{
    internal static class TestEnv
    {
        public static string Bin(string file)
        {
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, file);
        }

        public static string NewTempDir()
        {
            string dir = Path.Combine(Path.GetTempPath(), "jaldeto-test-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        public static void Xdotool(string args)
        {
            using (var p = Process.Start(new ProcessStartInfo("xdotool", args) { UseShellExecute = false, RedirectStandardError = true }))
            {
                p.StandardError.ReadToEnd();
                p.WaitForExit();
            }
        }
    }
}
