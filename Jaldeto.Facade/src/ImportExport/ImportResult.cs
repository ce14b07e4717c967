using System;
using System.Collections.Generic;
using System.Text;

namespace Jaldeto.Facade.ImportExport
{
    /// <summary>
    /// One message of an import or export.
    /// </summary>
    public class DataExchangeMessage
    {
        public MessageLevel Level { get; set; }
        public string Text { get; set; }
    }

    /// <summary>
    /// Outcome of IImport.QueryRecValues. The day range starts empty (first day MaxValue, last day
    /// MinValue) and widens with every imported value.
    /// </summary>
    public class ImportResult
    {
        /// <summary>
        /// The day range starts inverted: while nothing has been imported, FirstDayImported is
        /// later than LastDayImported.
        /// </summary>
        public ImportResult()
        {
            Messages = new List<DataExchangeMessage>();
            FirstDayImported = DateTime.MaxValue;
            LastDayImported = DateTime.MinValue;
        }

        public ResultCode ResultCode { get; set; }
        public List<DataExchangeMessage> Messages { get; private set; }
        public int RecordsImported { get; set; }
        public DateTime FirstDayImported { get; set; }
        public DateTime LastDayImported { get; set; }
    }

    /// <summary>
    /// Outcome of ICalcExport.Export.
    /// </summary>
    public class CalcExportResult
    {
        /// <summary>
        /// The export day range is not preset and keeps default(DateTime) until it is assigned.
        /// </summary>
        public CalcExportResult()
        {
            Messages = new List<DataExchangeMessage>();
        }

        public ResultCode ResultCode { get; set; }
        public List<DataExchangeMessage> Messages { get; private set; }
        public int RecordsExported { get; set; }
        public DateTime FirstDayExported { get; set; }
        public DateTime LastDayExported { get; set; }

        public void AddMessage(MessageLevel level, string text)
        {
            Messages.Add(new DataExchangeMessage { Level = level, Text = text });
        }

        public void AddMessage(MessageLevel level, string format, params object[] args)
        {
            // string.Format throws FormatException when the format refers to more args than given.
            // Use the plain overload for literal text that contains braces.
            AddMessage(level, string.Format(format, args));
        }
    }

    /// <summary>
    /// The protocol text of an import: its messages listed by level, errors first.
    /// </summary>
    public static class ImportProtocol
    {
        public static string BuildLogEntry(ImportResult res, out int errors, out int warnings, out int infos)
        {
            StringBuilder sb = new StringBuilder();
            // The call order sets the protocol order. Messages of any other level are neither
            // counted nor written.
            errors = AppendMessages(sb, res, MessageLevel.Error, "Errors");
            warnings = AppendMessages(sb, res, MessageLevel.Warning, "Warnings");
            infos = AppendMessages(sb, res, MessageLevel.Info, "Informations");
            return sb.ToString();
        }

        private static int AppendMessages(StringBuilder sb, ImportResult res, MessageLevel level, string title)
        {
            List<DataExchangeMessage> messages = res.Messages.FindAll(m => m.Level == level);
            if (messages.Count > 0)
            {
                // For example, "Errors (2):", then one line per message and a blank line. A level
                // with no messages writes nothing and counts 0.
                sb.AppendFormat("{0} ({1}):", title, messages.Count).AppendLine();
                foreach (DataExchangeMessage m in messages)
                    sb.AppendLine(m.Text);
                sb.AppendLine();
            }
            return messages.Count;
        }
    }
}
