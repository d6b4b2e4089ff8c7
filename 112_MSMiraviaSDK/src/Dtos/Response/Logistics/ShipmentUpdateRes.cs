/*
 * Shipment update response; it reuses the declare shipment response shape unchanged through
 * inheritance.
 */
namespace MS.Miravia.SDK.Dtos.Response.Logistics
{
    public class ShipmentUpdateRes: PackageDeclareShipmentRes
    {
    }
}
