/*
 * Puts plant-document operations behind permission flags and hands the real work to
 * DataAccessLayer, ParamTemplate and related helpers. Most public methods check the matching perms
 * flag first and throw PermissionException before touching any data. Loading a document runs a
 * parameter check that may refill uncertainty fields and save the document straight back. A new
 * document is built in memory row by row and saved once. QueryDefaultTotalValue sums the recorded
 * values for a parameter, taken either from the document's cached RecValue table or fresh from the
 * database, and scales that sum into an uncertainty.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Obrotro.Framework;
using Obrotro.Math;
using Jaldeto.Facade.Calculation;
using Jaldeto.Common;
using Jaldeto.DataAccess;

namespace Jaldeto.Facade
{
	/// <summary>
	/// perms comes from SystemBase and holds the rights every check reads; the parameterless
	/// constructor takes Permissions.Current.
	/// </summary>
	public class PlantDocumentSystem : SystemBase
	{
		public PlantDocumentSystem() : base(Permissions.Current) {}
		public PlantDocumentSystem( Permissions perms ) : base (perms) {}

		public DbVersionInfo QueryDbVersion()
		{
			return DataAccessLayer.QueryDbVesion();
		}

		/// <summary>
		/// Returns null when loading leaves PlantComponent unset; otherwise CheckForUpdateDocument
		/// may upgrade and save the document before it is returned.
		/// </summary>
		public PlantDocument LoadPlantDocument( Guid key )
		{
			PlantDocument doc;
			if( !perms.LoadPlantDocs )
				throw new PermissionException( string.Format("Insufficient rights performing task   '{0}'", perms.GetTaskDescription("LoadPlantDocs")) );
			
			doc = new PlantDocument();
			DataAccessLayer.LoadDocument( doc, key );
			if( doc.PlantComponent != null )
			{
				CheckForUpdateDocument( doc );
				return doc;
			}

			return null;
		}

		public void SavePlantDocument( PlantDocument doc )
		{
			if( !perms.EditPlantDocs )
				throw new PermissionException( string.Format("Insufficient rights performing task '{0}'", perms.GetTaskDescription("EditPlantDocs")) );

			// Settings are written into the document only when something changed, so the save
			// below stores them with the rest.
			if( doc.HasSettingChanges() )
				doc.UpdateDocumentSettings();
			DataAccessLayer.SaveDocument( doc );
		}

		/// <summary>
		/// Builds the document in memory and saves it once at the end. The order matters: the plant
		/// row must exist before AddPlantProperties reads ThePlant.PlantGuid, and
		/// AddImportDefinition runs last because it walks the oven lines and looks up the
		/// parameters that the earlier steps add.
		/// </summary>
		public PlantDocument CreateNewPlantDocument( Guid key )
		{
			if( !perms.CreatePlantDocs )
				throw new PermissionException( string.Format("Insufficient rights performing task '{0}'", perms.GetTaskDescription("CreatePlantDocs")) );

			PlantDocument ret = new PlantDocument();
			AddPlantRecord( ret, key );
			AddPlantComponent( ret );	
			AddPlantProperties( ret );	
			AddOvenLine( ret );	
			AddImportDefinition( ret );
			DataAccessLayer.SaveDocument( ret );
			return ret;
		}

		private void AddPlantRecord(PlantDocument doc, Guid key)
		{
			PlantData.PlantRow plantRow;

			plantRow = doc.Plant.NewPlantRow();
			plantRow.PlantGuid = key;
			doc.Plant.AddPlantRow( plantRow );
		}

		private void AddPlantComponent(PlantDocument doc)
		{
			PlantData.ComponentRow componentRow;

			componentRow = doc.Component.NewComponentRow();
			// The new document gets one component with id 1; parameter groups and parameters then
			// come from the current template, and the template version used is recorded on the
			// document.
			componentRow.ComponentId = 1;
			doc.Component.AddComponentRow( componentRow );

			ParamTemplate.Current.AddParamGroups( doc );
			ParamTemplate.Current.AddPlantParameter( doc );
			doc.ParamTemplateVersion = ParamTemplateInfo.Current.Version;
		}

		private void AddOvenLine(PlantDocument doc)
		{
			OvenLines lines = new OvenLines( doc );
			// Creates the first oven line of the new document.
			lines.AddNewLine();
		}

		private void AddImportDefinition(PlantDocument ret)
		{
			// Adds one import definition with id 1, and every ImportRef row added below points to
			// it.
			PlantData.ImportDefinitionRow defRow = ret.ImportDefinition.AddImportDefinitionRow( 1, "Jaldeto.DataExchange.dll:Jaldeto.DataExchange.CsvImport", 
				"Import of control system data from CSV file", null, null, null, null );

			// Each oven line gets the same map from parameter key to source column; AddImportRef
			// drops any pair whose parameter does not exist for that line, so a line without, say,
			// Vpgas gets one row fewer.
			foreach( OvenLine line in new OvenLines( ret ) )
			{
				AddImportRef( ret, line.ComponentId, defRow.ImportDefId, "cCO2fg", "C14" );
				AddImportRef( ret, line.ComponentId, defRow.ImportDefId, "cO2fg", "C13" );
				AddImportRef( ret, line.ComponentId, defRow.ImportDefId, "cO2pgas", "C11" );
				AddImportRef( ret, line.ComponentId, defRow.ImportDefId, "Moil", "C4" );
				AddImportRef( ret, line.ComponentId, defRow.ImportDefId, "mslu", "C5" );
				AddImportRef( ret, line.ComponentId, defRow.ImportDefId, "Msteam", "C6" );
				AddImportRef( ret, line.ComponentId, defRow.ImportDefId, "Mwaste", "C2" );
				AddImportRef( ret, line.ComponentId, defRow.ImportDefId, "psteam", "C8" );
				AddImportRef( ret, line.ComponentId, defRow.ImportDefId, "TempH2O", "C9" );
				AddImportRef( ret, line.ComponentId, defRow.ImportDefId, "Tsteam", "C7" );
				AddImportRef( ret, line.ComponentId, defRow.ImportDefId, "Vfg", "C12" );
				AddImportRef( ret, line.ComponentId, defRow.ImportDefId, "Vgas", "C3" );
				AddImportRef( ret, line.ComponentId, defRow.ImportDefId, "Vpgas", "C10" );
			}
		}

		private void AddImportRef(PlantDocument doc, int compId, int impDefId, string paramKey, string path)
		{
			// Returns without adding anything when the document has no Param row for this key and
			// component, so an import reference never points at a missing parameter.
			if( doc.Param.FindByPrimaryKeys( paramKey, compId ) == null )
				return;

			PlantData.ImportRefRow refRow = doc.ImportRef.NewImportRefRow();
			refRow.ComponentId = compId;
			refRow.ImportDefId = impDefId;
			refRow.ParamKey = paramKey;
			refRow.Path = path;
			doc.ImportRef.AddImportRefRow( refRow );
		}

		private void AddPlantProperties(PlantDocument doc)
		{
			PropertyTable pTable= doc.Property;
			// All seven properties are tied to the plant guid; only Name gets a non-empty default,
			// which embeds the creation time taken from DateTime.Now.
			pTable.AddPlantProperty("Name",  doc.ThePlant.PlantGuid, true, false, false, 
				"Plant name","[New plant created at "+DateTime.Now+"]", 
				"System.String", null, true, false, null, 1, 100, null);
			pTable.AddPlantProperty("Address", doc.ThePlant.PlantGuid, true, false, false,
				"Address", "", "System.String", null, 
				false, false, null, 1, 400, null);
			pTable.AddPlantProperty("ContactName", doc.ThePlant.PlantGuid, true, false, false,
				"Contact person", "", "System.String", null, 
				false, false, null, 0, 100, null);
			pTable.AddPlantProperty("ContactEmail", doc.ThePlant.PlantGuid, true, false, false,
				"E-Mail", "", "System.String", null, 
				false, false, null, 0, 100, null);
			pTable.AddPlantProperty("ContactVoice", doc.ThePlant.PlantGuid, true, false, false,
				"Telephone", "", "System.String", null, 
				false, false, null, 0, 100, null);
			pTable.AddPlantProperty("ContactFax", doc.ThePlant.PlantGuid, true, false, false,
				"Fax", "", "System.String", null, 
				false, false, null, 0, 100, null);
			pTable.AddPlantProperty("Remarks", doc.ThePlant.PlantGuid, true, false, false,
				"Remarks", "", "System.String", null, 
				false, false, null, 0, 2000, null);
		}

		#region Plant selection

		/// <summary> returns dictionary with all plant guids and their names </summary>
		public PlantListDictionary GetPlantList()
		{
			return DataAccessLayer.GetPlantList();
		}

		/// <summary>
		/// Requires AdminPlantDocs, as DeleteRecValues does.
		/// </summary>
		public void DeletePlant( Guid plantGuid )
		{
			if( !perms.AdminPlantDocs )
				throw new PermissionException( string.Format("Insufficient rights performing task '{0}'", perms.GetTaskDescription("AdminPlantDocs")) );

			DataAccessLayer.DeletePlant( plantGuid );
		}

		public void DeleteRecValues( Guid plantGuid )
		{
			if( !perms.AdminPlantDocs )
				throw new PermissionException( string.Format("Insufficient rights performing task '{0}'", perms.GetTaskDescription("AdminPlantDocs")) );

			DataAccessLayer.DeleteRecValues( plantGuid );
		}

		#endregion

		/// <summary>
		/// Templates are read through the accessor that TemplateAccess returns for path, not
		/// through DataAccessLayer, and are loaded with Guid.Empty as key; unlike
		/// LoadPlantDocument, no null check or parameter update runs on the result.
		/// </summary>
		public PlantDocument LoadTemplate( string path )
		{
			if( !perms.LoadTemplate )
				throw new PermissionException( string.Format("Insufficient rights performing task   '{0}'", perms.GetTaskDescription("LoadTemplate")) );
			
			PlantDocument doc = new PlantDocument();
			TemplateAccess( path ).LoadDocument( doc, Guid.Empty );
			return doc;
		}

		public void SaveTemplate( PlantDocument doc, string path )
		{
			if( !perms.SaveTemplate )
				throw new PermissionException( string.Format("Insufficient rights performing task   '{0}'", perms.GetTaskDescription("SaveTemplate")) );

			TemplateAccess( path ).SaveDocument( doc );
		}

		#region Recorded Values

		/// <summary>
		/// The stamp comes back as raw bytes and is handed out Base64-encoded; a null result stays
		/// null.
		/// </summary>
		public string GetLastRecValueStamp( Guid plantGuid )
		{
			byte[] result = DataAccessLayer.GetLastRecValueStamp( plantGuid );
			if( result != null )
				return Convert.ToBase64String( result );
			return null;
		}

		public void ImportRecValues( Guid plantGuid, PlantData.RecValueDataTable table )
		{
			if( !perms.ImportRecValues )
				throw new PermissionException( string.Format("Insufficient rights performing task   '{0}'", perms.GetTaskDescription("ImportRecValues")), "ImportRecValues" );

			DataAccessLayer.ImportRecValues( table, plantGuid );
		}

		/// <summary>
		/// Writing recorded values needs the ImportRecValues right, the same right ImportRecValues
		/// checks.
		/// </summary>
		public void UpdateRecValues( Guid plantGuid, PlantData.RecValueDataTable table )
		{
			if( !perms.ImportRecValues )
				throw new PermissionException( string.Format("Insufficient rights performing task '{0}'", perms.GetTaskDescription("ImportRecValues")), "ImportRecValues" );
			DataAccessLayer.SaveRecordedValues( plantGuid, table );
		}

		/// <summary>
		/// forwards call to DataAccessLayer
		/// </summary>
		public PlantData.RecValueDataTable LoadRecordedValuesByParamKey( Guid plantGuid, DateTime first, DateTime last, ValueBase vBase, int componentId, string paramKey )
		{
			if( !perms.LoadPlantDocs )
				throw new PermissionException( string.Format("Insufficient rights performing task '{0}'", perms.GetTaskDescription("LoadPlantDocs")) );
			return DataAccessLayer.LoadRecordedValuesByParamKey( plantGuid, first, last, vBase, componentId, paramKey );
		}

		/// <summary>
		/// forwards call to DataAccessLayer
		/// </summary>
		public PlantData.RecValueDataTable LoadRecordedValues( Guid plantGuid, DateTime first, DateTime last, ValueBase vBase )
		{
			// This overload returns a new table; the next one passes the document itself to
			// DataAccessLayer and returns nothing.
			if( !perms.LoadPlantDocs )
				throw new PermissionException( string.Format("Insufficient rights performing task '{0}'", perms.GetTaskDescription("LoadPlantDocs")) );
			return DataAccessLayer.LoadRecordedValues( plantGuid, first, last, vBase );
		}

		/// <summary>
		/// forwards call to DataAccessLayer
		/// </summary>
		public void LoadRecordedValues( PlantDocument plantDoc, DateTime first, DateTime last, ValueBase vBase )
		{
			if( !perms.LoadPlantDocs )
				throw new PermissionException( string.Format("Insufficient rights performing task '{0}'", perms.GetTaskDescription("LoadPlantDocs")) );
			DataAccessLayer.LoadRecordedValues( plantDoc, first, last, vBase );
		}

		/// <summary>Calculates total amount of emissions and uncertainty for the specified period of time.</summary>
		/// <param name="first">start date of period</param>
		/// <param name="last">end date of period</param>
		public AvgValue QueryDefaultTotalValue( PlantDocument plantDoc,DateTime first, DateTime last, PlantData.ParamRow paramRow, int compId, bool useCachedRecValues )
		{
			if( !perms.LoadPlantDocs )
				throw new PermissionException( string.Format("Insufficient rights performing task '{0}'", perms.GetTaskDescription("LoadPlantDocs")) );
			
			// The day count given to the uncertainty lookup is the absolute whole-day span minus
			// one, with a floor of 1: a 10-day span gives 9, and a span of 0 or 1 days (giving -1
			// or 0 after the subtraction) gives 1.
			int days = Math.Abs(last.Subtract(first).Days) - 1;
			days = Math.Max(1, days);

			double sum = 0;
			List<double> values = new List<double>();
			switch(paramRow.ParamKey)
			{
				// Mslutot is computed per timestamp from the Mwaste and mslu series, and
				// timestamps missing from either series are skipped.
				case "Mslutot":
					// slutot ist für die suw gedacht!
					Dictionary<DateTime, double> oabMass = QueryRecValuesByParamKey(plantDoc,first, last, "Mwaste", compId, useCachedRecValues);
					Dictionary<DateTime, double> dsMass = QueryRecValuesByParamKey(plantDoc,first, last, "mslu", compId, useCachedRecValues);
					foreach(DateTime key in oabMass.Keys)
					{
						if(dsMass.ContainsKey(key))
						{
							double ds = dsMass[key];
							double oab = oabMass[key];
							// With mslu 0.2 and Mwaste 100 this gives 0.2*100/0.8 = 25; NaN
							// results are left out of the sum.
							double value = ds*oab/(1-ds);
							if(!double.IsNaN(value))
								values.Add(value);
						}
					}
					sum = Statistics.Sum(values.ToArray());
					break;
				default:
					string paramKey = paramRow.ParamKey;
					// Other keys ending in tot are summed from the series without that suffix, so
					// Mwastetot reads Mwaste; keys without the suffix read their own series.
					if( paramKey.EndsWith("tot") )
						paramKey = paramKey.Substring(0, paramKey.Length - 3);
					Dictionary<DateTime, double> masses = QueryRecValuesByParamKey(plantDoc,first, last, paramKey, compId, useCachedRecValues);
					foreach(double value in masses.Values) if(!double.IsNaN(value))values.Add(value);
					sum = Statistics.Sum(values.ToArray());
					break;
			}
			// The absolute uncertainty is the sum scaled by the factor CalculatorBase returns for
			// this parameter row and the day count above.
			double uncert = sum * CalculatorBase.GetUncertInPercent( paramRow, days );

			return new AvgValue(sum, uncert);
		}
		/// <summary>
		/// liefert die nettomengen werte wahlweise aus den cached Recvalues, oder lädt sie neu (entsprechened um die zeit)
		/// </summary>
		private Dictionary<DateTime, double> QueryRecValuesByParamKey(PlantDocument plantDoc, DateTime first, DateTime last, string paramKey, int compId ,bool useCachedRecValues)
		{
			// Cached mode filters the document's RecValue table; otherwise rows are fetched from
			// the database with ValueBase.None.
			if(useCachedRecValues) return QueryCachedRecValuesByParamKey(plantDoc, paramKey, compId, first, last);

			Dictionary<DateTime, double> returnData= new Dictionary<DateTime, double>();
			foreach( PlantData.RecValueRow row in DataAccessLayer.LoadRecordedValuesByParamKey( plantDoc.Key, first, last, ValueBase.None, compId, paramKey ) )
			{
				// Rows with a null NumValue are skipped; two rows with the same RecDate make
				// Dictionary.Add throw ArgumentException.
				if( !row.IsNumValueNull() )
					returnData.Add(row.RecDate, row.NumValue);
			}
			return returnData;
		}
		/// <summary>
		/// liefert dictionary der (netto) Werte aus der Datenbank (chached Recorded values)
		/// </summary>
		private Dictionary<DateTime, double> QueryCachedRecValuesByParamKey(PlantDocument doc, string paramKey, int compId, DateTime first, DateTime last)
		{
			Dictionary<DateTime, double> retVal = new Dictionary<DateTime, double>();
			// Single quotes are doubled so the key stays one string literal inside the
			// DataTable.Select filter, e.g. a'b becomes 'a''b'.
			string escapedKey = paramKey == null ? null : paramKey.Replace("'", "''");
			// Both date bounds are inclusive, and the dates are formatted by
			// StringUtil.AdoDateTimeExpression for the filter syntax.
			string qry = string.Format("ParamKey = '{0}' AND ComponentId = {1} AND RecDate >= {2} AND RecDate <= {3}", escapedKey, compId, 
				StringUtil.AdoDateTimeExpression(first), StringUtil.AdoDateTimeExpression(last));
			foreach(PlantData.RecValueRow row in doc.RecValue.Select(qry))
			{
				// The ParamKey comparison checks the filter's match again in code before a row is
				// taken.
				if(row.ParamKey == paramKey && !row.IsNumValueNull())
					retVal.Add(row.RecDate, row.NumValue);
			}
			return retVal;
		}
		#endregion

		#region ChangeLog

		/// <summary>
		/// Viewing the change log needs ViewChangeLog, while deleting it needs the separate
		/// DeleteChangeLog right.
		/// </summary>
		public void LoadChangeLog( PlantDocument doc, DateTime firstDay, DateTime lastDay )
		{
			if( !perms.ViewChangeLog )
				throw new PermissionException( string.Format("Insufficient rights performing task '{0}'", perms.GetTaskDescription("ViewChangeLog")) );

			DataAccessLayer.LoadChangeLog( doc, firstDay, lastDay );
		}

		public void DeleteChangeLog( Guid plantGuid, DateTime date )
		{
			if( !perms.DeleteChangeLog )
				throw new PermissionException( string.Format("Insufficient rights performing task '{0}'", perms.GetTaskDescription("DeleteChangeLog")) );

			DataAccessLayer.DeleteChangeLog( plantGuid, date );
		}

		#endregion

		#region Report

		public void LoadProtocols( PlantDocument doc )
		{
			// The Protocol table is emptied first, so a reload starts from no rows instead of
			// adding to earlier ones.
			doc.Protocol.Clear();
			DataAccessLayer.LoadProtocols( doc );
		}

		public void SaveProtocols( PlantDocument doc )
		{
			DataAccessLayer.SaveProtocols( doc );
		}

		#endregion

		#region Conversion

		/// <summary>
		/// Accepts exactly the two versions for which ConvertDb has a script chain.
		/// </summary>
		public static bool CanConvertDb( DbVersionInfo ver )
		{
			if( ver == new DbVersionInfo(1,0) || ver == new DbVersionInfo(1,1) )
				return true;
			return false;
		}

		public void ConvertDb( DataSourcePath path )
		{
			DbVersionInfo sourceVer = GetDbVersionInfo( path );
			// Scripts run in sequence: a 1.0 database is first lifted to 1.1, and both paths then
			// finish with the 1.1 to 1.2 script.
			if( sourceVer == new DbVersionInfo(1,0) )
			{
				RunScript( path, "Update10to11.sql" );
				RunScript( path, "Update11to12.sql" );
			}
			else if( sourceVer == new DbVersionInfo(1,1) )
			{
				RunScript( path, "Update11to12.sql" );
			}
			else
			{
				// Any other source version throws, and the message names it together with
				// PlantData.RequiredDbVersion.
				throw new NotImplementedException( string.Format( "The conversion from database version 'V {0}' to 'V {1}' is not implemented!", sourceVer.Version, PlantData.RequiredDbVersion.Version ) );
			}
		}

		private void RunScript( DataSourcePath path, string scriptName )
		{
			DataAccessBase access = DataAccessBase.GetDataAccessLayer( path, false );
			// Script files are read from the directory of the executing assembly; File.ReadAllText
			// throws if the file is not there, before anything runs against the database.
			string script = File.ReadAllText( Path.Combine( Path.GetDirectoryName( Assembly.GetExecutingAssembly().Location ), scriptName ) );
			access.RunDatabaseScript( script );
		}

		public DbVersionInfo GetDbVersionInfo( DataSourcePath path )
		{
			return DataAccessBase.GetDbVersion( path );
		}

		#endregion

		#region Parameter-Initialisierung

		/// <summary>
		/// Requires EditPlantDocs; the current ParamTemplate does the update with the given
		/// options.
		/// </summary>
		public void UpdateParameters( PlantDocument doc, ParamUpdateOptions options )
		{
			if( !perms.EditPlantDocs )
				throw new PermissionException( string.Format("Insufficient rights performing task '{0}'",perms.GetTaskDescription("EditPlantDocs")));
			ParamTemplate.Current.UpdateParameters( doc, options );
		}

		/// <summary>
		/// Load-time upgrade hook, which only passes the document on to the parameter check.
		/// </summary>
		private void CheckForUpdateDocument( PlantDocument doc )
		{
			CheckForUpdateDocumentParams( doc );
		}

		private void CheckForUpdateDocumentParams( PlantDocument doc )
		{
			if( doc.PlantComponent == null )
				return;

			// Check wether parameter cCH4gas exists
			PlantData.ParamRow paramRow = doc.Param.FindByPrimaryKeys( "cCH4gas", doc.PlantComponent.ComponentId );
			// A missing SysUncertPercent on cCH4gas marks a document written with an older
			// parameter template. Both uncertainty fields are refilled and the document is saved
			// at once. This save needs EditPlantDocs, so without that right the document is only
			// updated in memory.
			if( paramRow != null && paramRow.IsSysUncertPercentNull() )
			{
				ParamTemplate.Current.UpdateParameter( doc, "SysUncertPercent" );
				ParamTemplate.Current.UpdateParameter( doc, "UncertFactor" );
				if( perms.EditPlantDocs )
					SavePlantDocument( doc );
			}
		}

		#endregion
	}
}
