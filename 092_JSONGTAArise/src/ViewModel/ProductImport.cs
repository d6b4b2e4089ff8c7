/*
 * Imports products into Arise shops, either by opening matching dialogs or by converting and
 * saving drafts directly. ImportProduct converts the incoming products, then either shows a modal
 * dialog and reads back the newest ProductBLL.Datas entries, or builds AriseProduct drafts itself.
 * When the source platform differs, or for captured products in CaptureImport, MappingManager maps
 * the source onto an Arise category. SetProductAttr then fills category attributes, and
 * setSkuMapping and GetSkus expand the mapped SKU dimensions into every value combination with
 * prices, stock and package sizes. The source is read from CaptureMappingInfo, so it must be set
 * before SetProductAttr runs.
 */
using GTA.Collect.Model;
using GTA.Collect.Model.CollectBox;
using JSON.GTA.API.Contract;
using JSON.GTA.Arise.BLL;
using JSON.GTA.Arise.DAL;
using JSON.GTA.Arise.Entity;
using JSON.GTA.CaptureData;
using JSON.GTA.CaptureData.AIMapping;
using JSON.GTA.CaptureData.CaptureDelegate;
using JSON.GTA.ControlLibrary;
using JSON.GTA.Entity;
using JSON.GTA.PMS.IConvert;
using JSON.GTA.PMS.ProductConvert;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.Windows;

namespace JSON.GTA.Arise.ViewModel
{
    public class ProductImport : IProductManagerPMS
    {
        /// <summary>
        /// Built for the shop given to the constructor; its Datas, ProductCategoryBLL and
        /// CurrentShop are shared by every import and attribute lookup in this instance.
        /// </summary>
        ProductBLL ProductBLL;
        public ProductImport(OnlineShop currentShop)
        {
            this.ProductBLL = ProductBLL.CreateInstance(currentShop);
        }

        /// <summary>
        /// Returns a map from each source id (OnlineProductId, or ProductIdentity when that is
        /// blank) to the identity of the created Arise product. Exceptions are shown in a message
        /// box, and whatever was mapped before the failure is still returned.
        /// </summary>
        public Dictionary<string, string> ImportProduct(JSON.GTA.API.Contract.PMSProduct[] products, OnlineShop sourceShop, bool isDirectImport = false, params OnlineShop[] toShops)
        {
            Dictionary<string, string> mapping = new Dictionary<string, string>();
            try
            {
                Dictionary<string, AriseProduct> mappingProduct = new Dictionary<string, AriseProduct>();

                // Converted once up front; the dialog path uses these directly, and the direct
                // path reads captureProducts[i] at the same index as products[i].
                var captureProducts = ProductBLL.ProductConvers(products, sourceShop);
                if (!isDirectImport)
                {
                    // Exactly one converted product opens the single-product matching dialog; any
                    // other count, empty included, goes to the batch template dialog.
                    if (captureProducts.IsEmptyAndGreaterThanZero() && captureProducts.Count() == 1)
                    {
                        // Dispatcher.Invoke runs the modal dialog on the UI thread and blocks
                        // until it closes, so the Datas read below sees what the dialog saved.
                        Application.Current.Dispatcher.Invoke(() =>
                        {
                            new MatchingProduct(captureProducts[0], toShops, DetailTemplatesCallBack).ShowDialog();
                        });
                    }
                    else
                    {
                        Application.Current.Dispatcher.Invoke(() =>
                        {
                            new BatchImportSelectTemplate(captureProducts?.ToArray(), toShops, DetailTemplatesCallBack).ShowDialog();
                        });
                    }

                    // The products the dialog created are assumed to be the last ones in Datas, in
                    // input order. Example: 10 entries and 3 products pair products 0, 1 and 2
                    // with Datas[7], [8] and [9].
                    var lastCount = ProductBLL.Datas.Count;
                    var startCount = products.Length;
                    for (var i = 0; i < startCount; i++)
                    {
                        // When Datas holds fewer entries than there are products, the index goes
                        // negative and the id is empty, so that product is left out of the map.
                        string id = lastCount - startCount + i >= 0 ?
                            (lastCount == 0 ? null : ProductBLL.Datas[lastCount - startCount + i].ProductIdentity) : "";
                        var productId = (string.IsNullOrWhiteSpace(products[i].OnlineProductId) ? products[i].ProductIdentity : products[i].OnlineProductId);
                        if (!string.IsNullOrWhiteSpace(productId) && !string.IsNullOrWhiteSpace(id) && !mapping.ContainsKey(productId))
                        {
                            mapping.Add(productId, id);
                        }
                    }
                    return mapping;
                }

                // Direct import: each product gets a key from OnlineProductId, then
                // ProductIdentity, then a fresh GUID. The first product seen for a key wins.
                for (int i = 0; i < products.Length; i++)
                {
                    var id = products[i].OnlineProductId;

                    if (string.IsNullOrWhiteSpace(id))
                    {
                        id = products[i].ProductIdentity;
                    }

                    if (string.IsNullOrWhiteSpace(id))
                    {
                        var guid = Guid.NewGuid();
                        // Removing the hyphens gives a 32-character hex string, so products with
                        // no id still get a unique key.
                        id = guid.ToString().Replace("-", "").Trim();
                    }

                    var converProduct = ProductConvert.Convert(products[i], ShopType.Arise) as AriseProduct;

                    // Category and attribute mapping runs only when the source shop type differs
                    // from the first target shop's type; same-platform products keep their
                    // converted attributes.
                    if (sourceShop.ShopType != toShops.FirstOrDefault().ShopType)
                    {
                        var sourceProduct = captureProducts[i];
                        var mapdata = MappingManager.GetMapping(new MappingModel
                        {
                            SourceProductInfo = sourceProduct,
                            TargePlatFormType = PlatFormType.Arise,
                            TargetSite = ShopSite.united_arab_emirates,
                            GetTargetProperties = GetProperty
                        });

                        // Stored on the product before SetProductAttr because setSkuMapping reads
                        // the source product back from CaptureMappingInfo.
                        converProduct.CaptureMappingInfo = mapdata;

                        SetProductAttr(converProduct, mapdata, this.ProductBLL);
                    }

                    if (!mappingProduct.ContainsKey(id))
                    {
                        mappingProduct.Add(id, converProduct);
                    }
                }

                // Keys come from mappingProduct, so a product whose id repeats an earlier one is
                // saved only once per shop.
                var success_count_source = 0;
                var faile_count_source = 0;
                var all_count_source = mappingProduct.Count;

                // Every distinct product is saved to every target shop; a key is added to the map
                // only once, on the first shop where the save returns true.
                foreach (var shop in toShops)
                {
                    foreach (var item in mappingProduct)
                    {
                        bool result = false;

                        this.ProductBLL.UpdateCurrency(item.Value);
                        // Shops that ProductBLL.Exetit accepts get a draft through a ProductBLL
                        // created for that shop; the others are written through ProductDAL.
                        if (ProductBLL.Exetit(shop))
                        {
                            result = ProductBLL.CreateInstance(shop).SaveDraft(item.Value);
                        }
                        else
                        {
                            new ProductDAL(shop).SaveProduct(item.Value);
                        }

                        if (result)
                        {
                            success_count_source++;
                            if (!mapping.ContainsKey(item.Key))
                            {
                                mapping.Add(item.Key, item.Value.ProductIdentity);
                            }
                        }
                        else
                        {
                            faile_count_source++;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBoxHelper.ShowMessage(ex.Message);
            }

            return mapping;
        }

        /// <summary>
        /// Callback handed to MappingManager as GetTargetProperties. long.Parse throws on a
        /// non-numeric category id, and such an exception reaches the caller's catch.
        /// </summary>
        private TargetPropertyInfo GetProperty(string categoryId)
        {
            var attr = ProductBLL.ProductCategoryBLL.GetProductAttributes(long.Parse(categoryId), false);
            return GetPropertyConvert(attr);
        }

        /// <summary>
        /// Turns target category attributes into mapping targets. Sale properties (IsSaleProp) go
        /// to SkuProperty, the others to AttrProperty, each carrying its child values as value
        /// mappings.
        /// </summary>
        public static TargetPropertyInfo GetPropertyConvert(ProductAttr[] targetProperties)
        {
            List<CaptureAttrMapping> AttrProperty = new List<CaptureAttrMapping>();
            List<CaptureAttrMapping> SkuProperty = new List<CaptureAttrMapping>();
            foreach (var item in targetProperties)
            {
                CaptureAttrMapping attrMapping = new CaptureAttrMapping
                {
                    TargeAttrId = item.Id,
                    TargeAttrName = item.Name
                };

                List<CaptureAttrValueMapping> captureAttrValueMappings = new List<CaptureAttrValueMapping>();
                // Attributes with no children still get an empty value list rather than null.
                if (item.Children.IsEmptyAndGreaterThanZero())
                {
                    foreach (var attrValue in item.Children)
                    {
                        captureAttrValueMappings.Add(new CaptureAttrValueMapping
                        {
                            TargeAttrValueId = attrValue.Id,
                            TargeAttrValueName = attrValue.Value?.ToString(),
                        });
                    }
                }

                attrMapping.CaptureAttrValueMappings = captureAttrValueMappings;
                if (item.IsSaleProp)
                    SkuProperty.Add(attrMapping);
                else
                    AttrProperty.Add(attrMapping);
            }

            return new TargetPropertyInfo
            {
                AttrProperty = AttrProperty,
                SkuProperty = SkuProperty
            };
        }

        /// <summary>
        /// Passed to the matching and batch dialogs; opens the detail template editor modally for
        /// adding or editing a template.
        /// </summary>
        public void DetailTemplatesCallBack(bool isAdd, List<DetailTemplateEntity> listExistTemplates = null, DetailTemplateEntity template = null)
        {
            new Templates(isAdd, listExistTemplates, template).ShowDialog();
        }

        /// <summary>
        /// Fills category attributes and SKUs from a mapping result. Nothing happens unless the
        /// target category id is greater than zero; null or zero returns before the category is
        /// assigned.
        /// </summary>
        public static void SetProductAttr(AriseProduct product, MappingModel mapping, ProductBLL productBLL)
        {
            if (!(mapping.TargeCategoryId > 0))
                return;

            // Attributes are fetched again for the mapped category, so the written ids match what
            // the platform reports for that category.
            var targeAttr = productBLL.ProductCategoryBLL.GetProductAttributes((long)mapping.TargeCategoryId, false);

            List<AriseProductProperty> properties = new List<AriseProductProperty>();
            var skuList = new List<ProductAttrNameForSku>();
            if (targeAttr != null && targeAttr.Any())
            {
                // skuList is only collected inside this loop, so when there are no attribute
                // mappings the SKU step below gets an empty list and cannot add a color dimension.
                if (mapping.CaptureAttrMappings.IsEmptyAndGreaterThanZero())
                {
                    foreach (var item in targeAttr)
                    {
                        if (item is ProductAttrNameForSku skuAttr)
                        {
                            skuList.Add(skuAttr);
                        }

                        // A target attribute matches a mapping by name or by id, whichever hits
                        // first.
                        var attrMapping = mapping.CaptureAttrMappings.FirstOrDefault(t => t.TargeAttrName == item.Name || t.TargeAttrId == item.Id);

                        if (attrMapping != null)
                        {

                            switch (item.InputType)
                            {
                                // Multi-line text attributes are matched but never written.
                                case InputTypeEnum.MultiLineTextBox:
                                    break;
                                case InputTypeEnum.SingleLineTextBox:
                                case InputTypeEnum.SingleRadio:
                                case InputTypeEnum.MultiRadio:
                                    // Text and radio attributes take the values of the source
                                    // attribute with the mapped source name, joined by commas; for
                                    // example Red and Blue become "Red,Blue".
                                    var sourceAttr = mapping.CaptureSourceAttr.FirstOrDefault(s => s.SourceAttrName == attrMapping.SourceAttrName);
                                    if (sourceAttr.CaptureAttrValueMappings.IsEmptyAndGreaterThanZero())
                                    {
                                        properties.Add(new AriseProductProperty
                                        {
                                            AttrNameId = item.Id,
                                            AttrValue = string.Join(",", sourceAttr.CaptureAttrValueMappings?.Select(s => s.SourceAttrValueName))
                                        });
                                    }
                                    break;
                                case InputTypeEnum.MultiCheckbox:
                                case InputTypeEnum.Enum:
                                case InputTypeEnum.Date:
                                case InputTypeEnum.Switch:
                                    // Choice-type attributes add one property per mapped value,
                                    // counting only values whose target value id is positive;
                                    // unmapped values are dropped.
                                    if (attrMapping.CaptureAttrValueMappings.IsEmptyAndGreaterThanZero())
                                    {
                                        foreach (var attrValueMapp in attrMapping.CaptureAttrValueMappings)
                                        {
                                            if (attrValueMapp.TargeAttrValueId > 0)
                                            {
                                                properties.Add(new AriseProductProperty
                                                {
                                                    AttrNameId = item.Id,
                                                    AttrValueId = (long)attrValueMapp.TargeAttrValueId,
                                                });

                                            }
                                        }
                                    }
                                    break;
                            }


                        }
                    }

                    // Replaces any existing properties, and runs only when there were attribute
                    // mappings.
                    product.ProductPropertys = new ReadOnlyCollection<AriseProductProperty>(properties);
                }

                if (mapping.CaptureSkuMappings.IsEmptyAndGreaterThanZero())
                {
                    setSkuMapping(product, skuList, mapping.CaptureSkuMappings);
                }
            }

            product.CategoryId = (long)mapping.TargeCategoryId;
            product.CategoryName = mapping.TargeCategoryName;
        }


        /// <summary>
        /// Works out the SKU dimensions (one value list per mapped SKU attribute) and hands them to
        /// GetSkus; it also flags PointsSku for Arise-sourced products with no package data.
        /// </summary>
        private static void setSkuMapping(AriseProduct product, List<ProductAttrNameForSku> skuList, List<CaptureAttrMapping> captureSkuMappings)
        {
            var mapping = product.CaptureMappingInfo;
            var CapturePro = mapping.SourceProductInfo;

            // Takes, from the first price SKU only, its first property that has a value image;
            // this image-bearing property is used to decide the color dimension. A later SKU with
            // images does not count.
            var first = CapturePro?.PriceSkuList?.Select(s => s.SkuPropertyList?.FirstOrDefault(p => !p.AttrValueImage.IsEmpty()))
                                   ?.FirstOrDefault();

            List<string> lists = new List<string>();
            List<List<string>> listss = new List<List<string>>();

            if (mapping.SourceProductInfo.FilterSkuPropertys.IsEmptyAndGreaterThanZero()
                && captureSkuMappings.IsEmptyAndGreaterThanZero())
            {
                // Checks whether some target SKU attribute name contains the Chinese word for
                // color; it also becomes true if a mapped source name equals the image-bearing
                // property.
                var containsColor = captureSkuMappings.Contains(s => s.TargeAttrName.Contains("颜色"));

                foreach (var item in captureSkuMappings)
                {
                    // One target attribute can combine several source properties, listed in
                    // SourceAttrName with commas; their values are merged by
                    // ProductPropertyConvert into one dimension.
                    var PackageStr = item.SourceAttrName.Split(',');
                    var collect = new List<ProductProperty>();
                    foreach (var name in PackageStr)
                    {
                        if (name == first?.PropertyName)
                            containsColor = true;

                        var collectproperty = mapping.SourceProductInfo.FilterSkuPropertys.FirstOrDefault(
                            s => s.PropertyName == name);

                        collect.Add(collectproperty);
                    }

                    if (collect.IsEmptyAndGreaterThanZero())
                    {
                        var productVaSId = CaptureBLL.ProductPropertyConvert(collect.ToArray());
                        // lists and listss stay parallel: lists[k] is the dimension name and
                        // listss[k] its values, matched later by index with captureSkuMappings.
                        lists.Add(productVaSId.Key);
                        listss.Add(productVaSId.Value);
                    }
                }

                // When no color dimension is mapped but the source has an image-bearing property,
                // that property becomes dimension 0 under the target's color attribute, so its
                // images attach to the SKUs.
                if (!containsColor && first != null)
                {
                    //不包含颜色
                    var skuColor = skuList.FirstOrDefault(s => s.Name.Contains("颜色"));
                    if (!skuColor.IsNull())
                    {
                        var attrProper = mapping.SourceProductInfo.FilterSkuPropertys.FirstOrDefault(s => s.PropertyName == first.PropertyName);
                        if (!attrProper.IsNull())
                        {
                            var productVaSId = CaptureBLL.ProductPropertyConvert(attrProper);
                            lists.Insert(0, productVaSId.Key);
                            listss.Insert(0, productVaSId.Value);

                            // Inserted at index 0 to stay aligned with lists and listss, because
                            // GetSkus takes dimension 0's target name from the first mapping.
                            captureSkuMappings.Insert(0, new CaptureAttrMapping
                            {
                                SourceAttrName = attrProper.PropertyName,
                                TargeAttrId = skuColor.Id,
                                TargeAttrName = skuColor.Name
                            });
                        }
                    }
                }
            }

            if (listss.IsEmptyAndGreaterThanZero())
            {
                GetSkus(product, captureSkuMappings, mapping, CapturePro, lists, listss);
            }

            //判断Package

            if (CapturePro.PackageHeigth == 0 && CapturePro.PackageWidth == 0 && CapturePro.PackageLength == 0
                && CapturePro.ProductWeight == 0 && CapturePro.CaptureUrlType == PlatFormType.Arise)
            {
                // Set only for Arise-sourced products whose height, width, length and weight are
                // all zero.
                product.PointsSku = true;
            }
        }

        /// <summary>
        /// Builds one Arise SKU for each combination of dimension values. Example: listss [[Red,
        /// Blue], [S, M, L]] gives 6 SKUs, each with one property per dimension.
        /// </summary>
        public static void GetSkus(AriseProduct product, List<CaptureAttrMapping> captureSkuMappings,
            MappingModel mapping, CaptureProduct CapturePro, List<string> lists,
            List<List<string>> listss)
        {
            // Resets the mapping's list and rebuilds it from the SKUs below. The
            // captureSkuMappings parameter still holds the list passed in, so the index 0 and 1
            // lookups read the mappings from before this reset.
            mapping.CaptureSkuMappings = new List<CaptureAttrMapping>();

            List<List<int>> removeCountList = new List<List<int>>();

            foreach (var item in listss)
            {
                removeCountList.Add(CaptureBLL.Conversion(item.Count()));
            }

            // Each combination holds one index per dimension; indexs[i] picks the value from
            // listss[i].
            var allcomList = CaptureBLL.AllCombinationsOf(removeCountList);
            var ProductSkuInfoList = new List<AriseProductSkuInfo>();
            foreach (var indexs in allcomList)
            {
                var ProductPropertys = new List<AriseProductProperty>();
                var propertyValueNames = new List<string>();
                var skuImages = new List<AriseProductImage>();

                for (int i = 0; i < removeCountList.Count(); i++)
                {


                    var index = indexs[i];
                    var attributeValue = listss[i][index];
                    var attributeValueId = -1L;
                    var images = new List<AriseProductImage>();
                    var item = listss[i][index];
                    {
                        // A merged value can hold several source value names separated by commas.
                        // Each name takes the image of the first source SKU that contains it, with
                        // duplicate URIs skipped.
                        var propertys = item.Split(',');   //Sku合成
                        foreach (var name in propertys)
                        {

                            propertyValueNames.Add(name);

                            string imgs = product.CaptureMappingInfo.SourceProductInfo.PriceSkuList
                                .FirstOrDefault(o => o.SkuPropertyList.Contains(p => p.PropertyValueName == name))
                                ?.SkuPropertyList.FirstOrDefault(p => p.PropertyValueName == name)
                                ?.AttrValueImage;
                            if (!string.IsNullOrWhiteSpace(imgs) &&
                                    !images.Contains(o => o.ImageUri == imgs))
                            {
                                images.Add(AriseProductImage.Create(imgs));
                            }
                        }
                    }

                    if (images.IsEmptyAndGreaterThanZero())
                    {
                        skuImages.AddRange(images);
                    }

                    // Starts with the source dimension name and id -1. Only dimensions 0 and 1 are
                    // renamed to mapped target attributes below.
                    var sku = new AriseProductProperty
                    {
                        AttrName = lists[i],
                        AttrNameId = -1,
                        AttrValue = attributeValue,
                        AttrValueId = attributeValueId,
                        Images = images.ToArray()
                    };

                    if (i == 0)
                    {
                        sku.AttrName = captureSkuMappings.FirstOrDefault()?.TargeAttrName;
                        if (captureSkuMappings.FirstOrDefault()?.TargeAttrId.HasValue == true)
                        {
                            sku.AttrNameId = captureSkuMappings.FirstOrDefault().TargeAttrId.Value;
                        }
                    }
                    else if (i == 1)
                    {
                        CaptureAttrMapping cap = null;
                        try
                        {
                            // With fewer than two mappings the index throws and is caught, so the
                            // dimension keeps its source name and id -1.
                            cap = captureSkuMappings[1];
                        }
                        catch
                        {

                        }

                        if (cap != null)
                        {
                            sku.AttrName = cap.TargeAttrName;
                            if (cap.TargeAttrId.HasValue)
                            {
                                sku.AttrNameId = cap.TargeAttrId.Value;
                            }
                        }
                        else
                        {
                            sku.AttrName = lists[i];
                            sku.AttrNameId = -1;
                        }
                    }

                    // One mapping is kept per target attribute id, so the unmapped dimensions
                    // sharing id -1 are recorded only once.
                    if (!mapping.CaptureSkuMappings.Contains(
                        s => s.TargeAttrId == sku.AttrNameId))
                    {
                        mapping.CaptureSkuMappings.Add(
                            new CaptureAttrMapping
                            {
                                SourceAttrName = lists[i],
                                TargeAttrId = sku.AttrNameId,
                                TargeAttrName = sku.AttrName
                            }
                        );
                    }

                    ProductPropertys.Add(sku);
                }

                // The defaults are product-level price and package sizes with stock 999; a
                // matching source SKU overrides them.
                var productPrice = CapturePro.ProductPrice;
                double? discountPrice = CapturePro.ActivityPrice;
                var skuCode = string.Empty;
                var skustock = 999;
                var packageLength = CapturePro.PackageLength;
                var packageWidth = CapturePro.PackageWidth;
                var packageHeigth = CapturePro.PackageHeigth;
                var productWeight = CapturePro.ProductWeight;

                // Price matching is tried only when some source SKU has as many properties as this
                // combination has values.
                if (CapturePro.PriceSkuList.IsEmptyAndGreaterThanZero() &&
                    CapturePro.PriceSkuList.Contains(
                        i => i.SkuPropertyList.Count() == propertyValueNames.Count))
                {
                    foreach (var sku in CapturePro.PriceSkuList)
                    {
                        var pass = true;
                        // A source SKU matches when every one of its value names is among this
                        // combination's values; the first match wins, and its images replace those
                        // gathered above.
                        foreach (var s in sku.SkuPropertyList)
                        {
                            if (!propertyValueNames.Contains(s.PropertyValueName))
                            {
                                pass = false;
                                break;
                            }
                        }

                        if (pass)
                        {
                            skuImages.Clear();
                            foreach (var skuPropertyList in sku.SkuPropertyList)
                            {
                                if (!string.IsNullOrWhiteSpace(skuPropertyList.AttrValueImage) &&
                                        skuImages.FirstOrDefault(o => o.ImageUri == skuPropertyList.AttrValueImage) == null)
                                {
                                    skuImages.Add(new AriseProductImage() { ImageUri = skuPropertyList.AttrValueImage });
                                }
                            }


                            productPrice = sku.Price;
                            discountPrice = sku.ActivityPrice;
                            skuCode = sku.StoreCode;
                            // Stock and package fields are taken from the SKU only when positive;
                            // otherwise the product-level values stay.
                            if (sku.Stock > 0)
                            {
                                skustock = sku.Stock;
                            }

                            if (sku.PackageLength > 0)
                            {
                                packageLength = sku.PackageLength;
                            }

                            if (sku.PackageWidth > 0)
                            {
                                packageWidth = sku.PackageWidth;
                            }

                            if (sku.PackageHeigth > 0)
                            {
                                packageHeigth = sku.PackageHeigth;
                            }

                            if (sku.ProductWeight > 0)
                            {
                                productWeight = sku.ProductWeight;
                            }

                            break;
                        }
                    }
                }

                // A zero discount is stored as null, leaving the SKU without a discount price.
                if (discountPrice == 0)
                {
                    discountPrice = null;
                }

                ProductSkuInfoList.Add(new AriseProductSkuInfo
                {
                    ProductPropertys = new ReadOnlyCollection<AriseProductProperty>(ProductPropertys),
                    SkuImages = skuImages.ToArray(),
                    SkuPrice = productPrice,
                    SkuDiscountPrice = discountPrice,
                    SkuCode = skuCode,
                    SkuStock = skustock,

                    PackageLength = packageLength,
                    PackageWidth = packageWidth,
                    PackageHeight = packageHeigth,
                    PackagWeight = productWeight
                });
            }

            // Every generated SKU price is labelled USD.
            product.CurrencyCode = "USD";

            product.ProductSkuInfos = new ReadOnlyCollection<AriseProductSkuInfo>(ProductSkuInfoList);
        }

        /// <summary>
        /// Creates one Arise draft per captured product in the current shop and records the import
        /// only for drafts that saved. It returns true whenever it finishes without an exception.
        /// </summary>
        public bool CaptureImport(CaptureProduct[] products)
        {
            foreach (var item in products)
            {
                var product = new AriseProduct
                {
                    Subject = item.Subject,
                    Images = AriseProductImage.Create(item.ProductImg?.Take(8).ToArray()),
                    PackageHeight = (int)item.PackageHeigth,
                    PackageLength = (int)item.PackageLength,
                    PackageWidth = (int)item.PackageWidth,
                    PackagWeight = item.ProductWeight,
                    Details = new List<AriseProductDetailInfo>()
                    {
                        new AriseProductDetailInfo()
                        {
                            // The captured detail is stored as the single en_US description.
                            Locale=LocaleType.en_US,
                            WebDetail=item.ProductDeteil
                        }
                    }.ToArray()
                };
                // Always maps to Arise for the united_arab_emirates site; the mapping is stored on
                // the product before SetProductAttr, which reads it back for the SKUs.
                var mappingmodel = MappingManager.GetMapping(new MappingModel
                {
                    SourceProductInfo = item,
                    TargePlatFormType = PlatFormType.Arise,
                    TargetSite = ShopSite.united_arab_emirates,
                    GetTargetProperties = GetProperty
                });
                product.CaptureMappingInfo = mappingmodel;

                SetProductAttr(product, mappingmodel, this.ProductBLL);

                ProductBLL.UpdateCurrency(product);
                if (ProductBLL.SaveDraft(product))
                {
                    // Records the local id of the captured product once its draft is saved,
                    // through a CaptureBLL created for the same shop.
                    CaptureBLL.CreateInstance(ProductBLL.CurrentShop).UploadImportRecord(new[] { item.ProductLocalId });
                }
            }

            return true;
        }

    }
}
