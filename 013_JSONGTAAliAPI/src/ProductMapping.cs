/*
 * Converts data between the local AliProduct model and Qimen request and response types for the
 * AliExpress API. It builds property and SKU lists for product edit requests, turns a
 * product-group response into an AliProductGroup array, and provides helpers that map off-shelf
 * reason codes to resource strings and strip query strings from image URLs. Both property mappers
 * take the same path: system properties from PropertyList first, then custom name/value pairs.
 * Only EditProductAttrMapping drops repeated system entries. EditSkuAttrMapping falls back to a
 * single product-level SKU when no SKU price list is present.
 */
using QimenCloud.Api.scene6h9hgk3463.Request;
using QimenCloud.Api.scene6h9hgk3463.Response;
using System;
using System.Collections.Generic;
using System.Linq;
using JSON.GTA.Ali.Entity;
using ImageInfo = JSON.GTA.Ali.Entity.ImageInfo;
using JSON.GTA.Entity;
using ProductImageUrl = JSON.GTA.Ali.Entity.ProductImageUrl;
using ProductInfo = JSON.GTA.Ali.Entity.ProductInfo;
using ProductInfoDetail = JSON.GTA.Ali.Entity.ProductInfoDetail;
using ProductListInfo = JSON.GTA.Ali.Entity.ProductListInfo;
using ProductListItem = JSON.GTA.Ali.Entity.ProductListItem;
using ProductListSummary = JSON.GTA.Ali.Entity.ProductListSummary;
using ProductSkuProperty = JSON.GTA.Ali.Entity.ProductSkuProperty;
using ProductSKUPurchasePrice = JSON.GTA.Ali.Entity.ProductSKUPurchasePrice;
using ProductWrapInfo = JSON.GTA.Ali.Entity.ProductWrapInfo;

namespace JSON.GTA.Ali.API
{
    public static partial class ProductMapping
    {
        /// <summary>
        /// Maps an off-shelf reason code to a message from RSApi. Both the snake_case codes and the
        /// words "Manually" and "Penalized" are accepted, and the last two reuse the user and
        /// punish messages. Unknown codes and null fall to the default case and give an empty
        /// string instead of throwing.
        /// </summary>
        private static string WsDisplayConveter(string offShelReason)
        {
            switch (offShelReason)
            {
                case "expire_offline":
                    return RSApi.expire_offline;
                case "user_offline":
                    return RSApi.user_offline;
                case "violate_offline":
                    return RSApi.violate_offline;
                case "punish_offline":
                    return RSApi.punish_offline;
                case "degrade_offline":
                    return RSApi.degrade_offline;
                case "industry_offline":
                    return RSApi.industry_offline;
                case "Manually":
                    return RSApi.user_offline;
                case "Penalized":
                    return RSApi.punish_offline;
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Rewrites each element in place and returns the same array, so the caller's array is
        /// changed as well. A null array throws on the Length access.
        /// </summary>
        private static string[] RemoveUrlsQueryString(string[] imageUrls)
        {
            for (var index = 0; index < imageUrls.Length; index++)
            {
                imageUrls[index] = RemoveUrlQueryString(imageUrls[index]);
            }
            return imageUrls;
        }

        /// <summary>
        /// Cuts everything from the last '?' onward, so "a/b.jpg?x=1" becomes "a/b.jpg". Null,
        /// empty or whitespace input, and URLs without '?', come back unchanged.
        /// </summary>
        private static string RemoveUrlQueryString(string imageUrl)
        {
            if (!string.IsNullOrWhiteSpace(imageUrl))
            {
                var number = imageUrl.LastIndexOf('?');
                if (number != -1)
                {
                    return imageUrl.Substring(0, number);
                }
            }
            return imageUrl;
        }
        
        /// <summary>
        /// Builds the property list for the cid/attr/sku edit request. System properties come
        /// first, then custom name/value pairs. When both lists are null or empty, the result is an
        /// empty list rather than null.
        /// </summary>
        public static List<AliexpressPostproductEditproductcidattidskuRequest.AeopAeProductPropertyDomain> EditProductAttrMapping(this AliProduct product)
        {
            var result = new List<AliexpressPostproductEditproductcidattidskuRequest.AeopAeProductPropertyDomain>();
            if ((product.PropertyList != null && product.PropertyList.Count > 0)
                || (product.CustomPropertyList != null && product.CustomPropertyList.Count > 0))
            {
                if (product.PropertyList?.Any() == true)
                {
                    foreach (var property in product.PropertyList)
                    {
                        var attr = new AliexpressPostproductEditproductcidattidskuRequest.AeopAeProductPropertyDomain
                                   {
                                       AttrNameId = property.AttrId
                                   };
                        // A property with a value id sends only AttrValueId; otherwise the
                        // free-text AttrValue is sent. This loop never sets both for one entry.
                        if (property.AttrValueId.HasValue)
                        {
                            attr.AttrValueId = property.AttrValueId;
                        }
                        else
                        {
                            attr.AttrValue = property.AttrValue;
                        }
                        attr.AttrValueUnit = property.AttrValueUnit;
                        // The string concatenation turns a null start or end into a single space,
                        // so these two fields always reach the request as non-null strings.
                        attr.AttrValueStart = property.AttrValueStart + " ";
                        attr.AttrValueEnd = " " + property.AttrValueEnd;
                        // Skips an entry whose AttrNameId and AttrValueId pair is already in the
                        // result. Ids 10/5 followed by 10/5 keeps one entry, while 10/5 and 10/6
                        // keeps both. Text-valued properties have a null AttrValueId, so a second
                        // text entry with the same AttrNameId counts as a duplicate and only the
                        // first text value survives.
                        if (result.Count(p => p.AttrNameId == attr.AttrNameId && p.AttrValueId == attr.AttrValueId) == 0)
                        {
                            result.Add(attr);
                        }
                    }
                }
                if (product.CustomPropertyList?.Any() == true)
                {
                    foreach (var property in product.CustomPropertyList)
                    {
                        var attr = new AliexpressPostproductEditproductcidattidskuRequest.AeopAeProductPropertyDomain
                                   {
                                       AttrName = property.Name,
                                       AttrValue = property.Value
                                   };
                        // Custom properties skip the duplicate check, so repeated name/value pairs
                        // are all sent.
                        result.Add(attr);
                    }
                }
            }
            return result;
        }
        
        /// <summary>
        /// Produces one SKU per SkuPriceList entry, with its properties taken from SkuPropertyList.
        /// The price is formatted with "0.##", so 12.50 becomes "12.5" and 3.456 becomes "3.46".
        /// The currency always comes from the product, not the SKU.
        /// </summary>
        public static List<AliexpressPostproductEditproductcidattidskuRequest.AeopAeProductSkuDomain> EditSkuAttrMapping(this AliProduct product, OnlineShop shop)
        {
            if (product.SkuPriceList != null && product.SkuPriceList.Count > 0)
            {
                // SkuPropertyList is read without a null check, so every price entry needs a
                // non-null list. A property without a CustomImage gets a null SkuImage.
                return
                    product.SkuPriceList.Select(price => new AliexpressPostproductEditproductcidattidskuRequest.AeopAeProductSkuDomain
                                                          {
                                                              IpmSkuStock = (int)price.IpmSkuStock,
                                                              SkuCode = price.SkuCode,
                                                              SkuPrice = price.SkuPrice.ToString("0.##"),
                                                              CurrencyCode = product.Currency,
                                                              AeopSKUProperty =
                                                                  price.SkuPropertyList.Select(s => new AliexpressPostproductEditproductcidattidskuRequest.AeopSkuPropertyDomain
                                                                                                    {
                                                                                                        PropertyValueDefinitionName = s.CustomAttrValue,
                                                                                                        PropertyValueId = s.AttrValueId,
                                                                                                        SkuImage = s.CustomImage?.ImageUri,
                                                                                                        SkuPropertyId = s.AttrId
                                                                                                    }).ToList()
                                                          }).ToList();
            }
            // With no SKU price list, the product itself becomes the only SKU, using product-level
            // stock, price and code and the same price format.
            return new List<AliexpressPostproductEditproductcidattidskuRequest.AeopAeProductSkuDomain>
                   {
                       new AliexpressPostproductEditproductcidattidskuRequest.AeopAeProductSkuDomain
                       {
                           IpmSkuStock = (int)product.IpmSkuStock,
                           SkuPrice = product.ProductPrice.ToString("0.##"),
                           SkuCode = product.SkuCode,
                           CurrencyCode = product.Currency
                       }
                   };
        }

        /// <summary>
        /// Same mapping as EditProductAttrMapping, but for the category-attribute edit request
        /// type, including the id-or-text choice and the padded range ends.
        /// </summary>
        public static List<AliexpressPostproductEditproductcategoryattributRequest.AeopAeProductPropertyDomain> EditProAttr(this AliProduct product)
        {
            var result = new List<AliexpressPostproductEditproductcategoryattributRequest.AeopAeProductPropertyDomain>();
            if ((product.PropertyList != null && product.PropertyList.Count > 0)
                || (product.CustomPropertyList != null && product.CustomPropertyList.Count > 0))
            {
                if (product.PropertyList?.Any() == true)
                {
                    foreach (var property in product.PropertyList)
                    {
                        var attr = new AliexpressPostproductEditproductcategoryattributRequest.AeopAeProductPropertyDomain
                        {
                            AttrNameId = property.AttrId
                        };
                        if (property.AttrValueId.HasValue)
                        {
                            attr.AttrValueId = property.AttrValueId;
                        }
                        else
                        {
                            attr.AttrValue = property.AttrValue;
                        }
                        attr.AttrValueUnit = property.AttrValueUnit;
                        attr.AttrValueStart = property.AttrValueStart + " ";
                        attr.AttrValueEnd = " " + property.AttrValueEnd;
                        // Unlike EditProductAttrMapping, no duplicate check is made here, so every
                        // PropertyList entry is sent even when id pairs repeat.
                        result.Add(attr);
                    }
                }
                if (product.CustomPropertyList?.Any() == true)
                {
                    foreach (var property in product.CustomPropertyList)
                    {
                        var attr = new AliexpressPostproductEditproductcategoryattributRequest.AeopAeProductPropertyDomain
                        {
                            AttrName = property.Name,
                            AttrValue = property.Value
                        };
                        result.Add(attr);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// A null response, or a missing or empty TargetList, yields an empty array rather than
        /// null. Only one level of child groups is read.
        /// </summary>
        public static AliProductGroup[] Mapping(this AliexpressProductProductgroupsGetResponse response)
        {
            var result = new List<AliProductGroup>();
            if (response != null)
            {
                if (response.Result?.TargetList?.Any() == true)
                {
                    foreach (var item in response.Result.TargetList)
                    {
                        var id = item.GroupId;
                        var name = item.GroupName;
                        // Top-level groups need a positive id and a non-empty name, so id 0 or
                        // name "" is dropped. A whitespace-only name such as "  " passes this
                        // check and is stored as "" after the Trim below, while " Shoes " is
                        // stored as "Shoes".
                        if (id > 0 && !string.IsNullOrEmpty(name))
                        {
                            if (item.ChildGroupList != null && item.ChildGroupList.Any())
                            {
                                // Child groups keep their raw id and name with no filtering or
                                // trimming, and each gets null for its own children.
                                result.Add(new AliProductGroup(id, name.Trim(), item.ChildGroupList.Select(s => new AliProductGroup(s.GroupId, s.GroupName, null)).ToList()));
                            }
                            else
                            {
                                // A group without children gets null, not an empty list, as its
                                // child list.
                                result.Add(new AliProductGroup(id, name.Trim(), null));
                            }
                        }
                    }
                }
            }
            return result.ToArray();
        }
    }
}
