namespace Garnevex.Logistics.Sdk.Common.Common {
    using System;
    using Garnevex.Logistics.Sdk.Enums;
    using Garnevex.Logistics.Sdk.Model;

    /// <summary>
    /// 物流公司信息
    /// </summary>
    public interface ILogisticsCompanyInfo {
        /// <summary>
        /// 全部授权配置
        /// </summary>
        JsonConfigMap[] AllConfig { get; set; }

        /// <summary>
        /// 授权配置
        /// </summary>
        JsonConfigMap[] AuthorizationConfig { get; set; }

        /// <summary>
        /// 物流渠道
        /// </summary>
        JsonChannel[] Channels { get; set; }

        /// <summary>
        /// 物流公司编码
        /// </summary>
        LogisticsCompanyEnum Code { get; set; }

        /// <summary>
        /// 联系方式
        /// </summary>
        JsonCompanyContact Contact { get; }

        /// <summary>
        /// 是否启用
        /// </summary>
        Boolean IsEnabled { get; set; }

        /// <summary>
        /// 是否海外仓
        /// </summary>
        Boolean IsOverseas { get; set; }

        /// <summary>
        /// 物流轨迹
        /// </summary>
        Boolean IsForecast { get; set; }

        /// <summary>
        /// 面单类型
        /// </summary>
        String LabelType { get; set; }

        /// <summary>
        /// 上门取件城市
        /// </summary>
        String[] PickCity { get; set; }

        /// <summary>
        /// 服务信息
        /// </summary>
        JsonCompanyService Service { get; set; }

        /// <summary>
        /// 所属第三方系统
        /// </summary>
        String System { get; set; }

        /// <summary>
        /// 物流公司标题
        /// </summary>
        String Title { get; set; }

        /// <summary>
        /// 物流公司评级
        /// </summary>
        Int32 Grade { get; set; }

        /// <summary>
        /// 地址配置
        /// </summary>
        JsonAddressConfig[] AddressConfig { get; set; }

        /// <summary>
        /// 是否查询物流轨迹跟踪（其他物流平台）
        /// </summary>
        Boolean IsSupportLogisticsForecast { get; set; }

        /// <summary>
        /// 是否提交物流轨迹订阅（其他物流平台）
        /// </summary>
        Boolean IsSupportSubmitLogisticsForecast { get; set; }

        /// <summary>
        /// A plain string with no enum behind it, unlike Code. Nothing in this interface restricts
        /// or checks the value, so any text set here is kept as given.
        /// </summary>
        String PlatFormType { get; set; }

        /// <summary>
        /// 排序
        /// </summary>
        Int32 Sort { get; set; }
    }
}
