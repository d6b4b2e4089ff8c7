/*
 * Reads, saves, updates and deletes the account's templates on the server, each post carrying
 * AppContext.AccountId. The platform filter and the name check fetch the whole list of a kind
 * again on every call and then work on it locally.
 */
using System.Collections.Generic;
using System.Linq;
using JSON.GTA.API.Contract;

namespace JSON.GTA
{
    public static partial class ApiClient
    {
        /// <summary>
        /// Each call returns a new client; the client holds no state of its own.
        /// </summary>
        public static GtaTemplateInfoClient GetGtaTemplateInfoClient() { return new GtaTemplateInfoClient(); }

        /// <summary>
        /// The account's templates on the account server.
        /// </summary>
        public class GtaTemplateInfoClient
        {
            public List<GtaTemplateInfo> GetInfos(TemplateType type)
            {
                return Post<List<GtaTemplateInfo>>("GtaTemplateInfo", "GetInfos", new { MemberId = AppContext.AccountId, TemType = type });
            }

            /// <summary>
            /// The account's templates of one kind for one platform.
            /// </summary>
            public List<GtaTemplateInfo> GetInfos(TemplateType type, ShopType shopType)
            {
                // When the server replies null, the ?. passes null on instead of an empty list.
                return GetInfos(type)?.Where(t => t.ShopType == shopType).ToList();
            }

            /// <summary>
            /// Whether another template of the kind than id already has the name.
            /// </summary>
            public bool ExistNameId(string name, TemplateType type, int id)
            {
                // A null reply counts as no clash. Excluding the given id lets a template keep its
                // own name without matching itself.
                return GetInfos(type)?.Any(t => t.Name == name && t.Id != id) == true;
            }

            public bool Save(GtaTemplateInfo info)
            {
                return Post<bool>("GtaTemplateInfo", "Save", new { MemberId = AppContext.AccountId, Info = info });
            }

            public bool Update(GtaTemplateInfo info)
            {
                return Post<bool>("GtaTemplateInfo", "Update", new { MemberId = AppContext.AccountId, Info = info });
            }

            public bool Delete(int id)
            {
                return Post<bool>("GtaTemplateInfo", "Delete", new { MemberId = AppContext.AccountId, Id = id });
            }
        }
    }
}
