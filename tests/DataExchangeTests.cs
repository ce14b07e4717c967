using System;
using System.IO;
using System.Linq;
using Jaldeto.Common;
using Jaldeto.DataExchange.CalcExport;
using Jaldeto.Facade;
using Jaldeto.Facade.Calculation;
using Jaldeto.Facade.ImportExport;
using Jaldeto.Reports;
using Xunit;

namespace Jaldeto.Tests
{
    [Collection("Demo document")]
    public class DataExchangeTests
    {
        /// <summary>
        /// A processor type is written as "assembly:type".
        /// </summary>
        internal const string Simple = "Jaldeto.DataExchange.dll:Jaldeto.DataExchange.CalcExport.SimpleExport";
        private const string Detailed = "Jaldeto.DataExchange.dll:Jaldeto.DataExchange.CalcExport.DetailedExport";
        private static readonly Period Day = new Period(new DateTime(2024, 3, 4), new DateTime(2024, 3, 5));

        // Two 10-minute records after the demo's last day (values 1..13 in C2..C14) around a line without a date.
        internal static string MakeCsv(string dir, string name = "ops.csv")
        {
            string values = string.Join(";", Enumerable.Range(1, 13));
            string file = Path.Combine(dir, name);
            // The middle line has no date and must be reported as "Line:2" while the other two are
            // imported.
            File.WriteAllLines(file, new[] { "2024-03-07 00:10;" + values, "no date;1;2", "2024-03-07 00:20;" + values });
            return file;
        }

        // An export definition for the oven line in 4-hour steps, in invariant culture unless told, writing to file.
        internal static PlantData.ExportDefinitionRow AddExport(PlantDocument doc, string type, string ovenLine, string file, string langCode = "", string seperator = ";")
        {
            var config = new CalcExportConfig();
            config.ApplyDefaults();
            config.CommonSettings.OvenLine = ovenLine;
            config.CommonSettings.LangCode = langCode;
            config.CommonSettings.ColumnSeperator = seperator;
            // Four-hour steps split one day into six rows.
            config.CommonSettings.CalcSteps = (int)ReportingStep.FourHours;
            config.CommonSettings.DefDataDest = file;
            var xml = new MemoryStream();
            config.WriteXml(xml);
            var row = (PlantData.ExportDefinitionRow)doc.ExportDefinition.Rows.Add(null, type, "Export to " + ovenLine);
            // The export configuration is stored as XML bytes in the definition row.
            row.Config = xml.ToArray();
            return row;
        }

        internal static PlantDocument Demo()
        {
            return new PlantDocumentSystem(FacadeTests.Licensed()).LoadPlantDocument(FacadeTests.DemoPlant);
        }

        [Fact]
        public void CsvImportReadsRecordedValuesAndReportsABadLine()
        {
            PlantDocument doc = Demo();
            PlantData.ImportDefinitionRow definition = doc.ImportDefinition.Single();
            IImport import = new ModuleManager().CreateImportProcessor(definition.ImportDefType);
            import.Init(doc, definition);
            import.DataSource = MakeCsv(TestEnv.NewTempDir());
            var values = new PlantData.RecValueDataTable();

            ImportResult result = import.QueryRecValues(values);

            Assert.Equal(ResultCode.Warning, result.ResultCode);
            Assert.StartsWith("Line:2 ", result.Messages.Single().Text);
            // 2 good lines × 13 values = 26 records.
            Assert.Equal(2 * 13, result.RecordsImported);
            // Vgas takes the second value of each record, 2.
            Assert.Equal(2, values.Single(v => v.ParamKey == "Vgas" && v.RecDate == new DateTime(2024, 3, 7, 0, 20, 0)).NumValue);
        }

        [Fact]
        public void SimpleAndDetailedExportWriteCalculatedValues()
        {
            PlantDocument doc = Demo();
            string dir = TestEnv.NewTempDir();
            var manager = new ModuleManager();
            ICalcExport simple = manager.CreateCalcExportProcessor(Simple);
            simple.Init(doc, AddExport(doc, Simple, "OL1", Path.Combine(dir, "simple.csv")));

            Assert.Equal(ResultCode.OK, simple.Export(Day.FirstDate, Day.LastDate).ResultCode);

            string[] lines = File.ReadAllLines(Path.Combine(dir, "simple.csv"));
            Assert.Equal(1 + 6 + 1, lines.Length); // header, six steps, total
            int co2 = Array.IndexOf(lines[0].Split(';'), "CO2tot");
            double expected = new ReportCalculator2012(doc, null, false, false).Calculate(ReportingStep.FourHours, doc.PlantOvenLines[0], Day, false).CommonNLDR.FindByKey("CO2tot").AVG;
            Assert.Equal(expected, double.Parse(lines[7].Split(';')[co2]), 6);

            ICalcExport detailed = manager.CreateCalcExportProcessor(Detailed);
            // "${sheet}" is replaced with the table name, giving files such as CalcResultNldr.csv.
            detailed.Init(doc, AddExport(doc, Detailed, "OL1", Path.Combine(dir, "${sheet}.csv")));
            Assert.Equal(ResultCode.OK, detailed.Export(Day.FirstDate, Day.LastDate).ResultCode);
            Assert.Contains("\"CO2tot\"", File.ReadLines(Path.Combine(dir, "CalcResultNldr.csv")).First());

            // a comma as separator and as decimal mark: the numbers are quoted whole
            foreach (string type in new[] { Simple, Detailed })
            {
                ICalcExport comma = manager.CreateCalcExportProcessor(type);
                // With de-DE, the decimal comma would clash with the comma separator.
                comma.Init(doc, AddExport(doc, type, "OL1", Path.Combine(dir, "${sheet}comma.csv"), "de-DE", ","));
                comma.Export(Day.FirstDate, Day.LastDate);
            }
            string german = "\"" + expected.ToString("G", new System.Globalization.CultureInfo("de-DE")) + "\"";
            // The simple export fills "${sheet}" with nothing, which is why its file is comma.csv.
            Assert.Contains(german, File.ReadAllLines(Path.Combine(dir, "comma.csv"))[7]);
            Assert.Contains(german, File.ReadAllText(Path.Combine(dir, "CommonNLDRcomma.csv")));

            // an unknown oven line ends the export before the calculation
            ICalcExport wrong = manager.CreateCalcExportProcessor(Simple);
            // OL9 is not a line of the demo plant, so the export ends with one error and writes no
            // file.
            wrong.Init(doc, AddExport(doc, Simple, "OL9", Path.Combine(dir, "wrong.csv")));
            CalcExportResult result = wrong.Export(Day.FirstDate, Day.LastDate);
            Assert.Equal(ResultCode.Error, result.ResultCode);
            Assert.Single(result.Messages);
            Assert.False(File.Exists(Path.Combine(dir, "wrong.csv")));
        }
    }
}
