/*
 * Implements the shop controller for one online platform. It gives the host application navigation
 * menus, page and data templates and a settings command, and it binds shops through an
 * authorization code. Authorize fetches a code and stores it in AuthorizationCode, and AddV2 and
 * Login then query that code's status, fetch the account's shops and copy the returned access and
 * refresh tokens onto them. The template factories clear the stored code first, so each add or
 * login flow starts without one. GetProducts loads a shop's products and fills in category name,
 * shop id and currency in parallel, while several interface members only throw
 * NotSupportedException.
 */
using JSON.GTA.API.Contract;
using JSON.GTA.Arise.API;
using JSON.GTA.Arise.BLL;
using JSON.GTA.Arise.DAL;
using JSON.GTA.Arise.Entity;
using JSON.GTA.Arise.Views;
using JSON.GTA.Commands;
using JSON.GTA.Entity;
using System;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace JSON.GTA.Arise
{
    public class AriseShopContrller : IShopContrller, INotifyPropertyChanged
    {
        /// <summary>
        /// Single shared instance handed out through Current; it is created once, when the type is
        /// first used.
        /// </summary>
        private static readonly IShopContrller _current = new AriseShopContrller();

        /// <summary>
        /// The handler lives in a NonSerialized field so subscribers are left out if the object is
        /// serialized; the event's add and remove accessors combine into this field.
        /// </summary>
        [NonSerialized]
        private PropertyChangedEventHandler _propertyChanged;
        public event PropertyChangedEventHandler PropertyChanged
        {
            add { _propertyChanged += value; }
            remove { _propertyChanged -= value; }
        }

        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (_propertyChanged != null)
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }


        /// <summary>
        /// Only Orders and Products are offered; CreateNewPage builds a page for Products alone and
        /// returns null for Orders.
        /// </summary>
        private static readonly NavigationMenus[] _navigationMenus = new NavigationMenus[]{
            JSON.GTA.API.Contract.NavigationMenus.Orders,
            JSON.GTA.API.Contract.NavigationMenus.Products
        };

        /// <summary>
        /// Command with no can-execute predicate, so it is always enabled; executing it opens the
        /// shop option dialog modally for the shop passed as the command parameter.
        /// </summary>
        private static JSON.GTA.Commands.RelayCommand<JSON.GTA.Entity.OnlineShop> _setting = new JSON.GTA.Commands.RelayCommand<JSON.GTA.Entity.OnlineShop>(Setting_Execute, null);

        private static void Setting_Execute(JSON.GTA.Entity.OnlineShop shop)
        {

            new ShopOption(shop).ShowDialog();
        }

        public static IShopContrller Current
        {
            get { return _current; }
        }


        public string AuthorizeIdentity
        {
            get { return this.AuthorizationCode; }
        }

        public NavigationMenus[] NavigationMenus
        {
            get { return _navigationMenus; }
        }

        public ICommand Setting
        {
            get { return _setting; }
        }

        public bool CanSelectProduct
        {
            get { return false; }
        }

        public OnlineShop Add()
        {
            throw new NotSupportedException();
        }

        public System.Collections.Generic.List<JSON.GTA.Entity.OnlineShop> AddV2()
        {
            // Requires Authorize to have stored a code first; otherwise it throws and tells the
            // user to finish the authorization flow.
            if (string.IsNullOrEmpty(this.AuthorizationCode))
                throw new ArgumentException("授权失败，请按授权流程完成授权");

            var account = ApiHelper.QueryAuthrizeStatus(this.AuthorizationCode);
            // An empty account identity means authorization is not complete yet, and null is
            // returned instead of a list.
            if (string.IsNullOrEmpty(account.Identity))
                return null;

            var shops = ApiHelper.GetShops(account.AccessToken);

            // Every returned shop receives the same tokens from the authorized account and is
            // marked as authorized.
            foreach (var s in shops)
            {
                s.RefreshToken = account.RefreshToken;
                s.AccessToken = account.AccessToken;
                s.Authrized = true;
            }
            return shops;
        }


        /// <summary>
        /// Stores the key of the first authorization entry as the code, then always throws; the
        /// exception message carries that entry's value with the callback segment extended by a
        /// type=GTA query, double percent-encoded (%253F and %253D decode twice to ? and =).
        /// </summary>
        public void Authorize()
        {
            var roles = ApiHelper.GetShopAuthrize();
            this.AuthorizationCode = roles.FirstOrDefault().Key;
            throw new Exception(roles.FirstOrDefault().Value.Replace("AeCallback", "AeCallback%253Ftype%253DGTA"));
        }

        /// <summary>
        /// 授权码
        /// </summary>
        private string authorizationCode;
        public string AuthorizationCode
        {
            get { return authorizationCode; }
            set
            {
                // Raises PropertyChanged only on a real change, so assigning the same code twice
                // notifies once.
                if (authorizationCode != value)
                {
                    authorizationCode = value;
                    OnPropertyChanged("AuthorizationCode");
                }
            }
        }

        public object CreateAddShopDataTemplate()
        {
            // Writes the field, not the property, so the old code is dropped without a
            // PropertyChanged notification.
            authorizationCode = string.Empty;
            return Application.LoadComponent(new Uri("/JSON.GTA.Arise;component/AddShopDataTemplate.xaml", UriKind.Relative)) as DataTemplate;
        }

        public object CreateLoginDataTemplate(RequireLoginEventArgs requireLoginEventArgs)
        {
            authorizationCode = string.Empty;
            return Application.LoadComponent(new Uri("/JSON.GTA.Arise;component/LoginShopDataTemplate.xaml", UriKind.Relative)) as DataTemplate;
        }

        public IShopSetting CreateDefaultShopSetting()
        {
            return new AriseShopSetting();
        }


        public Page CreateNewPage(OnlineShop currentShop, NavigationMenus navigationMenu)
        {
            if (JSON.GTA.API.Contract.NavigationMenus.Products == navigationMenu)
                return new Arise.Views.ProductManager(currentShop);
            return null;
        }

        public Page CreateSelectProduct(OnlineShop currentShop, int[] productIds = null, bool IsSingle = false)
        {
            return new JSON.GTA.Arise.Controls.SelectProduct(currentShop,productIds, IsSingle);
        }

        public System.Collections.Generic.List<JSON.GTA.Entity.Attributes> GetAttributes(string categoryId, JSON.GTA.Entity.OnlineShop shop)
        {
            throw new NotSupportedException();
        }

        public System.Collections.Generic.List<JSON.GTA.Entity.CategoryMapClass> GetCategory(JSON.GTA.Entity.OnlineShop shop)
        {
            throw new NotSupportedException();
        }

        public JSON.GTA.Entity.ICrossPlatform GetProductInfoBy(string productId, JSON.GTA.Entity.OnlineShop currentShop)
        {
            throw new NotSupportedException();
        }

        public IPlatformProduct[] GetProducts(OnlineShop shop)
        {
            // 查询商品
            var productDAL = new ProductDAL(shop);
            // Parallel.ForEach returns only after every product is processed, so the array
            // returned below is fully filled in.
            var products = productDAL.GetAllProducts();

            // 查询分类名
            Parallel.ForEach(products, n =>
                {
                    // Each product gets its own category lookup through a fresh ProductCategoryBLL
                    // instance, keyed by that product's CategoryId.
                    var ps = ProductCategoryBLL.CreateInstance(shop).SelectCategory(new long[] { n.CategoryId });
                    var categoryName = ps?.FirstOrDefault()?.CategoryName;
                    // A missing or empty category name leaves the product's existing CategoryName
                    // unchanged.
                    if (!categoryName.IsEmpty())
                        n.CategoryName = categoryName;
                    n.ShopId = (int)shop.ShopId;
                    n.CurrencyCode = shop.Currency;
                });
            return products;
        }

        public string GetTitle(JSON.GTA.Entity.OnlineShop shop)
        {
            return shop.ToString();
        }

        /// <summary>
        /// Succeeds only if the shops fetched with the code's access token include one whose
        /// ShopIdentity equals the login shop's; it then marks that shop authorized, copies the
        /// site from the match and both tokens from the account, and sets Result to true as well as
        /// returning it.
        /// </summary>
        public bool Login(RequireLoginEventArgs loginEventArgs)
        {

            if (string.IsNullOrEmpty(this.AuthorizationCode))
                throw new ArgumentException("授权失败，请按授权流程完成授权");

            var account = ApiHelper.QueryAuthrizeStatus(this.AuthorizationCode);

            var shops = ApiHelper.GetShops(account.AccessToken);
            var shop = loginEventArgs.Shop;
            if (shops.IsEmptyAndGreaterThanZero()
                && shops.Contains(i => i.ShopIdentity == loginEventArgs.Shop.ShopIdentity))
            {
                shop.Authrized = true;
                shop.ShopSite = shops.FirstOrDefault(i => i.ShopIdentity == loginEventArgs.Shop.ShopIdentity).ShopSite;
                shop.AccessToken = account.AccessToken;
                shop.RefreshToken = account.RefreshToken;
                loginEventArgs.Result = true;
                return true;
            }
            else
            {
                // When no shop matches, an authorized account with a different identity throws an
                // error naming both identities; the same identity just reports false.
                if (account.Identity != loginEventArgs.Shop.ShopIdentity)
                    throw new Exception("授权账号" + account.Identity + "与当前绑定店铺" + loginEventArgs.Shop.ShopIdentity + "不一致，请重新授权！");
                else
                    loginEventArgs.Result = false;
                return false;
            }
        }

        public bool Login(JSON.GTA.Entity.OnlineShop shop)
        {
            throw new NotSupportedException();
        }
    }
}
