/*
 * Base for exports that run the 2012 report calculation for one configured oven line and hand the
 * results to a derived class that writes them out. A host calls Init first, which stores the plant
 * document and export definition and loads the configuration from the definition's bytes or from
 * defaults. Export then checks the derived class's permissions and the oven line, runs the
 * calculator over the requested period and passes its data to ExportData. Derived classes share
 * the helpers here for culture-aware number and date formatting, separator quoting, building
 * output file names from tokens and reading one value per period. Calculator progress is relayed
 * to the host's Progress subscribers, and a cancel from them is passed back to the calculator.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Windows.Forms;

using Obrotro.Framework;

using Jaldeto.Common;
using Jaldeto.Common.DataSetCSV;
using static Jaldeto.Common.PlantData;
using Jaldeto.Facade;
using Jaldeto.Facade.Calculation;
using Jaldeto.Facade.ImportExport;
using Jaldeto.Reports;

namespace Jaldeto.DataExchange.CalcExport
{
    /// <summary>
    /// This is the base class for all exports that export calculated values.
    /// The derived concrete export implementations will calculate results
    /// available by the reports and the export result.
    /// </summary>
    abstract class Export : ICalcExport
    {
        /// <summary>
        /// An event of this type will be fired while calculating
        /// for showing the progress.
        /// </summary>
        private ProgressEventHandler m_Progress;

        /// <summary>
        /// The plant document.
        /// </summary>
        internal PlantDocument m_PlantDoc;

        /// <summary>
        /// The export definition.
        /// </summary>
        internal ExportDefinitionRow m_ExportDefRow;

        /// <summary>
        /// The export-specific configuration that can be edited here and by the
        /// managment interface.
        /// </summary>
        internal CalcExportConfig m_Config = new CalcExportConfig();

        private CalcExportResult m_Result = new CalcExportResult();

        /// <summary>
        /// This member gets set by Init().
        /// </summary>
        private bool m_bIsInitialized;

        /// <summary>
        /// Culture built from the configured language code on first use of Culture and cached; a
        /// later change of the code is not picked up by this instance.
        /// </summary>
        private CultureInfo m_Culture;

        /// <summary>
        /// Output path pattern. Init sets it from the configuration's default destination, the
        /// DataDestination setter can replace it, and BuildFileName reads it through the interface.
        /// </summary>
        private string m_OutputFileName;

        #region abstract
        /// <summary>
        /// Used to identify file sources that are supported.
        /// </summary>
        internal abstract string SupportedFileExtensions
        {
            get;
        }

        internal abstract bool HasConfigString
        {
            get;
        }

        internal abstract string Name
        {
            get;
        }

        internal abstract string Description
        {
            get;
        }

        /// <summary>
        /// Exports the calculated and reconciled values
        /// to the destination described in the config string
        /// of the export definitions.
        /// </summary>
        /// <param name="res">Result object.</param>
        /// <param name="repData">The reportData object passed to the export</param>
        /// <param name="calc">The calculator object</param>
        /// <returns>The result object. If the export failed,
        /// 'CalcExportResult.Messages' provides more information.</returns>
        internal abstract CalcExportResult ExportData(CalcExportResult res, ReportLineData repData, ReportCalculator2012 calc);

        /// <summary>
        /// The derived classes add an error message and set Error on the result when the current
        /// user lacks the right; the return value tells CalculateAndExport whether to go on.
        /// </summary>
        internal abstract bool CheckPermissions(CalcExportResult res);
        #endregion

        #region internal
        /// <summary>
        /// This function must be called to initialize the export processor before any
        /// other function is used.
        /// </summary>
        /// <param name="doc">The instance of the Plant document.</param>
        /// <param name="exportDefRow">The definition of the configured export that rows from table 'Export definitions'.</param>
        /// <returns>True if the initialization succeeded, false if it failed.</returns>
        private bool Init(PlantDocument doc, ExportDefinitionRow exportDefRow)
        {
            // Both arguments are required, and a null one throws rather than making the method
            // return false.
            if (doc == null)
                throw new ArgumentNullException("doc", "The plant document must not be null!");

            if (exportDefRow == null)
                throw new ArgumentNullException("exportDefRow", "The export definition row must not be null!");

            m_PlantDoc = doc;
            m_ExportDefRow = exportDefRow;

            // A definition without stored configuration starts from defaults; stored bytes go
            // through DeSerializeConfig, which itself falls back to defaults on data it cannot
            // read.
            if (m_ExportDefRow.IsConfigNull())
                m_Config.ApplyDefaults();
            else
                DeSerializeConfig(m_ExportDefRow.Config);

            // DataDestination starts as the configured default destination; a host may replace it
            // afterwards.
            m_OutputFileName = m_Config.DefDataDest;
            m_bIsInitialized = true;

            return m_bIsInitialized;
        }

        /// <summary>
        /// Writes the configuration as XML into memory and returns the bytes, or null after tracing
        /// the exception if writing fails; SaveConfig relies on that null.
        /// </summary>
        internal byte[] SerializeConfig()
        {
            byte[] ret = null;
            try
            {
                using (MemoryStream ms = new MemoryStream())
                {
                    m_Config.WriteXml(ms);
                    ret = ms.ToArray();
                    ms.Close();
                }
            }
            catch (Exception ex)
            {
                FWTrace.TraceException(ex, "Error serializing export configuration!");
            }
            return ret;
        }

        /// <summary>
        /// Replaces the configuration with the one read from XML bytes; null bytes or bytes that
        /// cannot be read lead to the defaults instead.
        /// </summary>
        internal void DeSerializeConfig(byte[] config)
        {
            if (config == null)
            {
                m_Config.ApplyDefaults();
                return;
            }

            try
            {
                using (MemoryStream ms = new MemoryStream(config))
                {
                    // Clearing first keeps rows of the previous configuration from mixing with the
                    // ones being read.
                    m_Config.Clear();
                    m_Config.ReadXml(ms);
                    ms.Close();
                }

            }
            catch (Exception ex)
            {
                FWTrace.TraceException(ex, "Error creating export configuration from serialized data!");
                m_Config.ApplyDefaults();
            }
        }

        private bool ShowConfigDialog(PlantDocument doc, object owner)
        {
            // Init must have run, because the dialog is built on this instance and works on its
            // loaded configuration.
            if (!m_bIsInitialized)
            {
                throw new InvalidOperationException("The interface must be initialized before calling 'ShowConfigDialog()'!");
            }

            DialogResult result;
            using (ExportConfigForm dlg = new ExportConfigForm(this))
            {
                // The owner becomes the dialog's parent only when it is a Windows Forms window;
                // anything else, including null, shows a dialog without an owner.
                if (owner is IWin32Window)
                    result = dlg.ShowDialog((IWin32Window)owner);
                else
                    result = dlg.ShowDialog();
            }
            return (result == DialogResult.OK);
        }

        /// <summary>
        /// Stores the serialized configuration in the export definition row; if serialization
        /// fails, the row keeps its old bytes and false is returned.
        /// </summary>
        internal bool SaveConfig()
        {
            byte[] config = SerializeConfig();
            if (config == null)
                return false;
            else
            {
                m_ExportDefRow.Config = config;
                return true;
            }
        }
        #endregion

        #region protected
        protected CultureInfo Culture
        {
            get
            {
                if (m_Culture == null)
                    m_Culture = new CultureInfo(m_Config.LangCode);
                return m_Culture;
            }
        }

        protected string Format(DateTime dt)
        {
            return dt.ToString(m_Config.DateFormat, Culture);
        }

        protected string Format(double d)
        {
            // Values at or beyond the double extremes, the infinities and NaN all give an empty
            // string, since every comparison with NaN is false. The Get...Value methods return NaN
            // for a missing value, so such a value becomes an empty field.
            if ((d > Double.MinValue) && (d < Double.MaxValue))
                return d.ToString(m_Config.NumberFormat, Culture);

            return string.Empty;
        }

        /// <summary>
        /// Wraps the value in double quotes only when it contains the separator; with separator ';'
        /// the text 1;5 is quoted, while 1,5 is written as it is.
        /// </summary>
        protected static string QuoteIfContains(string value, string sep)
        {
            return value.Contains(sep) ? "\"" + value + "\"" : value;
        }

        protected string BuildFileName(string sheet)
        {
            // A destination set through the interface takes precedence; an empty one falls back to
            // the configured default.
            string fileName = ((ICalcExport)this).DataDestination;
            if (string.IsNullOrEmpty(fileName))
                fileName = m_Config.DefDataDest;

            // This is checked before token replacement, which removes the ${sheet} token; when the
            // pattern has no sheet token, the sheet name is appended to the file name further
            // down.
            bool isSheetSet = (fileName.IndexOf("${sheet}") >= 0);

            // Each call reads the clock once, so all time tokens within one name agree, while
            // separate calls can produce different times.
            DateTime now = DateTime.Now;
            System.Collections.Generic.Dictionary<string, string> dict = new System.Collections.Generic.Dictionary<string, string>();
            // The export name and the oven line key go through BuildValidFileName before they are
            // inserted into the path.
            dict.Add("name", FileSystem.BuildValidFileName(m_ExportDefRow.Name));
            dict.Add("line", FileSystem.BuildValidFileName(m_Config.OvenLine));
            dict.Add("sheet", sheet ?? "");
            dict.Add("date", now.ToString("yyMMdd"));
            dict.Add("time", now.ToString("HHmmss"));
            dict.Add("yy", now.ToString("yy"));
            dict.Add("yyyy", now.ToString("yyyy"));
            dict.Add("MM", now.ToString("MM"));
            dict.Add("dd", now.ToString("dd"));
            dict.Add("HH", now.ToString("HH"));
            dict.Add("mm", now.ToString("mm"));
            dict.Add("ss", now.ToString("ss"));
            dict.Add("fff", now.ToString("fff"));
            fileName = StringUtil.ReplaceTokens(fileName, dict);

            // A name without a folder is taken as relative to the current folder.
            string directory = Path.GetDirectoryName(Path.GetFullPath(fileName));
            string extension = Path.GetExtension(fileName);
            string name = Path.GetFileNameWithoutExtension(fileName);
            // For example, the pattern exp_${line} with line L1 and sheet Temps has no sheet token
            // and no extension, so it becomes exp_L1 (Temps).csv in the current folder.
            if (!isSheetSet && !string.IsNullOrEmpty(sheet))
                name = string.Format("{0} ({1})", name, sheet);
            if (string.IsNullOrEmpty(extension))
                extension = ".csv";

            // The whole name and the directory are made valid again after the sheet text and the
            // default extension were added.
            name = FileSystem.BuildValidFileName(name + extension);
            directory = FileSystem.BuildValidPath(directory);
            return Path.Combine(directory, name);
        }

        protected string BuildFileName()
        {
            return BuildFileName(null);
        }

        /// <summary>
        /// Reads one reconciled value. For the total period it takes the AVG of the parameter's row
        /// in CommonNLDR; otherwise it takes the parameter's column in the CalcResultNldr row dated
        /// on the period's last day. An empty period, an unknown parameter, a missing row or a
        /// non-double cell such as DBNull gives NaN.
        /// </summary>
        protected double GetReconciledValue(ReportLineData lineData, Period period, string paramKey, bool isTotalPeriod)
        {
            object val = DBNull.Value;
            if (period != Period.Empty)
            {
                if (isTotalPeriod)
                {
                    ReportLineData.CommonNLDRRow common = lineData.CommonNLDR.FindByKey(paramKey);
                    if (common != null)
                        val = common.AVG;
                }
                else if (ReportLineData.ContainsColumn(lineData.CalcResultNldr, paramKey))
                {
                    ReportLineData.CalcResultNldrRow row = lineData.CalcResultNldr.FindByDate(period.LastDate);
                    if (row != null)
                        val = row[paramKey];
                }
            }
            return (val is double) ? (double)val : double.NaN;
        }

        /// <summary>
        /// Same lookup as GetReconciledValue, but it reads the input tables Common and CalcResult.
        /// </summary>
        protected double GetInputValue(ReportLineData lineData, Period period, string paramKey, bool isTotalPeriod)
        {
            object val = DBNull.Value;
            if (period != Period.Empty)
            {
                if (isTotalPeriod)
                {
                    ReportLineData.CommonRow common = lineData.Common.FindByKey(paramKey);
                    if (common != null)
                        val = common.AVG;
                }
                else if (ReportLineData.ContainsColumn(lineData.CalcResult, paramKey))
                {
                    ReportLineData.CalcResultRow row = lineData.CalcResult.FindByDate(period.LastDate);
                    if (row != null)
                        val = row[paramKey];
                }
            }
            return (val is double) ? (double)val : double.NaN;
        }
        #endregion

        #region private
        #region Calculate and Export
        /// <summary>
        /// Runs one export request in order: permissions, oven line lookup, calculation, then the
        /// derived ExportData. Calculation and export exceptions are caught and reported in the
        /// returned result.
        /// </summary>
        private CalcExportResult CalculateAndExport(DateTime startDate, DateTime lastDate)
        {
            CalcExportResult res = new CalcExportResult();

            #region CheckPermissions
            // A permission failure returns early, carrying the messages the derived class added.
            if (!CheckPermissions(res))
                return res;
            #endregion

            #region Check OvenLine
            // A missing or unknown oven line sets Error and ends the export before the calculation.
            if (string.IsNullOrEmpty(m_Config.OvenLine))
            {
                res.ResultCode = ResultCode.Error;
                res.AddMessage(MessageLevel.Error, "An oven line must be selected before executing the export!");
            }

            OvenLine oven = new OvenLines(m_PlantDoc).FindByKey(m_Config.OvenLine);
            if (oven == null)
            {
                res.ResultCode = ResultCode.Error;
                res.AddMessage(MessageLevel.Error, "The plant document doesn’t contain an oven line with the key '{0}'!", m_Config.OvenLine);
                return res;
            }
            #endregion

            Period period = new Period(startDate, lastDate);
            ManualInput manualInput = null;
            // No manual input is passed to the calculator.
            ReportCalculator2012 calc = new ReportCalculator2012(m_PlantDoc, manualInput, false, false);
            try
            {
                // Progress is relayed only while the calculation runs. The handler is removed in
                // finally, and removing a new delegate instance works because delegates with the
                // same target and method compare equal.
                calc.Progress += new ProgressEventHandler(calc_Progress);
                ReportLineData repData = calc.Calculate(m_Config.CalcSteps, oven, period, false);
                // The derived classes catch their own export exceptions, so this catch mainly
                // covers errors from the calculation.
                return ExportData(res, repData, calc);
            }
            catch (Exception ex)
            {
                res.ResultCode = ResultCode.Error;
                res.AddMessage(MessageLevel.Error, "Error calculation values!" + Environment.NewLine + ex.Message);
                return res;
            }
            finally
            {
                calc.Progress -= new ProgressEventHandler(calc_Progress);
            }
        }
        #endregion

        /// <summary>
        /// Returns true when there are no subscribers; otherwise it raises the event and returns
        /// false if a subscriber set Cancel.
        /// </summary>
        private bool FireProgress(float progress, string message)
        {
            if (m_Progress == null)
                return true;

            ProgressEventArgs args = new ProgressEventArgs(message, progress);
            m_Progress(this, args);
            return !args.Cancel;
        }

        #endregion

        #region ICalcExport Members

        event ProgressEventHandler ICalcExport.Progress
        {
            add { m_Progress += value; }
            remove { m_Progress -= value; }
        }

        string ICalcExport.Name
        {
            get { return Name; }
        }

        string ICalcExport.Description
        {
            get { return Description; }
        }

        bool ICalcExport.Init(PlantDocument doc, ExportDefinitionRow exportDefRow)
        {
            return Init(doc, exportDefRow);
        }

        /// <summary>
        /// Setting this before Export changes the path pattern that BuildFileName uses.
        /// </summary>
        string ICalcExport.DataDestination
        {
            get
            {
                return m_OutputFileName;
            }
            set
            {
                m_OutputFileName = value;
            }
        }

        bool ICalcExport.HasConfigDialog
        {
            get { return true; }
        }

        bool ICalcExport.CanSelectDataDestinationFile
        {
            get { return true; }
        }

        string ICalcExport.DataSourceExtensions
        {
            get { return SupportedFileExtensions; }
        }

        CalcExportResult ICalcExport.Export(DateTime startDate, DateTime lastDate)
        {
            return CalculateAndExport(startDate, lastDate);
        }

        /// <summary>
        /// Passes calculator progress on to the host and turns a cancel from the host into Cancel
        /// on the calculator's event args.
        /// </summary>
        private void calc_Progress(object sender, ProgressEventArgs args)
        {
            if (!FireProgress(args.Progress, args.Message))
                args.Cancel = true;
        }

        bool ICalcExport.ShowConfigDialog(PlantDocument doc, object owner)
        {
            return ShowConfigDialog(doc, owner);
        }
        #endregion
    } //class
}//namespace
