using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.Common;
using System.Linq;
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

        /// <summary>
        /// The display alias the user gave the shop.
        /// </summary>
        public string Nickname { get; set; }

        /// <summary>False for a shop the user hid from the shop lists.</summary>
        public bool IsDisplay { get; set; } = true;

        public ShopType ShopType { get; set; }

        public ShopSite ShopSite { get; set; }

        public StoreType StoreType { get; set; }

        public ObservableCollection<OnlineShop> ChildShops { get; set; }

        /// <summary>
        /// The seller account the shop logs in with (Jumia: the email of its API key).
        /// </summary>
        public string ShopAccount { get; set; }

        public string AccessToken { get; set; }

        /// <summary>
        /// When the shop's access token runs out.
        /// </summary>
        public DateTime? ExpirationDate { get; set; }

        /// <summary>
        /// The shop's place in shop lists.
        /// </summary>
        public int Sort { get; set; }

        public string Currency { get; set; }

        /// <summary>
        /// The shop's own settings, of the type its platform's controller creates.
        /// </summary>
        public IShopSetting Setting { get; set; }

        /// <summary>
        /// The platform's controller, given by the program's start when the shop is listed.
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        public IShopContrller Contrller { get; set; }

        /// <summary>
        /// Whether the shop's token is in force; false makes the API layers ask for a login first.
        /// </summary>
        public bool Authrized { get; set; }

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
        /// The shop's orders, Order.db in its folder.
        /// </summary>
        public string OrderConnectionString
        {
            get { return "Data Source=" + Path.Combine(GetShopDBPath(true), "Order.db") + ";"; }
        }

        /// <summary>
        /// The shop's order records and operation logs, OrderRecord.db in its folder.
        /// </summary>
        public string OrderRecordConnectionString
        {
            get { return "Data Source=" + Path.Combine(GetShopDBPath(true), "OrderRecord.db") + ";"; }
        }

        /// <summary>
        /// The shop's warehouse items and their bindings, WarehouseProduct.db in its folder.
        /// </summary>
        public string WarehouseProductConnectionString
        {
            get { return "Data Source=" + Path.Combine(GetShopDBPath(true), "WarehouseProduct.db") + ";"; }
        }

        /// <summary>
        /// Folder of the platform's data shared by its shops: Data\Shop\&lt;ShopType&gt; in the program folder.
        /// </summary>
        public string PlatformPath
        {
            get { return GetPlatformPath(ShopType); }
        }

        /// <summary>
        /// Folder of a platform's data shared by its shops: Data\Shop\&lt;ShopType&gt; in the program folder.
        /// </summary>
        public static string GetPlatformPath(ShopType shopType)
        {
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", "Shop", shopType.ToString());
        }

        /// <summary>
        /// Folder of a platform's settings (the carrier windows' reminders...): Setting in its platform folder, made on first use.
        /// </summary>
        public static string GetPlatformSettingPath(ShopType shopType)
        {
            return Directory.CreateDirectory(Path.Combine(GetPlatformPath(shopType), "Setting")).FullName;
        }

        /// <summary>
        /// The database the platform's shops share (categories...), Common.db in PlatformPath.
        /// </summary>
        public string CommonDBConnStr
        {
            get { return "Data Source=" + Path.Combine(PlatformPath, "Common.db") + ";"; }
        }

        /// <summary>
        /// The shop's databases by kind, each a file &lt;kind&gt;.db in its folder; Product is ProductConnectionString.
        /// </summary>
        public IReadOnlyDictionary<DatabaseType, DbConnectionStringBuilder> Databases
        {
            get
            {
                return Enum.GetValues(typeof(DatabaseType)).Cast<DatabaseType>().Distinct().ToDictionary(t => t, t => new DbConnectionStringBuilder
                {
                    ConnectionString = t == DatabaseType.Product ? ProductConnectionString : "Data Source=" + Path.Combine(GetShopDBPath(true), t + ".db") + ";"
                });
            }
        }

        /// <summary>
        /// Folder of the shop's local images: Images in its database folder.
        /// </summary>
        public string GetPlatformImagePath()
        {
            return Path.Combine(GetShopDBPath(true), "Images");
        }

        /// <summary>
        /// Folder of the shop's working files, such as the images of an imported data packet: Temp in its database folder.
        /// </summary>
        public string GetPlatformTempPath()
        {
            return Path.Combine(GetShopDBPath(true), "Temp");
        }

        /// <summary>
        /// The shop's title in the shop lists: the name the seller gave it, else the platform's, else its identity.
        /// </summary>
        public override string ToString()
        {
            return Nickname ?? ShopName ?? ShopIdentity;
        }
    }
}
