using JSON.GTA.API.Contract.Entity.Filter;
using JSON.GTA.Utilities;
using System.Runtime.Serialization.Json;

namespace JSON.GTA.Entity.Filter
{
    /// <summary>
    /// 订单过滤器模型
    /// </summary>
    public class OrderFilterItemModel
    {
        /// <summary>
        /// 过滤器字段属性
        /// </summary>
        public FilterFieldType FilterField { get; set; }

        /// <summary>
        /// 过滤器
        /// </summary>
        public string FilterJson { get; set; }
    }

}
