using System.Xml.Serialization;
using Newtonsoft.Json;

namespace JSON.GTA.Utilities
{
    /// <summary>
    /// 对象序列化类型
    /// </summary>
    public enum SerializeType
    {
        /// <summary>
        /// Chooses the serializer format; the values are implicit, 0 to 3. Log gives the JSON text of a record to log.
        /// </summary>
        Xml, Binary, Json, Log,

        /// <summary>
        /// Other names of Json, Binary (base64 text) and Xml the data layers use.
        /// </summary>
        JSON = Json, JSONSerialize = Json, BinaryBase64 = Binary, XML = Xml, XmlSerializer = Xml
    }
}
