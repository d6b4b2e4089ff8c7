using JSON.GTA.API.Contract;
using JSON.GTA.BLL;
using JSON.GTA.Choice.Entity;
using JSON.GTA.Entity;

namespace JSON.GTA.Choice.BLL
{
    /// <summary>
    /// Cached per shop: one instance is kept and replaced when a different ShopId is requested.
    /// </summary>
    public class MarketingModuleBLL : MarketingModuleInfo
    {
        private static MarketingModuleBLL _instances;

        private MarketingModuleBLL(OnlineShop shop) : base(shop)
        {

        }

        public static MarketingModuleBLL CreateInstances(OnlineShop shop)
        {
            // Requesting shop B after shop A discards A's instance, so a later request for A
            // builds a new one.
            if (_instances == null || shop.ShopId != _instances._shop.ShopId)
            {
                _instances = new MarketingModuleBLL(shop);
            }
            return _instances;
        }
    }
}
