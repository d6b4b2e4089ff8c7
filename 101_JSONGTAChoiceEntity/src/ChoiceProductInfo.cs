using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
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
    public class ChoiceProductInfo : NotifyPropertyBase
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

        public long CategoryId { get; set; }

        public string CategoryName { get; set; }

        public string Brand { get; set; }

        public string Model { get; set; }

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
    }
}
