// Stand-in for ExcelDataReader 2.x (assembly Excel, namespace Excel; not available): the 2.x-shaped
// reader members the template loaders call, handing on to the served ExcelDataReader 3.6. It keeps
// 2.x's lenient getters: GetString converts any cell with ToString (an empty cell gives ""), GetInt32
// parses the cell text; columns past the last used one read as empty cells.
using System;
using System.IO;

namespace Excel
{
	public interface IExcelDataReader
	{
		/// <summary>Name of the current sheet.</summary>
		string Name { get; }
		bool Read();
		bool NextResult();
		object GetValue(int i);
		string GetString(int i);
		int GetInt32(int i);
		bool IsDBNull(int i);
	}

	public static class ExcelReaderFactory
	{
		/// <summary>Reader of a binary Excel 97-2003 (.xls) workbook.</summary>
		public static IExcelDataReader CreateBinaryReader(Stream stream)
		{
			return new Reader(ExcelDataReader.ExcelReaderFactory.CreateBinaryReader(stream));
		}

		/// <summary>Reader of an Office Open XML (.xlsx) workbook.</summary>
		public static IExcelDataReader CreateOpenXmlReader(Stream stream)
		{
			return new Reader(ExcelDataReader.ExcelReaderFactory.CreateOpenXmlReader(stream));
		}

		private class Reader : IExcelDataReader
		{
			private readonly ExcelDataReader.IExcelDataReader m_R;

			public Reader(ExcelDataReader.IExcelDataReader r) { m_R = r; }

			public string Name { get { return m_R.Name; } }
			public bool Read() { return m_R.Read(); }
			public bool NextResult() { return m_R.NextResult(); }
			// A column past the sheet's last used one reads as an empty cell.
			public object GetValue(int i) { return i < m_R.FieldCount ? m_R.GetValue(i) : null; }
			public bool IsDBNull(int i) { return GetValue(i) == null; }
			public string GetString(int i) { return Convert.ToString(GetValue(i)); }
			public int GetInt32(int i) { return int.Parse(Convert.ToString(GetValue(i))); }
		}
	}
}
