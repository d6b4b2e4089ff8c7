/*
 * Handles product publish errors from the AliExpress API and turns a dispute query response into
 * DRSProduct rows. FilterInvalidAttr reads an error code and message and removes the offending
 * attribute pair or duplicate SKU from the product. It then raises the caller's retry counter, or
 * sets it to 9999 when it cannot act. GetLanguages loads a locale list from settings with en_US
 * always included, and Mapping copies dispute items field by field.
 */
using JSON.GTA.API.Contract;
using JSON.GTA.Ali.Entity;
using JSON.GTA.BLL;
using JSON.GTA.Entity;
using MS.Miravia.SDK.Domain;
using Newtonsoft.Json;
using QimenCloud.Api.scene6h9hgk3463.Request;
using QimenCloud.Api.scene6h9hgk3463.Response;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text.RegularExpressions;

namespace JSON.GTA.Ali.API
{
    public static partial class ProductMapping
    {
        /// <summary>
        /// Changes the product in place and reports back through both ref parameters. retryCount is
        /// incremented when a handled case is reached and set to 9999 otherwise. errorAttrs gathers
        /// the display names of list-box attributes named in the error. Exceptions in either branch
        /// are swallowed and end in the 9999 path.
        /// </summary>
        public static void FilterInvalidAttr(this AliProduct product, OnlineShop shop, string errorCode, string errorMsg, ref int retryCount, ref List<string> errorAttrs)
        {
            if (errorCode == "isv.13010025" || errorCode == "isv.7010025")
            {
                MatchCollection matches = Regex.Matches(errorMsg, @"[(-?)[0-9]*]");
                // Exactly two matches are required: the first is read as the attribute id and the
                // second as the value id. Any other count falls through to giving up.
                if (matches != null && matches.Count == 2)
                {
                    long attrId = 0;
                    long attrValue = 0;
                    try
                    {
                        attrId = long.Parse(matches[0].Value?.Replace("[", "")?.Replace("]", "")?.Trim());
                        // The minus sign is stripped only from the value, so [-5] yields 5. A
                        // non-numeric match makes Parse throw, and the catch below leads to 9999.
                        attrValue = long.Parse(matches[1].Value?.Replace("-", "")?.Replace("[", "")?.Replace("]", "")?.Trim());

                        if (attrId > 0 && attrValue > 0)
                        {
                            var qmApi = ProductCategoryQmApi.CreaceInstance(shop);
                            // Looks up the attribute definitions of the product's own category to
                            // tell whether the rejected value is allowed there.
                            AliProductAttribute2[] DTOCategoryAttributes = qmApi.GetChildAttributesResultByPostCateIdAndPath(product.CategoryId, null, true, true);
                            if (DTOCategoryAttributes != null && DTOCategoryAttributes.Any())
                            {
                                var invalidAttr = DTOCategoryAttributes.FirstOrDefault(t => t.Id == attrId);
                                if (invalidAttr != null)
                                {
                                    if (invalidAttr.AttributeShowTypeValue == AliProductAttributeShowTypes.list_box)
                                    {
                                        var attrValues = ((AliProductAttribute2WithChildren)(invalidAttr as AliProductAttribute2ForListBox)).Values;
                                        // The pair is removed only when the allowed list is
                                        // non-empty and lacks the value. Otherwise the property
                                        // stays, but the attribute name is still recorded.
                                        if (attrValues != null && attrValues.Any() && attrValues.Count(v => v.Id == attrValue) == 0)
                                        {
                                            // Removes only the exact id/value pair: with attrId
                                            // 100 and attrValue 200, (100,200) goes while
                                            // (100,201) and (101,200) stay.
                                            product.PropertyList = product.PropertyList.Where(t => t.AttrId != attrId || t.AttrValueId != attrValue)?.ToList()?.AsReadOnly();
                                        }
                                        errorAttrs.Add(invalidAttr.DisplayName);
                                    }
                                }
                                else
                                {
                                    // An attribute unknown to the category is dropped the same
                                    // way, but is not added to errorAttrs.
                                    product.PropertyList = product.PropertyList.Where(t => t.AttrId != attrId || t.AttrValueId != attrValue)?.ToList()?.AsReadOnly();
                                }
                                // Also reached for found attributes that are not list boxes, even
                                // though nothing was changed.
                                retryCount++;
                                return;
                            }
                        }
                    }
                    catch (Exception)
                    { }

                }
            }
            else if (errorCode == "isv.13CHK_SKU_PROPS_DUPLICATE" || errorCode == "isv.7CHK_SKU_PROPS_DUPLICATE")
            {
                try
                {
                    // Gathers every id:value pair in message order, so a message naming 14:173 and
                    // then 5:361 gives the key "14:173;5:361".
                    MatchCollection matches = Regex.Matches(errorMsg, @"[0-9]+\:[0-9]+");
                    if (matches != null && matches.Count > 0)
                    {
                        List<string> keys = new List<string>();
                        foreach (var match in matches)
                            keys.Add(match.ToString());

                        var newProductSkus = keys.Any() ? string.Join(";", keys) : "";

                        if (product.SkuPriceList != null && product.SkuPriceList.Any())
                        {
                            var skuPriceList = new List<AliProductSkuPrice>();
                            foreach (var priceSku in product.SkuPriceList)
                            {
                                bool next = true;
                                if (priceSku.SkuPropertyList != null && priceSku.SkuPropertyList.Any())
                                {
                                    var thisSkuKeys = priceSku.SkuPropertyList.Select(m => m.AttrId + ":" + m.AttrValueId)?.ToList();
                                    if (thisSkuKeys != null && thisSkuKeys.Any())
                                    {
                                        // Builds each SKU's key the same way, in its property
                                        // order, so the comparison is exact and order-sensitive. A
                                        // SKU listing 5:361 before 14:173 is kept.
                                        string thisProductSku = string.Join(";", thisSkuKeys);
                                        if (newProductSkus == thisProductSku)
                                        {
                                            next = false;
                                        }
                                    }
                                }
                                // Every SKU equal to the duplicate key is dropped, and SKUs
                                // without properties are always kept.
                                if (next)
                                {
                                    skuPriceList.Add(priceSku);
                                }
                            }
                            product.SkuPriceList = skuPriceList.AsReadOnly();

                            // Incremented even when no SKU matched. A null or empty SKU list falls
                            // through to 9999 instead.
                            retryCount++;
                            return;
                        }
                    }
                }
                catch (Exception)
                { }
            }
            // Every path that did not return above gives up.
            retryCount = 9999;//其他种类错误了 放弃了
        }

        /// <summary>
        /// Returns locales from the JSON setting. A null setting or a null deserialization gives an
        /// empty list, and en_US is appended when missing, so the result is never empty. Malformed
        /// JSON throws from JsonConvert and is not caught here.
        /// </summary>
        private static List<Locale> GetLanguages(SettingKeys settingKey)
        {
            var jsonStr = SettingBLL.CreateInstance().GetSetting(settingKey);
            var result = new List<Locale>();
            if (jsonStr != null)
            {
                result = JsonConvert.DeserializeObject<Locale[]>(jsonStr)?.ToList() ?? new List<Locale>();
            }
            if (!result.Contains(Locale.en_US))
            {
                result.Add(Locale.en_US);
            }
            return result;
        }

        public static List<DRSProduct> Mapping(this AliexpressMerchantRedefiningQuerydsrddisputeproResponse response)
        {
            var result = new List<DRSProduct>();
            // Items are copied only when this check on the list passes; otherwise an empty list is
            // returned.
            if (response.Result.List.IsEmptyAndGreaterThanZero())
            {
                foreach (var item in response.Result.List)
                {
                    result.Add(new DRSProduct()
                    {
                        is_offline = item.IsOffline,
                        product_id = item.ProductId,
                        product_name = item.ProductName,
                        score = item.Score
                    });
                }
            }
            return result;
        }

    }
}
