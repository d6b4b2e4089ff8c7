using JSON.GTA.API.Contract;
using System;

namespace JSON.GTA.PMS.IConvert
{
    /// <summary>
    /// 产品转换提供器
    /// </summary>
    internal interface IProductConvertProvider
    {
        /// <summary>
        /// 转换为特殊平台需要的产品数据
        /// </summary>
        /// <param name="fromProduct">原始产品数据</param>
        /// <param name="toPlatform">要转换的平台</param>
        IPlatformProduct Convert(IPlatformProduct fromProduct, ShopType toPlatform);

        /// <summary>
        /// 从PMS产品转换资料到其它平台上架产品资料
        /// </summary>
        /// <param name="pdmProduct">PMS产品资料</param>
        /// <returns>其它平台作限上架产品资料</returns>
        IPlatformProduct ConvertFromPMS(PMSProduct pdmProduct);

        /// <summary>
        /// 从各平台产品资料转换为PMS上架产品资料
        /// </summary>
        /// <param name="fromProduct">其它平台产品资料</param>
        /// <returns>PMS在线产品资料</returns>
        PMSProduct ConvertToPMS(IPlatformProduct fromProduct);
    }
}
