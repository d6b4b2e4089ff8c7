/*
 * Builds the product-edit request payload from a local product record: it copies scalar fields and
 * turns the product's nested lists (descriptions, subjects, qualifications, attributes, SKUs,
 * videos, market images) into the request's domain types. One extension method fills a fresh
 * domain object from top to bottom. The isMultilin flag picks the language path: detail and
 * subject entries are either filtered by the configured languages or cut down to the en_US entry
 * alone. Later steps can overwrite earlier ones; when SKU prices exist, the SKU block clears the
 * product-level price.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JSON.GTA.Ali.Entity;
using JSON.GTA.Entity;
using JSON.GTA.Library;
using JSON.Library;
using JSON.GTA.Library.Extension;
using JSON.GTA.Ali.BasicLibrary.Extension;
using QimenCloud.Api.scene6h9hgk3463.Request;
using Newtonsoft.Json;
using System.Text.RegularExpressions;
using QimenCloud.Api;

namespace JSON.GTA.Ali.API
{
    public static partial class ProductMapping
    {

        /// <summary>
        /// Returns a new domain object and does not change the product. The image loop reads
        /// product.Images.Length directly, so Images must be non-null, even if empty.
        /// </summary>
        public static AliexpressOfferProductEditRequest.AeopAeProductDomain NewEditMapping(this AliProduct product, bool isMultilin, OnlineShop shop)
        {
            var entity = new AliexpressOfferProductEditRequest.AeopAeProductDomain();
            entity.ProductId = product.ProductId;
            entity.IsPackSell = product.IsPackSell;
            entity.MsrEuId = product.MsrEuId;

            // The pack-sell unit fields are copied only when IsPackSell is exactly true. When it
            // is false or unset, they stay at their defaults.
            if (entity.IsPackSell == true)
            {
                entity.AddUnit = product.AddUnit;
                entity.AddWeight = product.AddWeight;
                entity.BaseUnit = product.BaseUnit;
            }

            if (product.IsBulk)
            {
                entity.BulkDiscount = product.BulkDiscount;
                entity.BulkOrder = product.BulkOrder;
            }
            entity.CategoryId = product.CategoryId;
            entity.CurrencyCode = product.Currency;
            entity.DeliveryTime = product.DeliveryTime;

            // DetailSourceList is assigned only when the product has detail entries. Otherwise the
            // request field is left unset rather than set to an empty list.
            if (product.DetailSourceList != null && product.DetailSourceList.Any())
            {
                var detaillst = new List<AliexpressOfferProductEditRequest.DetailSourceDomain>();
                if (isMultilin)
                {
                    // Only detail entries whose LocaleType is among the languages configured under
                    // the detail-language setting are sent. Both the web and mobile texts are
                    // converted with the same true flag.
                    var languages = GetLanguages(JSON.GTA.Entity.SettingKeys.DetailLanguage);
                    foreach (DeTailLocale detail in product.DetailSourceList)
                    {
                        if (languages.Contains(c => c == detail.LocaleType))
                        {
                            detaillst.Add(new AliexpressOfferProductEditRequest.DetailSourceDomain
                            {
                                Locale = detail.LocaleType.ToString(),
                                WebDetail = ProductDetailNew.ToConvertString(detail.WebDetail, true),
                                MobileDetail = ProductDetailNew.ToConvertString(detail.MobileDetail, true)
                            });
                        }
                    }
                }
                else
                {
                    // The single-language path sends only the en_US description. If there is none,
                    // an empty list is still assigned.
                    var source = product.DetailSourceList.FirstOrDefault(l => l.LocaleType == Locale.en_US);
                    if (source != null)
                    {
                        detaillst.Add(new AliexpressOfferProductEditRequest.DetailSourceDomain
                        {
                            Locale = source.LocaleType.ToString(),
                            WebDetail = ProductDetailNew.ToConvertString(source.WebDetail, true),
                            MobileDetail = ProductDetailNew.ToConvertString(source.MobileDetail, true)
                        });
                    }
                }
                entity.DetailSourceList = detaillst;
            }
            entity.FreightTemplateId = product.FreightTemplateId;
            entity.GrossWeight = product.GrossWeight;
            entity.PackageHeight = product.PackageHeight;
            entity.PackageLength = product.PackageLength;
            entity.PackageWidth = product.PackageWidth;
            entity.PackageType = product.PackageType;
            entity.LotNum = (int)product.LotNum;
            // The price is rounded to at most two decimals by formatting it with "0.##" and
            // parsing it back. For example, 19.999 becomes "20", which parses to 20, and 7.5 stays
            // 7.5.
            entity.ProductPrice = Double.Parse(product.ProductPrice.ToString("0.##"));
            entity.ProductUnit = (int)product.UnitID;
            entity.PromiseTemplateId = product.PromiseTemplateID;
            entity.ReduceStrategy = product.ReduceStrategy.ToString();
            // A size chart of zero or less is treated as absent, so SizechartId is not set.
            if (product.SizeChartId > 0)
            {
                entity.SizechartId = product.SizeChartId;
            }
            // Qualification entries with a blank Value are dropped. The remaining Key/Type/Value
            // triples are sent as an array.
            if (product.QualificationStruct.IsEmptyAndGreaterThanZero())
            {
                var list = new List<AliexpressOfferProductEditRequest.aeop_qualification_struct_list>();
                foreach (var str in product.QualificationStruct)
                {
                    if (!string.IsNullOrWhiteSpace(str.Value))
                    {
                        list.Add(new AliexpressOfferProductEditRequest.aeop_qualification_struct_list
                        {
                            Key = str.Key,
                            Type = str.Type.ToString(),
                            Value = str.Value
                        });
                    }
                }
                entity.AeopQualificationStructList = list.ToArray();
            }

            if (product.SubjectList != null && product.SubjectList.Any())
            {
                var subject = new List<AliexpressOfferProductEditRequest.SubjectDomain>();
                if (isMultilin)
                {
                    var languages = GetLanguages(JSON.GTA.Entity.SettingKeys.SubjectLanguage);
                    // Subjects with blank values are filtered out first. A remaining subject is
                    // kept only if its Name equals the string form of one of the configured
                    // subject languages.
                    foreach (var lang in product.SubjectList.Where(t => !string.IsNullOrWhiteSpace(t.Value)))
                    {
                        if (languages.Contains(c => c.ToString() == lang.Name))
                        {
                            subject.Add(new AliexpressOfferProductEditRequest.SubjectDomain
                            {
                                Locale = lang.Name,
                                Value = lang.Value
                            });
                        }
                    }
                }
                else
                {
                    // The single-language path looks up the subject whose Name is the en_US locale
                    // string. If none matches, an empty list is assigned.
                    var source = product.SubjectList.FirstOrDefault(f => f.Name == Locale.en_US.ToString());
                    if (source != null)
                    {
                        subject.Add(new AliexpressOfferProductEditRequest.SubjectDomain
                        {
                            Locale = source.Name,
                            Value = source.Value
                        });
                    }
                }
                entity.SubjectList = subject;
            }
            entity.WsValidNum = product.WsValidNum;

            var imageUrls = new List<string>();
            for (int i = 0; i < product.Images.Length; i++)
            {
                var imageUri = new Uri(product.Images[i].ImageUri.Replace(":80", string.Empty));
                if (string.IsNullOrEmpty(imageUri.Query))
                {
                    imageUrls.Add(imageUri.OriginalString);
                }
                else
                {
                    imageUrls.Add(imageUri.OriginalString.Replace(imageUri.Query, String.Empty));
                }
            }
            entity.ImageURLs = string.Join(";", imageUrls);

            // The quote configuration is serialized only when it has a value for the selected
            // quote type. In every other case, an object with null data and type "percentage" is
            // sent, so the field is never left null.
            if (product.NationalQuoteConfiguration != null && product.NationalQuoteConfiguration.HasValue(product.SelectNationalQuoteType))
            {
                entity.AeopNationalQuoteConfiguration = new AliexpressOfferProductEditRequest.AeopNationalQuoteConfigurationDomain
                {
                    ConfigurationData = product.NationalQuoteConfiguration.ToJsonStringForConfigurationData(product.SelectNationalQuoteType, true),
                    ConfigurationType = product.NationalQuoteConfiguration.ConfigurationType.ToString().ToLower()
                };
            }
            else
            {
                entity.AeopNationalQuoteConfiguration = new AliexpressOfferProductEditRequest.AeopNationalQuoteConfigurationDomain
                {
                    ConfigurationData = null,
                    ConfigurationType = "percentage"
                };
            }

            // The attribute list is created when either the system or the custom list has items.
            // Both are then appended into the same list.
            if ((product.PropertyList != null && product.PropertyList.Count > 0) || (product.CustomPropertyList != null && product.CustomPropertyList.Count > 0))
            {
                entity.AeopAeProductPropertys = new List<AliexpressOfferProductEditRequest.AeopAeProductPropertyDomain>();

                if (product.PropertyList != null && product.PropertyList.Any())
                {
                    foreach (JSON.GTA.Ali.Entity.AliProductProperty property in product.PropertyList)
                    {
                        AliexpressOfferProductEditRequest.AeopAeProductPropertyDomain attr = new AliexpressOfferProductEditRequest.AeopAeProductPropertyDomain()
                        {
                            AttrNameId = property.AttrId
                        };

                        // A present AttrValueId is converted to long, with 0 as the fallback. The
                        // free-text AttrValue is kept only when the id is -1 or when no id is
                        // given.
                        if (property.AttrValueId != null)
                        {
                            attr.AttrValueId = ConvertExt.ToInt64(property.AttrValueId, 0L);

                            if (attr.AttrValueId == -1)
                            {
                                attr.AttrValue = property.AttrValue;
                            }
                        }
                        else
                        {
                            attr.AttrValue = property.AttrValue;
                        }

                        attr.AttrValueUnit = property.AttrValueUnit;
                        // Start and end always get a padding space, even when empty. When both are
                        // non-blank, AttrValue is replaced by a range; for example, start "10",
                        // end "20" and unit " cm" give "10 - 20cm".
                        attr.AttrValueStart = property.AttrValueStart + " ";
                        attr.AttrValueEnd = " " + property.AttrValueEnd;

                        if (!string.IsNullOrWhiteSpace(property.AttrValueStart) && !string.IsNullOrWhiteSpace(property.AttrValueEnd))
                        {
                            attr.AttrValue = property.AttrValueStart + " - " + property.AttrValueEnd + property.AttrValueUnit?.Trim();
                        }

                        // An attribute is skipped when one with the same name id and value id pair
                        // is already in the list, so the first occurrence wins.
                        if (entity.AeopAeProductPropertys.Count(p => p.AttrNameId == attr.AttrNameId && p.AttrValueId == attr.AttrValueId) == 0)
                            entity.AeopAeProductPropertys.Add(attr);

                    }
                }

                if (product.CustomPropertyList != null && product.CustomPropertyList.Any())
                {
                    foreach (JSON.GTA.Ali.Entity.AliProductCustomProperty property in product.CustomPropertyList)
                    {
                        AliexpressOfferProductEditRequest.AeopAeProductPropertyDomain customProperty = new AliexpressOfferProductEditRequest.AeopAeProductPropertyDomain()
                        {
                            AttrName = property.Name,
                            AttrValue = property.Value
                        };
                        // Custom name/value properties are appended without the duplicate check
                        // used for system attributes.
                        entity.AeopAeProductPropertys.Add(customProperty);
                    }
                }
            }




            // With SKU prices present, ProductPrice is cleared and each SKU carries its own price,
            // rounded the same way. Every SKU's SkuPropertyList must be non-null. Images are
            // mapped with null-conditional access, so missing images give null fields.
            if (product.SkuPriceList != null && product.SkuPriceList.Count > 0)
            {
                entity.ProductPrice = null;
                entity.AeopAeProductSKUs = product.SkuPriceList.Select(price => new AliexpressOfferProductEditRequest.AeopAeProductSkuDomain
                {
                    IpmSkuStock = (Int32)price.IpmSkuStock,
                    SkuCode = price.SkuCode,
                    SkuPrice = Double.Parse(price.SkuPrice.ToString("0.##")),
                    CurrencyCode = product.Currency,
                    AeopSKUProperty = price.SkuPropertyList.Select(s => new AliexpressOfferProductEditRequest.AeopSkuPropertyDomain
                    {
                        PropertyValueDefinitionName = s.CustomAttrValue,
                        PropertyValueId = s.AttrValueId,
                        SkuImage = s.CustomImage?.ImageUri,
                        SkuPropertyId = s.AttrId,
                        ImageUrlList = s.SkuImages?.Select(i => i.ImageUri).ToList()
                    }).ToList()
                }).ToList();
            }
            else
            {
                // Without SKU prices, a single default SKU is built from the product-level stock,
                // price and code, with an empty property list.
                entity.AeopAeProductSKUs = new List<AliexpressOfferProductEditRequest.AeopAeProductSkuDomain>()
                {
                    new AliexpressOfferProductEditRequest.AeopAeProductSkuDomain()
                    {
                        IpmSkuStock = (Int32)product.IpmSkuStock,
                        SkuPrice = double.Parse(product.ProductPrice.ToString("0.##")),
                        SkuCode = product.SkuCode,
                        CurrencyCode = product.Currency,
                        AeopSKUProperty = new List<AliexpressOfferProductEditRequest.AeopSkuPropertyDomain>()
                    }
                };
            }

            if (product.VideoInfos != null && product.VideoInfos.Any())
            {
                var videos = new List<AliexpressOfferProductEditRequest.AeopAeVideoDomain>();

                foreach (VideoInfo info in product.VideoInfos)
                {
                    // A video is included only when its MediaId is non-blank and contains at least
                    // one digit. The multimedia block is assigned even if no video passes, giving
                    // an empty list.
                    if (!string.IsNullOrWhiteSpace(info.MediaId) && Regex.IsMatch(info.MediaId, "[0-9]"))
                    {
                        videos.Add(new AliexpressOfferProductEditRequest.AeopAeVideoDomain
                        {
                            MediaId = long.Parse(info.MediaId),
                            PosterUrl = info.PosterUrl
                        });
                    }
                }

                entity.AeopAEMultimedia = new AliexpressOfferProductEditRequest.AeopAeMultimediaDomain
                {
                    AeopAEVideos = videos
                };
            }
            else if (product.MediaId != null && product.MediaId.Any())
            {
                // The bare MediaId list is used only when there are no VideoInfos. These videos
                // carry no poster URL. The lazy Select is materialized by ToList below.
                var videoList = product.MediaId.Select(mediaId =>
                    new AliexpressOfferProductEditRequest.AeopAeVideoDomain
                    {
                        MediaId = ConvertExt.ToInt64(mediaId)
                    });
                entity.AeopAEMultimedia = new AliexpressOfferProductEditRequest.AeopAeMultimediaDomain
                {
                    AeopAEVideos = videoList.ToList()
                };
            }

            entity.Locale = product.Locale.ToString();

            // The flag is passed as the string "false" or "true" inside ExtParam, not as a
            // boolean.
            var isMarketing = "false";

            if (product.MarketImages != null && product.MarketImages.Any())
            {
                var marketsImgs = new List<AliexpressOfferProductEditRequest.MarketImageDomain>();
                foreach (var images in product.MarketImages)
                {
                    // Market images with blank URLs are skipped. The entry's Name is parsed as the
                    // numeric image type, so a non-numeric Name throws FormatException.
                    if (!string.IsNullOrWhiteSpace(images.Value))
                    {
                        marketsImgs.Add(new AliexpressOfferProductEditRequest.MarketImageDomain
                        {
                            Url = images.Value,
                            ImageType = long.Parse(images.Name),
                        });
                    }
                }

                entity.MarketImages = marketsImgs;
                // The marketing flag turns "true" only when the filtered list passes
                // IsEmptyAndGreaterThanZero, so a list whose entries were all blank keeps it
                // "false".
                if (entity.MarketImages.IsEmptyAndGreaterThanZero())
                {
                    isMarketing = "true";
                }
            }

            // ExtParam is set on every call, carrying the IsMarketing value as a small JSON
            // object.
            entity.ExtParam = new { IsMarketing = isMarketing }.ToJsonData();

            return entity;
        }
    }
}
