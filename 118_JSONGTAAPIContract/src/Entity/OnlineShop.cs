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
        public OnlineShop()
        {
        }

        /// <summary>
        /// A shop of the given platform known by its platform identity; shopId 0 is a shop not yet saved.
        /// </summary>
        public OnlineShop(long shopId, ShopType shopType, string shopIdentity)
        {
            ShopId = shopId;
            ShopType = shopType;
            ShopIdentity = shopIdentity;
        }

        public long ShopId { get; set; }

        public long ParentShopId { get; set; }

        /// <summary>
        /// The platform's identity of the shop (also the key of its purchase record).
        /// </summary>
        public string ShopIdentity { get; set; }

        public string ShopName { get; set; }

        public ShopType ShopType { get; set; }

        public ShopSite ShopSite { get; set; }

        public StoreType StoreType { get; set; }

        public ObservableCollection<OnlineShop> ChildShops { get; set; }

        /// <summary>
        /// The shop's display alias.
        /// </summary>
        public string Nickname { get; set; }

        public string AccessToken { get; set; }

        public string Currency { get; set; }

        /// <summary>
        /// The host's login for a shop whose authorisation is missing or refused.
        /// </summary>
        public static event EventHandler<RequireLoginEventArgs> RequireLogin;

        /// <summary>
        /// Asks the host to log the shop in again; false when nobody handles it or the login fails.
        /// showWindow false asks for a login without a window.
        /// </summary>
        public bool RaiseLoginEvent(bool showWindow = true)
        {
            var e = new RequireLoginEventArgs(this) { ShowWindow = showWindow };
            RequireLogin?.Invoke(this, e);
            return e.Result;
        }

        /// <summary>
        /// Folder of the shop's own databases: Data\Shop\&lt;ShopType&gt;\&lt;ShopId&gt;, relative to the program
        /// folder unless absolute is asked.
        /// </summary>
        public string GetShopDBPath(bool absolute = false)
        {
            var path = Path.Combine("Data", "Shop", ShopType.ToString(), ShopId.ToString());
            return absolute ? Path.Combine(AppDomain.CurrentDomain.BaseDirectory, path) : path;
        }

        public string RefreshToken { get; set; }

        /// <summary>
        /// The shop's product database, Product.db in its folder.
        /// </summary>
        public string ProductConnectionString
        {
            get { return "Data Source=" + Path.Combine(GetShopDBPath(true), "Product.db") + ";"; }
        }

        /// <summary>
        /// Folder of the platform's data shared by its shops: Data\Shop\&lt;ShopType&gt; in the program folder.
        /// </summary>
        public string PlatformPath
        {
            get { return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", "Shop", ShopType.ToString()); }
        }

        /// <summary>
        /// The database the platform's shops share (categories...), Common.db in PlatformPath.
        /// </summary>
        public string CommonDBConnStr
        {
            get { return "Data Source=" + Path.Combine(PlatformPath, "Common.db") + ";"; }
        }
    }
}
