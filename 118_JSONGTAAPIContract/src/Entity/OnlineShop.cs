using System;
using System.Collections.ObjectModel;
using System.IO;
using JSON.GTA.API.Contract;

namespace JSON.GTA.Entity
{
    /// <summary>
    /// A shop of the logged-in account; shops authorised under a parent shop hang in ChildShops.
    /// </summary>
    public class OnlineShop
    {
        public long ShopId { get; set; }

        public long ParentShopId { get; set; }

        /// <summary>
        /// The platform's identity of the shop (also the key of its purchase record).
        /// </summary>
        public string ShopIdentity { get; set; }

        public string ShopName { get; set; }

        /// <summary>
        /// The display alias the user gave the shop.
        /// </summary>
        public string Nickname { get; set; }

        public ShopType ShopType { get; set; }

        public ShopSite ShopSite { get; set; }

        public StoreType StoreType { get; set; }

        public ObservableCollection<OnlineShop> ChildShops { get; set; }

        /// <summary>
        /// Folder of the shop's own databases: Data\Shop\&lt;ShopType&gt;\&lt;ShopId&gt;, relative to the program
        /// folder unless absolute is asked.
        /// </summary>
        public string GetShopDBPath(bool absolute = false)
        {
            var path = Path.Combine("Data", "Shop", ShopType.ToString(), ShopId.ToString());
            return absolute ? Path.Combine(AppDomain.CurrentDomain.BaseDirectory, path) : path;
        }

        /// <summary>
        /// The shop's product database, Product.db in its folder.
        /// </summary>
        public string ProductConnectionString
        {
            get { return "Data Source=" + Path.Combine(GetShopDBPath(true), "Product.db") + ";"; }
        }

        /// <summary>
        /// The shop's databases by kind.
        /// </summary>
        public ShopDatabases Databases
        {
            get { return new ShopDatabases(this); }
        }

        /// <summary>
        /// The database the shops of one platform share (category caches), Common.db in Data\Shop\&lt;ShopType&gt;.
        /// </summary>
        public string CommonDBConnStr
        {
            get { return "Data Source=" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", "Shop", ShopType.ToString(), "Common.db") + ";"; }
        }
    }
}
