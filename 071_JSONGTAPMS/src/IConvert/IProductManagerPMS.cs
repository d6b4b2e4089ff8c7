using GTA.Collect.Model.CollectBox;
using JSON.GTA.API.Contract;
using JSON.GTA.Entity;
using System.Collections.Generic;

namespace JSON.GTA.PMS.IConvert
{
    //产品管理器接口定义
    public interface IProductManagerPMS
    {
        /// <summary>
        /// 导入接口，前端PMS开发主要调用这个方法
        /// </summary>
        /// <param name="products">导入产品数据</param>
        /// <param name="sourceShop">导入产品来源平台</param>
        /// <param name="isDirectImport">是否直接导入(基本都是直接导入)</param>
        /// <param name="toShops">在线店铺，如果为空或者空数组，则调用PMS本地导入；如果不为空，则导入在线店铺。</param>
        /// <returns>返回导入后产品Id</returns>
        Dictionary<string, string> ImportProduct(PMSProduct[] products, OnlineShop sourceShop, bool isDirectImport = false, params OnlineShop[] toShops);

        /// <summary>
        /// 批量采集GTA
        /// </summary>
        bool CaptureImport(CaptureProduct[] products);
    }
}
