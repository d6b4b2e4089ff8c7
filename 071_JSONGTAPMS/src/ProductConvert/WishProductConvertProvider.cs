/*
 * Maps products between the Wish listing model and the PMS model in both directions, plugging Wish
 * into the PMS-hub routing of BaseProductConvertProvider. ConvertFromPMS copies shared fields and
 * turns each PMS SKU price entry into a Wish variant, using its first two SKU properties as Color
 * and Size. ConvertToPMS does the reverse: it keeps Wish-only data (tags, condition, warehouse
 * shipping) in the PMS Expand1 to Expand3 fields and rebuilds SKU entries from variants, with
 * Color and Size as named properties. The two methods share no state.
 */
using JSON.GTA.API.Contract;
using JSON.GTA.PMS.IConvert;
using JSON.GTA.Wish.Entity;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Linq;

namespace JSON.GTA.PMS.ProductConvert
{
    /// <summary>
    /// Wish产品转换器
    /// </summary>
    public class WishProductConvertProvider : BaseProductConvertProvider
    {
        /// <summary>
        /// 从PMS产品转换到Wish上架产品资料
        /// </summary>
        /// <param name="pdmProduct">PMS产品资料</param>
        /// <returns>Wish产品资料</returns>
        public override IPlatformProduct ConvertFromPMS(PMSProduct pdmProduct)
        {
            WishProduct wishProductResult = new WishProduct
            {
                Name = pdmProduct.Subject,
                Category = pdmProduct.CategoryNameEn,
                Brand = pdmProduct.Brand,
                Currency = pdmProduct.Currency,
                Description = pdmProduct.Detail,
                ExtraImage = pdmProduct.Images?.Select(s => new WishProductImage { ImageUri = s })?.ToArray(),
                MainImage = new WishProductImage { ImageUri = pdmProduct.Image },
                ProductIdentity = pdmProduct.ProductIdentity,
                Unit = pdmProduct.ProductUnit,
            };

            // Variants is assigned only when the SKU list passes IsEmptyAndGreaterThanZero;
            // otherwise whatever WishProduct sets it to is kept.
            if (pdmProduct.PriceSkuList.IsEmptyAndGreaterThanZero())
            {
                var variants = new List<WishProductVariants>();
                foreach(var item in pdmProduct.PriceSkuList)
                {
                    // Each variant gets the parent WishProduct passed to its constructor and a
                    // single Inventories entry holding the SKU stock.
                    var variant = new WishProductVariants(wishProductResult)
                    {
                        Price = item.Price,
                        SKU = item.StoreCode,
                        Inventories = new List<Inventories>
                        {
                            new Inventories
                            {
                                Inventory = item.Stock.ToInt32(0)
                            }
                        }
                        
                    };

                    // SKU properties are positional: index 0 becomes Color, index 1 becomes Size,
                    // and further ones are dropped. A null list leaves both unset. E.g. properties
                    // Red, XL, Cotton give Color Red and Size XL.
                    for(int i = 0;i < (item.SkuPropertyList?.Length ?? 0); i++)
                    {
                        if (i == 0)
                            variant.Color = item.SkuPropertyList[i].PropertyValueName;//规格1对应颜色
                        if (i == 1)
                            variant.Size = item.SkuPropertyList[i].PropertyValueName;//规格2对应尺寸
                    }
                    variants.Add(variant);
                }

                wishProductResult.Variants = variants.ToArray();
            }


            return wishProductResult;
        }

        /// <summary>
        /// 将Wish产品转换为PMS产品上架资料
        /// </summary>
        /// <param name="fromProduct">Wish产品</param>
        /// <returns>PMS产品</returns>
        public override PMSProduct ConvertToPMS(IPlatformProduct fromProduct)
        {
            // Only Wish-sourced products are accepted, because the object is hard-cast to
            // WishProduct below; others get a ConvertFailException naming the source platform.
            if (fromProduct.FromShopType != ShopType.Wish)
                throw new ConvertFailException($"产品的平台{fromProduct.FromShopType.ToString()}不属于此提供器");

            PMSProduct pmsProduct = new PMSProduct(fromProduct.ProductIdentity, fromProduct.Subject)
            {
                ImportSoure = ShopType.Wish,
            };

            var productWish = (WishProduct)fromProduct;
            // ProductSeqID becomes the local id and ProductID the online id, so both identities of
            // the Wish listing carry over.
            pmsProduct.LocalId = productWish.ProductSeqID.ToInt32(0);
            pmsProduct.OnlineProductId = productWish.ProductID;
            pmsProduct.ShopId = productWish.ShopId;
            pmsProduct.CategoryNameEn = productWish.Category;
            pmsProduct.Detail = productWish.Description;
            pmsProduct.Images = productWish.ExtraImage?.Select(t => t.ImageUri)?.ToArray();
            pmsProduct.MutualCount = productWish.MutualCount;
            pmsProduct.IsImport = productWish.IsImport;
            // The Wish MSRP, not a variant price, fills the PMS base Price.
            pmsProduct.Price = productWish.Msrp;
            pmsProduct.Sku = productWish.ParentSku;
            pmsProduct.Brand = productWish.Brand;
            pmsProduct.ProductIdentity = productWish.ProductIdentity;
            pmsProduct.Source = productWish.Source;
            pmsProduct.Subject = productWish.Subject;
            pmsProduct.ProductUnit = productWish.Unit;
            pmsProduct.Currency = productWish.Currency;
            pmsProduct.Expand1 = productWish.Tags;//标签，使用Expand1存储
            pmsProduct.Expand2 = productWish.Condition.ToString();//产品状，使用Expand2保存
            // Shipping data has no PMS field, so it is stored as a JSON string in Expand3, and
            // only when the collection passes IsEmptyAndGreaterThanZero.
            if (productWish.WarehouseToShippings.IsEmptyAndGreaterThanZero())
            {
                pmsProduct.Expand3 = JsonConvert.SerializeObject(productWish.WarehouseToShippings);
            }

            if(productWish.Variants.IsEmptyAndGreaterThanZero())
            {
                // One PMS SKU entry per variant, at the same index.
                pmsProduct.PriceSkuList = new PMSSkuPriceProperty[productWish.Variants.Length];//如果有SKC，则需要构造sku

                for(int i = 0;i < productWish.Variants.Length; i++)
                {
                    pmsProduct.PriceSkuList[i] = new PMSSkuPriceProperty
                    {
                        Price = productWish.Variants[i].Price.ToDouble(0),
                        Stock = (int?)productWish.Variants[i].Inventories?.FirstOrDefault()?.Inventory,
                        StoreCode = productWish.Variants[i].SKU
                    };

                    // Color is added before Size, matching the index order ConvertFromPMS reads
                    // back; blank or whitespace values are skipped.
                    List<PMSProperty> pMSProperties = new List<PMSProperty>();
                    if(!string.IsNullOrWhiteSpace(productWish.Variants[i].Color))
                        pMSProperties.Add(new PMSProperty
                        {
                            PropertyName = "Color",
                            PropertyValueName = productWish.Variants[i].Color
                        });

                    if (!string.IsNullOrWhiteSpace(productWish.Variants[i].Size))
                        pMSProperties.Add(new PMSProperty
                        {
                            PropertyName = "Size",
                            PropertyValueName = productWish.Variants[i].Size
                        });
                    // With neither a non-blank Color nor Size, SkuPropertyList is left unset
                    // instead of becoming an empty array.
                    if (pMSProperties.Any())
                        pmsProduct.PriceSkuList[i].SkuPropertyList = pMSProperties.ToArray();
                }
            }
            return pmsProduct;
        }
    }
}
