/*
 * Converts objects to and from XML text with XmlSerializer, and reads an XML file into a string.
 * Deserialisation lets exceptions reach the caller, while serialisation and file reading return an
 * empty string on failure.
 */
using System;
using System.Text;
using System.Xml.Serialization;
using System.IO;
using Logging;

namespace FA.FrameCommon.Utility
{
    public class XMLSerializeDeserializeUtility
    {
        public static T XmlDeserializeFromString<T>(string objectData)
        {
            return (T)XmlDeserializeFromString(objectData, typeof(T));
        }

        public static object XmlDeserializeFromString(string objectData, Type type)
        {
            var serializer = new XmlSerializer(type);
            object result;

            using (TextReader tr = new StringReader(objectData))
            {
                // Throws InvalidOperationException for XML that does not match the type, and
                // nothing here catches it.
                result = serializer.Deserialize(tr);
            }

            return result;
        }

        public static string XMLSerializerFromObject(Type T, object obj)
        {
            string toreturn = string.Empty;
            try
            {
                XmlSerializer serializer = new System.Xml.Serialization.XmlSerializer(T);
                StringBuilder sb = new StringBuilder();
                System.IO.TextWriter writer = new System.IO.StringWriter(sb);
                // Because the writer is a StringWriter, the XML declaration states utf-16.
                serializer.Serialize(writer, obj);
                return sb.ToString();
            }
            catch (Exception ex)
            {
                // Logged with empty class and method names; the caller then receives an empty
                // string.
                Logger.LogInternalMessage(InternalLogCategory.Error, ex.Message, "", "");
            }
            return toreturn;
        }
        /// <summary>
        /// This function is to convert a xml file to string content.
        /// </summary>
        /// <param name="location">The xml file's location.</param>
        static public string XMLToString(string location)
        {
            string toreturn = string.Empty;
            try
            {
                using (System.Xml.XmlTextReader reader = new System.Xml.XmlTextReader(location))
                {
                    // A null XmlResolver stops external DTDs and entities from being fetched
                    // during the load.
                    reader.XmlResolver = null;
                    System.Xml.XmlDocument document = new System.Xml.XmlDocument();
                    document.Load(reader);
                    toreturn = document.OuterXml;
                }
            }
            catch
            {
                // Any failure, including a missing file, gives an empty string and is not logged.
                return string.Empty;
            }

            return toreturn;
        }
    }
}
