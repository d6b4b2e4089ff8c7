using System.Configuration;
using JSON.GTA.IM.SDK;

namespace JSON.GTA
{
    public static partial class ApiClient
    {
        public static ShopClient GetImShopClient()
        {
            return new ShopClient(GetImServerUrl(), null, AppContext.OnlineAccount?.Account);
        }

        public static MessageClient GetIMessageClient()
        {
            return new MessageClient(GetImServerUrl(), null, AppContext.OnlineAccount?.Account);
        }

        /// <summary>
        /// The chat server: the imUri setting, else the account server's address; the clients add
        /// routes starting with "/", so the trailing slash is dropped.
        /// </summary>
        private static string GetImServerUrl()
        {
            return (ConfigurationManager.AppSettings["imUri"] ?? Utilities.WebUtility.GetApiUri() ?? string.Empty).TrimEnd('/');
        }
    }
}
