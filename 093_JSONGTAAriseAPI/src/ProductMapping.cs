/*
 * Converts a product between the SDK's snake_case response model and the AriseProduct entity, and
 * converts that entity back into the SDK's request types. The first Mapping walks the response
 * body once to build the media, titles, SKUs, properties and details. It then reworks the SKU
 * properties: the colour attribute moves to the front, and equal properties on different SKUs end
 * up sharing one instance. It also rewrites rgba() colours in the detail HTML as hex. The reverse
 * Mapping and Mapping1 rebuild the SDK objects field by field, and custom SKU property names and
 * values get negative temporary ids that are shared across all SKUs in one call. Mapping1 differs
 * from Mapping only in also sending the product id and keeping videos that have just a URL.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Text.RegularExpressions;

using MS.Miravia.SDK.Api;
using MS.Miravia.SDK.Product;

using JSON.GTA.Entity;
using JSON.GTA.Arise.Entity;


namespace JSON.GTA.Arise.API
{
    /// <summary>
    /// 商品实体转换
    /// </summary>
    static class ProductMapping
    {
        /// <summary>
        /// Reads ariseResponse.Body.product and returns a new AriseProduct. Every collection in the
        /// result is created even when its source fails the IsEmptyAndGreaterThanZero check, so the
        /// result holds empty collections instead of null ones. SKU property order and object
        /// identity can differ from the response, because of the second pass over the SKUs further
        /// down.
        /// </summary>
        public static AriseProduct Mapping(this MiraviaResponse<MiraviaProduct> ariseResponse)
        {
            var ariseProduct = ariseResponse.Body.product;

            var images = new List<AriseProductImage>();
            // multimedia may be null. It is checked again before each of the three media loops, so
            // a missing block leaves images, videos and the market image URLs empty.
            if (ariseProduct.multimedia!=null)
            {
                if (ariseProduct.multimedia.main_image_list.IsEmptyAndGreaterThanZero())
                {
                    foreach (var uri in ariseProduct.multimedia.main_image_list)
                    {
                        images.Add(AriseProductImage.Create(uri));
                    }
                }
            }

            var videoInfos = new List<AriseProductVideoInfo>();
            if (ariseProduct.multimedia != null)
            {
                if (ariseProduct.multimedia.video_list.IsEmptyAndGreaterThanZero())
                {
                    foreach (var uri in ariseProduct.multimedia.video_list)
                    {
                        // MediaId falls back to 0 when the source id is null. The reverse mappings
                        // treat 0 as having no media id: Mapping drops such an entry, and Mapping1
                        // keeps it only when a URL exists.
                        videoInfos.Add(new AriseProductVideoInfo
                        {
                            MediaId = uri.media_id ?? 0,
                            VideoUrl = uri.video_url,
                            MediaType = uri.media_type.ToEmun<ProductMediaType>(),
                            PosterUrl = uri.poster_url
                        });
                    }
                }
            }

            // Always holds two slots, index 0 square and index 1 rectangular, each with a null Url
            // until a source entry fills it. The result therefore always carries both types, even
            // when the response has no market images.
            var marketImageList = new List<AriseMarketImageInfo>
            {
                new AriseMarketImageInfo { ImageType = MarketImageType.square },
                new AriseMarketImageInfo { ImageType = MarketImageType.rectangular }
            };
            if (ariseProduct.multimedia != null)
            {
                if (ariseProduct.multimedia.market_image_list.IsEmptyAndGreaterThanZero())
                {
                    foreach (var uri in ariseProduct.multimedia.market_image_list)
                    {
                        // Source type 1 fills the rectangular slot and type 2 fills the square
                        // slot. Any other type is ignored, and a later entry of the same type
                        // overwrites an earlier one. The reverse mappings send square as 2 and
                        // everything else as 1, which mirrors this.
                        if (uri.image_type == 1)
                            marketImageList[1].Url = uri.url;

                        if (uri.image_type == 2)
                            marketImageList[0].Url = uri.url;
                    }
                }
            }

            var subjectList = new List<AriseProductSubject>();
            if (ariseProduct.subject_list.IsEmptyAndGreaterThanZero())
            {
                foreach (var subject in ariseProduct.subject_list)
                {
                    subjectList.Add(new AriseProductSubject
                    {
                        Locale = subject.locale.ToEmun<LocaleType>(),
                        Subject = subject.value
                    });
                }
            }

            var skuInfos = new List<AriseProductSkuInfo>();
            // Stays false when there are no SKUs. It is only set inside the SKU branch below.
            bool pointsSku = false;

            if (ariseProduct.product_sku_list.IsEmptyAndGreaterThanZero())
            {
                foreach (var sku in ariseProduct.product_sku_list)
                {
                    var skuImages = new List<AriseProductImage>();
                    // SKU images and properties are collected per SKU in source order. The
                    // property list is wrapped in a ReadOnlyCollection, which the second pass
                    // below may replace.
                    if (sku.sku_image_list.IsEmptyAndGreaterThanZero())
                    {
                        foreach (var uri in sku.sku_image_list)
                        {
                            skuImages.Add(AriseProductImage.Create(uri));
                        }
                    }

                    var skuPropertys = new List<AriseProductProperty>();
                    if (sku.sku_property_list.IsEmptyAndGreaterThanZero())
                    {
                        foreach (var property in sku.sku_property_list)
                        {
                            skuPropertys.Add(new AriseProductProperty
                            {
                                AttrName = property.sku_property_name,
                                AttrValue = property.sku_property_value,
                                AttrNameId = property.sku_property_id,
                                AttrValueId = property.property_value_id,
                                PropertyValueDefinitionName = property.property_value_definition_name
                            });
                        }
                    }

                    skuInfos.Add(new AriseProductSkuInfo
                    {
                        EanCode = sku.ean_code,
                        PackageHeight = sku.package_height,
                        PackagWeight = sku.package_weight,
                        PackageLength = sku.package_length,
                        PackageWidth = sku.package_width,
                        SkuCode = sku.sku_code,
                        SkuStock = sku.sku_stock,
                        Status = sku.status.ToEmun<ProductSkuStatus>(),
                        SkuPrice = sku.sku_price,
                        SkuDiscountPrice = sku.sku_discount_price,
                        SkuId = sku.sku_id,
                        SkuImages = skuImages.ToArray(),
                        ProductPropertys = new System.Collections.ObjectModel.ReadOnlyCollection<AriseProductProperty>(skuPropertys)
                    });
                }


                // True when at least two SKUs differ in package weight, width, length or height.
                // The comparison uses the four values' ToString results joined into one key.
                // Example: dimensions (1,10,20,5) and (1,10,20,6) give the keys "110205" and
                // "110206", which are two distinct keys, so the result is true. A single SKU, or
                // SKUs with identical dimensions, give false.
                if (skuInfos.DistinctBy(u => u.PackagWeight.ToString() + u.PackageWidth.ToString() + u.PackageLength.ToString() + u.PackageHeight.ToString()).Count() > 1)
                {
                    pointsSku = true;
                }
            }

            // Second pass over the SKUs that were just built. It first puts a colour attribute
            // first, then swaps repeated properties for the instance first seen earlier. pList
            // lives across all SKUs, so the outcome depends on SKU order.
            if (skuInfos.IsEmptyAndGreaterThanZero())
            {
                var pList = new List<AriseProductProperty>();
                foreach (var sku in skuInfos)
                {
                    if (sku.ProductPropertys.IsEmptyAndGreaterThanZero())
                    {
                        // Matches any attribute name that contains "color" after ToLower, for
                        // example "Color" or "Body Color". Only the first such property moves to
                        // the front, and the rest keep their relative order. The Contains check
                        // stops the moved property from being added a second time.
                        if (sku.ProductPropertys.IndexOf(i => i.AttrName.ToLower().Contains("color")) >= 0)
                        {
                            var ptys = new List<AriseProductProperty>();
                            ptys.Add(sku.ProductPropertys.FirstOrDefault(i => i.AttrName.ToLower().Contains("color")));
                            foreach (var property in sku.ProductPropertys)
                            {
                                if (!ptys.Contains(property))
                                {
                                    ptys.Add(property);
                                }
                            }
                            // Replaces the SKU's collection with the reordered list. The
                            // colour-first order must be in place before the merge below, because
                            // the merge reads properties in collection order.
                            sku.ProductPropertys = new System.Collections.ObjectModel.ReadOnlyCollection<AriseProductProperty>(ptys);
                        }
                    }

                    if (sku.ProductPropertys.IsEmptyAndGreaterThanZero())
                    {
                        //判断 属性值和系统属性id一致则表示是系统预置属性，要统一id
                        bool bl = true;

                        // A property that pList does not yet hold, compared by AttrName,
                        // AttrNameId and AttrValue, is registered there. A match means an earlier
                        // SKU, or an earlier property on this SKU, already holds an equal
                        // property, and this clears bl.
                        foreach (var property in sku.ProductPropertys)
                        {
                            if (!pList.Contains(i => i.AttrName == property.AttrName && i.AttrNameId == property.AttrNameId && i.AttrValue==property.AttrValue && i.AttrNameId==property.AttrNameId))
                            {
                                pList.Add(property);
                            }
                            else
                            {
                                bl = false;
                            }
                        }

                        // Rebuilds the SKU's properties from pList, so each equal property points
                        // to the instance registered first. Every property was either found or
                        // just added above, so the count and order stay the same. Example: SKU A
                        // has Color=Red (a1); SKU B has Color=Red (b1) and Size=M (b2). For B,
                        // Color matches a1 and Size is added, so B ends with [a1, b2].
                        if (!bl)
                        {
                            var ptys = new List<AriseProductProperty>();
                            foreach (var property in sku.ProductPropertys)
                            {
                                if (pList.Contains(i => i.AttrName == property.AttrName && i.AttrNameId == property.AttrNameId  && i.AttrValue == property.AttrValue && i.AttrNameId == property.AttrNameId))
                                {
                                    ptys.Add(pList.FirstOrDefault(i => i.AttrName == property.AttrName && i.AttrNameId == property.AttrNameId && i.AttrValue == property.AttrValue && i.AttrNameId == property.AttrNameId));
                                }
                            }
                            sku.ProductPropertys = new System.Collections.ObjectModel.ReadOnlyCollection<AriseProductProperty>(ptys);
                        }
                    }
                }
            }

            // Product-level properties are copied as they are. Unlike SKU properties, they carry
            // no PropertyValueDefinitionName.
            var productPropertys = new List<AriseProductProperty>();
            if (ariseProduct.product_property_list.IsEmptyAndGreaterThanZero())
            {
                foreach (var productProperty in ariseProduct.product_property_list)
                {
                    productPropertys.Add(new AriseProductProperty
                    {
                        AttrName = productProperty.attr_name,
                        AttrValue = productProperty.attr_value,
                        AttrNameId = productProperty.attr_name_id,
                        AttrValueId = productProperty.attr_value_id
                    });
                }
            }

            var details = new List<AriseProductDetailInfo>();
            if (ariseProduct.detail_source_list.IsEmptyAndGreaterThanZero())
            {
                foreach (var uri in ariseProduct.detail_source_list)
                {
                    // Finds each rgba(...) call in the detail HTML. Group 1 is the text between
                    // the parentheses.
                    MatchCollection matchCollection = Regex.Matches(uri.web_detail, @"rgba\(([^\)]+)\)");
                    var tempColorValues = new Dictionary<string, string>();
                    if (matchCollection != null)
                    {
                        foreach (Match match in matchCollection)
                        {
                            // The dictionary is keyed by the full match text, so an rgba string
                            // that repeats is converted only once.
                            if (match.Groups.Count == 2 && !tempColorValues.ContainsKey(match.Value))
                            {
                                // Expects four comma-separated parts in the order red, green,
                                // blue, alpha. Each part goes through ToInt32(0), and
                                // Color.FromArgb takes alpha first. ColorTranslator.ToHtml then
                                // gives a "#RRGGBB" string with the alpha dropped. Example:
                                // "rgba(255,0,0,1)" gives FromArgb(1,255,0,0) and then "#FF0000".
                                // Fewer than four parts makes rgba[3] throw
                                // IndexOutOfRangeException, and a component outside 0 to 255 makes
                                // FromArgb throw ArgumentException.
                                string[] rgba = match.Groups[1].Value.Split(",".ToCharArray());
                                var html = ColorTranslator.ToHtml(Color.FromArgb(rgba[3].ToInt32(0), rgba[0].ToInt32(0), rgba[1].ToInt32(0), rgba[2].ToInt32(0)));
                                tempColorValues.Add(match.Value, html);
                            }
                        }

                        if (tempColorValues.IsEmptyAndGreaterThanZero())
                        {
                            foreach (var colorValue in tempColorValues)
                            {
                                // Replace swaps every occurrence of each key. web_detail is
                                // written back onto the source detail object, so the response also
                                // holds the converted HTML afterwards.
                                uri.web_detail = uri.web_detail.Replace(colorValue.Key, colorValue.Value);
                            }
                        }
                    }

                    details.Add(new AriseProductDetailInfo
                    {
                        Locale = uri.locale.ToEmun<LocaleType>(),
                        WebDetail = uri.web_detail
                    });
                }
            }

            // Starts as an empty ProductHsCodeInfo, so HsCode is never null in the result. Both
            // reverse mappings read HsCode.HsCode and HsCode.Text without a null check.
            var hsCodeInfo = new ProductHsCodeInfo();
            if (ariseProduct.hs_code_do!=null)
            {
                hsCodeInfo = new ProductHsCodeInfo
                {
                    HsCode = ariseProduct.hs_code_do.hs_code,
                    Text = ariseProduct.hs_code_do.text
                };
            }

            // The SKU and property lists become ReadOnlyCollection views over the lists built
            // above, and the media lists are copied into arrays.
            var item = new AriseProduct
            {
                CategoryId = ariseProduct.category_id,
                GmtCreate = ariseProduct.gmt_create,
                GmtModified = ariseProduct.gmt_modified,
                SubjectList = subjectList,
                HsCode = hsCodeInfo,
                Images = images.ToArray(),
                VideoInfos = videoInfos.ToArray(),
                MarketImageList = marketImageList.ToArray(),
                ProductSkuInfos = new System.Collections.ObjectModel.ReadOnlyCollection<AriseProductSkuInfo>(skuInfos),
                ProductId = ariseProduct.product_id,
                DeliverySelf = ariseProduct.delivery_self.ToEmun<DeliverySelfType>(),
                ProductPropertys = new System.Collections.ObjectModel.ReadOnlyCollection<AriseProductProperty>(productPropertys),
                Details = details.ToArray(),
                PointsSku=pointsSku
            };

            return item;
        }


        /// <summary>
        /// 实体转换
        /// </summary>
        /// <param name="ariseProduct"></param>
        /// <param name="CurrentShop"></param>
        /// <returns></returns>
        public static MiraviaProductBaseInfo Mapping(this AriseProduct ariseProduct, OnlineShop CurrentShop)
        {
            //商品标题（多语言）
            var subjectList = new List<MiraviaSubjectInfo>();
            // Builds the SDK base request from an AriseProduct. Locale enums return to strings
            // through ToString, the counterpart of ToEmun in the first Mapping.
            if (ariseProduct.SubjectList.IsEmptyAndGreaterThanZero())
            {
                foreach (var subject in ariseProduct.SubjectList)
                {
                    subjectList.Add(new MiraviaSubjectInfo
                    {
                        locale = subject.Locale.ToString(),
                        value = subject.Subject
                    });
                }
            }

            //商品属性
            var productPropertys = new List<MiraviaProductPropertyInfo>();
            // Product properties map one to one. Their ids are sent as they are, without the
            // temporary-id handling used for SKU properties.
            if (ariseProduct.ProductPropertys.IsEmptyAndGreaterThanZero())
            {
                foreach (var productProperty in ariseProduct.ProductPropertys)
                {
                    productPropertys.Add(new MiraviaProductPropertyInfo
                    {
                        attr_name_id = productProperty.AttrNameId,
                        attr_name = productProperty.AttrName,
                        attr_value = productProperty.AttrValue,
                        attr_value_id = productProperty.AttrValueId
                    });
                }
            }

            //商品详情（多语言）
            var details = new List<MiraviaDetailSourceInfo>();
            if (ariseProduct.Details.IsEmptyAndGreaterThanZero())
            {
                foreach (var item in ariseProduct.Details)
                {
                    details.Add(new MiraviaDetailSourceInfo
                    {
                        locale = item.Locale.ToString(),
                        web_detail = item.WebDetail
                    });
                }
            }

            //产品skus
            var skuInfos = new List<MiraviaProductSkuInfo>();
            // The two counters and dictionaries sit outside the SKU loop. A custom value or name
            // therefore gets one temporary id across all SKUs of this product, so SKUs that share
            // a custom option point at the same id.
            if (ariseProduct.ProductSkuInfos.IsEmptyAndGreaterThanZero())
            {
                // Counter and lookup for custom property values. Ids start at -1 and count down.
                var tempValueId = -1;
                var tempKeys = new Dictionary<string, long>();

                // A separate counter and lookup for custom property names, independent of the
                // value ids.
                var tempValueId2 = -1;
                var tempKeys2 = new Dictionary<string, long>();

                foreach (var sku in ariseProduct.ProductSkuInfos)
                {
                    //sku图片列表
                    var skuImageList = new List<string>();
                    if (sku.SkuImages.IsEmptyAndGreaterThanZero())
                    {
                        foreach (var skuImage in sku.SkuImages)
                        {
                            // Blank SKU image URIs are skipped here. The main image list further
                            // down is sent without this filter.
                            if (!skuImage.ImageUri.IsNullOrWhiteSpace())
                            {
                                skuImageList.Add(skuImage.ImageUri);
                            }
                        }
                    }

                    //sku属性
                    var skuPropertyList = new List<MiraviaSkuPropertyInfo>();
                    if (sku.ProductPropertys.IsEmptyAndGreaterThanZero())
                    {
                        foreach (var property in sku.ProductPropertys)
                        {
                            //属性选项实际值
                            var value = property.PropertyValueDefinitionName;
                            //属性选项显示值（当属性值是选项值且需返回("生产日期", "8/31/2022"属性值)时，传属性选项id（该id可通过产品提审GetPropertyOptions获得））
                            var valueId = property.AttrValueId;
                            //属性自定义值（属性值是输入类型的属性时，传属性值）
                            var attrValue = property.AttrValue;
                            //属性选项id
                            var propertyNameId = property.AttrNameId;
                            //属性名称
                            var propertyName = property.AttrName;

                            //属性选项显示值 属性选项实际值  均是自定义时使用临时编码
                            if (valueId > 0)
                            {
                                // A positive AttrValueId marks a preset option, so only the id is
                                // sent and the custom text is dropped.
                                attrValue = null;
                            }
                            else if (tempKeys.ContainsKey(attrValue))
                            {
                                // The same custom text seen on an earlier property or SKU reuses
                                // its id. Example: values "Blue", "Green", "Blue" get -1, -2, -1.
                                valueId = tempKeys[attrValue];
                            }
                            else 
                            {
                                // New custom text takes the current counter, which then moves down
                                // by one. A null AttrValue with a non-positive AttrValueId throws
                                // ArgumentNullException at the ContainsKey check above.
                                valueId = tempValueId;
                                tempKeys.Add(attrValue, tempValueId);
                                tempValueId--;
                            }

                            //属性自定义值
                            if (propertyNameId > 0)
                            {
                                // A positive AttrNameId marks a preset attribute, so the name is
                                // sent as null and only the id is used.
                                propertyName = null;
                            }
                            else if (tempKeys2.ContainsKey(propertyName))
                            {
                                propertyNameId = tempKeys2[propertyName];
                            }
                            else
                            {
                                // Custom names are numbered like custom values but on their own
                                // counter. Example: "Material" and then "Finish" get -1 and -2,
                                // whatever value ids have already been handed out.
                                propertyNameId = tempValueId2;
                                tempKeys2.Add(propertyName, propertyNameId);
                                tempValueId2--;
                            }

                            skuPropertyList.Add(new MiraviaSkuPropertyInfo
                            {
                                sku_property_name = propertyName,
                                property_value_definition_name = value,
                                property_value_id = valueId,
                                sku_property_value = attrValue,
                                sku_property_id = propertyNameId
                            });
                        }
                    }

                    // Status goes back to a string through ToString. The package dimensions and
                    // prices are copied unchanged.
                    skuInfos.Add(new MiraviaProductSkuInfo
                    {
                        ean_code = sku.EanCode,
                        sku_stock = sku.SkuStock,
                        status= sku.Status.ToString(),
                        package_height = sku.PackageHeight,
                        package_weight = sku.PackagWeight,
                        package_length = sku.PackageLength,
                        package_width = sku.PackageWidth,
                        sku_code = sku.SkuCode,
                        sku_price = sku.SkuPrice,
                        sku_discount_price = sku.SkuDiscountPrice,
                        sku_id = sku.SkuId,
                        sku_image_list = skuImageList.ToArray(),
                        sku_property_list = skuPropertyList.ToArray()
                    });
                }
            }

            //市场主图
            var marketImageList = new List<MiraviaMarketImageInfo>();
            if (ariseProduct.MarketImageList.IsEmptyAndGreaterThanZero())
            {
                foreach (var immImage in ariseProduct.MarketImageList)
                {
                    // Square becomes 2 and every other type becomes 1. The two slots that the
                    // first Mapping always creates are both sent, even when their Url is null.
                    marketImageList.Add(new MiraviaMarketImageInfo
                    {
                        image_type = (immImage.ImageType == MarketImageType.square ? 2 : 1),
                        url = immImage.Url
                    });
                }
            }

            //视频地址
            var videoList = new List<MiraviaVideoInfo>();
            if (ariseProduct.VideoInfos.IsEmptyAndGreaterThanZero())
            {
                foreach (var item in ariseProduct.VideoInfos)
                {
                    // Only videos with a positive MediaId are sent, and video_url is not set in
                    // this method.
                    if (item.MediaId > 0)
                    {
                        videoList.Add(new MiraviaVideoInfo
                        {
                            media_id = item.MediaId,
                            media_type = item.MediaType.ToString(),
                            poster_url = item.PosterUrl
                        });
                    }
                }
            }

            //商品对象实体
            var productInfo = new MiraviaProductBaseInfo
            {
                currency_code = CurrentShop.Currency,
                category_id = ariseProduct.CategoryId,
                locale = ariseProduct.LocaleType.ToString(),
                hs_code_do = new MiraviaProductHsCodeInfo
                {
                    hs_code = ariseProduct.HsCode.HsCode,
                    text = ariseProduct.HsCode.Text
                },

                subject_list = subjectList.ToArray(),
                product_property_list = productPropertys.ToArray(),
                detail_source_list = details.ToArray(),
                product_sku_list = skuInfos.ToArray(),
                delivery_self = (ariseProduct.DeliverySelf == DeliverySelfType.seller ? 1 : 0),
                multimedia = new MiraviaMultimediaInfo
                {
                    main_image_list = ariseProduct.Images.Select(i => i.ImageUri).ToArray(),
                    market_image_list = marketImageList.ToArray(),
                    video_list= videoList.ToArray()
                }
            };

            // delivery_self is 1 for DeliverySelfType.seller and 0 for any other value.
            // currency_code comes from the shop passed in, not from the product.
            return productInfo;
        }

        /// <summary>
        /// 实体转换
        /// </summary>
        /// <param name="ariseProduct"></param>
        /// <param name="CurrentShop"></param>
        /// <returns></returns>
        public static MiraviaProductInfo Mapping1(this AriseProduct ariseProduct, OnlineShop CurrentShop)
        {
            //商品标题（多语言）
            var subjectList = new List<MiraviaSubjectInfo>();
            // Same conversion as Mapping, but it returns MiraviaProductInfo, fills product_id, and
            // also keeps videos that are known only by their URL.
            if (ariseProduct.SubjectList.IsEmptyAndGreaterThanZero())
            {
                foreach (var subject in ariseProduct.SubjectList)
                {
                    subjectList.Add(new MiraviaSubjectInfo
                    {
                        locale = subject.Locale.ToString(),
                        value = subject.Subject
                    });
                }
            }

            //商品属性
            var productPropertys = new List<MiraviaProductPropertyInfo>();
            // Product properties are copied with their ids unchanged, as in Mapping.
            if (ariseProduct.ProductPropertys.IsEmptyAndGreaterThanZero())
            {
                foreach (var productProperty in ariseProduct.ProductPropertys)
                {
                    productPropertys.Add(new MiraviaProductPropertyInfo
                    {
                        attr_name_id = productProperty.AttrNameId,
                        attr_name = productProperty.AttrName,
                        attr_value = productProperty.AttrValue,
                        attr_value_id = productProperty.AttrValueId
                    });
                }
            }

            //商品详情（多语言）
            var details = new List<MiraviaDetailSourceInfo>();
            if (ariseProduct.Details.IsEmptyAndGreaterThanZero())
            {
                foreach (var item in ariseProduct.Details)
                {
                    details.Add(new MiraviaDetailSourceInfo
                    {
                        locale = item.Locale.ToString(),
                        web_detail = item.WebDetail
                    });
                }
            }

            //产品skus
            var skuInfos = new List<MiraviaProductSkuInfo>();
            // Uses the same per-call temporary-id scheme as Mapping. The ids are shared across all
            // SKUs of this product only.
            if (ariseProduct.ProductSkuInfos.IsEmptyAndGreaterThanZero())
            {
                var tempValueId = -1;
                var tempKeys = new Dictionary<string, long>();

                var tempValueId2 = -1;
                var tempKeys2 = new Dictionary<string, long>();

                foreach (var sku in ariseProduct.ProductSkuInfos)
                {
                    //sku图片列表
                    var skuImageList = new List<string>();
                    // Blank SKU image URIs are skipped. Main images are not filtered.
                    if (sku.SkuImages.IsEmptyAndGreaterThanZero())
                    {
                        foreach (var skuImage in sku.SkuImages)
                        {
                            if (!skuImage.ImageUri.IsNullOrWhiteSpace())
                            {
                                skuImageList.Add(skuImage.ImageUri);
                            }
                        }
                    }

                    //sku属性
                    var skuPropertyList = new List<MiraviaSkuPropertyInfo>();
                    if (sku.ProductPropertys.IsEmptyAndGreaterThanZero())
                    {
                        foreach (var property in sku.ProductPropertys)
                        {
                            //属性选项实际值
                            var value = property.PropertyValueDefinitionName;
                            //属性选项显示值（当属性值是选项值且需返回("生产日期", "8/31/2022"属性值)时，传属性选项id（该id可通过产品提审GetPropertyOptions获得））
                            var valueId = property.AttrValueId;
                            //属性自定义值（属性值是输入类型的属性时，传属性值）
                            var attrValue = property.AttrValue;
                            //属性选项id
                            var propertyNameId = property.AttrNameId;
                            //属性名称
                            var propertyName = property.AttrName;

                            //属性选项显示值 属性选项实际值  均是自定义时使用临时编码
                            if (valueId > 0)
                            {
                                // A preset option sends only its positive id.
                                attrValue = null;
                            }
                            else if (tempKeys.ContainsKey(attrValue))
                            {
                                // Repeated custom text reuses its earlier negative id.
                                valueId = tempKeys[attrValue];
                            }
                            else 
                            {
                                // New custom text takes the next negative id. A null text with a
                                // non-positive id throws at the ContainsKey check above.
                                valueId = tempValueId;
                                tempKeys.Add(attrValue, tempValueId);
                                tempValueId--;
                            }

                            //属性自定义值
                            if (propertyNameId > 0)
                            {
                                // A preset attribute sends only its positive name id.
                                propertyName = null;
                            }
                            else if (tempKeys2.ContainsKey(propertyName))
                            {
                                // A repeated custom name reuses its earlier negative id.
                                propertyNameId = tempKeys2[propertyName];
                            }
                            else
                            {
                                // A new custom name takes the next id on the name counter.
                                propertyNameId = tempValueId2;
                                tempKeys2.Add(propertyName, propertyNameId);
                                tempValueId2--;
                            }

                            skuPropertyList.Add(new MiraviaSkuPropertyInfo
                            {
                                sku_property_name = propertyName,
                                property_value_definition_name = value,
                                property_value_id = valueId,
                                sku_property_value = attrValue,
                                sku_property_id = propertyNameId
                            });
                        }
                    }

                    skuInfos.Add(new MiraviaProductSkuInfo
                    {
                        ean_code = sku.EanCode,
                        sku_stock = sku.SkuStock,
                        status= sku.Status.ToString(),
                        package_height = sku.PackageHeight,
                        package_weight = sku.PackagWeight,
                        package_length = sku.PackageLength,
                        package_width = sku.PackageWidth,
                        sku_code = sku.SkuCode,
                        sku_price = sku.SkuPrice,
                        sku_discount_price = sku.SkuDiscountPrice,
                        sku_id = sku.SkuId,
                        sku_image_list = skuImageList.ToArray(),
                        sku_property_list = skuPropertyList.ToArray()
                    });
                }
            }

            //市场主图
            var marketImageList = new List<MiraviaMarketImageInfo>();
            if (ariseProduct.MarketImageList.IsEmptyAndGreaterThanZero())
            {
                foreach (var immImage in ariseProduct.MarketImageList)
                {
                    // Square becomes 2 and every other type becomes 1, as in the first Mapping.
                    marketImageList.Add(new MiraviaMarketImageInfo
                    {
                        image_type = (immImage.ImageType == MarketImageType.square ? 2 : 1),
                        url = immImage.Url
                    });
                }
            }

            //视频地址
            var videoList = new List<MiraviaVideoInfo>();
            if (ariseProduct.VideoInfos.IsEmptyAndGreaterThanZero())
            {
                foreach (var item in ariseProduct.VideoInfos)
                {
                    // Keeps an entry that has a positive MediaId or a non-blank VideoUrl. Example:
                    // MediaId 0 with a URL is sent with media_id null and the URL. MediaId 0 with
                    // a blank URL is dropped. MediaId 7 with no URL is sent with media_id 7.
                    if (item.MediaId > 0 || !item.VideoUrl.IsNullOrWhiteSpace())
                    {
                        var videoUrl = item.VideoUrl;
                        long? mediaId = null;
                        // media_id is sent as null rather than 0 when no positive id exists. The 0
                        // that the first Mapping uses for a missing id is never sent.
                        if (item.MediaId > 0)
                        {
                            mediaId = item.MediaId;
                        }

                        videoList.Add(new MiraviaVideoInfo
                        {
                            video_url = videoUrl,
                            media_id = mediaId,
                            media_type = item.MediaType.ToString(),
                            poster_url = item.PosterUrl
                        });
                    }
                }
            }

            //商品对象实体
            var productInfo = new MiraviaProductInfo
            {
                currency_code = CurrentShop.Currency,
                product_id = ariseProduct.ProductId.GetValueOrDefault(),    //新增商品为0  修改商品时，必填此值
                category_id = ariseProduct.CategoryId,
                locale = ariseProduct.LocaleType.ToString(),
                subject_list = subjectList.ToArray(),
                hs_code_do = new MiraviaProductHsCodeInfo
                {
                    hs_code = ariseProduct.HsCode.HsCode,
                    text = ariseProduct.HsCode.Text
                },
                product_property_list = productPropertys.ToArray(),
                detail_source_list = details.ToArray(),
                product_sku_list = skuInfos.ToArray(),
                delivery_self = (ariseProduct.DeliverySelf == DeliverySelfType.seller ? 1 : 0),
                multimedia = new MiraviaMultimediaInfo
                {
                    main_image_list = ariseProduct.Images.Select(i => i.ImageUri).ToArray(),
                    market_image_list = marketImageList.ToArray(),
                    video_list= videoList.ToArray()
                }
            };

            // Apart from product_id, the initializer fills the same fields as Mapping's base
            // request, including delivery_self from DeliverySelfType.seller and the currency from
            // the shop.
            return productInfo;
        }
    }
}
