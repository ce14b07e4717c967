using System;
using System.IO;
using System.Text;
using System.Xml.Serialization;

namespace Jaldeto.Common.Data
{
    /// <summary>
    /// Holds a remark and a creation date for a reference, stored as XML.
    /// </summary>
    public class ReferenceSystemInfo
    {
        /// <summary>
        /// "Remarks" for the reference
        /// </summary>
        public string Remarks = "";

        /// <summary>
        /// Date of creation
        /// </summary>
        public DateTime CreationDate = DateTime.MinValue;

        /// <summary>
        /// Saves as xml to a stream
        /// </summary>
        public void Save(Stream stream)
        {
            // Writes to the caller's stream and leaves it open and positioned after the XML.
            XmlSerializer xs = new XmlSerializer(typeof(ReferenceSystemInfo));
            xs.Serialize(stream, this);
        }

        /// <summary>
        /// Returns the rsInfo as xml string
        /// </summary>
        public string SaveAsXmlString()
        {
            // The UTF-8 decoding here pairs with the UTF-8 encoding in Create(string).
            using (MemoryStream ms = new MemoryStream())
            {
                this.Save(ms);
                return (System.Text.Encoding.UTF8.GetString(ms.ToArray()));
            }
        }
        
        /// <summary>
        /// Creates a reference system info from a data stream
        /// </summary>
        public static ReferenceSystemInfo Create(Stream stream)
        {
            // Fields missing from the XML keep their defaults: an empty Remarks and
            // DateTime.MinValue as CreationDate.
            XmlSerializer xs = new XmlSerializer(typeof(ReferenceSystemInfo));
            return ((ReferenceSystemInfo)xs.Deserialize(stream));
        }

        /// <summary>
        /// Create a reference system info from xml string
        /// </summary>
        public static ReferenceSystemInfo Create(string xmlString)
        {
            using (MemoryStream ms = new MemoryStream(Encoding.UTF8.GetBytes(xmlString)))
            {
                return(Create(ms));
            }
        }
    }
}
