using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using JSON.GTA.API.Contract;
using JSON.GTA.Commands;
using JSON.GTA.ControlLibrary;
using JSON.GTA.Entity;
using JSON.GTA.Shopyy.API;
using JSON.GTA.Shopyy.DAL;
using JSON.GTA.Shopyy.Entity;
using JSON.GTA.Shopyy.Views;

namespace JSON.GTA.Shopyy
{
    /// <summary>
    /// The Shopyy platform as the start reaches it: a shop is its API domain with the core and common tokens of its back
    /// office (checked by listing the shop's currencies); its menu opens the products page; its setting the shop options.
    /// </summary>
    public class ShopyyShopContrller : IShopContrller, INotifyPropertyChanged
    {
        private static readonly IShopContrller _current = new ShopyyShopContrller();

        private static readonly NavigationMenus[] _navigationMenus = { JSON.GTA.API.Contract.NavigationMenus.Home, JSON.GTA.API.Contract.NavigationMenus.Products };

        private static readonly RelayCommand<OnlineShop> _setting = new RelayCommand<OnlineShop>(shop => new ShopOption(shop).ShowDialog());

        private ShopyyShopContrller()
        {
        }

        public static IShopContrller Current
        {
            get { return _current; }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The shop's API domain, such as www.myshop.com.
        /// </summary>
        public string DomainUrl { get; set; }

        public string CoreToken { get; set; }

        public string CommonToken { get; set; }

        public string AuthorizeIdentity
        {
            get { return DomainUrl; }
        }

        public NavigationMenus[] NavigationMenus
        {
            get { return _navigationMenus; }
        }

        public ICommand Setting
        {
            get { return _setting; }
        }

        /// <summary>
        /// Shopyy's product picker is a dialog (SelectShopyyProduct, opened by the linked-products editor), not a page.
        /// </summary>
        public bool CanSelectProduct
        {
            get { return false; }
        }

        public string GetTitle(OnlineShop shop)
        {
            return shop.ToString();
        }

        public object CreateAddShopDataTemplate()
        {
            DomainUrl = CoreToken = CommonToken = string.Empty;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(string.Empty));
            return Application.LoadComponent(new Uri("/JSON.GTA.Shopyy;component/AddShopDataTemplate.xaml", UriKind.Relative)) as DataTemplate;
        }

        public object CreateLoginDataTemplate(RequireLoginEventArgs requireLoginEventArgs)
        {
            DomainUrl = requireLoginEventArgs.Shop.ShopIdentity;
            CoreToken = CommonToken = string.Empty;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(string.Empty));
            return Application.LoadComponent(new Uri("/JSON.GTA.Shopyy;component/AddShopDataTemplate.xaml", UriKind.Relative)) as DataTemplate;
        }

        /// <summary>
        /// No authorisation page: the tokens are copied from the shop's back office.
        /// </summary>
        public void Authorize()
        {
            MessageBoxHelper.ShowMessage("请在Shopyy店铺后台的API设置中复制核心Token与通用Token，填写后点击确定。");
        }

        public OnlineShop Add()
        {
            if (!ProductAPI.Current.AuthorVerifi(DomainUrl?.Trim(), CoreToken?.Trim(), CommonToken?.Trim()))
                throw new ArgumentException("授权失败，请检查域名与Token！");
            return new OnlineShop(0, ShopType.Shopyy, DomainUrl.Trim())
            {
                AccessToken = CoreToken.Trim(),
                RefreshToken = CommonToken.Trim(),
                Authrized = true
            };
        }

        /// <summary>
        /// A Shopyy shop is added one at a time through Add.
        /// </summary>
        public List<OnlineShop> AddV2()
        {
            throw new NotSupportedException();
        }

        public bool Login(RequireLoginEventArgs loginEventArgs)
        {
            loginEventArgs.Result = ProductAPI.Current.AuthorVerifi(loginEventArgs.Shop.ShopIdentity, CoreToken?.Trim(), CommonToken?.Trim());
            if (loginEventArgs.Result)
            {
                loginEventArgs.AccessToken = CoreToken.Trim();
                loginEventArgs.RefreshToken = CommonToken.Trim();
                loginEventArgs.Shop.Authrized = true;
            }
            return loginEventArgs.Result;
        }

        /// <summary>
        /// Signs in again with the shop's kept tokens.
        /// </summary>
        public bool Login(OnlineShop shop)
        {
            try
            {
                return shop.Authrized = ProductAPI.Current.AuthorVerifi(shop.ShopIdentity, shop.AccessToken, shop.RefreshToken);
            }
            catch (Exception)
            {
                return false;
            }
        }

        public IShopSetting CreateDefaultShopSetting()
        {
            return new ShopSetting();
        }

        public Page CreateNewPage(OnlineShop currentShop, NavigationMenus navigationMenu)
        {
            return navigationMenu == JSON.GTA.API.Contract.NavigationMenus.Products ? new ProductsManage(currentShop) : null;
        }

        public Page CreateSelectProduct(OnlineShop currentShop, int[] productIds = null, bool IsSingle = false)
        {
            throw new NotSupportedException();
        }

        public ICrossPlatform GetProductInfoBy(string productId, OnlineShop currentShop)
        {
            throw new NotSupportedException();
        }

        public IPlatformProduct[] GetProducts(OnlineShop shop)
        {
            var products = DALFactory.EnsureInstance.CreateProductDAL(shop).GetAllProducts();
            foreach (var product in products)
                product.ShopId = (int)shop.ShopId;
            return products;
        }

        /// <summary>
        /// The category tree is the shop's own (categories of its back office): there is nothing to map.
        /// </summary>
        public List<CategoryMapClass> GetCategory(OnlineShop shop)
        {
            return new List<CategoryMapClass>();
        }

        public List<Attributes> GetAttributes(string categoryId, OnlineShop shop)
        {
            return new List<Attributes>();
        }
    }
}
