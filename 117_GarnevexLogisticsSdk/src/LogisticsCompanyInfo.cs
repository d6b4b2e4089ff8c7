using System.Linq;
using Garnevex.Logistics.Sdk.Common.Common;
using Garnevex.Logistics.Sdk.Enums;
using Garnevex.Logistics.Sdk.Model;

namespace Garnevex.Logistics.Sdk
{
    /// <summary>
    /// 物流公司信息
    /// </summary>
    public class LogisticsCompanyInfo : ILogisticsCompanyInfo
    {
        /// <summary>
        /// 所有配置项
        /// </summary>
        public JsonConfigMap[] AllConfig { get; set; }
        /// <summary>
        /// 授权配置选项
        /// </summary>
        public JsonConfigMap[] AuthorizationConfig { get; set; }
        /// <summary>
        /// 是否需要授权
        /// </summary>
        public bool NeedAuth => AuthorizationConfig != null && AuthorizationConfig.Any() ? true : false;
        /// <summary>
        /// 子公司列表
        /// </summary>
        public JsonChannel[] Channels { get; set; }
        /// <summary>
        /// 物流公司代码
        /// </summary>
        public LogisticsCompanyEnum Code
        {
            // Identifies the carrier; LogisticsAuthInfo.LogisticsCompany and request CompanyCode
            // use the same enum.
            get; set;
        }
        /// <summary>
        /// 联系人信息
        /// </summary>
        public JsonCompanyContact Contact { get; set; }
        /// <summary>
        /// 是否可用
        /// </summary>
        public bool IsEnabled { get; set; }
        /// <summary>
        /// 是否境外物流
        /// </summary>
        public bool IsOverseas { get; set; }
        /// <summary>
        /// 是否支持物流预报(进行报关操作)
        /// </summary>
        public bool IsForecast { get; set; }

        /// <summary>
        /// 面单大小格式
        /// </summary>
        public string LabelType { get; set; }
        /// <summary>
        /// 揽件地区
        /// </summary>
        public string[] PickCity { get; set; }

        /// <summary>
        /// 物流公司托管平台类型
        /// </summary>
        public string PlatFormType { get; set; } = "None";
        /// <summary>
        /// 基本服务
        /// </summary>
        public JsonCompanyService Service { get; set; }
        /// <summary>
        /// 系统名称
        /// </summary>
        public string System { get; set; }
        /// <summary>
        /// 标题名称
        /// </summary>
        public string Title { get; set; }

        /// <summary>
        /// 物流公司等级
        /// </summary>
        public int Grade
        {
            // Carrier grade; its range is not checked here.
            get; set;
        }

        /// <summary>
        /// 地址方案
        /// </summary>
        public JsonAddressConfig[] AddressConfig { get; set; }

        /// <summary>
        /// Carrier-level flag; JsonChannel has the same flag for each channel.
        /// </summary>
        public bool IsSupportLogisticsForecast { get; set; }

        /// <summary>
        /// Carrier-level flag for submitting a forecast; JsonChannel repeats it per channel.
        /// </summary>
        public bool IsSupportSubmitLogisticsForecast { get; set; }

        /// <summary>
        /// 响应排序号(由小到大 说明：0=自然排序，1=最前)
        /// </summary>
        public int Sort { get; set; }
    }
}
