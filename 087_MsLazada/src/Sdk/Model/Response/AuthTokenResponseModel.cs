using Newtonsoft.Json;

namespace Ms.Lazada.Sdk.Model.Response
{
    /// <summary>
    ///  请求token返回类
    /// </summary>
    public class AuthTokenResponseModel : BaseResponseModel<string>
    {
        /// <summary>
        /// 访问令牌，有效期7天
        /// </summary>
        [JsonProperty("access_token")]
        public string AccessToken { get; set; }

        /// <summary>
        /// 刷新令牌，有效期30天；该字段为24H制时间(yyyyMMddHHmmss)格式
        /// </summary>
        [JsonProperty("refresh_token")]
        public string RefreshToken { get; set; }

        /// <summary>
        /// 访问令牌有效期，单位为秒（目前固定7天）
        /// </summary>
        [JsonProperty("expires_in")]
        public long ExpiresIn { get; set; }

        /// <summary>
        /// 刷新令牌有效期，单位为秒（目前固定30天）
        /// </summary>
        [JsonProperty("refresh_expires_in")]
        public long RefreshExpiresIn { get; set; }

        /// <summary>
        /// Lazada站点，关联账号无该字段
        /// </summary>
        [JsonProperty("country")]
        public string Country { get; set; }

        /// <summary>
        /// 卖家ID
        /// </summary>
        [JsonProperty("account_id")]
        public string AccountId { get; set; }

        /// <summary>
        /// 关联账号无该字段
        /// </summary>
        [JsonProperty("account")]
        public string Account { get; set; }

        /// <summary>
        /// 卖家所在平台，取值LAZADA，关联账号无该字段
        /// </summary>
        [JsonProperty("account_platform")]
        public string AccountPlatform { get; set; }

        /// <summary>
        /// 卖家的国家信息，关联店铺无该字段
        /// </summary>
        [JsonProperty("country_user_info")]
        public CountryUserInfoModel[] CountryUserInfo { get; set; }

        /// <summary>
        /// 卖家的国家信息
        /// </summary>
        public class CountryUserInfoModel
        {
            /// <summary>
            /// Lazada站点
            /// </summary>
            [JsonProperty("country")]
            public string Country { get; set; }

            /// <summary>
            /// 卖家在Lazada的user_id
            /// </summary>
            [JsonProperty("user_id")]
            public string UserId { get; set; }

            /// <summary>
            /// 卖家ID
            /// </summary>
            [JsonProperty("seller_id")]
            public string SellerId { get; set; }
             
            /// <summary>
            /// 卖家的短代码
            /// </summary>
            [JsonProperty("short_code")]
            public string ShortCode { get; set; }
        }

    }
}
