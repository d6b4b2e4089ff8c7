/*
 * Models one shipment package of an order: the product lines in it, the carrier and channel,
 * tracking and freight data, and flags for how it ships. The package links back to its order
 * through ShipOrder, which JSON skips, and exposes that order's id as ShipOrderSeqId. The carrier
 * object Logistics is stored as a JSON string: GetPackageLogisticsJsonString writes it and
 * SetPackageForJsonString reads it back.
 */
using System;
using JSON.GTA.API.Contract;
using JSON.GTA.Entity.Warehouse;
using Newtonsoft.Json;

namespace JSON.GTA.Ali.Entity
{
    /// <summary>
    /// A package of an order: its products, carrier and tracking.
    /// </summary>
    public class OrderPacketInfo
    {
        public OrderPacketInfo()
        {
        }

        /// <summary>
        /// Only ShipOrder is set here; ShipOrderSeqId follows from it, and every other field keeps
        /// its default until filled.
        /// </summary>
        public OrderPacketInfo(AliOrder order)
        {
            ShipOrder = order;
        }

        /// <summary>
        /// The package's carrier as JSON (column LogisticsJson).
        /// </summary>
        public string GetPackageLogisticsJsonString()
        {
            // A missing carrier gives null rather than the text "null", so the column stays empty.
            return Logistics == null ? null : JsonConvert.SerializeObject(Logistics);
        }

        public void SetPackageForJsonString(string json)
        {
            // Blank or null text leaves the current Logistics as it is instead of clearing it,
            // while malformed JSON makes the deserializer throw.
            if (!string.IsNullOrWhiteSpace(json))
                Logistics = JsonConvert.DeserializeObject<MemberAliLogisticsWay>(json);
        }

        /// <summary>
        /// The local id of the order the package belongs to.
        /// </summary>
        public long ShipOrderSeqId
        {
            // Reads 0 while no order is attached.
            get { return ShipOrder == null ? 0 : ShipOrder.ID; }
        }

        public string ActualCarrier { get; set; }

        public bool ContainsSpecialGoods { get; set; }

        public string DRPErrorMessage { get; set; }

        public double DeclareValue { get; set; }

        public int DeliveryCount { get; set; }

        public string DomesticLogisticsCompany { get; set; }

        public long DomesticLogisticsCompanyId { get; set; }

        public string DomesticTrackingNo { get; set; }

        public string ErrorMessage { get; set; }

        public double EstimateFreight { get; set; }

        /// <summary>
        /// Null when no freight is known, which is kept apart from a freight of 0.
        /// </summary>
        public double? Freight { get; set; }

        public string FreightCurrency { get; set; }

        public DateTime? GmtReceived { get; set; }

        public DateTime? GoodsSendTime { get; set; }

        public double InsuranceValue { get; set; }

        public bool IsAneroidMarkup { get; set; }

        public bool IsBreakable { get; set; }

        public bool IsContainsBattery { get; set; }

        public bool IsInsure { get; set; }

        public bool IsOnlyBattery { get; set; }

        public bool IsPickup { get; set; }

        public bool IsReceipt { get; set; }

        public UndeliverableDecision IsRefund { get; set; }

        public bool IsSubmit { get; set; }

        /// <summary>
        /// Round-trips through GetPackageLogisticsJsonString and SetPackageForJsonString.
        /// </summary>
        public MemberAliLogisticsWay Logistics { get; set; }

        public string LogisticsCarrier { get; set; }

        public string LogisticsChannel { get; set; }

        public long LogisticsClientAccountId { get; set; }

        public JSON.GTA.Logistics.LogisticsCompany LogisticsCompany { get; set; }

        public DateTime? LogisticsOnlineDeliveryTime { get; set; }

        public string Memo { get; set; }

        public string OldTrackingNumber { get; set; }

        public string PackageCode { get; set; }

        public long PackageID { get; set; }

        /// <summary>
        /// Each line's OwnPacket points back to this package; JSON skips that link, so serializing
        /// a package does not loop.
        /// </summary>
        public PacketOrderProduct[] PacketOrderProductList { get; set; }

        public long PickUpAddress { get; set; }

        public string PostAccountAddress { get; set; }

        public string PostAccountId { get; set; }

        public string PostAccountName { get; set; }

        public string PreferredChannel { get; set; }

        public string ReceiveStatus { get; set; }

        public long RefundAddress { get; set; }

        public string ReturnPostOffice { get; set; }

        public SendGoodsOperator SendGoodsOperator { get; set; }

        public long SenderAddress { get; set; }

        /// <summary>
        /// Skipped by JSON, so a serialized package carries no copy of its order.
        /// </summary>
        [JsonIgnore]
        public AliOrder ShipOrder { get; set; }

        public string SubmitSuccessOrders { get; set; }

        public string ThirdpartyLogistics { get; set; }

        public DateTime TrackingExpirationTime { get; set; }

        public string TrackingNumber { get; set; }

        public string TrackingWebsite { get; set; }

        /// <summary>
        /// Null when no weight is set, which is kept apart from a weight of 0.
        /// </summary>
        public double? Weight { get; set; }
    }
}
