/*
 * An identifier code string and its optional type; the type is nullable, so it can be left unset.
 */
using Ms.TikTok.Sdk.Standard.Model.Enum.Product;
using Newtonsoft.Json;

namespace Ms.TikTok.Sdk.Standard.Model.Request.GlobalProduct
{
    public class ProductIdentifierCode
    {
        [JsonProperty("identifier_code")]
        public string IdentifierCode { get; set; }
        [JsonProperty("identifier_code_type")]
        public IdentifierCodeTypeEnum? IdentifierCodeType { get; set; }
    }
}
