/*
 * Packs a plant document, a parameter spreadsheet, report data and descriptive info into one zip
 * archive, and restores them from it. Save first writes the plant document to a package file in a
 * fresh temporary folder. It then copies that file and the parameter file into the zip, beside XML
 * entries for the info and the report data. Loading walks the entries by name and rebuilds each
 * part; the parameter file is extracted to a temporary folder because Constants and ResultTemplate
 * are built from a file name. Both paths delete their temporary folder afterwards and ignore any
 * failure doing so.
 */
using System;
using System.IO;
using System.Xml.Serialization;

using ICSharpCode.SharpZipLib.Zip;
using ICSharpCode.SharpZipLib.GZip;

using Jaldeto.Common;
using Jaldeto.Common.Data;
using Jaldeto.Facade;
using Jaldeto.Facade.Calculation;
using Jaldeto.Reports;

namespace Jaldeto.Quality
{
	public class ReferenceSystem 
	{
		PlantDocument _plantDoc = null;
		ReportData _reportData = null;
		Constants _constants = null; 
		ResultTemplate _resultTemplate = null;

		ReferenceSystemInfo _info = null;

		/// <summary>
		/// Builds a new reference system from live data; Info stays unset until it is first read.
		/// </summary>
		public ReferenceSystem(PlantDocument plantDoc , string paramFileName , ReportData reportData)
		{
			_plantDoc = plantDoc;
			_reportData = reportData;

			InitFromParamFile(paramFileName);
		}

		/// <summary>
		/// Restores a system from an archive written by Save; any part whose entry is absent stays
		/// null.
		/// </summary>
		public ReferenceSystem( string fileName)
		{
			LoadFromFile(fileName);
		}

		void InitFromParamFile(string paramFileName)
		{
			_constants	 = new Constants(paramFileName);
			_resultTemplate = new ResultTemplate(paramFileName);
		}

		public ReferenceSystemInfo Info
		{
			// Created lazily, so a system built from live data takes its creation time from the
			// first read, for example the one in Save.
			get 
			{ 
				if (_info == null)
				{
					_info = new ReferenceSystemInfo();

					_info.CreationDate	= DateTime.Now;
					_info.Remarks		= "";
				}

				return _info;
			}
		}

		public PlantDocument PlantDoc
		{
			get { return _plantDoc; }
		}

		public ReportData ReportData
		{
			get { return _reportData; }
		}

		public Constants Constants
		{
			get { return _constants; }
		}

		public ResultTemplate ResultTemplate
		{
			get { return _resultTemplate; }
		}

		public void Save(string fileName , string paramFileName)
		{
			string tempRoot = Path.Combine(Path.GetTempPath() , Guid.NewGuid().ToString());

			Directory.CreateDirectory(tempRoot);

			try
			{
				ZipEntry entry;
				byte[] buffer = new byte[4096];

				string tempPlantDocName = Path.Combine(tempRoot , "PlantDoc.brpz");

				new ReportPackageSystem().SaveAsReportPackage(PlantDoc , tempPlantDocName);

				using (ZipOutputStream s = new ZipOutputStream(File.Create(fileName)))
				{
					s.SetLevel(9);

					entry = new ZipEntry("Info.xml");
					entry.DateTime = DateTime.Now;

					s.PutNextEntry(entry);

					Info.Save(s);

					// The level applies to entries put after it, so the plant package goes in
					// uncompressed and the parameter file is compressed again.
					s.SetLevel(0);
					AddFile(s , buffer , tempPlantDocName , Path.GetFileName(tempPlantDocName));

					s.SetLevel(9);
					AddFile(s , buffer , paramFileName , "Parameter.xls");

					entry = new ZipEntry("ReportData.xml");
					entry.DateTime = DateTime.Now;

					s.PutNextEntry(entry);

					XmlSerializer ser = new XmlSerializer(typeof(ReportData));
					ser.Serialize(s , ReportData);

					s.Finish();
					s.Close();
				}
			}
			finally
			{
				try
				{
					Directory.Delete(tempRoot ,true);
				}
				catch
				{
				}
			}
		}

		void AddFile(ZipOutputStream s , byte[] buffer , string fileName , string entryName)
		{
			ZipEntry entry = new ZipEntry(entryName);
			entry.DateTime = DateTime.Now;

			s.PutNextEntry(entry);

			using(FileStream fr = File.OpenRead(fileName))
			{
				int count;

				// The loop stops after a read returns 0; the last Write of zero bytes adds
				// nothing.
				do
				{
					count = fr.Read(buffer , 0 , buffer.Length);
					s.Write(buffer , 0 , count);
				}
				while (count > 0);
			}
		}

		void LoadFromFile(string fileName)
		{
			string tempRoot = Path.Combine(Path.GetTempPath() , Guid.NewGuid().ToString());

			Directory.CreateDirectory(tempRoot);

			try
			{
				using(ZipInputStream s = new ZipInputStream(File.OpenRead(fileName)))
				{
					// Entries with other names are skipped; a repeated name overwrites the part
					// read earlier.
					for (ZipEntry entry; (entry = s.GetNextEntry()) != null; )
					{
						if (entry.Name == "Info.xml")
						{
							_info = ReferenceSystemInfo.Create(s);
						}
						else if (entry.Name == "PlantDoc.brpz")
						{
							_plantDoc = new PlantDocument();

							// The package entry is read through a gzip decompressor laid over the
							// zip entry stream.
							_plantDoc.ReadXml(new GZipInputStream(s));
						}
						else if (entry.Name == "Parameter.xls")
						{
							string paramFileName = Path.Combine(tempRoot , "Parameter.xls");

							// The parameters must be initialised here, before the finally block
							// deletes the extracted file.
							CreateFile(s , paramFileName);
					
							InitFromParamFile(paramFileName);
						}
						else if (entry.Name == "ReportData.xml")
						{
							XmlSerializer ser = new XmlSerializer(typeof(ReportData));

							_reportData = ser.Deserialize(s) as ReportData;
						}
					}
				}
			}
			finally
			{
				try
				{
					Directory.Delete(tempRoot ,true);
				}
				catch
				{
				}
			}
		}

		void CreateFile(ZipInputStream s , string fileName)
		{
			using (FileStream fw = File.Create(fileName))
			{
				int     len;
				byte[]  buffer = new byte[2048];

				while (true)
				{
					len = s.Read(buffer, 0, buffer.Length);

					if (len <= 0)
						break;

					fw.Write(buffer , 0 , len);
				}
			}
		}
	}
}
