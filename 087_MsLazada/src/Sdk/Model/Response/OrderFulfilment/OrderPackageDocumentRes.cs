/*
 * Maps a package document reply: the file content as a string, a PDF URL, and the document type
 * bound to DocTypeEnum.
 */
using Ms.Lazada.Sdk.Model.Request.OrderFulfilment;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Ms.Lazada.Sdk.Model.Response.OrderFulfilment
{
    public class OrderPackageDocumentRes
    {
        [JsonProperty("file")]
        public string File { get; set; }

        [JsonProperty("doc_type")]
        public DocTypeEnum DocType { get; set; }

        [JsonProperty("pdf_url")]
        public string PdfUrl { get; set; }
    }
}
