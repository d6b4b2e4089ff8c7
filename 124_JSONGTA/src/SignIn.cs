using JSON.GTA.API.Contract;
using JSON.GTA.Entity;

namespace JSON.GTA
{
    /// <summary>
    /// The start's sign-in: the account server checks the account and password, and the member with
    /// the shops the server keeps for it goes to AppContext.
    /// </summary>
    public static class SignIn
    {
        /// <summary>
        /// Null when signed in, else the message to show.
        /// </summary>
        public static string Run(string account, string password)
        {
            if (string.IsNullOrWhiteSpace(account))
            {
                return "请输入账号";
            }
            if (string.IsNullOrEmpty(password))
            {
                return "请输入密码";
            }
            var member = ApiClient.GetMemberClient().Login(account, password);
            if (member == null)
            {
                return "账号或密码错误";
            }
            var shops = ApiClient.GetShopClient().GetShops(member.Id) ?? new OnlineShop[0];
            foreach (var shop in shops)
            {
                ShopControllers.Attach(shop);
            }
            AppContext.SetAccount(member, new LocalAccount { LocalId = member.Id, AccountPassword = password }, shops);
            return null;
        }
    }
}
