using System.Collections.Generic;
using Garnevex.Logistics.Sdk.Enums;
using Garnevex.Logistics.Sdk.Properties;

namespace Garnevex.Logistics.Sdk
{
    /// <summary>
    /// 授权返回信息类
    /// </summary>
    public class LogisticsAuthInfo : ILogisticsAuthInfo
    {
        /// <summary>
        /// 授权信息值
        /// </summary>
        public List<ConfigInfo> AuthInfo { get; set; }

        /// <summary>
        /// 物流公司(不包括子系统，需要在系统枚举中添加并对应子系统物流公司与父系统物流公司的关系)
        /// </summary>
        public LogisticsCompanyEnum LogisticsCompany { get; set; }

        /// <summary>
        /// 系统名称(用于授权识别具体是3个系统中那个系统)
        /// </summary>
        public LogisticsCompanyEnum SystemName { get; set; }

        /// <summary>
        /// 是否来自跨境电商管理系统
        /// </summary>
        public bool FromGta { get; set; } = false;
    }
}
