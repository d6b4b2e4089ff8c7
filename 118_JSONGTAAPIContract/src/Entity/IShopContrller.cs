using JSON.GTA.API.Contract;

using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows.Input;

namespace JSON.GTA.Entity
{
    /// <summary>
    /// 平台接口
    /// 平台操作抽象接口
    /// 通用的操作，比如授权，首曝，重载，添加店铺，等
    /// </summary>
    public interface IShopContrller
    {
        /// <summary>
        /// 获取Title
        /// </summary>
        /// <param name="shop">数据</param>
        /// <returns>Title</returns>
        string GetTitle(OnlineShop shop);

        /// <summary>
        /// 查询对应产品信息
        /// </summary>
        /// <param name="productId"></param>
        /// <param name="currentShop"></param>
        /// <returns></returns>
        ICrossPlatform GetProductInfoBy(string productId, OnlineShop currentShop);

        /// <summary>
        /// 实例化添加新店铺时调用的视图模板
        /// 用其创建一新店铺模板
        /// </summary>
        /// <returns></returns>
        object CreateAddShopDataTemplate();

        /// <summary>
        /// 实例化用户需要登录时调用的视图模板
        /// </summary>
        /// <returns></returns>
        object CreateLoginDataTemplate(RequireLoginEventArgs requireLoginEventArgs);

        /// <summary>
        /// 授权
        /// </summary>
        void Authorize();

        /// <summary>
        /// 店铺唯一标识
        /// </summary>
        string AuthorizeIdentity { get; }

        /// <summary>
        /// 登录
        /// </summary>
        /// <param name="loginEventArgs"></param>
        bool Login(RequireLoginEventArgs loginEventArgs);

        /// <summary>
        /// 登录
        /// </summary>
        /// <param name="shop"></param>
        /// <returns></returns>
        bool Login(OnlineShop shop);

        /// <summary>
        /// 添加
        /// </summary>
        /// <returns></returns>
        OnlineShop Add();

        /// <summary>
        /// 添加V2
        /// </summary>
        /// <returns></returns>
        List<OnlineShop> AddV2();

        /// <summary>
        /// 创建用于序列化的店铺配置文件
        /// </summary>
        /// <returns></returns>
        IShopSetting CreateDefaultShopSetting();

        /// <summary>
        /// 所要添加到主窗口左侧菜单导航栏中的menu集合
        /// </summary>
        NavigationMenus[] NavigationMenus { get; }

        /// <summary>
        /// 创建新窗口，用于添加到主窗口左侧菜单栏中
        /// </summary>
        /// <param name="currentShop">当前的shop</param>
        /// <param name="navigationMenu">菜单栏中哪个菜单调用的</param>
        /// <returns></returns>
        Page CreateNewPage(OnlineShop currentShop, NavigationMenus navigationMenu);

        /// <summary>
        /// 菜单设置
        /// </summary>
        ICommand Setting { get; }

        /// <summary>
        /// 在产品管理页面中，是否可以以选择方式进行产品查询
        /// </summary>
        bool CanSelectProduct { get; }

        /// <summary>
        /// 创建查询选择面板
        /// </summary>
        /// <returns></returns>
        Page CreateSelectProduct(OnlineShop currentShop, int[] productIds = null, bool IsSingle = false);

        /// <summary>
        /// 获取平台产品
        /// </summary>
        /// <param name="shop"></param>
        /// <returns></returns>
        IPlatformProduct[] GetProducts(OnlineShop shop);

        /// <summary>
        /// 获取一左边的分类
        /// </summary>
        /// <param name="shop"></param>
        /// <returns></returns>
        List<CategoryMapClass> GetCategory(OnlineShop shop);

        /// <summary>
        /// 获取右边的属性
        /// </summary>
        /// <param name="categoryId"></param>
        /// <param name="shop"></param>
        /// <returns></returns>
        List<Attributes> GetAttributes(string categoryId, OnlineShop shop);
    }
}
