/*
 * Reads a version number from the Info sheet of the parameter template workbook in the Templates
 * folder beside the executing assembly. A single instance is created on first access to Current
 * and loads the file at that moment. Version stays 0 when no Version row with a value is found.
 */
using System;
using System.Data;
using System.IO;
using System.Reflection;
using Excel;

namespace Jaldeto.Facade.Calculation
{
    public class ParamTemplateInfo
    {
        private const string InfoSheetName = "Info";

        private static ParamTemplateInfo current = null;

        /// <summary>
        /// Stays 0 unless a Version row with a value in its third column is found.
        /// </summary>
        private int m_Version = 0;

        private ParamTemplateInfo()
        {
            LoadFromTemplate();
        }

        private void LoadFromTemplate()
        {
            string fileName = Assembly.GetExecutingAssembly().Location;

            // The path is resolved from the executing assembly's directory, not from the working
            // directory.
            fileName = Path.Combine(Path.GetDirectoryName(fileName),    @"Templates\Parameter.xls");
            
            if(!System.IO.File.Exists(fileName))
            {
                throw new ApplicationException(string.Format(
                    "Die Parametervorlage '{0}' konnte nicht geladen werden!", fileName));
            }

            QueryInfo(fileName);
        }

        private void QueryInfo(string filePath)
        {
            using (FileStream stream = File.Open(filePath, FileMode.Open, FileAccess.Read))
            {
                // The extension, compared in upper case, picks the OpenXml reader for .xlsx and
                // the binary reader for anything else.
                IExcelDataReader reader = (Path.GetExtension(filePath).ToUpper() == ".XLSX") ?
                    (IExcelDataReader)ExcelReaderFactory.CreateOpenXmlReader(stream) :
                    (IExcelDataReader)ExcelReaderFactory.CreateBinaryReader(stream);
                    
                do
                {
                    // Read moves onto a sheet's first row before the name check, and NextResult
                    // moves to the next sheet. Only the first sheet named Info is used, and
                    // scanning stops once it has been handled.
                    if (reader.Read() && reader.Name == InfoSheetName)
                    {
                        QueryInfo(reader); return;
                    }
                } while (reader.NextResult());
            }
        }

        private void QueryInfo(IExcelDataReader reader)
        {
            // The caller has already read the first row, so rowNum 1 is that header row and data
            // starts at row 2. Column 0 holds the label and column 2 the value; the first empty
            // label ends the scan.
            int firstDataRow = 2;
            int rowNum = 0;
            
            do
            {
                rowNum++;
                if (rowNum >= firstDataRow)
                {
                    object val = reader.GetValue(0);

                    if (val == null || val == DBNull.Value || val.ToString().Length == 0) 
                        break;
                    
                    if (val.ToString() == "Version" && !reader.IsDBNull(2))
                    {
                        m_Version = reader.GetInt32(2); return;
                    }
                }
            } while (reader.Read());
        }
        
        public int Version
        {
            get { return m_Version; }
        }

        public static ParamTemplateInfo Current
        {
            get
            {
                // If loading throws, current stays null and the next access tries again.
                if (current == null)
                {
                    current = new ParamTemplateInfo();
                }

                return current;
            }
        }
    }
}
