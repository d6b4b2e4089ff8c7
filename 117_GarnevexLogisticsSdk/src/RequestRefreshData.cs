using Garnevex.Logistics.Sdk.Common.Common;
using Garnevex.Logistics.Sdk.Properties;
using System.Collections.Generic;

namespace Garnevex.Logistics.Sdk
{
    /// <summary>
    /// 请求刷新单号数据
    /// </summary>
    public class RequestRefreshData : RequestInfoBase, IRequestRefreshData
    {
        /// <summary>
        /// 订单信息
        /// </summary>
        public OrderInfo OrderInfo { get; set; }

        /// <summary>
        /// 修改单号
        /// </summary>
        public string RefreshNo { get; set; }

        /// <summary>
        /// 渠道特殊配置
        /// </summary>
        public List<ConfigInfo> ConfigInfo { get; set; }
    }
}
