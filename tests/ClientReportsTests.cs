using System;
using System.ComponentModel;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Jaldeto.Common;
using Jaldeto.DataAccess;
using Jaldeto.Facade;
using Jaldeto.Facade.Calculation;
using Jaldeto.Quality;
using Jaldeto.Reports;
using Jaldeto.WipClient;
using Janus.Windows.GridEX;
using Janus.Windows.UI.Tab;
using Moq;
using Xunit;
using Client = Jaldeto.WipClient.WipClient;
using Settings = Jaldeto.WipClient.Properties.Settings;

namespace Jaldeto.Tests
{
    /// <summary>
    /// Tests in one xUnit collection never run in parallel, so they can share Client.Current and
    /// the demo document it holds.
    /// </summary>
    [Collection("Demo document")]
    public class ClientReportsTests
    {
        /// <summary>
        /// The report's period line below reads 04.03.2024, so this date and the demo data have to
        /// match.
        /// </summary>
        private static readonly DateTime First = new DateTime(2024, 3, 4);
        private const BindingFlags Private = BindingFlags.Instance | BindingFlags.NonPublic;

        // The demo document opened in the client's application object (licensed in memory).
        private static PlantDocument Open()
        {
            PlantDocument doc = DataExchangeTests.Demo();
            if (Client.Current == null)
                TestEnv.NewClient(false);
            // The private field is set by reflection, so each call replaces whatever document an
            // earlier test left in the shared client.
            typeof(Client).GetField("document", Private).SetValue(Client.Current, doc);
            return doc;
        }

        /// <summary>
        /// Assumes the line input is the only control on the second tab page; a change in tab order
        /// breaks the cast.
        /// </summary>
        private static LineUserInput Line(ReportingPackageForm form) { return (LineUserInput)TestEnv.Field<UITab>(form, "tabStrip").TabPages[1].Controls[0]; }

        [Fact]
        public void ReportPackageIsExportedAndImportedBack()
        {
            PlantDocument doc = Open();
            string file = Path.Combine(TestEnv.NewTempDir(), "pack.brpz");
            using (var form = new ReportingPackageForm())
            {
                TestEnv.Field<DateTimePicker>(form, "dtpFirst").Value = First;
                TestEnv.Field<DateTimePicker>(form, "dtpLast").Value = First.AddDays(2);
                // The package keeps this period (First to First+3, checked below), while the
                // pickers' First to First+2 only names the imported plant.
                Line(form).ApplyDefaults(doc, new Period(First, First.AddDays(3)));
                // The && means Apply is not called if validation fails.
                Assert.True((bool)TestEnv.Call(form, "ValidateAll") && (bool)TestEnv.Call(form, "Apply"));
            }
            new ReportPackageSystem().SaveAsReportPackage(doc, file); // the export of the chosen file

            var back = new PlantDocument();
            // A package file is a gzip-compressed plant document in XML.
            using (var stream = new GZipStream(File.OpenRead(file), CompressionMode.Decompress))
                back.ReadXml(stream);
            var pack = back.ReportPackData.ReportPack.Single();
            Assert.Equal(new[] { First, First.AddDays(3) }, new[] { pack.FirstDate, pack.LastDate });
            Assert.Equal(862.6, pack.GetUserInputRows().Single(r => r.ParamKey == "Mwastetot").NumValue, 6);
            // 3 days × 144 ten-minute stamps × 13 parameters = 5616 recorded values.
            Assert.Equal(3 * 144 * 13, back.RecValue.Count);
            var source = new Mock<DataAccessBase>();
            PlantData imported = null;
            // The document handed to SaveDocument is captured so its key and name can be checked.
            source.Setup(d => d.SaveDocument(It.IsAny<PlantData>())).Callback<PlantData>(data => imported = data);
            TestEnv.WithDataSource(source.Object, () => new ReportPackageSystem().ImportReportPackage(file));
            // A new key means the import never overwrites the plant the package came from.
            Assert.NotEqual(doc.Key, ((PlantDocument)imported).Key);   // a new plant, named after the package
            Assert.Equal("Demo plant " + new Period(First, First.AddDays(2)).ToShortString(), ((PlantDocument)imported).PlantName);
            source.Verify(d => d.SaveRecordedValues(imported));
        }

        [Fact]
        public void PackageIsValidatedBeforeSave()
        {
            PlantDocument doc = Open();
            ReportPackData before = doc.ReportPackData;
            using (var form = new ReportingPackageForm())
            {
                // A target of 0 with an actual of 5.5 must fail validation on the first save.
                GridEXRow row = TestEnv.Field<GridEX>(Line(form), "gridAdj").AddItem();
                row.Cells["RecDate"].Value = First;
                row.Cells["RecTime"].Value = "10:00";
                row.Cells["TargetValue"].Value = 0.0;
                row.Cells["ActualValue"].Value = 5.5;
                TestEnv.Call(form, "btnSave_Click", null, EventArgs.Empty);
                // A refused save leaves the very same ReportPackData instance in place.
                Assert.Same(before, doc.ReportPackData);

                row.Cells["TargetValue"].Value = 5.0;
                TestEnv.Call(form, "btnSave_Click", null, EventArgs.Empty);
                Assert.Equal(DialogResult.OK, form.DialogResult);
            }
            // The 10:00 row becomes two user input rows dated First plus ten hours.
            Assert.Equal(new[] { "O2target 5", "O2actual 5.5" }, doc.ReportPackData.UserInput
                .Where(r => !r.IsRecDateNull() && r.RecDate == First.AddHours(10)).Select(r => r.ParamKey + " " + r.NumValue));
        }

        [Fact]
        public void ReportIsWrittenFromATemplate()
        {
            // Each Open loads a fresh demo, so only the second form below sees the package added
            // by Pack.
            Open();   // the demo document has no report package: nothing is built
            using (var form = new ReportBuilderForm())
                Assert.StartsWith("The report needs a report package", ClientTests.MessageOf(() => TestEnv.Call(form, "btnBuild_Click", null, EventArgs.Empty)));

            ReportsTests.Pack(Open());
            string template = TestEnv.Bin(@"Reports\Default\jaldeto.xrpt"), file = Path.Combine(TestEnv.NewTempDir(), "report.pdf");
            using (var form = new ReportBuilderForm())
            {
                TestEnv.Field<ComboBox>(form, "cboTemplate").Text = template;
                form.WriteReport(file);
            }
            string text = File.ReadAllText(file);
            Assert.Contains("Period: 04.03.2024 00:00 - 04.03.2024 23:59", text);
            Assert.Contains("Waste: 290±1% t", text);
            // An image of at least 1000 bytes (four or more digits) shows that the chart was
            // drawn.
            Assert.Matches(@"\[image bytes=""\d{4,}""", text);   // the chart
            // Writing a report moves its template to the front of the recently used list.
            Assert.Equal(template, Settings.Default.MruRepors.Files[0]);
        }

        [Fact]
        public void ReportingPeriodMustLieInTheManualInputPeriod()
        {
            ReportsTests.Pack(Open());
            using (var form = new ReportBuilderForm())
            {
                // A last day of First+1 lies outside the package's manual input period.
                TestEnv.Field<DateTimePicker>(form, "dtpLast").Value = First.AddDays(1);
                Assert.Throws<ArgumentException>(() => form.WriteReport(Path.Combine(TestEnv.NewTempDir(), "report.pdf")));
            }
        }

        [Fact]
        public void ReferenceSystemIsLoadedRecalculatedAndCompared()
        {
            PlantDocument doc = Open();
            ManualInput input = ReportsTests.Pack(doc);
            string param = TestEnv.Bin(@"Templates\Parameter.xls"), file = Path.Combine(TestEnv.NewTempDir(), "demo.brefsys");
            ReportData data = new ReportCalculator2012(doc, input, false, true)
                .CalculateReport(ReportingStep.Days, new Period(First, First.AddDays(1)), false);
            new ReferenceSystem(doc, param, data).Save(file, param);

            SynchronizationContext saved = SynchronizationContext.Current;
            // BackgroundWorker reports completion through the context current when it starts, so
            // without this one the completion handlers would run off the UI thread.
            SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
            try
            {
                using (var form = new ReferenceSystemForm())
                {
                    form.Show();
                    TestEnv.Field<TextBox>(form, "txtRefSystemFile").Text = file; // loads in the background
                    Wait(form);
                    Assert.Equal("Days", TestEnv.Field<ComboBox>(form, "cboReportingSteps").Text);
                    Assert.Equal(6, TestEnv.Field<ComboBox>(form, "cboReportingSteps").Items.Count);
                    TestEnv.Call(form, "btnCalcReportData_Click", null, EventArgs.Empty);
                    Wait(form);
                    GridEXRow co2 = TestEnv.Field<GridEX>(form, "grid").GetRows().Single(r => (string)r.Cells["Key"].Value == "CO2tot");
                    Assert.Equal(data.Plant.Common.FindByKey("CO2tot").AVG, (double)co2.Cells["AVG_B"].Value, 6);
                    // Both sides come from the same document and data, so every delta must be
                    // zero.
                    Assert.Equal(0.0, (double)co2.Cells["AVG_Delta"].Value, 6);
                    form.Close();
                }
            }
            finally
            {
                // The previous context is put back even on failure, so later tests keep their own.
                SynchronizationContext.SetSynchronizationContext(saved);
            }
        }

        // Runs the form's messages until its background operation is done (at most a minute); error boxes are closed.
        private static void Wait(Form form)
        {
            // The form counts as done only when the worker is idle and btnClose reads "Close"
            // again.
            var worker = TestEnv.Field<BackgroundWorker>(form, "bgWorker");
            using (var timer = new System.Windows.Forms.Timer { Interval = 200 })
            {
                // A modal error box would block the loop; closing it from the timer lets the wait
                // go on.
                timer.Tick += (s, e) => Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToList().ForEach(f => f.Close());
                timer.Start();
                // 6000 rounds of at least 10 ms each give the one-minute limit.
                for (int i = 0; i < 6000 && (worker.IsBusy || TestEnv.Field<Control>(form, "btnClose").Text != "Close"); i++)
                {
                    Application.DoEvents();
                    Thread.Sleep(10);
                }
            }
            // This fails if the worker is still busy after the minute.
            Assert.False(worker.IsBusy);
        }
    }
}
