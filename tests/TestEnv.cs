using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using Jaldeto.DataAccess;
using Jaldeto.Facade;

namespace Jaldeto.Tests
{
    internal static class TestEnv
    {
        private const BindingFlags Any = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        // A field of o, declared in its class or a base class, whatever its access.
        public static T Field<T>(object o, string name)
        {
            for (Type t = o.GetType(); ; t = t.BaseType)
            {
                FieldInfo f = t.GetField(name, Any);
                if (f != null)
                    return (T)f.GetValue(o);
            }
        }

        // Calls a method of o by name, whatever its access.
        public static object Call(object o, string name, params object[] args)
        {
            return o.GetType().GetMethod(name, Any).Invoke(o, args);
        }

        // Runs the action with source as the facade's data source (the demo's), then the shipped demo source again.
        public static void WithDataSource(DataAccessBase source, Action action)
        {
            FieldInfo demo = typeof(SystemBase).GetField("demoDataAccess", BindingFlags.Static | BindingFlags.NonPublic);
            demo.SetValue(null, source);
            try
            {
                action();
            }
            finally
            {
                demo.SetValue(null, null);
            }
        }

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

        public static string Xdotool(string args)
        {
            using (var p = Process.Start(new ProcessStartInfo("xdotool", args) { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true }))
            {
                string output = p.StandardOutput.ReadToEnd();
                p.StandardError.ReadToEnd();
                p.WaitForExit();
                return output;
            }
        }
    }
}
