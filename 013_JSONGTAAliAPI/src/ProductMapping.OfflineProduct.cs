/*
 * Converts an AliExpress product-post request domain object into the internal AliProduct entity.
 * The extension method returns null for a null row. Otherwise it copies scalar fields through
 * conversion helpers and builds read-only collections for the per-locale subjects, detail sources,
 * images, marketing images, SKUs, attributes and national quote settings. The SKU step chooses
 * between two shapes. A single SKU without properties is folded onto the product itself. Otherwise
 * it builds a SKU matrix whose property/value pairs are shared across SKUs. National quote data is
 * parsed in the newer format first and, if that throws, as an older JSON array.
 */
using JSON.GTA.Ali.Entity;
using JSON.GTA.BLL;
using JSON.GTA.ComponentModel;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace JSON.GTA.Ali.API
{
	public static partial class ProductMapping
	{
		/// <summary>
		/// 线下实体映射mapping
		/// </summary>
        public static AliProduct OfflineMapping(this QimenCloud.Api.scene6h9hgk3463.Request.AliexpressOfferProductPostRequest.AeopAeProductDomain row)
        {
            // A null row produces null at the end of the method rather than an empty product.
            if (row != null)
            {
                var result = new AliProduct();
                // Bulk pricing needs BulkOrder of at least 2. A null or 1 leaves IsBulk unset,
                // along with the discount and order fields. A null BulkDiscount becomes 0 after
                // GetValueOrDefault.
                if (row.BulkOrder.HasValue && row.BulkOrder >= 2)
                {
                    result.IsBulk = true;
                    result.BulkDiscount = (int)row.BulkDiscount.GetValueOrDefault();
                    result.BulkOrder = (int)row.BulkOrder.Value;
                }
                //  表达式: product_markDTO (POST) |标题多语言(相当于subject的逻辑)
                //          <*Subject>
                // 			    <multi-language-text>
                // 				    <language>en_US</language>
                // 				    <value>foo.Subject</value>
                // 			    </multi-language-text>
                // 			    <multi-language-text>
                // 				    <language>zh_HK</language>
                // 				    <value>china foo.Subject</value>
                // 			    </multi-language-text>
                //          </Subject >
                if (row.SubjectList != null && row.SubjectList.Any())
                {
                    // Subject comes only from the en_US entry, so it stays null when the request
                    // carries other locales but no en_US one.
                    result.Subject = row.SubjectList.FirstOrDefault(t => t.Locale == "en_US")?.Value;

                    List <CommonModel > subjectList = new List<CommonModel>();
                    // The list gets one entry per Locale enum member, in enum order, whether or
                    // not the request has text for it. For example, with three Locale members and
                    // only en_US supplied, it holds three entries, two of them with null values.
                    var languages = Enum.GetValues(typeof(Locale)).OfType<Locale>().ToArray();
                    for (int i = 0; i < languages.Length; i++)
                    {
                        Locale lang = languages[i];
                        // The match compares the enum name string with the request's Locale text,
                        // so the spelling and casing must be identical.
                        string langValue = row.SubjectList.FirstOrDefault(t => t.Locale ==lang.ToString())?.Value;
                        subjectList.Add(new CommonModel(lang.ToString(),langValue));
                    }

                    result.SubjectList = new System.Collections.ObjectModel.ReadOnlyCollection<CommonModel>(subjectList);

                }

                // A null IsPackSell becomes false.
                result.IsPackSell = row.IsPackSell.GetValueOrDefault();
                result.AddUnit = row.AddUnit.ToInt32();
                result.AddWeight = row.AddWeight.ToDouble();
                result.BaseUnit = row.BaseUnit.ToInt32();
                result.CategoryId = row.CategoryId.ToInt64();
                result.DeliveryTime = row.DeliveryTime.ToByte();
                

                if (row.DetailSourceList != null && row.DetailSourceList.Any())
                {
                    // Each source entry yields one DeTailLocale. An unparseable locale falls back
                    // to en_US through the ToEmun default.
                    var langDetailList = new List<DeTailLocale>();

                    foreach (var item in row.DetailSourceList)
                    {
                        langDetailList.Add(new DeTailLocale()
                        {
                            LocaleType = item.Locale.ToEmun(Locale.en_US),
                            WebDetail = ProductDetailNew.CreateInstance(item.WebDetail),
                            MobileDetail = ProductDetailNew.CreateInstance(item.MobileDetail)
                        });

                        // This is reassigned on each iteration. The wrapper views the same list,
                        // so the value left after the loop covers every entry.
                        result.DetailSourceList = new ReadOnlyCollection<DeTailLocale>(langDetailList);
                    }
                }
                result.FreightTemplateId = row.FreightTemplateId.ToInt64();
                result.GrossWeight = row.GrossWeight.ToDouble();
                if (row.GroupIds != null && row.GroupIds.Any())
                {
                    result.GroupIds = new SortReadOnlyCollection<long>(row.GroupIds.Select(s => s.ToInt64()).ToArray());
                }
                // ImageURLs is a semicolon-separated string, so "a.jpg;b.jpg" yields two image
                // entries.
                result.Images = AliProductImage.Create(row.ImageURLs.Split(';'));
                result.LotNum = (uint)row.LotNum;
                // Through the null-conditional chain, MediaId is null when the multimedia block or
                // its video list is absent. VideoInfos below repeats the same ids together with
                // type and poster.
                result.MediaId = row.AeopAEMultimedia?.AeopAEVideos?.Select(s => s.MediaId.ToString()).ToArray();
                if (row.AeopAEMultimedia?.AeopAEVideos != null && row.AeopAEMultimedia.AeopAEVideos.Any())
                {
                    var newVideoInfos = new List<VideoInfo>();
                    foreach (var item in row.AeopAEMultimedia.AeopAEVideos)
                    {
                        newVideoInfos.Add(new VideoInfo()
                        {
                            MediaId = item.MediaId.ToString(),
                            MediaType = item.MediaType,
                            PosterUrl = item.PosterUrl,
                        });
                    }
                    result.VideoInfos = newVideoInfos?.ToArray();
                }
                result.PackageHeight = (int)row.PackageHeight;
                result.PackageLength = (int)row.PackageLength;
                result.PackageType = row.PackageType.GetValueOrDefault();
                result.PackageWidth = (int)row.PackageWidth;
                // This price can be overwritten by the SKU price when the product turns out to
                // have a single property-less SKU.
                result.ProductPrice = row.ProductPrice.ToDouble();
                result.PromiseTemplateID = row.PromiseTemplateId.ToInt64();
                result.UnitID = row.ProductUnit.ToInt32();
                result.WsValidNum = row.WsValidNum.ToInt32();
                // ReduceStrategy falls back to ReductionOrder and Locale to en_US when ToEmun
                // cannot map the text.
                result.ReduceStrategy = row.ReduceStrategy.ToEmun(AliReduceStrategy.ReductionOrder);
                result.SizeChartId = row.SizechartId.ToInt64();
                result.Locale = row.Locale.ToEmun(Locale.en_US);
                //eg: MarketImages、ImageUrl1Show、ImageUrl2Show
                if (row.MarketImages != null && row.MarketImages.Any())
                {
                    // For a non-empty MarketImages, the list always holds two entries keyed "1"
                    // and "2" in that order, with a null URL for any missing type. For example, if
                    // only type 2 is present the result is ("1", null), ("2", url). Image types
                    // other than 1 and 2 are ignored.
                    var MarketImages = new List<CommonModel>();
                    if (row.MarketImages.FirstOrDefault(o => o.ImageType == 1) != null)
                    {
                        MarketImages.Add(new CommonModel("1", row.MarketImages.FirstOrDefault(o => o.ImageType == 1).Url));
                    }
                    else
                    {
                        MarketImages.Add(new CommonModel("1", null));
                    }

                    if (row.MarketImages.FirstOrDefault(o => o.ImageType == 2) != null)
                    {
                        MarketImages.Add(new CommonModel("2", row.MarketImages.FirstOrDefault(o => o.ImageType == 2).Url));
                    }
                    else
                    {
                        MarketImages.Add(new CommonModel("2", null));
                    }
                    result.MarketImages = new ReadOnlyCollection<CommonModel>(MarketImages);
                }
                //产品无sku维度
                if (row.AeopAeProductSKUs != null && row.AeopAeProductSKUs.Any())
                {
                    // The no-SKU case is exactly one SKU whose property list is null or empty. In
                    // that case the product gets no SkuPropertyList or SkuPriceList at all.
                    var isNosku = false;
                    if (row.AeopAeProductSKUs.Count() == 1)
                    {
                        var sku = row.AeopAeProductSKUs.FirstOrDefault();
                        if (sku != null)
                        {
                            if (sku.AeopSKUProperty == null || !sku.AeopSKUProperty.Any())
                            {
                                // Stock, price and code go straight onto the product. A blank or
                                // whitespace SkuCode leaves the product's SkuCode untouched.
                                result.IpmSkuStock = sku.IpmSkuStock.ToInt32();
                                result.ProductPrice = sku.SkuPrice.ToDouble();
                                if (!string.IsNullOrWhiteSpace(sku.SkuCode))
                                    result.SkuCode = sku.SkuCode;
                                isNosku = true;
                            }
                        }
                    }

                    if (!isNosku)
                    {
                        // LitProp collects each distinct (property id, value id) pair across all
                        // SKUs. Each SKU's own list points at those same shared instances, so a
                        // pair used by many SKUs has one object.
                        List<AliProductSkuProperty> LitProp = new List<AliProductSkuProperty>();
                        List<AliProductSkuPrice> priceList = new List<AliProductSkuPrice>();
                        foreach (var sku in row.AeopAeProductSKUs)
                        {
                            List<AliProductSkuProperty> skuPropList = new List<AliProductSkuProperty>();
                            AliProductSkuPrice skuPrice;

                            if (sku.AeopSKUProperty != null)
                                foreach (var prop in sku.AeopSKUProperty)
                                {
                                    var valueId = prop.PropertyValueId.ToInt64();
                                    var propertyId = prop.SkuPropertyId.ToInt64();

                                    //没有的属性还是要提交阿里，在该分类开对应属性id
                                    var existing = LitProp
                                        .FirstOrDefault(p => p.AttrId == propertyId && p.AttrValueId == valueId);
                                    if (existing == null)
                                    {
                                        var newProp = new AliProductSkuProperty(propertyId, valueId);
                                        existing = newProp;
                                        skuPropList.Add(newProp);
                                        LitProp.Add(newProp);
                                    }
                                    else
                                    {
                                        skuPropList.Add(existing);
                                    }
                                    // Because instances are shared, the custom value name and
                                    // image are overwritten by every later SKU that uses the same
                                    // pair. For example, two SKUs with the same colour value but
                                    // different custom names leave the last name seen.
                                    existing.CustomAttrValue = prop.PropertyValueDefinitionName;
                                    existing.CustomImage = AliProductImage.Create(prop.SkuImage);
                                    // SkuImages is replaced only when ImageUrlList passes
                                    // IsEmptyAndGreaterThanZero. Otherwise it keeps whatever an
                                    // earlier SKU set on the shared instance.
                                    if (prop.ImageUrlList.IsEmptyAndGreaterThanZero())
                                    {
                                        existing.SkuImages = AliProductImage.Create(prop.ImageUrlList);
                                    }
                                }
                            // A SKU with a null property list gets a price entry over an empty
                            // property list.
                            skuPrice = new AliProductSkuPrice(skuPropList);
                            priceList.Add(skuPrice);
                            skuPrice.SkuPrice = sku.SkuPrice.ToDouble();
                            skuPrice.SkuDiscountPrice = sku.SkuDiscountPrice.ToDouble();
                            // The stock uses a direct int cast here, while the single-SKU path
                            // uses ToInt32.
                            skuPrice.IpmSkuStock = (int)sku.IpmSkuStock;
                            skuPrice.SkuCode = sku.SkuCode;
                        }
                        // Properties keep the order in which they were first seen across the SKUs.
                        result.SkuPropertyList = new ReadOnlyCollection<AliProductSkuProperty>(LitProp);
                        result.SkuPriceList = new ReadOnlyCollection<AliProductSkuPrice>(priceList);
                    }
                }

                if (row.AeopAeProductPropertys != null)
                {
                    List<AliProductProperty> propList = new List<AliProductProperty>();
                    List<AliProductCustomProperty> customPropList = new List<AliProductCustomProperty>();
                    foreach (var prop in row.AeopAeProductPropertys)
                    {
                        // There are three cases. When both ids are positive, the property is a
                        // standard one with a value id. When only the name id is positive, it is
                        // standard with a free-text value. When neither is, it becomes a custom
                        // name/value pair.
                        if (prop.AttrNameId > 0 && prop.AttrValueId > 0)
                        {
                            var newProp = new AliProductProperty(prop.AttrNameId.ToInt64(), prop.AttrValueId.ToInt64())
                            {
                                AttrName = prop.AttrName,
                                AttrValueStart = prop.AttrValueStart,
                                AttrValueEnd = prop.AttrValueEnd,
                                AttrValueUnit = prop.AttrValueUnit,
                            };
                            propList.Add(newProp);
                        }
                        else if (prop.AttrNameId > 0)
                        {
                            // The unit text is removed from AttrValueEnd, so "10cm" with unit "cm"
                            // becomes "10". Replace removes every occurrence of the unit, not only
                            // a trailing one.
                            var newProp = new AliProductProperty(prop.AttrNameId.ToInt64(), prop.AttrValue)
                            {
                                AttrName = prop.AttrName,
                                AttrValueStart = prop.AttrValueStart,
                                AttrValueEnd =
                                    string.IsNullOrWhiteSpace(prop.AttrValueUnit)
                                        ? prop.AttrValueEnd
                                        : prop.AttrValueEnd?.Replace(prop.AttrValueUnit, ""),
                                AttrValueUnit = prop.AttrValueUnit
                            };
                            propList.Add(newProp);
                        }
                        else //非标准属性
                        {
                            AliProductCustomProperty customprop = new AliProductCustomProperty();
                            // A null name or value leaves the custom property's default in place.
                            if (prop.AttrName != null)
                                customprop.Name = prop.AttrName;
                            if (prop.AttrValue != null)
                                customprop.Value = prop.AttrValue;
                            customPropList.Add(customprop);
                        }
                    }

                    // Both lists are set whenever the request has a property collection, even if
                    // one or both end up empty.
                    result.PropertyList =
                        new ReadOnlyCollection<AliProductProperty>(propList);
                    result.CustomPropertyList = new ReadOnlyCollection<AliProductCustomProperty>(customPropList);
                }

                // All three of configuration, data and type must be non-null. Otherwise
                // NationalQuoteConfiguration is left unset.
                if (row.AeopNationalQuoteConfiguration != null && row.AeopNationalQuoteConfiguration.ConfigurationData != null &&
                    row.AeopNationalQuoteConfiguration.ConfigurationType != null)
                {
                    // An unrecognised configuration type falls back to CustomizeDeliveryProvince.
                    var type = row.AeopNationalQuoteConfiguration.ConfigurationType.ToEmun(NationalQuoteConfigurationType.CustomizeDeliveryProvince);
                    try
                    {
                        NationalQuoteConfiguration nationalQuoteConfiguration = new NationalQuoteConfiguration();

                        // GetNewNationalQuotePrice fills the passed-in configuration instance and
                        // also receives the product being built.
                        NationalQuoteConfiguration.GetNewNationalQuotePrice(row.AeopNationalQuoteConfiguration.ConfigurationData, type, result, nationalQuoteConfiguration);

                        result.NationalQuoteConfiguration = nationalQuoteConfiguration;
                    }
                    catch
                    {
                        // This path is reached on any exception from the newer-format parse. The
                        // data is read as an older JSON array of NationalQuoteConfigurationItem
                        // and converted by OldConvertNew. An exception here is not caught and
                        // reaches the caller.
                        NationalQuoteConfiguration nationalQuoteConfiguration = new NationalQuoteConfiguration();
                        var oldSetting = Newtonsoft.Json.JsonConvert.DeserializeObject<NationalQuoteConfigurationItem[]>(row.AeopNationalQuoteConfiguration.ConfigurationData);
                        // The empty instance is only the argument to OldConvertNew. It is replaced
                        // by a new configuration built from the type and the converted result.
                        nationalQuoteConfiguration = new NationalQuoteConfiguration(type, NationalQuoteConfiguration.OldConvertNew(nationalQuoteConfiguration, oldSetting, result));

                        result.NationalQuoteConfiguration = nationalQuoteConfiguration;
                    }
                }
                // The finished product is returned with every section the request supplied;
                // sections whose source data is absent keep the entity's defaults.
                return result;
            }
            return null;
        }
    }

}
