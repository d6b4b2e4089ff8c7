using Garnevex.Logistics.Sdk.Common.Common;
using Garnevex.Logistics.Sdk.Enums;

namespace Garnevex.Logistics.Sdk
{
    /// <summary>
    /// 刷新单号响应信息
    /// </summary>
    public class ResponseRefreshResult : ResponseInfoBase, IResponseRefreshResult
    {
        /// <summary>
        /// Company and channel are fixed at construction. No parameterless constructor is declared,
        /// so every creator must supply both.
        /// </summary>
        public ResponseRefreshResult(LogisticsCompanyEnum companyCode, string channelCode)
        {
            CompanyCode = companyCode;
            // Assigns the property spelled ChannleCode; the name must stay as it is for anything
            // that binds by name.
            ChannleCode = channelCode;
        }

        /// <summary>
        /// 渠道代码
        /// </summary>
        public string ChannleCode { get; set; }
        /// <summary>
        /// 渠道名称
        /// </summary>
        public string ChannleName { get; set; }
        /// <summary>
        /// 物流公司代码
        /// </summary>
        public LogisticsCompanyEnum CompanyCode
        {
            get; set;
        }
        /// <summary>
        /// 物流单号
        /// </summary>
        public string TrackingNo { get; set; }
        /// <summary>
        /// 物流官方单号编号
        /// </summary>
        public string UnofficialTrackingNo { get; set; }
        /// <summary>
        /// 外部包裹号(原物流号)
        /// </summary>
        public string PackageNumber { get; set; }
        /// <summary>
        /// 外部订单号
        /// </summary>
        public string OnlineOrderNo { get; set; }
        /// <summary>
        /// 物流刷新单号
        /// </summary>
        public string RefreshNo { get; set; }
        /// <summary>
        /// 物流打印号
        /// </summary>
        public string PrintNo { get; set; }
        /// <summary>
        /// 揽件账户地址
        /// </summary>
        public string PostAccountAddress { get; set; }
        /// <summary>
        /// 揽件账户ID
        /// </summary>
        public string PostAccountId { get; set; }
        /// <summary>
        /// 揽件账户名字
        /// </summary>
        public string PostAccountName { get; set; }
        /// <summary>
        /// 退件人地址
        /// </summary>
        public string PostReturnAddress { get; set; }
        /// <summary>
        /// 发件人名字
        /// </summary>
        public string PostSender { get; set; }
        /// <summary>
        /// 发件人地址
        /// </summary>
        public string PostSenderAddress { get; set; }
        /// <summary>
        /// 发件人邮编
        /// </summary>
        public string PostSenderPostcode { get; set; }
        /// <summary>
        /// 发件人 收件人手机号
        /// </summary>
        public string PostSenderPhone { get; set; }
        /// <summary>
        /// 内单号
        /// </summary>
        public string InsideNo { get; set; }
        /// <summary>
        /// 集包代码
        /// </summary>
        public string PartitionCode { get; set; }
        /// <summary>
        /// 分拣码
        /// </summary>
        public string SortingCode { get; set; }
        /// <summary>
        /// 客户代码
        /// </summary>
        public string Customer { get; set; }
        /// <summary>
        /// 提交物流国家代码
        /// </summary>
        public string CountryCodeForSubmit { get; set; }
        /// <summary>
        /// 国内段单号
        /// </summary>
        public string DomesticTrackingNo { get; set; }
        /// <summary>
        /// 国内段渠道
        /// </summary>
        public string DomesticChannel { get; set; }

        /// <summary>
        /// 1688采购单号
        /// </summary>
        public string ReferenceNo { get; set; }

        /// <summary>
        /// Companion to ReferenceNo.
        /// </summary>
        public string MoreReferenceNo { get; set; }
    }
}
