/*
 * Pages unbound orders by cursor. response_optional_fields goes through ArrayJsonConverter<string>
 * instead of Newtonsoft's default array handling.
 */
namespace MS.Shopee.Sdk2.RequestModel.FirstMileTracking
{
    using MS.Shopee.Sdk2.Converter;
    using Newtonsoft.Json;

    public class GetUnbindOrderListRequest : CursorRequest
    {
        /// <summary>
        /// 预留字段
        /// </summary>

        [JsonConverter(typeof(ArrayJsonConverter<string>))]
        public string[] response_optional_fields { get; set; }
    }
}
