using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using JSON.GTA.API.Contract;
using JSON.GTA.Entity;

namespace JSON.GTA.BLL
{
    /// <summary>
    /// Data a shop keeps on the account server and the windows read from memory, one instance
    /// per shop.
    /// </summary>
    public class OnlineServerDatas
    {
        private static readonly ConcurrentDictionary<long, OnlineServerDatas> _instances = new ConcurrentDictionary<long, OnlineServerDatas>();
        private readonly OnlineShop _shop;

        private OnlineServerDatas(OnlineShop shop)
        {
            _shop = shop;
        }

        /// <summary>
        /// The account's detail-page templates for the shop's platform, after DetailsTemplateLoad.
        /// </summary>
        public List<GtaTemplateInfo> DetailsTemplates { get; private set; } = new List<GtaTemplateInfo>();

        public static OnlineServerDatas EnsureInstance(OnlineShop shop)
        {
            return _instances.GetOrAdd(shop.ShopId, id => new OnlineServerDatas(shop));
        }

        public void DetailsTemplateLoad()
        {
            var infos = ApiClient.GetGtaTemplateInfoClient().GetInfos(TemplateType.DetailsTemplate);
            DetailsTemplates = infos?.Where(t => t.ShopType == _shop.ShopType).ToList() ?? new List<GtaTemplateInfo>();
        }
    }
}
