/*
 * Runs a calculated-value export for one export definition over a time window that ends at the
 * current hour, day or month boundary. Command-line values reach InitParamProperties during the
 * base constructor. DoCalcExport then checks the definition id, finds the definition row in the
 * plant document, creates and initialises a processor for the definition's type, sets the optional
 * destination file and builds the window. While Export runs, Progress events print dots. The
 * result is shown, optionally written as a protocol row, and an Error result ends the process with
 * ExportFailed. Each failed check calls Program.Exit, which ends the process, so later steps do
 * not run on bad values.
 */
using System;

using Jaldeto.Facade;
using Jaldeto.Facade.Calculation;
using Jaldeto.Facade.ImportExport;
using Jaldeto.Common;
using Obrotro.Framework;


namespace Jaldeto.Cmd.Util.Command
{
	class CmdCalcExport : CmdBase
	{
		/// <summary>
		/// Unit of the export window; the enum's default value is Hours, so a missing /Period gives
		/// hours.
		/// </summary>
		enum TotalPeriod
		{
			Hours,
			Days,
			Weeks,
			Months
		}

		/// <summary>
		/// -1 marks "not given", and DoCalcExport rejects any negative id. Field initialisers run
		/// before the base constructor parses the command line, so these defaults are already set
		/// when InitParamProperties overwrites them.
		/// </summary>
		int _exportDefId = -1;
		string _fileName;
		int _periodCount = 1;
		TotalPeriod _period;
		bool _addProtocol;
		/// <summary>
		/// Count of tenths of progress already printed as dots; reset to zero before each export.
		/// </summary>
		int _progress;

		#region overridden method
		/// <summary>
		/// The base class passes keys in upper case, and these comparisons ignore case, so they
		/// still match. Every key, whether handled here or not, is also passed to the base method
		/// so CFG and PLANTGUID are still read.
		/// </summary>
		protected override void InitParamProperties(string param, string sValue)
		{

			if (String.Equals(param,"ExportDefId",StringComparison.InvariantCultureIgnoreCase))
			{
				try
				{
					_exportDefId = Convert.ToInt32(sValue);
				}
				catch
				{
					ShowError("Invalid ExportDefId!");
					Program.Exit(ExitCodes.InvalidExportDefId);
				}
			}
			else if (String.Equals(param, "PeriodCount", StringComparison.InvariantCultureIgnoreCase))
			{
				try
				{
					_periodCount = Convert.ToInt32(sValue);
					// A zero or negative count takes the same error path as unparsable text and
					// ends with InvalidPeriodCount.
					if (_periodCount < 1) throw new ArgumentOutOfRangeException("PeriodCount");
				}
				catch
				{
					ShowError("Invalid period count!");
					Program.Exit(ExitCodes.InvalidPeriodCount);
				}
			}  
			else if (String.Equals(param, "Period", StringComparison.InvariantCultureIgnoreCase))
			{
				try
				{
					// Enum.Parse also accepts numeric text, so /Period:7 passes here and is only
					// rejected later by the else branch of BuildTotalPeriod.
					_period = (TotalPeriod) Enum.Parse(typeof(TotalPeriod), sValue, true);
				}
				catch
				{
					ShowError("Invalid period!");
					Program.Exit(ExitCodes.InvalidPeriod);
				}
			}
			else if (String.Equals(param, "FileName", StringComparison.InvariantCultureIgnoreCase))
			{
				_fileName = sValue;
			}
			else if (String.Equals(param, "AddProtocol", StringComparison.InvariantCultureIgnoreCase))
			{
				// Only "Yes", in any case, turns protocol writing on; any other value, or none,
				// leaves it off.
				_addProtocol = String.Equals(sValue, "Yes", StringComparison.InvariantCultureIgnoreCase);
			}
			base.InitParamProperties(param, sValue);
		}


		protected override string GetCommandHelp()
		{
			return
@"/CMD:CalcExport
   Executes an export of calculated values using the specified export
   definition.

   /ExportDefId:{ID}
   The export definition id. The command 'ListExportDefs' can be used
   to query the id.

   [/FileName:{ExportFileName}]
   The export file name. If not specified the default destination of
   the export definition will be used.
   
   [/PeriodCount:{n}]
   Count of periods used to calculate the total export period.
   The default is 1.

   [/Period:{Hours|Days|Weeks|Months}]
   The period used to calculate the total export period.
   The default is hours.

   [/AddProtocol:{Yes|No}]
   Indicates whether the import protocol will be added to the database.
   The default is 'No'. 

   Example: Export calculation results of the last 14 Days. The export
            definition specifies the format and the calculation steps.
            Use double quotes ("") to encapsulate file name with blanks. 

   JaldetoUtil /CMD:CalcExport /ExportDefId:1 /FileName:""C:\Temp\my output file name.csv"" /PeriodCount:14 /Period:Days";
			
		}

		#endregion

		internal override void Execute()
		{
			DoCalcExport();
		}

		private void DoCalcExport()
		{
			string msg;
			if (_exportDefId < 0)
			{
				msg = "No export definition id (ExportDefId) specified!";
				ShowError(msg);
				Program.Exit(ExitCodes.InvalidExportDefId);
			}

			PlantData.ExportDefinitionRow defRow = Document.ExportDefinition.FindByExportDefId(_exportDefId);

			if (defRow == null)
			{
				msg = String.Format("Export definition with ExportDefId = {0} not found!", _exportDefId);
				ShowError(msg);
				Program.Exit(ExitCodes.InvalidExportDefId);
			}

			ICalcExport exportProcessor = GetCalcExportProcessor(defRow);
			if (exportProcessor == null)
			{
				msg = "Creating export processor failed!";
				ShowError(msg);
				Program.Exit(ExitCodes.InvalidExportDefId);
			}
			//
			// the data source must be specified after the definition
			//
			SetCalcExportSource(exportProcessor);

			// The window is computed from the clock at this moment, after the processor is ready
			// and before Export starts.
			Period totalPeriod = BuildTotalPeriod();

			try
			{
				_progress = 0;
				exportProcessor.Progress += new ProgressEventHandler(exportProcessor_Progress);
				Write("Calculation and export...");

				CalcExportResult res = exportProcessor.Export(totalPeriod.FirstDate, totalPeriod.LastDate);
				WriteLine(" OK");
				WriteLine("");

				ShowResult(res);
				// The protocol is written before the Error check below, so a failed export is
				// still recorded when /AddProtocol:Yes is given.
				if (_addProtocol)
					AddCalcExportProtocol(res);
				if (res.ResultCode == ResultCode.Error)
					Program.Exit(ExitCodes.ExportFailed);

			}
			catch (Exception ex)
			{
				ShowException(ex, "Export failed!");
				Program.Exit(ExitCodes.ExportFailed);
			}
			finally
			{
				exportProcessor.Progress -= new ProgressEventHandler(exportProcessor_Progress);
			}

		}

		/// <summary>
		/// Shows the export result.
		/// </summary>
		private void ShowResult(CalcExportResult res)
		{
			// The same log text built for the protocol is printed; only the message level depends
			// on the result code.
			string msg = BuildLogEntry(res);

			if (res.ResultCode == ResultCode.OK)
			{
				Program.ShowInfo(msg);
			}
			else if (res.ResultCode == ResultCode.OKWithWarnings)
			{
				Program.ShowWarning(msg);
			}
			else if (res.ResultCode == ResultCode.Error)
			{
				Program.ShowError(msg);

			}
			else
			{
				Program.ShowError(String.Format("Unknown result code ({0})!", res.ResultCode));
			}
		}

		/// <summary>
		/// Calculates a total export period.
		/// </summary>
		private Period BuildTotalPeriod()
		{
			// The window end is cut back to the current boundary, so the running hour, day or
			// month is left out. At 14:37 with Hours and a count of 3, the window is 11:00 to
			// 14:00 today. With Days and 14, it runs from midnight 14 days ago to midnight today.
			// Weeks is 7 days per count, not calendar weeks. Months ends on the 1st of this month
			// and starts that many months earlier.
			DateTime dFirst = DateTime.MinValue;
			DateTime dLast = DateTime.MinValue;
			DateTime dNow = DateTime.Now;

			if (_period == TotalPeriod.Hours)
			{
				dLast = new DateTime(dNow.Year, dNow.Month, dNow.Day, dNow.Hour, 0, 0);
				dFirst = dLast.AddHours(-1 * _periodCount);
			}
			else if (_period == TotalPeriod.Days)
			{
				dLast = new DateTime(dNow.Year, dNow.Month, dNow.Day, 0, 0, 0);
				dFirst = dLast.AddDays(-1 * _periodCount);
			}
			else if (_period == TotalPeriod.Weeks)
			{
				dLast = new DateTime(dNow.Year, dNow.Month, dNow.Day, 0, 0, 0);
				dFirst = dLast.AddDays(-7 * _periodCount);
			}
			else if (_period == TotalPeriod.Months)
			{
				dLast = new DateTime(dNow.Year, dNow.Month, 1, 0, 0, 0);
				dFirst = dLast.AddMonths(-1 * _periodCount);
			}
			else
			{
				ShowError("Invalid export period!");
				Program.Exit(ExitCodes.InvalidExportPeriod);
			}
			return new Period(dFirst, dLast);
		}

		/// <summary>
		/// Shows Export progress
		/// </summary>
		private void exportProcessor_Progress(object sender, ProgressEventArgs args)
		{
			// Progress is scaled to tenths. Going from 0.35 to 0.5 gives p of 3 and then 5, which
			// prints three dots and then two more. Steps smaller than a tenth print nothing until
			// the next tenth is reached.
			int p = (int)(args.Progress * 10);
			if (p > _progress)
			{
				Write(new string('.', p - _progress));
				_progress = p;
			}
		}

		private void SetCalcExportSource(ICalcExport exportProcessor)
		{
			// Processors that cannot write to a chosen file keep their own destination, and
			// /FileName is ignored for them.
			if (!exportProcessor.CanSelectDataDestinationFile)
				return;

			// Without /FileName the destination is set to empty rather than left as the processor
			// had it.
			exportProcessor.DataDestination = string.Empty;

			if (!String.IsNullOrEmpty(_fileName))
				exportProcessor.DataDestination = _fileName;
		}



		private ICalcExport GetCalcExportProcessor(PlantData.ExportDefinitionRow row)
		{
			if (row == null)
				return null;

			ICalcExport processor = null;

			try
			{
				ModuleManager mgr = new ModuleManager();
				// The processor is picked by the definition's ExportDefType. A null result skips
				// Init and is returned for DoCalcExport to report.
				processor = mgr.CreateCalcExportProcessor(row.ExportDefType);
				if (processor != null)
					processor.Init(Document, row);
			}
			catch (Exception ex)
			{
				ShowException(ex, "Error creating export processor '{0}'!", row.ExportDefType);
				Program.Exit(ExitCodes.ErrorCreatingExportProcessor);
			}
			return processor;
		}
	}
}
