using Garnevex.Logistics.Sdk.Common.Common;
using Garnevex.Logistics.Sdk.Enums;
using Garnevex.Logistics.Sdk.Properties;
using System.Collections.Generic;

namespace Garnevex.Logistics.Sdk
{
    /// <summary>
    /// 请求提交数据
    /// </summary>
    public class RequestSubData : RequestInfoBase, IRequestSubData
    {
        /// <summary>
        /// 订单信息
        /// </summary>
        public OrderInfo OrderInfo { get; set; }

        /// <summary>
        /// 渠道特殊配置
        /// </summary>
        public List<ConfigInfo> ConfigInfo { get; set; }
    }
}
