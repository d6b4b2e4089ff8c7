/*
 * Carries one product as the product list shows it. It is a flat set of settable properties, plus
 * two static helpers that attach market images and localized detail sources to a product passed
 * in. No property checks or derives another.
 */
using System;
using System.Collections.ObjectModel;
using JSON.GTA.API.Contract;
using JSON.GTA.Entity;
using JSON.GTA.MelroDex;

namespace JSON.GTA.Ali.Entity
{
    /// <summary>
    /// A product as the product list shows it.
    /// </summary>
    public class AliProductItem
    {
        /// <summary>
        /// Wraps the array in a read-only view over that same array, so later writes to the array
        /// show through MarketImages. A null array leaves MarketImages null rather than empty.
        /// </summary>
        public static void SetMartetImages(CommonModel[] marketImages, AliProductItem product)
        {
            product.MarketImages = marketImages == null ? null : new ReadOnlyCollection<CommonModel>(marketImages);
        }

        /// <summary>
        /// Stores the collection given as it is, null included.
        /// </summary>
        public static void SetDetailInfo(ReadOnlyCollection<DeTailLocale> details, AliProductItem product)
        {
            product.DetailSourceList = details;
        }

        public string Activitys { get; set; }

        public string Brand { get; set; }

        public long BulkDiscount { get; set; }

        public long CategoryId { get; set; }

        public string Currency { get; set; }

        public string DRPId { get; set; }

        public byte DeliveryTime { get; set; }

        public AliDiagnosis Diagnosis { get; set; }

        public string ErrorMessage { get; set; }

        public long FreightTemplateId { get; set; }

        /// <summary>
        /// Nullable, unlike UpdateTime below, which stays at DateTime.MinValue until it is set.
        /// </summary>
        public DateTime? GmtCreate { get; set; }

        public DateTime? GmtModified { get; set; }

        public double GrossWeight { get; set; }

        public SortReadOnlyCollection<long> GroupIds { get; set; }

        /// <summary>
        /// This int ID is kept apart from ProductId, a nullable long, and neither is set from the
        /// other.
        /// </summary>
        public int ID { get; set; }

        public string Image { get; set; }

        public AliProductImage[] Images { get; set; }

        public long IpmSkuStock { get; set; }

        public bool IsAlibaba { get; set; }

        public bool IsBulk { get; set; }

        public bool IsQuote { get; set; }

        public bool IsTaobao { get; set; }

        public bool IsVideo { get; set; }

        public LocalState LocalState { get; set; }

        /// <summary>
        /// Unsigned, so a negative count cannot be stored.
        /// </summary>
        public uint Lots { get; set; }

        public MarkCollection Marks { get; set; }

        /// <summary>
        /// MinPrice, MaxPrice and their discount counterparts are independent doubles. No rule here
        /// keeps a minimum at or below its maximum.
        /// </summary>
        public double MaxDiscountPrice { get; set; }

        public double MaxPrice { get; set; }

        public double MinDiscountPrice { get; set; }

        public double MinPrice { get; set; }

        public string Model { get; set; }

        public string MsrEuId { get; set; }

        public string MsrEuName { get; set; }

        public string OfflineReason { get; set; }

        public ProductOnlineState? OnlineState { get; set; }

        public bool PackageType { get; set; }

        public AliProEverydayBusinessInfo[] ProductBusinessInfo { get; set; }

        public long? ProductId { get; set; }

        public string ProductIdentity { get; set; }

        public string ProductPlace { get; set; }

        public long PromiseTemplateID { get; set; }

        public string QuoteCountry { get; set; }

        public long SizeChartId { get; set; }

        public string SkuCode { get; set; }

        public AliProductSource[] SourceList { get; set; }

        public string Subject { get; set; }

        public DiagnosisTitle TitleDiagnosis { get; set; }

        public int UnitID { get; set; }

        public DateTime UpdateTime { get; set; }

        public DateTime? WsOfflineDate { get; set; }

        public long WsValidNum { get; set; }

        public string Title { get; set; }

        /// <summary>
        /// Set directly or through SetMartetImages and SetDetailInfo above.
        /// </summary>
        public ReadOnlyCollection<CommonModel> MarketImages { get; set; }

        public ReadOnlyCollection<DeTailLocale> DetailSourceList { get; set; }
    }
}
