using JSON.GTA.TikTok.Entity.Enum;

namespace JSON.GTA.TikTok.DAL.Entity
{
    /// <summary>
    /// Row shape of ProductSkus; Prolocalid links each SKU to Product.Id.
    /// </summary>
    public class TikTokProductSkuEntity
    {
        /// <summary>
        /// 主键
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// 关联的本地产品
        /// </summary>

        public int Prolocalid { get; set; }

        /// <summary>
        /// 线上skuId
        /// </summary>
        public string Onlineskuid { get; set; }

        /// <summary>
        /// 商家skus
        /// </summary>
        public string Sellersku { get; set; }

        /// <summary>
        /// 库存信息
        /// </summary>
        public string Stockinfos { get; set; }

        /// <summary>
        /// 标识
        /// </summary>
        public string Identifiercode { get; set; }

        /// <summary>
        /// 标识类型
        /// </summary>
        public TikTokIdentifierCodeTypeEnum? IdentifierCodeType { get; set; }

        /// <summary>
        /// 销售属性
        /// </summary>
        public string Salesattributes { get; set; }

        /// <summary>
        /// This property is not in either SKU insert statement.
        /// </summary>
        public string OuterSkuId { get; set; }

        /// <summary>
        /// The internal setters keep these values from being set outside this assembly.
        /// </summary>
        public string Currency { get; internal set; }
        public decimal OriginalPrice { get; internal set; }
        public decimal? PriceIncludeVat { get; internal set; }


    }
}
