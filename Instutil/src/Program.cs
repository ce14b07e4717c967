/*
 * Entry point of a message-box driven tool. Main shows help when a help switch is present or when
 * no /CMD: argument was found. Otherwise each /CMD: argument runs in command-line order through
 * CmdBase.ExecuteFromKey, and the process finally exits with OK. Errors go through ShowError or
 * ShowException, which show a modal box, and are usually followed by Exit, which ends the process
 * at once. Each command re-reads the whole command line, so an option like SvcName applies to
 * every command in one call.
 */
using System;
using System.Windows.Forms;
using System.Configuration.Install;
using System.ServiceProcess;
using System.Management;

namespace Instutil
{
    internal static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            // The condition short-circuits, so a help switch skips every command. A return of zero
            // means no /CMD: argument was seen, which also shows help.
            if (IsHelpRequested() || ExecuteCommands() == 0)
                ShowHelp();

            // This is reached only when no command ended the process earlier.
            Exit(ExitCodes.OK);                
        }

        internal static void Exit(ExitCodes code)
        {
            // The enum value is the numeric exit code. For example, UnknownCommand exits with 3.
            Environment.Exit((int) code);
        }

        static void ShowHelp()
        {
            string txtHelp = 
@"Instutil [options]

/CMD:InstallJobServer [/SvcName:<ServiceName>] [/InstallDir:<InstallDir>] [/AutoCommit:<Yes|No>]
    Installs the 'JALDETO Job-Server' windows service. 
    
    /SvcName:<ServiceName>
        Optional name of the windows service. The default is 'JaldetoJobServer'. 

    /InstallDir:<InstallDir>
        Optional specification of the JALDETO installation  directory.
        If not specified the execution directory of the program (biomabutil.exe) applies.            

    /AutoCommit:<Yes|No>
        Optional indication if the user will be prompted for confirmation.
        The default is 'Yes'.          

    Administrator privileges are required to perform this command.
                        
/CMD:RemoveJobServer [/SvcName:<ServiceName>] [/AutoCommit:<Yes|No>]
    Removes the 'JALDETO Job-Server' windows service. 
    
    /SvcName:<ServiceName>
        Optional name of the windows service. The default is 'JaldetoJobServer'. 

    /AutoCommit:<Yes|No>
        Optional indication if the user will be prompted for confirmation.
        The default is 'Yes'.          

    Administrator privileges are required to perform this command.
";
            MessageBox.Show(txtHelp, "Help");
        }

        static bool IsHelpRequested()
        {
            string[] args = Environment.GetCommandLineArgs();
            // The loop starts at 1 to skip the executable path.
            for (int i = 1; i < args.Length; i++)
            {
                string arg = args[i];

                // The test is a case-insensitive prefix check, so "/helpme" or "-?x" also count as
                // help.
                if (arg.StartsWith("/?", StringComparison.InvariantCultureIgnoreCase) ||
                     arg.StartsWith("/HELP", StringComparison.InvariantCultureIgnoreCase) ||
                     arg.StartsWith("-?", StringComparison.InvariantCultureIgnoreCase) ||
                     arg.StartsWith("-HELP", StringComparison.InvariantCultureIgnoreCase))
                    return true;
            }

            return false;
        }

        static int ExecuteCommands()
        {
            string[] args = Environment.GetCommandLineArgs();
            int nCmdCount = 0;
            for (int i = 1; i < args.Length; i++)
            {
                string arg = args[i];

                // For example, "/CMD:InstallJobServer" yields "InstallJobServer". The value is
                // computed for every argument but used only for commands.
                string value = Util.GetArgumentValue(arg) ?? string.Empty;
 
                try
                {
                    // Only the "/CMD:" prefix is recognized; "-CMD:" is not.
                    if (arg.StartsWith(@"/CMD:", StringComparison.InvariantCultureIgnoreCase))
                    {
                        nCmdCount++;
                        Command.CmdBase.ExecuteFromKey(value);
                    }
                }
                catch
                {
                    // An exception that escapes the command shows the raw argument and exits with
                    // ErrorExecutingCommand (4).
                    ShowError(string.Format("Error executing command: {0}!", arg));
                    Exit(ExitCodes.ErrorExecutingCommand);
                }
            }

            return nCmdCount;
        }

        private enum MessageLevel
        {
            Info,
            Warning,
            Error
        }

        static void ShowMessage(IWin32Window owner, MessageLevel level, string message)
        {
            string txtMessage = message;
            string txtCaption;
            MessageBoxButtons btn = MessageBoxButtons.OK;
            MessageBoxIcon ico;

            // Error and Warning get their own caption and icon. Any other level is shown as
            // information.
            if (level == MessageLevel.Error)
            {
                txtCaption = "Error";
                ico = MessageBoxIcon.Error;
            }
            else if (level == MessageLevel.Warning)
            {
                txtCaption = "Warning";
                ico = MessageBoxIcon.Warning;
            }
            else
            {
                txtCaption = "Information";
                ico = MessageBoxIcon.Information;
            }

            // A null owner shows the box without a parent window.
            MessageBox.Show(owner, txtMessage, txtCaption, btn, ico);           
        }

        internal static void ShowException(string message, Exception ex)
        {
            // The detail is placed on its own line after an arrow, for example "Error updating
            // jobs file" followed by "   -> " and the exception message.
            string txtMessage = message + Environment.NewLine + "   -> " + ex.Message;
            ShowMessage(null, MessageLevel.Error, txtMessage);
        }

        internal static void ShowError(string message)
        {
            // The full command line and a blank line come before the message, so the box shows
            // which invocation failed.
            message = Environment.CommandLine + Environment.NewLine + Environment.NewLine + message;
            ShowMessage(null, MessageLevel.Error, message);
        }

        internal static void ShowWarning(string message)
        {
            ShowMessage(null, MessageLevel.Warning, message);
        }

        internal static void ShowInfo(string message)
        {
            ShowMessage(null, MessageLevel.Info, message);
        }
    }
}
