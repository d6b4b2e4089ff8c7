using System.Collections.Generic;
using Garnevex.Logistics.Sdk.Enums;

namespace JSON.GTA.LogisticsNew.Model
{
    /// <summary>
    /// Outcome of submitting one parcel to a carrier; carries the numbers the carrier returned plus
    /// the sender, pickup and account details the submission needed.
    /// </summary>
    public class LogisticsSubmitResult
    {
        public int LogisticsServiceId { get; set; }

        public LogisticsCompanyEnum LogisticsCompany { get; set; }

        /// <summary>
        /// Derived from the enum, so it always matches LogisticsCompany and cannot be set on its
        /// own; changing enum values changes the stored id.
        /// </summary>
        public int LogisticsCompanyId => (int)LogisticsCompany;

        public string ChannelName { get; set; }
        /// <summary>
        /// The name is spelled ChnanelCode; renaming it breaks any serializer or binding that uses
        /// the current name.
        /// </summary>
        public string ChnanelCode { get; set; }

        public string TrackingNo { get; set; }

        public string RefreshNo { get; set; }

        public string PrintNo { get; set; }

        public string InsideNo { get; set; }

        public string PartitionCode { get; set; }

        public string SortingCode { get; set; }

        /// <summary>
        /// Links the result back to the marketplace shipping method chosen in
        /// PlatformLogisticsMapping.
        /// </summary>
        public int AliShippingWayId { get; set; }

        public string OtherShippingInfo { get; set; }
        /// <summary>
        /// The logistics carrier.(上门揽件类，Shop平台需要)
        /// </summary>
        public string LogisticsCarrier { get; set; }
        /// <summary>
        /// The post account address.（账号处理方式，Shop平台需要）
        /// </summary>
        public string PostAccountAddress { get; set; }
        /// <summary>
        /// The post account identifier.（账号处理方式，Shop平台需要）
        /// </summary>
        public string PostAccountId { get; set; }
        /// <summary>
        /// The post account name.（账号处理方式，Shop平台需要）
        /// </summary>
        public string PostAccountName { get; set; }
        /// <summary>
        /// The post return address.（账号处理方式，Shop平台需要）
        /// </summary>
        public string PostReturnAddress { get; set; }
        /// <summary>
        /// The post sender.（账号处理方式，Shop平台需要）
        /// </summary>
        public string PostSender { get; set; }
        /// <summary>
        /// The post sender address.（账号处理方式，Shop平台需要）
        /// </summary>
        public string PostSenderAddress { get; set; }
        /// <summary>
        /// The post sender postcode.（账号处理方式，Shop平台需要）
        /// </summary>
        public string PostSenderPostcode { get; set; }

        /// <summary>
        /// The name of the logistics company.(国际物流公司名称)
        /// </summary>
        /// <value>
        /// 物流公司名称.INTL_LOGISTICS_CO.
        /// </value>
        public string LogisticsCompanyName { get; set; }
        /// <summary>
        /// The code of the logistics company.(国际物流公司Code)
        /// </summary>
        /// <value>
        /// 物流公司编码.INTL_LOGISTICS_CODE
        /// </value>
        /// <remarks>1.必填</remarks>
        public string LogisticsCompanyCode { get; set; }

        /// <summary>
        /// Null means no weight was given, which is not the same as a weight of zero.
        /// </summary>
        public double? Weight { get; set; }

        public double? DeclareValue { get; set; }

        /// <summary>
        /// When false, ErrorCode and ErrorMessages explain the failure; the tracking fields may be
        /// empty.
        /// </summary>
        public bool IsSuccess { get; set; }

        public string ErrorCode { get; set; }

        public string ErrorMessages { get; set; }
        /// <summary>
        /// 是否刷新授权
        /// </summary>
        public bool IsNeedRefreshAuth { get; set; }

        /// <summary>
        /// Only code in this assembly can set it, so callers outside can read it but not assign it.
        /// </summary>
        public string MoreReferenceNo { get; internal set; }
        /// <summary>
        /// 是否购买保险
        /// </summary>
        public bool IsInsure { get; set; }
        /// <summary>
        /// 购买保险金额
        /// </summary>
        public double InsuranceValue { get; set; }

        #region Fedex

        /// <summary>
        /// The Forecast fields belong to the group used for Fedex submissions; they are unused for
        /// other carriers.
        /// </summary>
        public string ForecastCompanysCode { get; set; }
        public string ForecastCompanysTitle { get; set; }
        public int ForecastCompanysAccountId { get; set; }

        /// <summary>
        /// 是否退货运单
        /// </summary>
        public bool IsRefund { get; set; }
        /// <summary>
        /// 是否上门揽件
        /// </summary>
        public bool IsPickup { get; set; }
        /// <summary>
        /// 订单编号
        /// </summary>
        public long TradeOrderId { get; set; }
        /// <summary>
        /// 发货人姓名
        /// </summary>
        public string SendName { get; set; }
        /// <summary>
        /// 发货人电话
        /// </summary>
        public string SendPhone { get; set; }
        /// <summary>
        /// 发货地址Id
        /// </summary>
        public long SendAddressId { get; set; }
        /// <summary>
        /// 提货地址Id
        /// </summary>
        public long PickupAddressId { get; set; }
        /// <summary>
        /// 退货地址Id
        /// </summary>
        public long RefundAddressId { get; set; }
        #endregion

        /// <summary>
        /// 国内物流公司Id
        /// </summary>
        public long DomesticLogisticsCompanyId { get; set; }
        /// <summary>
        /// 国内物流公司名称
        /// </summary>
        public string DomesticLogisticsCompany { get; set; }
        /// <summary>
        /// 国内物流单号
        /// </summary>
        public string DomesticTrackingNo { get; set; }
        /// <summary>
        /// 物流产品信息
        /// </summary>
        public List<LogisticsOrderProduct> Products { get; set; }
    }
}
