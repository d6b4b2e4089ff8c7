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

            /// <summary>Adds a word to the shop's white list.</summary>
            public bool AddWhiteWord(long shopId, string word)
            {
                return Post<bool>("Prohibited", "AddWhiteWord", new { MemberId = AppContext.AccountId, ShopId = shopId, Word = word });
            }

            /// <summary>Takes a word off the shop's white list.</summary>
            public bool DeleteWhiteWord(long shopId, string word)
            {
                return Post<bool>("Prohibited", "DeleteWhiteWord", new { MemberId = AppContext.AccountId, ShopId = shopId, Word = word });
            }

            public List<ProhibitedWord> GetProhibitedWords(ShopType shopType)
            {
                return Post<List<ProhibitedWord>>("Prohibited", "GetProhibitedWords", new { MemberId = AppContext.AccountId, ShopType = shopType });
            }
        }
    }
}
