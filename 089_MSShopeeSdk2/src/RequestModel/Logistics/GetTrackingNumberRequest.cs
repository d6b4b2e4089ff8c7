/*
 * Names one order and package; response_optional_fields goes through ArrayJsonConverter<string>.
 */
namespace MS.Shopee.Sdk2.RequestModel.Logistics
{
    using MS.Shopee.Sdk2.Converter;
    using Newtonsoft.Json;

    public class GetTrackingNumberRequest : MS.Shopee.Sdk2.Model.ShippingOrderInfo
    {
        [JsonConverter(typeof(ArrayJsonConverter<string>))]
        public string[] response_optional_fields { get; set; }
    }
}
