/*
 * Connects the app's shop framework to Shopify through one shared controller instance. A bound
 * form edits ShopifyShopName, and Authorize opens the authorisation page for that name. Add or
 * Login then trade the code from Authorization for the shop id and access token via
 * ShopifyLoginBLL. Add builds a new OnlineShop, while Login re-authorises an existing one and
 * requires the returned id to match its ShopIdentity. The name stays on the instance between
 * calls, and the data templates clear it first so each form starts empty. Other members supply
 * navigation pages, the settings command and the product list read through the DAL factory.
 */
using JSON.GTA.API.Contract;
using JSON.GTA.BasicLibrary;
using JSON.GTA.Commands;
using JSON.GTA.ControlLibrary;
using JSON.GTA.Entity;
using JSON.GTA.Shopify.BLL;
using JSON.GTA.Shopify.DAL;
using JSON.GTA.Shopify.Entity;
using JSON.GTA.Shopify.Views;
using System;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace JSON.GTA.Shopify
{
    public class ShopifyShopContrller : JSON.GTA.Entity.IShopContrller, INotifyPropertyChanged, IDataErrorInfo
    {
        /// <summary>
        /// The only instance is created at type load and exposed through Current, and the
        /// constructor is private, so the name typed into a form is the one Add, Login and
        /// AuthorizeIdentity later read.
        /// </summary>
        private readonly static IShopContrller _current = new ShopifyShopContrller();

        private ShopifyLoginBLL _loginBLL;
        [NonSerialized]
        PropertyChangedEventHandler _propertyChanged;
        /// <summary>
        /// Custom accessors over a private delegate field let that field carry NonSerialized.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged
        {
            add { _propertyChanged += value; }
            remove { _propertyChanged -= value; }
        }

        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        public static IShopContrller Current
        {
            get { return _current; }
        }

        private ShopifyShopContrller()
        {
            _loginBLL = new ShopifyLoginBLL();
        }

        public string GetTitle(OnlineShop shop)
        {
            return shop.ToString();
        }

        public object CreateAddShopDataTemplate()
        {
            // Clearing the name raises PropertyChanged when it held text, so a form bound to it
            // shows empty rather than the previous shop's name.
            ShopifyShopName = string.Empty;
            // LoadComponent reads the compiled XAML from this assembly, and the as-cast yields
            // null if the resource root is not a DataTemplate.
            return Application.LoadComponent(new Uri("/JSON.GTA.Shopify;component/AddShopDataTemplate.xaml", UriKind.Relative)) as DataTemplate;
        }
        public object CreateLoginDataTemplate(RequireLoginEventArgs requireLoginEventArgs)
        {
            ShopifyShopName = string.Empty;
            return Application.LoadComponent(new Uri("/JSON.GTA.Shopify;component/LoginShopDataTemplate.xaml", UriKind.Relative)) as DataTemplate;
        }

        private string _shopifyShopName;
        public void Authorize()
        {
            // A blank or whitespace-only name gets a message instead of a browser. The suffix goes
            // only into the URL passed to Authorization.OpenUrl, and the stored name is left
            // unchanged.
            if (!string.IsNullOrWhiteSpace(ShopifyShopName))
            {
                Utilities.WebUtility.OpenUrl(Authorization.OpenUrl((int)ShopType.Shopify, ShopifyShopName + ".myshopify.com"));//默认后缀
            }
            else
            {
                MessageBoxHelper.ShowMessage("请输入Shopify后台真实的店铺名称！");
            }
        }

        public string ShopifyShopName
        {
            get
            {
                return _shopifyShopName;
            }
            set
            {
                // Assigning the same value raises no event.
                if (_shopifyShopName != value)
                {
                    _shopifyShopName = value;
                    OnPropertyChanged("ShopifyShopName");
                }
            }
        }


        public string AuthorizeCode
        {
            get
            {
                // Read from Authorization on every access, so Add and Login use whatever code is
                // current when they run.
                return Authorization.GetCode();
            }
        }
        /// <summary>
        /// One array is shared by every caller of NavigationMenus.
        /// </summary>
        private readonly static NavigationMenus[] _navigationMenus = new NavigationMenus[]
        { 
            JSON.GTA.API.Contract.NavigationMenus.Home,
            JSON.GTA.API.Contract.NavigationMenus.Products,
            JSON.GTA.API.Contract.NavigationMenus.Orders
        };
        public NavigationMenus[] NavigationMenus
        {
            get
            {
                return _navigationMenus;
            }
        }

        public JSON.GTA.Entity.OnlineShop Add()
        {
            // Error comes from the indexer, which returns empty as shown, so this check passes.
            if (!string.IsNullOrEmpty(Error))
                throw new ArgumentException(Error);

            // The suffix is written back to the property, so "mystore" becomes
            // "mystore.myshopify.com" and a second call leaves it as is.
            if (!ShopifyShopName.Contains(".myshopify.com"))
                ShopifyShopName = ShopifyShopName + ".myshopify.com";

            if (string.IsNullOrWhiteSpace(AuthorizeCode))
                throw new ArgumentException("授权失败，请按授权流程完成授权");

            // A null result means verification failed and ends in the exception below.
            ShopifyShopInfo shop = _loginBLL.AuthorVerifi(ShopifyShopName, AuthorizeCode);

            if (shop != null)
            {
                // The third argument is shop.Id as text, the same form Login compares with
                // Shop.ShopIdentity.
                OnlineShop addshop = new OnlineShop(0, ShopType.Shopify, shop.Id.ToString());
                addshop.AccessToken = shop.AccessToken;
                addshop.RefreshToken = string.Empty;
                addshop.Authrized = true;
                // Tokens are set before addshop is handed to GetCurrency. A failure here
                // propagates and no shop is returned, unlike in Login.
                addshop.Currency = _loginBLL.GetCurrency(addshop);
                return addshop;
            }
            throw new ArgumentException("授权失败，请重新授权！");

        }

        public bool Login(RequireLoginEventArgs loginEventArgs)
        {
            if (!string.IsNullOrEmpty(Error))
                throw new ArgumentException(Error);

            if (!ShopifyShopName.Contains(".myshopify.com"))
                ShopifyShopName = ShopifyShopName + ".myshopify.com";

            if (string.IsNullOrWhiteSpace(AuthorizeCode))
                throw new ArgumentException("授权失败，请按授权流程完成授权");

            ShopifyShopInfo shop = _loginBLL.AuthorVerifi(ShopifyShopName, AuthorizeCode);

            // Ids are compared as text, so a returned id 123 matches only a ShopIdentity of "123".
            if (shop != null && shop.Id.ToString() == loginEventArgs.Shop.ShopIdentity)
            {
                loginEventArgs.AccessToken = shop.AccessToken;
                loginEventArgs.RefreshToken = string.Empty;
                loginEventArgs.Shop.Authrized = true;
                // Currency is fetched only when missing, and failures are swallowed, so a login
                // with valid tokens still succeeds without one.
                if (string.IsNullOrWhiteSpace(loginEventArgs.Shop.Currency))
                {
                    try
                    {
                        loginEventArgs.Shop.Currency = _loginBLL.GetCurrency(loginEventArgs.Shop);
                    }
                    catch (Exception)
                    {

                    }
                }
                loginEventArgs.Result = true;
                return true;
            }
            else
            {
                // A code for a different shop throws with both ids. A null result falls through,
                // so Result is set false and false is returned.
                if (shop != null && shop.Id.ToString() != loginEventArgs.Shop.ShopIdentity)
                {
                    throw new Exception("授权账号" + shop.Id.ToString() + "与当前绑定店铺" + loginEventArgs.Shop.ShopIdentity + "不一致，请重新授权！");
                }
                loginEventArgs.Result = false;
                return false;
            }

        }

        /// <summary>
        /// A Shopify shop is added one at a time through Add.
        /// </summary>
        public System.Collections.Generic.List<OnlineShop> AddV2()
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// A Shopify shop signs in again only through its authorisation form (Login with RequireLoginEventArgs):
        /// without it, no login.
        /// </summary>
        public bool Login(OnlineShop shop)
        {
            return false;
        }

        public ICrossPlatform GetProductInfoBy(string productId, OnlineShop currentShop)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// No selection page: CanSelectProduct is false.
        /// </summary>
        public Page CreateSelectProduct(OnlineShop currentShop, int[] productIds = null, bool IsSingle = false)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Shopify products have no platform category tree, so there is nothing to map.
        /// </summary>
        public System.Collections.Generic.List<CategoryMapClass> GetCategory(OnlineShop shop)
        {
            return new System.Collections.Generic.List<CategoryMapClass>();
        }

        /// <summary>
        /// Empty for any category id, in line with GetCategory.
        /// </summary>
        public System.Collections.Generic.List<Attributes> GetAttributes(string categoryId, OnlineShop shop)
        {
            return new System.Collections.Generic.List<Attributes>();
        }

        public IShopSetting CreateDefaultShopSetting()
        {
            return new ShopSetting();
        }



        public Page CreateNewPage(OnlineShop currentShop, NavigationMenus navigationMenu)
        {
            switch (navigationMenu)
            {
                case JSON.GTA.API.Contract.NavigationMenus.Products:
                    return new ProductsManage(currentShop);
                case JSON.GTA.API.Contract.NavigationMenus.Orders:
                    return new WebErpOrder();
                // Home, though listed in NavigationMenus, gets no page here and returns null like
                // any other menu.
                default:
                    return null;
            }
        }

        private static void Setting_Execute(OnlineShop shop)
        {
            ShopOption sd = new ShopOption(shop);
            sd.ShowDialog();
        }

        /// <summary>
        /// Runs Setting_Execute with the command parameter as the shop, which opens ShopOption as a
        /// modal dialog and blocks until it closes.
        /// </summary>
        private static RelayCommand<OnlineShop> _setting = new RelayCommand<OnlineShop>(Setting_Execute);
        public ICommand Setting
        {
            get { return _setting; }
        }


        public bool CanSelectProduct
        {
            get { return false; }
        }

        public JSON.GTA.API.Contract.IPlatformProduct[] GetProducts(OnlineShop shop)
        {
            IProductDAL ProductDAL = DALFactory.EnsureInstance.CreateProductDAL(shop);
            var list = ProductDAL.GetAllProducts();
            // ForEach returns only after every item is stamped, so each product comes back
            // carrying the given shop's ShopId.
            Parallel.ForEach(list, n =>
            {
                n.ShopId = shop.ShopId;
            });
            return list;
        }


        public string Error
        {
            get
            {
                // Joins the non-blank indexer results for "AuthorizeCode" with newlines. An empty
                // or whitespace result is dropped, so Error is empty when that entry is.
                return string.Join(Environment.NewLine, new[] { this["AuthorizeCode"] }.Where<string>(t => !string.IsNullOrWhiteSpace(t)));
            }
        }

        public string AuthorizeIdentity
        {
            get
            {
                // Returns the stored name, which carries the ".myshopify.com" suffix once Add or
                // Login has run.
                return ShopifyShopName;
            }
        }

        public string this[string columnName]
        {
            get { return string.Empty; }
        }
    }

}
