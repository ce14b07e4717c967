using System;
using System.Data;
using System.Globalization;
using System.IO;
using Jaldeto.Common;
using Jaldeto.Facade;
using Jaldeto.Facade.Calculation;
using Jaldeto.Reports;

namespace Jaldeto.DataExchange.CalcExport
{
    /// <summary>
    /// Typed DataSet of the settings of a calculation export, kept as XML in ExportDefinition.Config:
    /// one Common row and one Mappings row per exportable value (ParamSource 0 = parameter template,
    /// as input and as reconciled value, 1 = constant, 2 = result template).
    /// </summary>
    public class CalcExportConfig : DataSet
    {
        public CalcExportConfig()
        {
            this.DataSetName = "CalcExportConfig";
            this.Tables.Add(new CommonDataTable());
            this.Tables.Add(new MappingsDataTable());
        }

        public CommonDataTable Common { get { return (CommonDataTable)this.Tables["Common"]; } }
        public MappingsDataTable Mappings { get { return (MappingsDataTable)this.Tables["Mappings"]; } }

        /// <summary>
        /// The settings row; the defaults are applied when there is none.
        /// </summary>
        public CommonRow CommonSettings
        {
            get
            {
                // ApplyDefaults clears the whole DataSet, so reading the settings of a config that
                // has mappings but no Common row replaces those mappings with the defaults too.
                if (this.Common.Count == 0)
                    this.ApplyDefaults();
                return this.Common[0];
            }
        }

        public string ColumnSeperator { get { return this.CommonSettings.ColumnSeperator; } }
        public string LangCode { get { return this.CommonSettings.LangCode; } }
        /// <summary>
        /// CalcSteps is stored as an int and cast back here, so values outside ReportingStep pass
        /// through unchecked.
        /// </summary>
        public ReportingStep CalcSteps { get { return (ReportingStep)this.CommonSettings.CalcSteps; } }
        public string OvenLine { get { return this.CommonSettings.OvenLine; } }
        public string DateFormat { get { return this.CommonSettings.DateFormat; } }
        public string NumberFormat { get { return this.CommonSettings.NumberFormat; } }
        public string DefDataDest { get { return this.CommonSettings.DefDataDest; } }

        /// <summary>
        /// Replaces all settings by the defaults: ';' separated, current culture, hourly steps, no oven
        /// line, a file per run in the documents folder; the template results are selected.
        /// </summary>
        public void ApplyDefaults()
        {
            this.Clear();
            // The values must follow the column order of CommonDataTable: separator, language,
            // steps, oven line, date format, number format, destination. "G" is the general format
            // for both dates and numbers.
            this.Common.Rows.Add(";", CultureInfo.CurrentCulture.Name, (int)ReportingStep.OneHourOverlaping, "", "G", "G",
                Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "${name} ${line} ${date}${time}.csv"));
            // Each template parameter gets two rows, one for the input value and one for the
            // reconciled value. Both start unselected.
            foreach (PlantData.ParamRow row in ParamTemplate.Current.ParamTable)
            {
                AddMapping(row.ParamKey, 0, row.Name, false, false);
                AddMapping(row.ParamKey, 0, row.Name, true, false);
            }
            // Constants get only an input row (Reconciled false).
            foreach (Constant constant in Constants.Current.Values)
                AddMapping(constant.Key, 1, constant.Name, false, false);
            // Results get only a reconciled row, and only these are selected by default.
            foreach (PlantData.ParamRow row in ResultTemplate.Current.ParamTable)
                AddMapping(row.ParamKey, 2, row.Name, true, true);
        }

        private void AddMapping(string key, int source, string name, bool reconciled, bool selected)
        {
            // Caption starts as the key. Order is the 1-based insert position, so with 10 rows
            // present the next one gets 11.
            this.Mappings.Rows.Add(key, source, name, key, this.Mappings.Count + 1, true, selected, reconciled);
        }

        public class CommonDataTable : TypedTable<CommonRow>
        {
            /// <summary>
            /// The column order here is the order that Rows.Add in ApplyDefaults must pass values
            /// in.
            /// </summary>
            public CommonDataTable() : base("Common", "ColumnSeperator", typeof(string), "LangCode", typeof(string), "CalcSteps", typeof(int),
                "OvenLine", typeof(string), "DateFormat", typeof(string), "NumberFormat", typeof(string), "DefDataDest", typeof(string))
            {
            }
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new CommonRow(builder); }
        }

        public class CommonRow : DataRow
        {
            internal CommonRow(DataRowBuilder builder) : base(builder) { }
            public string ColumnSeperator { get { return this["ColumnSeperator"] as string; } set { this["ColumnSeperator"] = value; } }
            public string LangCode { get { return this["LangCode"] as string; } set { this["LangCode"] = value; } }
            /// <summary>
            /// Unlike the string accessors, which give null for DBNull, this cast throws on a
            /// missing value.
            /// </summary>
            public int CalcSteps { get { return (int)this["CalcSteps"]; } set { this["CalcSteps"] = value; } }
            public string OvenLine { get { return this["OvenLine"] as string; } set { this["OvenLine"] = value; } }
            public string DateFormat { get { return this["DateFormat"] as string; } set { this["DateFormat"] = value; } }
            public string NumberFormat { get { return this["NumberFormat"] as string; } set { this["NumberFormat"] = value; } }
            public string DefDataDest { get { return this["DefDataDest"] as string; } set { this["DefDataDest"] = value; } }
        }

        public class MappingsDataTable : TypedTable<MappingsRow>
        {
            public MappingsDataTable() : base("Mappings", "ParamKey", typeof(string), "ParamSource", typeof(int), "Name", typeof(string),
                "Caption", typeof(string), "Order", typeof(int), "IsVisible", typeof(bool), "IsSelected", typeof(bool), "Reconciled", typeof(bool))
            {
                // ParamKey and Reconciled form the key, so the input row and reconciled row of one
                // parameter differ only in Reconciled.
                this.SetKey(false, "ParamKey", "Reconciled");
            }
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new MappingsRow(builder); }
        }

        public class MappingsRow : DataRow
        {
            internal MappingsRow(DataRowBuilder builder) : base(builder) { }
            public string ParamKey { get { return (string)this["ParamKey"]; } set { this["ParamKey"] = value; } }
            public int ParamSource { get { return (int)this["ParamSource"]; } set { this["ParamSource"] = value; } }
            public string Caption { get { return this["Caption"] as string; } set { this["Caption"] = value; } }
            public bool Reconciled { get { return (bool)this["Reconciled"]; } set { this["Reconciled"] = value; } }
        }
    }
}
