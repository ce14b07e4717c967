using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Jaldeto.Facade;
using Jaldeto.WipClient;
using Jaldeto.WipClient.Command;
using Janus.Windows.UI;
using Janus.Windows.UI.CommandBars;
using Xunit;
using Client = Jaldeto.WipClient.WipClient;

namespace Jaldeto.Tests
{
    [Collection("Demo document")] // Permissions.Current is shared with the facade tests
    public class ClientTests
    {
        /// <summary>
        /// The main form is made once and reused by every test in this class.
        /// </summary>
        private static MainForm s_Main;

        // The client's application object as Main makes it, with its main window (not shown).
        private static MainForm Main()
        {
            if (s_Main == null)
                s_Main = (MainForm)((ApplicationContext)TestEnv.NewClient()).MainForm;
            return s_Main;
        }

        // The enabled states of the menu commands after the main window's idle update.
        private static bool[] Enabled(MainForm form, params string[] keys)
        {
            // UpdateCommands normally runs on idle, which never happens without a message loop.
            TestEnv.Call(form, "UpdateCommands");
            var commands = TestEnv.Field<UICommandManager>(form, "CmdManager");
            // Only InheritableBoolean.True counts; Default and False both read as disabled.
            return keys.Select(k => commands.Commands.First(c => c.Key == k).Enabled == InheritableBoolean.True).ToArray();
        }

        // Runs the action; the message box it shows is read and closed.
        internal static string MessageOf(Action action)
        {
            string message = null;
            using (var timer = new Timer { Interval = 100 })
            {
                // The tick runs inside the message box's modal loop, which is why the action can
                // return. Without a box the result is null; with several, the last one read wins.
                timer.Tick += (s, e) => Application.OpenForms.OfType<AppMessageBox>().ToList().ForEach(box => { message = box.Message; box.Close(); });
                timer.Start();
                action();
            }
            return message;
        }

        [Fact]
        public void StartShowsMainWindowAndRefusesUnlicensedLogon()
        {
            // On a display of its own: the script reports the main window and the logon's warning, then ends the program.
            string script = Path.Combine(TestEnv.NewTempDir(), "start.sh");
            // The loop polls 120 × 0.5 s = 60 s for both windows, then kills the client started in
            // the background.
            File.WriteAllText(script, "MONO_IOMAP=all mono '" + TestEnv.Bin("Jaldeto.WipClient.exe") + "' /multiinstance &\n" +
                "for i in $(seq 120); do sleep 0.5\n" +
                "  if [ -n \"$(xdotool search --name 'no document.*Anonymous')\" ] && [ -n \"$(xdotool search --name '^Warning$')\" ]; then echo shown; break; fi\n" +
                "done\nkill $!\n");
            // The -a option makes xvfb-run pick a free display, so runs do not collide.
            var psi = new ProcessStartInfo("xvfb-run", "-a bash " + script) { UseShellExecute = false, RedirectStandardOutput = true };
            using (var p = Process.Start(psi))
            {
                string output = p.StandardOutput.ReadToEnd();
                p.WaitForExit();
                Assert.Equal("shown", output.Trim());
            }
            // Starting the client leaves its security file under the common application data
            // folder.
            Assert.True(File.Exists(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "contoso labs", "Jaldeto", "WipClient.sec")));
        }

        [Fact]
        public void CommandKeyReachesItsCommand()
        {
            Main();
            FacadeTests.Licensed();
            CmdBase.ExecuteFromKey("FileLogoff", null);
            Assert.False(Permissions.Current.IsLoggedOn);
        }

        [Fact]
        public void UnknownCommandKeyReportsNotImplemented()
        {
            Main();
            // An unknown key maps to a Cmd-prefixed class name in the command namespace, and that
            // name appears in the message.
            Assert.Equal("Command 'Jaldeto.WipClient.Command.CmdBogus' has no implementation.", MessageOf(() => CmdBase.ExecuteFromKey("Bogus", null)));
        }

        [Fact]
        public void MenuFollowsRightsOfLoggedOnUser()
        {
            MainForm form = Main();
            Permissions perms = FacadeTests.Licensed();
            Assert.Equal(new[] { true, false, true }, Enabled(form, "ExtrasAdminPlantDocs", "FileLogon", "FileLogoff"));

            // Revoking the task for group 1 has no effect until ApplyPermissions runs.
            perms.Data.Permission.FindByGroupIdTask(1, "adminPlantDocs").Granted = false;
            perms.ApplyPermissions();
            Assert.Equal(new[] { false, false, true }, Enabled(form, "ExtrasAdminPlantDocs", "FileLogon", "FileLogoff"));

            // After logoff only FileLogon stays enabled.
            perms.Logoff();
            Assert.Equal(new[] { false, true, false }, Enabled(form, "ExtrasAdminPlantDocs", "FileLogon", "FileLogoff"));
        }
    }
}
