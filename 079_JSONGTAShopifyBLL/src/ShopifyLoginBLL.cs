/*
 * Passes a shop name and code to LoginAPI to get shop information, starts authorization for a shop
 * name, and looks up a shop's currency through the shared ProductAPI instance.
 */
using JSON.GTA.Entity;
using JSON.GTA.Shopify.API;
using JSON.GTA.Shopify.Entity;

namespace JSON.GTA.Shopify.BLL
{
    public class ShopifyLoginBLL
    {
        private readonly LoginAPI _loginAPI;
        private readonly ProductAPI _productAPI;
        public ShopifyLoginBLL()
        {
            this._loginAPI = new LoginAPI();
            _productAPI = ProductAPI.Current;
        }

        public ShopifyShopInfo AuthorVerifi(string shopifyName, string code)
        {
            return _loginAPI.GetShopInfo(shopifyName, code);
        }

        public bool OpenUrl(string shopifyName)
        {
            return _loginAPI.ShopAuthorize(shopifyName);
        }

        public string GetCurrency(OnlineShop shopInfo)
        {
            return _productAPI.GetCurrency(shopInfo);
        }
    }
}
