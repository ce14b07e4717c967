using System;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Data;
using System.IO;

using Obrotro.Framework;

namespace Jaldeto.Facade
{
	/// <summary>
	/// Options for updating the plant parameters.
	/// </summary>
	public class ParamUpdateOptions
	{
		public bool AddNewParams		= true;
	}

	/// <summary>
	/// Delegate type for settings changed event.
	/// </summary>
	public delegate void SettingChangedEventHandler(object sender, SettingsChangedEventArgs e);

	/// <summary>
	/// Event argument for EventHandler delegate.
	/// </summary>
	public class SettingsChangedEventArgs : System.EventArgs
	{
		public PlantDocSettingItems SettingItem;

		/// <summary>
		/// Creates an event argument based on the specified <see cref="PlantDocSettingItems"/>.
		/// </summary>
		/// <param name="item">Setting item that has changed.</param>
		public SettingsChangedEventArgs(PlantDocSettingItems item) { SettingItem = item; }
	}

	/// <summary>
	/// Summary description for PlantDocumentSettings.
	/// </summary>
	[Serializable]
	public class PlantDocumentSettings
	{
		// internal settings
		private const int SettingsVersion = 2;
		private int m_iVersion = SettingsVersion;

		private string m_sSourceCode = string.Empty;
		private Jaldeto.Common.ReportPackData m_ReportPackData = new Jaldeto.Common.ReportPackData();
		private ChartConfigData m_ChartConfigData;

		[NonSerialized] private bool m_HasChanges;
		[NonSerialized] private SettingChangedEventHandler m_SettingChanged;

		public bool HasChanges
		{
			get	{ return m_HasChanges || ChartConfigData.HasChanges(); }
		}

		/// <summary>
		/// Event raised when one of the setting items has changed.
		/// </summary>
		public event SettingChangedEventHandler SettingChanged
		{
			add		{ m_SettingChanged += value; }
			remove	{ m_SettingChanged -= value; }
		}

		/// <summary>
		/// Instructed source code that will be executed on plant update.
		/// </summary>
		public string SourceCode
		{
			get { return m_sSourceCode; }
			set
			{
				if (m_sSourceCode != value)
				{
					m_sSourceCode = value;
					FireSettingChanged(PlantDocSettingItems.SourceCode);
				}
			}
		}

		/// <summary>
		/// Report package data of the plant document.
		/// </summary>
		public Jaldeto.Common.ReportPackData ReportPackData
		{
			get { return m_ReportPackData; }
			set
			{
				m_ReportPackData = value;
				FireSettingChanged(PlantDocSettingItems.ReportPackData);
			}
		}
		
		/// <summary>
		/// Accesses the chart configuration data.
		/// </summary>
		public ChartConfigData ChartConfigData
		{
			get
			{
				if (m_ChartConfigData == null)
				{
					m_ChartConfigData = new ChartConfigData();
					m_ChartConfigData.ResetToDefaults(false);
				}

				return m_ChartConfigData;
			}
		}

		/// <summary>
		/// Fires the SettingChanged event.
		/// </summary>
		/// <param name="item">Setting item that has changed.</param>
		private void FireSettingChanged(PlantDocSettingItems item)
		{
			m_HasChanges = true;

			// fire SettingChanged event
			if (m_SettingChanged != null)
				m_SettingChanged(this, new SettingsChangedEventArgs(item));
		}

		/// <summary>
		/// Creates settings instance from the specified document.
		/// </summary>
		/// <param name="doc">Document to create settings for.</param>
		/// <returns>Plant document settings.</returns>
		internal static PlantDocumentSettings Create(PlantDocument doc)
		{
			PlantDocumentSettings Settings = new PlantDocumentSettings();

			// deserialize settings via memory stream
			if (!doc.ThePlant.IsSettingsNull())
			{
				try
				{
					using (MemoryStream stream = new MemoryStream(doc.ThePlant.Settings))
					{
						IFormatter formatter = new BinaryFormatter();
						formatter.Binder = new SettingsBinder();
						Settings = (PlantDocumentSettings)formatter.Deserialize(stream);
						stream.Close();
					}
				}
				catch (Exception ex)
				{
					FWTrace.TraceException(ex, "Fehler beim Erstellen der Anlageneinstellungen.");
				}

				// use default settings if current version differs from serialized version
				if (Settings.m_iVersion != SettingsVersion)
				{
					FWTrace.TraceWarning(string.Format("Die Anlageneinstellungen sind ungültig (Version '{0}').", Settings.m_iVersion));
					FWTrace.TraceWarning(string.Format("Es werden die Standardwerte der Version '{0}' verwendet.", SettingsVersion));
					Settings = new PlantDocumentSettings();
				}

				// ensure we'll deal with the current data set version
				Settings.m_ReportPackData = Settings.ReportPackData.ConvertToCurrentVersion();
				Settings.m_ChartConfigData = Settings.ChartConfigData.ConvertToCurrentVersion();
			}

			Settings.ChartConfigData.ParamConfig.RowChanging += new DataRowChangeEventHandler(ParamConfig_RowChanging);
			Settings.ChartConfigData.AcceptChanges();

            return Settings;
		}

		private static void ParamConfig_RowChanging(object sender, System.Data.DataRowChangeEventArgs e)
		{
			if (e.Action == DataRowAction.Change || e.Action == DataRowAction.Add)
			{
				var row = e.Row as ChartConfigData.ParamConfigRow;
				if (row.IsSelected && row.IsVisible)
				{
					string filter = string.Format("IsVisible = 1 AND IsSelected = 1 AND YAxis = {0} AND Unit <> '{1}'", row.YAxis, row.Unit.Replace("'", "''"));
					if (row.Table.Select(filter).Length > 0)
					{
						throw new ApplicationException("Only parameters with the same unit may be displayed on the same y-axis!");
					}
				}
			}
		}

		internal void UpdateDocument(PlantDocument doc)
		{
			// serialize settings via memory stream
			try
			{
				using (MemoryStream stream = new MemoryStream())
				{
					IFormatter formatter = new BinaryFormatter();
					formatter.Serialize(stream, this);
					doc.ThePlant.Settings = stream.ToArray();
					stream.Close();

                    if (m_ReportPackData != null) m_ReportPackData.AcceptChanges();
					if (m_ChartConfigData != null) m_ChartConfigData.AcceptChanges();

					m_HasChanges = false;
				}			
			}
			catch (Exception ex)
			{
				FWTrace.TraceException(ex, "Fehler beim aktualisieren der Anlageneinstellungen.");
			}
		}

		/// <summary>
		/// Lets the stored settings bind only the types that UpdateDocument writes, so that altered
		/// bytes can't make the formatter create any other type.
		/// </summary>
		private sealed class SettingsBinder : SerializationBinder
		{
			private static readonly Type[] SettingsTypes = { typeof(PlantDocumentSettings), typeof(Jaldeto.Common.ReportPackData),
				typeof(ChartConfigData), typeof(Version), typeof(SerializationFormat), typeof(SchemaSerializationMode) };

			public override Type BindToType(string assemblyName, string typeName)
			{
				Type type = Array.Find(SettingsTypes, t => t.FullName == typeName);
				if (type == null)
					throw new SerializationException(string.Format("The type '{0}' is not allowed in the plant settings.", typeName));
				return type;
			}
		}
	}
}
