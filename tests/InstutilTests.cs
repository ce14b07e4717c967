using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using Xunit;

namespace Jaldeto.Tests
{
    public class InstutilTests
    {
        // Instutil.exe as a user starts it (Mono, Xvfb); every message box it shows is answered with Enter and its
        // title added to boxes.
        private static int RunInstutil(string args, List<string> boxes = null)
        {
            // The path is quoted so that a bin folder with spaces still arrives as one argument.
            var psi = new ProcessStartInfo("mono", "\"" + TestEnv.Bin("Instutil.exe") + "\" " + args) { UseShellExecute = false };
            // MONO_IOMAP=all makes Mono map Windows-style paths (backslashes, any case) onto the
            // file system.
            psi.EnvironmentVariables["MONO_IOMAP"] = "all";
            var seen = new HashSet<string>();
            using (var p = Process.Start(psi))
            {
                // A box answered may still stand at the next look: each title counts once a run.
                while (!p.WaitForExit(500))
                {
                    // Matches only windows titled exactly Error, Help, Warning or Information,
                    // focuses the match and presses Return. The result is empty when no box is
                    // open.
                    string title = TestEnv.Xdotool("search --name \"^(Error|Help|Warning|Information)$\" getwindowname windowfocus --sync key Return").Trim();
                    if (title.Length > 0 && seen.Add(title) && boxes != null)
                        boxes.Add(title);
                }
                // Read only after WaitForExit has returned true, so the exit code is set.
                return p.ExitCode;
            }
        }

        private static string MakeInstallDir(params string[] files)
        {
            string dir = TestEnv.NewTempDir();
            // Mirrors the install layout: the job server files sit in a JobServer subfolder.
            Directory.CreateDirectory(Path.Combine(dir, "JobServer"));
            foreach (string f in files)
                File.Copy(TestEnv.Bin(Path.Combine("JobServer", f)), Path.Combine(dir, "JobServer", f));
            return dir;
        }

        [Fact]
        public void InstallJobServerWritesJobsFileWithInstallDir()
        {
            string dir = MakeInstallDir("Quartz.Server.exe", "JobsTemplate.xml");
            Assert.Equal(0, RunInstutil("/CMD:InstallJobServer /InstallDir:" + dir + " /AutoCommit:Yes"));
            string jobs = File.ReadAllText(Path.Combine(dir, "JobServer", "Jobs.xml"));
            // ${InstallDir} in the template is replaced by the install directory and joined with a
            // backslash.
            Assert.Contains(dir + "\\JaldetoUtil.exe", jobs);
            Assert.DoesNotContain("${InstallDir}", jobs);
        }

        [Fact]
        public void FailingJobServerOrMissingJobsTemplateGivesErrorInstallJobServer()
        {
            // The host refuses an empty service name: its exit code is not 0, so no Jobs.xml is written.
            string dir = MakeInstallDir("Quartz.Server.exe", "JobsTemplate.xml");
            // An empty /SvcName: makes the job server fail, and Instutil ends with 7.
            Assert.Equal(7, RunInstutil("/CMD:InstallJobServer /SvcName: /InstallDir:" + dir + " /AutoCommit:Yes"));
            Assert.False(File.Exists(Path.Combine(dir, "JobServer", "Jobs.xml")));

            dir = MakeInstallDir("Quartz.Server.exe");
            // A missing JobsTemplate.xml ends with the same exit code, 7.
            Assert.Equal(7, RunInstutil("/CMD:InstallJobServer /InstallDir:" + dir + " /AutoCommit:Yes"));
        }

        [Fact]
        public void HelpIsShownWhenAskedForOrWithoutCommand()
        {
            var boxes = new List<string>();
            Assert.Equal(0, RunInstutil("/?", boxes));
            Assert.Equal(0, RunInstutil("", boxes));
            // The titles seen are tracked per run, so each of the two runs adds its own Help.
            Assert.Equal(new[] { "Help", "Help" }, boxes);
        }

        [Fact]
        public void UnknownCommandGivesUnknownCommand()
        {
            // Exit code 3 means an unknown command.
            Assert.Equal(3, RunInstutil("/CMD:Bogus"));
        }
    }
}
