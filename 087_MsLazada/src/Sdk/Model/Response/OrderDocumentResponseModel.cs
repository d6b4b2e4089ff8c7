/*
 * Reply carrying one order print document: its file content, MIME type and document type, the last
 * read from its name through StringEnumConverter.
 */
using Ms.Lazada.Sdk.Model.Request;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Ms.Lazada.Sdk.Model.Response
{
    public class OrderDocumentResponseModel
    {
        [JsonProperty("document")]
        public OrderDocumentModel Document { get; set; }
    }

    public class OrderDocumentModel
    {
        /// <summary>
        /// Holds the file as a plain string; no decoding is done here.
        /// </summary>
        [JsonProperty("file")]
        public string File { get; set; }
        [JsonProperty("mime_type")]
        public string MimeType { get; set; }
        /// <summary>
        /// 订单打印单据类型
        /// </summary>
        [JsonProperty("document_type")]
        [JsonConverter(typeof(StringEnumConverter))]
        public DocType DocumentType { get; set; }
    }
}
