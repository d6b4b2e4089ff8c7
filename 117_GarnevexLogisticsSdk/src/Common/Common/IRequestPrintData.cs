namespace Garnevex.Logistics.Sdk.Common.Common {
    using System;
    using System.Collections.Generic;
    using System.IO;

    /// <summary>
    /// 请求打印
    /// </summary>
    public interface IRequestPrintData : IRequestInfo {
        /// <summary>
        /// 打印数据
        /// </summary>
        List<PrintModel> PrintDatas { get; set; }

        /// <summary>
        /// 配置信息
        /// </summary>
        List<ConfigInfo> ConfigInfos { get; set; }

        /// <summary>
        /// 是否订单明细
        /// </summary>
        Boolean IsOrderDetail { get; set; }

        /// <summary>
        /// Held separately from the LogisticsAuthInfo inherited from IRequestInfo; both are
        /// available to an implementation.
        /// </summary>
        String Token { get; set; }

        /// <summary>
        /// 获得物流运单编号
        /// </summary>
        List<LogisticsCommonInfo> LogisticsCommonInfo { get; set; }
    }

    /// <summary>
    /// Same shape as IRequestSubData plus RefreshNo. The list is named ConfigInfo here, while
    /// IRequestPrintData names its list ConfigInfos.
    /// </summary>
    public interface IRequestRefreshData : IRequestInfo {
        /// <summary>
        /// 订单数据
        /// </summary>
        OrderInfo OrderInfo { get; set; }

        /// <summary>
        /// 修改单号
        /// </summary>
        String RefreshNo { get; set; }

        /// <summary>
        /// 请求数据
        /// </summary>
        List<ConfigInfo> ConfigInfo { get; set; }
    }

    /// <summary>
    /// 请求提交数据
    /// </summary>
    public interface IRequestSubData : IRequestInfo {
        /// <summary>
        /// 订单数据
        /// </summary>
        OrderInfo OrderInfo { get; set; }

        /// <summary>
        /// 请求数据
        /// </summary>
        List<ConfigInfo> ConfigInfo { get; set; }
    }

    /// <summary>
    /// Authorization result; the config entries come back as a list in ResultData.
    /// </summary>
    public interface IResponseAuthResult: IResponseInfo {
        /// <summary>
        /// 请求数据
        /// </summary>
        List<ConfigInfo> ResultData { get; set; }
    }

    /// <summary>
    /// 响应打印结果
    /// </summary>
    public interface IResponsePrintResult : IResponseInfo {
        /// <summary>
        /// 单次打印数据
        /// </summary>
        Byte[] ByteBuffer { get; set; }

        /// <summary>
        /// Sits alongside ByteBuffer and ByteBuffers as another output form; the interface does not
        /// say which one is filled, so callers should check each.
        /// </summary>
        MemoryStream Stream { get; set; }

        /// <summary>
        /// 多次打印数据
        /// </summary>
        Byte[][] ByteBuffers { get; set; }

        /// <summary>
        /// Another result form next to the byte buffers and the stream.
        /// </summary>
        String Url { get; set; }

        /// <summary>
        /// Typed as Object, so callers must cast it to the type the implementation actually stores.
        /// </summary>
        Object SerializationObj { get; set; }
    }

    /// <summary>
    /// Same members as IResponseAuthResult but a separate type, so the two cannot be used in place
    /// of each other.
    /// </summary>
    public interface IResponseRefreshAuthResult: IResponseInfo {
        /// <summary>
        /// 请求数据
        /// </summary>
        List<ConfigInfo> ResultData { get; set; }
    }

    /// <summary>
    /// 响应提交结果
    /// </summary>
    public interface IResponseSubResult: IResponseInfo {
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
        Enums.LogisticsCompanyEnum CompanyCode { get; set; }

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
