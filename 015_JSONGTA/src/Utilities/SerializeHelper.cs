/*
 * Turns objects into text and back as XML, binary or JSON, and builds the stream and file
 * overloads on top of that. Every writer goes through Serialize(data, type), and every reader goes
 * through DeserializeString<T>(text, type). Binary data is carried as Base64 text, so all three
 * formats share one text path. Any SerializeType other than Xml or Binary is handled as JSON.
 */
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Xml.Serialization;
using Newtonsoft.Json;

namespace JSON.GTA.Utilities
{
    /// <summary>
    /// Writes and reads objects as XML, binary or JSON, to text or to a file.
    /// </summary>
    public static class SerializeHelper
    {
        public static string Serialize(object data, SerializeType serializeType)
        {
            switch (serializeType)
            {
                // XML is written for the runtime type of data, so a subclass passed as a base type
                // is written with its own members.
                case SerializeType.Xml:
                    using (var writer = new StringWriter())
                    {
                        new XmlSerializer(data.GetType()).Serialize(writer, data);
                        return writer.ToString();
                    }
                case SerializeType.Binary:
                    using (var stream = new MemoryStream())
                    {
                        new BinaryFormatter().Serialize(stream, data);
                        // The formatter's bytes are Base64-encoded so the result can travel and be
                        // stored as text.
                        return System.Convert.ToBase64String(stream.ToArray());
                    }
                // Json and any other value land here.
                default:
                    return JsonConvert.SerializeObject(data);
            }
        }

        public static T DeserializeString<T>(this string text, SerializeType serializeType)
        {
            switch (serializeType)
            {
                // XML is read as typeof(T), not as the type that was written, so T must match what
                // Serialize produced.
                case SerializeType.Xml:
                    using (var reader = new StringReader(text))
                        return (T)new XmlSerializer(typeof(T)).Deserialize(reader);
                case SerializeType.Binary:
                    // Text that is not valid Base64 throws FormatException before any
                    // deserializing starts.
                    using (var stream = new MemoryStream(System.Convert.FromBase64String(text)))
                        return (T)new BinaryFormatter().Deserialize(stream);
                default:
                    return JsonConvert.DeserializeObject<T>(text);
            }
        }

        /// <summary>
        /// The object as JSON text.
        /// </summary>
        public static string Serialize(object data)
        {
            return Serialize(data, SerializeType.Json);
        }

        public static T DeserializeString<T>(string text)
        {
            return DeserializeString<T>(text, SerializeType.Json);
        }

        public static void Serialize(object data, Stream stream, SerializeType serializeType)
        {
            // The bytes are written at the stream's current position with no byte-order mark, and
            // the stream is left open for the caller.
            var bytes = System.Text.Encoding.UTF8.GetBytes(Serialize(data, serializeType));
            stream.Write(bytes, 0, bytes.Length);
        }

        public static T Deserialize<T>(Stream stream, SerializeType serializeType)
        {
            // Disposing the reader also closes the caller's stream, so the stream cannot be used
            // after this call.
            using (var reader = new StreamReader(stream))
                return DeserializeString<T>(reader.ReadToEnd(), serializeType);
        }

        public static void Serialize(object data, string fileName, SerializeType serializeType)
        {
            var folder = Path.GetDirectoryName(fileName);
            if (!string.IsNullOrEmpty(folder))
                Directory.CreateDirectory(folder);
            // WriteAllText replaces any existing file; the folder was created just above so a new
            // path does not fail.
            File.WriteAllText(fileName, Serialize(data, serializeType));
        }

        public static void Serialize<T>(T data, string fileName, SerializeType serializeType)
        {
            // The cast to object selects the non-generic overload, so this does not call itself.
            Serialize((object)data, fileName, serializeType);
        }

        /// <summary>
        /// default(T) when the file does not exist.
        /// </summary>
        public static T Deserialize<T>(string fileName, SerializeType serializeType)
        {
            // A missing file counts as nothing saved yet rather than as an error.
            if (!File.Exists(fileName))
                return default(T);
            return DeserializeString<T>(File.ReadAllText(fileName), serializeType);
        }
    }
}
