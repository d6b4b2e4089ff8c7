using System.Collections.Generic;
using JSON.GTA.Ali.Entity;

namespace JSON.GTA.Ali.DAL
{
    ///<summary>
    /// 产品详情模块接口
    ///</summary>
    public interface IProductDetailModuleDAL : IBaseDAL
    {
        /// <summary>
        /// 获取所有Module列表
        /// </summary>
        IEnumerable<ProductDetailModuleInfo> GetAllModules();

        ///<summary>
        /// 删除产品详情模块
	    ///</summary>
        bool Del(ProductDetailModuleInfo delModule);

        /// <summary>
        /// 更新产品详情模块
	    ///</summary>
        bool Update(ProductDetailModuleInfo newModule);

        /// <summary>
        /// 添加产品描述模块
        /// </summary>
        bool Add(ProductDetailModuleInfo newModule);
    }
}
