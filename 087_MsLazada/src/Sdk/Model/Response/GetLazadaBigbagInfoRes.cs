/*
 * Newtonsoft.Json shape of a bigbag lookup reply: the shared success and error fields come from
 * the base response, then data describes the bag's handover order, its status, tracking number,
 * estimated fee and weight, and the parcel orders packed inside it.
 */
using Newtonsoft.Json;

namespace Ms.Lazada.Sdk.Model.Response
{
    public class GetLazadaBigbagInfoRes : LazadaBigbagBaseResponse
    {
        [JsonProperty("data")]
        public GetLazadaBigbagInfoData Data { get; set; }
    }

    public class GetLazadaBigbagInfoData
    {
        [JsonProperty("handoverOrderStatusName")]
        public string HandoverOrderStatusName { get; set; }
        /// <summary>
        /// One entry per parcel in the bag, each with its own code, tracking number and status;
        /// null if the key is absent.
        /// </summary>
        [JsonProperty("parcelOrderList")]
        public BigBagParcelOrder[] ParcelOrderList { get; set; }
        [JsonProperty("feeUnit")]
        public string FeeUnit { get; set; }
        [JsonProperty("feeCurrency")]
        public string FeeCurrency { get; set; }
        [JsonProperty("handoverOrderStatus")]
        public string HandoverOrderStatus { get; set; }
        /// <summary>
        /// Amount only; its currency and unit come from FeeCurrency and FeeUnit, as the weight's
        /// unit comes from WeightUnit.
        /// </summary>
        [JsonProperty("estimateFee")]
        public decimal EstimateFee { get; set; }
        [JsonProperty("estimateWeight")]
        public decimal EstimateWeight { get; set; }
        [JsonProperty("statusName")]
        public string StatusName { get; set; }
        [JsonProperty("orderCode")]
        public string OrderCode { get; set; }
        [JsonProperty("trackingNumber")]
        public string TrackingNumber { get; set; }
        [JsonProperty("weightUnit")]
        public string WeightUnit { get; set; }
        [JsonProperty("status")]
        public string Status { get; set; }
    }

    public class BigBagParcelOrder
    {
        [JsonProperty("statusName")]
        public string StatusName { get; set; }
        [JsonProperty("orderCode")]
        public string OrderCode { get; set; }
        [JsonProperty("trackingNumber")]
        public string TrackingNumber { get; set; }
        [JsonProperty("status")]
        public string Status { get; set; }
    }

}
