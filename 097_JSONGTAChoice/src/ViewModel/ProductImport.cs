/*
 * Imports products into the Choice platform, either from PMS products or from collected capture
 * products. ImportProduct either converts each product and saves a copy into every target shop,
 * or, for batch import, opens a dialog on the UI thread and then reads the new identities back
 * from _productBLL.Datas. Along the way the code can call MappingManager to auto-map categories
 * and attributes, and SetProductAttr turns the mapping into property and SKU lists. setDefaultSku
 * and GetDefaultProperty fill in SKU mappings, and SetSkuPriceInfo expands SKU values into every
 * combination through AllCombinationsOf. CaptureImport runs the same mapping path for capture
 * products and saves them as drafts; every instance method shares the one _productBLL bound to the
 * constructor's shop.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using JSON.GTA.API.Contract;
using JSON.GTA.BLL;
using JSON.GTA.Choice.BLL;
using JSON.GTA.Entity;
using JSON.GTA.PMS;
using JSON.GTA.PMS.IConvert;

namespace JSON.GTA.Choice.ViewModel
{

    /// <summary>
    /// ali商品的导入
    /// </summary>
    public class ProductImport : IProductManagerPMS
    {
        #region Ctor

        /// <summary>
        /// Bound to the shop given to the constructor; it supplies conversion, category attributes,
        /// currency updates, draft saving and the Datas list read after a batch import.
        /// </summary>
        private Choice.BLL.ProductBLL _productBLL;

        public ProductImport(OnlineShop currentShop)
        {
            _productBLL = Choice.BLL.ProductBLL.CreateInstance(currentShop);
        }

        #endregion Ctor

        #region Methods

        /// <summary>
        /// 导入pms商品
        /// </summary>
        /// <param name="products"></param>
        /// <param name="shop"></param>
        /// <param name="isDirectImport">false是批量导入</param>
        /// <param name="toShops"></param>
        /// <returns></returns>
        public Dictionary<string, string> ImportProduct(PMSProduct[] products, OnlineShop shop, bool isDirectImport, params OnlineShop[] toShops)
        {
            // Converted products keyed by online id, then identity, then a random GUID; a repeated
            // key makes the Add below throw.
            Dictionary<string, JSON.GTA.Choice.Entity.ChoiceProductInfo> challengDic = new Dictionary<string, JSON.GTA.Choice.Entity.ChoiceProductInfo>();
            //产品标识和平台的产品ID
            Dictionary<string, string> dsResult = new Dictionary<string, string>();
            // Converted once for both branches; the direct branch reads captureProducts[i]
            // alongside products[i], so it relies on both having the same order and length.
            List<global::GTA.Collect.Model.CollectBox.CaptureProduct> captureProducts = _productBLL.ProductConvers(products, shop);
            if (isDirectImport)//直接导入
            {

                for (int i = 0; i < products.Length; i++)
                {
                    // The online product id wins over the local identity, so a product already
                    // listed online is keyed by its platform id.
                    var key = string.IsNullOrWhiteSpace(products[i].OnlineProductId) ? products[i].ProductIdentity : products[i].OnlineProductId;
                    // A hyphen-free GUID gives a 32-character key, so a product with neither id
                    // still gets its own slot.
                    if (string.IsNullOrWhiteSpace(key)) key = System.Guid.NewGuid().ToString().Replace("-", "").Trim();
                    //目动匹配采集箱商品
                    var product = PMS.ProductConvert.ProductConvert.Convert(products[i], JSON.GTA.API.Contract.ShopType.Choice) as JSON.GTA.Choice.Entity.ChoiceProductInfo;
                    // Auto-mapping runs only when the source shop type differs from that of the
                    // first target shop; same-type imports keep the converted attributes as they
                    // are.
                    if (shop.ShopType != toShops.FirstOrDefault().ShopType)
                    {
                        var captureProduct = captureProducts[i];
                        // GetProperty is passed as a callback so the mapping engine can fetch
                        // target category attributes from a category id string.
                        var mapping = CaptureData.AIMapping.MappingManager.GetMapping(new MappingModel
                        {
                            SourceProductInfo = captureProduct,
                            TargePlatFormType = global::GTA.Collect.Model.PlatFormType.AliChoice,
                            TargetSite = ShopSite.AliExpress,
                            GetTargetProperties = GetProperty,
                        });
                        // Stored on the product because SetProductAttr later reads its
                        // SourceProductInfo when looking for SKU images.
                        product.CaptureMappingInfo = mapping;
                        SetProductAttr(product, mapping, _productBLL);
                    }
                    if (toShops.Length > 0 && product.DetailSourceList.IsEmptyAndGreaterThanZero())
                    {
                        // Uses the marketing module of the first target shop only; each HTML block
                        // goes through two reader passes, and the second pass takes the output of
                        // the first.
                        var marketBll = BLL.MarketingModuleBLL.CreateInstances(toShops[0]);
                        foreach (var item in product.DetailSourceList)
                        {
                            if (item.WebDetail.IsEmptyAndGreaterThanZero())
                            {
                                foreach (var dt in item.WebDetail)
                                {
                                    if (dt.Type == Ali.Entity.NewMobileDetailType.Html)
                                    {
                                        var html = dt as Ali.Entity.ProductDetailNewForHtml;
                                        html.Contents = marketBll.ReaderAllConten(html.Contents);
                                        html.Contents = marketBll.ReaderAllContenNew(html.Contents);
                                    }
                                }
                            }
                        }
                    }
                    // A UnitID of zero is treated as unset and replaced by the fixed default.
                    if (product.UnitID == 0)
                    {
                        product.UnitID = 100000015;//单位默认为“件
                    }
                    challengDic.Add(key, product);
                }
            }
            else// 批量导入
            {
                //打开二次确认弹框
                if (captureProducts != null && captureProducts.Any() && captureProducts.Count == 1)
                {
                    // Dispatcher.Invoke runs synchronously on the UI thread and ShowDialog blocks,
                    // so the PID lookup below only runs after the user closes the dialog.
                    System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        var views = new JSON.GTA.Choice.Views.MatchingProduct(captureProducts[0], toShops, DetailTemplatesCallBack);
                        views.ShowDialog();
                    }), new object[0]);
                }
                else
                {
                    System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        //选择模板
                        var view = new JSON.GTA.Choice.Views.BatchImportSelectTemplate(captureProducts?.ToArray(), toShops, DetailTemplatesCallBack);
                        view.ShowDialog();
                    }), new object[0]);
                }

                //取返回的 PID
                var startIndex = _productBLL.Datas.Count;

                var count = products.Length;

                for (int i = 0; i < count; i++)
                {
                    string pid = string.Empty;
                    // Example: with 10 entries in Datas and 3 products, indices 7, 8 and 9 are
                    // read; if Datas holds fewer entries than there are products, the leading
                    // products get no pid.
                    if (startIndex - count + i >= 0)
                    {
                        pid = startIndex == 0 ? null : _productBLL.Datas[startIndex - count + i].ProductIdentity;
                    }
                    
                    var key = string.IsNullOrWhiteSpace(products[i].OnlineProductId) ? products[i].ProductIdentity : products[i].OnlineProductId;

                    // Only pairs with both a key and a pid are returned, so unsaved products are
                    // left out of the result.
                    if (!string.IsNullOrWhiteSpace(key) && !string.IsNullOrWhiteSpace(pid)) 
                        dsResult.Add(key, pid);
                }

                // Batch import returns here; the per-shop saving loop below runs only for direct
                // import.
                return dsResult;
            }
            var resultIndex = 0;
            var existIndex = 0;
            var totalCount = challengDic.Count;
            // The same product objects are reused for every target shop, so their ids and state
            // are reset on each pass before saving.
            foreach (OnlineShop OnlineShop in toShops)
            {
                foreach (var entry in challengDic)
                {
                    var productShopProduct = entry.Value;
                    // Clears the ids and online state carried over from the source, so each save
                    // starts from a blank identity in the target shop.
                    productShopProduct.ProductId = null;
                    productShopProduct.ProLocalId = 0;
                    productShopProduct.OnlineState = null;
                    productShopProduct.ProductIdentity = string.Empty;
                    if (productShopProduct.SourceList.IsEmptyAndGreaterThanZero())
                    {
                        foreach (var item in productShopProduct.SourceList)
                        {
                            // Source items get new GUIDs so the copy shares no item ids with the
                            // source product.
                            item.Id = System.Guid.NewGuid();
                        }
                    }

                    var anyUpdate = false;
                    var currnyOld = productShopProduct.Currency;
                    var currnyNew = OnlineShop.Currency;
                    // Converts prices from the product's current currency to the target shop's
                    // currency before saving.
                    _productBLL.UpdateCurrency(productShopProduct, currnyOld, currnyNew, 0);

                    // When a ProductBLL instance exists for the target shop, EnsureLocalLatest
                    // reports whether it stored anything; otherwise the DAL saves directly and
                    // anyUpdate stays false.
                    if (Choice.BLL.ProductBLL.Exetit(OnlineShop))
                        anyUpdate = Choice.BLL.ProductBLL
                                       .CreateInstance(OnlineShop)
                                       .EnsureLocalLatest(productShopProduct, false);
                    else
                        new JSON.GTA.Choice.DAL.Impl.ProductDAL(OnlineShop).SaveProduct(productShopProduct);

                    if (anyUpdate)
                    {
                        resultIndex++;

                        //存放临时字典
                        if (!dsResult.ContainsKey(entry.Key))
                            dsResult.Add(entry.Key, entry.Value.ProductIdentity);
                    }
                    else
                    {
                        existIndex++;

                    }
                }
            }

            return dsResult;
        }

        /// <summary>
        /// 获取目标属性的匹配值
        /// </summary>
        /// <param name="categoryId"></param>
        /// <returns></returns>
        private TargetPropertyInfo GetProperty(string categoryId)
        {
            // long.Parse throws on an id that is not numeric; attributes are requested with the
            // same flags that SetProductAttr uses.
            var list = _productBLL.ProductCategoryBLL.GetProductAttributes(long.Parse(categoryId), false, true);
            return GetPropertyConvert(list);
        }

        /// <summary>
        /// Splits target category attributes into ordinary and SKU attribute mappings for the
        /// mapping engine. Only attributes with child values carry value mappings, and an attribute
        /// goes into the SKU list only if it is both a SKU attribute and has children. Every other
        /// attribute, including a SKU attribute without children, lands in AttrProperty.
        /// </summary>
        public static TargetPropertyInfo GetPropertyConvert(Ali.Entity.AliProductAttribute2[] targetProperties)
        {
            var captureProperties = new List<CaptureAttrMapping>();
            var captureSkus = new List<CaptureAttrMapping>();
            foreach (var item in targetProperties)
            {
                var capture = new CaptureAttrMapping()
                {
                    TargeAttrId = item.Id,
                    TargeAttrName = item.DisplayName,
                };
                if (item is Ali.Entity.AliProductAttribute2WithChildren)
                {
                    var capValus = new List<CaptureAttrValueMapping>();
                    foreach (var val in ((Ali.Entity.AliProductAttribute2WithChildren)item).Values)
                    {
                        capValus.Add(new CaptureAttrValueMapping
                        {
                            TargeAttrValueId = val.Id,
                            TargeAttrValueName = val.Names?.ToString(),
                        });
                    }
                    capture.CaptureAttrValueMappings = capValus;
                    if (item is Ali.Entity.AliProductAttribute2ForSku)
                    {
                        captureSkus.Add(capture);
                    }
                    else
                    {
                        captureProperties.Add(capture);
                    }
                }
                else
                {
                    captureProperties.Add(capture);
                }
            }
            return new TargetPropertyInfo
            {
                AttrProperty = captureProperties,
                SkuProperty = captureSkus,
            };
        }

        /// <summary>
        /// Passed to both import dialogs as the callback that opens the detail template editor
        /// modally, for adding or editing a template.
        /// </summary>
        public void DetailTemplatesCallBack(bool isAdd, List<JSON.GTA.Entity.DetailTemplateEntity> listExistTemplates = null, JSON.GTA.Entity.DetailTemplateEntity template = null)
        {
            var view = new JSON.GTA.CaptureData.Templates(isAdd, listExistTemplates, template);
            view.ShowDialog();
        }

        #region 判断是否存在相同的值

        /// <summary>
        /// 将数组调整为整数集合
        /// </summary>
        /// <param name="a"></param>
        /// <returns></returns>
        public static List<int> Conversion(int a)
        {
            List<int> result = new List<int>();
            for (int index = 0; index < a; index++)
            {
                result.Add(index);
            }
            return result;
        }
        /// <summary>
        /// 求各集合元素的所有组合
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="sets"></param>
        /// <returns></returns>
        public static List<List<T>> AllCombinationsOf<T>(List<List<T>> sets)
        {
            List<List<T>> combinations = new List<List<T>>();

            // prime the data
            foreach (var value in sets[0])
                combinations.Add(new List<T> { value });

            foreach (var set in sets.Skip(1))
                combinations = AddExtraSet(combinations, set);

            return combinations;
        }

        private static List<List<T>> AddExtraSet<T>(List<List<T>> combinations, List<T> set)
        {
            // For each value of the new set, every existing combination is copied and the value is
            // appended, so earlier lists are never changed and the last index varies slowest.
            var newCombinations = set
                .SelectMany(value => combinations,
                           (value, combination) =>
                           new List<T>(combination) { value })
                .ToList();
            return newCombinations;
        }


        #endregion

       
        #endregion Methods


        #region 获取sku

        /// <summary>
        /// 获取属性信息
        /// </summary>
        /// <param name="product"></param>
        /// <param name="mapping"></param>
        /// <param name="productBLL"></param>
        public static void SetProductAttr(Entity.ChoiceProductInfo product, MappingModel mapping, BLL.ProductBLL productBLL)
        {
            // Without a positive target category nothing is changed, not even CategoryId.
            if (!(mapping.TargeCategoryId > 0)) return;
            var attrs = productBLL.ProductCategoryBLL.GetProductAttributes(mapping.TargeCategoryId.Value, false, true);
            List<Ali.Entity.AliProductProperty> attrsProperty = new List<Ali.Entity.AliProductProperty>();
            List<Ali.Entity.AliProductSkuProperty> skus = new List<Ali.Entity.AliProductSkuProperty>();
            if (attrs != null && attrs.Any())
            {
                // Only the first entry of PriceSkuList is checked: its first property that has a
                // value image, or null.
                var first = mapping.SourceProductInfo?.PriceSkuList?.Select(s => s?.SkuPropertyList?.FirstOrDefault(p => !p.AttrValueImage.IsEmpty()))?.FirstOrDefault();
                if (mapping.CaptureAttrMappings.IsEmptyAndGreaterThanZero() || mapping.CaptureSkuMappings.IsEmptyAndGreaterThanZero())
                {
                    // True when an existing SKU mapping with a target name already covers the
                    // image-bearing source property, matched by name or within a comma-separated
                    // name list.
                    var isImageUrl = mapping.CaptureSkuMappings?.Contains(s =>
                         (s.SourceAttrName == first?.PropertyName || s.SourceAttrName.Split(',').Contains(first?.PropertyName))
                        && !s.TargeAttrName.IsEmpty()) == true;
                    foreach (var attr in attrs)
                    {
                        if (attr is Ali.Entity.AliProductAttribute2ForSku)
                        {
                            var skuAttr = attr as Ali.Entity.AliProductAttribute2ForSku;
                            if (mapping.CaptureSkuMappings.IsEmptyAndGreaterThanZero())
                            {
                                // A mapping matches the target attribute by display name or by id.
                                var attrMapping = mapping.CaptureSkuMappings.FirstOrDefault(t => t.TargeAttrName == attr.DisplayName || t.TargeAttrId == attr.Id);
                                if (attrMapping != null && attrMapping.CaptureAttrValueMappings.IsEmptyAndGreaterThanZero())
                                {
                                    foreach (var v in attrMapping.CaptureAttrValueMappings)
                                    {
                                        if (attr is Ali.Entity.AliProductAttribute2WithChildren)
                                        {
                                            // When no target value matches by display name,
                                            // English name or id, the SKU value id falls back to
                                            // 0.
                                            var skuValue = new Ali.Entity.AliProductSkuProperty(
                                             attr.Id,
                                             ((Ali.Entity.AliProductAttribute2WithChildren)attr).Values.FirstOrDefault(m => m.Names?.ToString() == v.TargeAttrValueName || m.Names.NameEn == v.TargeAttrValueName || m.Id == v.TargeAttrValueId)?.Id ?? 0);
                                            // The image comes first from the mapping's custom
                                            // image; failing that, it comes from the source SKU
                                            // whose value names match the mapping's
                                            // comma-separated source values.
                                            if (skuAttr.CustomizedPic && !v.CustomImage.IsEmpty())
                                            {
                                                skuValue.CustomImage = Ali.Entity.AliProductImage.Create(v.CustomImage);
                                            }
                                            else
                                            if (skuAttr.CustomizedPic && product.CaptureMappingInfo.SourceProductInfo != null && product.CaptureMappingInfo.SourceProductInfo.PriceSkuList.IsEmptyAndGreaterThanZero())
                                            {
                                                skuValue.CustomImage = Ali.Entity.AliProductImage.Create(product.CaptureMappingInfo.SourceProductInfo.PriceSkuList.FirstOrDefault(o => o.SkuPropertyList.Select(i => i.PropertyValueName).ToArray().IsAssignment(v.SourceAttrValueName.Split(',')))?.SkuPropertyList?.FirstOrDefault(o => !string.IsNullOrWhiteSpace(o.AttrValueImage))?.AttrValueImage);
                                            }
                                            skus.Add(skuValue);
                                        }
                                    }
                                }
                                else
                                if (skuAttr.CustomizedPic && !isImageUrl)
                                {
                                    if (attrMapping != null)
                                    {
                                        mapping.CaptureSkuMappings.Remove(attrMapping);

                                    }
                                    setDefaultSku(mapping, skus, first, skuAttr);
                                }
                            }
                            else
                            {
                                // With no SKU mappings at all, a source property is chosen by name
                                // and mapped automatically.
                                GetDefaultProperty(mapping, skus, skuAttr, isImageUrl, first);
                            }
                        }
                        else if (mapping.CaptureAttrMappings.IsEmptyAndGreaterThanZero())
                        {
                            var attrMapping = mapping.CaptureAttrMappings.FirstOrDefault(t => t.TargeAttrName == attr.DisplayName || t.TargeAttrId == attr.Id);
                            if (attrMapping != null)
                            {
                               
                                switch (attr.AttributeShowTypeValue)
                                {
                                    // Color and slide-bar attributes take the mapped target value
                                    // ids; values without a positive id are skipped.
                                    case Ali.Entity.AliProductAttributeShowTypes.Color://颜色
                                    case Ali.Entity.AliProductAttributeShowTypes.SlideBar://滑动条
                                        {
                                            if (attrMapping.CaptureAttrValueMappings.IsEmptyAndGreaterThanZero())
                                            {
                                                foreach (var av in attrMapping.CaptureAttrValueMappings)
                                                {
                                                    if (av.TargeAttrValueId > 0)
                                                    {
                                                        attrsProperty.Add(new Ali.Entity.AliProductProperty(attr.Id, av.TargeAttrValueId.Value));
                                                    }
                                                }
                                            }
                                        }
                                        break;
                                    case Ali.Entity.AliProductAttributeShowTypes.CheckBox:
                                    case Ali.Entity.AliProductAttributeShowTypes.ComboBox:
                                    case Ali.Entity.AliProductAttributeShowTypes.RadioButton:
                                    case Ali.Entity.AliProductAttributeShowTypes.Date:
                                        {
                                            // Choice-type attributes send the source value names,
                                            // joined with commas, as one free-text value taken
                                            // from CaptureSourceAttr.
                                            var sourceAttr = mapping.CaptureSourceAttr.FirstOrDefault(s => s.SourceAttrName == attrMapping.SourceAttrName);
                                            if (sourceAttr.CaptureAttrValueMappings.IsEmptyAndGreaterThanZero())
                                            {
                                                attrsProperty.Add(new Ali.Entity.AliProductProperty(attr.Id, string.Join(",", sourceAttr.CaptureAttrValueMappings?.Select(s => s.SourceAttrValueName))));
                                            }
                                        }
                                        break;

                                    default:
                                        break;
                                }
                            }
                        }
                    }

                    // Replaced even when empty, so properties from the earlier conversion are
                    // dropped whenever attributes were found and mappings exist.
                    product.PropertyList = new ReadOnlyCollection<Ali.Entity.AliProductProperty>(attrsProperty);
                    if (skus != null && skus.Any())
                    {
                        // SKU prices are built only when SKU values were produced, and the
                        // currency is then fixed to USD.
                        var skuPrices = SetSkuPriceInfo(mapping, skus);
                        product.Currency = "USD";
                        product.SkuPriceList = new ReadOnlyCollection<Choice.Entity.ChoiceProductSkuPrice>(skuPrices);
                        product.SkuPropertyList = new ReadOnlyCollection<Ali.Entity.AliProductSkuProperty>(skus);
                    }
                }
            }
            // Set whenever a target category exists, even when the category returned no
            // attributes.
            product.CategoryId = mapping.TargeCategoryId.Value;
            product.CategoryName = mapping.TargeCategoryName;
        }

        /// <summary>
        /// 获取渠道的sku
        /// </summary>
        /// <param name="mapping"></param>
        /// <param name="skus"></param>
        /// <param name="skuAttr"></param>
        /// <param name="isImageUrl"></param>
        /// <param name="imageProperty"></param>
        public static void GetDefaultProperty(MappingModel mapping, List<Ali.Entity.AliProductSkuProperty> skus, Ali.Entity.AliProductAttribute2ForSku skuAttr, bool isImageUrl, global::GTA.Collect.Model.CollectBox.ProductProperty imageProperty)
        {
            // Picks which source property feeds the SKU attribute, then delegates to
            // setDefaultSku.
            global::GTA.Collect.Model.CollectBox.ProductProperty first = null;
            if (skuAttr.CustomizedPic && !isImageUrl && imageProperty != null)
            {
                first = imageProperty;
            }
            else
            {
                // Otherwise the first source SKU's property is used if its name equals or contains
                // the attribute's display name and is not yet mapped.
                first = mapping.SourceProductInfo?.PriceSkuList?.Select(s => s?.SkuPropertyList?.FirstOrDefault(p => (p.PropertyName == skuAttr.DisplayName || p.PropertyName.Contains(skuAttr.DisplayName)) && !mapping.CaptureSkuMappings.Contains(f => f?.SourceAttrName == p.PropertyName)))?.FirstOrDefault();
            }
            if (first != null)
            {
                // setDefaultSku adds to this list, so it must exist before the call.
                if (mapping.CaptureSkuMappings == null) mapping.CaptureSkuMappings = new List<CaptureAttrMapping>();
                setDefaultSku(mapping, skus, first, skuAttr);
            }
        }

        /// <summary>
        /// sku组合的信息
        /// </summary>
        /// <param name="mapping"></param>
        /// <param name="skus"></param>
        /// <returns></returns>
        public static List<Entity.ChoiceProductSkuPrice> SetSkuPriceInfo(MappingModel mapping, List<Ali.Entity.AliProductSkuProperty> skus)
        {
            // Groups SKU values by attribute id in order of first appearance and emits one SKU
            // price per combination of one value from each group. Example: two colors under
            // attribute A and three sizes under B give index sets [[0,1],[0,1,2]] and 6 SKU
            // prices.
            var skusAttrs = new List<List<int>>();
            var lstAttrs = new List<List<Ali.Entity.AliProductSkuProperty>>();
            foreach (var item in skus.GroupBy(t => t.AttrId))
            {
                skusAttrs.Add(Conversion(item.Count()));
                var lst = new List<Ali.Entity.AliProductSkuProperty>();
                foreach (var attrValue in item)
                {
                    lst.Add(attrValue);
                }
                lstAttrs.Add(lst);
            }
            var result = new List<Entity.ChoiceProductSkuPrice>();
            foreach (var indexArr in ProductImport.AllCombinationsOf(skusAttrs))
            {
                var pattrs = new List<Ali.Entity.AliProductSkuProperty>() { };
                var pvalues = new List<string>();
                for (int i = 0; i < skusAttrs.Count(); i++)
                {
                    var index = indexArr[i];
                    // Collects the source value names mapped to this target value, split on
                    // commas; a missing mapping adds nothing.
                    pvalues.AddRange(mapping.CaptureSkuMappings.FirstOrDefault(o => o.TargeAttrId == lstAttrs[i][index].AttrId)?.CaptureAttrValueMappings.FirstOrDefault(o => o.TargeAttrValueId == lstAttrs[i][index].AttrValueId)?.SourceAttrValueName.Split(',') ?? new string[0]);
                    pattrs.Add(lstAttrs[i][index]);
                }
                var choiceSku = new Entity.ChoiceProductSkuPrice(pattrs);
                if (mapping.SourceProductInfo.PriceSkuList != null)
                {
                    //匹配capture的sku
                    foreach (var item in mapping.SourceProductInfo.PriceSkuList)
                    {
                        // A source SKU matches when it has as many properties as collected names
                        // and each of its value names is among them.
                        if (pvalues.Count() == item.SkuPropertyList.Length)
                        {
                            var match = true;
                            foreach (var skuItem in item.SkuPropertyList)
                            {
                                if (!pvalues.Contains(skuItem.PropertyValueName))
                                {
                                    match = false;
                                    break;
                                }
                            }
                            // The loop does not stop at a match, so a later matching source SKU
                            // overwrites the values from an earlier one.
                            if (match)
                            {
                                // A price of zero falls back to the activity price.
                                choiceSku.SupplyPrice = item.Price == 0 ? item.ActivityPrice : item.Price;
                                choiceSku.SkuCode = item.StoreCode;
                                choiceSku.PackageHeight = item.PackageHeigth;
                                choiceSku.PackagWeight = item.ProductWeight;
                                choiceSku.PackageWidth = item.PackageWidth;
                                choiceSku.PackageLength = item.PackageLength;
                            }
                        }
                    }
                }

                result.Add(choiceSku);
            }
            return result;
        }

        /// <summary>
        /// Maps each distinct source value of the chosen property to a target value of the SKU
        /// attribute and records the result as a new SKU mapping. mappingValues keeps any target
        /// value from being used twice.
        /// </summary>
        private static void setDefaultSku(MappingModel mapping, List<Ali.Entity.AliProductSkuProperty> skus, global::GTA.Collect.Model.CollectBox.ProductProperty first, Ali.Entity.AliProductAttribute2ForSku skuAttr)
        {
            if (first == null)
            {
                return;
            }
            // One entry per source SKU, taking the property with the same name; entries are then
            // deduplicated by value name.
            var sourceValues = mapping.SourceProductInfo?.PriceSkuList?.Select(s => s?.SkuPropertyList?.FirstOrDefault(p => p.PropertyName == first.PropertyName))?.Where(s => s != null)?.DistinctBy(s => s.PropertyValueName);
            var mappingValues = new List<CaptureAttrValueMapping>();
            if (sourceValues != null)
            {
                for (int i = 0; i < sourceValues.Count(); i++)
                {
                    var sourceValue = sourceValues.ElementAt(i);
                    var skuValue = skuAttr.Values.FirstOrDefault(s =>
                        (s.Names.ToString() == sourceValue.PropertyValueName || s.Names.NameCn == sourceValue.PropertyValueName || s.Names.NameEn == sourceValue.PropertyValueName)
                            && !mappingValues.Contains(f => f?.TargeAttrValueName == s.Names.ToString()));
                    // Attributes that allow custom names fall back to the first unused target
                    // value, and the source name is kept in CustomAttrValue.
                    if (skuValue == null && skuAttr.CustomizedName)
                    {
                        skuValue = skuAttr.Values
                             .FirstOrDefault(s => !mappingValues.Contains(f => f?.TargeAttrValueName == s.Names.ToString()));
                    }
                    if (skuValue != null)
                    {
                        var skuProSkus = new Ali.Entity.AliProductSkuProperty(skuAttr.Id, skuValue.Id)
                        {
                            CustomAttrValue = sourceValue.PropertyValueName,
                        };
                        if (skuAttr.CustomizedPic)
                        {
                            // Attributes that allow custom pictures carry the source value image
                            // over to the target value.
                            skuProSkus.CustomImage = Ali.Entity.AliProductImage.Create(sourceValue.AttrValueImage);
                        }
                        skus.Add(skuProSkus);
                        mappingValues.Add(new CaptureAttrValueMapping
                        {
                            CustomImage = sourceValue.AttrValueImage,
                            SourceAttrValueId = sourceValue.PropertyValueId,
                            SourceAttrValueName = sourceValue.PropertyValueName,
                            TargeAttrValueId = skuValue.Id,
                            TargeAttrValueName = skuValue.Names.ToString(),
                        });
                    }
                }
            }
            // Added even when no values matched, so SetSkuPriceInfo can resolve source names
            // through this mapping.
            mapping.CaptureSkuMappings.Add(new CaptureAttrMapping
            {
                CaptureAttrValueMappings = mappingValues,
                SourceAttrId = first.PropertyId == null ? null : first.PropertyId.Value.ToString(),
                SourceAttrName = first.PropertyName,
                TargeAttrId = skuAttr.Id,
                TargeAttrName = skuAttr.DisplayName,
            });
        }
        #endregion
        /// <summary>
        /// 采集上传
        /// </summary>
        /// <param name="products"></param>
        /// <returns></returns>
        public bool CaptureImport(global::GTA.Collect.Model.CollectBox.CaptureProduct[] products)
        {
            // Each capture product becomes a minimal draft with its subject, at most six images
            // and one default-locale HTML detail. It then goes through the same mapping and
            // SetProductAttr path as direct import.
            foreach (var item in products)
            {
                var content = new Entity.ChoiceProductInfo
                {
                    Subject = item.Subject,
                    Images = Ali.Entity.AliProductImage.Create(item.ProductImg?.Take(6).ToArray()),
                };
                if (content.UnitID == 0)
                {
                    content.UnitID = 100000015;//单位默认为“件
                }
                content.DetailSourceList = new ReadOnlyCollection<Ali.Entity.DeTailLocale>(new List<Ali.Entity.DeTailLocale>
                {
                    new Ali.Entity.DeTailLocale()
                    {
                        LocaleType = Ali.Entity.Locale.Default,
                        WebDetail = new List<Ali.Entity.ProductDetailNew>{
                            new Ali.Entity.ProductDetailNewForHtml{Contents=item.ProductDeteil }
                        }
                    }
                });
                var mapping = CaptureData.AIMapping.MappingManager.GetMapping(new MappingModel
                {
                    SourceProductInfo = item,
                    TargePlatFormType = global::GTA.Collect.Model.PlatFormType.AliChoice,
                    TargetSite = ShopSite.AliExpress,
                    GetTargetProperties = GetProperty,
                });
                content.CaptureMappingInfo = mapping;
                SetProductAttr(content, mapping, _productBLL);
                // Converts from the product's currency to that of the current shop before the
                // draft is saved.
                _productBLL.UpdateCurrency(content, content.Currency, _productBLL.CurrentShop.Currency, 0);

                // The import record is uploaded only when the draft saves; the method returns true
                // whatever the outcome.
                if (_productBLL.SaveDraft(content))
                {
                    CaptureData.CaptureBLL.CreateInstance(_productBLL.CurrentShop).UploadImportRecord(new int[] { item.ProductLocalId });
                }

            }
            return true;
           
        }
        
    }
}
