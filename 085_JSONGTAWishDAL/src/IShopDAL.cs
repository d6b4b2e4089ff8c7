using JSON.GTA.Wish.Entity;
using JSON.GTA.Entity;

namespace JSON.GTA.Wish.DAL
{
    /// <summary>
    /// 店铺接口类
    /// </summary>
    public interface IShopDAL
    {
        /// <summary>
        /// 插入或更新店铺
        /// </summary>
        /// <param name="shop"></param>
        /// <returns></returns>
       bool InsertOrUpdateShop(WishShop shop);

        /// <summary>
        /// 获取登陆账号的店铺
        /// </summary>
        /// <param name="memberId"></param>
        /// <returns></returns>
       WishShop[] GetShop(int memberId);


        /// <summary>
        /// 获取旧的店铺，1.2升级至1.2.1使用
        /// </summary>
        /// <returns></returns>
        WishShop[] GetOldShop();

       
        /// <summary>
        /// 删除店铺
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        bool DeleteShop(int id);
    }
}
