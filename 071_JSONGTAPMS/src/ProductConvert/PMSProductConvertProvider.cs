/*
 * Handles the common PMS form itself: Convert accepts only PMS products and returns the input
 * unchanged when the target is PMS. For any other target it passes the product to
 * ProductConvert.Convert. ConvertFromPMS and ConvertToPMS return the same instance, with
 * ConvertToPMS rejecting other platforms.
 */
using JSON.GTA.API.Contract;
using JSON.GTA.PMS.IConvert;
using System;
using System.Text;

namespace JSON.GTA.PMS.ProductConvert
{
    /// <summary>
    /// 标准产品转换器
    /// </summary>
    class PMSProductConvertProvider : JSON.GTA.PMS.IConvert.IProductConvertProvider
    {
        #region IProductConvertProvider Members

        /// <summary>
        /// 将A产品转成toplatform产品
        /// </summary>
        /// <param name="fromProduct"></param>
        /// <param name="toPlatform"></param>
        /// <returns></returns>
        /// <exception cref="ConvertFailException"></exception>
        public IPlatformProduct Convert(IPlatformProduct fromProduct, ShopType toPlatform)
        {
            // Input from any other platform must first be turned into a PMS product, so it is
            // rejected here.
            if (fromProduct.FromShopType != ShopType.PMS)
            {
                throw new InCorrectConvertProviderException("产品转换器不正确,请先转换成公共产品");
            }
            // When PMS is also the target, ConvertFromPMS returns the same instance.
            if (fromProduct.FromShopType == toPlatform)
            {
                return this.ConvertFromPMS(fromProduct as PMSProduct);
            }
            return JSON.GTA.PMS.ProductConvert.ProductConvert.Convert(fromProduct, toPlatform);
        }

        public IPlatformProduct ConvertFromPMS(PMSProduct pdmProduct)
        {
            // No copy is made; the caller gets the object it passed in.
            return pdmProduct;
        }

        public PMSProduct ConvertToPMS(IPlatformProduct fromProduct)
        {
            // Only PMS products pass; anything else raises ConvertFailException before the
            // as-cast.
            if (fromProduct.FromShopType != ShopType.PMS)
            {
                throw new ConvertFailException();
            }
            return fromProduct as PMSProduct;
        }

        #endregion
    }
}
