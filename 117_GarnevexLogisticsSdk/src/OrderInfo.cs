/*
 * Standardized order passed to a logistics carrier: receiver fields, sender, pickup and return
 * AddressInfo objects, account and token data, tracking numbers, and a list of OrderDetailInfo
 * lines. The totals for weight, declared value and quantity, and the battery flag, are recomputed
 * on every read from OrderDetails, so they follow any change to that list. Helper members choose a
 * phone number, merge the two address lines, wrap the tax id as text, map UK to GB and test the
 * country against a fixed EU code list.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Garnevex.Logistics.Sdk
{
    /// <summary>
    /// Lps转换标准化物流信息
    /// </summary>
    public class OrderInfo
    {
        /// <summary>
        /// 订单详细信息列表
        /// </summary>
        public List<OrderDetailInfo> OrderDetails { get; set; }

        /// <summary>
        /// 网店身份
        /// </summary>
        public string ShopIdentity { get; set; }

        /// <summary>
        /// 登录账号
        /// </summary>
        public string Account { get; set; }

        /// <summary>
        /// 登录密码
        /// </summary>
        public string PassWord { get; set; }

        /// <summary>
        /// 企业ID
        /// </summary>
        public int EnterpriseId { get; set; }

        /// <summary>
        /// 用户ID
        /// </summary>
        public int UserId { get; set; }

        /// <summary>
        /// 外部包裹号(原物流号)
        /// </summary>
        public string PackageNumber { get; set; }

        /// <summary>
        /// 外部订单号
        /// </summary>
        public string OnlineOrderNo { get; set; }

        /// <summary>
        /// tiktok包裹号
        /// </summary>
        public string TikTokPackageIds { get; set; }

        /// <summary>
        /// 物流单号
        /// </summary>
        public string TrackingNo { get; set; }

        /// <summary>
        /// 物流刷新单号
        /// </summary>
        public string RefreshNo { get; set; }

        /// <summary>
        /// 打印号
        /// </summary>
        public string PrintNo { get; set; }

        /// <summary>
        /// APi授权唯一标识码
        /// </summary>
        public string Token { get; set; }

        /// <summary>
        /// 申报总重量,单位g
        /// </summary>
        public decimal TotalDeclareWeight
        {
            // Sums DeclareWeight times Quantity over every line. For lines of 120 g × 2 and 50 g ×
            // 1 it returns 290. A null or empty list returns zero.
            get
            {
                if (this.OrderDetails != null && this.OrderDetails.Any())
                {
                    return this.OrderDetails.Select(n => n.DeclareWeight*n.Quantity).Sum();
                }
                return decimal.Zero;
            }
        }

        /// <summary>
        /// 总申报价值
        /// </summary>
        public decimal TotalDeclarePrice
        {
            // Multiplies each line's DeclareValue, which OrderDetailInfo already rounds to two
            // places, by its Quantity and adds the results. A unit value of 1.234 with quantity 3
            // gives 1.23 × 3 = 3.69.
            get
            {
                decimal totalDeclareValue = decimal.Zero;
                if (OrderDetails!=null  && OrderDetails.Any())
                {
                    totalDeclareValue= OrderDetails.Select(n => n.DeclareValue * n.Quantity).Sum();
                }

                // Only positive totals are rounded. Zero and negative sums are returned as summed.
                if (totalDeclareValue>decimal.Zero)
                {
                    totalDeclareValue = Math.Round(totalDeclareValue,2);
                }

                return totalDeclareValue;
            }
        }

        /// <summary>
        /// 总数量
        /// </summary>
        public long TotalQuantity
        {
            // Adds Quantity over all lines, giving 0 for a null or empty list. The sum is taken in
            // int before widening to long, and Enumerable.Sum over int throws OverflowException
            // once the total passes int.MaxValue.
            get
            {
                if (this.OrderDetails != null && this.OrderDetails.Any())
                {
                    return this.OrderDetails.Select(n => n.Quantity).Sum();
                }
                return 0;
            }
        }
        /// <summary>
        /// 是否含电池
        /// </summary>
        public bool IncludeBattery
        {
            // True when any line flags a lithium or pure battery. An empty or null list gives
            // false.
            get
            {
                if (this.OrderDetails!=null)
                {
                    return this.OrderDetails.Any(p => p.IsLithiumBattery || p.IsPureBattery);
                }

                return false;
            }
        }

        public decimal Price { get; set; }
        /// <summary>
        /// 包裹总重量（单位g）
        /// </summary>
        public decimal Weight { get; set; }
        /// <summary>
        /// 订单备注
        /// </summary>
        public string OrderRemark { get; set; }

        #region  收件人信息

        /// <summary>
        /// 联系方式(电话+手机)
        /// </summary>
        public string PhoneAndTel => string.Join(",", new[] { this.Tel, this.Phone }.Where(t => !string.IsNullOrWhiteSpace(t)));
        /// <summary>
        /// 联系方式(手机优先，如果没有手机固话)
        /// </summary>
        public string PhoneOrTel
        {
            // Uses Phone when it has non-whitespace text. Otherwise it returns Tel as is, which
            // may itself be null or blank.
            get
            {
                if (!string.IsNullOrWhiteSpace(this.Phone))
                    return this.Phone;
                return this.Tel;
            }
        }
        /// <summary>
        /// 收件人姓名
        /// </summary>
        public string Contact { get; set; }
        /// <summary>
        /// 城市
        /// </summary>
        public string City { get; set; }
        /// <summary>
        /// 省区
        /// </summary>
        public string Province { get; set; }
        /// <summary>
        /// 区县
        /// </summary>
        public string County { get; set; }
        /// <summary>
        /// 收件人国家（国家代码）
        /// </summary>
        public string CountryCode { get; set; }

        /// <summary>
        /// Maps UK, compared case-insensitively, to GB, so "uk" yields "GB". Any other code is
        /// returned unchanged. CountryCode must be non-null because Equals is called on it.
        /// </summary>
        public string GetCountryCode()
        {
            //转换物流代码
            if (this.CountryCode.Equals("UK",StringComparison.InvariantCultureIgnoreCase))  //英国地址
            {
                return "GB";
            }

            return this.CountryCode;
        }

        /// <summary>
        /// 国家中文
        /// </summary>
        public string CountryCn { get; set; }

        /// <summary>
        /// 国家英文
        /// </summary>
        public string CountryEn { get; set; }

        /// <summary>
        /// 公司名
        /// </summary>
        public string CompanyName { get; set; }
        /// <summary>
        /// 电子邮箱
        /// </summary>
        public string Email { get; set; }
        /// <summary>
        /// 传真
        /// </summary>
        public string Fax { get; set; }

        /// <summary>
        /// 门牌号
        /// </summary>
        public string DoorPlate { get; set; }
        /// <summary>
        /// 门牌号
        /// </summary>
        public string TrademanageId { get; set; }
        /// <summary>
        /// 手机
        /// </summary>
        public string Phone { get; set; }
        /// <summary>
        /// 固话
        /// </summary>
        public string Tel { get; set; }
        /// <summary>
        /// 邮编
        /// </summary>
        public string PostCode { get; set; }

        /// <summary>
        /// 收件人地址1
        /// </summary>
        public string Address1 { get; set; }
        /// <summary>
        /// 收件人地址2
        /// </summary>
        public string Address2 { get; set; }

        /// <summary>
        /// 整合地址
        /// </summary>
        public string Address
        {
            // Joins both lines with Environment.NewLine when both have text, otherwise returns
            // whichever one has text. When neither has text, Address2 is returned even if it is
            // null or whitespace.
            get
            {
                var hasAdd1 = !string.IsNullOrWhiteSpace(this.Address1);
                var hasAdd2 = !string.IsNullOrWhiteSpace(this.Address2);
                if (hasAdd1 && hasAdd2)
                {
                    return string.Join(Environment.NewLine, this.Address1, this.Address2);
                }
                else if (hasAdd1)
                {
                    return this.Address1;
                }
                else
                {
                    return this.Address2;
                }
            }
        }

        /// <summary>
        /// Wraps a non-blank TaxId as "(TAX ID: 123)" for printing. A null or whitespace TaxId
        /// yields an empty string.
        /// </summary>
        public string TaxIdText
        {
            get
            {
                if (!string.IsNullOrWhiteSpace(TaxId))
                {
                    return "(TAX ID: " + TaxId + ")";
                }

                return string.Empty;
            }
        }

        public string TaxId { get; set; }

        /// <summary>
        /// Returns Phone when it is non-blank and at least minLength characters long, counting
        /// every character including dashes and spaces. Otherwise it falls back to Tel without
        /// checking Tel's length. With the default of 6, a Phone of "12345" yields Tel.
        /// </summary>
        public string GetPhone(int minLength = 6)
        {
            if (!string.IsNullOrWhiteSpace(this.Phone) && this.Phone.Length >= minLength)
            {
                return this.Phone;
            }
            return this.Tel;
        }
        /// <summary>
        /// Mirror of GetPhone: prefers Tel when it meets minLength, otherwise returns Phone
        /// unchecked.
        /// </summary>
        public string GetTel(int minLength = 6)
        {
            if (!string.IsNullOrWhiteSpace(this.Tel) && this.Tel.Length >= minLength)
            {
                return this.Tel;
            }
            return this.Phone;
        }
        #endregion

        #region  发件人信息

        /// <summary>
        /// 发件人信息
        /// </summary>
        public AddressInfo SenderAddress { get; set; }
        /// <summary>
        /// 揽件地址
        /// </summary>
        public AddressInfo PickupAddress { get; set; }
        /// <summary>
        /// 退货人信息
        /// </summary>
        public AddressInfo ReturnAddress { get; set; }

        #endregion

        /// <summary>
        /// LPS 交接单号
        /// </summary>
        public string LPSNo { get; set; }

        /// <summary>
        /// LPS 内部单号
        /// </summary>
        public string LogisticsInnerNo { get; set; }

        /// <summary>
        /// 物流费用
        /// </summary>
        public decimal Freight { get; set; }

        /// <summary>
        /// 平台类型
        /// </summary>
        public string PlatformType { get; set; }

        /// <summary>
        /// ERP传入订单Id
        /// </summary>
        public int ErpOrderId { get; set; }

        /// <summary>
        /// ERP Token
        /// </summary>
        public string ErpToken { get; set; }

        /// <summary>
        /// iossNumber
        /// </summary>
        public string IossNumber { get; set; }

        /// <summary>
        /// The 27 two-letter codes that IsEU checks. IsEU matches CountryCode exactly and
        /// case-sensitively, not the result of GetCountryCode, so "de" gives false and a null
        /// CountryCode gives false.
        /// </summary>
        private static readonly string[] EU_Countrys = new string[] { "AT", "BE", "BG", "CY", "CZ", "DE", "DK", "EE", "ES", "FI", "FR", "GR", "HR", "HU", "IE", "IT", "LT", "LU", "LV", "MT", "NL", "PL", "PT", "RO", "SE", "SI", "SK", };

        /// <summary>
        /// 是否欧洲区收件人
        /// </summary>
        public bool IsEU => EU_Countrys.Any(p => p == CountryCode);
    }
}
