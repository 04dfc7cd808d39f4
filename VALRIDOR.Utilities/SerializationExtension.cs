/*
 * Converts objects to and from XML strings with XmlSerializer, keyed on the static type T.
 */
using System.Xml;
using System.Xml.Serialization;
using System.IO;

namespace VALRIDOR.Utilities
{
    public static class SerializationExtension
    {
        public static string ToXmlString<T>(this T Obj)
        {
            StringWriter sw = new StringWriter();
            XmlSerializer serializer = new XmlSerializer(typeof(T));
            serializer.Serialize(sw, Obj);
            return sw.ToString();
        }

        public static T ToObjectFromXml<T>(this string XML)
        {
            // Prohibit makes the reader throw on any DTD, and a null XmlResolver leaves external
            // references unresolved.
            var settings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null };
            return (T)new XmlSerializer(typeof(T)).Deserialize(XmlReader.Create(new StringReader(XML), settings));

        }
    }
}
