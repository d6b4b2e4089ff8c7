/*
 * A shop product with its texts, prices, package sizes, SKUs, properties, images, sources and
 * reference data, used for editing and listing. The constructor makes sure ProductRefrence and
 * NationalQuoteConfiguration exist before any caller touches them. Locales offers every Locale
 * value, each listed once. Apart from HasSkuPriceList, which reads SkuPriceList, the members are
 * plain properties with no logic between them.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using JSON.GTA.API.Contract;
using JSON.GTA.Entity;
using JSON.GTA.MelroDex;
using JSON.GTA.BasicLibrary;

namespace JSON.GTA.Ali.Entity
{
    /// <summary>
    /// A product of a shop with its attributes, SKUs, sources and reference data.
    /// </summary>
    public class AliProduct
    {
        public AliProduct()
        {
            // Created up front so code reading ProductRefrence right after construction does not
            // have to check for null; a setter can still replace it.
            ProductRefrence = new AliProductRefrence();
            // Built from null text and this product. The cast to string picks the Create overload
            // that takes text, so the null argument is not ambiguous.
            NationalQuoteConfiguration = NationalQuoteConfiguration.Create((string)null, this);
        }

        /// <summary>
        /// Whether the product has SKU prices of its own.
        /// </summary>
        public bool HasSkuPriceList
        {
            // Both a null list and an empty list give false. Only a list with at least one price
            // gives true.
            get { return SkuPriceList != null && SkuPriceList.Count > 0; }
        }

        /// <summary>
        /// The languages a product's texts can be in.
        /// </summary>
        public ReadOnlyCollection<Locale> Locales { get; set; } = new ReadOnlyCollection<Locale>(Enum.GetValues(typeof(Locale)).Cast<Locale>().Distinct().ToList());

        public string Activitys { get; set; }

        /// <summary>
        /// The locale of the title being edited, which a title translation starts from.
        /// </summary>
        public Locale SelectSubjectLang { get; set; }

        public long AddUnit { get; set; }

        public double AddWeight { get; set; }

        public long BaseUnit { get; set; }

        public string Brand { get; set; }

        public long BulkDiscount { get; set; }

        public long BulkOrder { get; set; }

        public ReadOnlyCollection<CarCascadeData> CarCascadeDatas { get; set; }

        public long CategoryId { get; set; }

        public string Currency { get; set; }

        public ReadOnlyCollection<AliProductCustomProperty> CustomPropertyList { get; set; }

        public string DRPId { get; set; }

        /// <summary>
        /// A byte, so the value is limited to 0 through 255.
        /// </summary>
        public byte DeliveryTime { get; set; }

        public string Detail { get; set; }

        public ReadOnlyCollection<DeTailLocale> DetailSourceList { get; set; }

        public AliDiagnosis Diagnosis { get; set; }

        public double DiscountPrice { get; set; }

        public string ErrorImages { get; set; }

        public string ErrorMessage { get; set; }

        public long FreightTemplateId { get; set; }

        public DateTime? GmtCreate { get; set; }

        public DateTime? GmtModified { get; set; }

        public double GrossWeight { get; set; }

        public SortReadOnlyCollection<long> GroupIds { get; set; }

        public int ID { get; set; }

        public AliProductImage[] Images { get; set; }

        public long IpmSkuStock { get; set; }

        public bool IsAlibaba { get; set; }

        public bool IsBulk { get; set; }

        public bool IsPackSell { get; set; }

        public bool IsTaobao { get; set; }

        public LocalState LocalState { get; set; }

        public Locale Locale { get; set; }

        /// <summary>
        /// Unsigned, so it can never be negative.
        /// </summary>
        public uint LotNum { get; set; }

        public ReadOnlyCollection<CommonModel> MarketImages { get; set; }

        public MarkCollection Marks { get; set; }

        public double MaxDiscountPrice { get; set; }

        public double MaxPrice { get; set; }

        public string[] MediaId { get; set; }

        public double MinDiscountPrice { get; set; }

        public double MinPrice { get; set; }

        public MobileDetail MobileDetail { get; set; }

        public string Model { get; set; }

        public string MsrEuId { get; set; }

        public string MsrEuName { get; set; }

        /// <summary>
        /// Set in the constructor; assigning null here puts back the null that the constructor
        /// avoided.
        /// </summary>
        public NationalQuoteConfiguration NationalQuoteConfiguration { get; set; }

        public string OfflineReason { get; set; }

        public ProductOnlineState? OnlineState { get; set; }

        public long PackageHeight { get; set; }

        public long PackageLength { get; set; }

        public bool PackageType { get; set; }

        public long PackageWidth { get; set; }

        /// <summary>
        /// One entry per day, in the form of AliProEverydayBusinessInfo.
        /// </summary>
        public AliProEverydayBusinessInfo[] ProductBusinessInfo { get; set; }

        public long? ProductId { get; set; }

        public string ProductIdentity { get; set; }

        public string ProductPlace { get; set; }

        public double ProductPrice { get; set; }

        public AliProductRefrence ProductRefrence { get; set; }

        public long PromiseTemplateID { get; set; }

        public ReadOnlyCollection<AliProductProperty> PropertyList { get; set; }

        public CategoryQualification[] QualificationStruct { get; set; }

        public AliReduceStrategy ReduceStrategy { get; set; }

        public Dictionary<long, TaskTypeEnum> ReportDictionary { get; set; }

        public NationalQuoteType SelectNationalQuoteType { get; set; }

        public long SizeChartId { get; set; }

        public string SkuCode { get; set; }

        /// <summary>
        /// HasSkuPriceList tests this list, so null and empty both mean the product has no SKU
        /// prices of its own.
        /// </summary>
        public ReadOnlyCollection<AliProductSkuPrice> SkuPriceList { get; set; }

        public ReadOnlyCollection<AliProductSkuProperty> SkuPropertyList { get; set; }

        public object Source { get; set; }

        public AliProductSource[] SourceList { get; set; }

        public string Subject { get; set; }

        public ReadOnlyCollection<CommonModel> SubjectList { get; set; }

        public string Title { get; set; }

        public DiagnosisTitle TitleDiagnosis { get; set; }

        public List<APiNameEnum> TranslationApiName { get; set; }

        public int UnitID { get; set; }

        public DateTime UpdateTime { get; set; }

        public VideoInfo[] VideoInfos { get; set; }

        public string VideoUrl { get; set; }

        public DateTime? WsOfflineDate { get; set; }

        public long WsValidNum { get; set; }
    }
}
