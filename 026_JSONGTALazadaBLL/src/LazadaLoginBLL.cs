/*
 * Forwards shop authorization, and exchanging an authorization code for shop details, to a
 * LoginAPI created with each object.
 */
using JSON.GTA.Lazada.API;
using JSON.GTA.Lazada.Entity;

namespace JSON.GTA.Lazada.BLL
{
    public class LazadaLoginBLL
    {
        private readonly LoginAPI _loginAPI;
        public LazadaLoginBLL()
        {
            _loginAPI = new LoginAPI();
        }
        public bool OpenUrl()
        {
            return _loginAPI.ShopAuthorize();
        }

        public LazadaShopInfo GetShopInfo(string code)
        {
            return _loginAPI.GetShopInfo(code);
        }
    }
}
