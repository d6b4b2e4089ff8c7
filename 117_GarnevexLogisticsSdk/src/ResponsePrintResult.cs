using Garnevex.Logistics.Sdk.Common.Common;
using System.IO;

namespace Garnevex.Logistics.Sdk
{
    /// <summary>
    /// The label can come back as one byte array, several arrays, a stream, a URL or a serialised
    /// object. Which ones are filled depends on the carrier.
    /// </summary>
    public class ResponsePrintResult : ResponseInfoBase, IResponsePrintResult
    {     
        /// <summary>
        /// 面单的二进制数组
        /// </summary>
        public byte[] ByteBuffer { get; set; }

        /// <summary>
        /// 面单的二进制数组的大数组
        /// </summary>
        public byte[][] ByteBuffers { get; set; }

        /// <summary>
        /// 面单的二进制数组流
        /// </summary>
        public MemoryStream Stream { get; set; }

        /// <summary>
        /// 面单的网络地址
        /// </summary>
        public string Url { get; set; }

        /// <summary>
        /// 面单的JSON序列化对象
        /// </summary>
        public object SerializationObj { get; set; }
    }
}
