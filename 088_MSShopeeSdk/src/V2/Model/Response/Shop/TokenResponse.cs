/*
 * Token reply from the get and refresh calls. access_token feeds PostByToken and Get, and
 * refresh_token feeds RefreshAccessToken.
 */
namespace MS.Shopee.Sdk.V2.Model.Response.Shop
{
    public class TokenResponse : BaseResponse
    {
        /// <summary>
        /// 用于服务器进行访问令牌，刷新访问令牌
        /// </summary>
        public string access_token { set; get; }
        public int expire_in { set; get; }
        public string refresh_token { set; get; }
        public long[] merchant_id_list { set; get; }
        public long[] shop_id_list { set; get; }
    }
}
