/*
 * Drives the WinForms client through its dialogs, commands and views against the demo plant
 * document: import and export of recorded values, calculation and its views, chart series, the
 * recalculation timer, automatic file import, operation data entry and the dongle-gated source
 * dialogs. Each test calls App, which reuses the shared client and resets its data source,
 * permissions, calculation interval and document, so each test starts from the same state. Dialogs
 * that would block are closed by Answering, which records what they showed so tests can assert on
 * messages and captions. Private controls and methods are reached through TestEnv.Field and
 * TestEnv.Call, and Dispose puts the demo data source back after each test.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Jaldeto.Common;
using Jaldeto.Facade;
using Jaldeto.Facade.Calculation;
using Jaldeto.Reports;
using Jaldeto.WipClient;
using Jaldeto.WipClient.Command;
using Janus.Windows.GridEX;
using Xunit;
using Client = Jaldeto.WipClient.WipClient;

namespace Jaldeto.Tests
{
    /// <summary>
    /// Shares its collection name with FacadeTests, so xUnit runs these tests one after another and
    /// never alongside the facade tests, which use the same demo document and static state such as
    /// Permissions.Current and Client.Current.
    /// </summary>
    [Collection("Demo document")]
    public class ClientDataTests : IDisposable
    {
        /// <summary>
        /// Reflection flags covering every member kind, used to reach private fields such as the
        /// calculator's value stamp, the client's dongle flags and a right stored on Permissions.
        /// </summary>
        private const BindingFlags Any = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;
        /// <summary>
        /// First calculation date used by App and by the import, export and operation-data tests;
        /// the export covers this day through the next.
        /// </summary>
        private static readonly DateTime March5 = new DateTime(2024, 3, 5);

        // The client with its main window, licensed in memory, with a fresh demo document and a day's interval.
        private static Client App()
        {
            // The client and its main window are made once and reused; a new one is built only
            // when none exists or its window is gone.
            if (Client.Current == null || Client.Current.MainForm == null)
                TestEnv.NewClient();
            Client app = Client.Current;
            TestEnv.SetDataSource(null);   // the demo's values as shipped
            // Replaces Permissions.Current with a fresh fully granted in-memory set, so rights
            // revoked by an earlier test do not carry over.
            FacadeTests.Licensed();
            app.Calculator.CalcInterval = CalcInterval.Day;
            app.Calculator.FirstDate = March5;
            // A day interval with four-hour reporting steps gives 24 / 4 = 6 report steps, the
            // count the calculation test asserts.
            app.Calculator.ReportingSteps = ReportingStep.FourHours;
            app.Document = null;
            // A fresh load for every test means document edits, protocol rows and changed
            // calculation source of an earlier test do not carry over.
            app.Document = new PlantDocumentSystem().LoadPlantDocument(FacadeTests.DemoPlant);
            return app;
        }

        // Values written into the demo source stay out of the other tests.
        public void Dispose()
        {
            // xUnit makes a new instance for each test and disposes it afterwards, so this reset
            // runs after every test of the class.
            TestEnv.SetDataSource(null);
        }

        // Runs the action while a timer closes the dialogs it opens (message boxes with boxAnswer, other
        // dialogs with OK; the calculation dialog closes itself) and returns their messages or captions.
        private static List<string> Answering(DialogResult boxAnswer, Action action)
        {
            // Collects, in closing order, the message of each message box and the caption of each
            // other dialog.
            var seen = new List<string>();
            // A Windows Forms timer ticks only through the message loop, so its ticks arrive while
            // a modal dialog opened by the action pumps messages; 150 ms gives the dialog time to
            // appear, and disposing the timer stops it once the action returns.
            using (var timer = new Timer { Interval = 150 })
            {
                timer.Tick += (s, e) =>
                {
                    // The list is copied first because closing a form changes
                    // Application.OpenForms. Only modal or owned forms count, so the main window
                    // stays open, and the background calculation form is left to close itself.
                    foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => (f.Modal || f.Owner != null) && !(f is BackgroundCalculationForm)).ToList())
                    {
                        AppMessageBox box = f as AppMessageBox;
                        seen.Add(box != null ? box.Message : f.Text);
                        // Setting DialogResult ends a modal dialog; message boxes get the
                        // requested answer, every other dialog gets OK.
                        f.DialogResult = box != null ? boxAnswer : DialogResult.OK;
                        // An owned form that is not modal does not close on DialogResult, so it is
                        // closed explicitly.
                        if (!f.Modal) f.Close();
                    }
                };
                timer.Start();
                // Runs synchronously on the test thread; any dialog it opens is answered by the
                // ticks before it returns.
                action();
            }
            return seen;
        }

        [Fact]
        public void ImportQueriesTheCsvFileAndStopsBeforeWritingInDemoMode()
        {
            App();
            // The CSV made by the data-exchange tests holds 26 records and one line without a
            // valid date, which produces the warning asserted below.
            string file = DataExchangeTests.MakeCsv(TestEnv.NewTempDir());
            using (var form = new ImportExportRecValuesForm(DataExchangeFormMode.ImportRecValues))
            {
                form.Show();
                TestEnv.Field<Control>(form, "m_txtImportSource").Text = file;
                // Yes answers the query warning so the import continues to the write step, which
                // the demo version refuses with a second box.
                List<string> seen = Answering(DialogResult.Yes, () => form.ApplyChanges());

                Assert.StartsWith("Error or warnings occurred when querying data!", seen[0]);   // the line without a date
                Assert.Contains("Records: 26", seen[0]);
                Assert.Equal("Not supported in demo version!", seen[1]);
                Assert.Contains("is not a valid date", TestEnv.Field<Control>(form, "m_txtImportProtocol").Text);
                // The chosen source is remembered in the user settings even though nothing was
                // written.
                Assert.Equal(file, Jaldeto.WipClient.Properties.Settings.Default.LastImportSource);
            }
        }

        [Fact]
        public void ExportWritesTheCalculatedStepsAndItsProtocol()
        {
            Client app = App();
            string file = Path.Combine(TestEnv.NewTempDir(), "simple.csv");
            using (var form = new ImportExportRecValuesForm(DataExchangeFormMode.ExportCalcResults))
            {
                form.Show();
                TestEnv.Field<Janus.Windows.EditControls.UIComboBox>(form, "m_cboExportDef").SelectedValue = 1;   // Simple CSV export
                TestEnv.Field<Control>(form, "m_txtExportSource").Text = file;
                // The export period runs from the first date to the next day.
                TestEnv.Field<DateTimePicker>(form, "m_dtpStartDate").Value = March5;
                TestEnv.Field<DateTimePicker>(form, "m_dtpLastDate").Value = March5.AddDays(1);
                // Only the success box is expected; Single fails if any other dialog appears.
                List<string> seen = Answering(DialogResult.OK, () => form.ApplyChanges());

                Assert.StartsWith("Export of calculation results succeeded.", seen.Single());
                Assert.Equal(1 + 25 + 1, File.ReadAllLines(file).Length);   // header, overlapping hourly steps, total
                // The export adds a protocol row of type Export at the head of the document
                // protocol.
                Assert.Equal("Export", app.Document.Protocol.Rows[0]["ProtocolType"]);
                // Opens the protocol text of the first grid row as a non-modal owned form, which
                // is why it is found through OwnedForms and closed by hand instead of through
                // Answering.
                TestEnv.Call(form, "ShowProtocolText", TestEnv.Field<GridEX>(form, "m_ProtocolGrid").GetRows()[0]);
                var view = (ViewProtocolForm)form.OwnedForms.Single();
                Assert.Contains("Records: 26", view.ProtocolText);
                view.Close();
            }

            // The export dialog follows the export rights (not the import rights).
            foreach (string task in new[] { "importRecValues", "importEditConfig" })
                app.Perms.Data.Permission.FindByGroupIdTask(1, task).Granted = false;
            // ApplyPermissions is called after each round of changes so the command checks see
            // them; with both import tasks of group 1 denied, the export command still runs.
            app.Perms.ApplyPermissions();
            Assert.True(new CmdEditExportCalcResults().CanExecute(null));
            foreach (string task in new[] { "exportSimple", "exportDetailed", "exportEditConfig" })
                app.Perms.Data.Permission.FindByGroupIdTask(1, task).Granted = false;
            app.Perms.ApplyPermissions();
            // With the three export tasks denied as well, the export command can no longer
            // execute.
            Assert.False(new CmdEditExportCalcResults().CanExecute(null));
        }

        [Fact]
        public void CalculationShowsItsStepsInTheViewsAndTheChartPlotsTheCheckedLines()
        {
            Client app = App();
            // The status view is private to the main window and reached by reflection.
            StatusView status = TestEnv.Field<StatusView>(app.MainForm, "m_StatusView");
            app.Calculator.CalcInterval = CalcInterval.PastEightHours;
            TestEnv.Call(status, "Reset");   // no stepping through the past eight hours
            app.Calculator.CalcInterval = CalcInterval.Day;   // as the period dialog sets it
            // Counts CalcResultsChanged so the test can tell the calculation raised it exactly
            // once.
            int changed = 0;
            EventHandler count = (s, e) => changed++;
            app.CalcResultsChanged += count;
            Answering(DialogResult.OK, () => new CmdCalculate().Execute());   // confirms the period dialog
            app.CalcResultsChanged -= count;

            Assert.Equal(1, changed);
            // After a day's calculation the status view enables stepping to the next report step.
            Assert.True(TestEnv.Field<Control>(status, "btnNext").Enabled);
            // A day in four-hour steps gives 6 report step periods, and OL1 holds one calculation
            // result per step.
            Assert.Equal(6, app.Calculator.ReportStepPeriods.Count);
            Assert.Equal(6, app.Document.ReportResults["OL1"].CalcResult.Count);
            string file = Path.Combine(TestEnv.NewTempDir(), "ol1.xml");
            // The calculated-line export of OL1 writes spreadsheet XML; the assertion looks for
            // its Inputs worksheet.
            new CalculatedLineExport().DoExport(file, "OL1", false);
            Assert.Contains("ss:Name=\"Inputs\"", File.ReadAllText(file));

            // The active chart is a private field of the chart view, which is itself private to
            // the main window.
            var chart = TestEnv.Field<Nevron.NChart.NChart>(TestEnv.Field<ChartView>(app.MainForm, "m_ChartView"), "m_ActiveChart");
            // Selecting Mwaste in the chart configuration adds its series at once, without another
            // calculation.
            app.Document.ChartConfigData.ParamConfig.FindByParamKeyReconciled("Mwaste", false).IsSelected = true;
            Assert.Equal(2, chart.Series.Count);   // the hidden template and OL1's Mwaste
            TestEnv.Field<GridEX>(status, "gridLines").GetRows()[0].CheckState = RowCheckState.Unchecked;
            // After unchecking OL1's row the check-state handler is called directly with null
            // sender and arguments; the chart then keeps only the hidden template series.
            TestEnv.Call(status, "gridLines_RowCheckStateChanged", null, null);
            Assert.Equal(1, chart.Series.Count);
        }

        [Fact]
        public void OnlineResultsAreExportedPerOvenLine()
        {
            Client app = App();
            // A calculation first gives the online export results to write.
            Answering(DialogResult.OK, () => new CmdCalculate().Execute());
            // The export goes to a real folder under the user's personal folder, not a temporary
            // one, so the test has to find and remove its file.
            string folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "Jaldeto", "Export");
            // The one-second margin keeps a file written at the start of this run inside the
            // filter below, which skips older exports left in the same folder.
            DateTime start = DateTime.Now.AddSeconds(-1);
            // The folder dialog keeps the suggested folder; opening it in Explorer fails here and is reported.
            Assert.Equal(new[] { "Browse For Folder", "Error" }, Answering(DialogResult.OK, () => new CmdExportCalcResults().Execute(null)));
            // Single fails if this run wrote no OL1 file or more than one.
            FileInfo file = new DirectoryInfo(folder).GetFiles("Demo plant-OL1*.xml").Single(f => f.LastWriteTime >= start);
            string xml = File.ReadAllText(file.FullName);
            // Deleted before the assertion so a failing check still leaves no file behind.
            file.Delete();
            Assert.Contains("ss:Name=\"CalcResult\"", xml);
        }

        [Fact]
        public void CalcPeriodFollowsTheInterval()
        {
            Calculator calc = App().Calculator;
            // Sets the interval and first date, then formats the resulting period as "first -
            // last" to the minute.
            Func<CalcInterval, DateTime, string> period = (interval, first) =>
            {
                calc.CalcInterval = interval;
                calc.FirstDate = first;
                return calc.CalcPeriod.FirstDate.ToString("yyyy-MM-dd HH:mm") + " - " + calc.CalcPeriod.LastDate.ToString("yyyy-MM-dd HH:mm");
            };
            DateTime at = new DateTime(2024, 3, 14, 10, 20, 0);
            // From 10:20 the eight-hour and day periods start at the full hour, 10:00, and end 8
            // or 24 hours later.
            Assert.Equal("2024-03-14 10:00 - 2024-03-14 18:00", period(CalcInterval.EightHours, at));
            Assert.Equal("2024-03-14 10:00 - 2024-03-15 10:00", period(CalcInterval.Day, at));
            // A week starts at midnight of the first date's day and lasts seven days.
            Assert.Equal("2024-03-14 00:00 - 2024-03-21 00:00", period(CalcInterval.Week, at));
            // A month starting on the 31st ends on the last day of the following, shorter month
            // instead of running past it.
            Assert.Equal("2024-01-31 00:00 - 2024-02-29 00:00", period(CalcInterval.Month, new DateTime(2024, 1, 31, 9, 0, 0)));
            // A year starts at midnight on the first of the first date's month and ends one year
            // later.
            Assert.Equal("2024-03-01 00:00 - 2025-03-01 00:00", period(CalcInterval.Year, at));
            period(CalcInterval.PastEightHours, at);   // follows the clock, not the first date
            DateTime past = DateTime.Now.AddHours(-8);
            // The expected start is eight hours before now, cut down to the full hour.
            Assert.Equal(new DateTime(past.Year, past.Month, past.Day, past.Hour, 0, 0), calc.CalcPeriod.FirstDate);
        }

        [Fact]
        public void RecalculationTimerRecalculatesOnlyOnAChangedValueStamp()
        {
            Client app = App();
            // The timer is exercised in the past-eight-hours interval, the one that follows the
            // clock.
            app.Calculator.CalcInterval = CalcInterval.PastEightHours;
            // The private last value stamp decides whether a tick recalculates.
            FieldInfo stamp = typeof(Calculator).GetField("m_LastRecValueStamp", Any);
            int changed = 0;
            EventHandler count = (s, e) => changed++;
            app.CalcResultsChanged += count;
            stamp.SetValue(app.Calculator, null);   // the demo source keeps no stamp: unchanged
            Answering(DialogResult.OK, () => TestEnv.Call(app.MainForm, "ReCalcTimer_Tick", null, EventArgs.Empty));
            Assert.Equal(0, changed);
            // Any non-null stamp differs from what the demo source reports, so this tick counts as
            // a change.
            stamp.SetValue(app.Calculator, "AAEC");
            Answering(DialogResult.OK, () => TestEnv.Call(app.MainForm, "ReCalcTimer_Tick", null, EventArgs.Empty));
            app.CalcResultsChanged -= count;
            Assert.Equal(1, changed);
            // After the recalculation the stored stamp is the source's again, which is null for
            // the demo.
            Assert.Null(stamp.GetValue(app.Calculator));
        }

        [Fact]
        public void AutoImportMovesImportedFilesToBackupAndFailedOnesToErrorFolder()
        {
            Client app = App();
            string dir = TestEnv.NewTempDir();
            // Points the automatic import at a temporary folder with its own backup and error
            // subfolders; these static config values stay set after the test.
            JaldetoConfig.DataService.DataFilePath = dir;
            JaldetoConfig.DataService.DataFileBackupPath = Path.Combine(dir, "backup");
            JaldetoConfig.DataService.DataFileErrorPath = Path.Combine(dir, "error");
            DataExchangeTests.MakeCsv(dir, "a.csv");
            File.WriteAllText(Path.Combine(dir, "b.csv"), "");   // an empty file: imported without records
            var trace = new StringWriter();
            // The import's trace output is collected through a listener for the assertions below.
            var listener = new TextWriterTraceListener(trace);
            Trace.Listeners.Add(listener);
            using (File.Open(DataExchangeTests.MakeCsv(dir, "c.csv"), FileMode.Open, FileAccess.Read, FileShare.None))   // still being written
                app.AutoImport.ImportAllFiles();
            // The listener is removed again so later tests write nothing into this writer.
            Trace.Listeners.Remove(listener);

            Assert.True(File.Exists(Path.Combine(dir, "backup", "a.csv")));
            Assert.True(File.Exists(Path.Combine(dir, "backup", "b.csv")));
            Assert.True(File.Exists(Path.Combine(dir, "c.csv")));
            Assert.Contains("Have imported records (file 'a.csv') = 26. Have import warnings = 1.", trace.ToString());
            Assert.Contains("Cannot open file 'c.csv:", trace.ToString());
            // Each imported file adds one protocol row and the locked file adds none; sorting
            // removes any dependence on the order the files are visited.
            Assert.Equal(new[] { "Imported: \"a.csv\"", "Imported: \"b.csv\"" }, app.Document.Protocol.Select(r => (string)r["ProtocolType"]).OrderBy(t => t));
            // The 26 records of a.csv are read back as tick values from a 25-minute window.
            Assert.Equal(26, new PlantDocumentSystem().LoadRecordedValues(app.Document.Key, new DateTime(2024, 3, 7, 0, 5, 0), new DateTime(2024, 3, 7, 0, 30, 0), ValueBase.Tick).Count);

            app.Document = null;   // without a document no importer is made: the file fails
            app.AutoImport.ImportAllFiles();
            // On this second pass the now unlocked c.csv cannot be imported without a document and
            // is moved to the error folder.
            Assert.True(File.Exists(Path.Combine(dir, "error", "c.csv")));
        }

        [Fact]
        public void OperationDataAreQueriedPerComponentAndNewRowsStored()
        {
            Client app = App();
            using (var form = new UserInputForm())
            {
                TestEnv.Field<Janus.Windows.EditControls.UIComboBox>(form, "cboComponent").SelectedValue = 2;   // the oven line
                TestEnv.Field<DateTimePicker>(form, "dtpStartDate").Value = March5;
                // ReQuery is private; it loads the grid for the chosen component from the start
                // date.
                TestEnv.Call(form, "ReQuery");
                GridEX grid = TestEnv.Field<GridEX>(form, "grid");
                // The query gives 2 × 144 + 1 = 289 grid rows.
                Assert.Equal(2 * 144 + 1, grid.GetRows().Length);
                // A new row for a later day, outside the queried range, gets an average value for
                // Mwaste.
                GridEXRow row = grid.AddItem();
                row.Cells["RecDate"].Value = new DateTime(2024, 3, 20);
                row.Cells["Mwaste"].Value = new AvgValue(2.5, 0.1);
                // ApplyChanges reports success and stores the new row, read back below by
                // component 2 and parameter key over that one day.
                Assert.True(form.ApplyChanges());
            }
            PlantData.RecValueDataTable stored = new PlantDocumentSystem().LoadRecordedValuesByParamKey(app.Document.Key, new DateTime(2024, 3, 20), new DateTime(2024, 3, 21), ValueBase.Average, 2, "Mwaste");
            Assert.Equal(2.5, stored.Single().NumValue);

            // A user who may not save is told so when querying with edits, and the query still runs.
            typeof(Permissions).GetField("importRecValues", Any).SetValue(app.Perms, false);
            using (var form = new UserInputForm())
            {
                TestEnv.Field<Janus.Windows.EditControls.UIComboBox>(form, "cboComponent").SelectedValue = 2;
                TestEnv.Field<DateTimePicker>(form, "dtpStartDate").Value = March5;
                TestEnv.Call(form, "ReQuery");
                form.HasChanges = true;   // as the grid's first edit sets it
                // With pending changes and no save right, the next query shows one warning instead
                // of saving.
                TestEnv.Field<DateTimePicker>(form, "dtpStartDate").Value = March5.AddDays(1);
                Assert.Contains("Insufficient permissions", Answering(DialogResult.OK, () => TestEnv.Call(form, "ReQuery")).Single());
                // The query still runs, giving 144 + 1 = 145 rows, and the pending changes are
                // dropped.
                Assert.Equal(144 + 1, TestEnv.Field<GridEX>(form, "grid").GetRows().Length);
                Assert.False(form.HasChanges);
            }
        }

        [Fact]
        public void SourceDialogsNeedTheMasterDongle()
        {
            Client app = App();
            // Without a dongle scan the source command is hidden.
            Assert.False(new CmdShowSourceCode().IsVisible());
            // The client's private dongle flags are set by reflection; the client is shared by all
            // tests, so the finally block resets both.
            FieldInfo scan = typeof(Client).GetField("scanDongle", Any), found = typeof(Client).GetField("masterDongle", Any);
            scan.SetValue(app, true);   // the start switch /dongle: the drives Mono lists hold no dongle
            Assert.False(new CmdShowSourceCode().IsVisible());
            found.SetValue(app, (bool?)true);   // a matching dongle, which the stand-in never finds
            try
            {
                // Each command opens one dialog; their captions come back in the order the two
                // commands ran.
                Assert.Equal(new[] { "Generated Source", "Calculation Source" }, Answering(DialogResult.OK, () =>
                {
                    new CmdShowSourceCode().Execute(null);
                    new CmdEditCalcCode().Execute(null);
                }));
                using (var source = new ViewSourceCodeForm())
                    Assert.Contains("public class Calculator : CalculatorBase", source.Controls.OfType<TextBox>().Single().Text);
                using (var edit = new EditCalcCodeForm())
                {
                    TextBox code = edit.Controls.OfType<TextBox>().Single();
                    code.Text = "// changed";
                    // Assigning Text from code leaves Modified false, so it is set by hand for the
                    // OK handler to take the edit.
                    code.Modified = true;
                    TestEnv.Call(edit, "btnOK_Click", null, EventArgs.Empty);
                }
                // The OK handler has written the edited text into the document's calculation
                // source.
                Assert.Equal("// changed", app.Document.CalcSourceCode);
            }
            finally
            {
                scan.SetValue(app, false);
                found.SetValue(app, null);
            }
        }
    }
}
