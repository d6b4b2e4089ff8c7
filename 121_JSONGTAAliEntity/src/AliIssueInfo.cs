using System;
using JSON.GTA.API.Contract;
using JSON.GTA.Entity;
using Newtonsoft.Json;

namespace JSON.GTA.Ali.Entity
{
    /// <summary>
    /// A dispute of an order, with the solutions buyer, seller and platform proposed.
    /// </summary>
    public class AliIssueInfo
    {
        public AliIssueInfo()
        {
        }

        /// <summary>
        /// Only the shop is set; every other field keeps its default.
        /// </summary>
        public AliIssueInfo(OnlineShop currentShop)
        {
            CurrentShop = currentShop;
        }

        public double ActualRefundAmount { get; set; }

        public bool? AfterSaleWarranty { get; set; }

        public string BuyerID { get; set; }

        public string BuyerMobile { get; set; }

        public string BuyerName { get; set; }

        public string BuyerPhone { get; set; }

        public string BuyerReturnLogisticsCompany { get; set; }

        public string BuyerReturnLogisticsLpNo { get; set; }

        /// <summary>
        /// The buyer's, seller's and platform's solutions sit in three separate arrays, each of
        /// which may be null.
        /// </summary>
        public AliIssueProcessDTO[] BuyerSolutionList { get; set; }

        public long ChildOrderID { get; set; }

        public string Country { get; set; }

        public string CountryName { get; set; }

        /// <summary>
        /// Skipped by JSON serialization, so after reading an issue back from JSON the shop is null
        /// and must be set again.
        /// </summary>
        [JsonIgnore]
        public OnlineShop CurrentShop { get; set; }

        public DateTime ExpiredDate { get; set; }

        public DateTime GmtCreate { get; set; }

        public DateTime GmtModified { get; set; }

        public long IssueID { get; set; }

        /// <summary>
        /// Reads None until set.
        /// </summary>
        public AliIssueStatusEnum IssueStatus { get; set; }

        /// <summary>
        /// These amounts stay null when not given, while ActualRefundAmount reads 0, so only here
        /// can a missing value be told apart from a zero.
        /// </summary>
        public double? LimitRefundAmount { get; set; }

        public string LimitRefundAmountCurrencyCode { get; set; }

        public double? LimitRefundLocalAmount { get; set; }

        public string LocalRemake { get; set; }

        public string LogisticsType { get; set; }

        public int LotNum { get; set; }

        public MarkCollection Marks { get; set; }

        public long OrderID { get; set; }

        public AliIssueProcessDTO[] PlatformSolutionList { get; set; }

        public double? ProductAmount { get; set; }

        public long ProductID { get; set; }

        public string ProductImageURI { get; set; }

        public string ProductName { get; set; }

        public int ProductQuantity { get; set; }

        public string ProductSellerOperator { get; set; }

        public string ProductURI { get; set; }

        public string ProductUnit { get; set; }

        public string ReasonChinese { get; set; }

        public string ReasonEnglish { get; set; }

        public string ReceiptCountry { get; set; }

        public AliIssueProcessDTO[] SellerSolutionList { get; set; }

        public DateTime SendGoodsTime { get; set; }

        public string SkuCode { get; set; }

        public string SkuProperties { get; set; }

        public string TrackNumber { get; set; }
    }
}
