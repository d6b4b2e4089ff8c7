/*
 * Converts products in both directions between the PMS product model and the Shopify product
 * model. ConvertFromPMS maps the base fields and images, turns each price SKU into a Shopify
 * variant, and builds a deduplicated option list from the SKU properties. When the product was
 * imported from Shopify, it also restores tags, vendor, collection, handle and options from
 * Expand1 to Expand6. ConvertToPMS does the reverse: it rebuilds SKU property lists by splitting
 * variant names, and it writes those Shopify-only values into the same Expand fields so a later
 * ConvertFromPMS can read them back.
 */
using Newtonsoft.Json;
using JSON.GTA.API.Contract;
using JSON.GTA.Shopify.Entity;
using JSON.GTA.Utilities;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using JSON.GTA.PMS.IConvert;

namespace JSON.GTA.PMS.ProductConvert
{
    /// <summary>
    /// Shopify产品转换器
    /// </summary>
    public class ShopifyProductConvertProvider : BaseProductConvertProvider
    {
        /// <summary>
        /// 产品对象序列化从ERP到Shopify
        /// </summary>
        /// <param name="pdmProduct">PMS对象</param>
        /// <returns>Shopify产品对象.</returns>
        public override IPlatformProduct ConvertFromPMS(PMSProduct pdmProduct)
        {
            ShopifyProduct shopifyProduc = new ShopifyProduct
            {
                ShopId = pdmProduct.ShopId,
                Subject = pdmProduct.Subject,
            };

            shopifyProduc.ShopId = pdmProduct.ShopId;
            shopifyProduc.ProductType = pdmProduct.CategoryNameEn;
            shopifyProduc.Detail = pdmProduct.Detail;
            // MaxPrice keeps the price in the product's own currency, with a null Price read as 0;
            // for Shopify imports it is replaced from Expand2 further down.
            shopifyProduc.MaxPrice = pdmProduct.Price.GetValueOrDefault();
            // MinPrice is the same price converted from pdmProduct.Currency to USD and rounded to
            // two decimals, the pattern every outgoing price in this method follows.
            shopifyProduc.MinPrice = (RateHelper.Current.GetRateConverPrice(pdmProduct.Price.GetValueOrDefault(), pdmProduct.Currency, "USD", false)).ToRound(2);
            shopifyProduc.ProductIdentity = pdmProduct.ProductIdentity;
            shopifyProduc.Source = pdmProduct.Source;
            shopifyProduc.Subject = pdmProduct.Subject;
            shopifyProduc.Stock = pdmProduct.Stock.GetValueOrDefault();

            if (pdmProduct.Images != null && pdmProduct.Images.Any())
            {
                // One ShopifyImage is made per image URL, in the same order as the source array.
                ShopifyImage[] si = new ShopifyImage[pdmProduct.Images.Length];

                for (int j = 0; j < pdmProduct.Images.Length; j++)
                {
                    si[j] = new ShopifyImage(pdmProduct.Images[j]);
                }
                shopifyProduc.Images = si;
            }

            // Each price SKU becomes one variant, while the option list is accumulated across all
            // SKUs so that shared property names merge into a single option.
            if (pdmProduct.PriceSkuList != null && pdmProduct.PriceSkuList.Any())
            {
                List<ShopifyVariantInfo> shopifyVariants = new List<ShopifyVariantInfo>();
                List<ShopifyVariantOption> shopifyVariantOptionArray = new List<ShopifyVariantOption>();

                for (int j = 0; j < pdmProduct.PriceSkuList.Length; j++)
                {
                    // Any unit other than exactly "g", "lb" or "oz", including null, "kg" or a
                    // different letter case, ends up as kg.
                    ShopifyWeightUnit weightUnit = ShopifyWeightUnit.kg;
                    if (pdmProduct.PriceSkuList[j].WeightUnit == "g")
                        weightUnit = ShopifyWeightUnit.g;
                    else if (pdmProduct.PriceSkuList[j].WeightUnit == "lb")
                        weightUnit = ShopifyWeightUnit.lb;
                    else if (pdmProduct.PriceSkuList[j].WeightUnit == "oz")
                        weightUnit = ShopifyWeightUnit.oz;

                    // Only the exact strings "Deny" and "NotStock" change the policy; anything
                    // else, null included, stays Continue.
                    ShopifyInventoryPolicy inventoryPolicy = ShopifyInventoryPolicy.Continue;
                    if (pdmProduct.PriceSkuList[j].InventoryPolicy == "Deny")
                        inventoryPolicy = ShopifyInventoryPolicy.Deny;
                    else if (pdmProduct.PriceSkuList[j].InventoryPolicy == "NotStock")
                        inventoryPolicy = ShopifyInventoryPolicy.NotStock;

                    var variantName = string.Empty;
                    if (pdmProduct.PriceSkuList[j].SkuPropertyList != null && pdmProduct.PriceSkuList[j].SkuPropertyList.Any())
                    {
                        // Property values are joined with CRLF; values "Red" and "XL" give
                        // "Red\r\nXL". ConvertToPMS splits on the same separator to rebuild the
                        // properties, so the separator must match there.
                        variantName = string.Join("\r\n", pdmProduct.PriceSkuList[j].SkuPropertyList?.Select(t => t.PropertyValueName));

                        foreach (PMSProperty p in pdmProduct.PriceSkuList[j].SkuPropertyList)
                        {
                            // An existing option with this property name only gains the value if
                            // the value is new; otherwise a new option with one value is added.
                            // For example, SKUs with Color Red, Blue and Red yield a single Color
                            // option with values Red and Blue.
                            if (shopifyVariantOptionArray.Count(o => o.OptionName == p.PropertyName) > 0)
                            {
                                foreach (ShopifyVariantOption so in shopifyVariantOptionArray)
                                {
                                    if (so.OptionName == p.PropertyName)
                                    {
                                        // OptionValues is a ReadOnlyCollection, so its values are
                                        // copied into a list, extended, and wrapped again before
                                        // being assigned back.
                                        List<ShopifyVariantOptionValue> svov = new List<ShopifyVariantOptionValue>();
                                        svov.AddRange(so.OptionValues);

                                        if (svov.Count(m => m.OptionValue == p.PropertyValueName) == 0)
                                        {
                                            svov.Add(new ShopifyVariantOptionValue { OptionValue = p.PropertyValueName });
                                        }

                                        so.OptionValues = new ReadOnlyCollection<ShopifyVariantOptionValue>(svov);
                                        break;
                                    }
                                }
                            }
                            else
                            {
                                shopifyVariantOptionArray.Add(new ShopifyVariantOption
                                {
                                    OptionName = p.PropertyName,
                                    OptionValues = new ReadOnlyCollection<ShopifyVariantOptionValue>(new List<ShopifyVariantOptionValue>{
                                    new ShopifyVariantOptionValue{
                                        OptionValue = p.PropertyValueName,

                                    }})
                                });
                            }
                        }
                    }

                    // Only the first URL of a semicolon-separated image string is used; a null SKU
                    // or null Image gives null here.
                    var imgeUrl = pdmProduct.PriceSkuList[j]?.Image?.Split(';')?[0];

                    if (string.IsNullOrWhiteSpace(imgeUrl))
                    {
                        // With no SKU image, the first SKU property's PropertyValueImage is used
                        // instead, and that value may itself be null.
                        if (pdmProduct.PriceSkuList[j]?.SkuPropertyList?.Any() == true)
                        {
                            imgeUrl = pdmProduct.PriceSkuList[j].SkuPropertyList?.Select(m => m.PropertyValueImage)?.ToList()[0];
                        }
                    }
                    // ComparePrice comes from the SKU's CostPrice, and Price from its Price, both
                    // converted to USD. ConvertToPMS maps ComparePrice back into CostPrice and
                    // MarketPrice.
                    shopifyVariants.Add(new ShopifyVariantInfo
                    {
                        Image = new ShopifyImage(imgeUrl),
                        ComparePrice = (RateHelper.Current.GetRateConverPrice(pdmProduct.PriceSkuList[j].CostPrice, pdmProduct.Currency, "USD", false)).ToRound(2),
                        Price = (RateHelper.Current.GetRateConverPrice(pdmProduct.PriceSkuList[j].Price, pdmProduct.Currency, "USD", false)).ToRound(2),
                        Barcode = pdmProduct.PriceSkuList[j].SkuBarcode,
                        Sku = pdmProduct.PriceSkuList[j].StoreCode,
                        InventoryQuantity = pdmProduct.PriceSkuList[j].Stock.GetValueOrDefault(),
                        Weight = pdmProduct.PriceSkuList[j].Weight,
                        WeightUnit = weightUnit,
                        RequiresShipping = pdmProduct.PriceSkuList[j].RequiresShipping,
                        InventoryPolicy = inventoryPolicy,
                        VariantName = variantName
                    });
                }

                shopifyProduc.Variants = new ReadOnlyCollection<ShopifyVariantInfo>(shopifyVariants);
                // Options with a blank name are dropped here, but their values still remain inside
                // each variant's VariantName.
                shopifyProduc.VariantOptions = new ReadOnlyCollection<ShopifyVariantOption>(shopifyVariantOptionArray.Where(w => !string.IsNullOrWhiteSpace(w.OptionName)).ToList());
            }
            else
            {
                // Without SKUs, a single variant is built from the product-level price, SKU, stock
                // and package weight. VariantOptions is left unset in this branch, so the spec
                // check below does not fire unless Expand6 supplies options.
                shopifyProduc.Variants = new ReadOnlyCollection<ShopifyVariantInfo>(new List<ShopifyVariantInfo>{
                                         new ShopifyVariantInfo
                                         {
                                            Price = (RateHelper.Current.GetRateConverPrice(pdmProduct.Price.GetValueOrDefault(), pdmProduct.Currency, "USD", false)).ToRound(2),
                                            ComparePrice = (RateHelper.Current.GetRateConverPrice(pdmProduct.Price.GetValueOrDefault(), pdmProduct.Currency, "USD", false)).ToRound(2),
                                            Sku = pdmProduct.Sku,
                                            InventoryQuantity=pdmProduct.Stock.GetValueOrDefault(),
                                            Weight=pdmProduct.PackageWeight
                                         }
                                     });
            }

            //表示具有规格
            if (shopifyProduc.VariantOptions != null && shopifyProduc.VariantOptions.Any())
            {
                // ProudctSpec is only raised to Yes when at least one option exists; otherwise it
                // keeps whatever ShopifyProduct starts with.
                shopifyProduc.ProudctSpec = ProductSpecStatus.Yes;
            }

            //判断平台是否与平台一样，如果是的化用扩展信息还原数据
            if (pdmProduct.ImportSoure == ShopType.Shopify)
            {
                //标签
                shopifyProduc.Tags = pdmProduct.Expand1;

                // Expand2 holds the MaxPrice text written by ConvertToPMS. double.Parse throws on
                // null or non-numeric text and reads it with the current culture, the same culture
                // ToString uses when writing it.
                shopifyProduc.MaxPrice = double.Parse(pdmProduct.Expand2);

                //供应商
                shopifyProduc.Vendor = pdmProduct.Expand3;

                //类型ID和类型名称
                var categoryNamearr = pdmProduct.Expand4?.Split('-');
                // Expand4 has the form "id-name", and only an exact two-part split is accepted. A
                // collection name containing '-' splits into more parts and is skipped, and
                // long.Parse throws if the id part is not numeric.
                if (categoryNamearr?.Any() == true && categoryNamearr.Length == 2)
                {
                    shopifyProduc.CollectId = long.Parse(categoryNamearr[0]);
                    shopifyProduc.CollectName = categoryNamearr[1];
                }

                //handle
                shopifyProduc.Handle = pdmProduct.Expand5;

                //变种名称
                if (!string.IsNullOrWhiteSpace(pdmProduct.Expand6))
                {
                    // Expand6 is the JSON of VariantOptions saved by ConvertToPMS, and it replaces
                    // the options built from the SKUs above.
                    shopifyProduc.VariantOptions =
                        new ReadOnlyCollection<ShopifyVariantOption>(JsonConvert.DeserializeObject<List<ShopifyVariantOption>>(pdmProduct.Expand6));

                    //表示具有规格
                    if (shopifyProduc.VariantOptions != null && shopifyProduc.VariantOptions.Any())
                    {
                        shopifyProduc.ProudctSpec = ProductSpecStatus.Yes;
                    }
                }
            }

            return shopifyProduc;
        }

        /// <summary>
        /// 产品对象序列化从Shopify到ERP
        /// </summary>
        /// <param name="fromProduct">来自产品.</param>
        /// <returns>的PMS对象.</returns>
        /// <exception cref="ConvertFailException">产品不属于Shopify平台</exception>
        public override PMSProduct ConvertToPMS(IPlatformProduct fromProduct)
        {
            //产品是否属于此平台
            if (fromProduct.FromShopType != ShopType.Shopify) throw new ConvertFailException($"产品的平台{fromProduct.FromShopType.ToString()}不属于此提供器");

            // The platform check runs before the cast, but an IPlatformProduct that reports
            // Shopify without being a ShopifyProduct still fails the cast with
            // InvalidCastException.
            PMSProduct product = new PMSProduct(fromProduct.ProductIdentity, fromProduct.Subject);
            ShopifyProduct shopifyP = (ShopifyProduct)fromProduct;

            //设置平台类型
            product.ImportSoure = ShopType.Shopify;
            product.LocalId = shopifyP.LocalId;
            product.OnlineProductId = shopifyP.ProductId?.ToString();
            // The explicit cast narrows ShopId to int.
            product.ShopId = (int)shopifyP.ShopId;
            // ProductType fills both the Chinese and the English category names.
            product.CategoryNameCn = product.CategoryNameEn = shopifyP.ProductType;
            product.Detail = shopifyP.Detail;
            product.Images = shopifyP.Images?.Select(t => t.ImageUrl).ToArray();
            // Package weight is the sum of all variant weights, so variants weighing 0.5 and 1.2
            // give 1.7; with Variants null it is 0.
            product.PackageWeight = shopifyP.Variants?.Sum(w => w.Weight) ?? 0;
            product.Price = shopifyP.MinPrice;
            // MarketPrice takes the lowest variant compare price, and CostPrice below takes the
            // highest.
            product.MarketPrice = shopifyP.Variants?.Min(v => v.ComparePrice);
            product.CostPrice = shopifyP.Variants?.Max(v => v.ComparePrice);
            product.ProductIdentity = shopifyP.ProductIdentity;
            product.Source = shopifyP.Source;
            product.Subject = shopifyP.Subject;
            product.Stock = shopifyP.Stock;
            // Non-blank variant SKUs are joined with commas, for example "A1,A2"; with Variants
            // null the result is an empty string.
            product.Sku = shopifyP.Variants != null ?
                        string.Join(",", shopifyP.Variants.Where(t => !string.IsNullOrWhiteSpace(t.Sku)).Select(t => t.Sku)) : string.Empty;
            product.MutualCount = shopifyP.MutualCount;
            product.IsImport = shopifyP.IsImport;

            // skuList stays null when there are no variants, so PriceSkuList ends up null in that
            // case.
            PMSSkuPriceProperty[] skuList = null;
            //如果包含变种
            if (shopifyP.Variants != null && shopifyP.Variants.Any())
            {
                // There is one PMS SKU per variant, index for index.
                skuList = new PMSSkuPriceProperty[shopifyP.Variants.Count];
                for (int i = 0; i < shopifyP.Variants.Count; i++)
                {
                    skuList[i] = new PMSSkuPriceProperty();
                    skuList[i].Image = shopifyP.Variants[i].Image?.ImageUrl;
                    // CostPrice and MarketPrice both receive ComparePrice, because the variant
                    // carries only one compare price.
                    skuList[i].CostPrice = shopifyP.Variants[i].ComparePrice;
                    skuList[i].MarketPrice = shopifyP.Variants[i].ComparePrice;
                    skuList[i].Price = shopifyP.Variants[i].Price;
                    skuList[i].SkuBarcode = shopifyP.Variants[i].Barcode;
                    skuList[i].Stock = shopifyP.Variants[i].InventoryQuantity;
                    skuList[i].StoreCode = shopifyP.Variants[i].Sku;
                    skuList[i].Weight = shopifyP.Variants[i].Weight;
                    skuList[i].ProductWeight = shopifyP.Variants[i].Weight;
                    skuList[i].RequiresShipping = shopifyP.Variants[i].RequiresShipping;
                    // Enum names such as Deny, NotStock, g, lb and oz match the strings
                    // ConvertFromPMS compares against, so these values survive a round trip.
                    skuList[i].InventoryPolicy = shopifyP.Variants[i].InventoryPolicy.ToString();
                    skuList[i].WeightUnit = shopifyP.Variants[i].WeightUnit.ToString();


                    //如果Shopify的变种名称不为空
                    if (!string.IsNullOrWhiteSpace(shopifyP.Variants[i].VariantName))
                    {
                        //解析变种名称和变种值
                        string[] pinfo = shopifyP.Variants[i].VariantName?.Split(new string[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);

                        // RemoveEmptyEntries drops blank lines, so the array holds one property
                        // per non-empty part of the variant name.
                        PMSProperty[] clist = new PMSProperty[pinfo.Length];
                        for (int j = 0; j < pinfo.Length; j++)
                        {
                            string propertyName = string.Empty;
                            // Each part is named after the first option whose values contain the
                            // trimmed text. propertyName is reassigned on every pass, so it stays
                            // empty when no option matches, and the first option wins when two
                            // options share a value. With options Color{Red,Blue} and Size{XL},
                            // the name "Red\r\nXL" gives Color=Red and Size=XL.
                            if (shopifyP.VariantOptions != null && shopifyP.VariantOptions.Any())
                            {
                                foreach (ShopifyVariantOption o in shopifyP.VariantOptions)
                                {
                                    propertyName = o.OptionValues.Count(o2 => o2.OptionValue == pinfo[j].Trim()) > 0 ? o.OptionName : string.Empty;
                                    if (!string.IsNullOrWhiteSpace(propertyName)) break;
                                }
                            }

                            // Every property of a variant gets that variant's image as its value
                            // image.
                            clist[j] = new PMSProperty
                            {
                                PropertyName = propertyName,
                                PropertyValueName = pinfo[j].Trim(),
                                PropertyValueImage = shopifyP.Variants[i].Image?.ImageUrl
                            };
                        }

                        skuList[i].SkuPropertyList = clist;
                    }
                }
            }

            //保存Shopify的sku信息
            product.PriceSkuList = skuList;

            // Expand1 to Expand6 hold the Shopify-only data that ConvertFromPMS restores when
            // ImportSoure is Shopify, so the formats written here must match what it parses there.
            product.Expand1 = shopifyP.Tags;
            product.Expand2 = shopifyP.MaxPrice.ToString();
            product.Expand3 = shopifyP.Vendor;

            // Expand4 is only written when both the collection id and the name are present;
            // otherwise it keeps its earlier value.
            if (shopifyP.CollectId != null && !string.IsNullOrWhiteSpace(shopifyP.CollectName))
            {
                product.Expand4 = shopifyP.CollectId.ToString() + "-" + shopifyP.CollectName;
            }

            product.Expand5 = shopifyP.Handle;

            //变种名称过滤
            if (shopifyP.VariantOptions != null && shopifyP.VariantOptions.Any())
            {
                // The options are stored as JSON so ConvertFromPMS can deserialize them unchanged
                // into VariantOptions.
                product.Expand6 = JsonConvert.SerializeObject(shopifyP.VariantOptions);
            }

            return product;
        }
    }
}
