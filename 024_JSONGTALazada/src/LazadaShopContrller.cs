/*
 * Acts as the single Lazada shop controller behind the IShopContrller contract, reached through
 * Current. Authorize records the sites the user picked in ShopTypes. AddV2 then exchanges the
 * authorization code for shop info and builds one OnlineShop per returned country that matches a
 * picked site, so Authorize must run before AddV2. Login reuses the same code to refresh the
 * tokens of an existing shop whose identity matches. The remaining members build pages, data
 * templates and the settings command, and load products, category trees and attributes through the
 * DAL and BLL factories.
 */
using JSON.GTA.Commands;
using JSON.GTA.ControlLibrary;
using JSON.GTA.Entity;
using JSON.GTA.Lazada.Entity;
using JSON.GTA.Lazada.Views;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Input;
using System.Threading.Tasks;
using System.Windows;
using JSON.GTA.API.Contract;
using JSON.GTA.Lazada.DAL;
using JSON.GTA.IM.View;
using System.Collections.ObjectModel;
using JSON.GTA.Lazada.BLL;

namespace JSON.GTA.Lazada
{
    public class LazadaShopContrller : IShopContrller
    {
        /// <summary>
        /// Created once, and the constructor is private, so every caller shares this instance,
        /// including its ShopTypes and _loginBLL.
        /// </summary>
        private static readonly IShopContrller _current = new LazadaShopContrller();

        /// <summary>
        /// 全局实例
        /// </summary>
        public static IShopContrller Current
        {
            get { return _current; }
        }

        /// <summary>
        /// Turns an authorization code into LazadaShopInfo; both AddV2 and Login depend on it.
        /// </summary>
        private LazadaLoginBLL _loginBLL;

        private LazadaShopContrller()
        {
            _loginBLL = new LazadaLoginBLL();
        }

        /// <summary>
        /// 店铺标题
        /// </summary>
        /// <param name="shop">店铺</param>
        /// <returns></returns>
        public string GetTitle(OnlineShop shop)
        {
            // The title is whatever OnlineShop.ToString returns.
            return shop.ToString();
        }

        public object CreateAddShopDataTemplate()
        {
            // Loads the XAML resource from this assembly; the as cast yields null if its root
            // element is not a DataTemplate.
            return Application.LoadComponent(new Uri("/JSON.GTA.Lazada;component/AddShopDataTemplate.xaml", UriKind.Relative)) as DataTemplate;
        }

        public object CreateLoginDataTemplate(RequireLoginEventArgs requireLoginEventArgs)
        {
            // The event arguments are not used, so every login gets the same template.
            return Application.LoadComponent(new Uri("/JSON.GTA.Lazada;component/LoginShopDataTemplate.xaml", UriKind.Relative)) as DataTemplate;
        }

        /// <summary>
        /// Filled by Authorize with the sites chosen in the dialog and read by AddV2 to filter
        /// countries; it stays null until the dialog has been confirmed once.
        /// </summary>
        public string[] ShopTypes;
        public void Authorize()
        {
            // Authorize always ends by throwing. After a confirmed dialog the message is the
            // literal CB when more than one site was chosen, otherwise the single chosen site; an
            // empty ShopTypes makes ShopTypes[0] throw IndexOutOfRangeException instead. A
            // cancelled dialog throws with 异常.
            LazadaAuthorize authorize = new LazadaAuthorize();
            if (authorize.ShowDialog()==true)
            {
                ShopTypes = authorize.ShopTypes;
                if (ShopTypes.Length > 1) {
                    throw new Exception("CB");
                }
                else
                {
                    throw new Exception(ShopTypes[0]);
                }
            }
            else
            {
                throw new Exception("异常");
            }
            
        }

        private string authorizationCode;
        /// <summary>
        /// Not cached: each read calls Authorization.GetCode again, so AddV2 and Login fetch it
        /// more than once per call.
        /// </summary>
        public string AuthorizationCode
        {
            get
            {
                return Authorization.GetCode();
            }
        }

        /// <summary>
        /// Menus offered for Lazada shops, in this order; order is listed, but CreateNewPage has no
        /// case for it and returns null.
        /// </summary>
        private static readonly NavigationMenus[] _navigationMenus = new NavigationMenus[] { 
            global::JSON.GTA.API.Contract.NavigationMenus.order, global::JSON.GTA.API.Contract.NavigationMenus.listing, global::JSON.GTA.API.Contract.NavigationMenus.marketing, global::JSON.GTA.API.Contract.NavigationMenus.erp, global::JSON.GTA.API.Contract.NavigationMenus.im
        };

        public NavigationMenus[] NavigationMenus
        {
            get { return _navigationMenus; }
        }

        /// <summary>
        /// Returns new, unsaved shops (id 0) flagged Authrized and carrying the account's shared
        /// access and refresh tokens. Throws ArgumentException when there is no code or the
        /// response has no access token.
        /// </summary>
        public List<OnlineShop> AddV2() {
            List<OnlineShop> list = new List<OnlineShop>();
            if (string.IsNullOrEmpty(AuthorizationCode))
            {
                throw new ArgumentException("授权失败，请按授权流程完成授权");
            }
            else {

                LazadaShopInfo result = _loginBLL.GetShopInfo(AuthorizationCode);
                if (result != null && !string.IsNullOrWhiteSpace(result.AccessToken))
                {
                    // Several countries on one account: each country that equals a chosen site,
                    // ignoring case, becomes a shop. For example, country "my" with seller "123"
                    // and chosen site "MY" yields identity MY_123.
                    if (result.CountryUserInfos.Count() > 1)
                    {
                        foreach (var co in result.CountryUserInfos)
                        {
                            var data = ShopTypes.FirstOrDefault(o => o.ToLower() == co.Country.ToLower());
                            if (data != null)
                            {
                                OnlineShop shop = new OnlineShop(0, ShopType.Lazada, co.Country.ToUpper() + "_" + co.SellerId);
                                shop.AccessToken = result.AccessToken.ToString();
                                shop.RefreshToken = result.RefreshToken.ToString();
                                shop.ShopSite = co.Country.ToEmun<ShopSite>();
                                shop.Authrized = true;
                                list.Add(shop);
                            }
                        }
                    }
                    else if (ShopTypes.FirstOrDefault(o => o.ToLower() == result.CountryUserInfos?[0].Country.ToLower()) != null)
                    {
                        OnlineShop shop = new OnlineShop(0, ShopType.Lazada, result.CountryUserInfos?[0].Country.ToUpper() + "_" + result.CountryUserInfos?[0].SellerId);
                        shop.AccessToken = result.AccessToken.ToString();
                        shop.RefreshToken = result.RefreshToken.ToString();
                        if (result.CountryUserInfos != null)
                        {
                            shop.ShopSite = result.CountryUserInfos[0].Country.ToEmun<ShopSite>();
                        }
                        
                        shop.Authrized = true;
                        list.Add(shop);
                    }
                    // A count mismatch means some chosen site produced no shop. The lookup matches
                    // ShopSite.ToString() to the site string exactly, including case. For example,
                    // if MY and TH were chosen but the account has only MY, TH is listed in a
                    // message box and the MY shop is still returned.
                    if(list.Count()!= ShopTypes.Length) {
                        List<string> noErrorList = new List<string>();
                        foreach (string site in ShopTypes)
                        {
                            if (list.FirstOrDefault(o => o.ShopSite.ToString() == site) == null){
                                noErrorList.Add(site);
                            }
                        }
                        if (noErrorList.IsEmptyAndGreaterThanZero()){
                            MessageBoxHelper.ShowMessage(string.Format("以下站点添加失败,授权账号不包含所选的站点:{0}", string.Join(",", noErrorList)));
                        }
                    }
                }
                else
                {
                    throw new ArgumentException("授权失败，请按授权流程完成授权");
                }
            }
            return list;
        }

        public OnlineShop Add()
        {
            // Always throws; adding shops goes through AddV2.
            throw new ArgumentException("授权失败，请按授权流程完成授权");
        }

        /// <summary>
        /// 登陆
        /// </summary>
        /// <returns>成功或失败</returns>
        public bool Login(RequireLoginEventArgs loginEventArgs)
        {
            // Checks that the current authorization code belongs to the shop being logged in. On a
            // match it copies fresh tokens onto that shop and reports success through both the
            // return value and loginEventArgs.Result.
            if (string.IsNullOrEmpty(AuthorizationCode))
            {
                throw new ArgumentException("授权失败，请按授权流程完成授权");
            }
            if (!string.IsNullOrWhiteSpace(AuthorizationCode))
            {
                LazadaShopInfo result = _loginBLL.GetShopInfo(AuthorizationCode);
                // An account with no country info ends here, and the response Code becomes the
                // exception message.
                if (!result.CountryUserInfos.IsEmptyAndGreaterThanZero()) {
                    throw new ArgumentException(result.Code);
                }
                    // The identity is built as in AddV2 but from the first country only. For
                    // example, country "th" with seller "77" gives TH_77, which is then compared
                    // with the shop identity ignoring case.
                    var CompanyId = result.CountryUserInfos?[0].Country.ToUpper() + "_" + result.CountryUserInfos?[0].SellerId;
                    if (!string.IsNullOrWhiteSpace(result.CountryUserInfos?[0].SellerId) && CompanyId.ToUpper() == loginEventArgs.Shop.ShopIdentity.ToUpper())
                    {
                        loginEventArgs.Shop.AccessToken = result.AccessToken;
                        loginEventArgs.Shop.RefreshToken = result.RefreshToken;
                        loginEventArgs.Shop.Authrized = true;

                        loginEventArgs.Result = true;
                        return true;
                    }
                    else if (CompanyId.ToUpper() != loginEventArgs.Shop.ShopIdentity.ToUpper())
                    {
                        throw new Exception("授权账号" + CompanyId + "与当前绑定店铺" + loginEventArgs.Shop.ShopIdentity + "不一致，请重新授权！");
                    }
                    else
                    {
                        // Reached only when the identities match but the seller id is blank, e.g.
                        // country "th" with no seller against a shop identity of TH_.
                        loginEventArgs.Result = false;
                        return false;
                    }
            }
            throw new ArgumentException("授权失败，请按授权流程完成授权");
        }



        public IShopSetting CreateDefaultShopSetting()
        {
            return new ShopSetting();
        }

        /// <summary>
        /// 创建一个Page
        /// </summary>
        /// <param name="currentShop">当前店铺</param>
        /// <param name="navigationMenu">当前二级导航菜单</param>
        /// <returns></returns>
        public Page CreateNewPage(OnlineShop currentShop, NavigationMenus navigationMenu)
        {
            // Any menu without a case, including order, yields null rather than a page.
            switch (navigationMenu)
            {
                case global::JSON.GTA.API.Contract.NavigationMenus.listing:
                    {
                        return new ProductsManage(currentShop);
                    }
                case global::JSON.GTA.API.Contract.NavigationMenus.erp:
                    {
                        return new WebErpOrder() ;
                    }

                case global::JSON.GTA.API.Contract.NavigationMenus.im:
               {
                   return new MessageManage();
               }

                case global::JSON.GTA.API.Contract.NavigationMenus.marketing:
                    {
                        return new MarketingManager(currentShop);

                    }
                default:
                    return null;
            }
        }


        public bool Login(OnlineShop shop)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Static, so one command instance serves all shops; the shop to configure arrives as the
        /// command parameter.
        /// </summary>
        static RelayCommand<OnlineShop> _setting = new RelayCommand<OnlineShop>(Setting_Execute);

        private static void Setting_Execute(OnlineShop shop)
        {
            // ShowDialog blocks until the options window closes.
            new ShopOption(shop).ShowDialog();

        }

        public ICommand Setting
        {
            get { return _setting; }
        }


        public bool CanSelectProduct
        {
            get { return false; }
        }

        public Page CreateSelectProduct(OnlineShop currentShop, int[] productIds, bool IsSingle = false)
        {
            throw new NotImplementedException();
        }

        public ICrossPlatform GetProductInfoBy(string productId,OnlineShop currentShop)
        {
            throw new NotImplementedException();
        }

        public IPlatformProduct[] GetProducts(OnlineShop shop)
        {
            //获取产品列表
            var products = DALFactory.EnsureInstance.CreateProductDAL(shop).GetAllProducts();
            // Stamps the owning shop id on every returned product in parallel; each iteration
            // writes only its own item, and the same array is returned.
            Parallel.ForEach(products, n => { n.ShopId = (int)shop.ShopId; });
            return products;
          
        }

        public List<CategoryMapClass> GetCategory(OnlineShop shop)
        {
            IList<LazadaProductCategory> categories = DALFactory.EnsureInstance.CreatePorductCategory(shop).SelectProductCategory();
            // A missing or empty category list shows a prompt to refresh and returns null.
            // Otherwise the tree is built from the roots, which have parent id 0.
            if (categories != null && categories != null && categories.Count() > 0)
                return FindChildCategoryList(categories.ToList(), 0);
            else
            {
                MessageBox.Show("类目为空，请刷新类目");
                return null;
            }
        }

        /// <summary>
        /// Builds the subtree under parentId by scanning the whole flat list at each level and
        /// recursing on every match. Returns null instead of an empty list, so leaf categories end
        /// up with Categorys set to null.
        /// </summary>
        public List<CategoryMapClass> FindChildCategoryList(List<LazadaProductCategory> source, long parentId)
        {
            var roots = new List<CategoryMapClass>();
            foreach (var sourceCategory in source)
            {

                if (sourceCategory.ParentId == parentId)
                {
                    // The display name adds the second name in brackets when it is present, e.g.
                    // CategoryName "A" with CategoryCnName "B" shows as "A(B)"; CategoryName keeps
                    // the plain name.
                    string category = sourceCategory.CategoryName;
                    if (!string.IsNullOrWhiteSpace(sourceCategory.CategoryCnName))
                        category = sourceCategory.CategoryName+ "("+sourceCategory.CategoryCnName+")";
                    var mappedCategory = new CategoryMapClass() { CategoryID = sourceCategory.CategoryId.ToString(), CategoryDisplayName = category, CategoryName = sourceCategory.CategoryName, Categorys = FindChildCategoryList(source, sourceCategory.CategoryId)?.ToList() };
                    roots.Add(mappedCategory);
                }
            }
            if (roots.Count()==0)
                return null;
            else
                return roots;
        }

        /// <summary>
        /// Maps each attribute of the category to an Attributes entry; Convert.ToInt64 throws
        /// FormatException for a non-numeric categoryId.
        /// </summary>
        public List<Attributes> GetAttributes(string  categoryId, OnlineShop shop)
        {
            List<Attributes> AttributesList = new List<Attributes>();
            IList<ProductAttr> Attrs = ProductCategoryBLL.CreateInstance(shop).GetAttrs(Convert.ToInt64(categoryId));
            foreach (var item in ProductCategoryBLL.CreateInstance(shop).GetAttrs(Convert.ToInt64(categoryId)))
            {
                ReadOnlyCollection<ProductAttrValue> Children = item.Children;
                
                // Attributes with child values carry them as strings via ToString, while the rest
                // leave AttributesValue unset; in both branches IsSku is set only for SKU
                // attributes.
                if (Children?.Count()>0 &&item.Children!=null)
                {
                    Attributes attributes = new Attributes();
                    attributes.AttributesValue = item.Children.Select(o => new Values(o.ToString())).ToArray();
                    attributes.AttributesyName = item.Name;
                    if (item.AttributeType == AttributeTypeEnum.SKU)
                        attributes.IsSku = true;
                    AttributesList.Add(attributes);
                }
                else
                {
                    Attributes attributes = new Attributes();
                    attributes.AttributesyName = item.Name;
                    if (item.AttributeType == AttributeTypeEnum.SKU)
                        attributes.IsSku = true;
                    AttributesList.Add(attributes);
                }

                
            }
            return AttributesList;
        }


        /// <summary>
        /// Goes through AuthorizationCode, so each read fetches the code again.
        /// </summary>
        public string AuthorizeIdentity
        {
            get { return this.AuthorizationCode; }
        }
    }
}
