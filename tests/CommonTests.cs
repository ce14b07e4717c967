using System;
using Jaldeto.Common;
using Jaldeto.Reports;
using Xunit;

namespace Jaldeto.Tests
{
    public class CommonTests
    {
        [Fact]
        public void ReportDataReadsBackWhatItWrites()
        {
            var data = new ReportData { JaldetoVersion = "1.0", PeriodLast = new DateTime(2020, 1, 2), CalcTime = 42 };
            // DBNull in the SD column must read back as null, not as zero.
            data.Plant.Common.Rows.Add("Mwaste", 1.5, DBNull.Value);
            data.Plant.Period.AddPeriodRow("Observed", new DateTime(2020, 1, 1), new DateTime(2020, 1, 2));
            var line = new ReportLineData();
            line.CalcResultNldr.Columns.Add("Mwaste", typeof(double));
            line.CalcResultNldr.Rows.Add(new DateTime(2020, 1, 1, 1, 0, 0), true, null, 2.5);
            data.Lines.Add("OL1", line);

            // The check is a round trip through the byte array form.
            ReportData read = ReportData.Create(data.ToArray());

            Assert.Equal(1.5, read.Plant.Common.FindByKey("Mwaste").AVG);
            Assert.True(read.Plant.Common.FindByKey("Mwaste").IsSDNull());
            Assert.Equal(new DateTime(2020, 1, 1), read.Plant.Period.FindByKey("Observed").FirstDay);
            Assert.Equal(2.5, read.Lines["OL1"].CalcResultNldr.GetValue("Mwaste", 0));
            // Column lookup is case-sensitive: "mwaste" gives NaN instead of throwing.
            Assert.True(double.IsNaN(read.Lines["OL1"].CalcResultNldr.GetValue("mwaste", 0)));
            Assert.Equal(42, read.CalcTime);

            // With no lines, the byte array must still carry CalcTime.
            data.Lines.Clear();
            Assert.Equal(42, ReportData.Create(data.ToArray()).CalcTime);
        }
    }
}
