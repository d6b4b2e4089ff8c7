/*
 * Converts a draft-product query response into an AliProduct, or returns null when the response or
 * its Result is missing. Scalar fields are first copied or converted with fallback defaults. Later
 * steps then overwrite or add to that product: bulk settings, detail sources, source link, SKU
 * data, attribute lists and the national quote configuration. The SKU step either folds a single
 * plain SKU into product-level fields or builds a shared, deduplicated property list with one
 * price entry per SKU. National quote data is parsed in the newer form first and falls back to an
 * older item-array form when that throws.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using JSON.GTA.Ali.Entity;
using QimenCloud.Api.scene6h9hgk3463.Response;

namespace JSON.GTA.Ali.API {
    /// <summary>
    ///     产品映射类
    /// </summary>
    public static partial class ProductMapping {
        /// <summary>
        /// Extension method on the response; callers get null instead of an exception when either
        /// the response or its Result is null, so they must check the return value.
        /// </summary>
        public static AliProduct Mapping(
            this AliexpressOfferDraftproductGetResponse response) {
            if (response?.Result != null) {
                // Text fields go through ConvertExt with explicit fallbacks (0 for numbers,
                // Inactive for the state, withOrder for the reduce strategy), while other numeric
                // fields are cast. ImageURLs is split on both ';' and ',' with empty pieces
                // dropped, so "a.jpg;;b.jpg," yields two images, each stripped of its query
                // string.
                var result = response.Result;
                //创建product实例
                var product = new AliProduct {
                    Subject = result.Subject,
                    IsPackSell = result.IsPackSell,
                    AddUnit = (int)result.AddUnit,
                    AddWeight = ConvertExt.ToDouble(result.AddWeight, 0D),
                    BaseUnit = (int)result.BaseUnit,
                    CategoryId = result.CategoryId,
                    DeliveryTime = ConvertExt.ToByte(result.DeliveryTime, 0),
                    Detail = result.Detail,
                    Currency = result.CurrencyCode,
                    MobileDetail = MobileDetail.CreateInstance(result
                        .MobileDetail),
                    FreightTemplateId = result.FreightTemplateId,
                    GmtCreate = ConvertExt.ToDateTime(result.GmtCreate),
                    GmtModified = ConvertExt.ToDateTime(result.GmtModified),
                    GrossWeight = ConvertExt.ToDouble(result.GrossWeight, 0D),
                    Images = null == result.ImageURLs
                        ? null
                        : AliProductImage.Create(
                            RemoveUrlsQueryString(
                                result.ImageURLs.Split(new[] { ";", "," },
                                    StringSplitOptions.RemoveEmptyEntries))),
                    OnlineState =
                        ConvertExt.ToEmun(result.ProductStatusType,
                            ProductOnlineState.Inactive),
                    LotNum = (uint)result.LotNum,
                    MediaId = result.AeopAEMultimedia
                        ?.AeopAEVideos
                        ?.Select(s => s.MediaId.ToString())
                        .ToArray(),
                    PackageHeight = (int)result.PackageHeight,
                    PackageLength = (int)result.PackageLength,
                    PackageType = result.PackageType,
                    PackageWidth = (int)result.PackageWidth,
                    ProductId = result.ProductId,
                    ProductPrice = ConvertExt.ToDouble(result.ProductPrice,
                        0D),
                    PromiseTemplateID = result.PromiseTemplateId,
                    UnitID = ConvertExt.ToInt32(result.ProductUnit, 0),
                    WsValidNum = ConvertExt.ToInt32(result.WsValidNum, 0),
                    ReduceStrategy =
                        ConvertExt.ToEmun(result.ReduceStrategy,
                            AliReduceStrategy.withOrder),
                    SizeChartId = result.SizechartId,
                };
                // Bulk pricing is switched on only when the bulk order threshold is at least 2;
                // for 0 or 1, IsBulk, BulkDiscount and BulkOrder keep their defaults.
                if (result.BulkOrder >= 2) {
                    product.IsBulk = true;
                    product.BulkDiscount = (int)result.BulkDiscount;
                    product.BulkOrder = (int)result.BulkOrder;
                }
                // Built from the Detail and the MobileDetail instance set in the initializer
                // above.
                product.DetailSourceList = DeTailLocale.FormerDescribeConvertNew(
                    product.Detail, product.MobileDetail);
                // Both the source link and the Alibaba flag need a non-blank Src; a SrcDetailUrl
                // without a Src produces no SourceList.
                if (!string.IsNullOrWhiteSpace(result.Src)) {
                    if (!string.IsNullOrWhiteSpace(result.SrcDetailUrl)) {
                        product.SourceList = new[] {
                            new AliProductSource {
                                Title = "1688",
                                Uri = result.SrcDetailUrl
                            }
                        };
                    }
                    // Re-parses the same status with a different fallback: when ProductStatusType
                    // parses, the state is unchanged, and only an unparseable status now becomes
                    // Alibaba instead of Inactive.
                    if ("1688" == result.Src) {
                        product.IsAlibaba = true;
                        product.OnlineState =
                            ConvertExt.ToEmun(result.ProductStatusType,
                                ProductOnlineState.Alibaba);
                    }
                }

                product.MobileDetail =
                    MobileDetail.CreateInstance(result.MobileDetail);

                #region sku

                if (null != result.AeopAeProductSKUs &&
                    result.AeopAeProductSKUs.Any()) {
                    var isDone = false;
                    // A single SKU with no SKU properties is treated as a product without
                    // variants. Its stock, price and discount price go straight onto the product,
                    // replacing the ProductPrice taken from the result, and isDone stops the
                    // variant lists from being built. A single SKU that has properties still takes
                    // the variant path and yields one price entry.
                    if (result.AeopAeProductSKUs.Count() == 1) {
                        var one =
                            result.AeopAeProductSKUs.FirstOrDefault();
                        if (null != one &&
                            (null == one.AeopSKUPropertyList ||
                             !one.AeopSKUPropertyList.Any())) {
                            product.IpmSkuStock = ConvertExt.ToInt32(
                                one.IpmSkuStock, 0);
                            product.ProductPrice =
                                ConvertExt.ToDouble(one.SkuPrice,
                                    0D);
                            product.DiscountPrice =
                                ConvertExt.ToDouble(
                                    one.SkuDiscountPrice, 0D);
                            // A blank SkuCode leaves the product's SkuCode as it was instead of
                            // clearing it.
                            if (!string.IsNullOrWhiteSpace(
                                one.SkuCode)) {
                                product.SkuCode = one.SkuCode;
                            }
                            isDone = true;
                        }
                    }
                    if (!isDone) {
                        // propertyList is shared across all SKUs and deduplicated on the (AttrId,
                        // AttrValueId) pair, while refPropertyList holds the entries for the
                        // current SKU only. For example, SKUs (red, S) and (red, M) give
                        // propertyList [red, S, M] and two price entries whose lists both point to
                        // the same red instance.
                        var propertyList =
                            new List<AliProductSkuProperty>();
                        var priceList =
                            new List<AliProductSkuPrice>();
                        foreach (var item in result.AeopAeProductSKUs) {
                            var refPropertyList =
                                new List<AliProductSkuProperty>();

                            if (null != item.AeopSKUPropertyList) {
                                foreach (var @ref in item
                                    .AeopSKUPropertyList) {
                                    var attrValueId =
                                        @ref.PropertyValueId;
                                    var attrId = @ref.SkuPropertyId;
                                    var property = propertyList
                                        .FirstOrDefault(p =>
                                            p.AttrId == attrId &&
                                            p.AttrValueId ==
                                            attrValueId);
                                    if (null == property) {
                                        refPropertyList.Add(
                                            property =
                                                new AliProductSkuProperty(
                                                    attrId,
                                                    attrValueId));
                                        propertyList
                                            .Add(property);
                                    } else {
                                        refPropertyList.Add(
                                            property);
                                    }
                                    // Because properties are shared, CustomAttrValue and
                                    // CustomImage are overwritten by each SKU that references the
                                    // same pair, so the last such SKU's values win.
                                    property.CustomAttrValue =
                                        @ref.PropertyValueDefinitionName;
                                    property.CustomImage =
                                        AliProductImage.Create(
                                            RemoveUrlQueryString(
                                                @ref
                                                    .SkuImage));
                                }
                            }

                            // Every SKU gets a price entry; one whose SKU property list is null
                            // gets an empty property list.
                            var price =
                                new AliProductSkuPrice(
                                    refPropertyList);
                            priceList.Add(price);
                            price.SkuPrice =
                                ConvertExt.ToDouble(item.SkuPrice, 0D);
                            price.SkuDiscountPrice =
                                ConvertExt.ToDouble(item.SkuDiscountPrice, 0D);
                            price.IpmSkuStock = (int)item.IpmSkuStock;
                            price.SkuCode = item.SkuCode;
                        }
                        // Both lists are exposed read-only by wrapping the local lists, not
                        // copying them.
                        product.SkuPropertyList =
                            new ReadOnlyCollection<
                                AliProductSkuProperty>(propertyList);
                        product.SkuPriceList =
                            new ReadOnlyCollection<
                                AliProductSkuPrice>(priceList);
                    }
                }

                #endregion

                // Entries with a positive AttrNameId become standard properties, keyed by value id
                // when AttrValueId is positive and by the text AttrValue otherwise. An AttrNameId
                // of 0 or less makes a custom name/value pair. Both lists are set only when the
                // source collection is non-null; otherwise PropertyList and CustomPropertyList
                // keep their defaults.
                if (result.AeopAeProductPropertys != null) {
                    var propertyList = new List<AliProductProperty>();
                    var customPropertyList =
                        new List<AliProductCustomProperty>();
                    foreach (var item in result.AeopAeProductPropertys) {
                        if (item.AttrNameId > 0) {
                            propertyList.Add(item.AttrValueId > 0
                                ? new AliProductProperty(
                                    item.AttrNameId,
                                    item.AttrValueId)
                                : new AliProductProperty(
                                    item.AttrNameId,
                                    item.AttrValue));
                        } else {
                            var customProperty =
                                new AliProductCustomProperty();
                            // A null name or value leaves the custom property's default in place.
                            if (null != item.AttrName)
                                customProperty.Name = item.AttrName;
                            if (null != item.AttrValue)
                                customProperty.Value = item.AttrValue;
                            customPropertyList.Add(customProperty);
                        }
                    }
                    product.PropertyList =
                        new ReadOnlyCollection<AliProductProperty>(
                            propertyList);
                    product.CustomPropertyList =
                        new ReadOnlyCollection<AliProductCustomProperty>
                            (customPropertyList);
                }

                // All three parts must be present; the type falls back to noExpress when it cannot
                // be parsed.
                if (null != result.AeopNationalQuoteConfiguration &&
                    null != result.AeopNationalQuoteConfiguration
                        .ConfigurationData &&
                    null != result.AeopNationalQuoteConfiguration
                        .ConfigurationType) {
                    var type =
                        ConvertExt.ToEmun(
                            result.AeopNationalQuoteConfiguration
                                .ConfigurationType,
                            NationalQuoteConfigurationType
                                .noExpress);
                    // GetNewNationalQuotePrice fills the passed configuration from the data, and
                    // the configuration is assigned to the product only if that call completes.
                    try {
                        var nationalQuoteConfiguration =
                            new NationalQuoteConfiguration();
                        NationalQuoteConfiguration
                            .GetNewNationalQuotePrice(
                                result
                                    .AeopNationalQuoteConfiguration
                                    .ConfigurationData, type,
                                product,
                                nationalQuoteConfiguration);
                        product.NationalQuoteConfiguration =
                            nationalQuoteConfiguration;
                    } catch (Exception) {
                        // Any exception from the new-format parse is taken as the older format:
                        // the data is deserialized as an array of items and converted with
                        // OldConvertNew. An exception thrown here, for example by invalid JSON, is
                        // not caught and leaves Mapping.
                        var nationalQuoteConfiguration =
                            new NationalQuoteConfiguration();
                        var items =
                            Newtonsoft.Json
                                .JsonConvert
                                .DeserializeObject
                                <NationalQuoteConfigurationItem[]>(
                                    result.AeopNationalQuoteConfiguration
                                        .ConfigurationData);
                        // The empty configuration created above is used only as input to
                        // OldConvertNew and is then replaced by one built from the type and the
                        // converted items.
                        nationalQuoteConfiguration =
                            new NationalQuoteConfiguration(type,
                                NationalQuoteConfiguration
                                    .OldConvertNew(
                                        nationalQuoteConfiguration,
                                        items, product), null);
                        product.NationalQuoteConfiguration =
                            nationalQuoteConfiguration;
                    }
                }
                return product;
            }
            // Reached only when response or response.Result is null.
            return null;
        }
    }
}
