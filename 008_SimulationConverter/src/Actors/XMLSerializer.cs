/*
 * Saves and loads objects as indented XML through a DataContractSerializer built for the type the
 * caller passes. Saving renders to an in-memory string before writing the file, and loading reads
 * the whole file as text and feeds its UTF-8 bytes to the serializer.
 */
using System.IO;
using System.Text;
using System.Runtime.Serialization;
using System.Xml;

namespace SimulationConverter.Actors
{
    static class XMLSerializer
    {
        internal static void SerializeXML(object serializedObject, System.Type type, string pathToSave)
        {
            DataContractSerializer ser = new DataContractSerializer(type);
            string result;
            using (StringWriter stringWriter = new StringWriter())
            {
                using (XmlTextWriter xmlWriter = new XmlTextWriter(stringWriter))
                {
                    xmlWriter.Formatting = Formatting.Indented;
                    ser.WriteObject(xmlWriter, serializedObject);
                    // Flushing pushes buffered output into the StringWriter before its text is
                    // taken.
                    xmlWriter.Flush();
                    result = stringWriter.ToString();
                }
            }
            File.WriteAllText(pathToSave, result);
        }

        internal static object DeserializeXML(System.Type type, string fileName)
        {
            string text = File.ReadAllText(fileName);
            using (Stream stream = new MemoryStream())
            {
                byte[] data = Encoding.UTF8.GetBytes(text);
                stream.Write(data, 0, data.Length);
                // Writing left the position at the end, where ReadObject would find no data, so
                // the stream is rewound first.
                stream.Position = 0;

                DataContractSerializer ser = new DataContractSerializer(type);
                return ser.ReadObject(stream);
            }
        }
    }
}
