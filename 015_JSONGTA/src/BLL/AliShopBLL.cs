using JSON.GTA.Entity;

namespace JSON.GTA.BLL
{
    /// <summary>
    /// Shop sign-in for the API layers: a shop whose token is missing or refused is logged in again by the host.
    /// </summary>
    public class AliShopBLL
    {
        public static AliShopBLL Current { get; } = new AliShopBLL();

        /// <summary>
        /// True when the host logged the shop in again.
        /// </summary>
        public bool Login(OnlineShop shop)
        {
            return shop.RaiseLoginEvent();
        }
    }
}
