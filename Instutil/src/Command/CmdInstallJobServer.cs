/*
 * Installs the job server Windows service by running the server executable's own install verb,
 * then creates the jobs file from a template. Execute first requires elevation, then asks for
 * confirmation unless AutoCommit was given as Yes. Only on consent does it run InstallServer
 * followed by UpdateJobsFile. The install directory is the base InstallDir with quotes stripped,
 * or the running assembly's folder when that is empty. Failures are shown in a message box and end
 * the process with ErrorInstallJobServer (7).
 */
using System;
using System.Windows.Forms;
using System.IO;
using System.Reflection;
using System.Diagnostics;
using System.ServiceProcess;
using System.Configuration.Install;

namespace Instutil.Command
{
    internal class CmdInstallJobServer : CmdBase
    {
        /// <summary>
        /// This is the default service name, replaced when SvcName is given.
        /// </summary>
        private string _svcName = "JaldetoJobServer";
        /// <summary>
        /// It is set on every AutoCommit argument. Only "Yes", in any case, makes it true, so "No",
        /// an empty value or anything else keeps the prompt.
        /// </summary>
        private bool _autoCommit;

        internal override void Execute()
        {
            CheckRunAsAdamin();

            // The condition short-circuits, so the dialog is skipped when AutoCommit is true.
            if (AutoCommit || CommitInstall())
            {
                InstallServer();
                UpdateJobsFile();
            }                
        }

        protected override void InitParamProperties(string param, string sValue)
        {
            if (param.Equals("SvcName", StringComparison.InvariantCultureIgnoreCase))
                _svcName = sValue;
            if (param.Equals("AutoCommit", StringComparison.InvariantCultureIgnoreCase))
                _autoCommit = string.Equals(sValue, "Yes", StringComparison.InvariantCultureIgnoreCase);

            // The base call is still needed so InstallDir is captured.
            base.InitParamProperties(param, sValue);
        }

        private string SvcName
        {
            get { return _svcName; }
        }

        public bool AutoCommit
        {
            get { return _autoCommit; }
        }

        private bool CommitInstall()
        {
            string msg = string.Format(@"Install the windows service?

Service name: {0}", SvcName);
            return MessageBox.Show(msg, "Install service?", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes;
        }

        private void InstallServer()
        {            
            // Only trailing quotes are removed. For example, a value of C:\App" becomes C:\App. An
            // empty or missing value falls back to the assembly folder.
            string installDir = (InstallDir ?? string.Empty).TrimEnd("\"".ToCharArray());
            if (string.IsNullOrEmpty(installDir))
                installDir = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);

            string exepath = Path.Combine(installDir, @"JobServer\Quartz.Server.exe");
            // With the default name, the arguments become "install -servicename:" plus that name
            // plus " --disabled".
            string args = string.Format("install -servicename:{0} --disabled", SvcName);
            // The return value is not needed here because a failure ends the process inside
            // CallExecutable.
            CallExecutable(exepath, args);
        }

        private bool CallExecutable(string exepath, string args)
        {
            Process p = new Process();
            p.StartInfo.FileName = exepath;
            // The executable runs with its own folder as the working directory and no window.
            // Standard output and standard error are captured.
            p.StartInfo.WorkingDirectory = Path.GetDirectoryName(exepath);
            p.StartInfo.UseShellExecute = false;
            p.StartInfo.RedirectStandardOutput = true;

            p.StartInfo.RedirectStandardError = true;
            p.StartInfo.CreateNoWindow = true;
            p.StartInfo.Arguments = args;
            p.Start();
            string txtOut = p.StandardOutput.ReadToEnd();
            // The reported text is all of standard output followed by all of standard error.
            txtOut += p.StandardError.ReadToEnd();
            const int WAIT_MSEC = 30000;
            // The wait is at most 30000 ms, that is 30 seconds.
            p.WaitForExit(WAIT_MSEC);
            // A non-zero exit code shows the executable path, the code and the captured output,
            // then ends the process.
            if (p.ExitCode != 0)
            {
                Program.ShowError(string.Format("Error installing the 'JALDETO Job Server' {0}!\r\nexit code = {1}\r\n{2}", exepath, p.ExitCode, txtOut));
                Program.Exit(ExitCodes.ErrorInstallJobServer);
                return false;
            }

            return true;
        }

        private void UpdateJobsFile()
        {
            try
            {
                string installDir = (InstallDir ?? string.Empty).TrimEnd("\"".ToCharArray());
                if (string.IsNullOrEmpty(installDir))
                    installDir = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);

                string sourceFile = Path.Combine(installDir, @"JobServer\JobsTemplate.xml");
                string destFile = Path.Combine(installDir, @"JobServer\Jobs.xml");
                // The file is generated only when Jobs.xml is missing, so an existing file is kept
                // on reinstall.
                if (!File.Exists(destFile))
                    UpdateJobsFile(sourceFile, destFile);
            }
            catch (Exception ex)
            {
                // Errors such as a missing template or an IO failure are shown with their message
                // and end the process with code 7.
                Program.ShowException("Error updating jobs file", ex);
                Program.Exit(ExitCodes.ErrorInstallJobServer);
            }
        }

        private void UpdateJobsFile(string sourceFile, string destFile)
        {
            string fileText = File.ReadAllText(sourceFile);
            // Unlike the other methods, this uses Trim, so quotes are removed at both ends. For
            // example, "C:\App" becomes C:\App.
            string installDir = (InstallDir ?? string.Empty).Trim("\"".ToCharArray());
            if (string.IsNullOrEmpty(installDir))
                installDir = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            // Every occurrence of the token is replaced. For example, ${InstallDir}\log with
            // C:\App becomes C:\App\log.
            fileText = fileText.Replace("${InstallDir}", installDir);

            File.WriteAllText(destFile, fileText);
        }
    }
}
