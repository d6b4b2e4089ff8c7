/*
 * Routes a product conversion between platforms with PMS as the hub. Derived providers supply the
 * two directions, to and from PMS. Convert chooses among them and the static ProductConvert
 * helpers by checking the source and target platform in a fixed order.
 */
using JSON.GTA.API.Contract;

namespace JSON.GTA.PMS.IConvert
{
    /// <summary>
    /// 产品转换器抽象基类
    /// </summary>
    public abstract class BaseProductConvertProvider : IProductConvertProvider
    {
        /// <summary>
        /// 转换平台产品数据
        /// </summary>
        /// <param name="fromProduct">待转换的产品数据</param>
        /// <param name="toPlatform">要转换的平台类型</param>
        /// <returns>符合要转换的产品数据</returns>
        public virtual IPlatformProduct Convert(IPlatformProduct fromProduct, ShopType toPlatform)
        {
            // PMS to PMS goes to the shared ProductConvert.ConvertToPMS instead of this provider's
            // abstract methods.
            if (fromProduct.FromShopType == ShopType.PMS && toPlatform == ShopType.PMS)
                return ProductConvert.ProductConvert.ConvertToPMS(fromProduct);

            // Any PMS source reaches this provider's ConvertFromPMS without consulting toPlatform;
            // the as-cast passes null if the object is not a PMSProduct.
            if (fromProduct.FromShopType == ShopType.PMS)
                return ConvertFromPMS(fromProduct as PMSProduct);

            if (fromProduct.FromShopType == toPlatform)
                return fromProduct;

            // A non-PMS source bound elsewhere is first normalised to PMS by this provider, then
            // handed to ProductConvert.Convert unless PMS is the target.
            var pmsProduct = ConvertToPMS(fromProduct);
            if (toPlatform == ShopType.PMS)
                return pmsProduct;

            return ProductConvert.ProductConvert.Convert(pmsProduct, toPlatform);
        }

        /// <summary>
        /// 从PMS产品转换资料到其它平台上架产品资料
        /// </summary>
        /// <param name="pdmProduct">PMS产品资料</param>
        /// <returns>其它平台作限上架产品资料</returns>
        public abstract IPlatformProduct ConvertFromPMS(PMSProduct pdmProduct);

        /// <summary>
        /// 从各平台产品资料转换为PMS上架产品资料
        /// </summary>
        /// <param name="fromProduct">其它平台产品资料</param>
        /// <returns>PMS在线产品资料</returns>
        public abstract PMSProduct ConvertToPMS(IPlatformProduct fromProduct);
    }
}
