namespace GTA.Collect.Model.CollectBox
{
    /// <summary>
    /// None is 0, so it is the default for a product that has not been marked.
    /// </summary>
    public enum ImportType
    {
        None,
        DataCapture,
        MutualShop,
        Api,
        API = Api,
        // The names the Shopee capture import uses for products taken from another shop.
        WebInteractive = MutualShop,
        ShopeeSite = MutualShop
    }
    /// <summary>
    /// A product captured from a source listing, ready for publishing. Its size limits follow the
    /// target platform's rules.
    /// </summary>
    public class CaptureProduct
    {
        public ImportType CaptureType { get; set; }
        public PlatFormType CaptureUrlType { get; set; }
        public string CaptureUrl { get; set; }
        public int ProductLocalId { get; set; }
        /// <summary>
        /// 产品ID，商品唯一标识，必填，且不用填写range属性。
        /// 请确保所有语言站点的该字段值一致，只有此次商品发布才有效。 字符长度小于 256字节。
        /// </summary>
        public string ProductID { get; set; }
        /// <summary>
        /// 产品标题，必填，且不用填写range属性。
        /// 字符长度大于等于 2, 且小于等于 128字符。
        /// </summary>
        public string Subject { get; set; }
        /// <summary>
        /// 目录ID，必填
        /// 必须是商品发布类目，不用range。 
        /// 字符长度小于 256字符。
        /// </summary>
        public long CategoryId { get; set; }

        /// <summary>
        /// 产品视频url，选填
        /// Range属性为false或者true。 
        /// 字符长度小于 256字符。
        /// </summary>
        public string VideoUrl { get; set; }

        /// <summary>
        /// 店铺类目，选填
        /// Range属性为false或者true。 
        /// 字符长度小于 256字符。
        /// </summary>
        public string CategoryName { get; set; }

        /// <summary>
        /// 商品状态。当前不接受下架商品（xpress.offline状态为下架商品）
        /// Range属性为false或者true。 
        /// 字符长度小于 256字符。
        /// </summary>
        public string State { get; set; }
        /// <summary>
        /// 类目编码商品属性key
        /// </summary>
        public ProductProperty[] CagegoryProperty { get; set; }
        /// <summary>
        /// One entry per SKU combination, each with its own price, stock and package size.
        /// </summary>
        public SkuPriceProperty[] PriceSkuList { get; set; }
        /// <summary>
        /// 详情关联的商品属性信息，非Sku属性，必填
        /// 至少包含 3条记录，但不能超过 20条记录。
        /// </summary>
        public string ProductDeteil { get; set; }

        /// <summary>
        /// 商品详情模版，appendHtml为用户输入的文本列表，选填
        /// 列表大小大于等于 0，且小于等于1000。
        /// </summary>
        public string ProductMobileDeteil { get; set; }
        public string[] DeteilImage { get; set; }
        public string Keyword { get; set; }
        public string Productmorekeyword1 { get; set; }
        public string Productmorekeyword2 { get; set; }
        public string[] ProductImg { get; set; }
        public string ProductUnit { get; set; }
        public string[] ProductGroup { get; set; }
        /// <summary>
        /// Used as a 0/1 flag.
        /// </summary>
        public int IsPackSale { get; set; }
        public int PackSaleCount { get; set; }

        /// <summary>
        /// 包装长度
        /// </summary>
        public double PackageLength { get; set; }
        public double PackageWidth { get; set; }
        /// <summary>
        /// The spelling "Heigth" is part of the serialized name. Renaming it changes the JSON
        /// contract.
        /// </summary>
        public double PackageHeigth { get; set; }
        public double ProductWeight { get; set; }

        /// <summary>
        /// Used as a 0/1 flag that enables bulk pricing through BulkMinQuautity and BulkDisCount.
        /// </summary>
        public int IsBulk { get; set; }
        public int BulkMinQuautity { get; set; }
        /// <summary>
        /// 批发折扣
        /// </summary>
        public double BulkDisCount { get; set; }

        /// <summary>
        /// 商品价格
        /// </summary>
        public double ProductPrice { get; set; }
        /// <summary>
        /// 商品活动价，选填
        /// </summary>

        public double ActivityPrice { get; set; }
        /// <summary>
        /// 商品父款的货号，若要编辑属性，该值必填。
        /// </summary>

        public string ParentSku { get; set; }
        public string Tags { get; set; }
        /// <summary>
        /// Sku properties that the user has excluded, chosen through ProductProperty.IsSelect.
        /// </summary>
        public ProductProperty[] FilterSkuPropertys { get; set; }
        public string AttributeDescription { get; set; }
    }

    /// <summary>
    /// Adds a cover image used by the ERP import path.
    /// </summary>
    public class ErpCaptureProduct : CaptureProduct
    {
        public string CoverImageUrl { get; set; }
    }
}
