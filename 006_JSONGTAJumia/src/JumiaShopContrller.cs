/*
 * Connects the Jumia shop type to the host application through one shared instance. It supplies
 * the add-shop and login templates, checks an email, site and API key with LoginBLL, and builds
 * the pages, category tree, attributes and product lists the host asks for.
 * CreateAddShopDataTemplate and CreateLoginDataTemplate reset the Email, SelectShopSite and
 * AuthorizationCode fields that Add and Login later read, so one of them must come first. Because
 * every caller shares those fields, only one form can be in use at a time. Categories are read
 * flat through the DAL factory and nested by recursion from parent 0, while attributes come from
 * ProductCategoryBLL.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Controls;
using System.Windows.Input;
using JSON.GTA.API.Contract;
using JSON.GTA.Commands;
using JSON.GTA.ControlLibrary;
using JSON.GTA.Entity;
using JSON.GTA.Jumia.BLL;
using JSON.GTA.Jumia.DAL;
using JSON.GTA.Jumia.Views;

namespace JSON.GTA.Jumia
{
    /// <summary>
    /// Jumia平台控制器
    /// </summary>
    public partial class JumiaShopContrller : IShopContrller
    {
        /// <summary>
        /// The only instance, built once when the type is first used. The private constructor
        /// prevents any other, so the credential fields below are shared by every caller of
        /// Current.
        /// </summary>
        private static readonly IShopContrller _current = new JumiaShopContrller();
        private JumiaShopContrller()
        {
            _loginBLL = new LoginBLL();
        }
        private LoginBLL _loginBLL;

        /// <summary>
        /// Jumia平台实例
        /// </summary>
        public static IShopContrller Current
        {
            get { return _current; }
        }

        /// <summary>
        /// 获取显示的标题
        /// </summary>
        /// <param name="shop"></param>
        /// <returns></returns>
        public string GetTitle(OnlineShop shop)
        {
            return shop.ToString();
        }

        /// <summary>
        /// 创建新增店铺页面
        /// </summary>
        /// <returns></returns>
        public object CreateAddShopDataTemplate()
        {
            // Clears the form state before an add-shop form is shown and defaults the site to Ae,
            // so values typed for an earlier shop do not carry into Add.
            this.Email = string.Empty;
            this.SelectShopSite = ShopSite.Ae;
            this.AuthorizationCode = string.Empty;
            return System.Windows.Application.LoadComponent(new Uri("/JSON.GTA.Jumia;component/AddShopDataTemplate.xaml", UriKind.Relative)) as System.Windows.DataTemplate;
        }
        /// <summary>
        /// 登录页面
        /// </summary>
        /// <param name="requireLoginEventArgs"></param>
        /// <returns></returns>
        public object CreateLoginDataTemplate(RequireLoginEventArgs requireLoginEventArgs)
        {
            // Prefills the account and site from the shop being logged in and clears the key, so
            // Login checks a newly entered key against this shop's email and site.
            this.Email = requireLoginEventArgs.Shop.ShopAccount;
            this.SelectShopSite = requireLoginEventArgs.Shop.ShopSite;
            this.AuthorizationCode = string.Empty;
            return System.Windows.Application.LoadComponent(new Uri("/JSON.GTA.Jumia;component/LoginShopDataTemplate.xaml", UriKind.Relative)) as System.Windows.DataTemplate;
        }
        /// <summary>
        /// 跳到授权页面
        /// </summary>
        public void Authorize()
        {
            return;
        }

        /// <summary>
        /// 站点集合
        /// </summary>
        public ShopSite[] ShopSites
        {
            get
            {
                // A new array is built on each read, so a caller that changes it does not affect
                // later reads.
                return new ShopSite[] { ShopSite.Ae, ShopSite.Br, ShopSite.Cl, ShopSite.Co, ShopSite.Ke, ShopSite.Mx, ShopSite.Ma, ShopSite.Ng, ShopSite.Ug, ShopSite.Pk, ShopSite.Ph, ShopSite.ZA, ShopSite.Sa, ShopSite.Ivorycoast };
            }
        }


        private string authorizationCode;
        /// <summary>
        /// API Key
        /// </summary>
        public string AuthorizationCode
        {
            get { return authorizationCode; }
            set { authorizationCode = value; }
        }

        private ShopSite selectShopSite;
        /// <summary>
        /// 选择的站点
        /// </summary>
        public ShopSite SelectShopSite
        {
            get { return selectShopSite; }
            set { selectShopSite = value; }
        }

        private string email;
        /// <summary>
        /// 邮箱
        /// </summary>
        public string Email
        {
            get { return email; }
            set { email = value; }
        }



        /// <summary>
        /// CreateNewPage returns null for AdPerformance, since only ProductManage and ErpOrder have
        /// pages there.
        /// </summary>
        private static readonly NavigationMenus[] _navigationMenus = new NavigationMenus[] { JSON.GTA.API.Contract.NavigationMenus.AdPerformance, JSON.GTA.API.Contract.NavigationMenus.ProductManage, JSON.GTA.API.Contract.NavigationMenus.ErpOrder };

        /// <summary>
        /// 菜单
        /// </summary>
        public NavigationMenus[] NavigationMenus
        {
            get { return _navigationMenus; }
        }

        /// <summary>
        /// 增加平台
        /// </summary>
        public OnlineShop Add()
        {
            // Email must contain a non-blank character, while the key below is rejected only when
            // null or empty, so a key made of spaces still reaches Verify.
            if (string.IsNullOrWhiteSpace(this.Email))
            {
                throw new ArgumentException("请输入Jumia后台的Email账号");
            }

            if (string.IsNullOrEmpty(this.AuthorizationCode))
            {
                throw new ArgumentException("请输入Email对应的API Key！");
            }
            // A failed check is reported by throwing ArgumentException, not by a return value, so
            // callers must catch it to show the message.
            if (!this._loginBLL.Verify(this.email, this.AuthorizationCode, this.SelectShopSite))
            {
                throw new ArgumentException("授权失败，请检查授权信息！");
            }
            // The shop name joins the site's text form and the email with an underscore, for
            // example "Ng_" followed by the email when the site prints as Ng. The API key is
            // stored as both access and refresh token.
            var shop = new OnlineShop(0, ShopType.Jumia, string.Format("{0}_{1}", this.SelectShopSite, this.Email))
            {
                AccessToken = this.AuthorizationCode,
                RefreshToken = this.AuthorizationCode,
                ShopAccount = this.Email,
                Nickname = this.Email,
                ShopSite = this.SelectShopSite,
                Authrized = true
            };
            return shop;
        }

        /// <summary>
        /// 登录平台
        /// </summary>
        public bool Login(RequireLoginEventArgs loginEventArgs)
        {
            // Unlike Add, Email is not checked here; it was copied from the shop by
            // CreateLoginDataTemplate.
            if (string.IsNullOrEmpty(this.AuthorizationCode))
            {
                throw new ArgumentException("请输入Email对应的API Key！");
            }
            if (!this._loginBLL.Verify(this.email, this.AuthorizationCode, this.SelectShopSite))
            {
                throw new ArgumentException("授权失败，请检查授权信息！");
            }

            // On success the passed-in shop is updated in place and Result is set, so the caller
            // sees the login through both the event args and the return value. This method never
            // returns false; failures throw instead.
            loginEventArgs.Shop.AccessToken = this.AuthorizationCode;
            loginEventArgs.Shop.RefreshToken = this.AuthorizationCode;
            loginEventArgs.Shop.Authrized = true;
            loginEventArgs.Result = true;
            return true;
        }

        /// <summary>
        /// 创建当前平台的默认设置
        /// </summary>
        /// <returns></returns>
        public IShopSetting CreateDefaultShopSetting()
        {
            return new JSON.GTA.Jumia.Entity.ShopSetting();
        }

        /// <summary>
        /// 创建界面
        /// </summary>
        /// <param name="currentShop"></param>
        /// <param name="navigationMenu"></param>
        /// <returns></returns>
        public Page CreateNewPage(OnlineShop currentShop, NavigationMenus navigationMenu)
        {
            // Any menu without a page here, including AdPerformance, yields null, so callers must
            // handle a missing page.
            switch (navigationMenu)
            {
                case JSON.GTA.API.Contract.NavigationMenus.ProductManage:
                    return new ProductsManage(currentShop);
                case JSON.GTA.API.Contract.NavigationMenus.ErpOrder:
                    return new WebErpOrder();
                default:
                    return null;
            }
        }

        /// <summary>
        /// 设置选项
        /// </summary>
        /// <param name="shop"></param>
        private static void Setting_Execute(OnlineShop shop)
        {
            var dilalog = new ShopOption(shop);
            dilalog.ShowDialog();
        }

        /// <summary>
        /// One static command serves all shops. The shop arrives as the command parameter, and
        /// Setting_Execute opens its options as a modal dialog.
        /// </summary>
        private static RelayCommand<OnlineShop> _setting = new RelayCommand<OnlineShop>(Setting_Execute, null);

        /// <summary>
        /// 设置选项
        /// </summary>
        public ICommand Setting { get { return _setting; } }

        public bool CanSelectProduct
        {
            get { return false; }
        }

        /// <summary>
        /// Loads every product through the shop's DAL and stamps each with the shop's id in
        /// parallel. Each iteration writes only its own item, and the same array is returned once
        /// all writes finish.
        /// </summary>
        public IPlatformProduct[] GetProducts(OnlineShop shop)
        {
            var dal = DALFactory.EnsureInstance.CreateProductDAL(shop);
            var platformProducts = dal.GetAllProducts();
            //平台对象进行赋值Id
            Parallel.ForEach(platformProducts, p => { p.ShopId = shop.ShopId; });
            return platformProducts;
        }


        /// <summary>
        /// Returns the category tree from its roots (parent 0). When the list is empty it shows a
        /// message box and returns null, so callers must allow null.
        /// </summary>
        public List<CategoryMapClass> GetCategory(OnlineShop shop)
        {
            //类目
            var dal = DALFactory.EnsureInstance.CreateProductCategoryDAL(shop);
            //获取类目集合实体
            var categories = dal.SelectProductCategory().ToList();

            //如果有类目
            if (categories.IsEmptyAndGreaterThanZero())
            {
                //传入类目的查询条件 ，类目集合实体  父级Id
                return FindChildCategoryList(categories, 0);
            }
            else
            {
                System.Windows.MessageBox.Show("类目为空..");
            }
            return null;
        }

        /// <summary>
        /// 用于类目绑定的递归
        /// </summary>
        /// <param name="source"></param>
        /// <param name="parentId"></param>
        /// <returns></returns>
        public List<CategoryMapClass> FindChildCategoryList(List<JSON.GTA.Jumia.Entity.JumiaProductCategorie> source, long parentId)
        {
            // Each call scans the whole flat list for entries under parentId and recurses into
            // each match. Parent links must not loop, or the recursion never ends, and entries
            // whose chain never reaches the starting id are left out. Example: {1, parent 0} and
            // {2, parent 1} give one root, 1, holding child 2.
            List<CategoryMapClass> categoryMapClass = new List<CategoryMapClass>();
            foreach (var item in source)
            {
                if (item.ParentId == parentId)
                {
                    //类目绑定对象实体
                    CategoryMapClass category = new CategoryMapClass();
                    //赋值字段
                    category.CategoryID = item.CategoryId.ToString();
                    // Both names start as Name, and a non-blank CnName extends only the display
                    // name. So Name "Phones" with CnName "手机" shows as "Phones(手机)", while
                    // CategoryName stays "Phones".
                    category.CategoryDisplayName = category.CategoryName = item.Name;
                    if (!string.IsNullOrWhiteSpace(item.CnName))
                    {
                        category.CategoryDisplayName = item.Name + "(" + item.CnName + ")";
                    }

                    category.Categorys = FindChildCategoryList(source, item.CategoryId);
                    categoryMapClass.Add(category);
                }
            }
            return categoryMapClass;
        }

        public List<Attributes> GetAttributes(string categoryId, OnlineShop shop)
        {
            List<Attributes> attributes = new List<Attributes>();
            // categoryId must parse as a 64-bit integer, or Convert.ToInt64 throws before any
            // lookup.
            var list = ProductCategoryBLL.CreateInstance(shop).GetAttrs(Convert.ToInt64(categoryId));

            foreach (var item in list)
            {
                // An attribute with child values carries them as text choices taken from each
                // child's ToString. Any other attribute is added with AttributesValue left at its
                // default.
                if (item.Children != null && item.Children.Count() > 0)
                {
                    var attribute = new Attributes()
                    {
                        AttributesValue = item.Children.Select(o => new Values(o.ToString())).ToArray(),
                        AttributesyName = item.Name,
                        IsSku = item.IsSku
                    };
                    attributes.Add(attribute);
                }
                else
                {
                    var attribute = new Attributes()
                    {
                        AttributesyName = item.Name,
                        IsSku = item.IsSku,
                    };
                    attributes.Add(attribute);
                }

            }
            return attributes;
        }

        /// <summary>
        /// 认证标识码
        /// </summary>
        public string AuthorizeIdentity
        {
            // The API key doubles as the identity, so it changes whenever a form sets
            // AuthorizationCode.
            get { return AuthorizationCode; }
        }
    }
}
