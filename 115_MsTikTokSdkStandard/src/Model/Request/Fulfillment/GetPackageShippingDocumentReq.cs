/*
 * Request model with a package id, a document type and an optional size; DocumentType is not
 * nullable, so it holds the enum's default value when unset.
 */
using Ms.TikTok.Sdk.Standard.Model.Enum;
using Newtonsoft.Json;

namespace Ms.TikTok.Sdk.Standard.Model.Request.Fulfillment
{
    public class GetPackageShippingDocumentReq
    {
        [JsonProperty("package_id")]
        public string PackageId { get; set; }
        [JsonProperty("document_type")]
        public DocumentTypeEnum DocumentType { get; set; }
        [JsonProperty("document_size")]
        public int? DocumentSize { get; set; }
    }
}
