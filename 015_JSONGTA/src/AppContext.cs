/*
 * Holds the process-wide static state of the desktop client: the signed-in online and local
 * accounts, the product token, the shop list and its derived tree, the selected shop and the
 * remaining-characters balance. SetAccount fills OnlineAccount, LocalAccount and AssociatedShops,
 * and most account getters fall back to 0, empty strings or defaults until it has run. Every
 * change to AssociatedShops rebuilds TopLevelShops and each shop's ChildShops. Changes to the
 * current shop, to authorization and to CharactersRemaining go out through static events. A
 * WebClient subclass at the end applies a per-request timeout.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using System.IO;
using System.Runtime.Remoting.Messaging;
using JSON.GTA.Entity;
using JSON.GTA.Utilities;
using JSON.GTA.API.Contract;
using System.Collections.ObjectModel;
using Newtonsoft.Json;
using System.Linq;
using System.ComponentModel;
using Ms.AliFangYi.Sdk;
using JSON.GTA.BasicLibrary;
using GTA.AliTranslate.Models;
using GTA.Collect.Model;
using System.Web;
using Microsoft.Win32;

namespace JSON.GTA
{
    /// <summary>
    /// 应用程序上下文提供用户数据的存储
    /// </summary>
    [Serializable]
    public class AppContext : ILogicalThreadAffinative
    {
        /// <summary>
        /// Created once in the static constructor. AsyncOperationManager captures the
        /// SynchronizationContext of whichever thread first touches AppContext, so that thread
        /// should be the UI thread.
        /// </summary>
        public static AsyncOperation asyncOperation = null;
        static ObservableCollection<OnlineShop> _topLevelShops = new ObservableCollection<OnlineShop>();
        /// <summary>
        /// ShopId of the shop that becomes the parent of every NORSALIO shop when the tree is
        /// rebuilt in CollectionChanged.
        /// </summary>
        public static int WishLocalParentId = 100000000;

        /// <summary>
        /// Runs before the first use of any static member, so Version and the AssociatedShops
        /// subscription are already in place before SetAccount adds shops.
        /// </summary>
        static AppContext()
        {
            if (asyncOperation == null)
            {
                asyncOperation = AsyncOperationManager.CreateOperation("MainThread");
            }

            int version;
            var versionFile = Path.Combine(AppUtility.ExecPath, "Version.txt");
            // Version.txt must hold only an integer, with surrounding whitespace allowed. A
            // missing file or text that does not parse gives -1.
            if (File.Exists(versionFile) && int.TryParse(File.ReadAllText(versionFile).Trim(), out version))
            {
                Version = version;
            }
            else
            {
                Version = -1;
            }

            // From here on, each change to the shop list rebuilds the tree.
            AssociatedShops.CollectionChanged += CollectionChanged;
        }

        /// <summary>
        /// Assignment is ignored, so the single collection instance stays fixed for bindings.
        /// </summary>
        public static ObservableCollection<OnlineShop> TopLevelShops
        {
            get { return _topLevelShops; }
            set { }
        }
        /// <summary>
        /// Rebuilds the shop tree from scratch on any change to AssociatedShops. Example: A(ShopId
        /// 1, ParentShopId 0), B(2, parent 1) and C(3, parent 9, absent) yield top-level A holding
        /// child B, and top-level C.
        /// </summary>
        private static void CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            TopLevelShops.Clear();
            // TopLevelShops has already been cleared, so when this check fails the tree stays
            // empty.
            if (AssociatedShops.IsEmptyAndGreaterThanZero())
            {
                var NoAuthor = AssociatedShops.FirstOrDefaultForThread(s => s.ShopId == WishLocalParentId);
                // Every shop's ChildShops is reset before the linking loop, because a child may be
                // attached to a parent that appears later in the list.
                foreach (var shop in AssociatedShops)
                {
                    shop.ChildShops = new ObservableCollection<OnlineShop>();
                }
                foreach (var associatedShop in AssociatedShops)
                {
                    if (associatedShop.ShopType != ShopType.NORSALIO)
                    {
                        var cachePShop = AssociatedShops.FirstOrDefault(o => o.ShopId == associatedShop.ParentShopId);
                        // A shop is nested only when its ParentShopId is positive and that parent
                        // is itself in AssociatedShops. Otherwise it is shown at top level.
                        if (associatedShop.ParentShopId > 0 && cachePShop != null)
                        {
                            // Skips a duplicate ShopIdentity, so the same child is not listed
                            // twice under one parent.
                            if (cachePShop.ChildShops.FirstOrDefault(o => o.ShopIdentity == associatedShop.ShopIdentity) == null)
                            {
                                cachePShop.ChildShops.Add(associatedShop);
                            }
                        }
                        else
                        {
                            TopLevelShops.Add(associatedShop);
                        }
                    }
                    else
                    {
                        // NORSALIO shops are grouped under the shop whose ShopId is
                        // WishLocalParentId. If no such shop is present, they are left out of the
                        // tree.
                        if (NoAuthor != null)
                        {
                            if(associatedShop.ShopId != WishLocalParentId)
                                NoAuthor.ChildShops.AddForThread(associatedShop);
                        }
                    }
                }
                // The grouping shop is added at top level once, after all of its children have
                // been gathered.
                if (NoAuthor != null)
                {
                    TopLevelShops.AddForThread(NoAuthor);
                }
            }
        }
        static ObservableCollection<OnlineShop> _associatedShops = new ObservableCollection<OnlineShop>();

        /// <summary>
        /// Assignment is ignored. Replacing the instance would drop the CollectionChanged
        /// subscription made in the static constructor.
        /// </summary>
        public static ObservableCollection<OnlineShop> AssociatedShops
        {
            get { return _associatedShops; }
            set { }
        }

        public static event EventHandler ShopChange;

        /// <summary>
        /// Raised with a null sender. Handlers learn only that shops changed, not which ones.
        /// </summary>
        public static void OnShopChange()
        {
            ShopChange?.Invoke(null, EventArgs.Empty);
        }
        static OnlineShop currentShop = null;
        /// <summary>
        /// 27 two-letter country codes, for code that groups these destinations together.
        /// </summary>
        public static List<string> EUCountryCode = new List<string> {
                                                "DE",
                                                "FR",
                                                "IT",
                                                "ES",
                                                "PL",
                                                "CZ",
                                                "AT",
                                                "BE",
                                                "SE",
                                                "NL",
                                                "BG",
                                                "DK",
                                                "EE",
                                                "IE",
                                                "GR",
                                                "HR",
                                                "CY",
                                                "LV",
                                                "LT",
                                                "LU",
                                                "HU",
                                                "MT",
                                                "PT",
                                                "RO",
                                                "SI",
                                                "SK",
                                                "FI"
                                             };
        public static OnlineShop CurrentShop
        {
            get
            {
                return currentShop;
            }
            // The event fires when there was no previous shop (even if value is null) or when the
            // ShopId differs. The first assignment of shop A reports (A, A), a later switch to B
            // reports (A, B), and re-assigning a shop with the same ShopId fires nothing but still
            // replaces the stored reference.
            set
            {
                if (currentShop == null || currentShop.ShopId != value?.ShopId)
                {
                    CurrentShopChanged?.Invoke(AssociatedShops, new CurrentShopChangedEventArgs(currentShop == null ? value : currentShop, value));
                }
                currentShop = value;
            }
        }

        public static string CaptureUrl
        {
            get
            {
                // Account name and password are URL-encoded into the query. With no online account
                // both are empty strings.
                return "https://plugin.example/plugin/collect.html?account=" + HttpUtility.UrlEncode(AccountName) + "&sign=" + HttpUtility.UrlEncode(AccountPassword);
            }
        }

        public static string ServiceMarketBuyUrl
        {
            get
            {
                string url = "https://marketplace.seller.aliexpress.com/detail.html?code=FW_GOODS-1000527472";
                // The target page is encoded twice because it sits inside the goto parameter,
                // which is itself inside the already percent-encoded return_url, so two decoding
                // steps happen before it is used.
                url = "https://login.aliexpress.com/seller.htm?return_url=http%3A%2F%2Flogin.aliexpress.com%2FopenLogin.htm%3Fgoto%3D" + HttpUtility.UrlEncode(HttpUtility.UrlEncode(url));
                return url;
            }
        }

        public static event EventHandler<CurrentShopChangedEventArgs> CurrentShopChanged;

        public static event EventHandler<ShopAuthorizeEventArgs> ShopAuthorized;
        /// <summary>
        /// The authorized shop is both the sender and the payload of the event.
        /// </summary>
        internal static void OnShopAuthorized(OnlineShop shop)
        {
            if (ShopAuthorized != null)
            {
                ShopAuthorized.Invoke(shop, new ShopAuthorizeEventArgs(shop));
            }
        }
        /// <summary>
        /// 产品信息API的Token
        /// </summary>
        public static Entity.Distributor ProductToken { get; private set; }
        /// <summary>
        /// Creates the token on first call and then updates it in place. DRPUserName is copied only
        /// when the refresh token differs from the stored one, while the access token, LocalId and
        /// refresh token are always overwritten. entity must not be null.
        /// </summary>
        public static void SetProductToken(Entity.Distributor entity)
        {
            if (ProductToken == null) ProductToken = new Entity.Distributor();
            if (ProductToken.Refresh_token != entity.Refresh_token)
            {
                ProductToken.DRPUserName = entity.DRPUserName;
            }
            ProductToken.Access_token = entity.Access_token;
            ProductToken.LocalId = entity.LocalId;
            ProductToken.Refresh_token = entity.Refresh_token;
        }
        /// <summary>
        /// After this call ProductToken is null until SetProductToken runs again.
        /// </summary>
        public static void ClerProductToken()
        {
            ProductToken = null;
        }

        /// <summary>
        /// 本地账户
        /// </summary>
        public static LocalAccount LocalAccount { get; private set; }

        /// <summary>
        /// 在线账户
        /// </summary>
        public static MemberInfo OnlineAccount { get; private set; }

        /// <summary>
        /// Shops are appended to AssociatedShops, and entries already there are not cleared here.
        /// The shops array must not be null when it is passed to IsEmptyAndGreaterThanZero.
        /// </summary>
        public static void SetAccount(MemberInfo onlineAccount, LocalAccount localAccount, OnlineShop[] shops)
        {
            OnlineAccount = onlineAccount;
            LocalAccount = localAccount;

            if (shops.IsEmptyAndGreaterThanZero())
            {
                foreach (var shop in shops)
                {
                    AssociatedShops.AddForThread(shop);
                }
            }
        }

        /// <summary>
        /// Returns IsPurchase of the first ShopInfo whose Identity matches. It returns false when
        /// there is no account, no shop list or no match.
        /// </summary>
        public static bool CheckUpShopIsPurchase(string shopIdentity)
        {
            if (OnlineAccount?.Shops != null)
            {
                foreach (var shop in OnlineAccount.Shops)
                {
                    if (shop.Identity == shopIdentity)
                    {
                        return shop.IsPurchase;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Keeps the local and online copies of the password in step, updating whichever account
        /// object exists.
        /// </summary>
        public static void SetAccountPassword(string newPassword)
        {
            if (LocalAccount != null)
            {
                LocalAccount.AccountPassword = newPassword;
            }

            if (OnlineAccount != null)
            {
                OnlineAccount.Password = newPassword;
            }
        }
        public static void SetAccountSecondaryPassword(string newPassword)
        {
            if (OnlineAccount != null)
            {
                OnlineAccount.SecondaryPassword = newPassword;
            }
        }
        /// <summary>
        /// Storing a phone also marks it verified, so AccountIsVerifyPhone turns true.
        /// </summary>
        public static void SetAccountPhone(string Phone)
        {
            if (OnlineAccount != null)
            {
                OnlineAccount.Phone = Phone;
                OnlineAccount.IsVerifyPhone = true;
            }
        }
        /// <summary>
        /// 0 stands for "no local account".
        /// </summary>
        public static int AccountLocalId
        {
            get
            {
                if (LocalAccount != null)
                {
                    return LocalAccount.LocalId;
                }
                return 0;
            }
        }

        /// <summary>
        /// 0 stands for "no online account".
        /// </summary>
        public static int AccountId
        {
            get
            {
                if (OnlineAccount != null)
                {
                    return OnlineAccount.Id;
                }
                return 0;
            }
        }

        /// <summary>
        /// With no online account, or a ParentId of 0, the user counts as a main account.
        /// </summary>
        public static bool IsMainAccount
        {
            get
            {
                return OnlineAccount == null || OnlineAccount.ParentId == 0;
            }
        }

        public static ReadOnlyCollection<ShopInfo> ShopInfos
        {
            get
            {
                if (OnlineAccount != null)
                {
                    return OnlineAccount.Shops;
                }
                return null;
            }
        }

        /// <summary>
        /// Main accounts, including the case of no online account, get a fixed menu value.
        /// Sub-accounts use the menu stored on their account.
        /// </summary>
        public static NavigationMenus NavigationMenus
        {
            get
            {
                if (IsMainAccount)
                {
                    return (NavigationMenus)4056;
                }
                return OnlineAccount.NavigationMenu;
            }
        }

        public static string AccountName
        {
            get
            {
                if (OnlineAccount != null)
                {
                    return OnlineAccount.Account;
                }
                return string.Empty;
            }
        }

        public static string AccountPassword
        {
            get
            {
                if (OnlineAccount != null)
                {
                    return OnlineAccount.Password;
                }
                return string.Empty;
            }
        }
        public static string AccountSecondaryPassword
        {
            get
            {
                if (OnlineAccount != null)
                {
                    return OnlineAccount.SecondaryPassword;
                }
                return string.Empty;
            }
        }
        public static string AccountPhone
        {
            get
            {
                if (OnlineAccount != null)
                {
                    return OnlineAccount.Phone;
                }
                return string.Empty;
            }
        }
        /// <summary>
        /// Reports verified when there is no online account, so callers do not prompt before login.
        /// </summary>
        public static bool AccountIsVerifyPhone
        {
            get
            {
                return OnlineAccount == null || OnlineAccount.IsVerifyPhone;
            }
        }

        public static string AccountQQ
        {
            get
            {
                if (OnlineAccount != null)
                {
                    return OnlineAccount.QQ;
                }
                return string.Empty;
            }
        }

        public static string AccountAddress
        {
            get
            {
                if (OnlineAccount != null)
                {
                    return OnlineAccount.Address;
                }
                return string.Empty;
            }
        }
      
        public static string UserDBConnectionString
        {
            get { return DatabaseInfo.UserDB.ConnectionString; }
        }

        /// <summary>
        /// 应用程序的版本号。
        /// </summary>
        public static int Version { get; private set; }

        /// <summary>
        /// Delegates to the shop itself. absolute selects an absolute path rather than the default
        /// form.
        /// </summary>
        public static string GetShopDBPath(OnlineShop shop, bool absolute = false)
        {
            return shop.GetShopDBPath(absolute);
        }

        /// <summary>
        /// Matches on ShopId and returns the first match, or null.
        /// </summary>
        public static OnlineShop FindShop(long shopId)
        {
            return AssociatedShops.FirstOrDefaultForThread(s => s.ShopId == shopId);
        }

        public static WebSeeting WebSetting { get; set; }

        /// <summary>
        /// Reads OnlineAccount directly, so SetAccount must have supplied a non-null account first.
        /// IsOss below has the same requirement.
        /// </summary>
        public static ApiVersion ApiVersion
        {
            get
            {
                return OnlineAccount.ApiVersion2;
            }
        }

        public static bool IsOss { get { return OnlineAccount.IsOSS; } }
        /// <summary>
        /// Reads the DWORD Release value under the .NET Framework 4 Full setup key in the 32-bit
        /// registry view, which identifies the installed 4.5+ release. A missing key or value gives
        /// 0, and a value that is not a DWORD makes the cast throw.
        /// </summary>
        public static int Get45PlusFromRegistry()
        {
            using (RegistryKey key = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32).OpenSubKey("SOFTWARE\\Microsoft\\NET Framework Setup\\NDP\\v4\\Full\\"))
            {

                if (key != null && key.GetValue("Release") != null)
                {
                    return (int)key.GetValue("Release");
                }
                return 0;
            }
        }

        public static string HwToken { get; set; } = null;

        public static bool IsHwAuthorization { get; set; } = false;

        /// <summary>
        /// Follows the WPF StaticPropertyChanged convention so that bindings to static properties
        /// refresh.
        /// </summary>
        public static event System.EventHandler<PropertyChangedEventArgs> StaticPropertyChanged;
        static double _charactersRemaining = 0;
        /// <summary>
        /// The setter raises StaticPropertyChanged on every assignment, even when the value is
        /// unchanged.
        /// </summary>
        public static double CharactersRemaining
        {
            get { return _charactersRemaining; }
            set
            {

                _charactersRemaining = value;
                StaticPropertyChanged?.Invoke(null, new PropertyChangedEventArgs(nameof(CharactersRemaining)));
            }
        }

        public static UserDepositModel staticDepositModelShow = null;
        /// <summary>
        /// 读取网络片段
        /// </summary>
        public static void ReadData()
        {
            var apt = HwApiHelper.loginApi;
            var id = AccountId;
            try
            {
                // A null result leaves the previous balance and model untouched. Only an exception
                // resets them to null and 0.
                var depositModel = MelroDexSDKApi.CreateInstance().SelectDeposit();
                if (depositModel != null)
                {
                    // The deposit is scaled down by 10000, then formatted to four decimals and
                    // parsed back. For example, 123456 becomes 12.3456.
                    double characterVal = Convert.ToInt32(depositModel.Deposit) * 1.0 / 10000;
                    var ve = characterVal.ToString("0.0000");
                    double depositModelDe = 0;
                    double.TryParse(ve, out depositModelDe);
                    staticDepositModelShow = depositModel;
                    CharactersRemaining = depositModelDe;
                }
            }
            catch
            {
                staticDepositModelShow = null;
                CharactersRemaining = 0;
            }

        }

        /// <summary>
        /// Types not listed, and GAMALL_IMG, both map to PlatFormType.JSON.
        /// </summary>
        public static PlatFormType ShopTypeToPlatFormType(ShopType shopType)
        {

            switch (shopType)
            {
                case ShopType.ALI1688:
                    return PlatFormType.ali1688APP;
                case ShopType.WishMerchant: //wish
                    return PlatFormType.WishMerchantWeb;
                case ShopType.ALiExpress:
                    return PlatFormType.AliExpressWeb;
                case ShopType.UnKnown1:
                    return PlatFormType.ebayWeb;
                case ShopType.Joom:
                    return PlatFormType.JoomWeb;
                case ShopType.NORSALIO:
                    return PlatFormType.NORSALIO;
                case ShopType.AmazonCN:
                    return PlatFormType.AmazonCN_Web;
                case ShopType.Vova:
                    return PlatFormType.Vova;
                case ShopType.ALiExpressEN: //速卖通英语版
                    return PlatFormType.AliEnWeb;
                case ShopType.LocalToYun:  //本地铺店（通过本地API 同步到资源库）
                    return PlatFormType.LocalToYun;
                case ShopType.LocalShop: //本地店铺
                    return PlatFormType.LocalShop;
                case ShopType.Group:
                    return PlatFormType.Group;
                case ShopType.WishLocal: //wish 通过Wish标准接口使用链接添加的产品不匹配资源库
                    return PlatFormType.localWish;
                case ShopType.GAMALL_IMG: //全球购图片
                    return PlatFormType.JSON;
                case ShopType.XiaPu:
                    return PlatFormType.XiaPu;
                case ShopType.MicroCosmetics:    // 微美化妆品拍下立减
                    return PlatFormType.MicroCosmetics;
                default:
                    return PlatFormType.JSON;

            }


        }
    }

    /// <summary>
    /// 扩展WebClient，实现可设置访问超时
    /// </summary>
    public class WebClientTimeout : System.Net.WebClient
    {
        /// <summary>
        /// timeout is in milliseconds and is applied to every request this client creates.
        /// </summary>
        public WebClientTimeout(int timeout)
        {
            this.Timeout = timeout;
        }
        /// <summary>
        /// 超时时间(毫秒)
        /// </summary>
        public int Timeout { get; set; }
        /// <summary>
        /// 重写GetWebRequest，添加WebRequest对象超时时间
        /// </summary>
        /// <param name="address"></param>
        /// <returns></returns>
        protected override System.Net.WebRequest GetWebRequest(Uri address)
        {
            // The timeout is set on each WebRequest produced here, after the base class has built
            // it. It governs synchronous calls, while asynchronous ones are not bound by
            // WebRequest.Timeout.
            var result = base.GetWebRequest(address);
            result.Timeout = this.Timeout;
            return result;
        }
    }
}
