using System.Collections.Generic;
using JSON.GTA.API.Contract;
using JSON.GTA.Entity;

namespace JSON.GTA
{
    public static partial class ApiClient
    {
        public static ProhibitedClient GetProhibitedClient() { return new ProhibitedClient(); }

        /// <summary>
        /// The prohibited words of each platform and the account's white lists on the account server.
        /// </summary>
        public class ProhibitedClient
        {
            public List<ShopWords> GetWhiteWordsByShop(long shopId)
            {
                return Post<List<ShopWords>>("Prohibited", "GetWhiteWordsByShop", new { MemberId = AppContext.AccountId, ShopId = shopId });
            }

            public List<ProhibitedWord> GetProhibitedWords(ShopType shopType)
            {
                return Post<List<ProhibitedWord>>("Prohibited", "GetProhibitedWords", new { MemberId = AppContext.AccountId, ShopType = shopType });
            }
        }
    }
}
