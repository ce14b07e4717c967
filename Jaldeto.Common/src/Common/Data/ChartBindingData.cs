/*
 * Holds the expressions that bind a chart to its data as a plain object graph that XmlSerializer
 * turns into XML and back: a period, a value base and chart type, a list of series items, and axis
 * labels, lines and stripes grouped under Axes. Every member is a public field, so XmlSerializer
 * writes each one as a child element. Deserialization runs the field initializers first, so an
 * element missing from the XML leaves the default shown here, such as "Day" for ValueBase.
 * AsXmlString and the string overload of Create both go through UTF-8 bytes in a MemoryStream.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Xml.Serialization;

namespace Jaldeto.Common.Data
{
    /// <summary>
    /// Represents binding data for the periodical chart
    /// </summary>
    public class ChartBindingData
    {
        /// <summary>
        /// Default period expression
        /// </summary>
        public string Period = "SelectedPeriod";

        /// <summary>
        /// Default period base value
        /// </summary>
        public string ValueBase = "Day";

        /// <summary>
        /// Chart type name, kept as plain text; "Standard" stays in place when the XML has no
        /// ChartType element.
        /// </summary>
        public string ChartType = "Standard";

        /// <summary>
        /// Series items
        /// </summary>
        public List<SeriesItem> Series = new List<SeriesItem>();

        /// <summary>
        /// One series binding: an index plus expression strings for the single, X/Y and
        /// open/close/high/low values, along with label, sort, aggregate and template settings.
        /// </summary>
        public class SeriesItem
        {
            /// <summary>
            /// XmlSerializer needs this parameterless constructor to create items while reading;
            /// setting SkipNullValues to false only restates the bool default.
            /// </summary>
            public SeriesItem() 
            {
                this.SkipNullValues = false;  
            }
            
            /// <summary>
            /// Sets only the index and the X/Y expressions; every other field stays null, false or
            /// 0.
            /// </summary>
            public SeriesItem(int seriesIndex, string expYValue, string expXValue)
            {
                this.SeriesIndex = seriesIndex;
                this.ExpYValue = expYValue;
                this.ExpXValue = expXValue;
            }
            
            /// <summary>
            /// Copies all 17 fields one by one, and since they are strings, bools and an int, the
            /// copy shares nothing that can change. A field added to SeriesItem must be added here
            /// too, or clones will silently drop it.
            /// </summary>
            public SeriesItem Clone()
            {
                return new SeriesItem()
                {
                    SeriesIndex = this.SeriesIndex,
                    ExpValue = this.ExpValue,
                    ExpYValue = this.ExpYValue,
                    ExpXValue = this.ExpXValue,
                    ExpOpenValue = this.ExpOpenValue,
                    ExpCloseValue = this.ExpCloseValue,
                    ExpHighValue = this.ExpHighValue,
                    ExpLowValue = this.ExpLowValue,
                    ExpLabel = this.ExpLabel,
                    Sort = this.Sort,
                    SkipNullValues = this.SkipNullValues,
                    Name = this.Name,
                    LabelType = this.LabelType,
                    LabelFormat = this.LabelFormat,
                    Aggregate = this.Aggregate,
                    IsTemplate = this.IsTemplate,
                    TemplateRemark = this.TemplateRemark
                };
            }

            /// <summary>
            /// Position of the series in the chart, copied as-is by Clone.
            /// </summary>
            public int SeriesIndex;
            public string ExpValue;
            public string ExpYValue;
            public string ExpXValue;
            public string ExpOpenValue;
            public string ExpCloseValue;
            public string ExpHighValue;
            public string ExpLowValue;
            public string ExpLabel;
            public string Sort;
            public bool SkipNullValues;
            public string Name;
            public string LabelType;
            public string LabelFormat;
            public string Aggregate;
            public bool IsTemplate;
            public string TemplateRemark;
        }
        
        /// <summary>
        /// The axes
        /// </summary>
        public AxisProperties Axes = new AxisProperties();

        /// <summary>
        /// Properties for label at the axis
        /// </summary>
        public class AxisLabel
        {
            /// <summary>
            /// Parameterless constructor for XmlSerializer; the four-argument one is for code.
            /// </summary>
            public AxisLabel() { }

            public AxisLabel(int axisIndex, int labelIndex, string fmt, string expValue)
            {
                this.AxisIndex = axisIndex;
                this.LabelIndex = labelIndex;
                this.Format = fmt;
                this.ExpValue = expValue;
            }

            /// <summary>
            /// AxisIndex selects the axis and LabelIndex selects the label on that axis, so
            /// together they address one label.
            /// </summary>
            public int AxisIndex;
            public int LabelIndex;
            public string Format;
            public string ExpValue;
        }
        
        /// <summary>
        /// Properties for line at axis
        /// </summary>
        public class AxisLine
        {
            /// <summary>
            /// Parameterless constructor for XmlSerializer, as with AxisLabel.
            /// </summary>
            public AxisLine() { }

            public AxisLine(int axisIndex, int lineIndex, string expValue)
            {
                this.AxisIndex = axisIndex;
                this.LineIndex = lineIndex;
                this.ExpValue = expValue;
            }

            public int AxisIndex;
            public int LineIndex;
            public string ExpValue;
        }

        /// <summary>
        /// Properties for stripe at axis
        /// </summary>
        public class AxisStripe
        {
            /// <summary>
            /// Parameterless constructor for XmlSerializer; ExpFrom and ExpTo hold the expressions
            /// for the stripe's two bounds.
            /// </summary>
            public AxisStripe() { }

            public AxisStripe(int axisIndex, int stripeIndex, string expFrom, string expTo)
            {
                this.AxisIndex = axisIndex;
                this.StripeIndex = stripeIndex;
                this.ExpFrom = expFrom;
                this.ExpTo = expTo;
            }

            public int AxisIndex;
            public int StripeIndex;
            public string ExpFrom;
            public string ExpTo;
        }

        /// <summary>
        /// Represents properties for the axis
        /// </summary>
        public class AxisProperties
        {
            /// <summary>
            /// Axis labels
            /// </summary>
            public List<AxisLabel> Labels = new List<AxisLabel>();

            /// <summary>
            /// Axis lines
            /// </summary>
            public List<AxisLine> Lines = new List<AxisLine>();

            /// <summary>
            /// Axis stripes
            /// </summary>
            public List<AxisStripe> Stripes = new List<AxisStripe>();

            /// <summary>
            /// Title of x-axis
            /// </summary>
            public string XAxisTitle;

            /// <summary>
            /// Title of y-axis
            /// </summary>
            public string YAxisTitle;
        }

        /// <summary>
        /// Returns the ChartBindingData with all lists as xml string
        /// </summary>
        public string AsXmlString()
        {
            // The serializer writes UTF-8 into the MemoryStream, and the buffer is then decoded
            // back to a string with the same encoding.
            using (MemoryStream ms = new MemoryStream())
            {
                XmlSerializer xs = new XmlSerializer(typeof(ChartBindingData));
                xs.Serialize(ms, this);
                return (System.Text.Encoding.UTF8.GetString(ms.ToArray()));
            }
        }

        /// <summary>
        /// Creates a new instance of ChartBindingData from data stream
        /// </summary>
        public static ChartBindingData Create(Stream stream)
        {
            // Reads one ChartBindingData document from the current position; the caller owns the
            // stream and must close it.
            XmlSerializer xs = new XmlSerializer(typeof(ChartBindingData));
            return ((ChartBindingData)xs.Deserialize(stream));
        }
        
        /// <summary>
        /// Creates a new instance of ChartBindingData from xml string
        /// </summary>
        public static ChartBindingData Create(string xmlString)
        {
            // Encodes the string as UTF-8 bytes so the stream overload can parse it; the
            // MemoryStream is disposed once the object has been read.
            using (MemoryStream ms = new MemoryStream(System.Text.Encoding.UTF8.GetBytes(xmlString)))
            {
                return (Create(ms));
            }
        }
    }
}
