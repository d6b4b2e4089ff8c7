/*
 * Converts an AliExpress offer-product query response into the library's AliProduct entity,
 * copying scalar fields directly or through ConvertExt and rebuilding each nested list as a
 * read-only collection. The single extension method works through the response in one pass, and
 * some later steps overwrite fields set earlier. For example, a lone SKU with no properties
 * replaces the product-level price set from ProductPrice. National quote pricing comes last: it
 * reads the new configuration format first and falls back to a legacy JSON array if that throws,
 * then converts the selected countries.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ConvertExt = JSON.GTA.BasicLibrary.ConvertExt;

namespace JSON.GTA.Ali.API
{
    public static partial class ProductMapping
    {

        /// <summary>
        /// Returns null when the response or its Result is null; otherwise returns a populated
        /// AliProduct, although optional lists are left unset whenever their source list is null or
        /// empty.
        /// </summary>
        public static JSON.GTA.Ali.Entity.AliProduct Mapping(this QimenCloud.Api.scene6h9hgk3463.Response.AliexpressOfferProductQueryResponse response)
        {
            if (response?.Result != null)
            {
                var product = response.Result;
                var aliProduct = new JSON.GTA.Ali.Entity.AliProduct();
                // Bulk pricing is recorded only when BulkOrder is at least 2; below that, IsBulk,
                // BulkDiscount and BulkOrder keep their defaults.
                if (product.BulkOrder >= 2)
                {
                    //批发
                    aliProduct.IsBulk = true;
                    aliProduct.BulkDiscount = (int)product.BulkDiscount;
                    aliProduct.BulkOrder = (int)product.BulkOrder;
                }

                if (product.SubjectList != null && product.SubjectList.Any())
                {
                    // Subject holds only the en_US title and becomes null when no entry has that
                    // locale.
                    aliProduct.Subject = product.SubjectList.FirstOrDefault(t => t.Locale == Entity.Locale.en_US.ToString())?.Value;
                    var tempSubjects = new List<JSON.GTA.Ali.Entity.CommonModel>();
                    // SubjectList gets exactly one entry per Locale enum value, in enum order, and
                    // the value is null for a locale missing from the response. If a locale
                    // appears twice, the first entry wins. Locales in the response that are not in
                    // the enum are dropped.
                    var locales = System.Enum.GetValues(typeof(Entity.Locale)).OfType<Entity.Locale>().ToArray();
                    foreach (var locale in locales)
                    {
                        var value = product.SubjectList.FirstOrDefault(t => t.Locale == locale.ToString())?.Value;
                        tempSubjects.Add(new Entity.CommonModel(locale.ToString(), value));
                    }
                    aliProduct.SubjectList = new System.Collections.ObjectModel.ReadOnlyCollection<Entity.CommonModel>(tempSubjects);
                }
                aliProduct.IsPackSell = product.IsPackSell;
                aliProduct.AddUnit = (int)product.AddUnit;
                aliProduct.AddWeight = GTA.BasicLibrary.ConvertExt.ToDouble(product.AddWeight);
                aliProduct.BaseUnit = (int)product.BaseUnit;
                aliProduct.Currency = product.CurrencyCode;
                aliProduct.MsrEuId = product.MsrEuId;
                aliProduct.CategoryId = product.CategoryId;
                // Only qualifications with a non-blank Value are copied; the Type string is
                // converted to CategoryQualificationsType.
                if (product.AeopQualificationStructList.IsEmptyAndGreaterThanZero())
                {
                    var qualifications = new List<Entity.CategoryQualification>();
                    foreach (var qualification in product.AeopQualificationStructList)
                    {
                        if (!string.IsNullOrWhiteSpace(qualification.Value))
                        {
                            qualifications.Add(new Entity.CategoryQualification
                            {
                                Key = qualification.Key,
                                Type = (Entity.CategoryQualificationsType)ConvertExt.ToEmun<Entity.CategoryQualificationsType>(qualification.Type),
                                Value = qualification.Value
                            });
                        }
                    }
                    aliProduct.QualificationStruct = qualifications.ToArray();
                }
                aliProduct.DeliveryTime = ConvertExt.ToByte(product.DeliveryTime);
                if (product.DetailSourceList != null && product.DetailSourceList.Any())
                {
                    var detailLocales = new List<GTA.Ali.Entity.DeTailLocale>();
                    foreach (var detailSource in product.DetailSourceList)
                    {
                        if (detailSource != null)
                        {
                            detailLocales.Add(new GTA.Ali.Entity.DeTailLocale
                            {
                                LocaleType = ConvertExt.ToEmun<Entity.Locale>(detailSource.Locale),
                                WebDetail = Entity.ProductDetailNew.CreateInstance(detailSource.WebDetail),
                                MobileDetail = Entity.ProductDetailNew.CreateInstance(detailSource.MobileDetail)
                            });
                            // The collection is rebuilt after every non-null entry, so at the end
                            // it holds all non-null detail sources. If every entry is null,
                            // DetailSourceList is never assigned.
                            aliProduct.DetailSourceList = new System.Collections.ObjectModel.ReadOnlyCollection<Entity.DeTailLocale>(detailLocales);
                        }
                    }
                }
                aliProduct.FreightTemplateId = product.FreightTemplateId;
                aliProduct.GmtCreate = ConvertExt.ToDateTime(product.GmtCreate);
                aliProduct.GmtModified = ConvertExt.ToDateTime(product.GmtModified);
                aliProduct.GrossWeight = ConvertExt.ToDouble(product.GrossWeight);
                if (product.GroupIds != null && product.GroupIds.Any())
                {
                    // Group ids arrive as values converted with ConvertExt.ToInt64 and are stored
                    // in a SortReadOnlyCollection.
                    aliProduct.GroupIds = new GTA.ComponentModel.SortReadOnlyCollection<long>(product.GroupIds.Select(s => ConvertExt.ToInt64(s)).ToArray());
                }
                // ImageURLs can be separated by semicolons or commas, and empty pieces are
                // discarded. For example, "a.jpg;b.jpg,,c.jpg" yields three URLs, which have their
                // query strings stripped before they are wrapped as images.
                aliProduct.Images = GTA.Ali.Entity.AliProductImage.Create(RemoveUrlsQueryString(product.ImageURLs.Split(new[] { ";", "," }, StringSplitOptions.RemoveEmptyEntries)));
                aliProduct.LotNum = (uint)product.LotNum;

                // MediaId is null, not an empty array, when the multimedia block or its video list
                // is null.
                aliProduct.MediaId = product.AeopAEMultimedia?.AeopAEVideos?.Select(s => s.MediaId.ToString()).ToArray();
                // VideoInfos is filled only when at least one video exists; MediaId is stored as a
                // string there as well.
                if ((product.AeopAEMultimedia?.AeopAEVideos != null) && product.AeopAEMultimedia.AeopAEVideos.Any())
                {
                    var videos = new List<JSON.GTA.Ali.Entity.VideoInfo>();
                    foreach (var video in product.AeopAEMultimedia.AeopAEVideos)
                    {
                        videos.Add(new GTA.Ali.Entity.VideoInfo
                            {
                                MediaId = video.MediaId.ToString(),
                                MediaType = video.MediaType,
                                PosterUrl = video.PosterUrl
                            });
                    }
                    aliProduct.VideoInfos = videos?.ToArray();
                }
                aliProduct.OfflineReason = WsDisplayConveter(product.WsDisplay);
                aliProduct.WsOfflineDate = ConvertExt.ToDateTime(product.WsOfflineDate);
                // The status string is converted with offline passed as the fallback enum value.
                aliProduct.OnlineState = ConvertExt.ToEmun<GTA.Ali.Entity.ProductOnlineState>(product.ProductStatusType, JSON.GTA.Ali.Entity.ProductOnlineState.offline);
                aliProduct.PackageHeight = (int)product.PackageHeight;
                aliProduct.PackageLength = (int)product.PackageLength;
                aliProduct.PackageType = product.PackageType;
                aliProduct.PackageWidth = (int)product.PackageWidth;
                aliProduct.ProductId = product.ProductId;
                // This price can be overwritten further down when the product has a single SKU
                // without properties.
                aliProduct.ProductPrice = ConvertExt.ToDouble(product.ProductPrice);
                aliProduct.PromiseTemplateID = product.PromiseTemplateId;
                aliProduct.UnitID = ConvertExt.ToInt32(product.ProductUnit);
                aliProduct.WsValidNum = ConvertExt.ToInt32(product.WsValidNum);
                // The reduce strategy is converted with payment_decrease_inventory passed as the
                // fallback.
                aliProduct.ReduceStrategy = ConvertExt.ToEmun<GTA.Ali.Entity.AliReduceStrategy>(product.ReduceStrategy, JSON.GTA.Ali.Entity.AliReduceStrategy.payment_decrease_inventory);
                aliProduct.SizeChartId = product.SizechartId;
                aliProduct.Locale = ConvertExt.ToEmun<Entity.Locale>(product.Locale);
                // When any market image exists, the list always holds two entries in order, keyed
                // "1" and "2" for image types 1 and 2. The URL is null for a missing type, and
                // only the first image of each type is used.
                if (product.MarketImages != null && product.MarketImages.Any())
                {
                    var marketImages = new List<Entity.CommonModel>();
                    if (product.MarketImages.FirstOrDefault(o => o.ImageType == 1) != null)
                    {
                        marketImages.Add(new Entity.CommonModel(1.ToString(), product.MarketImages.FirstOrDefault(o => o.ImageType == 1).Url));
                    }
                    else
                    {
                        marketImages.Add(new Entity.CommonModel(1.ToString(), null));
                    }
                    if (product.MarketImages.FirstOrDefault(o => o.ImageType == 2) != null)
                    {
                        marketImages.Add(new Entity.CommonModel(2.ToString(), product.MarketImages.FirstOrDefault(o => o.ImageType == 2).Url));
                    }
                    else
                    {
                        marketImages.Add(new Entity.CommonModel(2.ToString(), null));
                    }
                    aliProduct.MarketImages = new System.Collections.ObjectModel.ReadOnlyCollection<GTA.Ali.Entity.CommonModel>(marketImages);
                }

                // A product with exactly one SKU and no SKU properties is treated as unvaried: its
                // stock, price, discount price and code go onto the product itself, and hasCount
                // stops the SKU lists from being built.
                if (product.AeopAeProductSKUs != null && product.AeopAeProductSKUs.Any())
                {
                    var hasCount = false;
                    if (product.AeopAeProductSKUs.Count() == 1)
                    {
                        var sku = product.AeopAeProductSKUs.FirstOrDefault();
                        if (sku != null)
                        {
                            if ((sku.AeopSKUPropertyList == null || !sku.AeopSKUPropertyList.Any()))
                            {
                                //没有规则
                                aliProduct.IpmSkuStock = ConvertExt.ToInt32(sku.IpmSkuStock);
                                // This overwrites the ProductPrice assigned earlier from
                                // product.ProductPrice.
                                aliProduct.ProductPrice = ConvertExt.ToDouble(sku.SkuPrice);
                                aliProduct.DiscountPrice = ConvertExt.ToDouble(sku.SkuDiscountPrice);
                                // A blank SKU code leaves any existing SkuCode unchanged.
                                if (!string.IsNullOrWhiteSpace(sku.SkuCode))
                                {
                                    aliProduct.SkuCode = sku.SkuCode;
                                }
                                hasCount = true;
                            }
                        }
                    }
                    // Every other case builds the SKU lists, including one SKU that has properties
                    // and several SKUs.
                    if (!hasCount)
                    {
                        // aliSkuAttr holds each distinct (AttrId, AttrValueId) pair across all
                        // SKUs, while aliSkuPrice gets one entry per SKU.
                        var aliSkuAttr = new List<Entity.AliProductSkuProperty>();
                        var aliSkuPrice = new List<Entity.AliProductSkuPrice>();
                        foreach (var sku in product.AeopAeProductSKUs)
                        {
                            // saliSkuAttr lists this SKU's own properties, and the price entry is
                            // built from it.
                            var saliSkuAttr = new List<Entity.AliProductSkuProperty>();
                            Entity.AliProductSkuPrice priceAttr;
                            if (sku.AeopSKUPropertyList != null)
                            {
                                foreach (var skuProperty in sku.AeopSKUPropertyList)
                                {
                                    var attvaluevalid = skuProperty.PropertyValueId;
                                    var sku_id = skuProperty.SkuPropertyId;
                                    // The lookup shares one property object between SKUs. For
                                    // example, SKU A has color 14 with value red, and SKU B has
                                    // color 14 with red plus size 5 with L. aliSkuAttr ends with
                                    // two objects, and B's list reuses A's red object instead of
                                    // creating a new one.
                                    var check = aliSkuAttr.FirstOrDefault(p => p.AttrId == sku_id && p.AttrValueId == attvaluevalid);
                                    if (check == null)
                                    {
                                        check = new Entity.AliProductSkuProperty(sku_id, attvaluevalid);
                                        saliSkuAttr.Add(check);
                                        aliSkuAttr.Add(check);
                                    }
                                    else
                                    {
                                        saliSkuAttr.Add(check);
                                    }
                                    // Because objects are shared, the custom value and image on a
                                    // shared pair are overwritten by each later SKU that carries
                                    // it, so the last SKU's values remain.
                                    check.CustomAttrValue = skuProperty.PropertyValueDefinitionName;
                                    check.CustomImage = Entity.AliProductImage.Create(RemoveUrlQueryString(skuProperty.SkuImage));

                                    // SkuImages is set only when ImageUrlList passes this check;
                                    // the URLs are used as given, without removing query strings.
                                    if (skuProperty.ImageUrlList.IsEmptyAndGreaterThanZero())
                                    {
                                        check.SkuImages = Entity.AliProductImage.Create(skuProperty.ImageUrlList);
                                    }

                                }
                            }
                            // A SKU without a property list still gets a price entry, built from
                            // an empty property list.
                            priceAttr = new Entity.AliProductSkuPrice(saliSkuAttr);
                            aliSkuPrice.Add(priceAttr);
                            priceAttr.SkuPrice = ConvertExt.ToDouble(sku.SkuPrice);
                            priceAttr.SkuDiscountPrice = ConvertExt.ToDouble(sku.SkuDiscountPrice);
                            // Stock is cast directly here, while the unvaried path above converts
                            // it with ConvertExt.ToInt32.
                            priceAttr.IpmSkuStock = (int)sku.IpmSkuStock;
                            priceAttr.SkuCode = sku.SkuCode;
                        }
                        aliProduct.SkuPropertyList = new System.Collections.ObjectModel.ReadOnlyCollection<Entity.AliProductSkuProperty>(aliSkuAttr);
                        aliProduct.SkuPriceList = new System.Collections.ObjectModel.ReadOnlyCollection<Entity.AliProductSkuPrice>(aliSkuPrice);
                    }
                }

                //自定义属性
                if (product.AeopAeProductPropertys != null)
                {
                    // Properties whose AttrNameId is positive are standard attributes; any other
                    // entry counts as a seller-defined custom property with only a name and value.
                    var properties = new List<GTA.Ali.Entity.AliProductProperty>();
                    var customProperties = new List<Entity.AliProductCustomProperty>();
                    foreach (var property in product.AeopAeProductPropertys)
                    {
                        if (property.AttrNameId > 0)
                        {
                            if (property.AttrValueId > 0)
                            {
                                // When a value id is present, the attribute is identified by the
                                // id.
                                var attr = new Entity.AliProductProperty(property.AttrNameId, ID: property.AttrValueId);
                                attr.AttrName = property.AttrName;
                                attr.AttrValueStart = property.AttrValueStart;
                                attr.AttrValueEnd = property.AttrValueEnd;
                                attr.AttrValueUnit = property.AttrValueUnit;
                                properties.Add(attr);
                            }
                            else
                            {
                                // Without a value id, the attribute keeps its free-text value.
                                var attr = new Entity.AliProductProperty(property.AttrNameId, Value: property.AttrValue);
                                attr.AttrName = property.AttrName;
                                attr.AttrValueStart = property.AttrValueStart;
                                // When a unit is given, every occurrence of it is removed from the
                                // end value. For example, end "10cm" with unit "cm" becomes "10";
                                // AttrValueStart is kept as it is.
                                attr.AttrValueEnd = string.IsNullOrWhiteSpace(property.AttrValueUnit) ? property.AttrValueEnd : property.AttrValueEnd?.Replace(property.AttrValueUnit, "");
                                attr.AttrValueUnit = property.AttrValueUnit;
                                properties.Add(attr);
                            }
                        }
                        else
                        {
                            var attr = new Entity.AliProductCustomProperty();
                            // The null checks leave the custom property's own defaults in place
                            // for a missing name or value.
                            if (property.AttrName != null)
                            {
                                attr.Name = property.AttrName;
                            }
                            if (property.AttrValue != null)
                            {
                                attr.Value = property.AttrValue;
                            }
                            customProperties.Add(attr);
                        }
                    }
                    aliProduct.PropertyList = new System.Collections.ObjectModel.ReadOnlyCollection<GTA.Ali.Entity.AliProductProperty>(properties);
                    aliProduct.CustomPropertyList = new System.Collections.ObjectModel.ReadOnlyCollection<GTA.Ali.Entity.AliProductCustomProperty>(customProperties);
                }

                // Pricing by country runs only when the configuration, its data and its type are
                // all non-null; an unrecognized type falls back to percentage.
                if (product.AeopNationalQuoteConfiguration != null && product.AeopNationalQuoteConfiguration.ConfigurationData != null && product.AeopNationalQuoteConfiguration.ConfigurationType != null)
                {
                    var dataType = ConvertExt.ToEmun<Entity.NationalQuoteConfigurationType>(product.AeopNationalQuoteConfiguration.ConfigurationType, Entity.NationalQuoteConfigurationType.percentage);

                    //轉換阿里國家定價
                    try
                    {
                        // The Select mode is set before parsing, so it stays set even when the
                        // fallback path below is used.
                        aliProduct.SelectNationalQuoteType = Entity.NationalQuoteType.Select;
                        var configurationTemp = new Entity.NationalQuoteConfiguration();
                        // GetNewNationalQuotePrice fills configurationTemp and is also given
                        // aliProduct; the result is stored only if the call completes without
                        // throwing.
                        Entity.NationalQuoteConfiguration.GetNewNationalQuotePrice(product.AeopNationalQuoteConfiguration.ConfigurationData, dataType, aliProduct, configurationTemp);
                        aliProduct.NationalQuoteConfiguration = configurationTemp;
                    }
                    catch
                    {
                        // Any exception from the new-format parse lands here. The data is then
                        // read as a JSON array of legacy items, and if this deserialization or
                        // conversion throws as well, the exception leaves the method.
                        var configuration = new Entity.NationalQuoteConfiguration();
                        var olds = Newtonsoft.Json.JsonConvert.DeserializeObject<Entity.NationalQuoteConfigurationItem[]>(product.AeopNationalQuoteConfiguration.ConfigurationData);
                        // The empty configuration from the line above is passed to OldConvertNew,
                        // and the result is wrapped in a new configuration with the resolved
                        // dataType.
                        configuration = new Entity.NationalQuoteConfiguration(dataType, Entity.NationalQuoteConfiguration.OldConvertNew(configuration, olds, aliProduct), null);
                        aliProduct.NationalQuoteConfiguration = configuration;
                    }
                    // This runs on whichever configuration was produced, new format or legacy.
                    aliProduct.NationalQuoteConfiguration.SelectCountryConvert(); //轉換選中國家
                }

                // Fields whose source was missing keep their defaults or stay null.
                return aliProduct;
            }
            return null;
        }


    }
}
