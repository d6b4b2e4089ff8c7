/*
 * Package declare shipment response, with the same shape as the confirm response.
 * ShipmentUpdateRes inherits this class to reuse it.
 */
namespace MS.Miravia.SDK.Dtos.Response.Logistics
{
    public class PackageDeclareShipmentRes
    {
        [Newtonsoft.Json.JsonPropertyAttribute("result")]
        public PackageDeclareShipmentResult Result { get; set; }
    }

    public class PackageDeclareShipmentResult: BaseResult
    {
        [Newtonsoft.Json.JsonPropertyAttribute("package_operate_dtolist")]
        public PackageOperateDtolist[] PackageOperateDtolist { get; set; }
    }
}
