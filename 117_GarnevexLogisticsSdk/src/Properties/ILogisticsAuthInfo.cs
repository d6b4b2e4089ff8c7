using Garnevex.Logistics.Sdk.Enums;
using System.Collections.Generic;

namespace Garnevex.Logistics.Sdk.Properties
{
    /// <summary>
    /// LogisticsCompany and SystemName both use LogisticsCompanyEnum, so either can hold any
    /// carrier value, including None.
    /// </summary>
    public interface ILogisticsAuthInfo
    {
        /// <summary>
        /// 物流接口信息
        /// </summary>
        List<ConfigInfo> AuthInfo { get; set; }

        /// <summary>
        /// 物流公司
        /// </summary>
        LogisticsCompanyEnum LogisticsCompany { get; set; }

        /// <summary>
        /// 物流系统
        /// </summary>
        LogisticsCompanyEnum SystemName { get; set; }

        /// <summary>
        /// 是否是全球一键达
        /// </summary>
        bool FromGta { get; set; }
    }
}
