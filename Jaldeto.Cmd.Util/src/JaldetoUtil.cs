using System;
using System.IO;
using System.Reflection;

using Jaldeto.Facade;
using Jaldeto.Common;
using Jaldeto.Cmd.Util.Command;

namespace Jaldeto.Cmd.Util
{
#if OLD_EXIT_CODES // not built: the exit codes are those of Program.cs, whose members all callers use
	/// <summary>
	/// These values are the process exit codes, so scripts that call the tool depend on them;
	/// renumbering them breaks those callers.
	/// </summary>
	enum ExitCodes
	{
		OK = 0,
		LoadPermsFailed = 1,
		InvalidConfigFile = 2,
		ErrorExecutingCommand = 3,
		UnknownCommand = 4,
		CommandArgumentsExpected = 5,
		AdminRoleRequired = 6,
		LoadDocumentFailed = 7,
		ExportDefIdRequired = 8,
		FileNameRequired = 9,
		ImportDefIdRequired = 10,
		InvalidExportDefId = 11,
		InvalidPlantGuid = 12,
		LogonFailed = 13,
		InvalidPeriod = 14,
		InvalidPeriodCount = 15,
		InvalidImportDefId = 16,
		ErrorCreatingExportProcessor = 17,
		ExportFailed = 18,
		ErrorCreatingImportProcessor = 19,
		ImportFailed = 20,
		ErrorAddImportProtocol = 21,
		ErrorAddCalcExportProtocol = 22,
		InvalidExportPeriod = 23,
		UnhandledException = 255
	}
#endif

	internal class Program
	{
		/// <summary>
		/// This path is relative to the common application data folder.
		/// </summary>
		const string PermissionFileSubDir = @"contoso labs\Jaldeto\WipClient.sec";

		private static string _assemblyProduct;

		[STAThread]
		static void Main(string[] args)
		{
			// Hooked up first so that a failure during config or permission loading still ends
			// with exit code UnhandledException.
			AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(OnUnhandledException);

			// Set before the config is loaded.
			SystemBase.ApplicationId = AssemblyProduct;
			JaldetoConfig.Load();
			LoadPermissions();
			// Returns the number of /CMD arguments; when none is given, the general help is
			// printed instead.
			if (ExecuteCommands(IsHelpRequested()) == 0)
			{
				ShowHelp();
			}

			// Every failure path calls Exit itself, so reaching this line always means success.
			Exit(ExitCodes.OK);
		}

		private static void OnUnhandledException(object sender, UnhandledExceptionEventArgs e)
		{
			ShowError("Unhandled exception!" + Environment.NewLine + e.ExceptionObject);
			Exit(ExitCodes.UnhandledException);
		}
		internal static void Exit(ExitCodes code)
		{
			Environment.Exit((int)code);
		}

		public static string AssemblyProduct
		{
			get
			{
				if (_assemblyProduct == null)
					_assemblyProduct = Helper.GetAssemblyProduct();

				return _assemblyProduct;
			}
		}


		/// <summary>
		/// Displays the program help.
		/// </summary>
		static void ShowHelp()
		{
			WriteLine(CmdBase.GetCommonHelp());
		}

		/// <summary>
		/// Determines wether the help(?) has been requested.
		///  </summary>
		static bool IsHelpRequested()
		{
			// Index 0 is the executable path, so scanning starts at 1.
			string[] args = Environment.GetCommandLineArgs();
			for (int i = 1; i < args.Length; i++)
			{
				string sArg = args[i];
				// The match is on the prefix, so "/HELPME" also counts as a help request.
				if (sArg.StartsWith("/?",StringComparison.InvariantCultureIgnoreCase) || 
					sArg.StartsWith("/HELP",StringComparison.InvariantCultureIgnoreCase) ||
					sArg.StartsWith("-?",StringComparison.InvariantCultureIgnoreCase)||
					sArg.StartsWith("-HELP",StringComparison.InvariantCultureIgnoreCase))
					return true;
			}

			return false;
		}

		/// <summary>
		/// When help is requested, each named command prints its own help instead of running.
		/// </summary>
		static int ExecuteCommands(bool showHelp)
		{
			string[] args = Environment.GetCommandLineArgs();
			int cmdCount = 0;

			for (int i = 1; i < args.Length; i++)
			{
				string sArg = args[i];
				// GetArgumentValue never returns null, so the empty-string fallback does not
				// change the result.
				string sValue = Helper.GetArgumentValue(sArg) ?? string.Empty;

				try
				{
					if (sArg.StartsWith("/CMD:", StringComparison.InvariantCultureIgnoreCase))
					{
						// Commands run in the order they appear, and the first failure ends the
						// process.
						cmdCount++;
						CmdBase.ExecuteFromKey(sValue, showHelp);
					}
				}
				catch (Exception ex)
				{
					ShowException(String.Format("Error executing command: {0}!", sArg), ex);
					Exit(ExitCodes.ErrorExecutingCommand);
				}

			}
			return cmdCount;
		}

		/// <summary>
		/// Returns the permission file
		/// </summary>
		internal static string PermissionFile
		{
			get { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), PermissionFileSubDir); }
		}

		/// <summary>
		/// Loads the Jaldeto permissions (information from client sdk sample GetPermission).
		/// </summary>
		static void LoadPermissions()
		{
			string permissionFile = PermissionFile;
			FileInfo permissionFileInfo = new FileInfo(permissionFile);
			try
			{
				// On first use, a permission file shipped next to the executable is copied to the
				// common data path, whose folder is made first. A missing source or an unwritable
				// target ends up in the catch below.
				Directory.CreateDirectory(permissionFileInfo.DirectoryName);
				if (!permissionFileInfo.Exists)
					File.Copy(Path.Combine(Path.GetDirectoryName(Helper.GetStartupPath()), permissionFileInfo.Name), permissionFile);

				Permissions.Current = new Permissions(permissionFile);
			}
			catch
			{
				ShowError("Loading permissions failed!");
				Exit(ExitCodes.LoadPermsFailed);
			}
		}

		#region message display
		enum MessageLevel
		{
			Info = 1,
			Warning,
			Error
		}

		static void ShowMessage(MessageLevel level, string message)
		{
			switch (level)
			{
				case MessageLevel.Info:
					Console.WriteLine(message);
					break;
				case MessageLevel.Warning:
					Console.WriteLine(string.Format("{0}: {1}", level, message));
					break;
				case MessageLevel.Error:
					Console.WriteLine(string.Format("{0}: {1}", level, message));
					break;
			}
		}

		internal static void ShowException(string message, Exception ex)
		{
			ShowMessage(MessageLevel.Error, message + Environment.NewLine + ex.ToString());
		}

		internal static void ShowError(string message)
		{
			// The full command line is put in front of every error so the failing call can be seen
			// in logs.
			message = Environment.CommandLine + Environment.NewLine + Environment.NewLine + message;
			ShowMessage(MessageLevel.Error, message);
		}

		internal static void ShowWarning(string message)
		{
			ShowMessage(MessageLevel.Warning, message);
		}

		internal static void ShowInfo(string message)
		{
			ShowMessage(MessageLevel.Info, message);
		}

		internal static void Write(string message)
		{
			Console.Write(message);
		}

		internal static void WriteLine(string message)
		{
			Write(message + Environment.NewLine);
		}
		#endregion




	}
}
