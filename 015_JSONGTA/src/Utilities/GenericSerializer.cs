using System.IO;
using System.Xml.Serialization;

namespace JSON.GTA.Utilities
{
    /// <summary>
    /// Turns a settings object into XML text and back.
    /// </summary>
    public static class GenericSerializer
    {
        public static string Serialize<T>(T value)
        {
            using (var writer = new StringWriter())
            {
                new XmlSerializer(typeof(T)).Serialize(writer, value);
                return writer.ToString();
            }
        }

        public static T Deserialize<T>(string text)
        {
            using (var reader = new StringReader(text))
            {
                return (T)new XmlSerializer(typeof(T)).Deserialize(reader);
            }
        }
    }
}
