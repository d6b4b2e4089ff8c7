/*
 * Converts products between the application's ChoiceProductInfo model and the one-stop-service
 * product DTOs of the Miravia SDK, in both directions, and flattens SKU stock query results. The
 * outgoing Mapping fills one_stop_service_product_dto one section at a time: subject, extension
 * data, properties, detail text, multimedia, SKUs and package. The incoming Mapping rebuilds the
 * model from a response body, parsing strings back to enums with fixed fallback values. The two
 * directions share conventions: custom properties carry attr_name_id -1 and are split back by the
 * sign of the id, some enums travel as integer strings, and the currency is always CNY. The class
 * has no fields, so no state is shared between calls.
 */
using JSON.GTA.Ali.Entity;
using JSON.GTA.BasicLibrary;
using JSON.GTA.Choice.Entity;
using MS.Miravia.SDK.Api;
using MS.Miravia.SDK.Dtos.Request;
using MS.Miravia.SDK.Dtos.Response;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using JSON.GTA.Choice.Entity.Enum;

namespace JSON.GTA.Choice.API
{
    /// <summary>
    /// Static extension-method holder, so each conversion is called as `value.Mapping()` on the
    /// source object.
    /// </summary>
    static class ProductMapping
    {
        /// <summary>
        /// Builds the request DTO from the model, creating a new list for each section and
        /// converting it to an array. When IsEdit is false, product_info_dto.product_id is left
        /// unset, so the same mapping serves both creating and updating a product.
        /// </summary>
        public static one_stop_service_product_dto Mapping(this ChoiceProductInfo choiceProduct, bool IsEdit = false)
        {
            one_stop_service_product_dto data = new one_stop_service_product_dto();
            List<Subject_List> Subject = new List<Subject_List>();
            // Only one subject is sent: the first entry whose Locale is en_MY, after which the
            // loop breaks. Subjects in other locales are dropped, and if no en_MY entry exists,
            // subject_list becomes an empty array.
            if (choiceProduct.SubjectList.IsEmptyAndGreaterThanZero())
            {
                foreach (var subject in choiceProduct.SubjectList)
                {
                    if (subject.Locale == Locale.en_MY)
                    {
                        Subject.Add(new Subject_List
                        {
                            locale = subject.Locale.ToString(),
                            value = subject.Subject
                        });
                        break;
                    }
                }
            }
            // currency_code is fixed to "CNY" here, and the incoming Mapping likewise sets
            // Currency to "CNY" without reading it from the response.
            data.product_info_dto = new Product_Info_Dto
            {
                locale = choiceProduct.LocaleType.ToString(),
                category_id = choiceProduct.CategoryId,
                currency_code = "CNY",
                subject_list = Subject.ToArray()
            };
            #region 行业特殊提交参数

            List<string> special_product_type_list = new List<string>();
            // The null check runs before OfType, so a null SpecialProductTypeList yields an empty
            // array instead of calling OfType on null.
            if (choiceProduct.SpecialProductTypeList != null && choiceProduct.SpecialProductTypeList.OfType<SpecialProductType>().IsEmptyAndGreaterThanZero())
            {
                foreach (SpecialProductType item in choiceProduct.SpecialProductTypeList)
                {
                    // Each enum value is sent as its underlying integer in string form; the
                    // incoming Mapping parses these strings back with ToEmun, using
                    // SpecialProductType.Unknow as the fallback.
                    special_product_type_list.Add(((int)item).ToString());
                }
            }

            List<Aeop_Qualification_Struct_List> aeop_qualification_struct_list = new List<Aeop_Qualification_Struct_List>();
            if (choiceProduct.QualificationStruct.IsEmptyAndGreaterThanZero())
            {
                foreach (CategoryQualification item in choiceProduct.QualificationStruct)
                {
                    aeop_qualification_struct_list.Add(new Aeop_Qualification_Struct_List
                    {
                        key = item.Key,
                        type = item.Type.ToString(),
                        value = item.Value
                    });
                }
            }

            #endregion

            // product_type is sent as the integer value of ProductType, and MsrEuId is converted
            // with ToInt64. The incoming Mapping turns msr_eu_id back into a string with ToString.
            data.product_ext_dto = new Product_Ext_Dto
            {
                product_type = ((int)(choiceProduct.ProductType)).ToString(),
                size_chart_id = choiceProduct.SizeChartId,
                msr_eu_id = choiceProduct.MsrEuId.ToInt64(),
                special_product_type_list = special_product_type_list.ToArray(),
                aeop_qualification_struct_list = aeop_qualification_struct_list.ToArray()
            };

            #region 属性列表

            List<Product_Property_List> list = new List<Product_Property_List>();
            if (choiceProduct.PropertyList.IsEmptyAndGreaterThanZero())
            {
                foreach (var item in choiceProduct.PropertyList)
                {
                    // A property that has neither an AttrValueId nor a non-blank AttrValue is
                    // skipped entirely.
                    if (item.AttrValueId.HasValue == false && string.IsNullOrWhiteSpace(item.AttrValue))
                        continue;
                    var attr = new Product_Property_List
                    {
                        attr_name = item.AttrName,
                        attr_name_id = item.AttrId,
                        attr_value = item.AttrValue,
                        attr_value_end = item.AttrValueEnd,
                        attr_value_id = item.AttrValueId,
                        attr_value_start = item.AttrValueStart,
                        attr_value_unit = item.AttrValueUnit
                    };
                    // Duplicates are detected on attr_name_id, attr_value_id, attr_value and
                    // attr_value_start only. Two entries that differ only in attr_value_end or
                    // attr_value_unit count as equal, and the first one is kept.
                    if (!list.Contains(s => s.attr_name_id == attr.attr_name_id && s.attr_value_id == attr.attr_value_id && s.attr_value == attr.attr_value && s.attr_value_start == attr.attr_value_start))
                        list.Add(attr);
                }
            }
            // Custom properties are appended after the standard ones and are not checked for
            // duplicates.
            if (choiceProduct.CustomPropertyList.IsEmptyAndGreaterThanZero())
            {
                foreach (var item in choiceProduct.CustomPropertyList)
                {
                    // attr_name_id -1 marks the entry as custom. The incoming Mapping relies on
                    // this: ids above zero become standard properties, ids below zero become
                    // custom properties, and id 0 is dropped.
                    list.Add(new Product_Property_List
                    {
                        attr_name = item.Name,
                        attr_name_id = -1,
                        attr_value = item.Value
                    });
                }
            }
            data.product_property_list = list.ToArray();

            #endregion

            #region 文本说明库

            List<Detail_Source_List> detail_source_list = new List<Detail_Source_List>();
            if (choiceProduct.DetailSourceList.IsEmptyAndGreaterThanZero())
            {
                foreach (var item in choiceProduct.DetailSourceList)
                {
                    // One entry is produced per locale. Both detail bodies are serialised with
                    // ToConvertString(..., true), and the incoming Mapping reverses this with
                    // ProductDetailNew.CreateInstance.
                    detail_source_list.Add(new Detail_Source_List
                    {
                        locale = item.LocaleType.ToString(),
                        mobile_detail = ProductDetailNew.ToConvertString(item.MobileDetail, true),
                        web_detail = ProductDetailNew.ToConvertString(item.WebDetail, true)
                    });
                }
            }
            data.detail_source_list = detail_source_list.ToArray();

            #endregion

            #region 视频与主图

            List<Video_List> videos = new List<Video_List>();
            if (choiceProduct.VideoInfos.IsEmptyAndGreaterThanZero())
            {
                foreach (var item in choiceProduct.VideoInfos)
                {
                    // Videos whose MediaId is zero or negative are not sent.
                    if (item.MediaId > 0)
                    {
                        videos.Add(new Video_List
                        {
                            media_id = item.MediaId,
                            media_type = item.MediaType.ToString(),
                            poster_url = item.PosterUrl
                        });
                    }
                }
            }

            //市场图
            List<Market_Image_List> market_image_list = new List<Market_Image_List>();
            if (choiceProduct.MarketImageList.IsEmptyAndGreaterThanZero())
            {
                foreach (var item in choiceProduct.MarketImageList)
                {
                    // The market image type enum is sent as its numeric value, which the incoming
                    // Mapping compares against 1 and 2.
                    market_image_list.Add(new Market_Image_List { image_type = (long)item.ImageType, url = item.Url });
                }
            }

            // Unlike the other sections, main_image_list is built directly from Images, with no
            // IsEmptyAndGreaterThanZero check.
            data.multimedia = new Multimedia
            {
                main_image_list = choiceProduct.Images.Select(o => o.ImageUri).ToArray(),
                video_list = videos.ToArray(),
                market_image_list = market_image_list.ToArray()
            };
            #endregion

            #region 商品SKU

            List<Product_Sku_List> skus = new List<Product_Sku_List>();
            if (choiceProduct.SkuPriceList.IsEmptyAndGreaterThanZero())
            {
                foreach (var item in choiceProduct.SkuPriceList)
                {
                    List<Sku_Property_List> sku_property_list = new List<Sku_Property_List>();
                    if (item.SkuPropertyList.IsEmptyAndGreaterThanZero())
                    {
                        foreach (var prop in item.SkuPropertyList)
                        {
                            // Blank image URIs are filtered out of image_url_list. If SkuImages is
                            // null, the null-conditional chain leaves image_url_list null rather
                            // than an empty array, and a missing CustomImage leaves sku_image
                            // null.
                            sku_property_list.Add(new Sku_Property_List
                            {
                                image_url_list = prop.SkuImages?.Where(o => !string.IsNullOrWhiteSpace(o?.ImageUri))?.Select(o => o?.ImageUri)?.ToArray(),
                                property_value_id = prop.AttrValueId,
                                sku_image = prop.CustomImage?.ImageUri,
                                property_value_definition_name = prop.CustomAttrValue,
                                sku_property_id = prop.AttrId
                            });
                        }
                    }
                    // Price, status and the four package values are all sent as their ToString
                    // text.
                    skus.Add(new Product_Sku_List
                    {
                        supply_price = item.SupplyPrice.ToString(),
                        sku_code = item.SkuCode,
                        status = item.Status.ToString(),
                        package_weight = item.PackagWeight.ToString(),
                        package_height = item.PackageHeight.ToString(),
                        package_width = item.PackageWidth.ToString(),
                        package_length = item.PackageLength.ToString(),
                        sku_property_list = sku_property_list.ToArray()
                    });
                }
            }
            data.product_sku_list = skus.ToArray();

            #endregion

            #region 包裹信息

            data.package_dto = new Package_Dto
            {
                lot_num = choiceProduct.LotNum,
                package_type = choiceProduct.PackageType,
                product_unit = choiceProduct.UnitID
            };
            // product_id is set only after product_info_dto has been created above, because this
            // assignment writes into that object.
            if (IsEdit)
                data.product_info_dto.product_id = choiceProduct.ProductId;
            #endregion

            return data;
        }

        /// <summary>
        /// Rebuilds the model from a product query response. Response sections that fail the
        /// IsEmptyAndGreaterThanZero check leave the matching model property at its default. The
        /// exception is QualificationStruct, which always receives an array, possibly an empty one.
        /// </summary>
        public static ChoiceProductInfo Mapping(this MiraviaResponse<ChoiceProductQueryResult> miraviaResponse)
        {
            var response = miraviaResponse.Body.one_stop_service_product_dto;
            var choiceProduct = new ChoiceProductInfo();
            if (response.product_info_dto.subject_list.IsEmptyAndGreaterThanZero())
            {
                List<ChoiceProductSubject> subject = new List<ChoiceProductSubject>();
                foreach (var item in response.product_info_dto.subject_list)
                {
                    subject.Add(new ChoiceProductSubject
                    {
                        Locale = item.locale.ToEmun(Locale.en_MY),
                        Subject = item.value
                    });
                }
                choiceProduct.SubjectList = subject;
            }

            choiceProduct.ProductId = response.product_info_dto.product_id;
            choiceProduct.LocaleType = response.product_info_dto.locale.ToEmun(Locale.en_MY);
            // Subject is the subject whose locale matches the product's LocaleType. It is null
            // when SubjectList is null or no subject has that locale.
            choiceProduct.Subject = choiceProduct.SubjectList?.FirstOrDefault(o => o.Locale == choiceProduct.LocaleType)?.Subject;
            choiceProduct.GmtModified = response.product_info_dto.gmt_modified.ToDateTime();
            choiceProduct.GmtCreate = response.product_info_dto.gmt_create.ToDateTime();
            choiceProduct.Currency = "CNY";
            choiceProduct.CategoryId = response.product_info_dto.category_id;

            #region 属性

            if (response.product_property_list.IsEmptyAndGreaterThanZero())
            {
                List<AliProductProperty> attrList = new List<AliProductProperty>();
                List<AliProductCustomProperty> customPropertyList = new List<AliProductCustomProperty>();
                foreach (var item in response.product_property_list)
                {
                    // The sign of attr_name_id separates the two kinds of property written by the
                    // outgoing Mapping. For example, -1 goes to the custom list, 12 goes to the
                    // standard list, and 0 is ignored.
                    if (item.attr_name_id > 0)
                    {
                        attrList.Add(new AliProductProperty(item.attr_name_id, item.attr_value_id, item.attr_value)
                        {
                            AttrValueStart = item.attr_value_start,
                            AttrValueUnit = item.attr_value_unit,
                            AttrValueEnd = item.attr_value_end,
                            AttrName = item.attr_name
                        });
                    }
                    else if (item.attr_name_id < 0)
                    {
                        customPropertyList.Add(new AliProductCustomProperty
                        {
                            Name = item.attr_name,
                            Value = item.attr_value
                        });
                    }
                }
                // Both property collections are wrapped read-only and are assigned together, even
                // when one of them is empty.
                choiceProduct.PropertyList = new ReadOnlyCollection<AliProductProperty>(attrList);
                choiceProduct.CustomPropertyList = new ReadOnlyCollection<AliProductCustomProperty>(customPropertyList);
            }

            #endregion

            #region 文本库

            if (response.detail_source_list.IsEmptyAndGreaterThanZero())
            {
                List<DeTailLocale> details = new List<DeTailLocale>();
                foreach (var item in response.detail_source_list)
                {
                    details.Add(new DeTailLocale
                    {
                        LocaleType = item.locale.ToEmun(Locale.en_MY),
                        WebDetail = ProductDetailNew.CreateInstance(item.web_detail),
                        MobileDetail = ProductDetailNew.CreateInstance(item.mobile_detail)
                    });
                }
                choiceProduct.DetailSourceList = new ReadOnlyCollection<DeTailLocale>(details);
            }

            #endregion

            #region 资质

            // Qualification types that cannot be parsed fall back to imageUrls.
            List<CategoryQualification> categoryQualification = new List<CategoryQualification>();
            if (response.product_ext_dto.aeop_qualification_struct_list.IsEmptyAndGreaterThanZero())
            {
                foreach (var item in response.product_ext_dto.aeop_qualification_struct_list)
                {
                    categoryQualification.Add(new CategoryQualification
                    {
                        Key = item.key,
                        Value = item.value,
                        Type = item.type.ToEmun(CategoryQualificationsType.imageUrls)
                    });
                }
            }
            choiceProduct.QualificationStruct = categoryQualification.ToArray();

            #endregion

            #region 行业

            if (response.product_ext_dto.special_product_type_list.IsEmptyAndGreaterThanZero())
            {
                // Each integer string written by the outgoing Mapping is parsed back; unrecognised
                // values become SpecialProductType.Unknow.
                choiceProduct.SpecialProductTypeList = response.product_ext_dto.special_product_type_list.Select(o => o.ToEmun(SpecialProductType.Unknow)).ToList();
            }

            #endregion

            choiceProduct.MsrEuId = response.product_ext_dto.msr_eu_id.ToString();
            choiceProduct.SizeChartId = response.product_ext_dto.size_chart_id;
            // An unrecognised product_type falls back to JIT.
            choiceProduct.ProductType = response.product_ext_dto.product_type.ToEmun(ProductStockType.JIT);

            #region 包裹信息

            {
                // Defaults when package values are missing or unparsable: lot_num becomes 0,
                // product_unit becomes 0, and package_type becomes false.
                choiceProduct.LotNum = response.package_dto.lot_num.GetValueOrDefault();
                choiceProduct.UnitID = response.package_dto.product_unit.ToInt32(0);
                choiceProduct.PackageType = response.package_dto.package_type.ToBoolean(false);
            }

            #endregion

            #region 主多媒体信息

            if (response.multimedia.main_image_list.IsEmptyAndGreaterThanZero())
            {
                // Each main image URL is wrapped with AliProductImage.Create, in response order.
                choiceProduct.Images = response.multimedia.main_image_list.Select(o => AliProductImage.Create(o)).ToArray();
            }

            #region 市场图

            if (response.multimedia.market_image_list.IsEmptyAndGreaterThanZero())
            {
                // The result always has exactly two entries, square first and then rectangular,
                // whether or not the response holds both types. For example, a list containing
                // only types 2 and 3 yields a square entry with that URL and a rectangular entry
                // with no Url, and type 3 is ignored.
                List<ChoiceMarketImageInfo> marketConverImageInfos = new List<ChoiceMarketImageInfo>();

                // Marketplace image_type 1 is mapped to rectangular and image_type 2 to square. Only
                // the first entry of each type is used.
                var rectangularImage = response.multimedia.market_image_list.FirstOrDefault(o => o.image_type == 1);

                var squareImage = response.multimedia.market_image_list.FirstOrDefault(o => o.image_type == 2);

                ChoiceMarketImageInfo squareInfo = new ChoiceMarketImageInfo { ImageType = ChoiceMarketImageType.square };
                ChoiceMarketImageInfo rectangularInfo = new ChoiceMarketImageInfo { ImageType = ChoiceMarketImageType.rectangular };
                if ((squareImage != null))
                {
                    squareInfo.Url = squareImage.url;
                }
                marketConverImageInfos.Add(squareInfo);
                if ((rectangularImage != null))
                {
                    rectangularInfo.Url = rectangularImage.url;
                }
                marketConverImageInfos.Add(rectangularInfo);
                choiceProduct.MarketImageList = marketConverImageInfos.ToArray();
            }

            #endregion

            #region 视频

            if (response.multimedia.video_list.IsEmptyAndGreaterThanZero())
            {
                List<ChoiceProductVideoInfo> videos = new List<ChoiceProductVideoInfo>();
                foreach (var item in response.multimedia.video_list)
                {
                    videos.Add(new ChoiceProductVideoInfo
                    {
                        MediaId = item.media_id,
                        MediaType = item.media_type.ToEmun(ProductMediaType.MAIN_IMAGE_VIDEO),
                        PosterUrl = item.poster_url
                    });
                }
                choiceProduct.VideoInfos = videos.ToArray();
            }

            #endregion

            #endregion

            #region SKU信息

            // These package-level values act as fallbacks for any SKU whose own value parses to 0.
            // For example, if a SKU has no package_weight and gross_weight is "1.5", its
            // PackagWeight becomes 1.5.
            var gross_weight = response.package_dto.gross_weight.ToDouble(0);
            var package_length = response.package_dto.package_length.ToDouble(0);
            var package_width = response.package_dto.package_width.ToDouble(0);
            var package_height = response.package_dto.package_height.ToDouble(0);

            if (response.product_sku_list.IsEmptyAndGreaterThanZero())
            {
                // skuProperties is shared across every SKU in the loop. Each distinct (AttrId,
                // AttrValueId) pair gets one AliProductSkuProperty instance, which is reused by
                // every SKU that carries that pair.
                List<AliProductSkuProperty> skuProperties = new List<AliProductSkuProperty>();
                List<ChoiceProductSkuPrice> skus = new List<ChoiceProductSkuPrice>();
                foreach (var item in response.product_sku_list)
                {
                    List<AliProductSkuProperty> attrs = new List<AliProductSkuProperty>();
                    List<string> attrStrs = new List<string>();
                    // A SKU with a null sku_property_list still produces a price entry, with no
                    // attributes and an empty PricePropertsy.
                    if (item.sku_property_list != null)
                    {
                        foreach (var attr in item.sku_property_list)
                        {
                            var attrValueId = attr.property_value_id;
                            var attrId = attr.sku_property_id;
                            // This looks up an instance for the same attribute and value already
                            // created by an earlier SKU; otherwise a new one is created and
                            // registered in skuProperties.
                            var skuProp = skuProperties.FirstOrDefault(p => p.AttrId == attrId && p.AttrValueId == attrValueId);
                            if (skuProp == null)
                            {
                                skuProp = new AliProductSkuProperty(attrId, attrValueId);
                                attrs.Add(skuProp);
                                skuProperties.Add(skuProp);
                            }
                            else
                            {
                                attrs.Add(skuProp);
                            }
                            // These assignments run for reused instances too. When several SKUs
                            // share a property, the CustomAttrValue and CustomImage from the last
                            // SKU processed are the ones kept.
                            skuProp.CustomAttrValue = attr.property_value_definition_name;
                            // The query string is removed from the SKU image URL before it is
                            // wrapped as an image.
                            skuProp.CustomImage = AliProductImage.Create(RemoveUrlQueryString(attr.sku_image));
                            // Builds display text in the form "name:value" for each attribute. The
                            // entries are joined with CRLF into PricePropertsy below.
                            attrStrs.Add($"{attr.sku_property_name}:{attr.sku_property_value}");
                        }
                    }
                    // The SKU is added to the list before its fields are set. This works because
                    // the list holds the same object that the following lines update.
                    var sku = new ChoiceProductSkuPrice(attrs);
                    skus.Add(sku);
                    sku.SupplyPrice = item.supply_price.ToDouble(0);
                    sku.SkuCode = item.sku_code;
                    sku.PackagWeight = item.package_weight.ToDouble(0);
                    // Each package dimension parses to 0 when missing or unparsable, and only then
                    // takes the package-level value read earlier.
                    if (sku.PackagWeight == 0) { sku.PackagWeight = gross_weight; }
                    sku.PackageLength = item.package_length.ToDouble(0);
                    if (sku.PackageLength == 0) { sku.PackageLength = package_length; }
                    sku.PackageWidth = item.package_width.ToDouble(0);
                    if (sku.PackageWidth == 0) { sku.PackageWidth = package_width; }
                    sku.PackageHeight = item.package_height.ToDouble(0);
                    if (sku.PackageHeight == 0) { sku.PackageHeight = package_height; }
                    // A missing sku_id becomes 0, and an unknown status becomes active.
                    sku.SkuId = item.sku_id.GetValueOrDefault();
                    sku.Status = item.status.ToEmun(ProductSkuStatus.active);
                    sku.PricePropertsy = string.Join("\r\n", attrStrs);
                }
                // Like the property lists, both SKU collections are assigned only when
                // product_sku_list passes the check, and both are wrapped read-only.
                choiceProduct.SkuPropertyList = new ReadOnlyCollection<AliProductSkuProperty>(skuProperties);
                choiceProduct.SkuPriceList = new ReadOnlyCollection<ChoiceProductSkuPrice>(skus);
            }

            #endregion

            return choiceProduct;
        }

        /// <summary>
        /// Returns the URL cut at its last '?'. For example, "a.jpg?w=100" becomes "a.jpg". Null,
        /// blank, or URLs with no '?' are returned unchanged.
        /// </summary>
        private static string RemoveUrlQueryString(string imageUrl)
        {
            if (!string.IsNullOrWhiteSpace(imageUrl))
            {
                var i = imageUrl.LastIndexOf('?');
                if (i != -1)
                {
                    return imageUrl.Substring(0, i);
                }
            }
            return imageUrl;
        }

        /// <summary>
        /// Flattens a stock query result into one ChoiceProductStocks per SKU, each holding its
        /// warehouse stock entries in response order. The result is an empty array when
        /// product_sku_stock_list fails the IsEmptyAndGreaterThanZero check.
        /// </summary>
        public static ChoiceProductStocks[] Mapping(this ChoiceProductStocksQueryResult miraviaResponse)
        {
            List<ChoiceProductStocks> warehouseStocks = new List<ChoiceProductStocks>();
            if (miraviaResponse.product_sku_stock_list.IsEmptyAndGreaterThanZero())
            {
                foreach (var item in miraviaResponse.product_sku_stock_list)
                {
                    List<ProductSkuWarehouseStocks> productStocks = new List<ProductSkuWarehouseStocks>();
                    // Each warehouse entry is copied field by field, so quantity, code, name and
                    // type stay exactly as the response returned them.
                    foreach (var stock in item.sku_warehouse_stock_list)
                    {
                        productStocks.Add(new ProductSkuWarehouseStocks
                        {
                            SellableQuantity = stock.sellable_quantity,
                            WarehouseCode = stock.warehouse_code,
                            WarehouseName = stock.warehouse_name,
                            WarehouseType = stock.warehouse_type
                        });
                    }
                    warehouseStocks.Add(new ChoiceProductStocks
                    {
                        SkuId = item.sku_id,
                        SkuWarehouseStocks = productStocks.ToArray()
                    });
                }
            }
            return warehouseStocks.ToArray();
        }

    }
}
