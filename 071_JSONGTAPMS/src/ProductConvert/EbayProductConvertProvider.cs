/*
 * Converts between PMSProduct and EbayItemBusinessProduct. ConvertFromPMS carries only shop id,
 * category id and subject, while ConvertToPMS checks the platform, casts the product and copies
 * listing identity, pictures, description, category, prices, SKU and quantity into a new
 * PMSProduct.
 */
using JSON.GTA.API.Contract;
using JSON.GTA.Ebay.Entity;
using JSON.GTA.PMS.IConvert;
using System.Linq;

namespace JSON.GTA.PMS.ProductConvert
{
    /// <summary>
    /// Ebay产品转换器
    /// </summary>
    public class EbayProductConvertProvider : JSON.GTA.PMS.IConvert.BaseProductConvertProvider
    {
        /// <summary>
        /// 将一个PDMProduct产品转为公共产品
        /// </summary>
        /// <param name="pdmProduct"></param>
        /// <returns></returns>
        public override IPlatformProduct ConvertFromPMS(PMSProduct pdmProduct)
        {
            // Every other eBay field stays at its default.
            var ebItemBusProduct = new EbayItemBusinessProduct();
            ebItemBusProduct.ShopId = pdmProduct.ShopId;
            ebItemBusProduct.PrimaryCategoryId = pdmProduct.CategoryId;
            ebItemBusProduct.Subject = pdmProduct.Subject;
            return ebItemBusProduct;
        }

        /// <summary>
        /// 将一个产品从公共产品转为PDMProduct产品
        /// </summary>
        /// <param name="fromProduct"></param>
        /// <returns></returns>
        public override PMSProduct ConvertToPMS(IPlatformProduct fromProduct)
        {
            // The platform check runs before the cast, so a product from another platform raises
            // ConvertFailException rather than a cast error.
            if (fromProduct.FromShopType != JSON.GTA.API.Contract.ShopType.eBay)
            {
                throw new JSON.GTA.PMS.IConvert.ConvertFailException(string.Format("产品的平台{0}不属于此提供器", fromProduct.FromShopType.ToString()));
            }

            var result = new PMSProduct(fromProduct.ProductIdentity, fromProduct.Subject);
            EbayItemBusinessProduct ebItemBusProduct = (EbayItemBusinessProduct)fromProduct;
            result.ImportSoure = JSON.GTA.API.Contract.ShopType.eBay;
            result.ShopId = ebItemBusProduct.ShopId;
            // ProLoadSeqID is used as the local id.
            result.LocalId = ebItemBusProduct.ProLoadSeqID;
            result.OnlineProductId = ebItemBusProduct.ItemID?.ToString();
            // A null Picture collection gives null Images instead of an empty array.
            result.Images = ebItemBusProduct.PictureDetails.Picture?.Select(t => t.FullURL)?.ToArray();
            result.Detail = ebItemBusProduct.Description;
            result.CategoryId = ebItemBusProduct.PrimaryCategoryId;
            result.CategoryNameCn = result.CategoryNameEn = ebItemBusProduct.PrimaryCategoryName;
            // StartPrice becomes the price and PromotionalOriginalPrice the cost price.
            result.Price = ebItemBusProduct.StartPrice;
            result.CostPrice = ebItemBusProduct.PromotionalOriginalPrice;
            result.Sku = ebItemBusProduct.SKU;
            // The listing quantity becomes the product stock.
            result.Stock = ebItemBusProduct.Quantity;
            result.MutualCount = ebItemBusProduct.MutualCount;
            result.IsImport = ebItemBusProduct.IsImport;



            return result;
        }
    }
}
