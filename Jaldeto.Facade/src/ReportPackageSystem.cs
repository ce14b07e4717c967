/*
 * Exports a plant document as a report package file and imports such a file as a new plant, each
 * after a permission check. Export copies the document and, if it has report pack data, loads
 * recorded values for the pack's date range and the change log from its first date on. The data
 * set is then written as XML, GZip-compressed when the file name ends in ".brpz". Import reads
 * either format, adds the pack period to the plant name, gives the plant a new GUID and saves the
 * document, recorded values and change log.
 */
using System;
using System.Data;
using System.IO;

using ICSharpCode.SharpZipLib.GZip;

using Jaldeto.Calculation;
using Jaldeto.Common;
using Jaldeto.DataAccess;
using Jaldeto.Facade.Calculation;

namespace Jaldeto.Facade
{
	/// <summary>
	/// Summary description for ReportPackageSystem.
	/// </summary>
	public class ReportPackageSystem : SystemBase
	{
		public ReportPackageSystem() : base(Permissions.Current)
		{
		}

		public ReportPackageSystem(Permissions perms) : base(perms)
		{
		}

		public void SaveAsReportPackage(PlantDocument doc, string fileName)
		{
			if (!perms.CreateReportPacks)
				throw new PermissionException(string.Format("Insufficient rights performing task '{0}'", perms.GetTaskDescription("CreateReportPacks")));

            var rpd = new PlantDocument();
            // Merging into a new document means the values loaded next go into the copy, not into
            // the caller's document.
            rpd.Merge(doc);

            if (rpd.ReportPackData != null && rpd.ReportPackData.ReportPack.Rows.Count > 0)
            {
                var repPack = rpd.ReportPackData.ReportPack[0];
                DataAccessLayer.LoadRecordedValues(rpd, repPack.FirstDate, repPack.LastDate, ValueBase.Specified);
                DataAccessLayer.LoadChangeLog(rpd, repPack.FirstDate, DateTime.MaxValue);
            }

            // EndsWith is case-sensitive, so a name ending in ".BRPZ" is written as plain XML.
            if (fileName.EndsWith(".brpz"))
            {
                using (Stream fileStream = new GZipOutputStream(File.Create(fileName)))
                {
                    rpd.WriteXml(fileStream);
                }
            }
            else
            {
                // save data
                rpd.WriteXml(fileName);
            }
		}

		public void ImportReportPackage(string fileName)
		{
			if (!perms.CreatePlantDocs)
                throw new PermissionException(string.Format("Insufficient rights performing task '{0}'", perms.GetTaskDescription("CreatePlantDocs")));

			var rpd = new PlantDocument();

			// read data
			if (fileName.EndsWith(".brpz"))
			{
				using (Stream fileStream = new GZipInputStream(File.OpenRead(fileName)))
				{
					rpd.ReadXml(fileStream);
				}
			}
			else
				rpd.ReadXml(fileName);

			// Namen setzen
			ApplyPackageName(rpd);
			// Eindeutige GUID setzen
			ApplyPlantGuid(rpd, Guid.NewGuid());

			// save changes
			DataAccessLayer.SaveDocument(rpd);
			DataAccessLayer.SaveRecordedValues(rpd);
			DataAccessLayer.SaveChangeLog(rpd);
		}

		private void ApplyPlantGuid(PlantDocument doc, Guid guid)
		{
			// The filter uses the old key, so the matching rows are found before the GUID changes.
			string filter = string.Format("PropPlantGuid='{0}'", doc.Key);

			DataRow[] rows = doc.Property.Select(filter);

			// The rows are cleared, the plant GUID is changed, and then the rows are set to the
			// new GUID. This way they never refer to a GUID the plant row does not hold.
			foreach (PlantDocument.PropertyRow row in rows)
				row.SetPropPlantGuidNull();

			doc.ThePlant.PlantGuid = guid;

			foreach (PlantDocument.PropertyRow row in rows)
				row.PropPlantGuid = guid;
		}

		private void ApplyPackageName(PlantDocument doc)
		{
			if (doc.ReportPackData != null && doc.ReportPackData.ReportPack.Rows.Count > 0)
			{
				var pack	= doc.ReportPackData.ReportPack[0];
				// LastDate is treated as an exclusive end: a LastDate one day after the final day
				// gives a period that ends on that final day.
				var period	= new Period(pack.FirstDate, pack.LastDate.AddDays(-1));
				var name	= doc.PlantName;

				var prop	= doc.Property.GetByPlantKey(doc.Key, "Name");

				// The name only changes when the plant has a "Name" property; a document without
				// pack rows keeps its name.
				if (prop != null)
				{
					name += " " + period.ToShortString();
					prop.SetTypedValue(name);
				}
			}
		}
	}
}
