/*
 * Calls the account server's BatchEditTemp service through ApiClient.Post, naming the action and
 * sending AppContext.AccountId with each request. GetBatchEditTempClient returns a new, stateless
 * client on each call.
 */
using System.Collections.Generic;
using System.Linq;
using JSON.GTA.API.Contract;

namespace JSON.GTA
{
    public static partial class ApiClient
    {
        public static BatchEditTempClient GetBatchEditTempClient() { return new BatchEditTempClient(); }

        /// <summary>
        /// The account's batch-edit templates on the account server.
        /// </summary>
        public class BatchEditTempClient
        {
            public List<BatchEditTemplateInfo> GetInfosByShopType(ShopType shopType)
            {
                // A null reply becomes an empty list, so callers such as ExistNameByShopType can
                // iterate at once.
                return Post<List<BatchEditTemplateInfo>>("BatchEditTemp", "GetInfos", new { MemberId = AppContext.AccountId, ShopType = shopType })
                    ?? new List<BatchEditTemplateInfo>();
            }

            public bool ExistNameByShopType(string name, ShopType shopType)
            {
                // Fetches the whole list for the shop type and compares names exactly, letter case
                // included. Each check is a full round trip.
                return GetInfosByShopType(shopType).Any(t => t.Name == name);
            }

            public bool Save(BatchEditTemplateInfo info)
            {
                return Post<bool>("BatchEditTemp", "Save", new { MemberId = AppContext.AccountId, Info = info });
            }

            public bool UpdateName(int id, string name)
            {
                // Sends only Id and Name inside Info, so the new name is the only value this
                // request carries.
                return Post<bool>("BatchEditTemp", "Update", new { MemberId = AppContext.AccountId, Info = new { Id = id, Name = name } });
            }

            public bool Delete(int id)
            {
                return Post<bool>("BatchEditTemp", "Delete", new { MemberId = AppContext.AccountId, Id = id });
            }
        }
    }
}
