using System;
using System.Linq;
using JSON.GTA.API.Contract;
using JSON.GTA.Entity;
using Newtonsoft.Json;

namespace JSON.GTA.Ali.Entity
{
    /// <summary>
    /// An AliExpress order of a shop, with its products, packages and buyer; a merged order holds its child orders.
    /// </summary>
    public class AliOrder
    {
        public AliOrder()
        {
        }

        public AliOrder(OnlineShop currentShop)
        {
            CurrentShop = currentShop;
        }

        /// <summary>
        /// The local id of the merged order this one belongs to; null for an order of its own.
        /// </summary>
        [JsonIgnore]
        public long? OwnID
        {
            // Built only from OwnOrder, which is not serialized, so after reading from JSON this
            // is null even for a child order until OwnOrder is set again.
            get { return OwnOrder == null ? (long?)null : OwnOrder.ID; }
        }

        public double AdjustPrice { get; set; }

        public BuyerPersonInfo BuyerInfo { get; set; }

        /// <summary>
        /// Decimal, while most other amounts are double; mixing the two in arithmetic needs an
        /// explicit cast.
        /// </summary>
        public decimal BuyerPayAmount { get; set; }

        /// <summary>
        /// Kept apart from ChildOrders; nothing here keeps the ids and the objects in step.
        /// </summary>
        public long[] ChildOrderIds { get; set; }

        public AliOrder[] ChildOrders { get; set; }

        public string City { get; set; }

        public string ContactName { get; set; }

        public string Country { get; set; }

        public string CountryCode { get; set; }

        public string CurrencyCode { get; set; }

        [JsonIgnore]
        public OnlineShop CurrentShop { get; set; }

        public string DetailAddress { get; set; }

        public string DetailAddress1 { get; set; }

        public string DutyCpf { get; set; }

        public double AfflicateFeeRatePrice
        {
            get { return OrderProducts?.Sum(p => p.TotalAmount * p.AfflicateFeeRate.ToDouble(0d)) ?? 0d; }
        }

        public AliLogisticsStatus AliLogisticsStatus { get; set; }

        public double EscrowFee { get; set; }

        public double EstimateFreight { get; set; }

        public double EuVat { get; set; }

        public DateTime? ExpiredDate { get; set; }

        public string Fax { get; set; }

        public FrozenStatus FrozenStatus { get; set; }

        public MoneyState FundStatus { get; set; }

        public DateTime GmtModified { get; set; }

        public DateTime? GmtTradeEnd { get; set; }

        public string IBAN { get; set; }

        public long ID { get; set; }

        public double InitOrderAmount { get; set; }

        public bool IsCod { get; set; }

        public bool IsDelete { get; set; }

        public bool IsMarksContaiException { get; set; }

        public decimal IssueAmount { get; set; }

        public int IssueCount { get; set; }

        public IssueStatus IssueStatus { get; set; }

        public double LoanAmount { get; set; }

        public MoneyState LoanStatus { get; set; }

        /// <summary>
        /// Reads DateTime.MinValue until set, unlike the nullable dates.
        /// </summary>
        public DateTime LoanTime { get; set; }

        public string LocalRemark { get; set; }

        public AliOrderLocalState LocalState { get; set; }

        public MarkCollection Marks { get; set; }

        public string Memo { get; set; }

        public bool MergeFlag { get; set; }

        public string Mobile { get; set; }

        public long MsgCount { get; set; }

        public long MsgReadCount { get; set; }

        public AliOrderState NewOrderOnlineState { get; set; }

        public double NoTaxAmount { get; set; }

        public string Oaid { get; set; }

        public double OrderAmount { get; set; }

        public DateTime OrderBeginDate { get; set; }

        public DateTime? OrderGmtReceived { get; set; }

        public long OrderID { get; set; }

        public OrderPacketInfo[] OrderPacketInfoList { get; set; }

        public DateTime? OrderPayTime { get; set; }

        public AliOrderProduct[] OrderProducts { get; set; }

        public string OrderReceivedStatus { get; set; }

        public AliOrderState OrderState { get; set; }

        /// <summary>
        /// Not serialized, which keeps a merged order written with its ChildOrders from looping
        /// back to itself.
        /// </summary>
        [JsonIgnore]
        public AliOrder OwnOrder { get; set; }

        public double PayAmount { get; set; }

        public int PayCount { get; set; }

        public double PayToYou { get; set; }

        public string PaymentMethod { get; set; }

        public bool IsPhone { get; set; }

        public string RefundStatus { get; set; }

        public string PhoneArea { get; set; }

        public string PhoneCountry { get; set; }

        public string PhoneNumber { get; set; }

        public double ProductAmount { get; set; }

        public string Province { get; set; }

        public double RefundAmount { get; set; }

        public DateTime RefundDate { get; set; }

        public string RefundRemark { get; set; }

        public string SellerOperator { get; set; }

        public string SellerOperatorLoginId { get; set; }

        public DateTime? SendGoodsTime { get; set; }

        public double ShippingCost { get; set; }

        public string Symbol { get; set; }

        public double TaxAmount { get; set; }

        public decimal TotalAmount { get; set; }

        public int TotalCount { get; set; }

        public string TrackingNumber { get; set; }

        public DateTime UpdateTime { get; set; }

        public string ZIP { get; set; }
    }
}
