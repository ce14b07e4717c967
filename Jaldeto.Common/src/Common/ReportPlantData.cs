using System;
using System.Data;

namespace Jaldeto.Common
{
    /// <summary>
    /// Typed DataSet of the plant results of a report: totals (Common) and the periods of the
    /// reporting steps (Period), each by key.
    /// </summary>
    public class ReportPlantData : DataSet
    {
        public ReportPlantData()
        {
            this.InitClass();
        }

        private void InitClass()
        {
            this.DataSetName = "ReportPlantData";
            // The properties below look tables up by the names set in the table constructors, so
            // "Common" and "Period" must stay the same in both places.
            this.Tables.AddRange(new DataTable[] { new CommonDataTable(), new PeriodDataTable() });
        }

        public CommonDataTable Common { get { return (CommonDataTable)this.Tables["Common"]; } }
        public PeriodDataTable Period { get { return (PeriodDataTable)this.Tables["Period"]; } }

        public class CommonDataTable : TypedTable<CommonRow>
        {
            public CommonDataTable() : base("Common", "Key", typeof(string), "AVG", typeof(double), "SD", typeof(double))
            {
                this.SetKey(false, "Key");
            }
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new CommonRow(builder); }
            public CommonRow FindByKey(string key) { return this.Find(key); }
        }

        public class CommonRow : DataRow
        {
            internal CommonRow(DataRowBuilder builder) : base(builder) { }
            public string Key { get { return this["Key"] as string; } set { this["Key"] = value; } }
            /// <summary>
            /// AVG and SD may be DBNull; call IsAVGNull or IsSDNull first, since casting DBNull to
            /// double throws InvalidCastException.
            /// </summary>
            public double AVG { get { return (double)this["AVG"]; } set { this["AVG"] = value; } }
            public double SD { get { return (double)this["SD"]; } set { this["SD"] = value; } }
            public bool IsAVGNull() { return this.IsNull("AVG"); }
            public bool IsSDNull() { return this.IsNull("SD"); }
        }

        public class PeriodDataTable : TypedTable<PeriodRow>
        {
            public PeriodDataTable() : base("Period", "Key", typeof(string), "FirstDay", typeof(DateTime), "LastDay", typeof(DateTime))
            {
                this.SetKey(false, "Key");
            }
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new PeriodRow(builder); }
            public PeriodRow AddPeriodRow(string Key, DateTime FirstDay, DateTime LastDay)
            {
                // Values go in column order Key, FirstDay, LastDay; the cast holds because
                // NewRowFromBuilder creates every row as a PeriodRow.
                return (PeriodRow)this.Rows.Add(Key, FirstDay, LastDay);
            }
            public PeriodRow FindByKey(string key) { return this.Find(key); }
        }

        public class PeriodRow : DataRow
        {
            internal PeriodRow(DataRowBuilder builder) : base(builder) { }
            public string Key { get { return this["Key"] as string; } set { this["Key"] = value; } }
            /// <summary>
            /// There is no null check for FirstDay or LastDay; reading either one while it is
            /// DBNull throws InvalidCastException.
            /// </summary>
            public DateTime FirstDay { get { return (DateTime)this["FirstDay"]; } set { this["FirstDay"] = value; } }
            public DateTime LastDay { get { return (DateTime)this["LastDay"]; } set { this["LastDay"] = value; } }
        }
    }
}
