/*
 * Base class for commands that read their options from the process command line when constructed
 * and then run through Execute. ExecuteFromKey turns a key into the type name Instutil.Command.Cmd
 * plus the key, creates that type by reflection (which runs the parse in the constructor) and
 * calls Execute. During the parse, each argument after the executable path is split into a name
 * and a value and handed to the virtual InitParamProperties. Subclasses take their own options
 * there and pass every argument on to the base, which keeps InstallDir.
 */
using System;
using System.Windows.Forms;
using System.Security.Principal;

namespace Instutil.Command
{
    internal abstract class CmdBase
    {
        internal CmdBase()
        {
            // This runs from the base constructor, so a subclass override of InitParamProperties
            // executes before the subclass constructor body. C# field initializers run even
            // earlier, so subclass defaults such as a service name are already set and parsed
            // values replace them.
            ParseComandLine();
        }

        internal abstract void Execute();

        private string _installDir = null;
        private string _exeFilePath;
        
        protected string InstallDir
        {
            get { return _installDir; }
        }

        protected bool RunsOnAdminLevel
        {
            get
            {
                WindowsIdentity identity = WindowsIdentity.GetCurrent();
                // This is false when no identity is returned. Otherwise it is true only if the
                // current token is in the built-in Administrators role.
                return (identity != null &&
                         new WindowsPrincipal(identity).IsInRole(WindowsBuiltInRole.Administrator));

            }
        }

        protected void CheckRunAsAdamin()
        {
            // Program.Exit ends the process through Environment.Exit, so callers continue past
            // this check only when the process is elevated.
            if (!RunsOnAdminLevel)
            {
                Program.ShowError("The program must be run a administrator to execute this command!");
                Program.Exit(ExitCodes.AdminRoleRequired);
                return;
            }
        }

        protected virtual void InitParamProperties(string param, string sValue)
        {
            // The name match ignores case. A later argument with the same name overwrites an
            // earlier one.
            if (param.Equals("InstallDir", StringComparison.InvariantCultureIgnoreCase))
                _installDir = sValue;
        }

        private void ParseComandLine()
        {
            _installDir = null;

            string[] args = Environment.GetCommandLineArgs();
            // Index 0 is the executable path. It is stored and not treated as an option.
            for (int i = 0; i < args.Length; i++)
            {
                string arg = args[i];
                if (i == 0)
                {
                    _exeFilePath = arg;
                    continue;
                }

                // The split happens at the first colon only. For example, "/InstallDir:C:\Apps"
                // gives name "/InstallDir" and value "C:\Apps", keeping the drive colon.
                // "/CMD:InstallJobServer" also arrives here as name "CMD" and is ignored by the
                // base.
                var args2 = arg.Split(":".ToCharArray(), 2);
                
                string paramName = args2[0].Trim();
                if (paramName.StartsWith("/") || paramName.StartsWith("-")) 
                     paramName = paramName.Substring(1);                                              
                // An argument without a colon yields an empty value.
                string value = (args2.Length < 2) ? string.Empty : args2[1].Trim();

                InitParamProperties(paramName, value);
            }

        }

        public static void ExecuteFromKey(string key)
        {
            try
            {
                // The lookup is case-sensitive and uses no assembly name. For example, the key
                // "RemoveJobServer" resolves to Instutil.Command.CmdRemoveJobServer, while "Foo"
                // gives null and exits with UnknownCommand (3).
                Type cmdType = Type.GetType("Instutil.Command.Cmd" + key);
                if (cmdType == null)
                {
                    Program.ShowError(string.Format("Unknown command '{0}'", key));
                    Program.Exit(ExitCodes.UnknownCommand);
                    return;
                }

                // Creating the instance runs the command-line parse before Execute is called.
                CmdBase cmd = (CmdBase)Activator.CreateInstance(cmdType);
                cmd.Execute();
            }
            catch (Exception e)
            {
                // Any exception from creation or Execute is shown with the key and message, and
                // the process ends with ErrorExecutingCommand (4).
                Program.ShowError(string.Format("Unexpected error executing the command '{0}'!", key) + Environment.NewLine + e.Message);
                Program.Exit(ExitCodes.ErrorExecutingCommand);
            }
        }
    }
}
