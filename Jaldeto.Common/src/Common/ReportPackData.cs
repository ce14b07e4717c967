using System;
using System.Data;
using System.Runtime.Serialization;

namespace Jaldeto.Common
{
    /// <summary>
    /// Typed DataSet of a report package: its period (one ReportPack row), the manual inputs and
    /// calibration points of the users, and the text modules of the reports. It is kept in the plant
    /// settings with the BinaryFormatter.
    /// </summary>
    [Serializable]
    public class ReportPackData : DataSet
    {
        /// <summary>
        /// Only builds the empty tables and relations; rows are added through the typed Add
        /// methods.
        /// </summary>
        public ReportPackData()
        {
            this.InitClass();
        }

        /// <summary>
        /// Passing false means no schema is built from the stream, so InitClass must create the
        /// tables before GetSerializationData fills them; swapping the two calls leaves no tables
        /// to fill.
        /// </summary>
        protected ReportPackData(SerializationInfo info, StreamingContext context) : base(info, context, false)
        {
            this.InitClass();
            this.GetSerializationData(info, context);
        }

        private void InitClass()
        {
            this.DataSetName = "ReportPackData";
            this.Tables.AddRange(new DataTable[] { new ReportPackDataTable(), new UserInputDataTable(), new TextModuleDataTable() });
            // createConstraints is false, so no foreign key or unique constraint is made. A
            // UserInput or TextModule row may hold a ReportPackId with no ReportPack row, and a
            // changed ReportPackId does not cascade to the children.
            this.Relations.Add(new DataRelation("ReportPack_UserInput", ReportPack.Columns["ReportPackId"], UserInput.Columns["ReportPackId"], false));
            this.Relations.Add(new DataRelation("ReportPack_TextModule", ReportPack.Columns["ReportPackId"], TextModule.Columns["ReportPackId"], false));
        }

        public ReportPackDataTable ReportPack { get { return (ReportPackDataTable)this.Tables["ReportPack"]; } }
        public UserInputDataTable UserInput { get { return (UserInputDataTable)this.Tables["UserInput"]; } }
        public TextModuleDataTable TextModule { get { return (TextModuleDataTable)this.Tables["TextModule"]; } }

        /// <summary>
        /// Data read from older settings is filled into the current tables when it is deserialized,
        /// so this instance already has the current version.
        /// </summary>
        public ReportPackData ConvertToCurrentVersion()
        {
            return this;
        }

        public class ReportPackDataTable : TypedTable<ReportPackRow>
        {
            public ReportPackDataTable() : base("ReportPack", "ReportPackId", typeof(int), "FirstDate", typeof(DateTime),
                "LastDate", typeof(DateTime), "Description", typeof(string))
            {
                this.SetKey(false, "ReportPackId");
            }
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new ReportPackRow(builder); }
            public ReportPackRow AddReportPackRow(int ReportPackId, DateTime FirstDate, DateTime LastDate, string Description)
            {
                // The cast holds because NewRowFromBuilder makes every row of this table a
                // ReportPackRow. Values go in column order: ReportPackId, FirstDate, LastDate,
                // Description.
                return (ReportPackRow)this.Rows.Add(ReportPackId, FirstDate, LastDate, Description);
            }
        }

        public class ReportPackRow : DataRow
        {
            internal ReportPackRow(DataRowBuilder builder) : base(builder) { }
            /// <summary>
            /// Casting DBNull to int or DateTime throws InvalidCastException, so these columns must
            /// be set before they are read.
            /// </summary>
            public int ReportPackId { get { return (int)this["ReportPackId"]; } set { this["ReportPackId"] = value; } }
            public DateTime FirstDate { get { return (DateTime)this["FirstDate"]; } set { this["FirstDate"] = value; } }
            public DateTime LastDate { get { return (DateTime)this["LastDate"]; } set { this["LastDate"] = value; } }
            /// <summary>
            /// Children are matched on ReportPackId through the relation; a pack with no inputs
            /// gives an empty array.
            /// </summary>
            public UserInputRow[] GetUserInputRows() { return (UserInputRow[])this.GetChildRows("ReportPack_UserInput"); }
            public TextModuleRow[] GetTextModuleRows() { return (TextModuleRow[])this.GetChildRows("ReportPack_TextModule"); }
        }

        public class UserInputDataTable : TypedTable<UserInputRow>
        {
            public UserInputDataTable() : base("UserInput", "AutoId", typeof(int), "ReportPackId", typeof(int), "ParamKey", typeof(string),
                "ComponentId", typeof(int), "RecDate", typeof(DateTime), "NumValue", typeof(double), "NumUncert", typeof(double))
            {
                this.SetKey(true, "AutoId");
            }
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new UserInputRow(builder); }
            public UserInputRow NewUserInputRow() { return (UserInputRow)this.NewRow(); }
            public void AddUserInputRow(UserInputRow row) { this.Rows.Add(row); }
            public UserInputRow AddUserInputRow(ReportPackRow reportPack, string ParamKey, int ComponentId, DateTime RecDate,
                double NumValue, double NumUncert)
            {
                // The null goes into AutoId. Only the id of reportPack is copied, so reportPack
                // must not be null, and a later change to its ReportPackId leaves this row on the
                // old id.
                return (UserInputRow)this.Rows.Add(null, reportPack.ReportPackId, ParamKey, ComponentId, RecDate, NumValue, NumUncert);
            }
            public UserInputRow FindByAutoId(int autoId) { return this.Find(autoId); }
        }

        public class UserInputRow : DataRow
        {
            internal UserInputRow(DataRowBuilder builder) : base(builder) { }
            public int AutoId { get { return (int)this["AutoId"]; } set { this["AutoId"] = value; } }
            public int ReportPackId { get { return (int)this["ReportPackId"]; } set { this["ReportPackId"] = value; } }
            public string ParamKey { get { return this["ParamKey"] as string; } set { this["ParamKey"] = value; } }
            public int ComponentId { get { return (int)this["ComponentId"]; } set { this["ComponentId"] = value; } }
            /// <summary>
            /// RecDate and NumUncert may be DBNull; call IsRecDateNull or IsNumUncertNull first, as
            /// these getters throw InvalidCastException on DBNull.
            /// </summary>
            public DateTime RecDate { get { return (DateTime)this["RecDate"]; } set { this["RecDate"] = value; } }
            public double NumValue { get { return (double)this["NumValue"]; } set { this["NumValue"] = value; } }
            public double NumUncert { get { return (double)this["NumUncert"]; } set { this["NumUncert"] = value; } }
            public bool IsRecDateNull() { return this.IsNull("RecDate"); }
            public bool IsNumUncertNull() { return this.IsNull("NumUncert"); }
        }

        public class TextModuleDataTable : TypedTable<TextModuleRow>
        {
            public TextModuleDataTable() : base("TextModule", "TextModuleyKey", typeof(string), "ReportPackId", typeof(int), "Text", typeof(string))
            {
                this.SetKey(false, "TextModuleyKey");
            }
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new TextModuleRow(builder); }
            public TextModuleRow AddTextModuleRow(string TextModuleyKey, ReportPackRow reportPack, string Text)
            {
                // As with UserInput, only the id of reportPack is stored, and reportPack must not
                // be null.
                return (TextModuleRow)this.Rows.Add(TextModuleyKey, reportPack.ReportPackId, Text);
            }
            public TextModuleRow FindByTextModuleyKey(string textModuleyKey) { return this.Find(textModuleyKey); }
        }

        public class TextModuleRow : DataRow
        {
            internal TextModuleRow(DataRowBuilder builder) : base(builder) { }
            public string TextModuleyKey { get { return this["TextModuleyKey"] as string; } set { this["TextModuleyKey"] = value; } }
            public string Text { get { return this["Text"] as string; } set { this["Text"] = value; } }
        }
    }
}
