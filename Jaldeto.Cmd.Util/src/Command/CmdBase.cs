using System;
using System.Text;
using System.Reflection;
using System.Collections.Generic;

using Obrotro.Framework;
using Jaldeto.Facade;
using Jaldeto.Facade.ImportExport;
using Jaldeto.Facade.Calculation;
using Jaldeto.Common;
using System.Security.Principal;

namespace Jaldeto.Cmd.Util.Command
{
	/// <summary>
	/// Base class for all command classes.
	/// </summary>
	abstract class CmdBase
	{
		/// <summary>
		/// Printed ahead of the help of every command found by GetAvailableCommands.
		/// </summary>
		const string CommonHelp =
@"JaldetoUtil /CMD:{Command} [/PlantGuid:{PlantGuid}] [/?|Help]

/PlantGuid:{PLantGuid}:
   The plant GUID (Global Unique Identification) of the plant document.
   If not supplied the default plant GUID as for the JALDETO client will be used.  

   Example: /PlantGuid: 5bd7c003-adbe-4b33-a837-1ac2f5feaeaf";

		string _exeFilePath;
		string _configFile;
		PlantDocumentSystem _pds;
		PlantDocument _doc;
		System.Guid _plantGuid = System.Guid.Empty;


		#region constructor

		/// <summary>
		/// Every command parses the whole command line on construction, so an invalid option can
		/// end the process even while only help is being built.
		/// </summary>
		internal CmdBase()
		{
			// This virtual dispatch runs before the derived class constructor body, so derived
			// field initializers have already run but constructor code has not.
			ParseComandLine();
		}

		#endregion

		#region private/protected properties
		/// <summary>
		/// Check if the program run with admin role
		/// </summary>
		protected bool RunsOnAdminLevel
		{
			get
			{
				WindowsIdentity id = WindowsIdentity.GetCurrent();
				if (id == null)
					return false;
				return new WindowsPrincipal(id).IsInRole(WindowsBuiltInRole.Administrator);
			}
		}

		/// <summary>
		/// returns the 'PlantDocumentSystem' object
		/// </summary>
		protected PlantDocumentSystem PDS
		{
			get
			{
				if (_pds == null)
					_pds = new PlantDocumentSystem();
				return _pds;
			}
		}

		/// <summary>
		/// Determines the plant GUID.
		/// </summary>
		protected Guid PlantGuid
		{
			get
			{
				// Guid.Empty means no /PlantGuid option was given, so the configured default plant
				// is used. An explicit empty GUID is treated the same way.
				if (_plantGuid == System.Guid.Empty)
					_plantGuid = JaldetoConfig.System.PlantGuid;

				return _plantGuid;
			}
		}

		/// <summary>
		/// Opens the plant document and returns the object
		/// </summary>
		protected PlantDocument Document
		{
			get
			{
				try
				{
					// The document is loaded once and cached; logon happens only when no session
					// exists yet.
					if (_doc == null)
					{
						if (!Permissions.Current.IsLoggedOn)
							Logon();

						_doc = PDS.LoadPlantDocument(PlantGuid);
					}
					return _doc;
				}
				catch (Exception ex)
				{
					Program.ShowException("Loading plant document failed!", ex);
					Program.Exit(ExitCodes.LoadDocumentFailed);
				}
				// Never reached in practice, because Exit ends the process; it only satisfies the
				// compiler.
				return null;
			}
		}
		#endregion private/protected properties

		#region private/protected methods
		protected void CheckRunAsAdamin()
		{
			if (!RunsOnAdminLevel)
			{
				Program.ShowError("Running the program with administrator privileges is required to execute the command!");
				Program.Exit(ExitCodes.AdminRoleRequired);
			}
		}

		/// <summary>
		/// Logon to the system
		/// </summary>
		protected void Logon()
		{
			if(!Permissions.Current.Logon(JaldetoConfig.JaldetoUtil.JaldetoUser,JaldetoConfig.JaldetoUtil.JaldetoPwd,false))
			{
				Program.ShowError("Login failed. Invalid Jaldeto username or password!");
				Program.Exit(ExitCodes.LogonFailed);
			}
		}

		/// <summary>
		/// Ables the deriver classes to handle unknown command arguments/parameter.
		/// The method must be overridden and must call the base class method for 
		/// unhandled parameters.
		/// </summary>
		/// <param name="param">The argument/parameter name, e.g. 'PlantGuid'</param>
		/// <param name="sValue">The value of the argument/parameter.</param>
		protected virtual void InitParamProperties(string param, string sValue)
		{
			// param arrives upper-cased, so these comparisons are effectively case-insensitive.
			if (param == "CFG") // Configuration file
			{
				_configFile = sValue;
			}
			else if (param == "PLANTGUID") // Plant GUID
			{
				try
				{
					_plantGuid = new System.Guid(sValue);
				}
				catch
				{
					ShowError("Invalid PlantGuid!");
					Program.Exit(ExitCodes.InvalidPlantGuid);
				}
			}
		}


		/// <summary>
		/// Parses the command line and sets the command class properties.
		/// </summary>
		private void ParseComandLine()
		{
			string[] args = Environment.GetCommandLineArgs();
			for (int i = 0; i < args.Length; i++)
			{
				string sArg = args[i];
				if (i == 0)
				{
					_exeFilePath = sArg;
				}
				else
				{
					// "/Key:value" or "-Key:value": the key is trimmed, one leading '/' or '-' is
					// removed, and a key with no colon gets an empty value.
					string[] parts = sArg.Split(new char[] { ':' }, 2);
					string sKey = parts[0].Trim();
					if (sKey.StartsWith("/") || sKey.StartsWith("-"))
						sKey = sKey.Substring(1);
					string sValue = parts.Length < 2 ? string.Empty : parts[1].Trim();

					InitParamProperties(sKey.ToUpper(), sValue);
				}
			}

		}

		#endregion private/protected methods

		#region message display

		protected void ShowException(Exception ex, string message, params object[] args)
		{
			Program.ShowException(String.Format(message, args), ex);
		}

		protected void ShowError(string message, params object[] args)
		{
			Program.ShowError(String.Format(message, args));
		}

		protected void ShowWarning(string message, params object[] args)
		{
			Program.ShowWarning(String.Format(message, args));
		}

		protected void ShowInfo(string message, params object[] args)
		{
			Program.ShowInfo(String.Format(message, args));
		}

		protected void Write(string message, params object[] args)
		{
			Program.Write(String.Format(message, args));
		}

		protected void WriteLine(string message, params object[] args)
		{
			Program.WriteLine(String.Format(message, args));
		}
		#endregion

		#region static methods
		public static void ExecuteFromKey(string key,bool showHelp)
		{
			try
			{

				// The command name is mapped to a class by naming convention: "/CMD:ListPlants"
				// resolves to CmdListPlants. The lookup is case-sensitive, and adding a command
				// only needs a new CmdXxx subclass in this namespace.
				Type type = Type.GetType("Jaldeto.Cmd.Util.Command.Cmd" + key);
				if (type == null)
				{
					Program.ShowError(String.Format("Unknown command '{0}'", key));
					Program.Exit(ExitCodes.UnknownCommand);
				}
				else
				{
					// Construction parses the command line, so parameter errors are reported here,
					// before Execute runs.
					CmdBase obj = (CmdBase)Activator.CreateInstance(type);
					if (showHelp)
						Program.WriteLine(obj.GetCommandHelp() + Environment.NewLine);
					else
						obj.Execute();
				}


			}
			catch (Exception ex)
			{
				Program.ShowException(String.Format("An unexpected error occurred during execution of command '{0}'!", key), ex);
				Program.Exit(ExitCodes.ErrorExecutingCommand);
			}

		}

		private static CmdBase[] GetAvailableCommands()
		{
			List<CmdBase> l = new List<CmdBase>();
			Type tBase = typeof(CmdBase);
			// Every CmdBase subclass must have a public parameterless constructor; otherwise
			// building the help fails.
			foreach (Type t in tBase.Assembly.GetTypes())
			{
				if (t.IsSubclassOf(tBase))
				{
					// Constructing each command runs its parameter parsing against the current
					// arguments.
					l.Add((CmdBase)Activator.CreateInstance(t));
				}
			}
			return l.ToArray();
		}

		internal static string GetCommonHelp()
		{
			StringBuilder sb = new StringBuilder();
			sb.AppendLine(CommonHelp);
			foreach(CmdBase cmd in GetAvailableCommands())
			{
				sb.AppendLine();
				sb.AppendLine(cmd.GetCommandHelp());
			}
			return sb.ToString();
		}
		#endregion static methods

		#region abstract methods

		/// <summary>
		/// Derived classes must put the excute code to this method.
		/// </summary>
		internal abstract void Execute();

		/// <summary>
		/// Returns the command related help.
		/// </summary>
		protected abstract string GetCommandHelp();

		#endregion //abstract methods

		#region protocol
		/// <summary>
		/// Do create a concatenation of all messages with message level 'Info', 
		/// 'Warning' and 'Error' as well as information about the import.
		/// </summary>
		/// <param name="res">The result object used to build the log entry.</param>
		/// <param name="iErrors">Returns the count of messages with message level 'Error'.</param>
		/// <param name="iWarnings">Returns the count of messages with message level 'Warning'.</param>
		/// <param name="iInfos">Returns the count of messages with message level 'Info'.</param>
		/// <param name="fileName">The import source.</param>
		/// <returns>A concatenation of all import messages.</returns>
		internal string BuildLogEntry(ImportResult res, string fileName, out int iErrors, out int iWarnings, out int iInfos)
		{
			StringBuilder sbWarning = new StringBuilder();
			StringBuilder sbError = new StringBuilder();
			StringBuilder sbInfo = new StringBuilder();

			iErrors = 0;
			iWarnings = 0;
			iInfos = 0;

			// Messages with any other level are neither counted nor listed.
			foreach (DataExchangeMessage mes in res.Messages)
			{
				switch (mes.Level)
				{
					case MessageLevel.Error:
						iErrors++;
						sbError.AppendLine(mes.Text);
						break;
					case MessageLevel.Warning:
						iWarnings++;
						sbWarning.AppendLine(mes.Text);
						break;
					case MessageLevel.Info:
						iInfos++;
						sbInfo.AppendLine(mes.Text);
						break;
				}
			}

			StringBuilder sb = new StringBuilder();

			// Local time in the current culture's format.
			sb.AppendFormat("{0}: ", DateTime.Now.ToString()).AppendLine();

			sb.AppendFormat("Data source: '{0}'", fileName).AppendLine();

			if (res.ResultCode == ResultCode.OK)
			{
				sb.AppendFormat("Data has been successfully queried.");
			}
			else if (res.ResultCode == ResultCode.OKWithWarnings)
			{
				sb.AppendFormat("Errors or warnings occurred when querying data!");
			}
			else if (res.ResultCode == ResultCode.Error)
			{
				sb.AppendFormat("Severe errors occurred when querying data!");
			}
			else
			{
				sb.AppendFormat("Unknown import result ({0})", res.ResultCode);
			}
			sb.AppendLine();
			sb.AppendFormat("Records: {0}", res.RecordsImported).AppendLine();
			sb.AppendFormat("Period: {0} - {1}", res.FirstDayImported.ToShortDateString(), res.LastDayImported.ToShortDateString()).AppendLine();

			// A blank line is added only when at least one message section follows.
			if (iErrors > 0 || iWarnings > 0 || iInfos > 0)
				sb.AppendLine();

			if (iErrors > 0)
			{
				sb.AppendFormat("Errors ({0}):", iErrors).AppendLine();
				sb.AppendLine(sbError.ToString());
			}

			if (iWarnings > 0)
			{
				sb.AppendFormat("Warnings ({0}):", iWarnings).AppendLine();
				sb.AppendLine(sbWarning.ToString());
			}

			if (iInfos > 0)
			{
				sb.AppendFormat("Informations ({0}):", iInfos).AppendLine();
				sb.AppendLine(sbInfo.ToString());
			}

			return sb.ToString();
		}

		/// <summary>
		/// Do create a concatenation of all messages with message level 'Info', 
		/// 'Warning' and 'Error'.
		/// </summary>
		/// <param name="res">The result object used to build the log entry.</param>
		/// <param name="fileName">The import source.</param>
		internal string BuildLogEntry(ImportResult res, string fileName)
		{
			int iErrors;
			int iWarnings;
			int iInfos;
			return BuildLogEntry(res, fileName, out iErrors, out iWarnings, out iInfos);
		}

		/// <summary>
		/// Do create a concatenation of all messages with message level 'Info', 
		/// 'Warning' and 'Error' as well as information about the calculation export.
		/// </summary>
		/// <param name="res">The result object used to build the log entry.</param>
		/// <param name="iErrors">Returns the count of messages with message level 'Error'.</param>
		/// <param name="iWarnings">Returns the count of messages with message level 'Warning'.</param>
		/// <param name="iInfos">Returns the count of messages with message level 'Info'.</param>
		internal string BuildLogEntry(CalcExportResult res, out int iErrors, out int iWarnings, out int iInfos)
		{
			StringBuilder sbWarning = new StringBuilder();
			StringBuilder sbError = new StringBuilder();
			StringBuilder sbInfo = new StringBuilder();
			iErrors = 0;
			iWarnings = 0;
			iInfos = 0;

			foreach (DataExchangeMessage mes in res.Messages)
			{
				switch (mes.Level)
				{
					case MessageLevel.Error:
						iErrors++;
						sbError.AppendLine(mes.Text);
						break;
					case MessageLevel.Warning:
						iWarnings++;
						sbWarning.AppendLine(mes.Text);
						break;
					case MessageLevel.Info:
						iInfos++;
						sbInfo.AppendLine(mes.Text);
						break;
				}
			}

			StringBuilder sb = new StringBuilder();

			// Unlike the import entry, the outcome text goes on the same line as the timestamp.
			sb.AppendFormat("{0}: ", DateTime.Now.ToString());

			if (res.ResultCode == ResultCode.OK)
			{
				sb.AppendFormat("Export of calculation results succeeded.");
			}
			else if (res.ResultCode == ResultCode.OKWithWarnings)
			{
				sb.AppendFormat("Errors or warnings occurred during export of calculation results!");
			}
			else if (res.ResultCode == ResultCode.Error)
			{
				sb.AppendFormat("A fatal error occurred during export of calculation results!");
			}
			else
			{
				sb.AppendFormat("Unknown export result ({0})", res.ResultCode);
			}
			sb.AppendLine();
			sb.AppendFormat("Records: {0}", res.RecordsExported).AppendLine();
			// Time is included because hourly periods start at full hours.
			sb.AppendFormat("Period: {0} {1} - {2} {3}", res.FirstDayExported.ToShortDateString(), res.FirstDayExported.ToShortTimeString(), res.LastDayExported.ToShortDateString(), res.LastDayExported.ToShortTimeString()).AppendLine();

			if (iErrors > 0 || iWarnings > 0 || iInfos > 0)
				sb.AppendLine();

			if (iErrors > 0)
			{
				sb.AppendFormat("Errors ({0}):", iErrors).AppendLine();
				sb.AppendLine(sbError.ToString());
			}

			if (iWarnings > 0)
			{
				sb.AppendFormat("Warnings ({0}):", iWarnings).AppendLine();
				sb.AppendLine(sbWarning.ToString());
			}

			if (iInfos > 0)
			{
				sb.AppendFormat("Infos ({0}):", iInfos).AppendLine();
				sb.AppendLine(sbInfo.ToString());
			}

			return sb.ToString();
		}


		/// <summary>
		/// Do create a concatenation of all messages with message level 'Info', 
		/// 'Warning' and 'Error'.
		/// </summary>
		/// <param name="res">The result object used to build the log entry.</param>
		internal string BuildLogEntry(CalcExportResult res)
		{
			int iErrors;
			int iWarnings;
			int iInfos;
			return BuildLogEntry(res, out iErrors, out iWarnings, out iInfos);
		}

		/// <summary>
		/// Adds an import protocol record.
		/// </summary>
		/// <param name="res">The result object used to build the log entry.</param>
		/// <param name="fileName">The import source.</param>
		internal void AddImportProtocol(ImportResult res, string fileName)
		{
			try
			{
				// Protocols are loaded before the row is added and saved right after, so a new row
				// is not written against stale protocol data.
				PDS.LoadProtocols(Document);
				Document.Protocol.AddProtocolRow("Import", DateTime.Now, 
					FWUtil.SqlAdjustDate(res.FirstDayImported), 
					FWUtil.SqlAdjustDate(res.LastDayImported),
					res.RecordsImported, 
					BuildLogEntry(res, fileName), 
					Permissions.Current.CurrentUserName);
				PDS.SaveProtocols(Document);
			}
			catch (Exception ex)
			{
				ShowException(ex, "Error creating import protocol record!");
				Program.Exit(ExitCodes.ErrorAddImportProtocol);
			}
		}

		/// <summary>
		/// Adds an calculation export protocol record.
		/// </summary>
		/// <param name="res">The result object used to build the log entry.</param>
		internal void AddCalcExportProtocol(CalcExportResult res)
		{
			try
			{
				PDS.LoadProtocols(Document);
				Document.Protocol.AddProtocolRow("CalcExport", DateTime.Now, 
					FWUtil.SqlAdjustDate(res.FirstDayExported),
					FWUtil.SqlAdjustDate(res.LastDayExported),
					res.RecordsExported, 
					BuildLogEntry(res), 
					Permissions.Current.CurrentUserName);
				PDS.SaveProtocols(Document);
			}
			catch (Exception ex)
			{
				ShowException(ex, "Error creating clculation export protocol record!");
				Program.Exit(ExitCodes.ErrorAddCalcExportProtocol);
			}
		}
		#endregion
	}
}
