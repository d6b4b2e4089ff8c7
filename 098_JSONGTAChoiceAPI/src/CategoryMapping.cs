/*
 * Converts response objects from the Qimen cloud AliExpress API into the program's own entities:
 * categories, category qualifications, category attributes, car-model data and EU
 * responsible-person info. Each public Mapping overload is an extension method on one response
 * type. It checks the nested lists, copies fields into new entity objects and returns an array,
 * list, read-only collection or null. Category overloads parse a JSON Names string into a
 * language-to-name dictionary. Attribute mapping goes through private helpers that pick a concrete
 * AliProductAttribute2 subclass for each attribute and build its values, units and names. The
 * class holds no fields, so the overloads share no state and can be called in any order.
 */
using JSON.GTA.Ali.Entity;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using JSON.GTA.BasicLibrary;

namespace JSON.GTA.Choice.API
{
    /// <summary>
    /// Callers write response.Mapping(...), and the compiler picks the overload by the response
    /// type. Overloads differ in what they return for an empty result: some return null, some an
    /// empty collection, so check each before relying on it.
    /// </summary>
    public static class CategoryMapping
    {
        /// <summary>
        /// 根据类目id获取速卖通类目信息。
        /// </summary>
        /// <param name="response"></param>
        /// <returns></returns>
        public static AliProductCategory Mapping(this QimenCloud.Api.scene6h9hgk3463.Response.AliexpressCategoryGetpostcategorybyidResponse response, long parentId)
        {
            // Returns null in two cases: when the response is null, and when its category list is
            // missing or empty.
            if (response != null)
            {
                // Comparing the nullable result of ?.Any() with true treats a null Result or a
                // null list the same as an empty list.
                if (response.Result?.AeopPostCategoryList?.Any() == true)
                {
                    var list = response.Result.AeopPostCategoryList;
                    // Every non-null item is mapped into this list, but the method hands back only
                    // the first one.
                    List<AliProductCategory> ret = new List<AliProductCategory>();
                    foreach (var item in list)
                    {
                        if (item != null)
                        {
                            // ParentCategoryId comes from the caller's parentId argument, not from
                            // the response, so the caller must pass the parent of the category it
                            // asked for.
                            var category = new AliProductCategory()
                            {
                                ID = item.Id,
                                Level = item.Level.ToInt32(0),
                                Isleaf = item.Isleaf,
                                Features = item.Features,
                                ParentCategoryId = parentId,
                            };
                            // Names holds a JSON object keyed by language. Each child of a JObject
                            // is a JProperty, and each one becomes one entry in category.Names.
                            // For example {"zh":"服装","en":"Apparel"} gives Names["zh"]="服装" and
                            // Names["en"]="Apparel". If Names is null or not valid JSON,
                            // DeserializeObject throws and the whole mapping fails.
                            foreach (var ns in JsonConvert.DeserializeObject<JObject>(item.Names).Children().ToList())
                            {
                                if (ns is JProperty jobj)
                                {
                                    string lang = jobj.Name;
                                    // Value.ToString() turns the property's JSON value into text,
                                    // so a non-string value is stored in its textual form.
                                    string langValue = jobj.Value.ToString();
                                    category.Names.Add(lang, langValue);
                                }
                            }
                            ret.Add(category);
                        }
                    }
                    // FirstOrDefault returns null when every item in the list was null, so a
                    // non-empty response can still produce null.
                    return ret.FirstOrDefault();
                }
            }
            return null;
        }
        /// <summary>
        /// 获取类目下的资质信息
        /// </summary>
        /// <param name="response"></param>
        /// <returns></returns>
        public static CategoryQualification[] Mapping(this QimenCloud.Api.scene6h9hgk3463.Response.AliexpressCategoryQualificationsListResponse response)
        {
            // Returns null when Support is false. The response itself and QualificationModuleList
            // are used without a null check, so both must be non-null when Support is true.
            if (response.Support)
            {
                var result = new List<CategoryQualification>();
                foreach (var item in response.QualificationModuleList)
                {
                    // The type string is converted with ToEmun, with
                    // CategoryQualificationsType.Text passed in as its second argument.
                    result.Add(new CategoryQualification
                    {
                        Key = item.Key,
                        Label = item.Label,
                        Required = item.Required,
                        Tips = item.Tips,
                        Type = item.Type.ToEmun(CategoryQualificationsType.Text),
                    });
                }
                // The array is returned only when IsEmptyAndGreaterThanZero holds for the built
                // list; otherwise control falls through to the null return below.
                if (result.IsEmptyAndGreaterThanZero())
                {
                    return result.ToArray();
                }
            }
            return null;
        }


        /// <summary>
        /// 获取速卖通类目树列表，输入为一级类目id，并获取其子类目
        /// </summary>
        /// <param name="response"></param>
        /// <param name="cateId">传入一级类目id时，可获得其下级子类目信息</param>
        /// <returns></returns>
        public static AliProductCategory[] Mapping(this QimenCloud.Api.scene6h9hgk3463.Response.AliexpressCategoryTreeListResponse response, long cateId)
        {
            // Same null handling as the category-by-id overload: null is returned for a null
            // response and for a missing or empty list.
            if (response != null)
            {
                // Unlike the category-by-id response, this response carries AeopPostCategoryList
                // directly rather than under Result.
                if (response.AeopPostCategoryList?.Any() == true)
                {
                    var list = response.AeopPostCategoryList;
                    List<AliProductCategory> ret = new List<AliProductCategory>();
                    foreach (var item in list)
                    {
                        if (item != null)
                        {
                            // Every returned child gets the cateId argument as its
                            // ParentCategoryId. A tree request for a first-level id therefore
                            // yields children that all point back to that id.
                            var category = new AliProductCategory()
                            {
                                ID = item.Id,
                                Level = item.Level.ToInt32(0),
                                Isleaf = item.Isleaf,
                                ParentCategoryId = cateId,
                                Features = item.Features,
                            };
                            // Names is parsed the same way as in the category-by-id overload, and
                            // a null or malformed Names string throws here as well.
                            foreach (var ns in JsonConvert.DeserializeObject<JObject>(item.Names).Children().ToList())
                            {
                                if (ns is JProperty jobj)
                                {
                                    string lang = jobj.Name;
                                    string langValue = jobj.Value.ToString();
                                    category.Names.Add(lang, langValue);
                                }
                            }
                            ret.Add(category);
                        }
                    }
                    // Every non-null item is returned, in response order, unlike the
                    // category-by-id overload, which keeps only the first.
                    return ret.ToArray();
                }
            }
            return null;
        }

        /// <summary>
        /// 根据类目id,获取该类目下的所有子类目Id
        /// </summary>
        /// <param name="response"></param>
        /// <returns></returns>
        public static AliProductCategory[] Mapping(this QimenCloud.Api.scene6h9hgk3463.Response.AliexpressCategoryGetchildrenpostcateResponse response)
        {
            // Returns null when the response is null or its Result list is missing or empty.
            if (response != null)
            {
                if (response.Result?.AeopPostCategoryList?.Any() == true)
                {
                    var list = response.Result.AeopPostCategoryList;
                    List<AliProductCategory> ret = new List<AliProductCategory>();
                    foreach (var item in list)
                    {
                        if (item != null)
                        {
                            // This overload takes no parent argument and does not copy Features,
                            // so the mapped categories leave Features at whatever the constructor
                            // sets.
                            var category = new AliProductCategory()
                            {
                                ID = item.Id,
                                Level = item.Level.ToInt32(0),
                                Isleaf = item.Isleaf,
                                ParentCategoryId= item.Id,//将子级的Id赋给父级ParentCategoryId,以便后续逻辑
                            };
                            // The Names JSON must parse here too; one bad entry throws and aborts
                            // the whole array.
                            foreach (var ns in JsonConvert.DeserializeObject<JObject>(item.Names).Children().ToList())
                            {
                                if (ns is JProperty jobj)
                                {
                                    string lang = jobj.Name;
                                    string langValue = jobj.Value.ToString();
                                    category.Names.Add(lang, langValue);
                                }
                            }
                            ret.Add(category);
                        }
                    }
                    return ret.ToArray();
                }
            }
            return null;
        }
        /// <summary>
        /// 查询类目下类目属性及类目的分级填写信息
        /// </summary>
        /// <param name="response"></param>
        /// <param name="cateId"></param>
        /// <returns></returns>
        public static AliProductAttribute2[] Mapping(this QimenCloud.Api.scene6h9hgk3463.Response.AliexpressCategoryGetchildattributesresultbypostResponse response, long cateId)
        {
            // Missing attributes yield an empty array rather than null, so callers can iterate the
            // result without a null check.
            if (response != null)
            {
                if (response.Result?.Attributes?.Any() == true)
                {
                    // cateId is passed through so that car-cascade attributes can record their
                    // category.
                    return AliProductAttributes(response.Result.Attributes, cateId);
                }
            }
            return new AliProductAttribute2[0];
        }


        /// <summary>
        /// Maps the category-forecast response. Each entry of CategorySuitabilityList is itself a
        /// JSON string that must be parsed.
        /// </summary>
        public static List<AliProductCategory> Mapping(this QimenCloud.Api.scene6h9hgk3463.Response.AliexpressPostproductRedefiningCategoryForecastResponse response)
        {
            // The list is created up front, so a null response or an empty forecast returns an
            // empty list, never null.
            List<AliProductCategory> list = new List<AliProductCategory>();
            if (response != null)
            {
                // If Result is null the whole expression is null, which does not equal true, so
                // the loop is skipped.
                if (response.Result?.CategorySuitabilityList.IsEmptyAndGreaterThanZero() == true)
                {
                    foreach (var item in response.Result.CategorySuitabilityList)
                    {
                        // JObject.Parse throws on an entry that is not a JSON object, and that
                        // aborts the whole mapping.
                        var categoryJson = JObject.Parse(item);
                        // Level is the number of ids in categoryIdPath, so a path of three ids
                        // gives Level 3. Every entry must contain that array, because Count is
                        // read on it directly. Isleaf is always set to true for forecast results.
                        var cate = new AliProductCategory()
                        {
                            ID = categoryJson.Value<long>("categoryId"),
                            Isleaf = true,
                            Level = categoryJson.Value<JArray>("categoryIdPath").Count,
                        };
                        // Names is replaced with a fresh dictionary keyed "cn" and "en". The
                        // attribute helpers in this class key names as "zh" and "en" instead.
                        cate.Names = new Dictionary<string, string>();
                        cate.Names.Add("cn", categoryJson.Value<string>("cnName"));
                        cate.Names.Add("en", categoryJson.Value<string>("name"));
                        list.Add(cate);
                    }
                }
            }

            return list;
        }

        /// <summary>
        /// The output array has exactly one slot per input attribute, and slot i always holds the
        /// mapping of result[i], so the order is preserved.
        /// </summary>
        private static AliProductAttribute2[] AliProductAttributes(List<QimenCloud.Api.scene6h9hgk3463.Response.AliexpressCategoryGetchildattributesresultbypostResponse.AeopAttributeDtoDomain> result, long cateId)
        {
            AliProductAttribute2[] attributes = new AliProductAttribute2[result.Count];
            for (var i = 0; i < attributes.Length; i++)
            {
                var attribute = result[i];

                // If AttributeShowTypeValue does not parse, TryParse leaves the enum at its
                // default value, and the switch below then treats that value like any other. This
                // overload of TryParse is case-sensitive.
                Enum.TryParse(attribute.AttributeShowTypeValue, out AliProductAttributeShowTypes aliProductAttributeShowType);
                bool isVisible = attribute.Visible;
                bool isKeyAttribute = attribute.KeyAttribute;
                long attributeId = attribute.Id;
                // Values are built for every attribute, even for kinds that do not take them, such
                // as input and interval attributes.
                var attributeValues = GetAttributeValueList(attribute.Values);
                // The attribute's Names JSON must be present and valid. A missing "zh" or "en" key
                // gives a null name rather than an error.
                var jobjNames = JsonConvert.DeserializeObject<JObject>(attribute.Names);
                AliNames2 attributeNames = GetAttributeNames(jobjNames.Value<string>("zh"), jobjNames.Value<string>("en"));
                string inputType = attribute.InputType;
                bool isRequired = attribute.Required;



                // The SKU check comes first: a SKU attribute becomes AliProductAttribute2ForSku
                // even if its Features or its show type would otherwise select another class.
                if (attribute.Sku)
                {
                    //specialIdentify会影响某些特殊属性是否可编辑的标识
                    int specialIdentify = (int)attribute.Spec;
                    //是否支持自定义名称
                    bool customName = attribute.CustomizedName;
                    //是否支持自定义图片
                    bool customPic = attribute.CustomizedPic;
                    //SKU属性类型标识 color颜色|size尺寸
                    string skuStyleValue = attribute.SkuStyleValue;

                    // SKU attributes keep the parsed show type and their value list, and add the
                    // SKU-only flags read above.
                    attributes[i] = new AliProductAttribute2ForSku(attributeId, attributeNames, aliProductAttributeShowType, inputType, isKeyAttribute, isRequired, isVisible, attributeValues, specialIdentify, customName, customPic, skuStyleValue);
                }
                else
                {
                    //特殊属性是否展开二级属性
                    if (!string.IsNullOrWhiteSpace(attribute.Features) && JObject.Parse(attribute.Features).Value<string>("AE_FEATURE_car_cascade_property") == "1")
                    {
                        // Reached when Features parses as JSON and its
                        // AE_FEATURE_car_cascade_property entry equals the string "1". The show
                        // type is forced to CarCascade whatever was parsed, no value list is
                        // passed, and the cateId argument is stored on the attribute.
                        attributes[i] = new AliProductAttribute2ForCarCascade(attributeId, attributeNames, AliProductAttributeShowTypes.CarCascade, inputType, isKeyAttribute, isRequired, isVisible)
                        {
                            CategoryId = cateId
                        };
                    }
                    else
                    {
                        // An optional attribute is made required when its Features text is not
                        // blank once braces are removed and contains AE_FEATURE_PRequireStrategy.
                        // This is a substring test, not a JSON parse. Features of "{}" strips to
                        // empty, so the attribute stays optional.
                        if (!isRequired && !string.IsNullOrWhiteSpace(attribute.Features?.Replace("{", "").Replace("}", "")) && attribute.Features.Contains("AE_FEATURE_PRequireStrategy"))
                        {
                            // The changed isRequired value reaches only the constructors in the
                            // switch below; SKU and car-cascade attributes never pass through this
                            // step.
                            isRequired = true;
                        }
                        // The parsed show type picks the subclass. List, check-box and group kinds
                        // receive the value list, while input and interval kinds receive the unit
                        // list instead.
                        switch (aliProductAttributeShowType)
                        {
                            case AliProductAttributeShowTypes.ListBox:
                                // ListBox is the only kind that also receives SupportEnumInput.
                                attributes[i] = new AliProductAttribute2ForListBox(attributeId, attributeNames, aliProductAttributeShowType, inputType, isKeyAttribute, isRequired, isVisible, attributeValues, attribute.SupportEnumInput);
                                break;
                            case AliProductAttributeShowTypes.Input:
                            // Input, SingleInput and MultiInput share one class and differ only in
                            // the show type they store.
                            case AliProductAttributeShowTypes.SingleInput:
                            case AliProductAttributeShowTypes.MultiInput:
                                attributes[i] = new AliProductAttribute2ForInput(attributeId, attributeNames, aliProductAttributeShowType, inputType, isKeyAttribute, isRequired, isVisible, GetAttributeUnits(attribute.Units));
                                break;
                            case AliProductAttributeShowTypes.CheckBox:
                                attributes[i] = new AliProductAttribute2ForCheckBox(attributeId, attributeNames, aliProductAttributeShowType, inputType, isKeyAttribute, isRequired, isVisible, attributeValues);
                                break;
                            case AliProductAttributeShowTypes.Interval:
                                // Interval attributes get the same unit list as input attributes,
                                // and no value list.
                                attributes[i] = new AliProductAttribute2ForInterval(attributeId, attributeNames, aliProductAttributeShowType, inputType, isKeyAttribute, isRequired, isVisible, GetAttributeUnits(attribute.Units));
                                break;
                            case AliProductAttributeShowTypes.GroupTable:
                                attributes[i] = new AliProductAttribute2ForGroupTable(attributeId, attributeNames, aliProductAttributeShowType, inputType, isKeyAttribute, isRequired, isVisible, attributeValues);
                                break;
                            case AliProductAttributeShowTypes.GroupItem:
                                attributes[i] = new AliProductAttribute2ForGroupItem(attributeId, attributeNames, aliProductAttributeShowType, inputType, isKeyAttribute, isRequired, isVisible, attributeValues);
                                break;
                            default:
                                // Any show type not listed above, including the default value left
                                // by a failed parse, becomes the unknown class with no values or
                                // units.
                                attributes[i] = new AliProductAttribute2ForUnknown(attributeId, attributeNames, aliProductAttributeShowType, inputType, isKeyAttribute, isRequired, isVisible);
                                break;
                        }
                    }


                }
            }
            // Every slot has been filled by one of the branches, so the array holds no null
            // entries.
            return attributes;
        }


        /// <summary>
        /// Returns null for a null or empty unit list, so input and interval attributes can carry a
        /// null unit list.
        /// </summary>
        private static IList<AliProductAttributeUnit2> GetAttributeUnits(List<QimenCloud.Api.scene6h9hgk3463.Response.AliexpressCategoryGetchildattributesresultbypostResponse.AeopUnitDomain> unitInfos)
        {
            if (unitInfos != null && unitInfos.Any())
            {
                List<AliProductAttributeUnit2> units = new List<AliProductAttributeUnit2>(unitInfos.Count());
                // Each unit keeps its Rate and UnitName, in the order the response gives them.
                units.AddRange(unitInfos.Select(unit => new AliProductAttributeUnit2(unit.Rate, unit.UnitName)));
                return units;
            }
            return null;
        }


        /// <summary>
        /// Returns null for a null or empty value list; otherwise it returns one entry per input
        /// value, in input order.
        /// </summary>
        private static List<AliProductAttributeValue2> GetAttributeValueList(List<QimenCloud.Api.scene6h9hgk3463.Response.AliexpressCategoryGetchildattributesresultbypostResponse.AeopAttrValueDtoDomain> valueInfos)
        {
            if (valueInfos != null && valueInfos.Any())
            {
                List<AliProductAttributeValue2> valueList = new List<AliProductAttributeValue2>();
                for (int i = 0; i < valueInfos.Count(); i++)
                {
                    // ElementAt(i) and the indexer valueInfos[i] read the same element of the
                    // list.
                    var valueId = valueInfos.ElementAt(i).Id;
                    var names = valueInfos[i].Names;
                    // A value with no Names still gets an entry, so the output count always
                    // matches the input count.
                    if (!string.IsNullOrEmpty(names))
                    {
                        var jobjNames = JsonConvert.DeserializeObject<JObject>(names);
                        AliNames2 attributeValueNames = GetAttributeNames(jobjNames.Value<string>("zh"), jobjNames.Value<string>("en"));
                        valueList.Add(new AliProductAttributeValue2(valueId, attributeValueNames) { HasSubAttr = valueInfos[i].HasSubAttr });
                    }
                    else
                    {
                        // The fallback names are built from the value id. Id 123, for example,
                        // gives zh "未知-123" and en "unknown-123".
                        AliNames2 ufValueNames = GetAttributeNames($"未知-{valueId}", $"unknown-{valueId}");
                        valueList.Add(new AliProductAttributeValue2(valueId, ufValueNames) { HasSubAttr = valueInfos[i].HasSubAttr });
                    }
                }
                return valueList;
            }
            return null;
        }
        /// <summary>
        /// Always builds exactly the two keys "zh" and "en". A null name is stored as a null value,
        /// because a Dictionary accepts null values.
        /// </summary>
        private static AliNames2 GetAttributeNames(string cnName, string enName)
        {
            var names = new Dictionary<string, string>()
            {
                { "zh",cnName },
                {"en",enName },
            };
            return new AliNames2(names);
        }
        /// <summary>
        /// 获得速卖通车型品牌信息。一级接口。
        /// </summary>
        public static CarmodelBrandData[] Mapping(this QimenCloud.Api.scene6h9hgk3463.Response.AliexpressCarmodelGetBrandResponse aliexpressCarmodelGet)
        {
            // Result and Data are read without a null check. An empty Data list gives an empty
            // array.
            var list = new List<CarmodelBrandData>();
            if (aliexpressCarmodelGet.Result.Data.IsEmptyAndGreaterThanZero())
            {
                foreach (var item in aliexpressCarmodelGet.Result.Data)
                {
                    /* 输入输出对象转换：输出对象转换为输入对象 */
                    list.Add(new CarmodelBrandData()
                    {
                        BrandId = item.BrandId,//车型品牌ID
                        BrandLogoID = item.BrandLogoID,//品牌标
                        BrandName = item.BrandName,//车型品牌名
                    });
                }
            }
            // Returns an array even when nothing was mapped, so callers get an empty array rather
            // than null.
            return list.ToArray();
        }

        /// <summary>
        /// 获得速卖通国家代码信息.一级接口。
        /// </summary>
        public static CarmodelCountryData[] Mapping(this QimenCloud.Api.scene6h9hgk3463.Response.AliexpressCarmodelGetCountryResponse aliexpressCarmodelGet)
        {
            // Follows the same pattern as the brand overload: Result must be non-null, and an
            // empty Data list gives an empty array.
            var list = new List<CarmodelCountryData>();
            if (aliexpressCarmodelGet.Result.Data.IsEmptyAndGreaterThanZero())
            {
                foreach (var item in aliexpressCarmodelGet.Result.Data)
                {
                    /* 输入输出对象转换：输出对象转换为输入对象 */
                    list.Add(new CarmodelCountryData()
                    {
                        CountryCode = item.CountryCode,//国家代码
                        Usage = item.Usage,//国家是否使用左右驾
                        CountryName = item.CountryName,//英文国家说明
                    });
                }
            }
            // As with brands, the result is an array, possibly empty, never null.
            return list.ToArray();
        }

        /// <summary>
        /// Maps the car-model article response. A null Result or an empty DataSourceList gives an
        /// empty array.
        /// </summary>
        public static CarmodelArticleDataSource[] Mapping(this QimenCloud.Api.scene6h9hgk3463.Response.AliexpressCarmodelGetArticleResponse aliexpressCarmodelGet)
        {
            var list = new List<CarmodelArticleDataSource>();
            // Result is null-checked here, unlike the other car-model overloads.
            if (aliexpressCarmodelGet.Result?.DataSourceList.IsEmptyAndGreaterThanZero() == true)
            {
                foreach (var item in aliexpressCarmodelGet.Result.DataSourceList)
                {
                    // If an item has no ArticleCriteria, the ?. leaves ArticleCriteria null
                    // instead of calling ToArray, so that property can be null while the item is
                    // still mapped.
                    list.Add(new CarmodelArticleDataSource()
                    {
                        /* 输入输出对象转换：输出对象转换为输入对象 */
                        ArticleCriteria = item.ArticleCriteria?.Select(i => new CarmodelGetArticleArticleCriteria()
                        {
                            /* 输入输出对象转换：输出对象转换为输入对象 */
                            CriteriaAbbrDescription = i.CriteriaAbbrDescription,
                            CriteriaDescription = i.CriteriaDescription,
                            CriteriaId = i.CriteriaId,
                            CriteriaType = i.CriteriaType,
                            CriteriaUnitDescription = i.CriteriaUnitDescription,
                            SuccessorCriteriaId = i.SuccessorCriteriaId,
                            FormattedValue = i.FormattedValue,
                            ImmediateDisplay = i.ImmediateDisplay,
                            Interval = i.Interval,
                            Mandatory = i.Mandatory,
                            MatchesSearchQuery = i.MatchesSearchQuery,
                            RawValue = i.RawValue
                        }).ToArray(),//汽车查询条件信息
                        ArticleNumber = item.ArticleNumber,//物料号
                        ArticleStatusDescription = item.ArticleStatusDescription,//物料状态描述
                        ArticleStatusId = item.ArticleStatusId,//物料状态
                        GenericArticleDescription = item.GenericArticleDescription,//物料名或件类型名
                        GenericArticleId = item.GenericArticleId,//物料名或件类型ID
                        Gtin = item.Gtin,//欧洲件通用编码
                        ImageUrl = item.ImageUrl,//配件图片
                        LegacyArticleId = item.LegacyArticleId,//配件原始编码，由总部定的
                        MfrId = item.MfrId,//制造商编码
                        MfrName = item.MfrName,//制造商姓名
                        OemNumber = item.OemNumber,//原始设备制造商编号
                    });
                }
            }
            return list.ToArray();
        }

        /// <summary>
        /// 车型的分级接口
        /// </summary>
        public static CarmodelFindbytecidDatum[] Mapping(this QimenCloud.Api.scene6h9hgk3463.Response.AliexpressCarmodelFindbytecidResponse aliexpressCarmodelGet)
        {
            // Result and Data must be non-null. An empty Data list gives an empty array.
            var list = new List<CarmodelFindbytecidDatum>();
            if (aliexpressCarmodelGet.Result.Data.IsEmptyAndGreaterThanZero())
            {
                // Each field is copied as is; CarType needs no conversion here, unlike in the
                // findbytecids overload below.
                foreach (var item in aliexpressCarmodelGet.Result.Data)
                {
                    /* 输入输出对象转换：输出对象转换为输入对象 */
                    list.Add(new CarmodelFindbytecidDatum()
                    {
                        Country = item.Country,
                        Trim = item.Trim,
                        Year = item.Year,
                        Afid = item.Afid,
                        Engine = item.Engine,
                        Make = item.Make,
                        Model = item.Model,
                        CarType = item.CarType
                    });
                }
            }
            return list.ToArray();
        }

        /// <summary>
        /// 按照车型的类目ID查询过量包含的车型树
        /// </summary>
        public static CarmodelFindbytecidsDataSourceList[] Mapping(this QimenCloud.Api.scene6h9hgk3463.Response.AliexpressCarmodelFindbytecidsResponse aliexpressCarmodelGet)
        {
            // Result and DataSourceList are read without a null check; an empty list gives an
            // empty array.
            var list = new List<CarmodelFindbytecidsDataSourceList>();
            if (aliexpressCarmodelGet.Result.DataSourceList.IsEmptyAndGreaterThanZero())
            {
                // Maps the same car-model fields as the findbytecid overload, one entry per
                // data-source item.
                foreach (var item in aliexpressCarmodelGet.Result.DataSourceList)
                {
                    /* 输入输出对象转换：输出对象转换为输入对象 */
                    list.Add(new CarmodelFindbytecidsDataSourceList()
                    {
                        Country = item.Country,
                        Trim = item.Trim,
                        Year = item.Year,
                        Afid = item.Afid,
                        Engine = item.Engine,
                        Make = item.Make,
                        Model = item.Model,
                        CarType = item.CarType.ToInt64().GetValueOrDefault()
                    });
                }
            }
            return list.ToArray();
        }
        /// <summary>
        /// 获取商品所属类目下必须要填写的车级属性(一级库存属性)的节点树。
        /// </summary>
        /// <param name="aliexpressCarmodelGet"></param>
        /// <returns></returns>
        public static ReadOnlyCollection<CarCascadeData> Mapping(this QimenCloud.Api.scene6h9hgk3463.Response.AliexpressCarmodelFindlistbyproductidResponse aliexpressCarmodelGet)
        {
            // The full null-conditional chain means a null response, Result or Data gives an empty
            // read-only collection rather than an exception.
            var list = new List<CarCascadeData>();
            if (aliexpressCarmodelGet?.Result?.Data?.IsEmptyAndGreaterThanZero() == true)
            {
                // Fields map the same way as in the findbytecids overload, including the CarType
                // conversion to long.
                foreach (var item in aliexpressCarmodelGet.Result.Data)
                {
                    /* 输入输出对象转换：输出对象转换为输入对象 */
                    list.Add(new CarCascadeData()
                    {
                        Country = item.Country,
                        Trim = item.Trim,
                        Year = item.Year,
                        Afid = item.Afid,
                        Engine = item.Engine,
                        Make = item.Make,
                        Model = item.Model,
                        CarType = item.CarType.ToInt64().GetValueOrDefault()
                    });
                }
            }
            // AsReadOnly wraps the list itself, so callers cannot add or remove entries through
            // the returned collection.
            return list.AsReadOnly();
        }
        /// <summary>
        /// An info object carrying the category id and the Support flag is always returned, never
        /// null. The response itself is used without a null check.
        /// </summary>
        public static ProductMsrEuInfo Mapping(this QimenCloud.Api.scene6h9hgk3463.Response.AliexpressCategoryEuResponsiblePersonsListResponse response, long cateogryId)
        {
            var info = new ProductMsrEuInfo(cateogryId);
            info.Support = response.Support;
            // When Support is false, MsrEuInfos is not assigned and keeps whatever the constructor
            // gives it.
            if (response.Support)
            {
                var list = new List<MsrEuInfo>();
                // A supported category with no entries still gets an empty list assigned, which
                // lets callers tell it apart from an unsupported one.
                if (response.Result.IsEmptyAndGreaterThanZero())
                {
                    foreach (var item in response.Result)
                    {
                        list.Add(new MsrEuInfo()
                        {
                            MsrEuId = item.MsrEuId,
                            Name = item.Name,
                        });
                    }
                }
                // The list is assigned after the loop, so it holds every person the response
                // listed, in order.
                info.MsrEuInfos = list;
            }
            return info;
        }
    }
}
