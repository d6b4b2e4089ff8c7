/*
 * Turns an internal AliProduct into the product domain object of an offer-product post request.
 * Scalar fields are copied across, and decimal amounts are rounded through format strings.
 * Locale-specific details and titles are either filtered against configured language lists or
 * reduced to en_US alone. Images, attributes, SKUs, videos, market images and category ids are
 * then shaped into the request's own structures. The domain object is filled step by step, and
 * later steps can override earlier ones: a non-empty SKU list clears the product-level price.
 */
using JSON.GTA.Ali.Entity;
using JSON.GTA.Entity;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using static QimenCloud.Api.scene6h9hgk3463.Request.AliexpressOfferProductPostRequest;

namespace JSON.GTA.Ali.API
{
    public static partial class ProductMapping
    {
        /// <summary>
        /// The isMultilin flag decides whether details and subjects are matched against configured
        /// language lists or limited to en_US. The categotyIds values reach the request only
        /// through ExtParam.
        /// </summary>
        public static AeopAeProductDomain NewPostMapping(this AliProduct product, bool isMultilin, OnlineShop shop, IEnumerable<long> categotyIds)
        {
            // IsPackSell is set here first because the check below reads it back from the domain
            // object rather than from the product.
            AeopAeProductDomain domain = new AeopAeProductDomain
            {
                IsPackSell = new bool?(product.IsPackSell),
                MsrEuId = product.MsrEuId
            };
            // The unit and weight fields are sent only for pack-sold products; otherwise they stay
            // null.
            if (domain.IsPackSell == true)
            {
                domain.AddUnit = new long?((long)product.AddUnit);
                // Formatting with "0.###" and parsing back rounds to at most three decimals, so
                // 1.23456 becomes "1.235" and then 1.235. Both calls use the current culture, so
                // the round trip stays consistent.
                domain.AddWeight = new double?(double.Parse(product.AddWeight.ToString("0.###")));
                domain.BaseUnit = new long?((long)product.BaseUnit);
            }
            if (product.IsBulk)
            {
                // The bulk discount and bulk order fields are left null unless the product is
                // marked as bulk.
                domain.BulkDiscount = new long?((long)product.BulkDiscount);
                domain.BulkOrder = new long?((long)product.BulkOrder);
            }
            domain.CategoryId = new long?(product.CategoryId);
            domain.CurrencyCode = product.Currency;
            domain.DeliveryTime = new long?((long)product.DeliveryTime);
            // When the product has no details, DetailSourceList stays unset rather than being
            // assigned an empty list.
            if ((product.DetailSourceList != null) && product.DetailSourceList.Any<DeTailLocale>())
            {
                List<DetailSourceDomain> detailSources = new List<DetailSourceDomain>();
                if (isMultilin)
                {
                    // Only details whose LocaleType appears in the language list configured under
                    // this setting key are sent.
                    List<Locale> languages = GetLanguages(SettingKeys.AliProductSubjectConfig);
                    foreach (DeTailLocale detail in product.DetailSourceList)
                    {
                        if (languages.Contains<Locale>(c => c == detail.LocaleType))
                        {
                            detailSources.Add(new DetailSourceDomain { Locale = detail.LocaleType.ToString(), WebDetail = ProductDetailNew.ToConvertString(detail.WebDetail, true), MobileDetail = ProductDetailNew.ToConvertString(detail.MobileDetail, true) });
                        }
                    }
                }
                else
                {
                    // In single-language mode, only the first en_US detail is used. If there is
                    // none, an empty list is still assigned below.
                    DeTailLocale englishDetail = product.DetailSourceList.FirstOrDefault<DeTailLocale>(l => l.LocaleType == Locale.en_US);
                    if (englishDetail != null)
                    {
                        detailSources.Add(new DetailSourceDomain { Locale = englishDetail.LocaleType.ToString(), WebDetail = ProductDetailNew.ToConvertString(englishDetail.WebDetail, true), MobileDetail = ProductDetailNew.ToConvertString(englishDetail.MobileDetail, true) });
                    }
                }
                domain.DetailSourceList = detailSources;
            }
            // Qualifications with a blank value are dropped. The Type enum is sent by its name.
            if (product.QualificationStruct.IsEmptyAndGreaterThanZero<CategoryQualification>())
            {
                List<aeop_qualification_struct_list> qualifications = new List<aeop_qualification_struct_list>();
                foreach (CategoryQualification qualification in product.QualificationStruct)
                {
                    if (!string.IsNullOrWhiteSpace(qualification.Value))
                    {
                        aeop_qualification_struct_list qualificationItem = new aeop_qualification_struct_list {
                            Key = qualification.Key,
                            Type = qualification.Type.ToString(),
                            Value = qualification.Value
                        };
                        qualifications.Add(qualificationItem);
                    }
                }
                domain.AeopQualificationStructList = qualifications.ToArray();
            }
            domain.MsrEuId = product.MsrEuId;
            domain.FreightTemplateId = new long?(product.FreightTemplateId);
            // GrossWeight is rounded to three decimals in the same way as AddWeight.
            domain.GrossWeight = new double?(double.Parse(product.GrossWeight.ToString("0.###")));
            domain.PackageHeight = new long?((long)product.PackageHeight);
            domain.PackageLength = new long?((long)product.PackageLength);
            domain.PackageWidth = new long?((long)product.PackageWidth);
            domain.PackageType = new bool?(product.PackageType);
            domain.LotNum = new long?((long)product.LotNum);
            // Rounds to two decimals, so 19.999 becomes "20" and then 20. This value is cleared
            // again when SKU prices are present.
            domain.ProductPrice = new double?(double.Parse(product.ProductPrice.ToString("0.##")));
            domain.ProductUnit = new long?((long)product.UnitID);
            domain.PromiseTemplateId = new long?(product.PromiseTemplateID);
            domain.ReduceStrategy = product.ReduceStrategy.ToString();
            // A size chart id of zero or less leaves SizechartId null.
            if (product.SizeChartId > 0L)
            {
                domain.SizechartId = new long?(product.SizeChartId);
            }
            if ((product.SubjectList != null) && product.SubjectList.Any<CommonModel>())
            {
                List<SubjectDomain> subjects = new List<SubjectDomain>();
                if (isMultilin)
                {
                    List<Locale> subjectLanguages = GetLanguages(SettingKeys.AliProductNameConfig);
                    // Blank subjects are filtered out before the locale check. The check compares
                    // the locale enum's name with subject.Name, so Name must hold a value such as
                    // "en_US".
                    foreach (CommonModel subject in from t in product.SubjectList
                        where !string.IsNullOrWhiteSpace(t.Value)
                        select t)
                    {
                        if (subjectLanguages.Contains<Locale>(c => c.ToString() == subject.Name))
                        {
                            subjects.Add(new SubjectDomain { Locale = subject.Name, Value = subject.Value });
                        }
                    }
                }
                else
                {
                    // The literal "en_US" has to match the Locale.en_US enum name used for the
                    // details above.
                    CommonModel englishSubject = product.SubjectList.FirstOrDefault<CommonModel>(f => f.Name == "en_US");
                    if (englishSubject != null)
                    {
                        subjects.Add(new SubjectDomain { Locale = englishSubject.Name, Value = englishSubject.Value });
                    }
                }
                domain.SubjectList = new List<SubjectDomain>(subjects);
            }
            domain.WsValidNum = new long?((long)product.WsValidNum);
            List<string> imageUrls = new List<string>();
            // Images must not be null. Each ImageUri must be an absolute URI, or the Uri
            // constructor throws a UriFormatException.
            for (int i = 0; i < product.Images.Length; i++)
            {
                Uri uri = new Uri(product.Images[i].ImageUri.Replace(":80", string.Empty));
                if (string.IsNullOrEmpty(uri.Query))
                {
                    imageUrls.Add(uri.OriginalString);
                }
                else
                {
                    imageUrls.Add(uri.OriginalString.Replace(uri.Query, string.Empty));
                }
            }
            domain.ImageURLs = string.Join(";", imageUrls);
            // The configuration is sent only when it has a value for the selected quote type. The
            // type name is lowercased.
            if ((product.NationalQuoteConfiguration != null) && product.NationalQuoteConfiguration.HasValue(product.SelectNationalQuoteType))
            {
                domain.AeopNationalQuoteConfiguration = new AeopNationalQuoteConfigurationDomain
                {
                    ConfigurationData = product.NationalQuoteConfiguration.ToJsonStringForConfigurationData(product.SelectNationalQuoteType, true),
                    ConfigurationType = product.NationalQuoteConfiguration.ConfigurationType.ToString().ToLower()
                };
            }
            // The property list is created when either the standard list or the custom list has
            // entries.
            if (((product.PropertyList != null) && (product.PropertyList.Count > 0)) || ((product.CustomPropertyList != null) && (product.CustomPropertyList.Count > 0)))
            {
                domain.AeopAeProductPropertys = new List<AeopAeProductPropertyDomain>();
                if ((product.PropertyList != null) && product.PropertyList.Any<AliProductProperty>())
                {
                    foreach (AliProductProperty property in product.PropertyList)
                    {
                        AeopAeProductPropertyDomain attr = new AeopAeProductPropertyDomain
                        {
                            AttrNameId = new long?(property.AttrId)
                        };
                        // Without a value id, the attribute is sent as free text. A value id
                        // converted to -1 also sends the text, alongside that id.
                        if (property.AttrValueId == null)
                        {
                            attr.AttrValue = property.AttrValue;
                        }
                        else
                        {
                            // ToInt64 is given 0 as its fallback.
                            attr.AttrValueId = new long?(property.AttrValueId.ToInt64(0L));
                            if (attr.AttrValueId == -1L)
                            {
                                attr.AttrValue = property.AttrValue;
                            }
                        }
                        attr.AttrValueUnit = property.AttrValueUnit;
                        // The start value always gets a trailing space and the end value a leading
                        // space, so a null start is sent as " ".
                        attr.AttrValueStart = property.AttrValueStart + " ";
                        attr.AttrValueEnd = " " + property.AttrValueEnd;
                        if (!string.IsNullOrWhiteSpace(property.AttrValueStart) && !string.IsNullOrWhiteSpace(property.AttrValueEnd))
                        {
                            // When both ends of a range are present, AttrValue is replaced. For
                            // example, start "10", end "20" and unit " cm" give "10 - 20cm".
                            attr.AttrValue = property.AttrValueStart + " - " + property.AttrValueEnd + property.AttrValueUnit?.Trim();
                        }
                        // Entries are deduplicated on the pair of name id and value id. Two
                        // free-text values for the same attribute both have a null value id, so
                        // the second is skipped.
                        if (domain.AeopAeProductPropertys.Count<AeopAeProductPropertyDomain>(p => p.AttrNameId == attr.AttrNameId && p.AttrValueId == attr.AttrValueId) <= 0)
                        {
                            domain.AeopAeProductPropertys.Add(attr);
                        }
                    }
                }
                // Custom properties carry only a name and a value. They are appended without
                // deduplication.
                if ((product.CustomPropertyList != null) && product.CustomPropertyList.Any<AliProductCustomProperty>())
                {
                    foreach (AliProductCustomProperty customProperty in product.CustomPropertyList)
                    {
                        AeopAeProductPropertyDomain customItem = new AeopAeProductPropertyDomain
                        {
                            AttrName = customProperty.Name,
                            AttrValue = customProperty.Value
                        };
                        domain.AeopAeProductPropertys.Add(customItem);
                    }
                }
            }
            // SKU prices take precedence over the product price, which is set to null. Each
            // SkuPropertyList must be non-null. A missing custom image or SKU image list becomes
            // null in the request.
            if ((product.SkuPriceList != null) && (product.SkuPriceList.Count > 0))
            {
                domain.ProductPrice = null;
                domain.AeopAeProductSKUs = (from price in product.SkuPriceList
                    select new AeopAeProductSkuDomain { IpmSkuStock = new long?((long)price.IpmSkuStock), SkuCode = price.SkuCode, SkuPrice = new double?(double.Parse(price.SkuPrice.ToString("0.##"))), CurrencyCode = product.Currency, AeopSKUProperty = (from s in price.SkuPropertyList select new AeopSkuPropertyDomain { PropertyValueDefinitionName = s.CustomAttrValue, PropertyValueId = new long?(s.AttrValueId), SkuImage = (s.CustomImage == null) ? null : s.CustomImage.ImageUri, SkuPropertyId = new long?(s.AttrId), ImageUrlList = s.SkuImages?.Select<AliProductImage, string>(i => i.ImageUri).ToList<string>() }).ToList<AeopSkuPropertyDomain>() }).ToList<AeopAeProductSkuDomain>();
            }
            else
            {
                // Without SKU prices, a single SKU is built from the product-level stock, price
                // and code, with no properties.
                domain.AeopAeProductSKUs = new List<AeopAeProductSkuDomain> { new AeopAeProductSkuDomain { IpmSkuStock = new long?((long)product.IpmSkuStock), SkuPrice = new double?(double.Parse(product.ProductPrice.ToString("0.##"))), SkuCode = product.SkuCode, CurrencyCode = product.Currency, AeopSKUProperty = new List<AeopSkuPropertyDomain>() } };
            }
            if ((product.VideoInfos != null) && product.VideoInfos.Any<VideoInfo>())
            {
                List<AeopAeVideoDomain> videos = new List<AeopAeVideoDomain>();
                foreach (VideoInfo info in product.VideoInfos)
                {
                    // A MediaId that is blank, or that contains anything other than an optional
                    // sign and digits, is skipped without an error.
                    if (!string.IsNullOrWhiteSpace(info.MediaId) && Regex.IsMatch(info.MediaId, @"^[-\+]?[\d]*$"))
                    {
                        videos.Add(new AeopAeVideoDomain { MediaId = new long?(long.Parse(info.MediaId)), PosterUrl = info.PosterUrl });
                    }
                }
                // VideoInfos win over the plain MediaId list. That list is used only when there
                // are no VideoInfos, and it has no poster URLs.
                domain.AeopAEMultimedia = new AeopAeMultimediaDomain { AeopAEVideos = videos };
            }
            else if ((product.MediaId != null) && product.MediaId.Any<string>())
            {
                domain.AeopAEMultimedia = new AeopAeMultimediaDomain { AeopAEVideos = (from mediaId in product.MediaId select new AeopAeVideoDomain { MediaId = ConvertExt.ToInt64(mediaId) }).ToList<AeopAeVideoDomain>() };
            }
            domain.Locale = product.Locale.ToString();
            if ((product.MarketImages != null) && product.MarketImages.Any<CommonModel>())
            {
                List<MarketImageDomain> marketImages = new List<MarketImageDomain>();
                foreach (CommonModel marketImage in product.MarketImages)
                {
                    if (!string.IsNullOrWhiteSpace(marketImage.Value))
                    {
                        // Name is parsed as the numeric image type, so a non-numeric Name throws a
                        // FormatException. Entries with a blank URL are skipped.
                        marketImages.Add(new MarketImageDomain { Url = marketImage.Value, ImageType = new long?(long.Parse(marketImage.Name)) });
                    }
                }
                domain.MarketImages = marketImages;
            }
            // A null GroupIds stays null rather than becoming an empty list.
            domain.GroupIds = product.GroupIds?.ToList<long>();
            if (categotyIds.IsEmptyAndGreaterThanZero<long>())
            {
                // The ids are sent as a JSON object with a single cate field, so ids 12 and 34
                // give cate "12;34".
                domain.ExtParam = new { cate = string.Join<long>(";", categotyIds) }.ToJsonData();
            }
            return domain;
        }
    }
}
