using System.Collections.Generic;
using JSON.GTA.Ali.Entity;

namespace JSON.GTA.Ali.API
{
    /// <summary>
    /// 商品详情模块相关
    /// </summary>
    public interface IProductDetailModule:IMustHaveShopInfo
    {
        /// <summary>
        /// 获取所有的模块
        /// </summary>
        /// <returns></returns>
        IList<ProductDetailModuleInfo> GetAll();
    }
}
