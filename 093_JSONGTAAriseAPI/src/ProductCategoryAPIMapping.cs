/*
 * Converts SDK response objects into the program's own product entities through four Mapping
 * extension methods: two HS-code query results, a category attribute result and a brand list. Each
 * method builds a fresh list and walks the response's nested collections only when
 * IsEmptyAndGreaterThanZero returns true for them. It then returns the list as an array, so a
 * section that fails that check yields an empty array rather than null. The methods share no state
 * and can be called in any order. The attribute mapping is the only one that picks among several
 * result classes, choosing one per attribute.
 */
using JSON.GTA.Arise.Entity;
using MS.Miravia.SDK.Dtos.Response;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace JSON.GTA.Arise.API
{
    /// <summary>
    /// Stateless extension methods, all named Mapping and told apart only by the response type they
    /// extend, so the caller's static type decides which overload runs.
    /// </summary>
    internal static class ProductCategoryAPIMapping
    {
        /// <summary>
        /// Hs-code Search Forecast
        /// </summary>
        /// <param name="ariseCategoryListResult"></param>
        /// <returns></returns>
        public static ProductHsCodeInfo[] Mapping(this GlobalHscodeForecastQueryResult ariseCategoryListResult)
        {
            // One list gathers codes from every response item in turn, so the array keeps response
            // order, then leaf-before-parent order within each item.
            List<ProductHsCodeInfo> list = new List<ProductHsCodeInfo>();

            // When this check is false the loops are skipped and the method returns an empty
            // array.
            if (ariseCategoryListResult.hs_code_response_list.IsEmptyAndGreaterThanZero())
            {
                foreach (var item in ariseCategoryListResult.hs_code_response_list)
                {
                    // Leaf codes of an item go in before its parent codes. For example, two items
                    // with leaves [A, B] and parent [P], then leaf [C] and parent [Q], give A, B,
                    // P, C, Q.
                    if (item.leaf_hs_code_list.IsEmptyAndGreaterThanZero())
                    {
                        foreach (var hsCode in item.leaf_hs_code_list)
                        {
                            list.Add(new ProductHsCodeInfo()
                            {
                                HsCode = hsCode.hs_code,
                                Text = hsCode.hs_code_desc
                            });
                        }
                    }

                    // Parent codes are appended without checking for duplicates, so a code listed
                    // as both leaf and parent, or in two items, appears more than once.
                    if (item.parent_hs_code_list.IsEmptyAndGreaterThanZero())
                    {
                        foreach (var hsCode in item.parent_hs_code_list)
                        {
                            list.Add(new ProductHsCodeInfo()
                            {
                                HsCode = hsCode.hs_code,
                                Text = hsCode.hs_code_desc
                            });
                        }
                    }
                }
            }

            // ToArray returns a new array, so callers cannot change the method's working list
            // through it.
            return list.ToArray();
        }


        /// <summary>
        /// Hs-code Search Keyword
        /// </summary>
        /// <param name="ariseCategoryListResult"></param>
        /// <returns></returns>
        public static ProductHsCodeInfo[] Mapping(this GlobalHscodeKeywordsQueryResult ariseCategoryListResult)
        {
            // Same flattening as the forecast overload, applied to the keyword query result: leaf
            // codes then parent codes per response item, with only hs_code and hs_code_desc
            // copied.
            List<ProductHsCodeInfo> list = new List<ProductHsCodeInfo>();

            if (ariseCategoryListResult.hs_code_response_list.IsEmptyAndGreaterThanZero())
            {
                foreach (var item in ariseCategoryListResult.hs_code_response_list)
                {
                    if (item.leaf_hs_code_list.IsEmptyAndGreaterThanZero())
                    {
                        foreach (var hsCode in item.leaf_hs_code_list)
                        {
                            list.Add(new ProductHsCodeInfo()
                            {
                                HsCode = hsCode.hs_code,
                                Text = hsCode.hs_code_desc
                            });
                        }
                    }

                    if (item.parent_hs_code_list.IsEmptyAndGreaterThanZero())
                    {
                        foreach (var hsCode in item.parent_hs_code_list)
                        {
                            list.Add(new ProductHsCodeInfo()
                            {
                                HsCode = hsCode.hs_code,
                                Text = hsCode.hs_code_desc
                            });
                        }
                    }
                }
            }

            // Empty when no response item passed the checks above.
            return list.ToArray();
        }




        /// <summary>
        /// Category attributes
        /// </summary>
        /// <param name="ariseCategoryListResult"></param>
        /// <returns></returns>
        public static ProductAttr[] Mapping(this MiraviaCategoryAttributeResult ariseCategoryListResult)
        {
            // Collects one ProductAttr subclass instance per attribute it recognises. Attributes
            // whose show type matches no case are left out, so the array can be shorter than
            // attribute_list.
            List<ProductAttr> list = new List<ProductAttr>();

            // A null result is accepted here and produces an empty array.
            if (ariseCategoryListResult != null)
            {
                if (ariseCategoryListResult.attribute_list.IsEmptyAndGreaterThanZero())
                {
                    // Output order follows attribute_list order, with skipped attributes removed.
                    foreach (var item in ariseCategoryListResult.attribute_list)
                    {
                        // Sale properties are tested first, so they always become
                        // ProductAttrNameForSku whatever their attribute_show_type_value is.
                        if (item.is_sale_prop)
                        {
                            // For sale properties CustomizedPic is not taken from
                            // item.customized_pic. It is true only when the name equals the fixed
                            // literal below, and false for every other sale property.
                            bool customizedPic = false;
                            if (item.name == "颜色系列")
                            {
                                customizedPic = true;
                            }

                            // Each entry in item.values becomes a ProductAttrValue with id as Id
                            // and name as Value. The values keep their order and are wrapped
                            // read-only so consumers cannot add or remove options.
                            list.Add(new ProductAttrNameForSku(item.name, item.id, item.required)
                            {
                                CustomizedPic = customizedPic,
                                IsBrandProperty = item.is_brand_property,
                                IsSaleProp = item.is_sale_prop,
                                Children = new ReadOnlyCollection<ProductAttrValue>(item.values.Select(o =>
                                {
                                    return new ProductAttrValue()
                                    {
                                        Id = o.id,
                                        Value = o.name
                                    };
                                }).ToList())
                            });
                        }
                        else
                        {
                            // Non-sale attributes pick their class by exact string match on the
                            // show type. A value such as "01" or " 1" matches no case and falls to
                            // default.
                            switch (item.attribute_show_type_value)
                            {
                                // Text attributes copy only the flags and carry no Children. Any
                                // values on the item are ignored here and in the rich-text case.
                                case "1":  // type_value: 1  文本Char
                                    list.Add(new ProductAttrNameForText(item.name, item.id, item.required)
                                    {
                                        CustomizedPic = item.customized_pic,
                                        IsBrandProperty = item.is_brand_property,
                                        IsSaleProp = item.is_sale_prop,
                                    });
                                    break;
                                case "2":  // type_value: 2 富文本
                                    list.Add(new ProductAttrNameForRichText(item.name, item.id, item.required)
                                    {
                                        CustomizedPic = item.customized_pic,
                                        IsBrandProperty = item.is_brand_property,
                                        IsSaleProp = item.is_sale_prop,
                                    });
                                    break;
                                // From this case on, every recognised type copies item.values into
                                // Children the same way as the sale-property branch. The four
                                // lines before list.Add stay identical across cases.
                                case "3": // type_value: 3  单一枚举
                                    list.Add(new ProductAttrNameForSingleSelect(item.name, item.id, item.required)
                                    {
                                        CustomizedPic = item.customized_pic,
                                        IsBrandProperty = item.is_brand_property,
                                        IsSaleProp = item.is_sale_prop,
                                        Children = new ReadOnlyCollection<ProductAttrValue>(item.values.Select(o =>
                                        {
                                            return new ProductAttrValue()
                                            {
                                                Id = o.id,
                                                Value = o.name
                                            };
                                        }).ToList())
                                    });
                                    break;
                                case "4": // type_value: 4  复合枚举
                                    list.Add(new ProductAttrNameForMultiEnum(item.name, item.id, item.required)
                                    {
                                        CustomizedPic = item.customized_pic,
                                        IsBrandProperty = item.is_brand_property,
                                        IsSaleProp = item.is_sale_prop,
                                        Children = new ReadOnlyCollection<ProductAttrValue>(item.values.Select(o =>
                                        {
                                            return new ProductAttrValue()
                                            {
                                                Id = o.id,
                                                Value = o.name
                                            };
                                        }).ToList())
                                    });
                                    break;
                                // Date and numeric attributes also receive Children from
                                // item.values, which holds whatever options the response supplied,
                                // possibly none.
                                case "5": // type_value: 5  日期
                                    list.Add(new ProductAttrNameForDate(item.name, item.id, item.required)
                                    {
                                        CustomizedPic = item.customized_pic,
                                        IsBrandProperty = item.is_brand_property,
                                        IsSaleProp = item.is_sale_prop,
                                        Children = new ReadOnlyCollection<ProductAttrValue>(item.values.Select(o =>
                                        {
                                            return new ProductAttrValue()
                                            {
                                                Id = o.id,
                                                Value = o.name
                                            };
                                        }).ToList())
                                    });
                                    break;
                                case "6": // type_value: 6  数值Numeric
                                    list.Add(new ProductAttrNameForNumeric(item.name, item.id, item.required)
                                    {
                                        CustomizedPic = item.customized_pic,
                                        IsBrandProperty = item.is_brand_property,
                                        IsSaleProp = item.is_sale_prop,
                                        Children = new ReadOnlyCollection<ProductAttrValue>(item.values.Select(o =>
                                        {
                                            return new ProductAttrValue()
                                            {
                                                Id = o.id,
                                                Value = o.name
                                            };
                                        }).ToList())
                                    });
                                    break;
                                // Case order has no effect on matching: "8" is handled before "7"
                                // only in layout.
                                case "8": // type_value: 8  复合枚举/自定义
                                    list.Add(new ProductAttrNameForMultiSelectInput(item.name, item.id, item.required)
                                    {
                                        CustomizedPic = item.customized_pic,
                                        IsBrandProperty = item.is_brand_property,
                                        IsSaleProp = item.is_sale_prop,
                                        Children = new ReadOnlyCollection<ProductAttrValue>(item.values.Select(o =>
                                        {
                                            return new ProductAttrValue()
                                            {
                                                Id = o.id,
                                                Value = o.name
                                            };
                                        }).ToList())
                                    });
                                    break;
                                case "7": // type_value: 7  单枚举/自定义
                                    list.Add(new ProductAttrNameForEnumInput(item.name, item.id, item.required)
                                    {
                                        CustomizedPic = item.customized_pic,
                                        IsBrandProperty = item.is_brand_property,
                                        IsSaleProp = item.is_sale_prop,
                                        Children = new ReadOnlyCollection<ProductAttrValue>(item.values.Select(o =>
                                        {
                                            return new ProductAttrValue()
                                            {
                                                Id = o.id,
                                                Value = o.name
                                            };
                                        }).ToList())
                                    });
                                    break;
                                // Image attributes still keep their options as id/name pairs. The
                                // only difference from the other enum-style cases is the class
                                // created.
                                case "9": // type_value: 9  图片类型
                                    list.Add(new ProductAttrNameForImg(item.name, item.id, item.required)
                                    {
                                        CustomizedPic = item.customized_pic,
                                        IsBrandProperty = item.is_brand_property,
                                        IsSaleProp = item.is_sale_prop,
                                        Children = new ReadOnlyCollection<ProductAttrValue>(item.values.Select(o =>
                                        {
                                            return new ProductAttrValue()
                                            {
                                                Id = o.id,
                                                Value = o.name
                                            };
                                        }).ToList())
                                    });
                                    break;
                                // An unlisted show type such as "10", or a null value, adds
                                // nothing, so that attribute silently disappears from the result.
                                default:
                                    break;
                            }
                        }
                    }
                }
            }

            return list.ToArray();
        }




        /// <summary>
        /// Brands
        /// </summary>
        /// <param name="ariseBrandsListResult"></param>
        /// <returns></returns>
        public static ProductAttrValue[] Mapping(this MiraviaBrandsListResult ariseBrandsListResult)
        {
            // Brands map straight to ProductAttrValue, with brand_id as Id and brand_name as
            // Value, so they can be offered like the option values of an attribute.
            List<ProductAttrValue> list = new List<ProductAttrValue>();

            // A null result or a brand list that fails the check gives an empty array.
            if (ariseBrandsListResult != null)
            {
                if (ariseBrandsListResult.brand_list.IsEmptyAndGreaterThanZero())
                {
                    // One value per brand, in list order, with no de-duplication by id or name.
                    foreach (var item in ariseBrandsListResult?.brand_list)
                    {
                        list.Add(new ProductAttrValue()
                        {
                            Id = item.brand_id,
                            Value = item.brand_name
                        });
                    }
                }
            }

            // The array is the brand options only. It is not tied to any ProductAttr here, so the
            // caller decides which attribute they belong to.
            return list.ToArray();
        }
    }
}
