using System;
using System.Data;
using System.IO;
using System.Linq;
using Jaldeto.Common;
using Jaldeto.Facade;
using Jaldeto.Facade.Calculation;
using Jaldeto.Quality;
using Jaldeto.Reports;
using Obrotro.Reporting;
using Xunit;

namespace Jaldeto.Tests
{
    [Collection("Demo document")]
    public class ReportsTests
    {
        /// <summary>
        /// Exactly one day, from midnight to midnight.
        /// </summary>
        private static readonly Period Day = new Period(new DateTime(2024, 3, 4), new DateTime(2024, 3, 5));

        // A report pack over the day with a manual waste total for OL1, saved into the document as the client does it.
        internal static ManualInput Pack(PlantDocument doc)
        {
            var packs = new ReportPackData();
            var pack = packs.ReportPack.AddReportPackRow(1, Day.FirstDate, Day.LastDate, "Day");
            // RecDate is set to null after the row is added.
            packs.UserInput.AddUserInputRow(pack, "Mwastetot", doc.PlantOvenLines[0].ComponentId, Day.FirstDate, 290, 3)["RecDate"] = DBNull.Value;
            doc.ReportPackData = packs;
            // Saves through Permissions.Current, so a current user must already be set.
            new PlantDocumentSystem(Permissions.Current).SavePlantDocument(doc);
            return new ManualInput(doc, pack);
        }

        [Fact]
        public void LineIsCalculatedInStepsByTheBuiltInAndTheUserCalculator()
        {
            PlantDocument doc = DataExchangeTests.Demo();

            ReportLineData line = new ReportCalculator2012(doc, null, true, true).Calculate(ReportingStep._4Hour, doc.PlantOvenLines[0], Day, false);

            // 24 hours in 4-hour steps give 6 rows, dated at each step's end, 04:00 to 24:00.
            Assert.Equal(Enumerable.Range(1, 6).Select(i => Day.FirstDate.AddHours(4 * i)), line.CalcResultNldr.Rows.Cast<DataRow>().Select(r => (DateTime)r["Date"]));
            Assert.All(line.CalcResultNldr.Rows.Cast<DataRow>(), r => Assert.True((bool)r["Passed"]));
            // The six step values add up to the day's CO2tot AVG, compared to 0 decimals.
            Assert.Equal(line.CommonNLDR.FindByKey("CO2tot").AVG, line.CalcResultNldr.GetAllValues("CO2tot").Sum(), 0);

            // User source code replaces the built-in calculation: CO2tot is always 1 and the
            // version is "user".
            doc.CalcSourceCode = @"
protected override void Calculate(bool adjustment) { CO2tot = 1; }
protected override bool CheckData() { return true; }
protected override void CalculateReportTotals() { }
public override string Version { get { return ""user""; } }";
            ReportData user = new ReportCalculator2012(doc, null, true, true).CalculateReport(ReportingStep.Days, Day, false);

            Assert.Equal("user", user.CalcVersion);
            Assert.Equal(new[] { 1.0 }, user.Lines["OL1"].CalcResult.GetAllValues("CO2tot"));
        }

        [Fact]
        public void ReportPeriodRules()
        {
            PlantDocument doc = DataExchangeTests.Demo();
            OvenLine line = doc.PlantOvenLines[0];
            var calc = new ReportCalculator2012(doc, Pack(doc), false, true);

            // A period of 25 hours is not a whole number of days, so it is rejected.
            Assert.Throws<ArgumentException>(() => calc.Calculate(ReportingStep.Days, line, new Period(Day.FirstDate, Day.LastDate.AddHours(1)), false));

            calc.Progress += (s, e) => e.Cancel = true; // stops after the periods are set
            calc.Calculate(ReportingStep.OneHourOverlaping, line, Day, false);
            // Overlapping hourly steps begin observing CalcObservPeriod minutes before the period
            // starts.
            Assert.Equal(Day.FirstDate.AddMinutes(-JaldetoConfig.System.CalcObservPeriod), calc.ObservedPeriod.FirstDate);
            calc.Calculate(ReportingStep.Weeks, line, Day, false);
            // Weekly steps begin observing at the period's own start.
            Assert.Equal(Day.FirstDate, calc.ObservedPeriod.FirstDate);
        }

        [Fact]
        public void DeltaIsRelativeToTheSizeOfTheReference()
        {
            var a = new ReportData();
            a.Plant.Common.Rows.Add("dT", -50.0, DBNull.Value);
            var b = new ReportData();
            b.Plant.Common.Rows.Add("dT", -55.0, DBNull.Value);

            // a is the reference, and b is compared against it.
            var compare = new ResultComparer(new ReferenceSystem(new PlantDocument(), TestEnv.Bin(@"Templates\Parameter.xls"), a), b).Compare();

            // -50 and -55 are 5 apart, which is 10 percent of the reference's size, 50.
            Assert.Equal(10, compare.CalcCompare.Single().AVG_Delta, 9);
        }
    }
}
