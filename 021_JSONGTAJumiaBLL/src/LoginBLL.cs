/*
 * Verifies a user ID and API key for a chosen shop site through LoginApi.
 */
using JSON.GTA.API.Contract;
using JSON.GTA.Jumia.API;

namespace JSON.GTA.Jumia.BLL
{
    public class LoginBLL
    {
        public bool Verify(string userId, string apiKey, ShopSite selectShopSite)
        {
            // Each call builds a fresh LoginApi and returns its GetAuthor result unchanged.
            return new LoginApi().GetAuthor(userId, apiKey, selectShopSite);
        }
    }
}
