using JSON.GTA.IM.Model;
using JSON.GTA.IM.SDK;
using System.Collections.Generic;

namespace JSON.GTA.IM.SDK
{
    /// <summary>
    /// Use this client to manage shops through the web api
    /// </summary>
    public class ShopClient : ClientBase
    {
        /// <summary>
        /// Constructs a new ShopClient using the given server url and credentials.
        /// </summary>
        /// <param name="serverUrl">Server url(use to call web api).</param>
        /// <param name="token">Token to access web api.</param>
        /// <param name="userName">User name to access web api.</param>
        public ShopClient(string serverUrl, string token, string userName)
            : base(serverUrl, token, userName)
        {

        }

        /// <summary>
        /// Add new shop
        /// </summary>
        /// <param name="shop"></param>
        /// <returns></returns>
        public bool AddShop(ShopInfo shop)
        {
            string result = SDKHelper.Post(shop, string.Format("{0}{1}", _serverUrl, "/Shop/AddShop"), _token, _userName);

            // bool.Parse accepts only "True" or "False" in any letter case, with surrounding
            // whitespace; any other reply throws FormatException instead of returning false.
            return bool.Parse(result);
        }


        /// <summary>
        /// Delete shop
        /// </summary>
        /// <param name="shopId"></param>
        /// <param name="shopIdentity"></param>
        /// <returns></returns>
        public bool DeleteShop(int shopId, string shopIdentity)
        {
            string result = SDKHelper.Post(new { ShopId = shopId, ShopIdentity = shopIdentity }, string.Format("{0}{1}", _serverUrl, "/Shop/DeleteShop"), _token, _userName);

            // Same parsing rule as AddShop: a reply that is not a boolean word throws.
            return bool.Parse(result);
        }
        /// <summary>
        /// Get shop list
        /// </summary>
        /// <param name="query"></param>
        /// <returns></returns>
        public List<ShopInfo> GetShopList(QueryShopInfo query)
        {
            string result = SDKHelper.Post(query, string.Format("{0}{1}", _serverUrl, "/Shop/GetShopList"), _token, _userName);

            return JsonToObject.FromJSON<List<ShopInfo>>(result);
        }

        /// <summary>
        /// Query shop by seller id and platform
        /// </summary>
        /// <param name="sellerId"></param>
        /// <param name="platformType"></param>
        /// <returns></returns>
        public ShopInfo QueryShopByShopId(string sellerId, PlatformType platformType)
        {
            // The lookup is keyed by seller id together with platform, not by the numeric shop id.
            string result = SDKHelper.Post(new { SellerId = sellerId,PlatformType=platformType }, string.Format("{0}{1}", _serverUrl, "/Shop/QueryShopByShopId"), _token, _userName);

            return JsonToObject.FromJSON<ShopInfo>(result);
        }

        /// <summary>
        /// Update shop
        /// </summary>
        /// <param name="shop"></param>
        /// <returns></returns>
        public bool UpdateShop(ShopInfo shop)
        {
            string result = SDKHelper.Post(shop, string.Format("{0}{1}", _serverUrl, "/Shop/UpdateShop"), _token, _userName);

            return bool.Parse(result);
        }

        /// <summary>
        /// Update shop name
        /// </summary>
        /// <param name="shopId"></param>
        /// <param name="shopName"></param>
        /// <returns></returns>
        public bool UpdateShopName(int shopId, string shopName)
        {
            string result = SDKHelper.Post(new {ShopId=shopId,ShopName=shopName}, string.Format("{0}{1}", _serverUrl, "/Shop/UpdateShopName"), _token, _userName);

            // Same boolean parsing as AddShop.
            return bool.Parse(result);
        }

        /// <summary>
        /// Get authorization code
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public string GetAuthorizationCode(string id)
        {
            // Token and user name are passed as null, so this call does not carry the client's
            // credentials.
            string result = SDKHelper.Post(new { Id = id }, string.Format("{0}{1}", _serverUrl, "/Authoriaztion/GetAuthorizationCode"), null, null);

            // The reply is returned as raw text, with no JSON or boolean parsing.
            return result;
        }

        /// <summary>
        /// Set authorization code
        /// </summary>
        /// <param name="code"></param>
        /// <param name="id"></param>
        /// <returns></returns>
        public bool SetAuthorizationCode(string code,string id)
        {
            // Like GetAuthorizationCode, this call goes out without the client's token or user
            // name.
            string result = SDKHelper.Post(new {Code=code,Id=id}, string.Format("{0}{1}", _serverUrl, "/Authoriaztion/SetAuthorizationCode"), null, null);

            // A reply other than "True" or "False" throws FormatException.
            return bool.Parse(result);
        }
    }
}
