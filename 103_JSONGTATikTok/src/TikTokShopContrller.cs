/*
 * Connects the TikTok platform to the shop framework through one shared controller exposed by
 * Current. Authorization runs in steps that must use the same instance: Authorize records a
 * numeric identity and hands back the consent URL carrying it as state. Login or Add then use that
 * identity to fetch the issued code, exchange it for tokens and read the authorized shop. Login
 * refreshes tokens on an already bound shop, while Add builds a new one. The rest supplies pages,
 * data templates and a settings dialog, and several contract members throw NotSupportedException.
 */
using JSON.GTA.API.Contract;
using JSON.GTA.Commands;
using JSON.GTA.Entity;
using JSON.GTA.TikTok.API;
using JSON.GTA.TikTok.Entity;
using JSON.GTA.TikTok.Views;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.ComponentModel;
using System.Text.RegularExpressions;
using JSON.GTA.TikTok.Controls;
using GTA.AliTranslate;

namespace JSON.GTA.TikTok
{
    /// <summary>
    /// TikTok店铺控制器
    /// </summary>
    public class TikTokShopContrller:IShopContrller,INotifyPropertyChanged,IDataErrorInfo
    {
        #region IDataErrorInfo 成员

        /// <summary>
        /// Validation is not used: every column reports an empty error string, so bindings that
        /// check for errors never show one.
        /// </summary>
        public string this[string columnName]
        {
            get
            {
                return string.Empty;
            }
        }

        #endregion

        /// <summary>
        /// AuthorizeIdentity is kept per instance, so the Authorize step and the later Login or Add
        /// step only connect when both run on this shared object.
        /// </summary>
        private static readonly IShopContrller _current = new TikTokShopContrller();

        public static IShopContrller Current
        {
            get
            {
                return _current;
            }
        }

        #region IShopContrller 成员

        public string AuthorizationCode
        {
            get
            {
                return Authorization.GetCode();
            }
        }

        public string Error
        {
            get;
            set;
        }

        public string AuthorizeIdentity
        {
            get;
            set;
        }

       /// <summary>
       /// Dashboard is listed, but CreateNewPage returns a page only for ProductsManage, so the
       /// Dashboard entry gets null.
       /// </summary>
       private static readonly NavigationMenus[] _navigationMenus = { JSON.GTA.API.Contract.NavigationMenus.Dashboard, JSON.GTA.API.Contract.NavigationMenus.ProductsManage };
        public NavigationMenus[] NavigationMenus
        {
            get
            {
                return TikTokShopContrller._navigationMenus;
            }
        }

        public bool CanSelectProduct
        {
            get
            {
                return true;
            }
        }

        #region 设置
        /// <summary>
        /// Static, so every controller instance shares one command; the shop to configure arrives
        /// as the command parameter.
        /// </summary>
        private static RelayCommand<OnlineShop> _setting = new RelayCommand<OnlineShop>(Setting_Execute);

        private static void Setting_Execute(OnlineShop shop)
        {
            ShopOption shopOption = new ShopOption(shop);
            // Modal: execution blocks here until the options window closes.
            shopOption.ShowDialog();
        }

        public ICommand Setting
        {
            get
            {
                return _setting;
            }
        }
        #endregion


        public string GetTitle(OnlineShop shop)
        {
            throw new NotSupportedException();
        }

        public ICrossPlatform GetProductInfoBy(string productId, OnlineShop currentShop)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// 授权
        /// </summary>
        public void Authorize()
        {
            // Concatenates the account id with the milliseconds elapsed since 08:00 on the epoch
            // day, so the count is 28,800,000 less than Unix milliseconds. For example, account
            // 123 and a count of 1700000000000 give 1231700000000000. With a 13-digit count, the
            // digits fit in a long when the account id has at most five digits.
            long? authorizeIdentity = string.Format("{0}{1}", AppContext.AccountId,
             (long)(DateTime.UtcNow - new DateTime(1970, 1, 1, 8, 0, 0)).TotalMilliseconds).ToInt64();
            this.AuthorizeIdentity = authorizeIdentity.ToString();

            string authorizeUrl = ShopApi.GetShopAuthorizeUrl();
            // The pattern runs from the first "state=" to the end of the URL, so any parameters
            // after state are dropped as well; for example, "?app=1&state=x&y=2" becomes
            // "?app=1&state=GTA_" followed by the identity.
            Regex regex = new Regex(@"state=.+$");
            string result = regex.Replace(authorizeUrl, "state=GTA_" + authorizeIdentity);
            // The URL is delivered as the exception message, so this method never returns
            // normally.
            throw new Exception(result);
        }

        /// <summary>
        /// 登陆
        /// </summary>
        /// <param name="loginEventArgs"></param>
        /// <returns></returns>
        public bool Login(RequireLoginEventArgs loginEventArgs)
        {
            // Authorize must have run earlier on this instance to set the identity.
            if (string.IsNullOrEmpty(this.AuthorizeIdentity))
            {
                throw new ArgumentException("授权失败，请按授权流程完成授权");
            }

            // Looks up the authorization code recorded for this identity; ToInt64 is given 0 as
            // its fallback value.
            string code = ApiClient.GetAuthorizationClient().GetCode(this.AuthorizeIdentity.ToInt64(0));
            if (string.IsNullOrEmpty(code))
            {
                throw new Exception("授权失败，请按授权流程完成授权");
            }

            TikTokTokenInfo tokenInfo = ShopApi.GetToken(code);
            List<TikTokShopInfo> tikTokShopInfos = ShopApi.GetAuthorizedShop(tokenInfo.AccessToken);
            // Only the first authorized shop is read, and the code expects the list to hold at
            // least one entry.
            OnlineShop currentShop = new OnlineShop(0, ShopType.TikTok, tikTokShopInfos.FirstOrDefault().ShopId)
            {
                AccessToken = tokenInfo.AccessToken,
                RefreshToken = tokenInfo.RefreshToken,
                ExpirationDate = tokenInfo.AccessTokenExpireIn.ToDateTime(),
                Nickname = tokenInfo.SellerName,
                ShopSite = tikTokShopInfos.FirstOrDefault().Region.ToEmun<ShopSite>(ShopSite.US),
                Currency = GetShopCurrency(tikTokShopInfos.FirstOrDefault().Region.ToEmun<ShopSite>(ShopSite.US))
            };
            // An existing shop is re-bound only when the newly authorized shop id matches the shop
            // being logged in. In that case its tokens, their expiration date and currency are
            // refreshed in place, but its nickname and site are left unchanged.
            if (currentShop.ShopIdentity == loginEventArgs.Shop.ShopIdentity)
            {
                loginEventArgs.Shop.Authrized = true;
                loginEventArgs.Shop.AccessToken = currentShop.AccessToken;
                loginEventArgs.Shop.RefreshToken = currentShop.RefreshToken;
                loginEventArgs.Shop.ExpirationDate = currentShop.ExpirationDate;
                loginEventArgs.Shop.Currency = currentShop.Currency;
                loginEventArgs.Result = true;

                return true;
            }
            else if (currentShop.ShopIdentity != loginEventArgs.Shop.ShopIdentity)
            {
                // The other shop's id appears in the message, and the bound shop is left unchanged
                // before this throw.
                throw new Exception("授权账号" + currentShop.ShopIdentity + "与当前绑定店铺" + loginEventArgs.Shop.ShopIdentity + "不一致，请重新授权！");
            }
            loginEventArgs.Result = false;
            return false;
        }

        /// <summary>
        /// 获取当前国家站点币种
        /// </summary>
        /// <param name="shopSite"></param>
        /// <returns></returns>
        private string GetShopCurrency(ShopSite shopSite)
        {
            // Seven sites map to currency codes. US, which is the fallback passed to ToEmun, and
            // any other site yield an empty string.
            switch (shopSite)
            {
                case ShopSite.SG:
                    return "SGD";
                case ShopSite.ID:
                    return "IDR";
                case ShopSite.PH:
                    return "PHP";
                case ShopSite.VN:
                    return "VND";
                case ShopSite.MY:
                    return "MYR";
                case ShopSite.TH:
                    return "THB";
                case ShopSite.UK:
                    return "GBP";
                default:
                    return "";
            }
        }

        /// <summary>
        /// 登陆
        /// </summary>
        /// <param name="shop"></param>
        /// <returns></returns>
        public bool Login(OnlineShop shop)
        {
            // Only the overload that takes RequireLoginEventArgs is supported.
            throw new NotSupportedException();
        }

        /// <summary>
        /// 添加店铺
        /// </summary>
        /// <returns></returns>
        public OnlineShop Add()
        {
            // Unlike Login, this method makes no check on AuthorizeIdentity, so Authorize must
            // already have set it on this instance.
            string code = ApiClient.GetAuthorizationClient().GetCode(this.AuthorizeIdentity.ToInt64(0));
            if (string.IsNullOrEmpty(code))
            {
                throw new Exception("授权失败，请按授权流程完成授权");
            }

            TikTokTokenInfo tokenInfo = ShopApi.GetToken(code);
            List<TikTokShopInfo> tikTokShopInfos = ShopApi.GetAuthorizedShop(tokenInfo.AccessToken);
            OnlineShop currentShop = new OnlineShop(0, ShopType.TikTok, tikTokShopInfos.FirstOrDefault().ShopId)
            {
                AccessToken = tokenInfo.AccessToken,
                RefreshToken = tokenInfo.RefreshToken,
                ExpirationDate = tokenInfo.AccessTokenExpireIn.ToDateTime(),
                Nickname = tokenInfo.SellerName,
                ShopSite = tikTokShopInfos.FirstOrDefault().Region.ToEmun<ShopSite>(ShopSite.US),
                Currency = GetShopCurrency(tikTokShopInfos.FirstOrDefault().Region.ToEmun<ShopSite>(ShopSite.US))
            };
            // The shop is returned with record id 0 and Authrized not set; of the two methods,
            // only Login sets that flag.
            return currentShop;
        }

        public List<OnlineShop> AddV2()
        {
            throw new NotSupportedException();
        }

        public IShopSetting CreateDefaultShopSetting()
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// 创建一个页面
        /// </summary>
        /// <returns></returns>
        public Page CreateNewPage(OnlineShop currentShop, NavigationMenus navigationMenu)
        {
            // Any menu other than ProductsManage, including Dashboard, yields null.
            if (navigationMenu == JSON.GTA.API.Contract.NavigationMenus.ProductsManage)
            {
                return new ProductsManage(currentShop);
            }
            return null;
        }

        public Page CreateSelectProduct(OnlineShop currentShop, int[] productIds = null, bool IsSingle = false)
        {
            // productIds and IsSingle pass straight to the selection page.
            return new SelectProduct(currentShop, productIds, IsSingle);
        }

        public object CreateAddShopDataTemplate()
        {
            // The template is loaded from this assembly's resources on each call, and "as
            // DataTemplate" gives null if the XAML root has another type.
            return Application.LoadComponent(new Uri("/JSON.GTA.TikTok;component/AddShopDataTemplate.xaml", UriKind.Relative)) as DataTemplate;
        }

        public object CreateLoginDataTemplate(RequireLoginEventArgs requireLoginEventArgs)
        {
            // The event arguments are not used, so every login request gets the same template.
            return Application.LoadComponent(new Uri("/JSON.GTA.TikTok;component/LoginShopDataTemplate.xaml", UriKind.Relative)) as DataTemplate;

        }

        public IPlatformProduct[] GetProducts(OnlineShop shop)
        {
            throw new NotSupportedException();
        }

        public List<CategoryMapClass> GetCategory(OnlineShop shop)
        {
            throw new NotSupportedException();
        }

        public List<Attributes> GetAttributes(string categoryId, OnlineShop shop)
        {
            throw new NotSupportedException();
        }
        #endregion

        #region INotifyPropertyChanged 成员
        /// <summary>
        /// NonSerialized keeps the subscriber list out of serialized state.
        /// </summary>
        [NonSerialized]
        private PropertyChangedEventHandler _propertyChanged;
        /// <summary>
        /// 在对象发生变化的时候触发的事件
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged
        {
            add { _propertyChanged += value; }
            remove { _propertyChanged -= value; }
        }

        /// <summary>
        /// 当对象的某个属性发生变化的时候触发
        /// </summary>
        /// <param name="propertyName">属性名称</param>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            // Raises the event only when there are subscribers, so no call is made on a null
            // delegate.
            if (null != _propertyChanged)
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion
    }
}
