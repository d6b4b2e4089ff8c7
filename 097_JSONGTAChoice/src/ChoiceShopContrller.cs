/*
 * Connects a shop of type Choice to the application and serves its pages, products and login
 * checks. The flow starts with Authorize, which stores an authorization code. Add or Login then
 * exchange that code for a third-party account and read that account's shop list. Add turns the
 * result into a new OnlineShop, and Login re-authorizes an existing one. AuthorizationCode is
 * shared state between these calls: it is validated through IDataErrorInfo for the bound form and
 * reported through INotifyPropertyChanged. GetProducts loads every stored product and attaches
 * category names and attribute metadata in parallel.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using JSON.GTA.API.Contract;
using JSON.GTA.Choice.API;
using JSON.GTA.Choice.DAL.Impl;
using JSON.GTA.Choice.BLL;
using JSON.GTA.Choice.Entity;
using JSON.GTA.Choice.Views;
using JSON.GTA.Commands;
using JSON.GTA.Entity;
using JSON.GTA.Ali.API;
using JSON.GTA.Ali.Entity;

namespace JSON.GTA.Choice
{
    public class ChoiceShopContrller : IShopContrller, System.ComponentModel.IDataErrorInfo, System.ComponentModel.INotifyPropertyChanged
    {
        /// <summary>
        /// One static instance is created when the class is first used, and it is exposed through
        /// Current.
        /// </summary>
        private static readonly IShopContrller _current = new JSON.GTA.Choice.ChoiceShopContrller();

        /// <summary>
        /// The menus offered for this shop type. CreateNewPage builds a page only for Sku,
        /// Inventory and Order, so Product yields a null page.
        /// </summary>
        private static readonly NavigationMenus[] _navigationMenus = new NavigationMenus[]
		{
			JSON.GTA.API.Contract.NavigationMenus.Product,
			JSON.GTA.API.Contract.NavigationMenus.Sku,
			JSON.GTA.API.Contract.NavigationMenus.Inventory,
			JSON.GTA.API.Contract.NavigationMenus.Order
		};

        /// <summary>
        /// A static command shared by every instance; its parameter is the shop whose option dialog
        /// is opened modally.
        /// </summary>
        private static RelayCommand<OnlineShop> _setting = new RelayCommand<OnlineShop>(new Action<OnlineShop>(Setting_Execute), null);

        private string authorizationCode;

        [field: NonSerialized]
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }

        public static IShopContrller Current
        {
            get
            {
                return _current;
            }
        }

        public NavigationMenus[] NavigationMenus
        {
            get
            {
                return _navigationMenus;
            }
        }

        private static void Setting_Execute(JSON.GTA.Entity.OnlineShop shop)
        {
            new JSON.GTA.Choice.Views.ShopOption(shop).ShowDialog();
        }

        public System.Windows.Input.ICommand Setting
        {
            get
            {
                return ChoiceShopContrller._setting;
            }
        }

        public bool CanSelectProduct
        {
            get
            {
                return false;
            }
        }

        public string Error
        {
            get
            {
                return this["AuthorizationCode"];
            }
        }

        /// <summary>
        /// The column name is ignored: every property reports the authorization message while
        /// AuthorizationCode is null or empty, and an empty string once it is set, so Error follows
        /// the same rule.
        /// </summary>
        public string this[string columnName]
        {
            get
            {
                if (string.IsNullOrEmpty(AuthorizationCode))
                {
                    return "授权失败，请按授权流程完成授权";
                }
                return string.Empty;
            }
        }

        /// <summary>
        /// Exchanges the stored code for an account; an account with an empty Identity yields null
        /// instead of a shop. Each fetched shop receives the account's refresh token before the
        /// list check, so a returned existing shop carries it.
        /// </summary>
        public JSON.GTA.Entity.OnlineShop Add()
        {
            if (string.IsNullOrEmpty(AuthorizationCode))
            {
                throw new System.ArgumentException("授权失败，请按授权流程完成授权");
            }
            JSON.GTA.API.Contract.ThirdPartyAccount thirdPartyAccount = JSON.GTA.Choice.API.SdkAriseLogin.QueryAuthrizeStatus(AuthorizationCode);
            if (string.IsNullOrEmpty(thirdPartyAccount.Identity))
            {
                return null;
            }
            List<OnlineShop> shops = JSON.GTA.Choice.API.SdkAriseLogin.GetShops(thirdPartyAccount.AccessToken, thirdPartyAccount.Identity);
            foreach (OnlineShop current in shops)
            {
                current.RefreshToken = thirdPartyAccount.RefreshToken;
            }

            // When this check on the fetched list passes, the first shop is returned and no new
            // shop or currency lookup is made.
            if (LinqExtension.IsEmptyAndGreaterThanZero<JSON.GTA.Entity.OnlineShop>(shops))
            {
                return shops.FirstOrDefault<OnlineShop>();
            }
            // Otherwise a new shop is built with id 0 from the account: its identity and nickname
            // are both the account Identity.
            OnlineShop onlineShop = new OnlineShop(0, ShopType.Choice, thirdPartyAccount.Identity);
            onlineShop.AccessToken = thirdPartyAccount.AccessToken;
            onlineShop.RefreshToken = thirdPartyAccount.RefreshToken;
            onlineShop.Nickname = thirdPartyAccount.Identity;
            
            // The currency starts as the seller profile's quotation currency and is replaced by
            // the product-country currency when that lookup returns non-null.
            MerchantProfileInfo sellerProfile = SdkAliLogin.GetSellerProfile(thirdPartyAccount.Identity);
            string currency = sellerProfile.QuotationCurrency;
            string country = SdkAliLogin.GetProductCountryCurrency(thirdPartyAccount.Identity, onlineShop);
            if (country != null)
            {
                currency = country;
            }
            else
            {
                // With no country currency, the user picks one in a dialog. Dispatcher.Invoke runs
                // it on the UI thread and blocks until it closes. If the dialog is not confirmed
                // with true, the quotation currency is kept.
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    JSON.GTA.Ali.Views.SmtShopCurrencySelect smtShopCurrencySelect = new JSON.GTA.Ali.Views.SmtShopCurrencySelect();
                    var dialogResult_m = smtShopCurrencySelect.ShowDialog();
                    if (dialogResult_m == true)
                    {
                        currency = smtShopCurrencySelect.SelectCurrency.ToString();

                    }

                })
                    );
                
              
            }
            onlineShop.Currency = currency;
            onlineShop.Authrized = true;
            return onlineShop;
        }

        public List<OnlineShop> AddV2()
        {
            throw new NotImplementedException();
        }
        /// <summary>
        /// Stores the key of the first authorization entry as AuthorizationCode, which raises
        /// PropertyChanged. It then always throws, and the caller receives the entry's value, with
        /// "AeCallback" rewritten, as the exception message.
        /// </summary>
        public void Authorize()
        {
            var shopsAuthrize = JSON.GTA.Choice.API.SdkAriseLogin.GetShopAuthrize();
            AuthorizationCode = shopsAuthrize.FirstOrDefault().Key;
            throw new Exception(shopsAuthrize.FirstOrDefault().Value.Replace("AeCallback", "AeCallback%253Ftype%253DGTA"));
        }

        public string AuthorizationCode
        {
            get
            {
                return authorizationCode;
            }
            set
            {
                // Assigning the same value raises no notification.
                if (authorizationCode != value)
                {
                    authorizationCode = value;
                    OnPropertyChanged("AuthorizationCode");
                }
            }
        }

        public string AuthorizeIdentity
        {
            get { return AuthorizationCode; }
        }

        /// <summary>
        /// Writes the field directly, so the code is cleared without a PropertyChanged event before
        /// the add-shop template is loaded from the assembly's XAML resource.
        /// </summary>
        public object CreateAddShopDataTemplate()
        {
            this.authorizationCode = string.Empty;
            return Application.LoadComponent(new Uri(@"/JSON.GTA.Choice;component/AddShopDataTemplate.xaml", UriKind.Relative)) as DataTemplate;
        }

        public object CreateLoginDataTemplate(RequireLoginEventArgs requireLoginEventArgs)
        {
            return null;
        }

        public IShopSetting CreateDefaultShopSetting()
        {
            return new ChoiceShopSetting();
        }

        public System.Windows.Controls.Page CreateNewPage(JSON.GTA.Entity.OnlineShop currentShop, NavigationMenus navigationMenu)
        {
            switch (navigationMenu)
            {
                case JSON.GTA.API.Contract.NavigationMenus.Sku:
                    return new ProductManager(currentShop);
                case JSON.GTA.API.Contract.NavigationMenus.Inventory:
                    return new WarehouseProductManager(currentShop);
                case JSON.GTA.API.Contract.NavigationMenus.Order:
                    return new MsOrderManager();
            }
            return null;
        }

        public System.Windows.Controls.Page CreateSelectProduct(JSON.GTA.Entity.OnlineShop currentShop, int[] productIds = null, bool IsSingle = false)
        {
            throw new System.NotImplementedException();
        }

        public List<JSON.GTA.Entity.Attributes> GetAttributes(string categoryId, JSON.GTA.Entity.OnlineShop shop)
        {
            throw new NotImplementedException();
        }

        public List<JSON.GTA.Entity.CategoryMapClass> GetCategory(JSON.GTA.Entity.OnlineShop shop)
        {
            throw new NotImplementedException();
        }

        public JSON.GTA.Entity.ICrossPlatform GetProductInfoBy(string productId, JSON.GTA.Entity.OnlineShop currentShop)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Parallel.ForEach returns only after all products are processed. Each iteration changes
        /// only its own product, and the same array is returned.
        /// </summary>
        public IPlatformProduct[] GetProducts(JSON.GTA.Entity.OnlineShop shop)
        {
            ChoiceProductInfo[] Products = new ProductDAL(shop).GetAllProducts();
            System.Threading.Tasks.Parallel.ForEach(Products, (n) =>
            {
                // A separate category BLL instance is created per product inside the parallel loop
                // instead of one shared across threads.
                var bll = JSON.GTA.Choice.BLL.ProductCategoryBLL.CreateInstance(shop);
                var category = bll.GetLocalLeafCategoryById(n.CategoryId);
                n.CategoryName = category?.DisplayName;

                AliProductAttribute2[] Atts = bll.GetProductAttributes(n.CategoryId, false, true);
                if (n.PropertyList != null && n.PropertyList.Any())
                {
                    foreach (var t in n.PropertyList)
                    {
                        // Attributes are matched by AttrId against the category's attribute Id; a
                        // property with no match gets null.
                        t.Attribute = Atts?.FirstOrDefault(a => t.AttrId == a.Id);
                    }
                }

                // A second attribute fetch keeps only the SKU attribute type. These are used for
                // both the product's SKU properties and the properties of each SKU price entry.
                AliProductAttribute2ForSku[] Atts2 = JSON.GTA.Choice.BLL.ProductCategoryBLL.CreateInstance(shop).GetProductAttributes(n.CategoryId, false, true).OfType<AliProductAttribute2ForSku>().ToArray();
                if (n.SkuPropertyList != null && n.SkuPropertyList.Any())
                {
                    foreach (var t in n.SkuPropertyList)
                    {
                        t.Attr = (Atts2 == null) ? null : Atts2.FirstOrDefault(a => t.AttrId == a.Id);
                    }
                }


                if (n.SkuPriceList.IsEmptyAndGreaterThanZero())
                {

                    foreach (var t in n.SkuPriceList)
                    {
                        foreach (var tt in t.SkuPropertyList)
                        {
                            tt.Attr = (Atts2 == null) ? null : Atts2.FirstOrDefault(a => tt.AttrId == a.Id);
                        }
                    }
                }
                // The stored product is stamped with the owning shop's id.
                n.ShopId = shop.ShopId;
            });

            return Products;
        }


        public string GetTitle(JSON.GTA.Entity.OnlineShop shop)
        {
            return shop.ToString();
        }

        /// <summary>
        /// Re-authorizes an existing shop from the stored code. The shop must appear in the
        /// account's shop list by ShopIdentity; its site and tokens are then copied from the first
        /// match.
        /// </summary>
        public bool Login(JSON.GTA.Entity.RequireLoginEventArgs loginEventArgs)
        {
            if (string.IsNullOrEmpty(AuthorizationCode))
            {
                throw new System.ArgumentException("授权失败，请按授权流程完成授权");
            }
            JSON.GTA.API.Contract.ThirdPartyAccount thirdPartyAccount = JSON.GTA.Choice.API.SdkAriseLogin.QueryAuthrizeStatus(AuthorizationCode);

            List<OnlineShop> shops = JSON.GTA.Choice.API.SdkAriseLogin.GetShops(thirdPartyAccount.AccessToken, thirdPartyAccount.Identity);
            if (LinqExtension.IsEmptyAndGreaterThanZero<JSON.GTA.Entity.OnlineShop>(shops) && shops.Contains(new Predicate<JSON.GTA.Entity.OnlineShop>(i => i.ShopIdentity == loginEventArgs.Shop.ShopIdentity)))
            {
                loginEventArgs.Shop.Authrized = true;
                loginEventArgs.Shop.ShopSite = shops.FirstOrDefault(i => i.ShopIdentity == loginEventArgs.Shop.ShopIdentity).ShopSite;
                loginEventArgs.Shop.AccessToken = shops.FirstOrDefault(i => i.ShopIdentity == loginEventArgs.Shop.ShopIdentity).AccessToken;
                loginEventArgs.Shop.RefreshToken = shops.FirstOrDefault(i => i.ShopIdentity == loginEventArgs.Shop.ShopIdentity).RefreshToken;
                loginEventArgs.Result = true;
                return true;
            }
            else
            {
                // With no matching shop, a different account identity throws a message naming both
                // identities; the same identity only reports false.
                if (thirdPartyAccount.Identity != loginEventArgs.Shop.ShopIdentity)
                {
                    throw new Exception("授权账号" + thirdPartyAccount.Identity + "与当前绑定店铺" + loginEventArgs.Shop.ShopIdentity + "不一致，请重新授权！");
                }
                loginEventArgs.Result = false;
                return false;
            }
        }

        public bool Login(JSON.GTA.Entity.OnlineShop shop)
        {
            throw new System.NotImplementedException();
        }
    }
}
