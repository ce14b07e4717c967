using System;
using System.Data;

namespace Jaldeto.Common
{
    /// <summary>
    /// Typed DataSet of a reference-system test: the results of the reference (A) and of the
    /// recalculation (B) side by side, with their deltas.
    /// </summary>
    public class TestResultData : DataSet
    {
        public TestResultData()
        {
            this.DataSetName = "TestResultData";
            this.Tables.Add(new CalcCompareDataTable());
        }

        public CalcCompareDataTable CalcCompare { get { return (CalcCompareDataTable)this.Tables["CalcCompare"]; } }

        public class CalcCompareDataTable : TypedTable<CalcCompareRow>
        {
            /// <summary>
            /// Unlike the other tables here, no SetKey call is made and no Find method exists, so
            /// rows are only added and listed.
            /// </summary>
            public CalcCompareDataTable() : base("CalcCompare", "ComponentId", typeof(int), "ComponentName", typeof(string),
                "Date", typeof(DateTime), "Key", typeof(string), "AVG_A", typeof(double), "SD_A", typeof(double), "AVG_B", typeof(double),
                "SD_B", typeof(double), "AVG_Delta", typeof(double), "SD_Delta", typeof(double), "Message", typeof(string))
            {
            }
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new CalcCompareRow(builder); }
            /// <summary>
            /// The new row stays detached until AddCalcCompareRow; fill its columns in between.
            /// </summary>
            public CalcCompareRow NewCalcCompareRow() { return (CalcCompareRow)this.NewRow(); }
            public void AddCalcCompareRow(CalcCompareRow row) { this.Rows.Add(row); }
        }

        public class CalcCompareRow : DataRow
        {
            internal CalcCompareRow(DataRowBuilder builder) : base(builder) { }
            public int ComponentId { get { return (int)this["ComponentId"]; } set { this["ComponentId"] = value; } }
            public string ComponentName { get { return this["ComponentName"] as string; } set { this["ComponentName"] = value; } }
            public DateTime Date { get { return (DateTime)this["Date"]; } set { this["Date"] = value; } }
            public string Key { get { return this["Key"] as string; } set { this["Key"] = value; } }
            public double AVG_A { get { return (double)this["AVG_A"]; } set { this["AVG_A"] = value; } }
            public double SD_A { get { return (double)this["SD_A"]; } set { this["SD_A"] = value; } }
            public double AVG_B { get { return (double)this["AVG_B"]; } set { this["AVG_B"] = value; } }
            public double SD_B { get { return (double)this["SD_B"]; } set { this["SD_B"] = value; } }
            /// <summary>
            /// AVG_Delta and SD_Delta have no IsNull check, and their getters throw
            /// InvalidCastException on DBNull, so read them only where they were set.
            /// </summary>
            public double AVG_Delta { get { return (double)this["AVG_Delta"]; } set { this["AVG_Delta"] = value; } }
            public double SD_Delta { get { return (double)this["SD_Delta"]; } set { this["SD_Delta"] = value; } }
            public string Message { get { return this["Message"] as string; } set { this["Message"] = value; } }
            /// <summary>
            /// Either side may have no value, so A and B each have their own null checks.
            /// </summary>
            public bool IsAVG_ANull() { return this.IsNull("AVG_A"); }
            public bool IsSD_ANull() { return this.IsNull("SD_A"); }
            public bool IsAVG_BNull() { return this.IsNull("AVG_B"); }
            public bool IsSD_BNull() { return this.IsNull("SD_B"); }
        }
    }
}
