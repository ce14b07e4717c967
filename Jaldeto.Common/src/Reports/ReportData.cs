/*
 * Stores report results as a plant part, a set of named line tables and a block of run metadata,
 * and moves them as GZip-compressed XML. ToArray and the Create overloads wrap XmlSerializer in
 * SharpZipLib gzip streams. Because the class implements IXmlSerializable, XmlSerializer calls the
 * hand-written ReadXml and WriteXml. WriteXml emits Plant, Lines and then seven metadata elements
 * in a fixed order, and ReadXml consumes them in that same order, so the two must change together.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.Schema;
using System.Data;
using ICSharpCode.SharpZipLib.GZip;
using System.Globalization;
using Jaldeto.Common;

namespace Jaldeto.Reports
{
    /// <summary>
    /// Represents report data
    /// </summary>
    public class ReportData : IXmlSerializable
    {
        /// <summary>
        /// Both containers are created up front because ReadXml fills them in place and the
        /// getter-only properties offer no way to replace them.
        /// </summary>
        public ReportData()
        {
            this.m_Plant = new ReportPlantData();
            this.m_Lines = new Dictionary<string, ReportLineData>();
        }

        /// <summary>
        /// Maps a line key to its table; keys must be unique, because ReadXml uses Add and a
        /// repeated key in the XML throws.
        /// </summary>
        private Dictionary<string, ReportLineData> m_Lines;

        /// <summary>
        /// Lines
        /// </summary>
        public Dictionary<string, ReportLineData> Lines
        {
            get { return this.m_Lines; }
        }

        private ReportPlantData m_Plant;

        /// <summary>
        /// Plant
        /// </summary>
        public ReportPlantData Plant
        {
            get { return this.m_Plant; }
        }

        private string m_JaldetoVersion;

        /// <summary>
        /// Jaldeto version
        /// </summary>
        public string JaldetoVersion
        {
            get { return this.m_JaldetoVersion; }
            set { this.m_JaldetoVersion = value; }
        }

        private string m_CalcVersion;

        /// <summary>
        /// Calculation version
        /// </summary>
        public string CalcVersion
        {
            get { return this.m_CalcVersion; }
            set { this.m_CalcVersion = value; }
        }

        private long m_CalcTime;

        /// <summary>
        /// Calculation time
        /// </summary>
        public long CalcTime
        {
            get { return this.m_CalcTime; }
            set { this.m_CalcTime = value; }
        }

        private DateTime m_PeriodFirst;

        /// <summary>
        /// First period
        /// </summary>
        public DateTime PeriodFirst
        {
            get { return this.m_PeriodFirst; }
            set { this.m_PeriodFirst = value; }
        }

        private DateTime m_PeriodLast;

        /// <summary>
        /// Last period
        /// </summary>
        public DateTime PeriodLast
        {
            get { return this.m_PeriodLast; }
            set { this.m_PeriodLast = value; }
        }

        private string m_ReportingSteps;

        /// <summary>
        /// Reporting steps
        /// </summary>
        public string ReportingSteps
        {
            get { return this.m_ReportingSteps; }
            set { this.m_ReportingSteps = value; }
        }

        private bool m_DebugMode;

        /// <summary>
        /// Debug mode enabled
        /// </summary>
        public bool DebugMode
        {
            get { return this.m_DebugMode; }
            set { this.m_DebugMode = value; }
        }

        /// <summary>
        /// Returns an array of bytes to represent these reports
        /// </summary>
        public byte[] ToArray()
        {
            using (MemoryStream stream = new MemoryStream())
            {
                // Disposing the gzip stream before calling ToArray writes the gzip trailer;
                // reading the buffer earlier would give a truncated archive. MemoryStream.ToArray
                // still works after the stream is closed.
                using (Stream gzStream = new GZipOutputStream(stream))
                {
                    XmlSerializer xs = new XmlSerializer(typeof(ReportData));
                    xs.Serialize(gzStream, this);
                }
                return stream.ToArray();
            }
        }

        /// <summary>
        /// Creates report data from a compressed data stream
        /// </summary>
        public static ReportData Create(Stream stream)
        {
            // Expects gzip data of the kind ToArray produces; plain XML will not decompress.
            using (Stream gzStream = new GZipInputStream(stream))
            {
                XmlSerializer xs = new XmlSerializer(typeof(ReportData));
                return ((ReportData)xs.Deserialize(gzStream));
            }
        }

        /// <summary>
        /// Creates report data from a compressed byte array
        /// </summary>
        public static ReportData Create(byte[] data)
        {
            // Wraps the bytes in a read-only MemoryStream and uses the stream overload, so ToArray
            // and this method round-trip.
            using (MemoryStream stream = new MemoryStream(data))
            {
                return (ReportData.Create(stream));
            }
        }

        #region IXmlSerializable Members

        /// <summary>
        /// IXmlSerializable expects null here; no schema is supplied.
        /// </summary>
        public XmlSchema GetSchema()
        {
            return (null);
        }

        public void ReadXml(XmlReader reader)
        {
            // Steps past the ReportData wrapper element on which XmlSerializer leaves the reader,
            // so the next node is Plant.
            reader.Read();

            // Read plant
            reader.ReadStartElement("Plant");
            this.m_Plant.ReadXml(reader);
            reader.ReadEndElement();

            // Read lines
            reader.MoveToContent();
            // Checked before ReadStartElement because an empty map is written as a self-closing
            // Lines element with no end tag. With zero lines, the loop and the final
            // ReadEndElement are both skipped.
            bool linesEmpty = reader.IsEmptyElement;
            reader.ReadStartElement("Lines");
            // Each pass reads one item holding a key and a value. For two lines, keyed "A" and
            // "B", it runs twice and then stops at the Lines end tag.
            while (!linesEmpty && reader.NodeType != XmlNodeType.EndElement)
            {
                reader.ReadStartElement("item");
                string dictKey = reader.ReadElementString("key");
                reader.ReadStartElement("value");
                DataSet lineData = new DataSet();
                // The value carries an inline schema, since WriteXml writes each table with
                // WriteSchema, so the DataSet rebuilds its columns before it loads rows.
                lineData.ReadXml(reader, XmlReadMode.ReadSchema);
                reader.ReadEndElement();
                reader.ReadEndElement();
                // Skips whitespace so the loop test sees either the next item element or the Lines
                // end tag.
                reader.MoveToContent();
                ReportLineData rlp = new ReportLineData();
                // Merging copies the parsed tables and rows into a new ReportLineData, which is
                // then stored under the key.
                rlp.Merge(lineData);
                this.m_Lines.Add(dictKey, rlp);
            }
            if (!linesEmpty)
            {
                reader.ReadEndElement();
            }

            // The version block is optional. When JaldetoVersion is absent, these fields keep
            // their defaults: null strings, DateTime.MinValue, false and 0.
            if (reader.LocalName == "JaldetoVersion")
            {
                // ReadElementString needs these exact names in this exact order. A null string
                // that was written comes back as an empty string.
                this.m_JaldetoVersion = reader.ReadElementString("JaldetoVersion");
                this.m_CalcVersion = reader.ReadElementString("CalcVersion");
                // Dates are parsed with the invariant culture to match how WriteXml formats them;
                // that format keeps whole seconds, so sub-second parts and DateTimeKind are not
                // carried over.
                this.m_PeriodFirst = DateTime.Parse(reader.ReadElementString("PeriodFirst"), CultureInfo.InvariantCulture);
                this.m_PeriodLast = DateTime.Parse(reader.ReadElementString("PeriodLast"), CultureInfo.InvariantCulture);
                this.m_ReportingSteps = reader.ReadElementString("ReportingSteps");
                // WriteXml writes "True" or "False", and Convert.ToBoolean accepts either
                // spelling.
                this.m_DebugMode = Convert.ToBoolean(reader.ReadElementString("DebugMode"), CultureInfo.InvariantCulture);
                this.m_CalcTime = Convert.ToInt64(reader.ReadElementString("CalcTime"), CultureInfo.InvariantCulture);
            }
        }

        public void WriteXml(XmlWriter writer)
        {
            // Write plant
            writer.WriteStartElement("Plant");
            // Plant content is handed to ReportPlantData, and its ReadXml must consume exactly
            // what its WriteXml writes here.
            this.m_Plant.WriteXml(writer);
            writer.WriteEndElement();

            // Write lines
            writer.WriteStartElement("Lines");
            // Item order follows the dictionary's enumeration, and each table is written with its
            // schema so ReadXml can rebuild it.
            foreach (string key in this.m_Lines.Keys)
            {
                DataSet lineData = this.m_Lines[key];
                writer.WriteStartElement("item");
                writer.WriteElementString("key", key);
                writer.WriteStartElement("value");
                lineData.WriteXml(writer, XmlWriteMode.WriteSchema);
                writer.WriteEndElement();
                writer.WriteEndElement();
            }
            writer.WriteEndElement();

            // Always written, even when the strings are null, so ReadXml finds the version block
            // in every document this method produces.
            writer.WriteElementString("JaldetoVersion", this.m_JaldetoVersion);
            writer.WriteElementString("CalcVersion", this.m_CalcVersion);
            writer.WriteElementString("PeriodFirst", this.m_PeriodFirst.ToString(CultureInfo.InvariantCulture));
            writer.WriteElementString("PeriodLast", this.m_PeriodLast.ToString(CultureInfo.InvariantCulture));
            writer.WriteElementString("ReportingSteps", this.m_ReportingSteps);
            writer.WriteElementString("DebugMode", this.m_DebugMode.ToString(CultureInfo.InvariantCulture));
            writer.WriteElementString("CalcTime", this.m_CalcTime.ToString(CultureInfo.InvariantCulture));
        }

        #endregion
    }
}
