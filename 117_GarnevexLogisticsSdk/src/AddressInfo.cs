using System.Linq;

namespace Garnevex.Logistics.Sdk
{
    /// <summary>
    /// 物流公司地址信息(收件人地址、卖家地址、退件地址)
    /// </summary>
    public class AddressInfo
    {
        /// <summary>
        /// 地址ID
        /// </summary>
        public string AddressId { get; set; }
        /// <summary>
        /// 公司名称
        /// </summary>
        public string CompanyName { get; set; }
        /// <summary>
        /// 联系人姓名
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// 市
        /// </summary>
        public string City { get; set; }
        /// <summary>
        /// 市(省市代码)
        /// </summary>
        public string CityCode { get; set; }
        /// <summary>
        /// 省区
        /// </summary>
        public string Province { get; set; }
        /// <summary>
        /// 省区(省市代码)
        /// </summary>
        public string ProvinceCode { get; set; }
        /// <summary>
        /// 县区
        /// </summary>
        public string County { get; set; }
        /// <summary>
        /// 县区(省市代码)
        /// </summary>
        public string CountyCode { get; set; }
        /// <summary>
        /// 	收件人国家
        /// </summary>
        public string CountryCode { get; set; }
        /// <summary>
        /// 国家中文
        /// </summary>
        public string CountryCn { get; set; }       
        /// <summary>
        /// 国家英文
        /// </summary>
        public string CountryEn { get; set; }  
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
        /// 联系方式(电话+手机)
        /// </summary>
        public string PhoneAndTel => string.Join(",", new[] { this.Tel, this.Phone }.Where(t => !string.IsNullOrWhiteSpace(t)));
        /// <summary>
        /// 联系方式(手机优先，如果没有手机固话)
        /// </summary>
        public string PhoneOrTel
        {
            // Falls back in one direction only: mobile first, then landline.
            get
            {
                // A whitespace-only mobile counts as missing.
                if (!string.IsNullOrWhiteSpace(this.Phone))
                    return this.Phone;
                // May return null or blank when both numbers are absent.
                return this.Tel;
            }
        }
        /// <summary>
        /// 邮编
        /// </summary>
        public string PostCode { get; set; }
        /// <summary>
        /// 街道门牌
        /// </summary>
        public string StreetAddress { get; set; }
        /// <summary>
        /// 获取详细地址
        /// </summary>
        public string FullAddress => CountryEn + Province + City + StreetAddress;
    }
}
