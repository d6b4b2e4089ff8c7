/*
 * Carries a shop's identity, platform, authorization and credential fields, and derives two
 * read-only values from them. AuthType reports AuthorizationExpired once ExpiryTime has passed,
 * whatever value was set. CountryName looks Country up in a static code-to-name table, and Lazada
 * shops fall back to the last '|'-separated segment of ShopAccount. Both enums serialize as their
 * names through StringEnumConverter.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System;
using System.Collections.Generic;
using System.Linq;

namespace JSON.GTA.ERP.Entity
{
    public class ShopinfoDto
    {
        public int Id { get; set; }

        public string ShopName { get; set; }

        [JsonConverter(typeof(StringEnumConverter))]
        public Enum.PlatformType PlatFormType { get; set; }

        private JSON.GTA.ERP.Enum.AuthType authType;

        [JsonConverter(typeof(StringEnumConverter))]
        public Enum.AuthType AuthType
        {
            get
            {
                // The expiry check uses local time on every read, and a null ExpiryTime never
                // expires. The stored value is left unchanged, so it comes back once ExpiryTime is
                // cleared or moved later. JSON output also goes through this getter.
                if (ExpiryTime != null && ExpiryTime < DateTime.Now)
                {
                    return Enum.AuthType.AuthorizationExpired;
                }
                return authType;
            }
            set
            {
                authType = value;
            }
        }

        public bool IsActive { get; set; }

        public DateTime AuthTime { get; set; }

        public int EnterpriseId { get; set; }

        public string ShopAccount { get; set; }

        public string MerchantID { get; set; }

        public string AccessKeyID { get; set; }

        public string SecretKey { get; set; }

        public string MWSAuthToken { get; set; }

        public DateTime? ExpiryTime { get; set; }

        public int ParentId { get; set; } = 0;

        public string Country { get; set; }

        public List<ShopinfoDto> ShopeeSipShops { get; set; }
        public List<ShopinfoDto> ShopeeGlobalShops { get; set; }

        /// <summary>
        /// 佣金比率
        /// </summary>
        public decimal CommissionRate { get; set; }


        /// <summary>
        /// Keys are lowercase because GetValue lowercases its input before the lookup. A code that
        /// is not listed here yields no country name.
        /// </summary>
        private static Dictionary<string, string> _dict = new Dictionary<string, string>() {
            { "sg", "新加坡" },
            { "id", "印度尼西亚" },
            { "vn", "越南" },
            { "ph", "菲律宾" },
            { "th", "泰国" },
            { "my", "马来西亚" },
            { "br", "巴西" },
            { "mx", "墨西哥" },
            { "co", "哥伦比亚" },
            { "cl", "智利" },
            { "pl", "波兰" },
            { "es", "西班牙" },
            { "fr", "法国" },
            { "in", "印度" },
            { "tw", "中国台湾" }
        };

        public string CountryName
        {
            get
            {
                return GetCountryName(this.PlatFormType, this.ShopAccount, this.Country);
            }
        }

        /// <summary>
        /// Example: a Lazada shop with Country "XX" and ShopAccount "seller|MY". The country lookup
        /// fails, the account splits into two parts, and "MY" matches "my", so that name is
        /// returned. Other platforms get only the Country lookup, which may be null.
        /// </summary>
        private static string GetCountryName(Enum.PlatformType platformType, string shopAccount, string country)
        {
            var res = GetValue(country);
            if (string.IsNullOrWhiteSpace(res) && platformType == Enum.PlatformType.Lazada)
            {
                var shopaccounts = shopAccount.Split('|');
                // An account without '|' gives one part and is not read as carrying a code.
                if (shopaccounts.Length > 1)
                {
                    res = GetValue(shopaccounts.LastOrDefault());
                    if (!string.IsNullOrWhiteSpace(res))
                    {
                        return res;
                    }
                }
            }
            return res;
        }

        private static string GetValue(string key)
        {
            if (!string.IsNullOrWhiteSpace(key))
            {
                // The lowercased key is used for both the check and the read.
                if (_dict.ContainsKey(key = key.ToLower()))
                {
                    return _dict[key];
                }
            }
            return null;
        }


        /// <summary>
        /// 币种
        /// </summary>
        public string CurrencyType { get; set; }

        /// <summary>
        /// IOSS税号
        /// </summary>
        public string CustomIossNumber { get; set; }

        /// <summary>
        /// 获取IossType
        /// </summary>
        public string CustomIossType
        {
            // Always returns the same fixed text, whatever CustomIossNumber holds.
            get
            {
                return "使用IOSS税号";
            }
        }

        /// <summary>
        /// IOSS税号
        /// </summary>
        public string IossNumber { get; set; }
    }
}
