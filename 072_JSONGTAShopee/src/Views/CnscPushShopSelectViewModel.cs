using System.Collections.Generic;
using System.Linq;
using JSON.GTA.Shopee.BLL;
using JSON.GTA.Shopee.Entity;

namespace JSON.GTA.Shopee.Views
{
    /// <summary>
    /// The sites a global product may be pushed to, each with its shops; the first entry of a site
    /// (shop id 0) leaves the site out.
    /// </summary>
    public class CnscPushShopSelectViewModel
    {
        public CnscPushShopSelectViewModel(ProductBLL productBLL, ShopeeProductSimply[] products)
        {
            var shops = new List<CnscShopInfo>();
            foreach (var p in products.Where(p => p.ProductId > 0))
            {
                foreach (var s in productBLL.GetPublishableShop(p.ProductId.Value) ?? new List<CnscShopInfo>())
                {
                    if (!shops.Any(o => o.ShopId == s.ShopId))
                        shops.Add(s);
                }
            }
            Regions = shops.Where(s => s.ShopRegion != null).GroupBy(s => s.ShopRegion)
                .Select(g => new Region(g.Key, new[] { new CnscShopInfo { ShopRegion = g.Key } }.Concat(g).ToArray()))
                .ToArray();
        }

        public Region[] Regions { get; private set; }

        public class Region
        {
            public Region(string name, CnscShopInfo[] shops)
            {
                Name = name;
                Shops = shops;
            }

            public string Name { get; private set; }

            public CnscShopInfo[] Shops { get; private set; }
        }
    }
}
