/*
 * Pairs chart binding data with an opaque byte array of chart state and saves or loads both as one
 * XML document through XmlSerializer, which writes the byte array as base64 text.
 */
using System.IO;
using System.Xml.Serialization;
namespace Jaldeto.Common.Data
{
	public class ChartTemplate
	{
		public ChartBindingData Bindings;
		public byte[] ChartState;
		public void Save(Stream stream)
		{
			XmlSerializer xmlSerializer = new XmlSerializer(typeof(ChartTemplate));
			xmlSerializer.Serialize(stream, this);
		}
		public void Save(string fileName)
		{
			// File.Create replaces any existing file, and the using block closes it after the
			// whole document is written.
			using (FileStream stream = System.IO.File.Create(fileName))
			{
				Save(stream);
			}
		}
		public static ChartTemplate CreateFromFile(string fileName)
		{
			ChartTemplate result;
			using (FileStream stream = System.IO.File.OpenRead(fileName))
			{
				result = Create(stream);
			}
			return result;
		}
		public static ChartTemplate Create(Stream stream)
		{
			XmlSerializer xmlSerializer = new XmlSerializer(typeof(ChartTemplate));
			return (ChartTemplate)xmlSerializer.Deserialize(stream);
		}
	}
}
