using System;
using System.ComponentModel;
using System.Data;

namespace Jaldeto.Common
{
    /// <summary>
    /// Typed DataSet of a plant document: the plant, its components (the plant itself and the oven
    /// lines), properties, parameters, import/export definitions, reports, charts, recorded values,
    /// protocols and the change log. Table and column names are those of the database and the
    /// document files.
    /// </summary>
    public class PlantData : DataSet
    {
        /// <summary>
        /// The database schema version this code works with.
        /// </summary>
        public static DbVersionInfo RequiredDbVersion
        {
            // This returns a new instance on each call. Compare it with == or Equals, which
            // compare the numbers, not with ReferenceEquals.
            get { return new DbVersionInfo(1, 2); }
        }

        public PlantData()
        {
            this.InitClass();
        }

        private void InitClass()
        {
            this.DataSetName = "PlantData";
            // The tables go in before the relations, which reach the columns through the table
            // properties and so need the tables in this.Tables.
            this.Tables.AddRange(new DataTable[] { new PlantDataTable(), new ComponentDataTable(), new PropertyDataTable(),
                new ParamGroupDataTable(), new ParamDataTable(), new ImportDefinitionDataTable(), new ImportRefDataTable(),
                new ExportDefinitionDataTable(), new ReportDataTable(), new ChartDataTable(), new RecValueDataTable(),
                new ProtocolDataTable(), new ChangeLogDataTable() });
            // Relations only, without constraints, as recorded values may be loaded without their parameters.
            this.Relations.Add(new DataRelation("ParamGroup_Param", ParamGroup.Columns["ParamGroupKey"], Param.Columns["ParamGroupKey"], false));
            // Parameters are matched on ParamKey and ComponentId together, since the same key
            // occurs once per component. With no constraints the parent columns need not be
            // unique, and GetRecValueRows returns every value row with the same pair.
            this.Relations.Add(new DataRelation("Param_RecValue", new[] { Param.Columns["ParamKey"], Param.Columns["ComponentId"] },
                new[] { RecValue.Columns["ParamKey"], RecValue.Columns["ComponentId"] }, false));
            // This uses the same pairing as for recorded values: an import reference belongs to
            // one parameter of one component.
            this.Relations.Add(new DataRelation("Param_ImportRef", new[] { Param.Columns["ParamKey"], Param.Columns["ComponentId"] },
                new[] { ImportRef.Columns["ParamKey"], ImportRef.Columns["ComponentId"] }, false));
        }

        public PlantDataTable Plant { get { return (PlantDataTable)this.Tables["Plant"]; } }
        public ComponentDataTable Component { get { return (ComponentDataTable)this.Tables["Component"]; } }
        public PropertyDataTable Property { get { return (PropertyDataTable)this.Tables["Property"]; } }
        public ParamGroupDataTable ParamGroup { get { return (ParamGroupDataTable)this.Tables["ParamGroup"]; } }
        public ParamDataTable Param { get { return (ParamDataTable)this.Tables["Param"]; } }
        public ImportDefinitionDataTable ImportDefinition { get { return (ImportDefinitionDataTable)this.Tables["ImportDefinition"]; } }
        public ImportRefDataTable ImportRef { get { return (ImportRefDataTable)this.Tables["ImportRef"]; } }
        public ExportDefinitionDataTable ExportDefinition { get { return (ExportDefinitionDataTable)this.Tables["ExportDefinition"]; } }
        public ReportDataTable Report { get { return (ReportDataTable)this.Tables["Report"]; } }
        public ChartDataTable Chart { get { return (ChartDataTable)this.Tables["Chart"]; } }
        public RecValueDataTable RecValue { get { return (RecValueDataTable)this.Tables["RecValue"]; } }
        public ProtocolDataTable Protocol { get { return (ProtocolDataTable)this.Tables["Protocol"]; } }
        public ChangeLogDataTable ChangeLog { get { return (ChangeLogDataTable)this.Tables["ChangeLog"]; } }

        #region Plant

        public class PlantDataTable : TypedTable<PlantRow>
        {
            public PlantDataTable() : base("Plant", "PlantGuid", typeof(Guid), "Settings", typeof(byte[]), "History", typeof(string), "Stamp", typeof(byte[]))
            {
                this.SetKey(false, "PlantGuid");
            }
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new PlantRow(builder); }
            public PlantRow NewPlantRow() { return (PlantRow)this.NewRow(); }
            public void AddPlantRow(PlantRow row) { this.Rows.Add(row); }
        }

        public class PlantRow : DataRow
        {
            internal PlantRow(DataRowBuilder builder) : base(builder) { }
            public Guid PlantGuid { get { return (Guid)this["PlantGuid"]; } set { this["PlantGuid"] = value; } }
            /// <summary>
            /// The cast throws on DBNull, so check IsSettingsNull first.
            /// </summary>
            public byte[] Settings { get { return (byte[])this["Settings"]; } set { this["Settings"] = value; } }
            public string History { get { return this["History"] as string; } set { this["History"] = value; } }
            public bool IsSettingsNull() { return this.IsNull("Settings"); }
            public bool IsHistoryNull() { return this.IsNull("History"); }
            public void SetHistoryNull() { this["History"] = DBNull.Value; }
        }

        #endregion

        #region Component

        public delegate void ComponentRowChangeEventHandler(object sender, ComponentRowChangeEvent e);

        /// <summary>
        /// Carries the typed row and the DataRowAction of a change or deletion on the component
        /// table.
        /// </summary>
        public class ComponentRowChangeEvent : EventArgs
        {
            public ComponentRowChangeEvent(ComponentRow row, DataRowAction action)
            {
                this.Row = row;
                this.Action = action;
            }
            public ComponentRow Row { get; private set; }
            public DataRowAction Action { get; private set; }
        }

        public class ComponentDataTable : TypedTable<ComponentRow>
        {
            public ComponentDataTable() : base("Component", "ComponentId", typeof(int), "Stamp", typeof(byte[]))
            {
                this.SetKey(true, "ComponentId");
            }
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new ComponentRow(builder); }
            public DataColumn ComponentIdColumn { get { return this.Columns["ComponentId"]; } }
            public event ComponentRowChangeEventHandler ComponentRowChanged;
            public event ComponentRowChangeEventHandler ComponentRowDeleted;
            public ComponentRow NewComponentRow() { return (ComponentRow)this.NewRow(); }

            /// <summary>
            /// Adds the row and returns it; with null a new row with the next free ComponentId is added.
            /// </summary>
            public ComponentRow AddComponentRow(ComponentRow row)
            {
                // Rows.Add throws for a row that already belongs to a table.
                if (row == null)
                    row = this.NewComponentRow();
                this.Rows.Add(row);
                return row;
            }
            public ComponentRow FindByComponentId(int componentId) { return this.Find(componentId); }

            protected override void OnRowChanged(DataRowChangeEventArgs e)
            {
                // The base call runs first, so DataTable.RowChanged handlers see the change before
                // ComponentRowChanged does. The action is whatever DataRowAction the table
                // reports, Commit included.
                base.OnRowChanged(e);
                if (this.ComponentRowChanged != null)
                    this.ComponentRowChanged(this, new ComponentRowChangeEvent((ComponentRow)e.Row, e.Action));
            }
            protected override void OnRowDeleted(DataRowChangeEventArgs e)
            {
                // The row is in the Deleted state here. Reading its current values, ComponentId
                // included, throws, so handlers must use DataRowVersion.Original.
                base.OnRowDeleted(e);
                if (this.ComponentRowDeleted != null)
                    this.ComponentRowDeleted(this, new ComponentRowChangeEvent((ComponentRow)e.Row, e.Action));
            }
        }

        public class ComponentRow : DataRow
        {
            internal ComponentRow(DataRowBuilder builder) : base(builder) { }
            public int ComponentId { get { return (int)this["ComponentId"]; } set { this["ComponentId"] = value; } }

            /// <summary>
            /// The property of this component with the given key, or null.
            /// </summary>
            public PropertyRow FindProperty(string key)
            {
                // The component table must belong to a PlantData; a table outside any DataSet
                // makes this throw.
                return ((PlantData)this.Table.DataSet).Property.GetByComponentKey(this.ComponentId, key);
            }
        }

        #endregion

        #region Property

        public class PropertyDataTable : PropertyTable
        {
            public PropertyDataTable() : base("Property", "PropertyId", typeof(int), "PropertyKey", typeof(string), "ComponentId", typeof(int),
                "PropPlantGuid", typeof(Guid), "IsSystem", typeof(bool), "IsReadOnly", typeof(bool), "IsHidden", typeof(bool),
                "Name", typeof(string), "PropValue", typeof(string), "PropType", typeof(string), "PropUnit", typeof(string),
                "IsMandatory", typeof(bool), "IsSelection", typeof(bool), "SelectionList", typeof(string), "MinValue", typeof(string),
                "MaxValue", typeof(string), "Description", typeof(string), "Stamp", typeof(byte[]))
            {
                this.SetKey(true, "PropertyId");
            }
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new PropertyRow(builder); }
            public DataColumn PropValueColumn { get { return this.Columns["PropValue"]; } }
            public PropertyRow NewPropertyRow() { return (PropertyRow)this.NewRow(); }
            public void AddPropertyRow(PropertyRow row) { this.Rows.Add(row); }
        }

        public class PropertyRow : DataRow
        {
            internal PropertyRow(DataRowBuilder builder) : base(builder) { }
            public int PropertyId { get { return (int)this["PropertyId"]; } set { this["PropertyId"] = value; } }
            public string PropertyKey { get { return this["PropertyKey"] as string; } set { this["PropertyKey"] = value; } }
            public int ComponentId { get { return (int)this["ComponentId"]; } set { this["ComponentId"] = value; } }
            public Guid PropPlantGuid { get { return (Guid)this["PropPlantGuid"]; } set { this["PropPlantGuid"] = value; } }
            public bool IsSystem { get { return (bool)this["IsSystem"]; } set { this["IsSystem"] = value; } }
            public bool IsReadOnly { get { return (bool)this["IsReadOnly"]; } set { this["IsReadOnly"] = value; } }
            public bool IsHidden { get { return (bool)this["IsHidden"]; } set { this["IsHidden"] = value; } }
            public string Name { get { return this["Name"] as string; } set { this["Name"] = value; } }
            /// <summary>
            /// This is the raw invariant text; GetTypedValue reads it in the property type.
            /// </summary>
            public string PropValue { get { return this["PropValue"] as string; } set { this["PropValue"] = value; } }
            public string PropType { get { return this["PropType"] as string; } set { this["PropType"] = value; } }
            public string PropUnit { get { return this["PropUnit"] as string; } set { this["PropUnit"] = value; } }
            public bool IsMandatory { get { return (bool)this["IsMandatory"]; } set { this["IsMandatory"] = value; } }
            public bool IsSelection { get { return (bool)this["IsSelection"]; } set { this["IsSelection"] = value; } }
            public string SelectionList { get { return this["SelectionList"] as string; } set { this["SelectionList"] = value; } }
            public string Description { get { return this["Description"] as string; } set { this["Description"] = value; } }
            /// <summary>
            /// ComponentId may be null here and the ComponentId getter then throws, so check this
            /// first.
            /// </summary>
            public bool IsComponentIdNull() { return this.IsNull("ComponentId"); }
            public bool IsPropValueNull() { return this.IsNull("PropValue"); }
            public bool IsPropUnitNull() { return this.IsNull("PropUnit"); }
            public bool IsDescriptionNull() { return this.IsNull("Description"); }
            public void SetPropPlantGuidNull() { this["PropPlantGuid"] = DBNull.Value; }

            /// <summary>
            /// The type named by PropType (a full type name such as System.Int32 or System.Drawing.Color).
            /// </summary>
            public Type GetPropType()
            {
                // Type.GetType resolves a name without an assembly only in the calling assembly
                // and mscorlib, so System.Drawing types are looked up again in the System.Drawing
                // assembly. A name found in neither gives null.
                return Type.GetType(this.PropType) ?? typeof(System.Drawing.Color).Assembly.GetType(this.PropType);
            }

            /// <summary>
            /// PropValue converted to the property type; null when it is null.
            /// </summary>
            public object GetTypedValue()
            {
                // PropValue holds invariant text, as written by SetTypedValue.
                return this.IsPropValueNull() ? null : this.ToTyped(this.PropValue, this.GetPropType());
            }

            /// <summary>
            /// Stores the value as invariant text. Text typed by the user for a non-string property is
            /// read in the current culture first; empty text or null clears the value.
            /// </summary>
            public void SetTypedValue(object value)
            {
                Type type = this.GetPropType();
                // The same converter writes the invariant text below, so a parsed value is stored
                // in the form ToTyped reads back.
                TypeConverter converter = TypeDescriptor.GetConverter(type);
                // Only text for a non-string property is parsed, in the current culture. With
                // German settings, "1,5" for a Double becomes 1.5 and is stored as "1.5". For a
                // string property, empty text is kept as it is and only null clears it.
                if (value is string && type != typeof(string))
                    value = ((string)value).Length == 0 ? null : converter.ConvertFromString((string)value);
                this["PropValue"] = value == null ? (object)DBNull.Value : converter.ConvertToInvariantString(value);
            }

            /// <summary>
            /// The lower limit in the property type, a length for string properties; null when not set.
            /// </summary>
            public object GetTypedMinValue()
            {
                return this.IsNull("MinValue") ? null : this.ToTyped((string)this["MinValue"], this.LimitType());
            }

            public object GetTypedMaxValue()
            {
                return this.IsNull("MaxValue") ? null : this.ToTyped((string)this["MaxValue"], this.LimitType());
            }

            /// <summary>
            /// Limits of a string property are read as Int32. MaxValue "50" on a string property
            /// yields the number 50, a length.
            /// </summary>
            private Type LimitType()
            {
                Type type = this.GetPropType();
                return type == typeof(string) ? typeof(int) : type;
            }

            private object ToTyped(string text, Type type)
            {
                // Invariant reading makes stored text independent of culture: "1.5" reads as 1.5
                // under any culture settings.
                return TypeDescriptor.GetConverter(type).ConvertFromInvariantString(text);
            }
        }

        #endregion

        #region ParamGroup

        public class ParamGroupDataTable : TypedTable<ParamGroupRow>
        {
            public ParamGroupDataTable() : base("ParamGroup", "ParamGroupKey", typeof(string), "Name", typeof(string), "Stamp", typeof(byte[]))
            {
                this.SetKey(false, "ParamGroupKey");
            }
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new ParamGroupRow(builder); }
            public ParamGroupRow AddParamGroupRow(string ParamGroupKey, string Name, byte[] Stamp)
            {
                return (ParamGroupRow)this.Rows.Add(ParamGroupKey, Name, Stamp);
            }
        }

        public class ParamGroupRow : DataRow
        {
            internal ParamGroupRow(DataRowBuilder builder) : base(builder) { }
            public string Name { get { return this["Name"] as string; } set { this["Name"] = value; } }
        }

        #endregion

        #region Param

        public class ParamDataTable : TypedTable<ParamRow>
        {
            public ParamDataTable() : base("Param", "AutoId", typeof(int), "ParamKey", typeof(string), "ComponentId", typeof(int),
                "ParamGroupKey", typeof(string), "Position", typeof(int), "Name", typeof(string), "IsOptional", typeof(bool),
                "UseDefValue", typeof(bool), "AccessGroup", typeof(string), "Scope", typeof(string), "UpdateInterval", typeof(string),
                "DataSource", typeof(string), "DataSources", typeof(string), "ParamUnit", typeof(string), "MinValue", typeof(double),
                "MaxValue", typeof(double), "DefValue", typeof(double), "DefUncert", typeof(double), "DefUncertPercent", typeof(double),
                "SysUncertPercent", typeof(double), "UncertFactor", typeof(double), "Description", typeof(string), "Stamp", typeof(byte[]))
            {
                // Only AutoId is keyed. ParamKey with ComponentId is not, so FindByPrimaryKeys
                // searches by predicate instead of Find.
                this.SetKey(true, "AutoId");
            }
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new ParamRow(builder); }
            public DataColumn DataSourceColumn { get { return this.Columns["DataSource"]; } }
            public ParamRow NewParamRow() { return (ParamRow)this.NewRow(); }
            public void AddParamRow(ParamRow row) { this.Rows.Add(row); }

            /// <summary>
            /// The parameter with this key (compared exactly) and component, or null.
            /// </summary>
            public ParamRow FindByPrimaryKeys(string paramKey, int componentId)
            {
                // The key is compared ordinally and with case. ComponentId is compared boxed, so a
                // row with a null ComponentId simply does not match, where the typed getter would
                // throw.
                return this.FindFirst(row => row.ParamKey == paramKey && componentId.Equals(row["ComponentId"]));
            }
        }

        public class ParamRow : DataRow
        {
            internal ParamRow(DataRowBuilder builder) : base(builder) { }
            public int AutoId { get { return (int)this["AutoId"]; } set { this["AutoId"] = value; } }
            public string ParamKey { get { return this["ParamKey"] as string; } set { this["ParamKey"] = value; } }
            public int ComponentId { get { return (int)this["ComponentId"]; } set { this["ComponentId"] = value; } }
            public string ParamGroupKey { get { return this["ParamGroupKey"] as string; } set { this["ParamGroupKey"] = value; } }
            public int Position { get { return (int)this["Position"]; } set { this["Position"] = value; } }
            public string Name { get { return this["Name"] as string; } set { this["Name"] = value; } }
            public bool IsOptional { get { return (bool)this["IsOptional"]; } set { this["IsOptional"] = value; } }
            public bool UseDefValue { get { return (bool)this["UseDefValue"]; } set { this["UseDefValue"] = value; } }
            public string AccessGroup { get { return this["AccessGroup"] as string; } set { this["AccessGroup"] = value; } }
            public string Scope { get { return this["Scope"] as string; } set { this["Scope"] = value; } }
            public string UpdateInterval { get { return this["UpdateInterval"] as string; } set { this["UpdateInterval"] = value; } }
            public string DataSource { get { return this["DataSource"] as string; } set { this["DataSource"] = value; } }
            public string DataSources { get { return this["DataSources"] as string; } set { this["DataSources"] = value; } }
            public string ParamUnit { get { return this["ParamUnit"] as string; } set { this["ParamUnit"] = value; } }
            /// <summary>
            /// These double getters throw on DBNull; each has an Is...Null check to call first.
            /// </summary>
            public double MinValue { get { return (double)this["MinValue"]; } set { this["MinValue"] = value; } }
            public double MaxValue { get { return (double)this["MaxValue"]; } set { this["MaxValue"] = value; } }
            public double DefValue { get { return (double)this["DefValue"]; } set { this["DefValue"] = value; } }
            public double DefUncert { get { return (double)this["DefUncert"]; } set { this["DefUncert"] = value; } }
            public double DefUncertPercent { get { return (double)this["DefUncertPercent"]; } set { this["DefUncertPercent"] = value; } }
            public double SysUncertPercent { get { return (double)this["SysUncertPercent"]; } set { this["SysUncertPercent"] = value; } }
            public double UncertFactor { get { return (double)this["UncertFactor"]; } set { this["UncertFactor"] = value; } }
            public string Description { get { return this["Description"] as string; } set { this["Description"] = value; } }
            public bool IsParamUnitNull() { return this.IsNull("ParamUnit"); }
            public bool IsMinValueNull() { return this.IsNull("MinValue"); }
            public bool IsMaxValueNull() { return this.IsNull("MaxValue"); }
            public bool IsDefValueNull() { return this.IsNull("DefValue"); }
            public bool IsDefUncertNull() { return this.IsNull("DefUncert"); }
            public bool IsDefUncertPercentNull() { return this.IsNull("DefUncertPercent"); }
            public bool IsSysUncertPercentNull() { return this.IsNull("SysUncertPercent"); }
            public bool IsUncertFactorNull() { return this.IsNull("UncertFactor"); }
            public bool IsDescriptionNull() { return this.IsNull("Description"); }
            /// <summary>
            /// This is null when no group has this key, as the relation has no constraint.
            /// </summary>
            public ParamGroupRow ParamGroupRow { get { return (ParamGroupRow)this.GetParentRow("ParamGroup_Param"); } }
            public RecValueRow[] GetRecValueRows() { return (RecValueRow[])this.GetChildRows("Param_RecValue"); }
            public ImportRefRow[] GetImportRefRows() { return (ImportRefRow[])this.GetChildRows("Param_ImportRef"); }
        }

        #endregion

        #region ImportDefinition, ImportRef, ExportDefinition

        public class ImportDefinitionDataTable : TypedTable<ImportDefinitionRow>
        {
            public ImportDefinitionDataTable() : base("ImportDefinition", "ImportDefId", typeof(int), "ImportDefType", typeof(string),
                "Name", typeof(string), "Description", typeof(string), "MruPath", typeof(string), "Config", typeof(byte[]), "Stamp", typeof(byte[]))
            {
                this.SetKey(false, "ImportDefId");
            }
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new ImportDefinitionRow(builder); }
            public ImportDefinitionRow AddImportDefinitionRow(int ImportDefId, string ImportDefType, string Name, string Description,
                string MruPath, byte[] Config, byte[] Stamp)
            {
                return (ImportDefinitionRow)this.Rows.Add(ImportDefId, ImportDefType, Name, Description, MruPath, Config, Stamp);
            }
            public ImportDefinitionRow FindByImportDefId(int importDefId) { return this.Find(importDefId); }
        }

        public class ImportDefinitionRow : DataRow
        {
            internal ImportDefinitionRow(DataRowBuilder builder) : base(builder) { }
            public int ImportDefId { get { return (int)this["ImportDefId"]; } set { this["ImportDefId"] = value; } }
            public string ImportDefType { get { return this["ImportDefType"] as string; } set { this["ImportDefType"] = value; } }
            public string Name { get { return this["Name"] as string; } set { this["Name"] = value; } }
            public byte[] Config { get { return (byte[])this["Config"]; } set { this["Config"] = value; } }
            public bool IsConfigNull() { return this.IsNull("Config"); }
        }

        public class ImportRefDataTable : TypedTable<ImportRefRow>
        {
            public ImportRefDataTable() : base("ImportRef", "ComponentId", typeof(int), "ImportDefId", typeof(int), "ParamKey", typeof(string),
                "Path", typeof(string), "Stamp", typeof(byte[]))
            {
                // One path per component, import definition and parameter key.
                this.SetKey(false, "ComponentId", "ImportDefId", "ParamKey");
            }
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new ImportRefRow(builder); }
            public ImportRefRow NewImportRefRow() { return (ImportRefRow)this.NewRow(); }
            public void AddImportRefRow(ImportRefRow row) { this.Rows.Add(row); }
        }

        public class ImportRefRow : DataRow
        {
            internal ImportRefRow(DataRowBuilder builder) : base(builder) { }
            public int ComponentId { get { return (int)this["ComponentId"]; } set { this["ComponentId"] = value; } }
            public int ImportDefId { get { return (int)this["ImportDefId"]; } set { this["ImportDefId"] = value; } }
            public string ParamKey { get { return this["ParamKey"] as string; } set { this["ParamKey"] = value; } }
            public string Path { get { return this["Path"] as string; } set { this["Path"] = value; } }
        }

        public class ExportDefinitionDataTable : TypedTable<ExportDefinitionRow>
        {
            public ExportDefinitionDataTable() : base("ExportDefinition", "ExportDefId", typeof(int), "ExportDefType", typeof(string),
                "Name", typeof(string), "Description", typeof(string), "MruPath", typeof(string), "Config", typeof(byte[]), "Stamp", typeof(byte[]))
            {
                // New definitions are added in a grid, so the id is given by the table.
                this.SetKey(true, "ExportDefId");
            }
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new ExportDefinitionRow(builder); }
            public ExportDefinitionRow FindByExportDefId(int exportDefId) { return this.Find(exportDefId); }
        }

        public class ExportDefinitionRow : DataRow
        {
            internal ExportDefinitionRow(DataRowBuilder builder) : base(builder) { }
            public int ExportDefId { get { return (int)this["ExportDefId"]; } set { this["ExportDefId"] = value; } }
            public string ExportDefType { get { return this["ExportDefType"] as string; } set { this["ExportDefType"] = value; } }
            public string Name { get { return this["Name"] as string; } set { this["Name"] = value; } }
            public byte[] Config { get { return (byte[])this["Config"]; } set { this["Config"] = value; } }
            public bool IsConfigNull() { return this.IsNull("Config"); }
        }

        #endregion

        #region Report, Chart

        public class ReportDataTable : TypedTable<ReportRow>
        {
            public ReportDataTable() : base("Report", "ReportKey", typeof(string), "Name", typeof(string), "IsSystem", typeof(bool),
                "Category", typeof(string), "ReportClass", typeof(string), "TemplateFile", typeof(string), "Settings", typeof(byte[]),
                "Description", typeof(string), "LastExecution", typeof(DateTime), "Stamp", typeof(byte[]))
            {
                this.SetKey(false, "ReportKey");
            }
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new ReportRow(builder); }
        }

        public class ReportRow : DataRow
        {
            internal ReportRow(DataRowBuilder builder) : base(builder) { }
        }

        public class ChartDataTable : TypedTable<ChartRow>
        {
            public ChartDataTable() : base("Chart", "ChartId", typeof(int), "ChartKey", typeof(string), "Name", typeof(string),
                "IsSystem", typeof(bool), "Position", typeof(int), "Category1", typeof(string), "Category2", typeof(string),
                "Category3", typeof(string), "Settings", typeof(byte[]), "Description", typeof(string), "Bindings", typeof(string),
                "Stamp", typeof(byte[]))
            {
                this.SetKey(false, "ChartId");
            }
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new ChartRow(builder); }
        }

        public class ChartRow : DataRow
        {
            internal ChartRow(DataRowBuilder builder) : base(builder) { }
        }

        #endregion

        #region RecValue

        public class RecValueDataTable : TypedTable<RecValueRow>
        {
            public RecValueDataTable() : base("RecValue", "AutoId", typeof(int), "ParamKey", typeof(string), "ComponentId", typeof(int),
                "RecDate", typeof(DateTime), "ImportBatchId", typeof(int), "OrgValue", typeof(string), "NumValue", typeof(double),
                "NumUncert", typeof(double), "Period", typeof(int), "Stamp", typeof(byte[]))
            {
                // Only AutoId is keyed, so nothing here keeps parameter, component and date unique
                // together.
                this.SetKey(true, "AutoId");
            }
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new RecValueRow(builder); }
            public RecValueRow NewRecValueRow() { return (RecValueRow)this.NewRow(); }
            public void AddRecValueRow(RecValueRow row) { this.Rows.Add(row); }

            /// <summary>
            /// The value of this parameter (key compared exactly), component and date, or null.
            /// </summary>
            public RecValueRow FindByPrimaryKeys(string paramKey, int componentId, DateTime recDate)
            {
                // DateTime == compares ticks only and ignores Kind, so the time of day must match
                // too. The typed getters are read for every row scanned, so each row needs RecDate
                // and ComponentId set.
                return this.FindFirst(row => row.RecDate == recDate && row.ComponentId == componentId && row.ParamKey == paramKey);
            }
        }

        public class RecValueRow : DataRow
        {
            internal RecValueRow(DataRowBuilder builder) : base(builder) { }
            public string ParamKey { get { return this["ParamKey"] as string; } set { this["ParamKey"] = value; } }
            public int ComponentId { get { return (int)this["ComponentId"]; } set { this["ComponentId"] = value; } }
            public DateTime RecDate { get { return (DateTime)this["RecDate"]; } set { this["RecDate"] = value; } }
            public string OrgValue { get { return this["OrgValue"] as string; } set { this["OrgValue"] = value; } }
            public double NumValue { get { return (double)this["NumValue"]; } set { this["NumValue"] = value; } }
            public double NumUncert { get { return (double)this["NumUncert"]; } set { this["NumUncert"] = value; } }
            /// <summary>
            /// NumValue and NumUncert throw on DBNull, so check these first.
            /// </summary>
            public bool IsNumValueNull() { return this.IsNull("NumValue"); }
            public bool IsNumUncertNull() { return this.IsNull("NumUncert"); }
            public void SetNumUncertNull() { this["NumUncert"] = DBNull.Value; }
        }

        #endregion

        #region Protocol, ChangeLog

        public class ProtocolDataTable : TypedTable<ProtocolRow>
        {
            public ProtocolDataTable() : base("Protocol", "ProtocolId", typeof(int), "ProtocolType", typeof(string), "ProtocolDate", typeof(DateTime),
                "FirstDay", typeof(DateTime), "LastDay", typeof(DateTime), "RecordCount", typeof(int), "ProtocolText", typeof(string),
                "UserInfo", typeof(string))
            {
                this.SetKey(true, "ProtocolId");
            }
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new ProtocolRow(builder); }
            public ProtocolRow AddProtocolRow(string ProtocolType, DateTime ProtocolDate, DateTime FirstDay, DateTime LastDay,
                int RecordCount, string ProtocolText, string UserInfo)
            {
                // ProtocolId goes in as null, which leaves the value to the table; its key is set
                // up like that of ExportDefId.
                return (ProtocolRow)this.Rows.Add(null, ProtocolType, ProtocolDate, FirstDay, LastDay, RecordCount, ProtocolText, UserInfo);
            }
        }

        public class ProtocolRow : DataRow
        {
            internal ProtocolRow(DataRowBuilder builder) : base(builder) { }
            public DateTime FirstDay { get { return (DateTime)this["FirstDay"]; } set { this["FirstDay"] = value; } }
            public DateTime LastDay { get { return (DateTime)this["LastDay"]; } set { this["LastDay"] = value; } }
            public string ProtocolText { get { return this["ProtocolText"] as string; } set { this["ProtocolText"] = value; } }
        }

        public class ChangeLogDataTable : TypedTable<ChangeLogRow>
        {
            public ChangeLogDataTable() : base("ChangeLog", "ChangeLogId", typeof(int), "LogDate", typeof(DateTime), "AppID", typeof(string),
                "AppUser", typeof(string), "OsUser", typeof(string), "ChangeType", typeof(string), "Entity", typeof(string), "LogText", typeof(string))
            {
                this.SetKey(false, "ChangeLogId");
            }
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new ChangeLogRow(builder); }
        }

        public class ChangeLogRow : DataRow
        {
            internal ChangeLogRow(DataRowBuilder builder) : base(builder) { }
        }

        #endregion
    }
}
