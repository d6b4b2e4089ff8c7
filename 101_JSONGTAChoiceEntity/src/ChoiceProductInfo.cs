using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using JSON.GTA.Ali.Entity;
using JSON.GTA.API.Contract;
using JSON.GTA.Choice.Entity.Enum;
using JSON.GTA.Entity;

namespace JSON.GTA.Choice.Entity
{
    /// <summary>
    /// 一个 Choice 商品的全部信息：本地库、接口与编辑界面之间传递的对象。
    /// </summary>
    public class ChoiceProductInfo : NotifyPropertyBase, IDataErrorInfo, IPlatformProduct, JSON.GTA.ComponentModel.ITranslate
    {
        public int ProLocalId { get; set; }

        public long ShopId { get; set; }

        public long? ProductId { get; set; }

        public string ProductIdentity { get; set; }

        public ChoiceLocalState LocalState { get; set; }

        public ChoiceOnlineState? OnlineState { get; set; }

        public bool AuditStatus { get; set; }

        public ChoiceAuditFailureType? AuditFailure { get; set; }

        public ProductStockType ProductType { get; set; }

        private long _categoryId;

        /// <summary>Changing the category raises KeywordChanged: the editor reloads what hangs on it.</summary>
        public long CategoryId
        {
            get { return _categoryId; }
            set
            {
                if (_categoryId == value) return;
                _categoryId = value;
                KeywordChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>The product editor's handler of a category change (one at a time).</summary>
        [Newtonsoft.Json.JsonIgnore]
        public EventHandler KeywordChanged { get; set; }

        public string CategoryName { get; set; }

        public string Brand { get; set; }

        public string Model { get; set; }

        [JSON.GTA.ComponentModel.TranslateAble]
        public string Subject { get; set; }

        public Locale LocaleType { get; set; }

        public List<ChoiceProductSubject> SubjectList { get; set; }

        public int UnitID { get; set; }

        public uint LotNum { get; set; }

        public bool PackageType { get; set; }

        public double GrossWeight { get; set; }

        public double PackageLength { get; set; }

        public double PackageWidth { get; set; }

        public double PackageHeight { get; set; }

        public string Currency { get; set; }

        public string MsrEuId { get; set; }

        public string MsrEuName { get; set; }

        public long SizeChartId { get; set; }

        public string ErrorMessage { get; set; }

        public DateTime? GmtCreate { get; set; }

        public DateTime? GmtModified { get; set; }

        public DateTime CreateDate { get; set; }

        public DateTime UpdateTime { get; set; }

        public MarkCollection Marks { get; set; }

        public AliProductImage[] Images { get; set; }

        /// <summary>
        /// 第一张主图
        /// </summary>
        public string Image => Images?.FirstOrDefault()?.ImageUri;

        public ChoiceMarketImageInfo[] MarketImageList { get; set; }

        public ChoiceProductVideoInfo[] VideoInfos { get; set; }

        public CategoryQualification[] QualificationStruct { get; set; }

        public ChoiceProductSource[] SourceList { get; set; }

        public List<SpecialProductType> SpecialProductTypeList { get; set; }

        public ReadOnlyCollection<CarCascadeData> CarCascadeDatas { get; set; }

        public ReadOnlyCollection<AliProductProperty> PropertyList { get; set; }

        public ReadOnlyCollection<AliProductCustomProperty> CustomPropertyList { get; set; }

        public ReadOnlyCollection<AliProductSkuProperty> SkuPropertyList { get; set; }

        public ReadOnlyCollection<ChoiceProductSkuPrice> SkuPriceList { get; set; }

        public ReadOnlyCollection<DeTailLocale> DetailSourceList { get; set; }

        /// <summary>
        /// 采集的信息 (the capture's attribute mapping, kept in a file beside the local product)
        /// </summary>
        public MappingModel CaptureMappingInfo { get; set; }

        public ShopType FromShopType => ShopType.Choice;

        /// <summary>
        /// Product moving: how often the product was moved, and whether it came in by a move.
        /// </summary>
        public int? MutualCount { get; set; }

        public bool IsImport { get; set; }

        private string _displayDatas;
        /// <summary>
        /// The readable text of the product's computer detail in its language, unless set.
        /// </summary>
        public string DisplayDatas
        {
            get { return _displayDatas ?? DeTailLocale.DisplayDatasConvert(DetailSourceList?.FirstOrDefault(o => o.LocaleType == LocaleType)?.WebDetail); }
            set { _displayDatas = value; }
        }

        /// <summary>
        /// 本地图片的文件夹: main, SKU, detail and mobile-detail images.
        /// </summary>
        public enum eImages
        {
            PImg,
            SImg,
            DImg,
            SDImg
        }

        public string this[string columnName]
        {
            get
            {
                switch (columnName)
                {
                    case "Subject":
                        if (string.IsNullOrWhiteSpace(Subject))
                            return "标题不能为空";
                        break;
                    case "CategoryId":
                        if (CategoryId <= 0)
                            return "类目不能为空";
                        break;
                    case "Images":
                        if (Images == null || Images.Length == 0)
                            return "主图不能为空";
                        break;
                    case "SkuPriceList":
                        return SkuPriceList?.Select(o => o.Error).FirstOrDefault(e => !string.IsNullOrWhiteSpace(e)) ?? string.Empty;
                }
                return string.Empty;
            }
        }

        public string Error
        {
            get { return this.GetError(); }
        }

        /// <summary>
        /// The product's own picture addresses, each once, blank ones left out.
        /// </summary>
        public string[] GetImages()
        {
            return (Images ?? new AliProductImage[0]).Where(i => i != null && !string.IsNullOrWhiteSpace(i.ImageUri))
                .Select(i => i.ImageUri).Distinct().ToArray();
        }

        /// <summary>
        /// 获取sku中的最小供货价; 0 without SKUs.
        /// </summary>
        public double GetMinPrice()
        {
            return SkuPriceList != null && SkuPriceList.Count > 0 ? SkuPriceList.Min(o => o.SupplyPrice) : 0;
        }

        /// <summary>
        /// 设置标题: the subject of the given language first, the other languages' after it.
        /// </summary>
        public static List<ChoiceProductSubject> SetSubject(List<ChoiceProductSubject> subjects, string subject, Locale locale)
        {
            var result = new List<ChoiceProductSubject> { new ChoiceProductSubject { Locale = locale, Subject = subject } };
            if (subjects != null)
            {
                result.AddRange(subjects.Where(o => o.Locale != locale));
            }
            return result;
        }

        /// <summary>
        /// A copy of the product whose image lists are its own, so saving the copy's images leaves the source's.
        /// </summary>
        public ChoiceProductInfo Clone()
        {
            var copy = (ChoiceProductInfo)MemberwiseClone();
            copy.Images = (AliProductImage[])Images?.Clone();
            copy.MarketImageList = MarketImageList?.Select(o => o == null ? null : new ChoiceMarketImageInfo { ImageType = o.ImageType, Url = o.Url }).ToArray();
            return copy;
        }
    }
}
