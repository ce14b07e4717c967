using System.IO;

namespace Jaldeto.WipClient
{
	using Janus.Windows.GridEX;
	using Janus.Windows.GridEX.Export;

	/// <summary>
	/// Exporta la grilla WorkInProcess a un archivo XML para poder
	/// abrirlo en una planilla Excel.
	/// </summary>
	internal class GridExporter
	{
		private GridEX	m_Grid;
	
		/// <summary>
		/// Constructor.
		/// </summary>
		public GridExporter(GridEX grid)
		{
			m_Grid = grid;
		}

		/// <summary>
		/// Exporta los datos y devuelve el nombre del archivo.
		/// </summary>
		public string Export()
		{
			string fileName = Path.GetTempPath();
			// Every export uses the same fixed file name, so each call overwrites the previous
			// export.
			fileName = Path.Combine(fileName, "JaldetoExport.xml");
			
			Export( fileName );
			return fileName;
		}

		/// <summary>
		/// Exporta los datos a un archivo.
		/// </summary>
		/// <param name="fileName"></param>
		public void Export(string fileName)
		{
			// File.Create truncates an existing file; the using block closes it so a spreadsheet
			// program can open it afterwards.
			using (FileStream f = File.Create(fileName))
			{
				Export("Operation Data", f);
			}
		}

		/// <summary>
		/// Exporta los datos a un stream.
		/// </summary>
		/// <param name="stream"></param>
		public void Export(string sheetName, Stream stream)
		{
			GridEXExporter em = new GridEXExporter();
			em.SheetName = sheetName;
			// Exports all grid rows, not only the visible or selected ones.
			em.ExportMode = ExportMode.AllRows;
			em.GridEX = m_Grid;
			em.Export(stream);
		}

	}
}
