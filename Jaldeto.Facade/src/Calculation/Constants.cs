/*
 * Loads named numeric constants from the sheet called "Constants" of an Excel workbook into a
 * dictionary keyed by constant key. Constants.Current reads Templates\Parameter.xls next to the
 * executing assembly on first access and keeps that instance, while the public constructor reads
 * any given file. Each row below the header gives the key, a fallback name, a preferred name, the
 * unit and the value, and reading stops at the first empty key. BuildSourceCode turns the loaded
 * set back into C# constant declarations.
 */
using System;
using System.IO;
using System.Data;
using System.Collections.Generic;
using System.Reflection;
using System.Text;
using System.Globalization;
using Excel;

namespace Jaldeto.Facade.Calculation
{
    /// <summary>
    /// Immutable key, name, unit and value of one constant; it can only be constructed within this
    /// assembly.
    /// </summary>
    public class Constant
    {
        private string m_Key;
        private string m_Name;
        private string m_Unit;
        private double m_Value;

        internal Constant(string key, string name, string unit, double val)
        {
            m_Key = key;
            m_Name = name;
            m_Unit = unit;
            m_Value = val;
        }

        public string Key
        {
            get { return m_Key; }
        }

        public string Name
        {
            get { return m_Name; }
        }

        public string Unit
        {
            get { return m_Unit;}
        }

        public double Value
        {
            get { return m_Value;}
        }
    }

    public class Constants : Dictionary<string, Constant>
    {
        private const string ConstantsSheetName = "Constants";
        private static Constants current = null;

        /// <summary>
        /// Loads from the given workbook; unlike Current, this instance is not cached.
        /// </summary>
        public Constants(string fileName)
        {
            QueryConstants(fileName);
        }

        /// <summary>
        /// Used by Current. The template path is resolved from the executing assembly's folder, not
        /// from the working directory.
        /// </summary>
        private Constants()
        {
            string strExeFilePath = Assembly.GetExecutingAssembly().Location;
            strExeFilePath = Path.Combine(Path.GetDirectoryName(strExeFilePath), @"Templates\Parameter.xls");
            QueryConstants(strExeFilePath);
        }

        private void QueryConstants(string filePath)
        {
            using (FileStream stream = File.Open(filePath, FileMode.Open, FileAccess.Read))
            {
                // A file ending in .XLSX, in any letter case, gets the Open XML reader; every
                // other extension, including .xls, gets the binary reader.
                IExcelDataReader reader = (Path.GetExtension(filePath).ToUpper() == ".XLSX") ? 
                    ExcelReaderFactory.CreateOpenXmlReader(stream) : ExcelReaderFactory.CreateBinaryReader(stream);
                // Walks the sheets in order. Read moves to the first row of the current sheet, and
                // an empty sheet moves on to the next one through the loop condition.
                do
                {
                    if (!reader.Read())
                        continue;

                    if (reader.Name == ConstantsSheetName)
                    {
                        QueryConstants(reader);
                        // Only the first sheet named Constants is read.
                        break;
                    }
                } 
                while (reader.NextResult());
            }
        }
        
        private void QueryConstants(IExcelDataReader reader)
        {
            // The reader already sits on the header row when this is called. That makes n = 1 on
            // the header, so data starts with the second row.
            int rowOffset = 2;
            int n = 0;

            do
            {
                n++;
                if (n >= rowOffset)
                {
                    object obj = reader.GetValue(0);
                    // The first row with an empty key cell ends the table, and any rows after it
                    // are ignored.
                    if (obj == null || obj == DBNull.Value || obj.ToString().Length == 0)
                    {
                        break;
                    }
                    string key = reader.GetString(0);

                    object objName = reader.GetValue(2);
                    // Column C holds the preferred name; column B is the fallback when C is empty.
                    string name = (objName == null || objName.ToString().Length < 1) ?
                        reader.GetString(1) : objName.ToString();

                    string unit = reader.GetString(3);
                    // Column E is parsed to a double. An unreadable or empty cell becomes NaN
                    // instead of stopping the load.
                    double value = ToDouble(reader.GetString(4));

                    Constant c = new Constant(key, name, unit, value);
                    // Dictionary.Add throws on a repeated key, so the sheet must list each key
                    // only once.
                    this.Add(c.Key, c);
                }
            }
            while (reader.Read());
        }

        private double ToDouble(object obj)
        {
            if (obj != null && obj != DBNull.Value && obj.ToString().Length > 0)
            {
                try
                {
                    return Convert.ToDouble(obj);
                }
                catch { }
            }
            return double.NaN;
        }

        /// <summary>
        /// Created on first access and reused afterwards. If the workbook cannot be opened, the
        /// getter throws, and the load is tried again on the next access.
        /// </summary>
        public static Constants Current
        {
            get 
            {
                if (current == null)
                {
                    current = new Constants();
                }

                return current;
            }
        }

        /// <summary>
        /// This emits one C# const declaration per constant, formatted with invariant culture so
        /// the decimal point is always '.'. NaN values come out as "double.NaN".
        /// </summary>
        public string BuildSourceCode(int indent)
        {
            // Four spaces per indent level, so indent 2 gives eight spaces. Keys are written out
            // verbatim as identifiers, and a value of 1.5 becomes 1.5d.
            string indentBlanks = new string(' ', indent*4);
            StringBuilder sb = new StringBuilder();
            foreach(string key in this.Keys)
            {
                sb.AppendFormat("{0}private const double {1} = {2};",
                    indentBlanks, key, double.IsNaN(this[key].Value) ? "double.NaN" :
                    this[key].Value.ToString(CultureInfo.InvariantCulture) + "d");
                sb.AppendLine();
            }

            return sb.ToString();
        }
    }
}
