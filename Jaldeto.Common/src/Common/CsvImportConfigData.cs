using System;
using System.Data;
using System.Globalization;

namespace Jaldeto.Common
{
    /// <summary>
    /// Typed DataSet of the settings of the CSV import, kept as XML in ImportDefinition.Config.
    /// </summary>
    public class CsvImportConfigData : DataSet
    {
        public CsvImportConfigData()
        {
            this.DataSetName = "CsvImportConfigData";
            this.Tables.Add(new CommonDataTable());
        }

        public CommonDataTable Common { get { return (CommonDataTable)this.Tables["Common"]; } }

        /// <summary>
        /// The settings row; it is made with the defaults when there is none.
        /// </summary>
        public CommonRow CommonSettings
        {
            get
            {
                if (this.Common.Count == 0)
                    this.ApplyConfigDefaults();
                return this.Common[0];
            }
        }

        public char ColumnSeperator
        {
            get { return this.CommonSettings.ColumnSeperator; }
        }

        /// <summary>
        /// Replaces the settings by the defaults: ';' separated, the date in column 1, data from
        /// line 1, numbers and dates in the current culture, no Mwaste offset.
        /// </summary>
        public void ApplyConfigDefaults()
        {
            this.Clear();
            this.Common.Rows.Add(';', 1, 1, CultureInfo.CurrentCulture.Name, 0);
        }

        public class CommonDataTable : TypedTable<CommonRow>
        {
            public CommonDataTable() : base("Common", "ColumnSeperator", typeof(char), "DateColumn", typeof(int), "FirstRow", typeof(int),
                "LangCode", typeof(string), "MwasteOffset", typeof(int))
            {
            }
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new CommonRow(builder); }
        }

        public class CommonRow : DataRow
        {
            internal CommonRow(DataRowBuilder builder) : base(builder) { }
            public char ColumnSeperator { get { return (char)this["ColumnSeperator"]; } set { this["ColumnSeperator"] = value; } }
            public int DateColumn { get { return (int)this["DateColumn"]; } set { this["DateColumn"] = value; } }
            public int FirstRow { get { return (int)this["FirstRow"]; } set { this["FirstRow"] = value; } }
            public string LangCode { get { return this["LangCode"] as string; } set { this["LangCode"] = value; } }
            public int MwasteOffset { get { return (int)this["MwasteOffset"]; } set { this["MwasteOffset"] = value; } }
        }
    }
}
