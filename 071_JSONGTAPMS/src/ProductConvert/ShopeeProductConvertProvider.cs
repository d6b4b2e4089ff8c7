/*
 * Converts product records in both directions between the internal PMS product model and the
 * Shopee platform model, each call building a new object with no shared state. ConvertFromPMS
 * always copies the common fields, but only fills attributes, variations, category, condition and
 * the JSON-backed extras when the product was imported from Shopee. The generic string slots
 * Expand1 to Expand8 carry the Shopee-only data: ConvertToPMS writes each slot and ConvertFromPMS
 * reads the same slot back, so both methods must agree on what every slot holds and in what
 * format.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using JSON.GTA.API.Contract;
using JSON.GTA.Shopee.Entity;
using JSON.GTA.PMS.IConvert;
using Newtonsoft.Json;
using System.Text.RegularExpressions;

namespace JSON.GTA.PMS.ProductConvert
{
    public class ShopeeProductConvertProvider : BaseProductConvertProvider
    {
        /// <summary>
        /// Builds a ShopeeProduct from a PMS product, defaulting null price, stock and comment
        /// count to 0 and condition to NEW before any Shopee-specific overrides are applied.
        /// </summary>
        public override IPlatformProduct ConvertFromPMS(PMSProduct pdmProduct)
        {
            var proShopee = new ShopeeProduct()
            {
                ShopId = pdmProduct.ShopId,
                CmtCount = pdmProduct.MutualCount ?? 0,
                Subject = pdmProduct.Subject
            };
            // OriginalPrice and Price both take the single PMS price, so a product with no price
            // becomes 0 for both rather than null.
            proShopee.OriginalPrice = pdmProduct.Price ?? 0;
            proShopee.Price = pdmProduct.Price ?? 0;
            proShopee.PackageHeight = pdmProduct.PackageHeight;
            proShopee.PackageLength = pdmProduct.PackageLength;
            proShopee.PackageWidth = pdmProduct.PackageWidth;
            proShopee.ProductIdentity = pdmProduct.ProductIdentity;
            proShopee.ShipToDays = pdmProduct.DeliverTime;
            proShopee.Sku = pdmProduct.Sku;
            proShopee.Source = pdmProduct.Source;
            proShopee.Stock = pdmProduct.Stock ?? 0;
            proShopee.Weight = pdmProduct.PackageWeight;
            proShopee.Condition = ProductConditionType.NEW;
            proShopee.BrandName = pdmProduct.Brand;
            // Listing text is plain, so HTML tags are stripped and &nbsp; becomes a space. For
            // example, "<p>A&nbsp;B</p>" becomes "A B".
            proShopee.Detail = string.IsNullOrWhiteSpace(pdmProduct.Detail) ? string.Empty : Regex.Replace(pdmProduct.Detail, "<[^>]+>", "").Replace("&nbsp;", " ");
            // Images stay unset when the PMS list is null or empty; otherwise each image string is
            // wrapped in a ShopeeProImage in the same order.
            if (pdmProduct.Images != null && pdmProduct.Images.Any())
            {
                proShopee.Images = new ShopeeProImage[pdmProduct.Images.Length];
                for (int i = 0; i < pdmProduct.Images.Length; i++)
                {
                    proShopee.Images[i] = new ShopeeProImage(pdmProduct.Images[i]);
                }
            }
            // Everything below needs data that only a Shopee-imported product carries, such as
            // Shopee attribute ids and the Expand slots written by ConvertToPMS; products from
            // other sources get only the common fields above.
            if (pdmProduct.ImportSoure == ShopType.Shopee)
            {
                if (pdmProduct.CagegoryProperty != null && pdmProduct.CagegoryProperty.Any())
                {
                    proShopee.Attributes = new ShopeeAttribute[pdmProduct.CagegoryProperty.Length];
                    for (int i = 0; i < pdmProduct.CagegoryProperty.Length; i++)
                    {
                        var attrValues = new List<ShopeeAttributeValue>();
                        // PropertyValueName holds the value names joined by commas, paired by
                        // position with PropertyValueIds; for example "Red,Blue" with ids [11, 12]
                        // yields Red→11 and Blue→12. This mirrors the string.Join in ConvertToPMS.
                        var attrValuesArr = pdmProduct.CagegoryProperty[i].PropertyValueName?.Split(',');
                        if (pdmProduct.CagegoryProperty[i].PropertyValueIds.IsEmptyAndGreaterThanZero())
                        {
                            for (int j = 0; j < pdmProduct.CagegoryProperty[i].PropertyValueIds.Count; j++)
                            {
                                // Ids beyond the number of names are dropped, so three ids with
                                // two names produce only two values.
                                if (attrValuesArr.Length > j)
                                {
                                    attrValues.Add(new ShopeeAttributeValue()
                                    {
                                        AttrValue = attrValuesArr[j],
                                        AttrValueId = pdmProduct.CagegoryProperty[i].PropertyValueIds[j],
                                        ValueUnit = pdmProduct.CagegoryProperty[i].Unit
                                    });
                                }
                            }
                        }
                        else
                        {
                            // Without ids the whole name string becomes one free-text value, so a
                            // comma-joined name is kept as it stands here.
                            attrValues.Add(new ShopeeAttributeValue()
                            {
                                AttrValue = pdmProduct.CagegoryProperty[i].PropertyValueName,
                                ValueUnit = pdmProduct.CagegoryProperty[i].Unit
                            });
                        }
                        proShopee.Attributes[i] = new ShopeeAttribute()
                        {
                            AttrId = pdmProduct.CagegoryProperty[i].PropertyId ?? 0,
                            SelectValues = new ReadOnlyCollection<ShopeeAttributeValue>(attrValues)
                        };
                    }
                }
                // Each SKU becomes one variation; only its first two SKU properties count, the
                // first feeding tier 1 and the second tier 2.
                if (pdmProduct.PriceSkuList != null && pdmProduct.PriceSkuList.Any())
                {
                    ShopeeVariation[] variations = new ShopeeVariation[pdmProduct.PriceSkuList.Length];
                    // Exactly two tiers are prepared; tiers that end up with no values are dropped
                    // when VariationAttr is built below.
                    ShopeeVariationAttr[] variationAttrs = new ShopeeVariationAttr[2];
                    variationAttrs[0] = new ShopeeVariationAttr();
                    variationAttrs[1] = new ShopeeVariationAttr();
                    List<VariationValue> variationValue1s = new List<VariationValue>();
                    List<VariationValue> variationValue2s = new List<VariationValue>();
                    for (int i = 0; i < pdmProduct.PriceSkuList.Length; i++)
                    {
                        variations[i] = new ShopeeVariation();
                        if (pdmProduct.PriceSkuList[i].SkuPropertyList != null && pdmProduct.PriceSkuList[i].SkuPropertyList.Any())
                        {
                            string variationValue1 = string.Empty;
                            string variationValue2 = string.Empty;
                            for (int j = 0; j < pdmProduct.PriceSkuList[i].SkuPropertyList.Length; j++)
                            {
                                if (j == 0)
                                {
                                    variationValue1 = pdmProduct.PriceSkuList[i].SkuPropertyList[j].PropertyValueName;
                                    // The tier name is overwritten by every SKU that has a
                                    // property at this position, so the last such SKU's property
                                    // name wins.
                                    variationAttrs[0].Name = pdmProduct.PriceSkuList[i].SkuPropertyList[j].PropertyName;
                                    var variationValue = pdmProduct.PriceSkuList[i].SkuPropertyList[j].PropertyValueName;
                                    // Tier values are kept distinct by Value; the first SKU
                                    // bringing a value decides its image, and later SKUs with the
                                    // same value add nothing.
                                    if (variationValue1s.Count(t => t.Value == variationValue) == 0)
                                        variationValue1s.Add(new VariationValue()
                                        {
                                            Value = variationValue,
                                            CustomImage = string.IsNullOrWhiteSpace(pdmProduct.PriceSkuList[i].SkuPropertyList[j].PropertyValueImage) ? null : new ShopeeProImage(pdmProduct.PriceSkuList[i].SkuPropertyList[j].PropertyValueImage)
                                        });
                                }
                                else if (j == 1)
                                {
                                    variationValue2 = pdmProduct.PriceSkuList[i].SkuPropertyList[j].PropertyValueName;
                                    variationAttrs[1].Name = pdmProduct.PriceSkuList[i].SkuPropertyList[j].PropertyName;
                                    var variationValue = pdmProduct.PriceSkuList[i].SkuPropertyList[j].PropertyValueName;
                                    if (variationValue2s.Count(t => t.Value == variationValue) == 0)
                                        variationValue2s.Add(new VariationValue()
                                        {
                                            Value = variationValue,
                                            CustomImage = string.IsNullOrWhiteSpace(pdmProduct.PriceSkuList[i].SkuPropertyList[j].PropertyValueImage) ? null : new ShopeeProImage(pdmProduct.PriceSkuList[i].SkuPropertyList[j].PropertyValueImage)
                                        });
                                    // Stops after the second property, so a third or later
                                    // property on a SKU is ignored.
                                    break;
                                }
                            }
                            // A SKU whose value pair repeats an earlier one skips the rest of the
                            // loop body, keeping no values, price or stock; for example a second
                            // "Red"/"S" SKU is left empty and then removed by the filter at the
                            // end.
                            if (variations.Count(n => n != null && n.VariationValue1 == variationValue1 && n.VariationValue2 == variationValue2) > 0)
                                continue;
                            variations[i].VariationValue1 = variationValue1;
                            // Tier 2 stays unset for one-property SKUs, so such a variation
                            // carries only VariationValue1.
                            if (!string.IsNullOrWhiteSpace(variationValue2))
                                variations[i].VariationValue2 = variationValue2;
                        }
                        // Price, stock and store code are copied per SKU, with null stock becoming
                        // 0; Price feeds both Price and OriginalPrice.
                        variations[i].Price = pdmProduct.PriceSkuList[i].Price;
                        variations[i].Stock = pdmProduct.PriceSkuList[i].Stock ?? 0;
                        variations[i].Sku = pdmProduct.PriceSkuList[i].StoreCode;
                        variations[i].OriginalPrice = pdmProduct.PriceSkuList[i].Price;
                    }
                    variationAttrs[0].Values = new ReadOnlyCollection<VariationValue>(variationValue1s);
                    variationAttrs[1].Values = new ReadOnlyCollection<VariationValue>(variationValue2s);
                    // Only tiers that collected at least one value are published, so a
                    // one-property product gets a single tier; the ?? keeps a value already
                    // present on proShopee.VariationAttr.
                    if (variationAttrs.Where(t => t.Values.Count != 0).Count() > 0)
                        proShopee.VariationAttr = proShopee.VariationAttr ?? new ReadOnlyCollection<ShopeeVariationAttr>(variationAttrs.Where(t => t.Values.Count != 0).ToList());
                    // Variations with neither value are dropped, which removes duplicate-pair SKUs
                    // and SKUs that had no property list.
                    proShopee.Variations = new ReadOnlyCollection<ShopeeVariation>(variations.Where(t => !string.IsNullOrWhiteSpace(t.VariationValue1) || !string.IsNullOrWhiteSpace(t.VariationValue2)).ToList());
                }

                // CategoryId stays at its default when the PMS category id is null or not a whole
                // number, since the parse exception is swallowed.
                try { proShopee.CategoryId = long.Parse(pdmProduct.CategoryId); }
                catch (Exception) { }
                proShopee.CategoryName = pdmProduct.CategoryNameEn;
                // Only the exact strings "NEW" and "USED" change the condition; any other value,
                // including other casing, keeps the NEW set earlier.
                if (pdmProduct.Expand1 == "NEW")
                    proShopee.Condition = pdmProduct.Expand1.ToEmun(ProductConditionType.NEW);
                else if (pdmProduct.Expand1 == "USED")
                    proShopee.Condition = pdmProduct.Expand1.ToEmun(ProductConditionType.USED);
                if (!string.IsNullOrWhiteSpace(pdmProduct.Expand3))
                {
                    // Logistics comes back from the JSON written into Expand3 by ConvertToPMS;
                    // invalid JSON leaves it null instead of failing the conversion.
                    try { proShopee.Logistics = JsonConvert.DeserializeObject<ShopeeLogistics[]>(pdmProduct.Expand3); }
                    catch (Exception) { proShopee.Logistics = null; }
                }
                // Expand2 holds the bool text written by ConvertToPMS ("True" or "False"), so the
                // comparison ignores case.
                proShopee.IsPreorder = string.Equals(pdmProduct.Expand2, "true", StringComparison.CurrentCultureIgnoreCase);
                if (!string.IsNullOrWhiteSpace(pdmProduct.Expand5))
                {
                    // When Expand5 has text, its stored tier list replaces the one derived from
                    // the SKUs above; if that JSON cannot be read, VariationAttr becomes null even
                    // when tiers were derived.
                    try { proShopee.VariationAttr = JsonConvert.DeserializeObject<ReadOnlyCollection<ShopeeVariationAttr>>(pdmProduct.Expand5); }
                    catch (Exception) { proShopee.VariationAttr = null; }
                }
                if (!string.IsNullOrWhiteSpace(pdmProduct.Expand8))
                {
                    // Expand8 and Expand4 follow the same rule as Expand3: present JSON is
                    // deserialized, and invalid JSON results in null.
                    try { proShopee.SourceList = JsonConvert.DeserializeObject<ShopeeProductSource[]>(pdmProduct.Expand8); }
                    catch (Exception) { proShopee.SourceList = null; }
                }
                if (!string.IsNullOrWhiteSpace(pdmProduct.Expand4))
                {
                    try { proShopee.Wholesales = JsonConvert.DeserializeObject<ShopeeWholesale[]>(pdmProduct.Expand4); }
                    catch (Exception) { proShopee.Wholesales = null; }
                }
                // Size chart and brand id are read from Expand6 and Expand7, the slots
                // ConvertToPMS writes them into.
                proShopee.SizeChart = pdmProduct.Expand6;
                proShopee.BrandId = pdmProduct.Expand7.ToInt64(0);
            }
            return proShopee;
        }

        /// <summary>
        /// Builds a PMS product from a Shopee product and packs the Shopee-only fields into the
        /// Expand slots that ConvertFromPMS reads back.
        /// </summary>
        public override PMSProduct ConvertToPMS(IPlatformProduct fromProduct)
        {
            // Rejects products from other platforms before the cast below, so a wrong provider
            // fails with a ConvertFailException rather than an invalid cast.
            if (fromProduct.FromShopType != ShopType.Shopee)
                throw new ConvertFailException(string.Format("产品的平台{0}不属于此提供器", fromProduct.FromShopType));
            var product = new PMSProduct(fromProduct.ProductIdentity, fromProduct.Subject);
            var shopeeProduct = (ShopeeProduct)fromProduct;
            // Marking the source as Shopee is what lets ConvertFromPMS restore the Shopee-specific
            // fields later.
            product.ImportSoure = ShopType.Shopee;
            product.LocalId = shopeeProduct.ProLocalId;
            product.Currency = shopeeProduct.Currency;
            product.OnlineProductId = shopeeProduct.ProductId?.ToString();
            product.ShopId = shopeeProduct.ShopId;
            product.CategoryId = shopeeProduct.CategoryId.ToString();
            product.DeliverTime = shopeeProduct.ShipToDays;
            product.Detail = shopeeProduct.Detail;
            product.Images = shopeeProduct.Images?.Select(t => t.ImageUri)?.ToArray();
            product.MutualCount = shopeeProduct.MutualCount;
            product.IsImport = shopeeProduct.IsImport;
            product.PackageHeight = shopeeProduct.PackageHeight;
            product.PackageLength = shopeeProduct.PackageLength;
            product.PackageWidth = shopeeProduct.PackageWidth;
            product.PackageWeight = shopeeProduct.Weight;
            product.Price = shopeeProduct.Price;
            product.Sku = shopeeProduct.Sku;
            product.Stock = shopeeProduct.Stock;
            product.ProductIdentity = shopeeProduct.ProductIdentity;
            product.Source = shopeeProduct.Source;
            product.Subject = shopeeProduct.Subject;
            // Shopee supplies one category name, so both the Chinese and English PMS category
            // names receive it.
            product.CategoryNameCn = product.CategoryNameEn = shopeeProduct.CategoryName;
            if (shopeeProduct.Variations != null && shopeeProduct.Variations.Any())
            {
                // One PMS SKU per variation, each inheriting the product-level package size and
                // weight because Shopee variations carry none of their own here.
                product.PriceSkuList = new PMSSkuPriceProperty[shopeeProduct.Variations.Count];
                for (int i = 0; i < shopeeProduct.Variations.Count; i++)
                {
                    product.PriceSkuList[i] = new PMSSkuPriceProperty()
                    {
                        Price = shopeeProduct.Variations[i].Price,
                        Stock = shopeeProduct.Variations[i].Stock,
                        StoreCode = shopeeProduct.Variations[i].Sku,
                        ProductHeight = shopeeProduct.PackageHeight,
                        ProductWidth = shopeeProduct.PackageWidth,
                        ProductLength = shopeeProduct.PackageLength,
                        ProductWeight = shopeeProduct.Weight
                    };
                    List<PMSProperty> properties = new List<PMSProperty>();
                    // Tier 1 name and image come from VariationAttr[0]; the image is looked up by
                    // matching the variation's value against that tier's values, giving null when
                    // nothing matches.
                    if (shopeeProduct.Variations[i].HasValue1)
                    {
                        properties.Add(new PMSProperty()
                        {
                            PropertyName = shopeeProduct.VariationAttr != null && shopeeProduct.VariationAttr.Any() ? shopeeProduct.VariationAttr[0].Name : string.Empty,
                            PropertyValueName = shopeeProduct.Variations[i].VariationValue1,
                            PropertyValueImage = shopeeProduct.VariationAttr != null && shopeeProduct.VariationAttr.Any() ? shopeeProduct.VariationAttr[0].Values.FirstOrDefault(o => o.Value == shopeeProduct.Variations[i].VariationValue1)?.CustomImage?.ImageUri : null
                        });
                    }
                    if (shopeeProduct.Variations[i].HasValue2)
                    {
                        properties.Add(new PMSProperty()
                        {
                            PropertyName = shopeeProduct.VariationAttr != null && shopeeProduct.VariationAttr.Any() && shopeeProduct.VariationAttr.Count == 2 ? shopeeProduct.VariationAttr[1].Name : string.Empty,
                            PropertyValueName = shopeeProduct.Variations[i].VariationValue2,
                            PropertyValueImage = shopeeProduct.VariationAttr != null && shopeeProduct.VariationAttr.Any() && shopeeProduct.VariationAttr.Count == 2 ? shopeeProduct.VariationAttr[1].Values.FirstOrDefault(o => o.Value == shopeeProduct.Variations[i].VariationValue2)?.CustomImage?.ImageUri : null
                        });
                    }
                    product.PriceSkuList[i].SkuPropertyList = properties.ToArray();
                }
            }
            if (shopeeProduct.Attributes != null && shopeeProduct.Attributes.Any())
            {
                product.CagegoryProperty = new PMSProperty[shopeeProduct.Attributes.Length];
                for (int i = 0; i < shopeeProduct.Attributes.Length; i++)
                {
                    product.CagegoryProperty[i] = new PMSProperty()
                    {
                        PropertyValueName = shopeeProduct.Attributes[i].SelectValues.IsEmptyAndGreaterThanZero() ? string.Join(",", shopeeProduct.Attributes[i].SelectValues.Select(o => o.AttrValue)) : null,
                        PropertyValueIds = !shopeeProduct.Attributes[i].SelectValues.IsEmptyAndGreaterThanZero() ? new List<long>() : shopeeProduct.Attributes[i].SelectValues.Select(o => o.AttrValueId).ToList(),
                        PropertyId = shopeeProduct.Attributes[i].AttrId,
                        PropertyName = shopeeProduct.Attributes[i].AttributeName,
                        Unit = shopeeProduct.Attributes[i].SelectValues?.FirstOrDefault()?.ValueUnit
                    };
                }
            }
            // Expand1 stores the condition's enum name, which ConvertFromPMS recognises only as
            // "NEW" or "USED".
            product.Expand1 = shopeeProduct.Condition.ToString();
            product.Expand2 = shopeeProduct.IsPreorder.ToString();
            // Null collections are stored as empty strings, which ConvertFromPMS treats as absent
            // and so leaves the matching field unset.
            product.Expand3 = shopeeProduct.Logistics == null ? string.Empty : JsonConvert.SerializeObject(shopeeProduct.Logistics);
            product.Expand4 = shopeeProduct.Wholesales == null ? string.Empty : JsonConvert.SerializeObject(shopeeProduct.Wholesales);
            // Storing the full tier list lets ConvertFromPMS restore tier names and images exactly
            // instead of deriving them again from the SKUs.
            product.Expand5 = shopeeProduct.VariationAttr == null ? string.Empty : JsonConvert.SerializeObject(shopeeProduct.VariationAttr);
            product.Expand6 = shopeeProduct.SizeChart;
            // Expand7 stores BrandId as text; ConvertFromPMS reads it back with ToInt64 and a
            // fallback argument of 0.
            product.Expand7 = shopeeProduct.BrandId.ToString();
            product.Expand8 = shopeeProduct.SourceList == null ? string.Empty : JsonConvert.SerializeObject(shopeeProduct.SourceList);
            product.Brand = shopeeProduct.BrandName;
            return product;
        }
    }
}
