using System.Collections.Generic;

namespace JSON.GTA.ERP.Entity
{
    /// <summary>
    /// Order search criteria; the list properties hold batch lookups, while the single-value
    /// properties below hold one-off matches.
    /// </summary>
    public class SearchFilter : BaseQueryModel
    {
        /// <summary>
        /// Not initialised, so callers must treat null as no filter. Only SkuCodes starts as an
        /// empty list.
        /// </summary>
        public List<string> OnlineOrderNos { get; set; }

        public List<string> LogisticsNos { get; set; }

        public List<string> LpsNos { get; set; }

        public List<string> OnlineProductIds { get; set; }

        /// <summary>
        /// 收件人
        /// </summary>
        public string ContactName { get; set; }

        /// <summary>
        /// 电话
        /// </summary>
        public string Mobile { get; set; }

        /// <summary>
        /// 买家姓名
        /// </summary>
        public string BuyerName { get; set; }

        /// <summary>
        /// 产品名称
        /// </summary>
        public string ProductName { get; set; }
        /// <summary>
        /// 是否模糊搜索
        /// </summary>
        public bool ApproximateSearch { get; set; }

        /// <summary>
        /// 产品编码
        /// </summary>
        public string ProductCode { get; set; }

        /// <summary>
        /// 产品SKU
        /// </summary>
        public string ProductSku { get; set; }

        /// <summary>
        /// 平台产品Id
        /// </summary>
        public string OnlineProductId { get; set; }

        /// <summary>
        /// 平台SKU编码
        /// </summary>
        public string SkuCode { get; set; }

        /// <summary>
        /// SKU编码列表
        /// </summary>
        public List<string> SkuCodes { get; set; } = new List<string>();
    }
}
