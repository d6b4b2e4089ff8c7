/*
 * Holds one product row as settable properties: local and remote ids, states, prices, package size
 * and weight, images, brand, locale, audit results and many text fields. There is no constructor,
 * so every property keeps its type default until assigned.
 */
using System;
using JSON.GTA.Ali.Entity;

namespace JSON.GTA.Choice.DAL.Entity
{
    public class ChoiceProductEntity
    {
        /// <summary>
        /// 产品本地Id
        /// </summary>
        public int LocalId { get; set; }
        /// <summary>
        /// 阿里巴巴的产品Id
        /// </summary>
        public long? ProductId { get; set; }
        /// <summary>
        /// 产品本地状态
        /// </summary>
        public Choice.Entity.ChoiceLocalState LocalState { get; set; }
        /// <summary>
        /// 产品在线状态
        /// </summary>
        public int? OnlineState { get; set; }

        public long CategoryId { get; set; }

        public string ProductIdentity { get; set; }

        /// <summary>
        /// ProductPrice, MaxPrice and MinPrice are independent doubles, and nothing here keeps
        /// MinPrice at or below MaxPrice.
        /// </summary>
        public Double ProductPrice { get; set; }

        public Double MaxPrice { get; set; }

        public Double MinPrice { get; set; }

        public string ImageURLs { get; set; }

        public int ProductUnit { get; set; }

        /// <summary>
        /// LotNum is unsigned, so it cannot hold a negative lot size, and a negative int needs an
        /// explicit cast to be assigned.
        /// </summary>
        public uint LotNum { get; set; }

        public double PackageLength { get; set; }

        public double PackageWidth { get; set; }

        public double PackageHeight { get; set; }

        public double GrossWeight { get; set; }

        public bool PackageType { get; set; }

        public DateTime? GmtCreate { get; set; }

        public DateTime? GmtModified { get; set; }

        /// <summary>
        /// CreateDate and UpdateDate are not stamped here, so an entity built without them holds
        /// DateTime.MinValue, unlike GmtCreate and GmtModified, which stay null.
        /// </summary>
        public DateTime CreateDate { get; set; }
        public DateTime UpdateDate { get; set; }

        public string SkuCodes { get; set; }

        public string ErrorMessage { get; set; }

        public string SourceList { set; get; }

        public long SizeChartId { get; set; }
        public int IpmSkuStock { get; set; }

        public string BrandName { get; set; }
        public string ModelName { get; set; }

        public string DetailSourceList { get; set; }

        /// <summary>
        /// Locale comes from the Ali.Entity namespace imported at the top, not from the Choice
        /// entities used by LocalState and ProductType.
        /// </summary>
        public Locale Locale { get; set; }

        public string SubjectList { get; set; }

        public string MarketImages { get; set; }

        public string Mark { get; set; }

        public string VideoInfos { get; set; }

        public string Currency { get; set; }

        public string QualificationStruct { get; set; }

        public string MsrEuId { get; set; }

        public string MsrEuName { get; set; }
        /// <summary>
        /// 汽配汽车级联属性值
        /// </summary>
        public string CarCascadeDatas { get; set; }

        /// <summary>
        /// //阿里库存产品类型   0 代表系统预设产品    1认证式采购的货源专属产品
        /// </summary>
        public Choice.Entity.ProductStockType ProductType { get; set; }

        /// <summary>
        /// 特产货品类型
        /// </summary>
        public string SpecialProductTypeList { get; set; }

        /// <summary>
        /// 审核状态
        /// </summary>
        public bool AuditStatus { get; set; }
        /// <summary>
        /// 审核未通过原因
        /// </summary>
        public int? AuditFailure { get; set; }
        /// <summary>
        /// 判定推送失败的原因
        /// </summary>
        public string Diagnosis { set; get; }
    }
}
