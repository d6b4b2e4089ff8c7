/*
 * Serialize writes the object as XML for the static type T into a string; Deserialize reads such
 * text back into a T.
 */
using System.IO;
using System.Xml.Serialization;

namespace JSON.GTA.Utilities
{
    /// <summary>
    /// Turns a settings object into XML text and back (the shops' IShopSetting strings).
    /// </summary>
    public static class GenericSerializer
    {
        public static string Serialize<T>(T obj)
        {
            using (var writer = new StringWriter())
            {
                new XmlSerializer(typeof(T)).Serialize(writer, obj);
                return writer.ToString();
            }
        }

        public static T Deserialize<T>(string text)
        {
            // Blank text gives default(T), null for a class, without running the serializer.
            if (string.IsNullOrWhiteSpace(text))
                return default(T);
            using (var reader = new StringReader(text))
            {
                return (T)new XmlSerializer(typeof(T)).Deserialize(reader);
            }
        }
    }
}
