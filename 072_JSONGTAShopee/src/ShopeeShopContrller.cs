using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Web;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using JSON.GTA.API.Contract;
using JSON.GTA.Commands;
using JSON.GTA.Entity;
using JSON.GTA.Shopee.API;
using JSON.GTA.Shopee.BLL;
using JSON.GTA.Shopee.DAL;
using JSON.GTA.Shopee.Entity;
using JSON.GTA.Shopee.Views;

namespace JSON.GTA.Shopee
{
    /// <summary>
    /// The Shopee platform as the start reaches it: a shop is added through Shopee's authorisation (a shop of its own,
    /// or a global merchant with its site shops), its menus open the product list and the marketing page, its setting
    /// the shop options.
    /// </summary>
    public class ShopeeShopContrller : IShopContrller
    {
        private static readonly IShopContrller _current = new ShopeeShopContrller();

        private static readonly NavigationMenus[] _navigationMenus = { global::JSON.GTA.API.Contract.NavigationMenus.listing, global::JSON.GTA.API.Contract.NavigationMenus.marketing };

        private static readonly RelayCommand<OnlineShop> _setting = new RelayCommand<OnlineShop>(shop => new ShopOption(shop).ShowDialog());

        private StoreType _storeType = StoreType.Normal;

        private ShopeeShopContrller()
        {
        }

        public static IShopContrller Current
        {
            get { return _current; }
        }

        /// <summary>
        /// The answer of Shopee's authorisation page kept by the account server: its query (code, and shop_id for a
        /// shop or main_account_id for a global merchant).
        /// </summary>
        public string AuthorizeIdentity
        {
            get { return Authorization.GetCode(); }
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

        public string GetTitle(OnlineShop shop)
        {
            return shop.ToString();
        }

        public object CreateAddShopDataTemplate()
        {
            return null;
        }

        public object CreateLoginDataTemplate(RequireLoginEventArgs requireLoginEventArgs)
        {
            return null;
        }

        /// <summary>
        /// Asks for the kind of shop (ShopeeAuthorization) and opens Shopee's authorisation page in the browser.
        /// </summary>
        public void Authorize()
        {
            var window = new ShopeeAuthorization();
            if (window.ShowDialog() != true)
            {
                throw new Exception("授权已取消");
            }
            _storeType = window.SelectStoreType;
            Process.Start(Authorization.OpenUrl((int)ShopType.Shopee));
        }

        public OnlineShop Add()
        {
            throw new ArgumentException("授权失败，请按授权流程完成授权");
        }

        public List<OnlineShop> AddV2()
        {
            return AuthorizedShops.Read(AuthorizeIdentity, _storeType);
        }

        /// <summary>
        /// Authorises again: the shop that comes back must be the one asking.
        /// </summary>
        public bool Login(RequireLoginEventArgs loginEventArgs)
        {
            _storeType = loginEventArgs.Shop.StoreType;
            var shop = AddV2().FirstOrDefault(s => s.ShopIdentity == loginEventArgs.Shop.ShopIdentity);
            if (shop == null)
            {
                throw new Exception("授权账号与当前绑定店铺" + loginEventArgs.Shop.ShopIdentity + "不一致，请重新授权！");
            }
            loginEventArgs.AccessToken = loginEventArgs.Shop.AccessToken = shop.AccessToken;
            loginEventArgs.RefreshToken = loginEventArgs.Shop.RefreshToken = shop.RefreshToken;
            loginEventArgs.Shop.Authrized = true;
            loginEventArgs.Result = true;
            return true;
        }

        /// <summary>
        /// Signs in again with the shop's kept tokens, by reading the shop's details.
        /// </summary>
        public bool Login(OnlineShop shop)
        {
            try
            {
                return shop.Authrized = new LoginAPIV2().GetShopInfo(shop) != null;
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
            switch (navigationMenu)
            {
                case global::JSON.GTA.API.Contract.NavigationMenus.listing:
                    return new ProductsManage(currentShop);
                case global::JSON.GTA.API.Contract.NavigationMenus.marketing:
                    return new MarketingManage(currentShop);
                default:
                    return null;
            }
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
        /// The shop's category tree kept locally (its site's categories).
        /// </summary>
        public List<CategoryMapClass> GetCategory(OnlineShop shop)
        {
            return ToCategoryMap(ProductCategoryBLL.CreateInstance(shop).GetLocalCategoryList());
        }

        private static List<CategoryMapClass> ToCategoryMap(ProductCategory[] categories)
        {
            if (categories == null || categories.Length == 0)
                return null;
            return categories.Select(c => new CategoryMapClass
            {
                CategoryID = c.CategoryId.ToString(),
                CategoryName = c.CatetoryName,
                CategoryDisplayName = string.IsNullOrWhiteSpace(c.CatetoryCnName) ? c.CatetoryName : c.CatetoryName + "(" + c.CatetoryCnName + ")",
                Categorys = ToCategoryMap(c.ChildCategorys)
            }).ToList();
        }

        public List<Attributes> GetAttributes(string categoryId, OnlineShop shop)
        {
            return ProductCategoryBLL.CreateInstance(shop).GetAttrs(Convert.ToInt64(categoryId)).Select(a => new Attributes
            {
                AttributesyName = a.Name,
                AttributesValue = a.Children?.Select(v => new Values(v.ToString())).ToArray()
            }).ToList();
        }
    }
}
