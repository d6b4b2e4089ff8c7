/*
 * Shared contract that gives derived data-access interfaces a settable current shop.
 */
using JSON.GTA.Entity;

namespace JSON.GTA.Ali.DAL
{
   public interface IBaseDAL
   {
       /// <summary>
       /// 服务线程当前商铺
       /// </summary>
       OnlineShop CurrentShop { get; set; }
   }
}
