/*
 * Converts source products into Lazada products and saves them as drafts. The import path saves
 * each product to every target shop. When the source and target platform or site differ, it maps
 * category and attributes and converts prices to the target currency for the save. The dialog path
 * has a window do the saving, then pairs source identities with the newest entries in the shared
 * ProductBLL data. SetProductAttr, with getSkuMapping, turns a mapping into Lazada attributes and
 * rebuilt SKU prices. CaptureImport applies the same mapping to captured products and saves them
 * into the constructor's shop.
 */
using GTA.Collect.Model;
using GTA.Collect.Model.CollectBox;
using HtmlAgilityPack;
using JSON.GTA.API.Contract;
using JSON.GTA.CaptureData;
using JSON.GTA.CaptureData.AIMapping;
using JSON.GTA.CaptureData.CaptureDelegate;
using JSON.GTA.ControlLibrary;
using JSON.GTA.Controls;
using JSON.GTA.Entity;
using JSON.GTA.Lazada.BLL;
using JSON.GTA.Lazada.Entity;
using JSON.GTA.Lazada.Views;
using JSON.GTA.PMS.IConvert;
using JSON.GTA.PMS.ProductConvert;
using JSON.GTA.Utilities;
using Newtonsoft.Json;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
 
namespace JSON.GTA.Lazada.ViewModel
{
    /// <summary>
    /// Instance members work through the ProductBLL bound to the shop given to the constructor; the
    /// static helpers take their ProductBLL as a parameter, so they can run against a different
    /// shop.
    /// </summary>
    public class ProductImport : IProductManagerPMS
    {
        /// <summary>
        /// Created once per instance and shared: import converts and saves with it, the dialog path
        /// reads its Datas, and GetProperty and CaptureImport use it for attribute lookups and
        /// saves.
        /// </summary>
        private ProductBLL _productBLL;
        public ProductImport(OnlineShop currentShop)
        {
            _productBLL = ProductBLL.CreateInstance(currentShop);
        }
        /// <summary>
        /// The interface entry point; it only reorders the arguments for import. When toShops is
        /// passed empty, the direct loop runs zero times and an empty dictionary comes back.
        /// </summary>
        public Dictionary<string, string> ImportProduct(PMSProduct[] products, OnlineShop sourceShop, bool isDirectImport, params OnlineShop[] toShops)
        {
            return this.import(products, sourceShop, toShops, isDirectImport);
        }
        /// <summary>
        /// Returns source identity mapped to saved draft identity. Any exception is caught at the
        /// end, shown in a message box, and whatever the dictionary already held is returned.
        /// </summary>
        public Dictionary<string, string> import(PMSProduct[] products, OnlineShop shop, OnlineShop[] toShops, bool isDirectImport)
        {
            Dictionary<string, string> result = new Dictionary<string, string>();
            try
            {
                // Converted once before any loop; the direct branch reads captureProducts[i] for
                // products[i], so the two arrays are used index for index.
                var captureProducts = _productBLL.ProductConvers(products, shop);
                int successCount = 0;
                int failCount = 0;
                if (isDirectImport)
                {
                    // Shops form the outer loop and products the inner one, so every product is
                    // saved once per shop: two shops and three products give six saves.
                    foreach (var toShop in toShops)
                    {
                        //转化，并且进行属性映射
                        for (int i = 0; i < products.Length; i++)
                        {
 
                            // The result key prefers OnlineProductId and falls back to
                            // ProductIdentity; when both are blank, a dash-free GUID is used so
                            // the saved draft still gets a key.
                            string productId = (string.IsNullOrWhiteSpace(products[i].OnlineProductId) ? products[i].ProductIdentity : products[i].OnlineProductId);
                            if (string.IsNullOrWhiteSpace(productId))
                            {
                                productId = Guid.NewGuid().ToString().Replace("-", "").Trim();
                            }
                            // Converted inside the shop loop, so each target shop works on its own
                            // LazadaProduct.
                            var product = ProductConvert.Convert(products[i], ShopType.Lazada) as LazadaProduct;
                            //映射taget
                            string Currency = shop.ToCurrency();
                            // Mapping runs only when platform type or site differs; for the same
                            // type and site, the converted category, attributes and prices are
                            // kept.
                            if (shop.ShopType != toShop.ShopType || shop.ShopSite != toShop.ShopSite)
                            {
                                var sourceProduct = captureProducts[i];
                                // The target shop's BLL supplies attributes, so the mapping sees
                                // the target site's categories; long.Parse throws on a non-numeric
                                // category id, which the outer catch reports.
                                var targetBLL = ProductBLL.CreateInstance(toShop);
                                //映射二级类目
                                var mapping = MappingManager.GetMapping(new MappingModel
                                {
                                    SourceProductInfo = sourceProduct,
                                    TargePlatFormType = PlatFormType.Lazada,
                                    TargetSite = toShop.ShopSite,
                                    GetTargetProperties = categoryId => GetPropertyConvert(targetBLL.GetAttrs(long.Parse(categoryId)))
                                });
                                // Must be set before SetProductAttr, which reads
                                // product.CaptureMappingInfo.SourceProductInfo while looking up
                                // SKU images.
                                product.CaptureMappingInfo = mapping;
                                SetProductAttr(product, ref Currency, mapping, targetBLL);
                            }
                            // Original prices are kept so they can be restored after the save; the
                            // two lists stay index-aligned with SkuPrices.
                            List<double> OriginPrices = new List<double>();
                            List<double?> OriginSpecialPrices = new List<double?>();
                            if (product.SkuPrices.IsEmptyAndGreaterThanZero())
                            {
                                foreach (LazadaSkuPrice skuPrice in product.SkuPrices)
                                {
                                    OriginPrices.Add(skuPrice.Price);
                                    // Converted from Currency to the target shop's currency and
                                    // rounded to two decimals, e.g. 10 converted at a rate of 0.2
                                    // gives 2.00.
                                    skuPrice.Price = RateHelper.Current.GetRateConverPrice(skuPrice.Price, Currency, toShop.ToCurrency(), false).ToRound(2);
 
                                    // A null special price is still recorded so the restore loop
                                    // below can index both lists by the same j.
                                    OriginSpecialPrices.Add(skuPrice.SpecialPrice);
                                    if (skuPrice.SpecialPrice != null)
                                    {
                                        skuPrice.SpecialPrice = RateHelper.Current.GetRateConverPrice(skuPrice.SpecialPrice.Value, Currency, toShop.ToCurrency(), false).ToRound(2);
                                    }
                                }
                            }
                            // Saved through the source shop's BLL with toShop naming the draft box
                            // that receives it.
                            var saved = _productBLL.SaveDrafBoxByShop(product, toShop);
                            if (product.SkuPrices.IsEmptyAndGreaterThanZero())
                            {
                                // Restores by position, which relies on SkuPrices keeping the same
                                // order and count across the save.
                                for (int j = 0; j < product.SkuPrices.Count(); j++)
                                {
                                    product.SkuPrices[j].Price = OriginPrices[j];
                                    product.SkuPrices[j].SpecialPrice = OriginSpecialPrices[j];
                                }
                            }
 
                            if (saved)
                            {
                                successCount++;
                                // When one product is saved to several shops, only the first saved
                                // identity is kept, because later shops hit the existing key.
                                if (!result.ContainsKey(productId))
                                    result.Add(productId, product.ProductIdentity);
                            }
                            else
                            {
                                failCount++;
                            }
                        }
                    }
                    return result;
                }
                else
                {
                    // The dialog branch: the windows do the saving, and this method only collects
                    // identities afterwards.
                    bool IsShowDialog = false;
                    // Exactly one product opens the single-product window, and more open the batch
                    // template window. Dispatcher.Invoke creates the window on the UI thread and
                    // blocks until ShowDialog returns, so IsShowDialog is set before it is read.
                    if ((captureProducts != null) && (captureProducts.Length == 1))
                    {
                        Application.Current.Dispatcher.Invoke(new Action(() =>
                        {
                            var windowCollectAsingle = new CollectASingle(captureProducts[0], toShops, null);
                            IsShowDialog = windowCollectAsingle.ShowDialog() == true;
                        }));
                    }
                    else if (captureProducts.Length > 1)
                    {
                        Application.Current.Dispatcher.Invoke(new Action(() =>
                        {
                            var windowCollectAsingle = new BatchImportSelectTemplate(captureProducts, toShops, null);
                            IsShowDialog = windowCollectAsingle.ShowDialog() == true;
                        }));
 
                    }
 
                    // A cancelled dialog, or no dialog at all for zero products, throws here; the
                    // catch shows the message and returns the empty dictionary.
                    if (!IsShowDialog)
                    {
                        throw new Exception("导入失败");
                    }
                    // Pairing takes the last products.Length entries of _productBLL.Datas in
                    // order: with 5 entries and 3 products, products 0, 1 and 2 pair with
                    // Datas[2], Datas[3] and Datas[4].
                    int savedProductCount = _productBLL.Datas.Count;
                    int needCreateCount = products.Length;
                    // With fewer saved entries than products, nothing is paired and the empty
                    // dictionary is returned at the end.
                    if (savedProductCount >= needCreateCount)
                    {
                        for (int i = 0; i < needCreateCount; i++)
                        {
                            string onlineProductIdentity = string.Empty;
                            if ((savedProductCount - needCreateCount + i) >= 0)
                            {
                                onlineProductIdentity = savedProductCount == 0 ? null : _productBLL.Datas[savedProductCount - needCreateCount + i].ProductIdentity;
                            }
                            // Same key rule as the direct branch, without the GUID fallback, so a
                            // product with no identity is left out.
                            string productIdentity = (string.IsNullOrWhiteSpace(products[i].OnlineProductId) ? products[i].ProductIdentity : products[i].OnlineProductId);
                            if (!string.IsNullOrWhiteSpace(productIdentity) && !string.IsNullOrWhiteSpace(onlineProductIdentity))
                            {
                                // Dictionary.Add throws on a repeated source identity; the outer
                                // catch turns that into a message and returns the pairs added so
                                // far.
                                result.Add(productIdentity, onlineProductIdentity);
                            }
                        }
                        return result;
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBoxHelper.ShowMessage(ex.Message);
            }
            return result;
        }
        /// <summary>
        /// Passed as the GetTargetProperties callback in CaptureImport, so category attributes are
        /// looked up for the constructor's shop.
        /// </summary>
        private TargetPropertyInfo GetProperty(string categoryId)
        {
            var targetProperties = _productBLL.GetAttrs(long.Parse(categoryId));
            return GetPropertyConvert(targetProperties);
        }
 
        /// <summary>
        /// Turns target attributes into mapping descriptors that carry only target-side names. Each
        /// attribute keeps its name, plus one value entry per child with the child value as a
        /// string. A null or empty Children list gives an empty value list, and a null child value
        /// gives a null name.
        /// </summary>
        public static TargetPropertyInfo GetPropertyConvert(ProductAttr[] targetProperties)
        {
            List<CaptureAttrMapping> attrProperty = new List<CaptureAttrMapping>();
            List<CaptureAttrMapping> skuProperty = new List<CaptureAttrMapping>();
            foreach (var targeProperty in targetProperties)
            {
                CaptureAttrMapping mappingProperty = new CaptureAttrMapping
                {
                    TargeAttrName = targeProperty.Name
                };
                List<CaptureAttrValueMapping> captureAttrValues = new List<CaptureAttrValueMapping>();
                if (targeProperty.Children.IsEmptyAndGreaterThanZero())
                {
                    foreach (var child in targeProperty.Children)
                    {
                        captureAttrValues.Add(new CaptureAttrValueMapping
                        {
                            TargeAttrValueName = child.Value?.ToString()
                        });
                    }
                }
                mappingProperty.CaptureAttrValueMappings = captureAttrValues;
                // Attributes typed Sku go to SkuProperty; every other attribute type goes to
                // AttrProperty.
                if (targeProperty.AttributeType == AttributeTypeEnum.Sku)
                {//sku类
                    skuProperty.Add(mappingProperty);
                }
                else
                {
                    attrProperty.Add(mappingProperty);
                }
            }
            var productProperty = new TargetPropertyInfo
            {
                AttrProperty = attrProperty,
                SkuProperty = skuProperty
            };
            return productProperty;
        }
 
        /// <summary>
        /// 为产品设置属性
        /// </summary>
        public static void SetProductAttr(LazadaProduct product, ref string Currency, MappingModel mapping, ProductBLL productBLL)
        {
            // Nothing happens unless the mapping found a target category with an id above zero; a
            // null id fails this comparison too.
            if (mapping.TargeCategoryId > 0)
            {
                ProductAttr[] attributes = new ProductAttr[0];
                attributes = productBLL.GetAttrs(mapping.TargeCategoryId.Value);
                List<LazadaAttribute> _LazadaAttributes = new List<LazadaAttribute>();
                List<ProductAttrNameForSku> skuAttrs = new List<ProductAttrNameForSku>();
                // With no category attributes, the attribute and SKU-discovery steps are skipped,
                // skuAttrs stays empty, and only the category is assigned.
                if ((attributes != null) && (attributes.Any()))
                {
                    // Looks at the first source SKU only: it takes that SKU's first property that
                    // has an image. If that property is missing, image is null even when later
                    // SKUs have images.
                    var image = mapping.SourceProductInfo?.PriceSkuList?.Select(s => s.SkuPropertyList?.FirstOrDefault(p => !p.AttrValueImage.IsEmpty())).FirstOrDefault();
                    foreach (var attribute in attributes)
                    {
                        // A failure while handling one attribute is caught here, so the remaining
                        // attributes are still processed.
                        try
                        {
                            if (attribute is ProductAttrNameForSku)
                            {
                                #region  NAME for SKU  Sku
 
                                // Matched by target name or label; SourceAttrName can list several
                                // source properties separated by commas, e.g. "Color,Size", all
                                // feeding one Lazada SKU attribute.
                                var targeCaptureAttr = mapping.CaptureSkuMappings?.FirstOrDefault(t => t.TargeAttrName == attribute.Name || t.TargeAttrName == attribute.Label);
                                if (targeCaptureAttr != null)
                                {
                                    var skuAttr = attribute as ProductAttrNameForSku;
                                    List<ProductProperty> productProperties = new List<ProductProperty>();
                                    string[] sourceNames = targeCaptureAttr.SourceAttrName.Split(',');
                                    // Gets a fresh productProperties list on each call, so values
                                    // from one SKU attribute never leak into another.
                                    getSkuMapping(mapping, skuAttrs, skuAttr, productProperties, sourceNames);
                                }
                                #endregion
                            }
                            else
                            {
                                if (mapping.CaptureAttrMappings.IsEmptyAndGreaterThanZero())
                                {
                                    // Plain attributes match a mapping by name, label or id, and
                                    // the first match wins.
                                    var attrMapping = mapping.CaptureAttrMappings?.FirstOrDefault(t => t.TargeAttrName == attribute.Name || t.TargeAttrName == attribute.Label || (t.TargeAttrId == attribute.Id));
 
                                    #region 属性参数
                                    if (attrMapping != null)
                                    {
                                        //mapping.CaptureSourceAttr 源平台属性集
                                        //mapping.CaptureAttrMappings 目标平台属性集
                                        switch (attribute.InputType)
                                        {
                                            //input
                                            case InputTypeEnum.Date:
                                            // enum
                                            case InputTypeEnum.Enum:
                                            // valueEnum (check list)
                                            case InputTypeEnum.Unit:
                                                // For Date, Enum and Unit inputs, the value comes
                                                // from the source side: all source value names are
                                                // joined by commas, e.g. Red and Blue become
                                                // "Red,Blue".
                                                var sourceAttr = mapping.CaptureSourceAttr.FirstOrDefault(s => s.SourceAttrName == attrMapping.SourceAttrName);
                                                if (sourceAttr.CaptureAttrValueMappings.IsEmptyAndGreaterThanZero())
                                                {
                                                    _LazadaAttributes.Add(new LazadaAttribute
                                                    {
                                                        AttrName = attribute.Name,
                                                        AttrValue = string.Join(",", sourceAttr.CaptureAttrValueMappings?.Select(s => s.SourceAttrValueName))
                                                    });
                                                }
                                                break;
                                            // checkbox (check list)
                                            case InputTypeEnum.MultiEnum:
                                            // tag input
                                            case InputTypeEnum.MultiBottonCheck:
                                            // valueList
                                            case InputTypeEnum.MultiInput:
                                            case InputTypeEnum.MultiEnumInput:
                                                // Multi-value inputs use the target-side value
                                                // names; each non-empty one becomes its own
                                                // LazadaAttribute with the same name, so three
                                                // values add three entries. Any other input type
                                                // adds nothing.
                                                if (attrMapping.CaptureAttrValueMappings.IsEmptyAndGreaterThanZero())
                                                {
                                                    //如果属性有多个值
                                                    foreach (var av in attrMapping.CaptureAttrValueMappings)
                                                    {
                                                        if (!av.TargeAttrValueName.IsEmpty())
                                                        {
                                                            _LazadaAttributes.Add(new LazadaAttribute
                                                            {
                                                                AttrName = attribute.Name,
                                                                AttrValue = av.TargeAttrValueName
                                                            });
                                                        }
                                                    }
                                                }
                                                break;
                                        }
                                    }
                                    #endregion
                                }
                            }
                        }
                        catch (Exception e) { }
                    }
                    // Replaces whatever attributes the converted product carried with the ones
                    // built here.
                    product.LazadaAttributes = _LazadaAttributes?.ToArray();
                    // A fallback that runs only when no SKU attribute matched by name and the
                    // first source SKU has an image-bearing property. It uses the category's first
                    // SKU-type attribute.
                    if (!skuAttrs.IsEmptyAndGreaterThanZero() && (image != null))
                    {
                        var skuAttr = attributes.FirstOrDefault(a => a is ProductAttrNameForSku) as ProductAttrNameForSku;
 
                        #region mapping source skuProperty
                        List<ProductProperty> productProperties = new List<ProductProperty>();
                        // The source property that carries the image becomes the selectable values
                        // of that SKU attribute.
                        if (mapping.SourceProductInfo.FilterSkuPropertys.Contains(o => o.PropertyName == image.PropertyName))
                        {
                            productProperties.Add(mapping.SourceProductInfo.FilterSkuPropertys.FirstOrDefault(o => o.PropertyName == image.PropertyName));
                        }
 
                        if (productProperties.IsEmptyAndGreaterThanZero())
                        {
                            var skupriceConvert = CaptureBLL.ProductPropertyConvert(productProperties.ToArray());
                            skuAttr.SelecedItems = skupriceConvert.Value;
                            skuAttrs.Add(skuAttr);
                        }
                        #endregion
 
                        #region mapping source SourceAttr
 
                        // Points the image property's mapping at the chosen attribute's label.
                        // Source properties whose mappings still have an empty target name are
                        // then merged into one synthetic SKU attribute named by joining them, e.g.
                        // "Size,Material".
                        if (mapping.CaptureSkuMappings.IsEmptyAndGreaterThanZero())
                        {
                            // Cleared so values already used for the image attribute are not fed
                            // into the synthetic attribute.
                            productProperties.Clear();
                            var sourceAttr = mapping.CaptureSkuMappings?.FirstOrDefault(s => s.SourceAttrName == image.PropertyName);
                            if (sourceAttr != null)
                            {
                                sourceAttr.TargeAttrName = skuAttr.Label;
                            }
 
                            var skuAttrNameMapping = mapping.CaptureSkuMappings?.Where(s => s.TargeAttrName.IsEmpty());
                            if (skuAttrNameMapping.IsEmptyAndGreaterThanZero())
                            {
                                string[] names = skuAttrNameMapping.Select(s => s.SourceAttrName).ToArray();
                                var name = string.Join(",", names);
                                getSkuMapping(mapping, skuAttrs, new ProductAttrNameForSku(name, name, false, true), productProperties, skuAttrNameMapping.Select(s => s.SourceAttrName).ToArray());
                            }
                        }
 
                        #endregion
 
                    }
                }
                // Rebuilds SKU prices only when at least one SKU attribute got values; otherwise
                // the existing SkuPrices and the caller's currency stay as they were.
                if (skuAttrs.IsEmptyAndGreaterThanZero())
                {
                    List<List<int>> SkuConversions = new List<List<int>>();
                    foreach (var attr in skuAttrs)
                    {
                        // One entry per SKU attribute, built from its number of selected values,
                        // and passed to AllCombinationsOf below.
                        SkuConversions.Add(CollectASingleViewModel.Conversion(attr.SelecedItems.OfType<String>().Count()));
                    }
                    List<LazadaSkuPrice> _skuPrices = new List<LazadaSkuPrice>();
                    // Each combination holds one index per SKU attribute; item[i] picks a selected
                    // value of skuAttrs[i], so every combination becomes one SKU.
                    foreach (var item in CollectASingleViewModel.AllCombinationsOf(SkuConversions))
                    {
                        var _skuAttrs = new List<LazadaAttribute>();
                        List<string> newSkuAttrValues = new List<string>();
                        List<LazadaProImage> _skuImages = new List<LazadaProImage>();
 
                        for (int i = 0; i < SkuConversions.Count(); i++)
                        {
                            int conversionsIndex = item[i];
                            // A selected value can hold several comma-separated parts; each part
                            // is collected for price matching and searched for an image.
                            var attrs = skuAttrs[i].SelecedItems.OfType<String>().ToArray()[conversionsIndex].Split(',');
                            foreach (var attr in attrs)
                            {
                                newSkuAttrValues.Add(attr);
                                //找出图片
                                string images = product.CaptureMappingInfo.SourceProductInfo.PriceSkuList?.FirstOrDefault(p => p.SkuPropertyList.Contains(s => s.PropertyValueName == attr))?.SkuPropertyList?.FirstOrDefault(s => s.PropertyValueName == attr)?.AttrValueImage;
                                if (!string.IsNullOrWhiteSpace(images))
                                {
                                    if (!_skuImages.Contains(p => p.ImageUri == images))
                                    {
                                        _skuImages.Add(new LazadaProImage(images));
                                    }
                                }
                            }
 
                            _skuAttrs.Add(new LazadaAttribute
                            {
                                AttrName = skuAttrs[i].Name,
                                Label = skuAttrs[i].Label,
                                AttrValue = skuAttrs[i].SelecedItems.OfType<String>().ToArray()[conversionsIndex]
                            });
                        }
                        var skuPrice = new LazadaSkuPrice
                        {
                            SkuAttributes = _skuAttrs.ToReadOnlyCollection(),
                            ImageUrls = _skuImages.ToArray()
                        };
                        if (mapping.SourceProductInfo.PriceSkuList != null)
                        {//获取sku属性相同的skuPrice信息
                            // A source SKU matches when its property count equals the number of
                            // collected parts and each of its value names is among them, in any
                            // order: parts Red and L match a source SKU with properties L and Red.
                            // There is no break, so the last match's values remain.
                            foreach (var skuPriceList in mapping.SourceProductInfo.PriceSkuList)
                            {
                                if (newSkuAttrValues.Count() == skuPriceList.SkuPropertyList.Length)
                                {
                                    bool IsSkuPrice = true;
                                    foreach (var skuAttr in skuPriceList.SkuPropertyList)
                                    {
                                        if (!newSkuAttrValues.Contains(skuAttr.PropertyValueName))
                                        {
                                            IsSkuPrice = false;
                                            break;
                                        }
                                    }
                                    if (IsSkuPrice)
                                    {
                                        List<LazadaProImage> images = new List<LazadaProImage>();
                                        foreach (var skuPropertyList in skuPriceList.SkuPropertyList)
                                        {
                                            if (!string.IsNullOrWhiteSpace(skuPropertyList.AttrValueImage))
                                            {
                                                if (images.FirstOrDefault(o => o.ImageUri == skuPropertyList.AttrValueImage) == null)
 
                                                    images.Add(new LazadaProImage(skuPropertyList.AttrValueImage));
                                            }
                                        }
                                        // A match supplies price, activity price as special price,
                                        // stock, store code and images, replacing the images
                                        // gathered above.
                                        skuPrice.Price = skuPriceList.Price;
                                        skuPrice.SpecialPrice = skuPriceList.ActivityPrice;
                                        skuPrice.Quantity = skuPriceList.Stock;
                                        skuPrice.SellerSku = skuPriceList.StoreCode;
                                        skuPrice.ImageUrls = images.ToArray();
                                    }
                                }
                            }
                        }
                        // Combinations with no matching source SKU are still added, carrying only
                        // attributes and images.
                        _skuPrices.Add(skuPrice);
                    }
                    // Rebuilt prices are tagged with this currency, so callers convert from USD
                    // rather than from the source shop's currency.
                    Currency = "USD";
                    product.SkuPrices = _skuPrices.ToReadOnlyCollection();
                }
                // The check at the top ensures TargeCategoryId has a value here.
                product.CategoryId = mapping.TargeCategoryId.Value;
                product.CategoryName = mapping.TargeCategoryName;
            }
        }
 
        /// <summary>
        /// Finds the filtered source SKU properties named in SourceAttrNames and appends them to
        /// the caller's list. It converts them into the attribute's selected values and registers
        /// the attribute in skuAttrs. Names with no match are skipped; if none match, the attribute
        /// is not registered.
        /// </summary>
        private static void getSkuMapping(MappingModel mapping, List<ProductAttrNameForSku> skuAttrs, ProductAttrNameForSku skuAttr, List<ProductProperty> productProperties, string[] SourceAttrNames)
        {//映射颜色尺寸到sku
            foreach (string sourceAttrName in SourceAttrNames)
            {
                if (mapping.SourceProductInfo.FilterSkuPropertys.Contains(o => o.PropertyName == sourceAttrName))
                {
                    productProperties.Add(mapping.SourceProductInfo.FilterSkuPropertys.FirstOrDefault(o => o.PropertyName == sourceAttrName));
                }
            }
            if (productProperties.IsEmptyAndGreaterThanZero())
            {
                var skuPriceDic = CaptureBLL.ProductPropertyConvert(productProperties.ToArray());
                skuAttr.SelecedItems = skuPriceDic.Value;
                skuAttrs.Add(skuAttr);
            }
        }
 
        /// <summary>
        /// 导入产品
        /// </summary>
        public bool CaptureImport(CaptureProduct[] products)
        {
            // Each captured product is mapped and saved on its own; a failed save does not stop
            // the loop.
            foreach (var product in products)
            {
                // Keeps at most eight images; the int casts drop fractional package dimensions,
                // e.g. 12.9 becomes 12.
                var tempProduct = new LazadaProduct
                {
                    Subject = product.Subject,
                    Images = LazadaProImage.Create(product.ProductImg?.Take(8).ToArray()),
                    PackageHeight = (int)product.PackageHeigth,
                    PackageLength = (int)product.PackageLength,
                    PackageWidth = (int)product.PackageWidth,
                    PackageWeight = (double)product.ProductWeight,
                    Description = product.ProductDeteil
                };
                #region 分类映射
                //映射二级类目
                var mapping = MappingManager.GetMapping(new MappingModel
                {
                    SourceProductInfo = product,
                    TargePlatFormType = PlatFormType.Lazada,
                    TargetSite = _productBLL.CurrentShop.ShopSite,
                    GetTargetProperties = GetProperty
                });
                // Stored before SetProductAttr, which reads the source SKUs through this mapping.
                tempProduct.CaptureMappingInfo = mapping;
                // Captured prices are taken as USD, and SetProductAttr can only set USD again;
                // below, they are converted to the current shop's currency and rounded to two
                // decimals.
                string Currency = "USD";
                SetProductAttr(tempProduct, ref Currency, mapping, _productBLL);
                if (tempProduct.SkuPrices.IsEmptyAndGreaterThanZero())
                {
                    foreach (LazadaSkuPrice skuPrice in tempProduct.SkuPrices)
                    {
                        skuPrice.Price = RateHelper.Current.GetRateConverPrice(skuPrice.Price, Currency, _productBLL.CurrentShop.ToCurrency(), false).ToRound(2);
                        if (skuPrice.SpecialPrice != null)
                        {
                            skuPrice.SpecialPrice = RateHelper.Current.GetRateConverPrice(skuPrice.SpecialPrice.Value, Currency, _productBLL.CurrentShop.ToCurrency(), false).ToRound(2);
                        }
                    }
                }
                #endregion
 
                // The import record is uploaded only for drafts that saved, keyed by the captured
                // product's local id.
                if (_productBLL.SaveDraftBox(tempProduct))
                {
                    CaptureBLL.CreateInstance(_productBLL.CurrentShop).UploadImportRecord(new int[] { product.ProductLocalId });
                }
            }
            // Returns true once every product has been tried, whatever each save returned.
            return true;
        }
    }
}
