using System.Collections.Generic;
using Garnevex.Logistics.Sdk.Common.Common;

namespace Garnevex.Logistics.Sdk
{
    /// <summary>
    /// 授权结果
    /// </summary>
    public class ResponseAuthResult : ResponseInfoBase, IResponseAuthResult
    {
        /// <summary>
        /// 返回给物流公司的参数名称
        /// </summary>
        public List<ConfigInfo> ResultData { get; set; }
    }
}
