/*
 * Turns objects into XML text and back with XmlSerializer, and also builds dotted location names.
 * Every serializer failure is caught, so bad input gives default(T) on deserialize and an empty
 * string on serialize, and nothing throws to the caller.
 */
using System.IO;
using System.Xml.Serialization;
using PelteRix.Utils.Contracts;
using System.Text;
namespace PelteRix.Utils.Implementations
{
    public class XmlUtils : IXmlUtils
    {
        public T DeserializeXml<T>(string xml)
        {
            try
            {
                XmlSerializer serializer = new XmlSerializer(typeof(T));
                return (T)serializer.Deserialize(new StringReader(xml));
            }
            catch
            {
                return default;
            }
        }

        public string SerializeXml<T>(T data)
        {
            try
            {
                // Uses the runtime type of data, so a derived object serializes with its own
                // members, and null data throws inside the try and yields an empty string. The
                // StringWriter output declares utf-16 encoding.
                XmlSerializer xsSubmit = new XmlSerializer(data.GetType());
                using (var sww = new StringWriter())
                {
                    xsSubmit.Serialize(sww, data);
                    return sww.ToString();
                }
            }
            catch
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Joins the levels with dots, skipping null or empty levels after the first, while
        /// levelOne is kept as is; e.g. "A", "B", "", null, "E" gives "A.B.E".
        /// </summary>
        public string GetConcatenatedLocationName(string levelOne, string levelTwo, string levelThree, string levelFour, string levelFive)
        {
            var builder = new StringBuilder(levelOne);
            return builder.Append(string.IsNullOrEmpty(levelTwo) ? string.Empty : $".{levelTwo}")
                          .Append(string.IsNullOrEmpty(levelThree) ? string.Empty : $".{levelThree}")
                          .Append(string.IsNullOrEmpty(levelFour) ? string.Empty : $".{levelFour}")
                          .Append(string.IsNullOrEmpty(levelFive) ? string.Empty : $".{levelFive}")
                          .ToString();
        }
    }
}
