/*
 * Response holding a single doc_url string for a package's shipping document.
 */
using Newtonsoft.Json;

namespace Ms.TikTok.Sdk.Standard.Model.Response.Fulfillment
{

    /// <summary>
    /// GetPackageShippingDocumentRes
    /// 获取面单 回复
    /// </summary>
    public class GetPackageShippingDocumentRes
    {
        [JsonProperty("doc_url")]
        public string DocUrl { get; set; }
    }
}
