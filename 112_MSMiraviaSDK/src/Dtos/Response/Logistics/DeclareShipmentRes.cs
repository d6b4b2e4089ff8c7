/*
 * Declare shipment response. The result inherits success and error fields from BaseResult and adds
 * the package ID.
 */
namespace MS.Miravia.SDK.Dtos.Response.Logistics
{
    public class DeclareShipmentRes
    {
        [Newtonsoft.Json.JsonPropertyAttribute("result")]
        public DeclareShipmentResult Result { get; set; }

    }

    public class DeclareShipmentResult : BaseResult
    {
        [Newtonsoft.Json.JsonPropertyAttribute("package_id")]
        public string PackageId { get; set; }
    }
}
