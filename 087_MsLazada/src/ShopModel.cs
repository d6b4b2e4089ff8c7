/*
 * Deserialization target whose property names match the token reply's JSON keys; the error fields
 * come from ErrorBase.
 */
namespace Ms.Lazada
{
    /// <summary>
    /// 授权令牌返回：令牌、有效期（秒）与各站点的卖家信息
    /// </summary>
    public class ShopModel : Model.Response.ErrorBase
    {
        public string access_token { get; set; }
        public string refresh_token { get; set; }
        /// <summary>
        /// A count of seconds from when the reply arrived. For example, 604800 means the token
        /// expires seven days after receipt.
        /// </summary>
        public long expires_in { get; set; }
        public long refresh_expires_in { get; set; }
        public string country { get; set; }
        public string account { get; set; }
        public string account_platform { get; set; }
        public Country_User_Info[] country_user_info { get; set; }
        public class Country_User_Info
        {
            public string country { get; set; }
            public string user_id { get; set; }
            public string seller_id { get; set; }
            public string short_code { get; set; }
        }
    }
}
