/*
 * Turns PMS product records and captured products into Shopee products and saves them as drafts.
 * ImportProduct either converts and saves every product into every target shop directly, or opens
 * a single-product or batch dialog on the UI thread and then pairs the drafts those dialogs append
 * to the BLL's Datas list with the source products. SetProductAttr is shared by the direct path
 * and by CaptureImport; it builds the variation dimensions, one variation per value combination
 * with its price, SKU, stock and image, and then the category attributes from a mapping model.
 * GetProperty feeds the mapping manager with target category attributes through
 * GetPropertyConvert. Every instance method works through the one ProductBLL created for the shop
 * passed to the constructor.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using JSON.GTA.API.Contract;
using JSON.GTA.BLL;
using JSON.GTA.CaptureData;
using JSON.GTA.CaptureData.AIMapping;
using JSON.GTA.ControlLibrary;
using JSON.GTA.Entity;
using JSON.GTA.PMS;
using JSON.GTA.PMS.IConvert;
using JSON.GTA.Shopee.BLL;
using JSON.GTA.Shopee.Entity;
using JSON.GTA.Shopee.Views;
using Newtonsoft.Json;
using GTA.Collect.Model;
using GTA.Collect.Model.CollectBox;

namespace JSON.GTA.Shopee.ViewModel
{
    /// <summary>
    /// Shopee implementation of IProductManagerPMS; an instance is bound to one shop through its
    /// ProductBLL, which the static SetProductAttr receives as a parameter instead.
    /// </summary>
    public class ProductImport : IProductManagerPMS
    {
        /// <summary>
        /// Created once in the constructor for the given shop, and used for product conversion,
        /// attribute lookups, currency updates, draft saving and the Datas list that the dialog
        /// path reads.
        /// </summary>
        private ProductBLL _productBLL;
        /// <summary>
        /// Static, so it is shared by every instance; it is filled from the BLL's current shop on
        /// the first direct-import product and is never reset afterwards.
        /// </summary>
        private static string CountryCode = string.Empty;

        public ProductImport(OnlineShop currentShop)
        {
            _productBLL = ProductBLL.CreateInstance(currentShop);
        }
        /// <summary>
        /// 导入产品
        /// </summary>
        public Dictionary<string, string> ImportProduct(PMSProduct[] products, OnlineShop shop,bool isDirectImport,params OnlineShop[] toShops)
        {
            // Maps each source product key to its saved draft id. GetOrAdd keeps the first value
            // for a key, so when one product is saved into shops A and B only A's draft id is
            // returned.
            ConcurrentDictionary<string, string> result = new ConcurrentDictionary<string, string>();
            // This runs before the try, so an exception from the conversion reaches the caller
            // instead of the message box. The direct path reads captureProducts[i] for
            // products[i], so both arrays are indexed in the same order.
            global::GTA.Collect.Model.CollectBox.CaptureProduct[] captureProducts = _productBLL.ProductConvers(products, shop);
            try
            {
                // Direct path, with no dialog: the outer loop runs over the target shops and the
                // inner loop over the products, so each product is saved once per shop.
                if (isDirectImport)
                {
                    foreach (var s in toShops)
                    {
                        for (int i = 0; i < products.Length; i++)
                        {
                            // The result key is OnlineProductId, or ProductIdentity when that is
                            // blank, or else a fresh 32-character dashless GUID, so every saved
                            // draft still gets an entry.
                            string onlineProductId = string.IsNullOrWhiteSpace(products[i].OnlineProductId)? products[i].ProductIdentity: products[i].OnlineProductId;
                            if (string.IsNullOrWhiteSpace(onlineProductId))
                            {
                                onlineProductId = System.Guid.NewGuid().ToString().Replace("-", "").Trim();
                            }
                            if (string.IsNullOrWhiteSpace(CountryCode))
                            {
                                CountryCode = _productBLL.GetShopCountryCode(_productBLL.CurrentShop);
                            }
                            // The cast yields null when the converter does not return a
                            // ShopeeProduct, and such a product is then neither mapped nor saved.
                            ShopeeProduct product = JSON.GTA.PMS.ProductConvert.ProductConvert.Convert(products[i], ShopType.Shopee) as ShopeeProduct;
                            // Attribute mapping is redone only when the target shop differs from
                            // the source shop in type or site; a same-type, same-site target keeps
                            // the converted product as it is.
                            if (product != null && (shop.ShopType != s.ShopType || shop.ShopSite != s.ShopSite))
                            {
                                var SourceProductInfo = captureProducts[i];
                                // GetProperty is passed as a callback so that the mapping manager
                                // can load the target attributes for whatever category it settles
                                // on.
                                var targetMapping = MappingManager.GetMapping(new MappingModel()
                                {
                                    SourceProductInfo = SourceProductInfo,
                                    TargePlatFormType = PlatFormType.Shopee,
                                    TargetSite = s.ShopSite,
                                    GetTargetProperties = GetProperty
                                });
                                // The mapping is stored on the product before SetProductAttr runs,
                                // because that method reads product.CaptureMappingInfo to
                                // back-fill SKU images.
                                product.CaptureMappingInfo = targetMapping;
                                SetProductAttr(product, targetMapping, _productBLL);
                            }
                            if (product != null)
                            {
                                // The currency is updated after SetProductAttr, which sets it to
                                // USD whenever it builds variations.
                                _productBLL.UpdateCurrency(product);
                                // Only drafts that save successfully are recorded in the result.
                                if (_productBLL.SaveDraftBoxByShop(product, s))
                                {
                                    result.GetOrAdd(onlineProductId, product.ProductIdentity);
                                }
                            }
                        }
                    }
                }
                else
                {
                    var IsShowDialog = false;
                    // Datas is counted before the dialog opens so that the later difference counts
                    // only the drafts the dialog itself appended.
                    var countBefore = _productBLL.Datas.Count;
                    // Exactly one captured product opens the single-product dialog; null, empty or
                    // multi-product input goes to the batch dialog.
                    if (captureProducts != null && captureProducts.Any() && captureProducts.Length == 1)
                    {
                        // Dispatcher.Invoke runs the modal dialog on the UI thread and blocks
                        // until it closes, so IsShowDialog holds the dialog's result before it is
                        // checked.
                        Application.Current.Dispatcher.Invoke(new Action(() =>
                        {
                            var view = new CollectASingle(captureProducts[0], toShops);
                            IsShowDialog = view.ShowDialog() == true;
                        }));
                        // Cancelling the single-product dialog throws here. The catch below shows
                        // the message, and the result stays empty. The batch dialog closes without
                        // a dialog result, so its drafts are paired only below.
                        if (!IsShowDialog)
                        {
                            throw new Exception("导入失败");
                        }
                    }
                    else
                    {
                        Application.Current.Dispatcher.Invoke(new Action(() =>
                        {
                            var view = new BatchImportSelectTemplate(captureProducts, toShops);
                            IsShowDialog = view.ShowDialog() == true;
                        }));
                    }
                    // This is read after the dialog closes; it is compared with countBefore to
                    // decide whether the drafts can be paired.
                    var count = _productBLL.Datas.Count;
                    for (int i = 0, length = products.Length; i < length; i++)
                    {
                        string draftboxId = string.Empty;
                        // Drafts are matched to products by position: the last `length` entries of
                        // Datas are taken as the drafts for products 0..length-1, in order. With
                        // count 10 and 3 products, products 0, 1 and 2 map to Datas[7], [8] and
                        // [9]. Drafts are paired only when the dialog appended exactly one draft
                        // per product, so a cancelled dialog pairs nothing.
                        if (count - countBefore == length)
                        {
                            draftboxId = _productBLL.Datas[count - length + i].ProductIdentity;
                        }
                        // Same key rule as the direct path but with no GUID fallback, so a product
                        // with neither id is left out even when a draft was created for it.
                        string onlineProductId = string.IsNullOrWhiteSpace(products[i].OnlineProductId) ? products[i].ProductIdentity : products[i].OnlineProductId;
                        if (!string.IsNullOrWhiteSpace(onlineProductId) && !string.IsNullOrWhiteSpace(draftboxId))
                        {
                            result.GetOrAdd(onlineProductId, draftboxId);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Entries added before the failure remain, so a direct import that fails on the
                // third save still returns the first two pairs.
                MessageBoxHelper.ShowMessage(e.Message);
            }
            // Copies the concurrent map into a plain Dictionary for the caller.
            return result.ToDictionary(k => k.Key, k => k.Value);
        }

        /// <summary>
        /// Callback for MappingManager; the category id arrives as a string and long.Parse throws
        /// FormatException when it is not numeric.
        /// </summary>
        private TargetPropertyInfo GetProperty(string categoryId)
        {
            return GetPropertyConvert(_productBLL.GetAttrs(long.Parse(categoryId)));
        }

        /// <summary>
        /// Builds one attribute mapping per target attribute, carrying its id, name and value list;
        /// SkuProperty is always returned as an empty list.
        /// </summary>
        public static TargetPropertyInfo GetPropertyConvert(ProductAttr[] targetProperties)
        {
            List<CaptureAttrMapping> AttrProperty = new List<CaptureAttrMapping>();
            List<CaptureAttrMapping> SkuProperty = new List<CaptureAttrMapping>();
            foreach (var d in targetProperties)
            {
                CaptureAttrMapping attr = new CaptureAttrMapping()
                {
                    TargeAttrId = d.Id,
                    TargeAttrName = d.Name,
                };
                var ChildrenAttr = new List<CaptureAttrValueMapping>();
                // Child values are copied only when Children passes IsEmptyAndGreaterThanZero;
                // otherwise the attribute still gets an empty value list rather than null.
                if (d.Children.IsEmptyAndGreaterThanZero())
                {
                    foreach (var s in d.Children)
                    {
                        ChildrenAttr.Add(new CaptureAttrValueMapping()
                        {
                            TargeAttrValueName = s.DisplayValueName,
                            TargeAttrValueId = s.Id
                        });
                    }
                }
                attr.CaptureAttrValueMappings = ChildrenAttr;
                AttrProperty.Add(attr);
            }
            return new TargetPropertyInfo() { AttrProperty = AttrProperty, SkuProperty = SkuProperty };
        }

        /// <summary>
        /// 设置产品属性
        /// </summary>
        public static void SetProductAttr(ShopeeProduct product, MappingModel mapping, ProductBLL productBLL)
        {
            // The Shopee settings are read from stored JSON on every call. A blank setting leaves
            // setting null, which turns off the inventory override, the NoActivityPrice choice and
            // the ConvertTailSet step below.
            var SettingJson = JSON.GTA.BLL.SettingBLL.CreateInstance().GetSetting(SettingKeys.SHOPEE_SETTING);
            ShopeeSetting setting = null;
            if (!string.IsNullOrWhiteSpace(SettingJson))
            {
                setting = JsonConvert.DeserializeObject<ShopeeSetting>(SettingJson);
            }

            // Variations are rebuilt only when the source has filtered SKU properties; otherwise
            // the product's variations are left alone and only the category attributes are
            // processed.
            if (mapping.SourceProductInfo.FilterSkuPropertys.IsEmptyAndGreaterThanZero())
            {
                var productInfo = mapping.SourceProductInfo;
                var variationlist = new List<ShopeeVariation>();
                // Stock given to every variation when the inventory setting is on; it stays 0 when
                // there is no setting.
                int stcok = 0;
                if (setting != null && setting.InventorySettings)
                {
                    stcok = setting.InventoryCount;
                }
                var variationValueList = new List<VariationValue[]>();
                List<ShopeeVariationAttr> shopeeVariationAttr = new List<ShopeeVariationAttr>();

                // Only the first SKU in PriceSkuList decides the result: FirstOrDefault takes the
                // first projected element, which is that SKU's first property with an image, or
                // null.
                ProductProperty first = productInfo?.PriceSkuList?.Select(s =>
                {
                    return s.SkuPropertyList?.FirstOrDefault(p => !p.AttrValueImage.IsEmpty());
                })?.FirstOrDefault();
                // The primary dimension is the property named like that image-bearing property;
                // failing that, a property whose name contains "颜色"; failing that, the first
                // filtered property.
                var productProperty1 = first != null ?
                mapping.SourceProductInfo.FilterSkuPropertys.FirstOrDefault(o => o.PropertyName == first.PropertyName)
                : mapping.SourceProductInfo.FilterSkuPropertys.FirstOrDefault(o => o.PropertyName.Contains("颜色"));
                if (productProperty1 == null)
                {
                    productProperty1 = mapping.SourceProductInfo.FilterSkuPropertys.FirstOrDefault();
                }
                // Values are split on commas and blanks are dropped, so "Red,,Blue" gives two
                // values, each matching only itself.
                var variationValue = productProperty1.PropertyValueName.Split(',').Where(s => !s.IsEmpty()).Select(y => new VariationValue()
                {
                    Value = y,
                    MatchValues = new string[] { y }
                }).ToArray();
                // Custom images set in the SKU mapping for the primary property are attached to
                // the values whose source names match.
                var attr = mapping.CaptureSkuMappings.FirstOrDefault(s => s.SourceAttrName == productProperty1.PropertyName);
                if (attr != null)
                {
                    foreach (var item in variationValue)
                    {
                        var p = attr.CaptureAttrValueMappings?.FirstOrDefault(s => s.SourceAttrValueName == item.Value);
                        if (p != null && !p.CustomImage.IsEmpty())
                        {
                            item.CustomImage = new ShopeeProImage(p.CustomImage);
                        }
                    }
                }
                variationValueList.Add(variationValue);
                shopeeVariationAttr.Add(new ShopeeVariationAttr()
                {
                    Name = productProperty1.PropertyName,
                    Values = new ReadOnlyCollection<VariationValue>(variationValue)
                });

                //其他属性
                var otherPropertyList = new List<ProductProperty>();
                // Every filtered property except the primary one, compared by reference, goes into
                // the second dimension.
                foreach (var r in mapping.SourceProductInfo.FilterSkuPropertys)
                {
                    if (r != productProperty1)
                    {
                        otherPropertyList.Add(r);
                    }
                }

                // All remaining properties are merged into one second dimension. For an index
                // combination [1,0] over Size "S,M" and Material "A,B", the value is "M,A" with
                // MatchValues [M, A].
                if (otherPropertyList.IsEmptyAndGreaterThanZero())
                {
                    //多属性变体
                    var variationValue2 = new List<VariationValue>();
                    var allGroupIndexList = new List<List<int>>();
                    foreach (var other in otherPropertyList)
                    {
                        allGroupIndexList.Add(Enumerable.Range(0, other.PropertyValueName.Split(',').Count()).ToList<int>());
                    }
                    var allList = CaptureBLL.AllCombinationsOf(allGroupIndexList);
                    foreach (var index in allList)
                    {
                        var singleAttrList = new List<string>();
                        for (int i = 0; i < allGroupIndexList.Count(); i++)
                        {
                            int z = index[i];
                            singleAttrList.Add(otherPropertyList[i].PropertyValueName.Split(',')[z]);
                        }
                        variationValue2.Add(new VariationValue()
                        {
                            Value = string.Join(",", singleAttrList),
                            MatchValues = singleAttrList.ToArray()
                        });
                    }
                    variationValueList.Add(variationValue2.ToArray());
                    shopeeVariationAttr.Add(new ShopeeVariationAttr()
                    {
                        Name = string.Join(",", otherPropertyList.Select(o => o.PropertyName)),
                        Values = new ReadOnlyCollection<VariationValue>(variationValue2)
                    });
                }


                // There are at most two dimensions, named 规格一 and 规格二. An existing SKU mapping is
                // matched by source name, which for the second dimension is the comma-joined
                // property names, and a mapping is added when none matches.
                for (int j = 0; j < shopeeVariationAttr.Count; j++)
                {
                    string attrName = "规格一";
                    if (j == 1)
                    {
                        attrName = "规格二";
                    }
                    CaptureAttrMapping Mapping = mapping.CaptureSkuMappings.FirstOrDefault(s => s.SourceAttrName == shopeeVariationAttr[j].Name);
                    if (Mapping != null)
                    {
                        Mapping.TargeAttrName = attrName;
                    }
                    else
                    {
                        mapping.CaptureSkuMappings.Add(new CaptureAttrMapping()
                        {
                            SourceAttrName = shopeeVariationAttr[j].Name,
                            TargeAttrName = attrName,
                        });
                    }
                }


                // The list always holds the primary dimension here, so one variation is built for
                // each index combination across the one or two dimensions.
                if (variationValueList.IsEmptyAndGreaterThanZero())
                {
                    var allGroupIndexList = new List<List<int>>();
                    foreach (var other in variationValueList)
                    {
                        allGroupIndexList.Add(Enumerable.Range(0, other.Count()).ToList<int>());
                    }
                    var allList = CaptureBLL.AllCombinationsOf(allGroupIndexList);
                    foreach (var index in allList)
                    {
                        var variationValue1 = string.Empty;
                        var variationValue2 = string.Empty;
                        var otherName = new List<string>();
                        double variationPrice;
                        int proudctStock = 0;
                        string ImageUri = string.Empty;
                        for (int o = 0; o < variationValueList.Count(); o++)
                        {
                            int p = index[o];
                            // Primary values are never blank, so the first dimension fills
                            // variationValue1 and the second fills variationValue2. A primary
                            // value with no custom image takes the image of the first SKU property
                            // with the same value name.
                            if (string.IsNullOrWhiteSpace(variationValue1))
                            {
                                variationValue1 = variationValueList[o][p].Value;
                                foreach (var MatchValue in variationValueList[o][p].MatchValues)
                                {
                                    var ProductPriceInfo = product.CaptureMappingInfo?.SourceProductInfo?.PriceSkuList?.FirstOrDefault(u => u.SkuPropertyList?.Contains(i => i.PropertyValueName == MatchValue) == true);
                                    var productImg = ProductPriceInfo?.SkuPropertyList?.FirstOrDefault(i => i.PropertyValueName == MatchValue)?.AttrValueImage;
                                    if (!string.IsNullOrWhiteSpace(productImg))
                                    {
                                        if (string.IsNullOrWhiteSpace(variationValueList[o][p].CustomImage?.ImageUri))
                                        {
                                            variationValueList[o][p].CustomImage = new ShopeeProImage(productImg);
                                        }
                                    }
                                }
                            }
                            else if (string.IsNullOrWhiteSpace(variationValue2))
                            {
                                variationValue2 = variationValueList[o][p].Value;
                            }
                            // Collects every matched source value of this combination, such as
                            // [Red, M, A], for the SKU lookup below.
                            otherName.AddRange(variationValueList[o][p].MatchValues);
                        }

                        // The product-level price is the activity price when it is positive, else
                        // ProductPrice. With activity 8 and product price 10 the result is 8, or
                        // 10 under NoActivityPrice. ConvertTailSet is applied whenever settings
                        // exist.
                        variationPrice = productInfo.ActivityPrice > 0 ? productInfo.ActivityPrice : productInfo.ProductPrice;
                        if (setting != null)
                        {
                            if (setting.ImportPrice == ShopeeImportPriceEnum.NoActivityPrice && productInfo.ProductPrice > 0)
                            {
                                variationPrice = productInfo.ProductPrice;
                            }
                            variationPrice = setting.ConvertTailSet(variationPrice);
                        }

                        string ReferenceSKU = string.Empty;
                        // The first SKU whose property count equals the number of collected values
                        // and whose every value is among them overrides the price, image, SKU code
                        // and stock. [Red, M, A] matches a SKU with Red, M and A but not one with
                        // only Red and M. When no SKU matches, the product price applies with an
                        // empty image and SKU code and stock 0.
                        if (productInfo.PriceSkuList.IsEmptyAndGreaterThanZero())
                        {
                            foreach (var price in productInfo.PriceSkuList)
                            {
                                if (price.SkuPropertyList.Count() == otherName.Count())
                                {
                                    bool IsCount = true;
                                    foreach (var p in price.SkuPropertyList)
                                    {
                                        if (!otherName.Contains(p.PropertyValueName))
                                        {
                                            IsCount = false;
                                            break;
                                        }
                                    }
                                    if (IsCount)
                                    {
                                        variationPrice = price.ActivityPrice > 0 ? price.ActivityPrice : price.Price;
                                        if (setting != null)
                                        {
                                            if (setting.ImportPrice == ShopeeImportPriceEnum.NoActivityPrice && price.Price > 0)
                                            {
                                                variationPrice = price.Price;
                                            }
                                            variationPrice = setting.ConvertTailSet(variationPrice);
                                        }
                                        ImageUri = price.SkuPropertyList?.FirstOrDefault(o => !string.IsNullOrWhiteSpace(o?.AttrValueImage))?.AttrValueImage;
                                        ReferenceSKU = price.StoreCode;
                                        proudctStock = price.Stock;
                                        break;
                                    }
                                }
                            }
                        }
                        // Stock is the configured inventory count when the inventory setting is
                        // on, otherwise the matched SKU's stock.
                        variationlist.Add(new ShopeeVariation()
                        {
                            VariationValue1 = variationValue1,
                            VariationValue2 = variationValue2,
                            Price = variationPrice,
                            ImageUri = ImageUri,
                            Sku = ReferenceSKU,
                            Stock = (setting?.InventorySettings == true) ? stcok : proudctStock
                        });
                    }
                }
                // These replace the product's currency, variations and variation attributes as a
                // whole.
                product.Currency = "USD";
                product.Variations = new ReadOnlyCollection<ShopeeVariation>(variationlist);
                product.VariationAttr = new ReadOnlyCollection<ShopeeVariationAttr>(shopeeVariationAttr);
            }
            // Category attributes are built only when the mapping chose a positive target category
            // id.
            if (mapping.TargeCategoryId != null && mapping.TargeCategoryId > 0)
            {
                var attributeList = productBLL.GetAttrs(mapping.TargeCategoryId.Value);
                List<ShopeeAttribute> shopeeAttributes = new List<ShopeeAttribute>();
                // product.Attributes is replaced only when the category returns attributes and the
                // mapping has attribute mappings; otherwise the existing attributes stay.
                if (attributeList != null && attributeList.Any() && mapping.CaptureAttrMappings.IsEmptyAndGreaterThanZero())
                {
                    foreach (var attr in attributeList)
                    {
                        // Target attributes are paired with mappings by target name; attributes
                        // with no mapping are skipped.
                        var mappingAttr = mapping.CaptureAttrMappings.FirstOrDefault(t => t.TargeAttrName == attr.Name);
                        if (mappingAttr != null)
                        {
                            switch (attr.InputType)
                            {
                                case AttributeInputType.Default:
                                    {
                                        // The continue skips attributes of the Default input type,
                                        // and the loop moves to the next attribute.
                                        continue;
                                    }
                                case AttributeInputType.SingleText:
                                    {
                                        var valueList = new List<ShopeeAttributeValue>();
                                        // A single-text attribute gets one value: all mapped
                                        // source value names joined by commas.
                                        valueList.Add(new ShopeeAttributeValue() { AttrValue = string.Join(",", mappingAttr.CaptureAttrValueMappings.Select(s => s.SourceAttrValueName)) });
                                        shopeeAttributes.Add(new ShopeeAttribute()
                                        {
                                            AttrId = attr.Id,
                                            AttributeName = attr.Name,
                                            SelectValues = new ReadOnlyCollection<ShopeeAttributeValue>(valueList)
                                        });
                                        break;
                                    }
                                case AttributeInputType.MultipleSelect:
                                case AttributeInputType.DropDownList:
                                case AttributeInputType.CombinationDropDownList:
                                case AttributeInputType.DATE_TYPE:
                                    {
                                        var valueList = new List<ShopeeAttributeValue>();
                                        // A value mapped to a target id is sent with that id and
                                        // the target name; an unmapped value is sent as free text
                                        // with its source name.
                                        foreach (var value in mappingAttr.CaptureAttrValueMappings)
                                        {
                                            if (value.TargeAttrValueId != null)
                                            {
                                                valueList.Add(new ShopeeAttributeValue() { AttrValue = value.TargeAttrValueName, AttrValueId = value.TargeAttrValueId.Value });
                                            }
                                            else
                                            {
                                                valueList.Add(new ShopeeAttributeValue() { AttrValue = value.SourceAttrValueName });
                                            }
                                        }

                                        shopeeAttributes.Add(new ShopeeAttribute()
                                        {
                                            AttrId = attr.Id,
                                            AttributeName = attr.Name,
                                            SelectValues = new ReadOnlyCollection<ShopeeAttributeValue>(valueList)
                                        });
                                        break;
                                    }
                            }
                        }
                    }
                    product.Attributes = shopeeAttributes?.ToArray();
                }
                // The category id is set on the UI dispatcher and the call blocks until it is
                // done; the category name is set afterwards on the calling thread.
                Application.Current.Dispatcher.Invoke(new Action(() => {
                    product.CategoryId = mapping.TargeCategoryId.Value;
                }));
                
                product.CategoryName = mapping.TargeCategoryName;
            }
        }
       
        /// <summary>
        /// 采集导入
        /// </summary>
        public bool CaptureImport(global::GTA.Collect.Model.CollectBox.CaptureProduct[] products)
        {
            // Each captured product becomes a new ShopeeProduct for the current shop, is mapped
            // and given attributes, and is saved as a draft. The method returns true whenever the
            // loop completes, even if individual saves fail.
            foreach (var captureproduct in products)
            {
                Entity.ShopeeProduct product = new ShopeeProduct()
                {
                    Subject =captureproduct.Subject,
                    Images = captureproduct.ProductImg?.Take(8).Select(s => new ShopeeProImage(s)).ToArray(),
                    PackageHeight = (int)captureproduct.PackageHeigth,
                    PackageLength = (int)captureproduct.PackageLength,
                    PackageWidth = (int)captureproduct.PackageWidth,
                    Sku = captureproduct.ParentSku,
                    Weight = captureproduct.ProductWeight,
                    DescriptionInfo = new ReadOnlyCollection<ExtendedDescriptionMode>(new List<ExtendedDescriptionMode>() { new ExtendedDescriptionMode()
                    {FieldType= DescrFieldType.Text,Text=captureproduct.ProductDeteil} }),
                };
                // Unlike the direct import, mapping always runs here, targeting the current shop's
                // site.
                var captureMappingInfo = JSON.GTA.CaptureData.AIMapping.MappingManager.GetMapping(new MappingModel()
                {
                    SourceProductInfo = captureproduct,
                    TargePlatFormType = PlatFormType.Shopee,
                    TargetSite = _productBLL.CurrentShop.ShopSite,
                    GetTargetProperties = GetProperty
                });
                product.CaptureMappingInfo = captureMappingInfo;
                SetProductAttr(product, captureMappingInfo, _productBLL);
                _productBLL.UpdateCurrency(product);
                if (_productBLL.SaveDraftBox(product))
                {
                    // The import record is uploaded by the product's local id only after its draft
                    // saves.
                    CaptureBLL.CreateInstance(_productBLL.CurrentShop).UploadImportRecord(new int[] { captureproduct.ProductLocalId });
                }
            }
            return true;
        }
    }

}
