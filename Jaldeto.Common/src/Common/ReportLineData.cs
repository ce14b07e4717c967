using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;

namespace Jaldeto.Common
{
    /// <summary>
    /// Typed DataSet of the calculation results of one oven line: totals without and with
    /// reconciliation (Common, CommonNLDR), the results per reporting step (CalcResult,
    /// CalcResultNldr), per checked record (CheckedRecord, PlausibilityCheck) and the manual input
    /// totals. The calculation adds a double column per result variable and one with "_u" for its
    /// uncertainty to the step and record tables.
    /// </summary>
    public class ReportLineData : DataSet
    {
        public ReportLineData()
        {
            this.DataSetName = "ReportLineData";
            this.Tables.AddRange(new DataTable[] { new CommonDataTable(), new CommonNLDRDataTable(), new CalcResultDataTable(),
                new CalcResultNldrDataTable(), new CheckedRecordDataTable(), new PlausibilityCheckDataTable(), new ManualInputDataTable() });
        }

        public CommonDataTable Common { get { return (CommonDataTable)this.Tables["Common"]; } }
        public CommonNLDRDataTable CommonNLDR { get { return (CommonNLDRDataTable)this.Tables["CommonNLDR"]; } }
        public CalcResultDataTable CalcResult { get { return (CalcResultDataTable)this.Tables["CalcResult"]; } }
        public CalcResultNldrDataTable CalcResultNldr { get { return (CalcResultNldrDataTable)this.Tables["CalcResultNldr"]; } }
        public CheckedRecordDataTable CheckedRecord { get { return (CheckedRecordDataTable)this.Tables["CheckedRecord"]; } }
        public PlausibilityCheckDataTable PlausibilityCheck { get { return (PlausibilityCheckDataTable)this.Tables["PlausibilityCheck"]; } }
        public ManualInputDataTable ManualInput { get { return (ManualInputDataTable)this.Tables["ManualInput"]; } }

        /// <summary>
        /// Whether the table has a column of exactly this name. DataColumnCollection.Contains also
        /// finds a name that differs only in case, and result keys may differ only in case.
        /// </summary>
        public static bool ContainsColumn(DataTable table, string columnName)
        {
            int index = table.Columns.IndexOf(columnName);
            return index >= 0 && table.Columns[index].ColumnName == columnName;
        }

        /// <summary>
        /// The number in column col of the row whose first column holds varKey; NaN when the table,
        /// the row or the value is missing.
        /// </summary>
        public static double GetTableValue(DataTable table, string varKey, int col)
        {
            if (table == null || col < 0 || col >= table.Columns.Count)
                return double.NaN;
            foreach (DataRow row in table.Select())
            {
                if (Equals(row[0], varKey))
                    return row.IsNull(col) ? double.NaN : Convert.ToDouble(row[col], CultureInfo.InvariantCulture);
            }
            return double.NaN;
        }

        public class CommonDataTable : TypedTable<CommonRow>
        {
            public CommonDataTable() : base("Common", "Key", typeof(string), "AVG", typeof(double), "SD", typeof(double))
            {
                this.SetKey(false, "Key");
            }
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new CommonRow(builder); }
            public CommonRow NewCommonRow() { return (CommonRow)this.NewRow(); }
            public void AddCommonRow(CommonRow row) { this.Rows.Add(row); }
            public CommonRow FindByKey(string key) { return this.Find(key); }
        }

        public class CommonRow : DataRow
        {
            internal CommonRow(DataRowBuilder builder) : base(builder) { }
            public string Key { get { return this["Key"] as string; } set { this["Key"] = value; } }
            public double AVG { get { return (double)this["AVG"]; } set { this["AVG"] = value; } }
            public double SD { get { return (double)this["SD"]; } set { this["SD"] = value; } }
        }

        public class CommonNLDRDataTable : TypedTable<CommonNLDRRow>
        {
            public CommonNLDRDataTable() : base("CommonNLDR", "Key", typeof(string), "AVG", typeof(double), "SD", typeof(double))
            {
                this.SetKey(false, "Key");
            }
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new CommonNLDRRow(builder); }
            public CommonNLDRRow NewCommonNLDRRow() { return (CommonNLDRRow)this.NewRow(); }
            public void AddCommonNLDRRow(CommonNLDRRow row) { this.Rows.Add(row); }
            public CommonNLDRRow FindByKey(string key) { return this.Find(key); }
        }

        public class CommonNLDRRow : DataRow
        {
            internal CommonNLDRRow(DataRowBuilder builder) : base(builder) { }
            public string Key { get { return this["Key"] as string; } set { this["Key"] = value; } }
            public double AVG { get { return (double)this["AVG"]; } set { this["AVG"] = value; } }
            public double SD { get { return (double)this["SD"]; } set { this["SD"] = value; } }
            public bool IsAVGNull() { return this.IsNull("AVG"); }
            public bool IsSDNull() { return this.IsNull("SD"); }
        }

        /// <summary>
        /// Base of the tables with one row per date: Date (the key), Passed, Message and the
        /// variable columns the calculation adds.
        /// </summary>
        public abstract class DateTable<TRow> : TypedTable<TRow> where TRow : DataRow
        {
            protected DateTable(string tableName) : base(tableName, "Date", typeof(DateTime), "Passed", typeof(bool), "Message", typeof(string))
            {
                this.SetKey(false, "Date");
            }
            public DataColumn DateColumn { get { return this.Columns["Date"]; } }
            public DataColumn PassedColumn { get { return this.Columns["Passed"]; } }
            public DataColumn MessageColumn { get { return this.Columns["Message"]; } }
            public TRow FindByDate(DateTime date) { return this.Find(date); }

            /// <summary>
            /// The value of the variable in the row with this index; NaN when the column is missing or
            /// the value is null.
            /// </summary>
            public double GetValue(string varKey, int rowIndex)
            {
                if (!ContainsColumn(this, varKey) || rowIndex < 0 || rowIndex >= this.Rows.Count || this.Rows[rowIndex].IsNull(varKey))
                    return double.NaN;
                return (double)this.Rows[rowIndex][varKey];
            }

            /// <summary>
            /// All values of the variable, in row order; null values are left out.
            /// </summary>
            public double[] GetAllValues(string varKey)
            {
                List<double> values = new List<double>();
                if (ContainsColumn(this, varKey))
                {
                    foreach (DataRow row in this.Rows)
                    {
                        if (!row.IsNull(varKey))
                            values.Add((double)row[varKey]);
                    }
                }
                return values.ToArray();
            }
        }

        public class CalcResultDataTable : DateTable<CalcResultRow>
        {
            public CalcResultDataTable() : base("CalcResult") { }
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new CalcResultRow(builder); }
        }

        public class CalcResultRow : DataRow
        {
            internal CalcResultRow(DataRowBuilder builder) : base(builder) { }
        }

        public class CalcResultNldrDataTable : DateTable<CalcResultNldrRow>
        {
            public CalcResultNldrDataTable() : base("CalcResultNldr") { }
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new CalcResultNldrRow(builder); }
        }

        public class CalcResultNldrRow : DataRow
        {
            internal CalcResultNldrRow(DataRowBuilder builder) : base(builder) { }
        }

        public class CheckedRecordDataTable : DateTable<CheckedRecordRow>
        {
            public CheckedRecordDataTable() : base("CheckedRecord") { }
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new CheckedRecordRow(builder); }
        }

        public class CheckedRecordRow : DataRow
        {
            internal CheckedRecordRow(DataRowBuilder builder) : base(builder) { }
        }

        public class PlausibilityCheckDataTable : DateTable<PlausibilityCheckRow>
        {
            public PlausibilityCheckDataTable() : base("PlausibilityCheck") { }
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new PlausibilityCheckRow(builder); }
        }

        public class PlausibilityCheckRow : DataRow
        {
            internal PlausibilityCheckRow(DataRowBuilder builder) : base(builder) { }
            public DateTime Date { get { return (DateTime)this["Date"]; } set { this["Date"] = value; } }
            public bool Passed { get { return (bool)this["Passed"]; } set { this["Passed"] = value; } }
            public string Message { get { return this["Message"] as string; } set { this["Message"] = value; } }
            public bool IsMessageNull() { return this.IsNull("Message"); }
        }

        public class ManualInputDataTable : TypedTable<ManualInputRow>
        {
            public ManualInputDataTable() : base("ManualInput", "Variable", typeof(string), "Value", typeof(double))
            {
                this.SetKey(false, "Variable");
            }
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new ManualInputRow(builder); }
            public DataColumn VariableColumn { get { return this.Columns["Variable"]; } }
            public DataColumn ValueColumn { get { return this.Columns["Value"]; } }

            /// <summary>
            /// The manual input total of the variable; 0 when there is none, so the totals of the lines
            /// can be summed.
            /// </summary>
            public double GetValue(string variable)
            {
                ManualInputRow row = this.Find(variable);
                return row == null || row.IsNull("Value") ? 0d : (double)row["Value"];
            }
        }

        public class ManualInputRow : DataRow
        {
            internal ManualInputRow(DataRowBuilder builder) : base(builder) { }
        }
    }
}
