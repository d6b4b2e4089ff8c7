using JSON.GTA.API.Contract;


namespace JSON.GTA.Entity
{
    /// <summary>
    /// 顶级店铺类
    /// </summary>
    public interface IMsShopContrller
    {
        /// <summary>
        /// 获取Title
        /// </summary>
        /// <param name="shop">数据</param>
        /// <returns>Title</returns>
        string GetTitle(MsShop shop);

        /// <summary>
        /// 授权
        /// </summary>
        void Authorize();

        /// <summary>
        /// 唯一标识ShopID标识
        /// </summary>
        string AuthorizeIdentity { get; }

        /// <summary>
        /// 登录 顶级店铺
        /// </summary>
        /// <param name="loginEventArgs"></param>
        bool Login(RequireLoginEventArgs loginEventArgs);

        /// <summary>
        /// 记住登录,用于登录后关闭界面进行其他操作
        /// </summary>
        MsShop Login();

        /// <summary>
        /// 添加数据时调用数据模板
        /// </summary>
        /// <returns></returns>
        MsShop Add();

        /// <summary>
        /// 用户登录过后，用于对登录数据进行初始化。
        /// 比如用于对用户名，账户等数据进行一些初始化和清空操作
        /// </summary>
        void ClearRecord();
    }
}
