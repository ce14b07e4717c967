using System;
using System.Data;
using System.Runtime.Serialization;
using Jaldeto.Common;
using Jaldeto.Facade.Calculation;

namespace Jaldeto.Facade
{
	/// <summary>
	/// Typed DataSet of the chart settings of a plant document, kept in its settings with the
	/// BinaryFormatter: one ParamConfig row per template parameter as input (Reconciled false) and
	/// as reconciled value, and per result (reconciled); SelectedLines holds the oven lines the
	/// user unchecked. Min and Max at double.MinValue/MaxValue mean "automatic".
	/// </summary>
	[Serializable]
	public class ChartConfigData : DataSet
	{
		public ChartConfigData()
		{
			InitClass();
		}

		protected ChartConfigData(SerializationInfo info, StreamingContext context) : base(info, context, false)
		{
			InitClass();
			GetSerializationData(info, context);
		}

		private void InitClass()
		{
			DataSetName = "ChartConfigData";
			Tables.AddRange(new DataTable[] { new ParamConfigDataTable(), new SelectedLinesDataTable() });
		}

		public ParamConfigDataTable ParamConfig { get { return (ParamConfigDataTable)Tables["ParamConfig"]; } }
		public SelectedLinesDataTable SelectedLines { get { return (SelectedLinesDataTable)Tables["SelectedLines"]; } }

		/// <summary>
		/// Fills ParamConfig from the parameter and result templates. keepSettings keeps the rows
		/// there are (with the user's settings) and only adds the missing ones.
		/// </summary>
		public void ResetToDefaults(bool keepSettings)
		{
			if (!keepSettings)
				ParamConfig.Clear();
			int order = 0;
			foreach (PlantData.ParamRow row in ParamTemplate.Current.ParamTable)
			{
				AddDefault(row, false, ++order);
				AddDefault(row, true, ++order);
			}
			foreach (PlantData.ParamRow row in ResultTemplate.Current.ParamTable)
				AddDefault(row, true, ++order);
		}

		private void AddDefault(PlantData.ParamRow row, bool reconciled, int order)
		{
			if (ParamConfig.FindByParamKeyReconciled(row.ParamKey, reconciled) == null)
				ParamConfig.Rows.Add(row.ParamKey, reconciled, row.Name, row.IsParamUnitNull() ? "" : row.ParamUnit, order,
					false, true, 0, 0, double.MinValue, double.MaxValue);
		}

		/// <summary>
		/// Data read from older settings is filled into the current tables when it is deserialized,
		/// so this instance already has the current version.
		/// </summary>
		public ChartConfigData ConvertToCurrentVersion()
		{
			return this;
		}

		public class ParamConfigDataTable : TypedTable<ParamConfigRow>
		{
			public ParamConfigDataTable() : base("ParamConfig", "ParamKey", typeof(string), "Reconciled", typeof(bool), "Name", typeof(string),
				"Unit", typeof(string), "Order", typeof(int), "IsSelected", typeof(bool), "IsVisible", typeof(bool), "YAxis", typeof(int),
				"Marker", typeof(int), "Min", typeof(double), "Max", typeof(double))
			{
				SetKey(false, "ParamKey", "Reconciled");
			}
			protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new ParamConfigRow(builder); }
			public ParamConfigRow FindByParamKeyReconciled(string paramKey, bool reconciled) { return Find(paramKey, reconciled); }

			/// <summary>
			/// The rows to plot: selected and visible, in their order.
			/// </summary>
			public ParamConfigRow[] GetSelectedRows()
			{
				return (ParamConfigRow[])Select("IsSelected = 1 AND IsVisible = 1", "Order");
			}
		}

		public class ParamConfigRow : DataRow
		{
			internal ParamConfigRow(DataRowBuilder builder) : base(builder) { }
			public string ParamKey { get { return (string)this["ParamKey"]; } set { this["ParamKey"] = value; } }
			public bool Reconciled { get { return (bool)this["Reconciled"]; } set { this["Reconciled"] = value; } }
			public string Name { get { return this["Name"] as string; } set { this["Name"] = value; } }
			public string Unit { get { return this["Unit"] as string; } set { this["Unit"] = value; } }
			public int Order { get { return (int)this["Order"]; } set { this["Order"] = value; } }
			public bool IsSelected { get { return (bool)this["IsSelected"]; } set { this["IsSelected"] = value; } }
			public bool IsVisible { get { return (bool)this["IsVisible"]; } set { this["IsVisible"] = value; } }
			public int YAxis { get { return (int)this["YAxis"]; } set { this["YAxis"] = value; } }
			public int Marker { get { return (int)this["Marker"]; } set { this["Marker"] = value; } }
			public double Min { get { return (double)this["Min"]; } set { this["Min"] = value; } }
			public double Max { get { return (double)this["Max"]; } set { this["Max"] = value; } }

			/// <summary>
			/// The description of the parameter or result in its template (its name when it has no
			/// description), else the name of the constant; null for an unknown key.
			/// </summary>
			public string QueryToolTip()
			{
				PlantData.ParamRow row = ParamTemplate.Current.ParamTable.FindByPrimaryKeys(ParamKey, 0)
					?? ResultTemplate.Current.ParamTable.FindByPrimaryKeys(ParamKey, 0);
				if (row != null)
					return row.IsDescriptionNull() ? row.Name : row.Description;
				return Constants.Current.ContainsKey(ParamKey) ? Constants.Current[ParamKey].Name : null;
			}
		}

		public class SelectedLinesDataTable : TypedTable<SelectedLinesRow>
		{
			public SelectedLinesDataTable() : base("SelectedLines", "LineKey", typeof(string))
			{
				SetKey(false, "LineKey");
			}
			protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new SelectedLinesRow(builder); }
			public SelectedLinesRow AddSelectedLinesRow(string LineKey) { return (SelectedLinesRow)Rows.Add(LineKey); }
			public SelectedLinesRow FindByLineKey(string lineKey) { return Find(lineKey); }
		}

		public class SelectedLinesRow : DataRow
		{
			internal SelectedLinesRow(DataRowBuilder builder) : base(builder) { }
		}
	}
}
