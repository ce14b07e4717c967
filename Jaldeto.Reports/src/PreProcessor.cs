/*
 * Expands include and line-iterator directives in a report template before the report is built.
 * Process reads the template as big-endian UTF-16 lines and copies them to a temporary file,
 * replacing any line that consists of a directive comment with the lines of the named file. A line
 * iterator repeats its file once per OvenLine, passing each line through LineReplacer with that
 * line's key, and includes inside such a file inherit the key. The caller owns the returned file
 * and must delete it.
 */
using System;
using System.Text;
using Jaldeto.Facade;
using System.IO;

namespace Jaldeto.Reports
{
   class PreProcessor
   {
      private const string IncludeToken = "<!-- #Include:";
      private const string LineIteratorToken = "<!-- #LineIterator:";

      private string m_Template;
      private string m_BaseDir;
      private PlantDocument m_PlantDoc;

      public PreProcessor(PlantDocument doc, string template)
      {
         m_PlantDoc = doc;
         m_Template = template;
         m_BaseDir = Path.GetDirectoryName(template);
      }

      public string Process()
      {
         string sTemp = Path.GetTempFileName();
         using (StreamWriter writer = new StreamWriter(sTemp, false, Encoding.BigEndianUnicode))
         {
            string[] source = File.ReadAllLines(m_Template, Encoding.BigEndianUnicode);
            foreach (string sSourceLine in source)
               ProcessLine(writer, sSourceLine);
         }
         return sTemp;
      }

      private void ProcessLine(StreamWriter writer, string line)
      {
         string sTrimmedLine = line.Trim();
         // A directive must fill the whole trimmed line, starting with its token and ending with
         // "-->". The name between them is trimmed, so "<!-- #Include: a.htm -->" names "a.htm",
         // which is resolved against the template's folder.
         if (sTrimmedLine.StartsWith(LineIteratorToken) && sTrimmedLine.EndsWith("-->"))
         {
            sTrimmedLine = sTrimmedLine.Substring(LineIteratorToken.Length, sTrimmedLine.Length - LineIteratorToken.Length - 3);
            ProcessLineIterator(writer, sTrimmedLine.Trim());
            return;
         }
         if (sTrimmedLine.StartsWith(IncludeToken) && sTrimmedLine.EndsWith("-->"))
         {
            sTrimmedLine = sTrimmedLine.Substring(IncludeToken.Length, sTrimmedLine.Length - IncludeToken.Length - 3);
            // Top-level includes pass a null line key to the included content.
            ProcessInclude(writer, null, sTrimmedLine.Trim());
            return;
         }
         writer.WriteLine(line);
      }

      /// <summary>
      /// Handles included or iterated content: only includes are recognised here, and every other
      /// line is written after LineReplacer applies lineKey.
      /// </summary>
      private void ProcessLine(StreamWriter writer, string lineKey, string line)
      {
         string sTrimmedLine = line.Trim();
         if (sTrimmedLine.StartsWith(IncludeToken) && sTrimmedLine.EndsWith("-->"))
         {
            sTrimmedLine = sTrimmedLine.Substring(IncludeToken.Length, sTrimmedLine.Length - IncludeToken.Length - 3);
            ProcessInclude(writer, lineKey, sTrimmedLine.Trim());
            return;
         }
         writer.WriteLine(LineReplacer.Replace(line, lineKey));
      }

      private void ProcessLineIterator(StreamWriter writer, string fileName)
      {
         string[] arrIncContent = File.ReadAllLines(Path.Combine(m_BaseDir, fileName), Encoding.BigEndianUnicode);
         foreach (OvenLine line in new OvenLines(m_PlantDoc))
            foreach (string sIncLine in arrIncContent)
               ProcessLine(writer, line.Key, sIncLine);
      }

      private void ProcessInclude(StreamWriter writer, string lineKey, string fileName)
      {
         string[] arrIncContent = File.ReadAllLines(Path.Combine(m_BaseDir, fileName), Encoding.BigEndianUnicode);
         foreach (string sIncLine in arrIncContent)
            ProcessLine(writer, lineKey, sIncLine);
      }
   }
}
