namespace Garnevex.Logistics.Sdk {
    using System;
    using Garnevex.Logistics.Sdk.Enums;
    using Garnevex.Logistics.Sdk.Properties;
    /// <summary>
    /// Base of IRequestPrintData, IRequestRefreshData and IRequestSubData. Request types spell
    /// ChannelCode, while the response types spell ChannleCode, so the names differ when mapping
    /// one to the other. CompanyCode uses the same LogisticsCompanyEnum on both sides and can be
    /// copied directly.
    /// </summary>
    public interface IRequestInfo {
        /// <summary>
        /// 授权信息
        /// </summary>
        ILogisticsAuthInfo LogisticsAuthInfo { get; set; }

        /// <summary>
        /// 渠道编号
        /// </summary>
        String ChannelCode { get; set; }

        /// <summary>
        /// 物流公司编码
        /// </summary>
        LogisticsCompanyEnum CompanyCode { get; set; }
    }

    /// <summary>
    /// 响应信息基础类
    /// </summary>
    public interface IResponseInfo {
        /// <summary>
        /// 响应结果
        /// </summary>
        Boolean IsSuccess { get; set; }

        /// <summary>
        /// 错误码
        /// </summary>
        String ErrorCode { get; set; }

        /// <summary>
        /// 错误信息
        /// </summary>
        String ErrorMessages { get; set; }

        /// <summary>
        /// 是否需要更新授权
        /// </summary>
        Boolean IsNeedRefreshAuth { get; set; }
    }

    /// <summary>
    /// 响应修改结果
    /// </summary>
    public interface IResponseRefreshResult: IResponseInfo {
        /// <summary>
        /// 渠道编号
        /// </summary>
        String ChannleCode { get; set; }

        /// <summary>
        /// 渠道标题
        /// </summary>
        String ChannleName { get; set; }

        /// <summary>
        /// 物流公司编号
        /// </summary>
        LogisticsCompanyEnum CompanyCode { get; set; }

        /// <summary>
        /// 物流追踪号（跟踪号）
        /// </summary>
        String TrackingNo { get; set; }

        /// <summary>
        /// 物流跟踪号，非官方给与，用于客户自身跟踪订单使用，有的平台限制
        /// </summary>
        String UnofficialTrackingNo { get; set; }

        /// <summary>
        /// 物流包裹单号
        /// </summary>
        String PackageNumber { get; set; }

        /// <summary>
        /// 物流线上订单号
        /// </summary>
        String OnlineOrderNo { get; set; }

        /// <summary>
        /// 修改单号
        /// </summary>
        String RefreshNo { get; set; }

        /// <summary>
        /// 打印单号
        /// </summary>
        String PrintNo { get; set; }

        /// <summary>
        /// 海关票据编号
        /// </summary>
        String PostAccountAddress { get; set; }

        /// <summary>
        /// 相关账号
        /// </summary>
        String PostAccountId { get; set; }

        /// <summary>
        /// 相关账号名字
        /// </summary>
        String PostAccountName { get; set; }

        /// <summary>
        /// 寄件人地址
        /// </summary>
        String PostReturnAddress { get; set; }

        /// <summary>
        /// 寄件人姓名
        /// </summary>
        String PostSender { get; set; }

        /// <summary>
        /// 寄件人地址
        /// </summary>
        String PostSenderAddress { get; set; }

        /// <summary>
        /// 寄件人邮编
        /// </summary>
        String PostSenderPostcode { get; set; }

        /// <summary>
        /// 寄件人电话
        /// </summary>
        String PostSenderPhone { get; set; }

        /// <summary>
        /// 对接编码
        /// </summary>
        String InsideNo { get; set; }

        /// <summary>
        /// 自定义区块
        /// </summary>
        String PartitionCode { get; set; }

        /// <summary>
        /// 自定义分拣码
        /// </summary>
        String SortingCode { get; set; }

        /// <summary>
        /// 客户
        /// </summary>
        String Customer { get; set; }

        /// <summary>
        /// 二次知道转换国家代码
        /// </summary>
        String CountryCodeForSubmit { get; set; }
        /// <summary>
        /// 配送的国内快递单号
        /// </summary>
        String DomesticTrackingNo { get; set; }

        /// <summary>
        /// 配送的国内快递渠道
        /// </summary>
        String DomesticChannel { get; set; }
        /// <summary>
        /// 参考号
        /// </summary>
        String ReferenceNo { get; set; }

        /// <summary>
        /// 更多参考号
        /// </summary>
        String MoreReferenceNo { get; set; }
    }
}
