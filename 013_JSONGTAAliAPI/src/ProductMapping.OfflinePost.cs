/*
 * Converts an internal AliProduct into the product domain object of an AliExpress offer-product
 * post request. Scalar fields are copied with integer casts and decimal-to-double rounding, and
 * nested lists are then built for descriptions, titles, attributes, SKUs, videos and marketing
 * images. The optional isMultilin flag sets one policy for both descriptions and titles: true
 * keeps only configured languages, false keeps only en_US, and null keeps every entry. When SKU
 * prices exist they replace the single product price; otherwise one SKU without properties is
 * built from product-level stock, price and code.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using JSON.GTA.Ali.Entity;
using JSON.GTA.BasicLibrary;
using JSON.GTA.Entity;
using static JSON.GTA.BLL.DataBlk;
using JSON.GTA.Utility.DecimalExtension.CoreLib.Helper;
using JSON.GTA.Ali.API.Filter.SearchTarget;
using QimenCloud.Api.scene6h9hgk3463.Response.AliexpressSolutionProductSchemaGet;

namespace JSON.GTA.Ali.API
{
    public static partial class ProductMapping
    {
        /// <summary>
        /// 映射商品
        /// </summary>
        /// <param name="product"></param>
        /// <returns></returns>
        /// <see cref="https://open.taobao.com/api.htm?spm=a219a.7386720.0.0.JmWb1i&source=search&docId=44158&docType=2"/>
        public static QimenCloud.Api.scene6h9hgk3463.Request.AliexpressOfferProductPostRequest.AeopAeProductDomain OfflinePostMapping(this AliProduct product, OnlineShop shop, bool? isMultilin = null)
        {
            // IsPackSell is set first because the check below reads it back from the request
            // rather than from the product.
            var request = new QimenCloud.Api.scene6h9hgk3463.Request.AliexpressOfferProductPostRequest.AeopAeProductDomain
            {
                IsPackSell = product.IsPackSell,
            };

            // Unit and weight increments are sent only for pack-sell products; otherwise these
            // request fields stay unset.
            if (request.IsPackSell == true)
            {
                request.AddUnit = (long)product.AddUnit;
                // Formats to at most three decimals and parses back to double, e.g. 1.23456
                // becomes "1.235" and then 1.235; both steps use the current culture.
                request.AddWeight = double.Parse(product.AddWeight.ToString("0.###"));
                request.BaseUnit = (long)product.BaseUnit;
            }

            // Bulk discount and minimum bulk order are sent only when the product is marked as
            // bulk.
            if (product.IsBulk)
            {
                request.BulkDiscount = (long)product.BulkDiscount;
                request.BulkOrder = (long)product.BulkOrder;
            }

            request.CategoryId = product.CategoryId;
            request.CurrencyCode = product.Currency;
            // Explicit casts narrow the source values to the integer types of the request.
            request.DeliveryTime = (long)product.DeliveryTime;

            // DetailSourceList is assigned only when the product has descriptions; filtering below
            // can still leave the assigned list empty.
            if (product.DetailSourceList != null && product.DetailSourceList.Any())
            {
                var detailSourceList = new List<QimenCloud.Api.scene6h9hgk3463.Request.AliexpressOfferProductPostRequest.DetailSourceDomain>();

                // Three policies: true filters by the configured description languages, false
                // (HasValue but not true) sends only en_US, and null sends every description.
                if (isMultilin.HasValue && isMultilin == true)
                {
                    // Descriptions are matched on the LocaleType value itself against the
                    // languages read for SettingKeys.MultilingualDetail.
                    var languages = GetLanguages(SettingKeys.MultilingualDetail);

                    foreach (var l in product.DetailSourceList)
                    {
                        if (languages.Contains(c => c == l.LocaleType))
                        {
                            detailSourceList.Add(new QimenCloud.Api.scene6h9hgk3463.Request.AliexpressOfferProductPostRequest.DetailSourceDomain()
                            {
                                Locale = l.LocaleType.ToString(),
                                WebDetail = ProductDetailNew.ToConvertString(l.WebDetail, true),
                                MobileDetail = ProductDetailNew.ToConvertString(l.MobileDetail, true)
                            });
                        }
                    }
                }
                else if (isMultilin.HasValue)
                {
                    // If no en_US description exists, the list stays empty but is still assigned
                    // to the request below.
                    var model = product.DetailSourceList.FirstOrDefault(l => l.LocaleType == Locale.en_US);

                    if (model != null)
                    {
                        detailSourceList.Add(new QimenCloud.Api.scene6h9hgk3463.Request.AliexpressOfferProductPostRequest.DetailSourceDomain()
                        {
                            Locale = model.LocaleType.ToString(),
                            WebDetail = ProductDetailNew.ToConvertString(model.WebDetail, true),
                            MobileDetail = ProductDetailNew.ToConvertString(model.MobileDetail, true)
                        });
                    }
                }
                else
                {
                    // With no flag given, every locale is sent unfiltered, including entries whose
                    // detail content is empty.
                    foreach (var l in product.DetailSourceList)
                    {
                        detailSourceList.Add(new QimenCloud.Api.scene6h9hgk3463.Request.AliexpressOfferProductPostRequest.DetailSourceDomain()
                        {
                            Locale = l.LocaleType.ToString(),
                            WebDetail = ProductDetailNew.ToConvertString(l.WebDetail, true),
                            MobileDetail = ProductDetailNew.ToConvertString(l.MobileDetail, true)
                        });
                    }
                }

                request.DetailSourceList = detailSourceList;
            }

            request.FreightTemplateId = product.FreightTemplateId;
            // Gross weight uses the same three-decimal round trip as AddWeight.
            request.GrossWeight = double.Parse(product.GrossWeight.ToString("0.###"));
            request.PackageHeight = (long)product.PackageHeight;
            request.PackageLength = (long)product.PackageLength;
            request.PackageWidth = (long)product.PackageWidth;
            request.PackageType = product.PackageType;
            request.LotNum = (int)product.LotNum;
            // Two-decimal rounding, e.g. 19.999 becomes "20" and then 20; this value is set to
            // null later when SKU prices exist.
            request.ProductPrice = double.Parse(product.ProductPrice.ToString("0.##"));
            request.ProductUnit = (long)product.UnitID;
            request.PromiseTemplateId = product.PromiseTemplateID;
            // The request takes the strategy as its ToString name rather than as a number.
            request.ReduceStrategy = product.ReduceStrategy.ToString();

            // A size chart id of zero or less leaves SizechartId unset.
            if (product.SizeChartId > 0)
            {
                request.SizechartId = product.SizeChartId;
            }

            if (product.SubjectList != null && product.SubjectList.Any())
            {
                var subjectList = new List<QimenCloud.Api.scene6h9hgk3463.Request.AliexpressOfferProductPostRequest.SubjectDomain>();
                // Titles follow the same three-way policy as descriptions, but they are matched by
                // their Name string.
                if (isMultilin.HasValue && isMultilin == true)
                {
                    // Titles use a separate language setting from descriptions, and each language
                    // is compared through its ToString form against the title Name.
                    var languages = GetLanguages(SettingKeys.MultilingualProductLangauges);

                    foreach (var item in product.SubjectList.Where(t => !string.IsNullOrWhiteSpace(t.Value)))
                    {
                        if (languages.Contains(c => c.ToString() == item.Name))
                        {
                            subjectList.Add(new QimenCloud.Api.scene6h9hgk3463.Request.AliexpressOfferProductPostRequest.SubjectDomain() { Locale = item.Name, Value = item.Value });
                        }
                    }
                }
                else if (isMultilin.HasValue)
                {
                    // Only the entry named exactly "en_US" is taken here, and unlike the other
                    // branches its Value is not checked for blank text.
                    var model = product.SubjectList.FirstOrDefault(f => f.Name == "en_US");

                    if (model != null)
                    {
                        subjectList.Add(new QimenCloud.Api.scene6h9hgk3463.Request.AliexpressOfferProductPostRequest.SubjectDomain() { Locale = model.Name, Value = model.Value });
                    }
                }
                else
                {
                    // Every title with non-blank text is sent whatever its Name.
                    foreach (var item in product.SubjectList.Where(t => !string.IsNullOrWhiteSpace(t.Value)))
                    {
                        subjectList.Add(new QimenCloud.Api.scene6h9hgk3463.Request.AliexpressOfferProductPostRequest.SubjectDomain() { Locale = item.Name, Value = item.Value });
                    }
                }
                // The built list is copied into a new list before it is assigned.
                request.SubjectList = new List<QimenCloud.Api.scene6h9hgk3463.Request.AliexpressOfferProductPostRequest.SubjectDomain>(subjectList);
            }
            request.WsValidNum = product.WsValidNum;
            // Image URIs are joined with semicolons, e.g. two images a and b give "a;b"; Images
            // must not be null, because Select throws on a null source.
            request.ImageURLs = string.Join(";", product.Images.Select(s => s.ImageUri));

            // The quote configuration is sent only when it has data for the selected quote type,
            // and its type enum name is lower-cased.
            if (product.NationalQuoteConfiguration != null && product.NationalQuoteConfiguration.HasValue(product.SelectNationalQuoteType))
            {
                request.AeopNationalQuoteConfiguration = new QimenCloud.Api.scene6h9hgk3463.Request.AliexpressOfferProductPostRequest.AeopNationalQuoteConfigurationDomain()
                {
                    ConfigurationData = product.NationalQuoteConfiguration.ToJsonStringForConfigurationData(product.SelectNationalQuoteType, true),
                    ConfigurationType = product.NationalQuoteConfiguration.ConfigurationType.ToString().ToLower()
                };
            }

            #region 属性自定义
            // The attribute list is created when either standard or custom properties exist, so
            // custom properties can be sent without standard ones.
            if (((product.PropertyList?.Count ?? 0) > 0) || ((product.CustomPropertyList?.Count ?? 0) > 0))
            {
                request.AeopAeProductPropertys = new List<QimenCloud.Api.scene6h9hgk3463.Request.AliexpressOfferProductPostRequest.AeopAeProductPropertyDomain>();
                if (product.PropertyList?.Any() == true)
                {
                    foreach (var property in product.PropertyList)
                    {
                        var attr = new QimenCloud.Api.scene6h9hgk3463.Request.AliexpressOfferProductPostRequest.AeopAeProductPropertyDomain
                        {
                            AttrNameId = property.AttrId,
                        };
                        // A property carries either a value id or a free-text value, never both.
                        if (property.AttrValueId.HasValue)
                        {
                            attr.AttrValueId = property.AttrValueId;
                        }
                        else
                        {
                            attr.AttrValue = property.AttrValue;
                        }
                        attr.AttrValueUnit = property.AttrValueUnit;
                        // Padding uses string concatenation, so a null start or end still becomes
                        // a single space, e.g. start "10" and end "20" give "10 " and " 20".
                        attr.AttrValueStart = property.AttrValueStart + " ";
                        attr.AttrValueEnd = " " + property.AttrValueEnd;
                        //过滤重复属性已经属性值
                        if (request.AeopAeProductPropertys.Count(p => p.AttrNameId == attr.AttrNameId && p.AttrValueId == attr.AttrValueId) == 0)
                        {
                            // Null AttrValueId values compare equal, so a second free-text
                            // property with the same AttrNameId is skipped as a duplicate too.
                            request.AeopAeProductPropertys.Add(attr);
                        }
                    }
                }

                if (product.CustomPropertyList?.Any() == true)
                {
                    foreach (var custom in product.CustomPropertyList)
                    {
                        var attr = new QimenCloud.Api.scene6h9hgk3463.Request.AliexpressOfferProductPostRequest.AeopAeProductPropertyDomain
                        {
                            AttrName = custom.Name,
                            AttrValue = custom.Value
                        };
                        // Custom name/value pairs are appended without any duplicate check.
                        request.AeopAeProductPropertys.Add(attr);
                    }
                }
            }
            #endregion
            #region 变种销售
            // With SKU prices present, each SKU carries its own price and property list;
            // SkuPropertyList must be non-null, while a missing custom image or image list passes
            // through as null.
            if (product.SkuPriceList != null && product.SkuPriceList.Count > 0)
            {
                // The product-level price is cleared so that the price comes only from the SKUs.
                request.ProductPrice = null;
                // 只有多种销售属性才需要设置变种产品
                request.AeopAeProductSKUs = product.SkuPriceList.Select(price => new QimenCloud.Api.scene6h9hgk3463.Request.AliexpressOfferProductPostRequest.AeopAeProductSkuDomain()
                {
                    IpmSkuStock = (int)price.IpmSkuStock,
                    SkuCode = price.SkuCode,
                    SkuPrice = double.Parse(price.SkuPrice.ToString("0.##")),
                    CurrencyCode = product.Currency,
                    AeopSKUProperty = price.SkuPropertyList.Select(s => new QimenCloud.Api.scene6h9hgk3463.Request.AliexpressOfferProductPostRequest.AeopSkuPropertyDomain
                    {
                        PropertyValueDefinitionName = s.CustomAttrValue,
                        PropertyValueId = s.AttrValueId,
                        SkuImage = s.CustomImage?.ImageUri,
                        SkuPropertyId = s.AttrId,
                        ImageUrlList = s.SkuImages?.Select(i => i.ImageUri).ToList()
                    })
                    .ToList()
                }).ToList();
            }
            else
            {
                // Without SKU prices, one SKU is built from product-level stock, code and price,
                // using the same two-decimal rounding as ProductPrice and an empty property list.
                request.AeopAeProductSKUs = new List<QimenCloud.Api.scene6h9hgk3463.Request.AliexpressOfferProductPostRequest.AeopAeProductSkuDomain>()
                {
                     new QimenCloud.Api.scene6h9hgk3463.Request.AliexpressOfferProductPostRequest.AeopAeProductSkuDomain()
                     {
                        IpmSkuStock = (int)product.IpmSkuStock,
                        SkuPrice = double.Parse(product.ProductPrice.ToString("0.##")),
                        SkuCode = product.SkuCode,
                        CurrencyCode = product.Currency,
                        AeopSKUProperty = new List<QimenCloud.Api.scene6h9hgk3463.Request.AliexpressOfferProductPostRequest.AeopSkuPropertyDomain>()
                     }
                };
            }
            #endregion
            #region 视频
            // VideoInfos take priority, and the MediaId list is used only when there are no
            // VideoInfos.
            if (product.VideoInfos != null && product.VideoInfos.Any())
            {
                var videos = new List<QimenCloud.Api.scene6h9hgk3463.Request.AliexpressOfferProductPostRequest.AeopAeVideoDomain>();
                foreach (var item in product.VideoInfos)
                {
                    // Only all-digit ids are kept, e.g. "12345" is kept while "12a" or "" is
                    // skipped; a digit string too long for a long still makes long.Parse throw.
                    if (!string.IsNullOrWhiteSpace(item.MediaId) && System.Text.RegularExpressions.Regex.IsMatch(item.MediaId, @"^[0-9]+$"))
                    {
                        videos.Add(new QimenCloud.Api.scene6h9hgk3463.Request.AliexpressOfferProductPostRequest.AeopAeVideoDomain
                        {
                            MediaId = long.Parse(item.MediaId),
                            PosterUrl = item.PosterUrl
                        });
                    }
                }

                // Multimedia is assigned even when every video was filtered out, which leaves an
                // empty video list.
                request.AeopAEMultimedia = new QimenCloud.Api.scene6h9hgk3463.Request.AliexpressOfferProductPostRequest.AeopAeMultimediaDomain
                {
                    AeopAEVideos = videos
                };
            }
            else if (product.MediaId?.Any() == true)
            {
                // Ids in this fallback are converted with ToInt64 without the digit-only filter;
                // the lazy Select runs when ToList is called below.
                var videos = product.MediaId.Select(mediaId => new QimenCloud.Api.scene6h9hgk3463.Request.AliexpressOfferProductPostRequest.AeopAeVideoDomain()
                {
                    MediaId = mediaId.ToInt64()
                });
                request.AeopAEMultimedia = new QimenCloud.Api.scene6h9hgk3463.Request.AliexpressOfferProductPostRequest.AeopAeMultimediaDomain()
                {
                    AeopAEVideos = videos.ToList()
                };
            }
            #endregion

            // The product locale is sent as its enum name.
            request.Locale = product.Locale.ToString();

            if (product.MarketImages != null && product.MarketImages.Any())
            {
                var images = new List<QimenCloud.Api.scene6h9hgk3463.Request.AliexpressOfferProductPostRequest.MarketImageDomain>();

                foreach (var img in product.MarketImages)
                {
                    // Images with blank URLs are skipped; for the rest, the Name must be numeric
                    // because long.Parse turns it into the image type.
                    if (!string.IsNullOrWhiteSpace(img.Value))
                    {
                        images.Add(new QimenCloud.Api.scene6h9hgk3463.Request.AliexpressOfferProductPostRequest.MarketImageDomain()
                        {
                            Url = img.Value,
                            ImageType = long.Parse(img.Name)
                        });
                    }
                }

                request.MarketImages = images;
            }

            // GroupIds is copied to a new list, and null stays null.
            request.GroupIds = product.GroupIds?.ToList();
            return request;
        }
    }
}
