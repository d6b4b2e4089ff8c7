using GTA.Collect.Model.Enum;

namespace GTA.Collect.Model.Product
{
    /// <summary>
    /// 产品信息搜索实体
    /// </summary>
    public class ProductSearch
    {
        /// <summary>
        /// 采集状态
        /// </summary>
        public CollectStatus Status { get; set; }
    }
}
