/*
 * Wraps the plant dataset with convenience accessors and lazily built caches. Plant-level values
 * such as name, medium and template version are read from property rows keyed by the single plant
 * row's Guid, and each falls back to a default when the row or value is missing. Component row
 * changes and deletions drop the cached oven lines so the next read rebuilds them. Settings,
 * calculation results and report results are created on first access and then kept for the life of
 * the document.
 */
using System;
using System.Collections.Generic;
using Jaldeto.Facade.Calculation;
using Jaldeto.Common;

namespace Jaldeto.Facade {
	public class PlantDocument : PlantData {
		PlantDocumentSettings m_settings;
		Dictionary<string, CalcResult[]> m_CalcResults;
		OvenLines m_Lines;
		Dictionary<string, ReportLineData> m_ReportResults;

		/// <summary>
		/// The lookup in IsMassOrVolumeParam is an exact, case-sensitive match against these keys.
		/// </summary>
		private static List<string> m_MassOrVolumeKeys = new List<string>(new string[] {"Mwaste", "Vgas", "Moil", "Msteam", "Vfg", "Vair", "Vcair", "Mash", "Mscrap", "Mslag", "Mslu", "Mwasteslu", "Mresid", "MCoilgas", "MCslu", "MCfg", "MCwaste", "Esteamout", "Esteamin", "Eoilgas", "Eslu", "Ewaste", "Vpgas", "Eitot", "Ebiotot", "Efostot", "Eaddtot", "Eslutot", "Etot", "CO2bio", "CO2fos", "CO2add", "CO2slu", "CO2tot", "CO2ioC", "dE", "dEtot", "F","MCair", "Qcurve", "Qlinear"});

		public PlantDocument() {
			SubscribeEvents();
		}
			
		private void SubscribeEvents() {
			// Changes and deletions share one handler, so any edit to a component invalidates the
			// oven line cache.
			Component.ComponentRowChanged += ComponentRowModified;
			Component.ComponentRowDeleted += ComponentRowModified;
		}

		private void ComponentRowModified(object sender, ComponentRowChangeEvent e) {
			// Dropping the cache makes the next PlantOvenLines read build a new OvenLines from the
			// current rows.
			m_Lines = null;
		}

		#region Properties
		public PlantRow ThePlant {
			get { 
				// Zero plant rows and several plant rows both give null, and the name, medium and
				// version readers then fall back to their defaults.
				if (Plant.Rows.Count == 1) 
					return (PlantRow) Plant.Rows[0];
				else
					return null;
			}
		}

		// technical key of plant document
		public Guid Key {
			get {
				if (ThePlant != null)
					return ThePlant.PlantGuid;
				else
					return Guid.Empty;
			}
			set { 
				ThePlant.PlantGuid = value;
			}
		}

		// useful plant document name
		public string PlantName {
			get {
				if (ThePlant != null) {
					PlantData.PropertyRow propRow = Property.GetByPlantKey(Key, "Name");
					if (propRow != null && propRow.IsPropValueNull() == false) {
						string name = propRow.PropValue;
						if (name.Length > 0)
							return name;
					}
				}

				// With no usable name the Guid text is returned, so with no plant row this is the
				// text of Guid.Empty.
				return Key.ToString();
			}
		}

		public EnthalpyMedium Medium {
			get {
				if (ThePlant != null) {
					PlantData.PropertyRow propRow = Property.GetByPlantKey(Key, "Medium");
					if (propRow != null && propRow.IsPropValueNull() == false) {
						string value = propRow.PropValue;
						// Only a stored text that names an enum member passes, and the check is
						// case-sensitive; anything else falls through to Steam.
						if (System.Enum.IsDefined(typeof(EnthalpyMedium), value))
							return (EnthalpyMedium) System.Enum.Parse(typeof(EnthalpyMedium),value);
					}
				}
				return EnthalpyMedium.Steam;
			}
		}

		public int ParamTemplateVersion {
			get {
				if (ThePlant != null) {
					PlantData.PropertyRow prop = Property.GetByPlantKey(Key, "@ParamVersion");
					if (prop != null && prop.IsPropValueNull() == false) {
						object version = prop.GetTypedValue();
						// A typed value that is not an int reads as 0, the same as a missing
						// property.
						if (!(version is int)) {
							return 0;
						} else {
							return (int) version;
						}
					}
				}
				return 0;
			}
			set {
				if (ThePlant != null) {
					PlantData.PropertyRow prop = Property.GetByPlantKey(Key, "@ParamVersion");
					if (prop == null) {
						// A missing property is created with the range 0 to int.MaxValue; without
						// a plant row the value is ignored.
						prop = Property.AddPlantProperty("@ParamVersion", Key, true, false, true,
							"Parameter template version", value, "System.Int32", "", true, false, "", 0, int.MaxValue,
							"");
					} else {
						prop.SetTypedValue(value);
					}
				}
			}
		}

		public ComponentRow PlantComponent
		{
			get { return Component.FindByComponentId(1);}
		}

		public OvenLines PlantOvenLines
		{
			get
			{
				if (m_Lines == null)
				{
					m_Lines = new OvenLines(this);
				}
				return m_Lines;
			}
		}

		public string CalcSourceCode {
			get {
				if (string.IsNullOrEmpty(Settings.SourceCode))
					return string.Empty;
				try {
					return Crypter.Decrypt(Settings.SourceCode);
				} catch {
					return string.Empty;
				}
			}
			set {
				Settings.SourceCode = Crypter.Encrypt(value);
			}
		}

		public ReportPackData ReportPackData {
			get { return Settings.ReportPackData; }
			set { Settings.ReportPackData = value; }
		}

		public ChartConfigData ChartConfigData {
			get { return Settings.ChartConfigData; }
		}

		private PlantDocumentSettings Settings {
			get {
				// Settings are built from the document on first use, after which the same object
				// is reused.
				if (m_settings == null)
					m_settings = PlantDocumentSettings.Create(this);
				return m_settings;
			}
		}

		public bool HasSettingChanges() {
			// This stays false until something has read or written settings, because only that
			// creates them.
			return m_settings != null && m_settings.HasChanges;
		}

		internal void UpdateDocumentSettings() {
			Settings.UpdateDocument(this);
		}

		public Dictionary<string, CalcResult[]> CalcResults
		{
			get
			{
				if (m_CalcResults == null)
				{
					m_CalcResults = new Dictionary<string, CalcResult[]>();
				}
				return m_CalcResults;
			}
		}

		public Dictionary<string, ReportLineData> ReportResults
		{
			get
			{
				if (m_ReportResults == null)
				{
					m_ReportResults = new Dictionary<string, ReportLineData>();
				}
				return m_ReportResults;
			}
		}
		#endregion

		public static bool IsMassOrVolumeParam(string paramKey) {
			return m_MassOrVolumeKeys.Contains(paramKey);
		}
	}
}
