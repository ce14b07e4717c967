using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Jaldeto.DataAccess;
using Jaldeto.Facade;
using Jaldeto.WipClient;
using Client = Jaldeto.WipClient.WipClient;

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

        // The client's application object as Main makes it, made the current one, with its main window (not shown) if asked.
        public static Client NewClient(bool withMainForm = true)
        {
            var client = (Client)Activator.CreateInstance(typeof(Client), Any, null, new object[] { new string[0] }, null);
            typeof(Client).GetField("current", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, client);
            if (withMainForm)
                ((ApplicationContext)client).MainForm = new MainForm();
            return client;
        }

        // Runs the action with source as the facade's data source (the demo's), then the shipped demo source again.
        public static void WithDataSource(DataAccessBase source, Action action)
        {
            SetDataSource(source);
            try
            {
                action();
            }
            finally
            {
                SetDataSource(null);
            }
        }

        // The facade's demo data source; null makes it load the shipped demo source again.
        public static void SetDataSource(DataAccessBase source)
        {
            typeof(SystemBase).GetField("demoDataAccess", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, source);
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
