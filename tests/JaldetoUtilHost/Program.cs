using System;
using System.IO;
using System.Reflection;
using Jaldeto.Cmd.Util;
using Jaldeto.Common;
using Jaldeto.DataAccess;
using Jaldeto.Facade;

namespace Jaldeto.Tests
{
    // Runs the JaldetoUtil commands of its command line as JaldetoUtil.exe does (Program.ExecuteCommands, whose
    // failures end the process with their exit code), but behind the licence check: the shipped users are
    // licensed in memory only. The plant documents are read from the file named in args[0].
    internal static class UtilHost
    {
        private static void Main(string[] args)
        {
            var shipped = new Permissions(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "WipClient.sec"));
            var perms = new Permissions();
            perms.Data.Merge(shipped.Data);
            perms.Plant.ExpirationDate = DateTime.MaxValue;
            Permissions.Current = perms;
            typeof(SystemBase).GetField("demoDataAccess", BindingFlags.NonPublic | BindingFlags.Static)
                .SetValue(null, DataAccessBase.GetDataAccessLayer(new DataSourcePath(DataSourceType.DataFile, args[0])));
            JaldetoConfig.Load();
            typeof(ExitCodes).Assembly.GetType("Jaldeto.Cmd.Util.Program")
                .GetMethod("ExecuteCommands", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { false });
            Environment.Exit((int)ExitCodes.OK);
        }
    }
}
