/*
 * A WPF user control that edits up to two SKU variation attributes of a LazadaProduct and keeps
 * the product's SKU price rows in step with them. The chosen attributes sit in the ProductSkuInfos
 * slots, and each slot's ValueChanged event runs UpdateSukAttribute. That method rebuilds
 * SkuPrices as the Cartesian product of the selected values and carries prices, stock and images
 * over from matching old rows. Setting SkuPrices runs BindDatas, which derives fresh slots back
 * from the rows; _isBinding stops that round trip from re-entering UpdateSukAttribute. When
 * SkuAttributes arrives for a captured product, setSkuMapping can first build the rows and the
 * source-to-target attribute mappings from the captured source product. Setting Product clears the
 * slots, setting MuiltSite fills or clears each row's per-site prices, and the button and border
 * handlers, like UpdateSukAttribute, do nothing for an online product.
 */
using GTA.Collect.Model.CollectBox;
using JSON.GTA.CaptureData;
using JSON.GTA.ControlLibrary;
using JSON.GTA.Entity;
using JSON.GTA.Lazada.Entity;
using JSON.GTA.Lazada.Views;
using JSON.GTA.Utilities;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace JSON.GTA.Lazada.CustomControls
{
    /// <summary>
    /// 产品Sku属性编辑控件
    /// </summary>
    public partial class ProductSkuAttributeControl : UserControl
    {
        /// <summary>
        /// Set only while BindDatas runs. While it is true, ValueChanged events raised by slots
        /// being refilled do not regenerate SkuPrices, which would set SkuPrices again and run
        /// BindDatas recursively.
        /// </summary>
        private bool _isBinding;

        public ProductSkuAttributeControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 我们产品信息
        /// </summary>
        public LazadaProduct Product
        {
            get { return (LazadaProduct)GetValue(ProductProperty); }
            set { SetValue(ProductProperty, value); }
        }
        /// <summary>
        /// Any change to Product, including a change to null, runs onProductChange. That resets
        /// ProductSkuInfos, so addCustom cannot reuse slots left over from the previous product.
        /// </summary>
        public static readonly DependencyProperty ProductProperty =
            DependencyProperty.Register("Product",
            typeof(LazadaProduct),
            typeof(ProductSkuAttributeControl),
            new PropertyMetadata(new PropertyChangedCallback(onProductChange)));


        /// <summary>
        /// 产品信息发生变化时清空Sku属性信息
        /// </summary>
        /// <param name="d"></param>
        /// <param name="e"></param>
        private static void onProductChange(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ProductSkuAttributeControl control = (ProductSkuAttributeControl)d;
            // SetCurrentValue is used instead of SetValue so a binding on ProductSkuInfos stays in
            // place. Clearing to null also runs OnProductSkuInfosChanged, which unhooks the old
            // slots' ValueChanged handlers.
            control.SetCurrentValue(ProductSkuInfosProperty, null);
        }


        /// <summary>
        /// 启用还是停用站点显示控件
        /// </summary>
        public IEnumerable MuiltSite
        {
            get { return (IEnumerable)GetValue(MuiltSiteProperty); }
            set { SetValue(MuiltSiteProperty, value); }
        }
        /// <summary>
        /// Sites are matched to each VenturesSkuPrice entry by comparing site.ToString() with its
        /// CountryCode. Only a change of this property, not a change of SkuPrices, runs
        /// SetMuiltSitePrice.
        /// </summary>
        public static readonly DependencyProperty MuiltSiteProperty =
            DependencyProperty.Register("MuiltSite", typeof(IEnumerable),
            typeof(ProductSkuAttributeControl), new PropertyMetadata(null, new PropertyChangedCallback(OnMuiltSiteChanged)));

        private static void OnMuiltSiteChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as ProductSkuAttributeControl).OnMuiltSiteChanged((IEnumerable)e.NewValue, (IEnumerable)e.OldValue);
        }

        private void OnMuiltSiteChanged(IEnumerable newValue, IEnumerable oldValue)
        {
            SetMuiltSitePrice();
        }

        /// <summary>
        /// 为每个sku补齐多站点定价，未选站点时清空
        /// </summary>
        private void SetMuiltSitePrice()
        {
            // Rows keep their existing per-site entries. Each site in MuiltSite that a row lacks
            // gets an entry with only CountryCode set. For example, a row holding site A, with
            // MuiltSite = [A, B] and shop site C, ends with [A, B, C]. A null MuiltSite clears
            // every row's list instead.
            if (MuiltSite != null && SkuPrices != null)
            {
                foreach (LazadaSkuPrice skuPrice in SkuPrices)
                {
                    var ventures = new List<LazadaVenturesSkuPrice>();
                    if (skuPrice?.VenturesSkuPrice != null)
                    {
                        ventures.AddRange(skuPrice.VenturesSkuPrice);
                    }
                    foreach (object site in MuiltSite)
                    {
                        if (skuPrice.VenturesSkuPrice?.Contains(s => s.CountryCode == site.ToString()) != true)
                        {
                            ventures.Add(new LazadaVenturesSkuPrice { CountryCode = site.ToString() });
                        }
                    }
                    // Checked against ventures, so the shop's own site is added only when neither
                    // the row nor MuiltSite supplied it; in this branch every row ends up with it.
                    if (!ventures.Contains(s => s.CountryCode == AppContext.CurrentShop.ShopSite.ToString()))
                    {
                        ventures.Add(new LazadaVenturesSkuPrice { CountryCode = AppContext.CurrentShop.ShopSite.ToString() });
                    }
                    // The array is replaced rather than edited, so the row's previous array object
                    // is left as it was.
                    skuPrice.VenturesSkuPrice = ventures.ToArray();
                }
            }
            else if (SkuPrices != null)
            {
                foreach (LazadaSkuPrice skuPrice in SkuPrices)
                {
                    skuPrice.VenturesSkuPrice = null;
                }
            }
        }

        /// <summary>
        /// 获取或设置产品Sku属性用于选择，如颜色/容量等
        /// </summary>
        public ReadOnlyCollection<ProductAttrNameForSku> SkuAttributes
        {
            get { return (ReadOnlyCollection<ProductAttrNameForSku>)GetValue(SkuAttributesProperty); }
            set { SetValue(SkuAttributesProperty, value); }
        }
        public static readonly DependencyProperty SkuAttributesProperty =
            DependencyProperty.Register("SkuAttributes",
            typeof(ReadOnlyCollection<ProductAttrNameForSku>),
            typeof(ProductSkuAttributeControl),
            new PropertyMetadata(null, new PropertyChangedCallback(OnSkuAttributesChanged)));

        private static void OnSkuAttributesChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as ProductSkuAttributeControl).OnSkuAttributesChanged((ReadOnlyCollection<ProductAttrNameForSku>)e.NewValue, (ReadOnlyCollection<ProductAttrNameForSku>)e.OldValue);
        }

        private void OnSkuAttributesChanged(ReadOnlyCollection<ProductAttrNameForSku> newValue, ReadOnlyCollection<ProductAttrNameForSku> oldValue)
        {
            // Both combo boxes list the same platform attributes. setAttrEnable toggles each
            // item's IsEnabled according to which labels the slots already use.
            cmbSKU2.ItemsSource = cmbSKU1.ItemsSource = newValue;
            if (newValue?.IsEmptyAndGreaterThanZero() == true)
            {
                // Captured data becomes rows only when the product carries CaptureMappingInfo and
                // SkuPrices does not pass IsEmptyAndGreaterThanZero, so rows already present are
                // not regenerated from the source product here.
                if (Product?.CaptureMappingInfo != null && !SkuPrices.IsEmptyAndGreaterThanZero())
                {
                    setSkuMapping(Product, newValue);
                    // setSkuMapping writes Product.SkuPrices. Pushing that into SkuPrices runs
                    // OnSkuPricesChanged, and so BindDatas, before the BindDatas call below.
                    SetCurrentValue(SkuPricesProperty, Product.SkuPrices);
                }
            }
            // Runs even when SkuPrices was not replaced, because BindDatas matches the rows'
            // attribute names against the new SkuAttributes to rebuild the slots.
            BindDatas();

            // Copies each platform attribute's Label onto same-named attributes of the first row
            // only. Rows built by UpdateSukAttribute reuse one LazadaAttribute object per selected
            // value, so other rows sharing those objects see the new label too.
            if (SkuPrices != null && SkuPrices.Any() && SkuAttributes != null && SkuAttributes.Any())
            {
                foreach (ProductAttrNameForSku item in SkuAttributes)
                {
                    LazadaSkuPrice first = SkuPrices.FirstOrDefault();
                    if (first.SkuAttributes != null)
                    {
                        foreach (var sku in first.SkuAttributes)
                        {
                            if (sku.AttrName == item.Name)
                            {
                                sku.Label = item.Label;
                            }
                        }
                    }
                }
            }

        }

        /// <summary>
        /// 设置sku之间的映射关系
        /// </summary>
        /// <param name="product">Product</param>
        /// <param name="skuAttributes">SkuAttributes</param>
        private void setSkuMapping(LazadaProduct product, ReadOnlyCollection<ProductAttrNameForSku> skuAttributes)
        {
            // Builds the product's rows from the captured source product. It makes one value list
            // per dimension, at most two, turns their Cartesian product into rows, and records a
            // CaptureSkuMappings entry linking each source property name to the platform attribute
            // name used.
            var sourceProduct = product.CaptureMappingInfo.SourceProductInfo;

            //选择类属性要从序列中获取图片，否则如运动鞋首个sku无图片就会使得all sku无图片
            var first = sourceProduct?.PriceSkuList?.Select(s => s.SkuPropertyList?.FirstOrDefault(p => !p.AttrValueImage.IsEmpty())).FirstOrDefault();
            List<string> skuProperties = new List<string>();
            List<List<string>> parameters = new List<List<string>>();
            // Otherwise parameters stays empty.
            if (product.CaptureMappingInfo.SourceProductInfo.FilterSkuPropertys.IsEmptyAndGreaterThanZero())
            {
                // The first dimension is the filter property whose name equals first's
                // PropertyName or contains 颜色, falling back to the first filter property. first
                // comes only from the first PriceSkuList entry: it is that entry's first property
                // with a non-empty image, or null when that entry has none.
                var filter = product.CaptureMappingInfo.SourceProductInfo.FilterSkuPropertys?.FirstOrDefault(o => o.PropertyName == first?.PropertyName || o.PropertyName.Contains("颜色")) ?? product.CaptureMappingInfo.SourceProductInfo.FilterSkuPropertys?.FirstOrDefault();
                skuProperties.Add(filter.PropertyName);
                // The comma-separated PropertyValueName gives the first dimension's values; "a,b"
                // becomes ["a", "b"].
                var l1 = filter.PropertyValueName.Split(',').Select(y => y).ToList();
                parameters.Add(l1);
                List<ProductProperty> skus = new List<ProductProperty>();

                foreach (var item in product.CaptureMappingInfo.SourceProductInfo.FilterSkuPropertys)
                {
                    if (item != filter)
                    {
                        skus.Add(item);
                    }
                }
                if (skus.IsEmptyAndGreaterThanZero())
                {
                    // All remaining filter properties are merged by
                    // CaptureBLL.ProductPropertyConvert into a single second dimension. Its Key
                    // becomes the source property name and its Value the value list.
                    var converted = CaptureBLL.ProductPropertyConvert(skus.ToArray());
                    skuProperties.Add(converted.Key);
                    parameters.Add(converted.Value);
                }
            }
            if (parameters.IsEmptyAndGreaterThanZero())
            {
                // The mapping list is replaced, so mappings from an earlier run are discarded.
                product.CaptureMappingInfo.CaptureSkuMappings = new System.Collections.Generic.List<CaptureAttrMapping>();
                //笛卡儿乘积
                List<List<int>> lists = new List<List<int>>();
                foreach (var item in parameters)
                {
                    lists.Add(CaptureBLL.Conversion(item.Count));
                }

                // In each returned combination, item[i] is used as the index of a value in
                // parameters[i], so every combination becomes one row.
                var results = CaptureBLL.AllCombinationsOf<int>(lists);
                var skuPriceList = new List<LazadaSkuPrice>();
                foreach (var item in results)
                {
                    List<LazadaAttribute> selectProductProperty = new List<LazadaAttribute>();
                    var skuNames = new List<string>();
                    List<LazadaProImage> imagesExtends = new List<LazadaProImage>();
                    for (int i = 0; i < lists.Count; i++)
                    {
                        var index = item[i];
                        // values holds the whole chosen value, comma parts included, and becomes
                        // the attribute's AttrValue.
                        string values = parameters[i][index];
                        var propertPrics = new LazadaProImage[0];
                        // A value can itself hold comma-separated parts. Each part goes into
                        // skuNames for the price lookup below, and its image is taken from the
                        // first PriceSkuList entry whose properties include that value name.
                        foreach (var skuName in parameters[i][index].Split(','))
                        {
                            skuNames.Add(skuName);
                            var imgs = product.CaptureMappingInfo?.SourceProductInfo?.PriceSkuList?.FirstOrDefault(o => o.SkuPropertyList?.Contains(p => p.PropertyValueName == skuName) == true)?.SkuPropertyList?.FirstOrDefault(p => p.PropertyValueName == skuName)?.AttrValueImage;
                            if (!string.IsNullOrWhiteSpace(imgs) && !propertPrics.Contains(o => o.ImageUri == imgs))
                            {
                                // propertPrics is replaced, not appended to, so a dimension keeps
                                // only the images created for the last part that had one.
                                propertPrics = LazadaProImage.Create(new List<string>() { imgs });
                            }
                        }
                        if (propertPrics.IsEmptyAndGreaterThanZero())
                        {
                            imagesExtends.AddRange(propertPrics);
                        }
                        var sku = new LazadaAttribute
                        {
                            AttrName = skuProperties[i],
                            Label = skuProperties[i],
                            AttrValue = values,
                        };
                        // Names are redirected to the platform's attributes. Dimension 0 takes the
                        // first SkuAttributes Name but keeps the source name as Label; dimension 1
                        // takes both Name and Label from SkuAttributes[1].
                        if (i == 0)
                        {
                            sku.AttrName = SkuAttributes.FirstOrDefault().Name;
                        }
                        else if (i == 1)
                        {
                            ProductAttrNameForSku sourceSku = null;
                            // The catch absorbs the out-of-range access when SkuAttributes has a
                            // single entry, and the source property name is then used instead.
                            try
                            {
                                sourceSku = SkuAttributes[1];
                            }
                            catch
                            {
                            }
                            if (sourceSku != null)
                            {
                                sku.AttrName = sourceSku.Name;
                                sku.Label = sourceSku.Label;
                            }
                            else
                            {
                                sku.AttrName = skuProperties[i];
                                sku.Label = skuProperties[i];
                            }
                        }
                        // Each target name gets one mapping, added while the first row is built;
                        // later rows find it already present.
                        if (!product.CaptureMappingInfo.CaptureSkuMappings.Contains(s => s.TargeAttrName == sku.AttrName))
                        {
                            //建立映射关系
                            product.CaptureMappingInfo.CaptureSkuMappings.Add(new CaptureAttrMapping { SourceAttrName = skuProperties[i], TargeAttrName = sku.AttrName });
                        }
                        selectProductProperty.Add(sku);
                    }

                    ///默认采集数据
                    double productPrice = sourceProduct.ProductPrice;
                    double? activityPrice = sourceProduct.ActivityPrice;
                    var sotreCode = string.Empty;
                    int stock = 999;//默认设置为999，不然提交数量为0曝光不了

                    double packageLength = sourceProduct.PackageLength;
                    double packageWidth = sourceProduct.PackageWidth;
                    double packageHeigth = sourceProduct.PackageHeigth;
                    double productWeight = sourceProduct.ProductWeight;
                    // The product-level defaults are overridden only when some PriceSkuList entry
                    // has as many properties as the row has dimensions. The override comes from
                    // the first entry whose every property value name is in skuNames.
                    if (sourceProduct.PriceSkuList.IsEmptyAndGreaterThanZero() && sourceProduct.PriceSkuList.Contains(i => i.SkuPropertyList.Count() == selectProductProperty.Count))
                    {
                        foreach (var skuPriceProperty in sourceProduct.PriceSkuList)
                        {
                            // With skuNames [Red, S], an entry whose properties are Red and S
                            // matches, while an entry with Red and M does not.
                            bool hasAll = true;
                            foreach (var property in skuPriceProperty.SkuPropertyList)
                            {
                                if (!skuNames.Contains(property.PropertyValueName))
                                {
                                    hasAll = false;
                                    break;
                                }
                            }
                            if (hasAll)
                            {
                                // A matching entry replaces the images gathered above with its own
                                // distinct property images.
                                imagesExtends.Clear();
                                foreach (var skuProperty in skuPriceProperty.SkuPropertyList)
                                {
                                    if (!string.IsNullOrWhiteSpace(skuProperty.AttrValueImage) && imagesExtends.FirstOrDefault(o => o.ImageUri == skuProperty.AttrValueImage) == null)
                                    {
                                        imagesExtends.AddRange(LazadaProImage.Create(new List<string>() { skuProperty.AttrValueImage }));
                                    }
                                }
                                productPrice = skuPriceProperty.Price;
                                activityPrice = skuPriceProperty.ActivityPrice;
                                sotreCode = skuPriceProperty.StoreCode;
                                // Stock and package sizes are taken only when positive, so zero
                                // values keep the product-level sizes or the default stock of 999.
                                if (skuPriceProperty.Stock > 0)
                                {
                                    stock = skuPriceProperty.Stock;
                                }
                                if (skuPriceProperty.PackageLength > 0)
                                {
                                    packageLength = skuPriceProperty.PackageLength;
                                }
                                if (skuPriceProperty.PackageWidth > 0)
                                {
                                    packageWidth = skuPriceProperty.PackageWidth;
                                }
                                if (skuPriceProperty.PackageHeigth > 0)
                                {
                                    packageHeigth = skuPriceProperty.PackageHeigth;
                                }
                                if (skuPriceProperty.ProductWeight > 0)
                                {
                                    productWeight = skuPriceProperty.ProductWeight;
                                }
                                break;
                            }
                        }
                    }

                    if (activityPrice == 0)
                    {
                        activityPrice = null;
                    }
                    // Price is converted from USD to the current shop's currency and rounded to 2
                    // places. SellerSku is the matched entry's StoreCode, or empty when no entry
                    // matched.
                    skuPriceList.Add(new LazadaSkuPrice
                    {
                        SkuAttributes = new ReadOnlyCollection<LazadaAttribute>(selectProductProperty),
                        ImageUrls = imagesExtends.ToArray(),
                        Price = RateHelper.Current.GetRateConverPrice(productPrice, "USD", AppContext.CurrentShop.ToCurrency(), false).ToRound(2),
                        SellerSku = sotreCode,
                        Quantity = stock,
                        ProductLength = packageLength,
                        ProductWidth = packageWidth,
                        ProductHeight = packageHeigth,
                        ProductWeight = productWeight,
                    });
                }
                // Replaces the product's rows; OnSkuAttributesChanged then copies them into
                // SkuPrices.
                product.SkuPrices = new ReadOnlyCollection<LazadaSkuPrice>(skuPriceList);
            }
            else
            {
                // This branch gives the product one row with the product-level sizes and converted
                // price, ParentSku as seller code and a quantity of 999.
                product.SkuPrices = new ReadOnlyCollection<LazadaSkuPrice>(new LazadaSkuPrice[]
                    {
                        new LazadaSkuPrice {
                        ProductHeight = sourceProduct.PackageHeigth,
                        ProductWidth = sourceProduct.PackageWidth,
                        ProductLength = sourceProduct.PackageLength,
                        ProductWeight = sourceProduct.ProductWeight,
                            Price = RateHelper.Current.GetRateConverPrice(sourceProduct.ProductPrice, "USD", AppContext.CurrentShop.ToCurrency(), false).ToRound(2),
                            ////初始化sku卖家代码为父SKU
                            SellerSku = sourceProduct.ParentSku,
                            Quantity=999
                } });
            }
        }


        /// <summary>
        /// 当前编辑的产品Sku属性信息
        /// </summary>
        public ProductAttrNameForSku[] ProductSkuInfos
        {
            get { return (ProductAttrNameForSku[])GetValue(ProductSkuInfosProperty); }
            set { SetValue(ProductSkuInfosProperty, value); }
        }
        /// <summary>
        /// BindDatas replaces the whole array. OnProductSkuInfosChanged then moves the ValueChanged
        /// subscription from the old elements to the new ones.
        /// </summary>
        public static readonly DependencyProperty ProductSkuInfosProperty =
            DependencyProperty.Register("ProductSkuInfos", typeof(ProductAttrNameForSku[]),
            typeof(ProductSkuAttributeControl),
            new PropertyMetadata(null, new PropertyChangedCallback(OnProductSkuInfosChanged)));

        private static void OnProductSkuInfosChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as ProductSkuAttributeControl).OnProductSkuInfosChanged((ProductAttrNameForSku[])e.NewValue, (ProductAttrNameForSku[])e.OldValue);
        }


        private void OnProductSkuInfosChanged(ProductAttrNameForSku[] newValue, ProductAttrNameForSku[] oldValue)
        {
            // Unsubscribing first means a slot dropped from the array no longer triggers
            // UpdateSukAttribute, and a slot present in both arrays ends up subscribed once.
            if (oldValue != null)
            {
                foreach (ProductAttrNameForSku attr in oldValue)
                {
                    attr.ValueChanged -= SkuAttribute_AttributeChanged;
                }
            }
            if (newValue != null)
            {
                foreach (ProductAttrNameForSku attr in newValue)
                {
                    attr.ValueChanged += SkuAttribute_AttributeChanged;
                }
            }
        }

        private void SkuAttribute_AttributeChanged(object sender, ProductAttrChangedEventArgs e)
        {
            UpdateSukAttribute();
        }

        /// <summary>
        /// Rebuilds SkuPrices from the current slots. Each slot with selected values becomes one
        /// dimension, and every combination becomes a row. A row inherits data from the old row
        /// found by TryGetOldValue, or from the maxima of all old rows when none matches. The
        /// method also writes Product.SkuVariationInfo from the slots.
        /// </summary>
        private void UpdateSukAttribute()
        {
            // Returns while BindDatas is assigning slots. Returns also when Product.IsOnlinePro is
            // true, which is the same check the click handlers apply.
            if (_isBinding)
            {
                return;
            }
            if (Product?.IsOnlinePro == true)
            {
                return;
            }
            //创建二维数组
            List<List<LazadaAttribute>> list = new List<List<LazadaAttribute>>();
            // Slots with a null or empty selection add no dimension.
            if (ProductSkuInfos != null)
            {
                foreach (var item in ProductSkuInfos)
                {
                    if (item.SelecedItems != null)
                    {
                        List<LazadaAttribute> subList = new List<LazadaAttribute>();
                        foreach (var selectedValue in item.SelecedItems)
                        {
                            subList.Add(new LazadaAttribute { AttrName = item.Name, Label = item.Label, AttrValue = selectedValue as string });
                        }
                        if (subList.Any())
                        {
                            list.Add(subList);
                        }
                    }
                }
            }
            var oldValues = SkuPrices;
            List<LazadaSkuPrice> newVaues = new List<LazadaSkuPrice>();
            if (list.Count > 0)
            {
                // data[j] is the number of combinations of dimension j and all later ones, with
                // data[list.Count] = 1. For value counts [2, 3] it is [6, 3, 1], giving data[0] =
                // 6 rows.
                int[] data = new int[list.Count + 1];
                data[list.Count] = 1;
                for (int i = list.Count - 1; i >= 0; i--)
                {
                    data[i] = data[i + 1] * list[i].Count;
                }
                for (int i = 0; i < data[0]; i++)
                {
                    LazadaAttribute[] selectedStack = new LazadaAttribute[list.Count];
                    for (int j = 0; j < list.Count; j++)
                    {
                        // Mixed-radix decoding of row i. For counts [2, 3], i = 4 gives 4 % 6 / 3
                        // = 1 and 4 % 3 / 1 = 1. The first dimension changes slowest, so rows run
                        // a0b0, a0b1, a0b2, a1b0, a1b1, a1b2.
                        selectedStack[j] = list[j][i % data[j] / data[j + 1]];
                    }
                    // Rows reuse the same LazadaAttribute objects for equal values instead of
                    // copying them.
                    var skuPrice = new LazadaSkuPrice { SkuAttributes = new ReadOnlyCollection<LazadaAttribute>(selectedStack) };
                    // A matched old row passes on its price, stock, seller code, images, status
                    // and a copy of its site prices, so edits survive adding or removing a value.
                    if (TryGetOldValue(oldValues, skuPrice.SkuAttributes, out LazadaSkuPrice oldValue))
                    {
                        skuPrice.Price = oldValue.Price;
                        skuPrice.SpecialPrice = oldValue.SpecialPrice;
                        skuPrice.Quantity = oldValue.Quantity;
                        skuPrice.Taxes = oldValue.Taxes;
                        skuPrice.SellerSku = oldValue.SellerSku;
                        skuPrice.SpecialFromTime = oldValue.SpecialFromTime;
                        skuPrice.SpecialToTime = oldValue.SpecialToTime;
                        skuPrice.ImageUrls = oldValue.ImageUrls;
                        skuPrice.ColorThumbnail = oldValue.ColorThumbnail;
                        skuPrice.IsThumbnail = oldValue.IsThumbnail;
                        skuPrice.Status = oldValue.Status;
                        skuPrice.VenturesSkuPrice = setVerturesSkuPrice(oldValue.VenturesSkuPrice);
                    }
                    else
                    {
                        // An unmatched row takes the largest old price, special price, taxes and
                        // quantity, each maximised separately. With no old rows it keeps the
                        // defaults of a new LazadaSkuPrice.
                        if (oldValues?.Count > 0)
                        {
                            skuPrice.Price = oldValues.Max(s => s.Price);
                            skuPrice.SpecialPrice = oldValues.Max(s => s.SpecialPrice);
                            skuPrice.Taxes = oldValues.Max(s => s.Taxes);
                            skuPrice.Quantity = oldValues.Max(s => s.Quantity);

                            if (oldValues.IsEmptyAndGreaterThanZero() && skuPrice.SkuAttributes.IsEmptyAndGreaterThanZero())
                            {
                                // Images come from the first old row whose first attribute value
                                // equals this row's, so a newly added second-dimension value
                                // reuses the pictures of its first-dimension value.
                                var grayImgs = oldValues.FirstOrDefault(s => s.SkuAttributes.IsEmptyAndGreaterThanZero() && s.SkuAttributes[0].AttrValue == skuPrice.SkuAttributes[0].AttrValue);
                                if (grayImgs != null)
                                {
                                    //同一属性保证一样的图片、缩略图、主图
                                    skuPrice.ImageUrls = grayImgs.ImageUrls;
                                    skuPrice.ColorThumbnail = grayImgs.ColorThumbnail;
                                    skuPrice.IsThumbnail = grayImgs.IsThumbnail;
                                }
                            }

                            //设置新加入的规格也多站点设置
                            skuPrice.VenturesSkuPrice = setVerturesSkuPrice(oldValues[0]?.VenturesSkuPrice);

                            // Unmatched rows are marked active; matched rows keep their old
                            // Status.
                            skuPrice.Status = true;
                        }
                    }
                    newVaues.Add(skuPrice);
                }
                // Both branches go through SetCurrentValue, which runs OnSkuPricesChanged and so
                // BindDatas, re-deriving the slots from the new rows.
                this.SetCurrentValue(SkuPricesProperty, new ReadOnlyCollection<LazadaSkuPrice>(newVaues));
            }
            else
            {
                //添加一个默认的Sku
                this.SetCurrentValue(SkuPricesProperty, new ReadOnlyCollection<LazadaSkuPrice>(new LazadaSkuPrice[] { new LazadaSkuPrice { } }));
            }

            // Variation info lists every slot with a non-null selection, including an empty one,
            // in slot order. It is not replaced unless ProductSkuInfos passes
            // IsEmptyAndGreaterThanZero.
            if (ProductSkuInfos.IsEmptyAndGreaterThanZero())
            {
                //需要设置SkuVariations属性
                List<LazadaVariationInfo> variations = new List<LazadaVariationInfo>();
                for (int i = 0; i < ProductSkuInfos.Length; i++)
                {
                    if (ProductSkuInfos[i].SelecedItems != null)
                    {
                        LazadaVariationInfo variationInfo = new LazadaVariationInfo
                        {
                            Customize = ProductSkuInfos[i].IsCustom,
                            Label = ProductSkuInfos[i].Label,
                            Name = ProductSkuInfos[i].Name,
                            Options = ProductSkuInfos[i].SelecedItems.Cast<string>().ToArray()
                        };
                        variations.Add(variationInfo);
                    }
                }
                Product.SkuVariationInfo = new ReadOnlyCollection<LazadaVariationInfo>(variations);
            }

        }

        /// <summary>
        /// 获取sku价格信息的多站点定价集合
        /// </summary>
        /// <param name="lazadaVentures"></param>
        /// <returns></returns>
        public LazadaVenturesSkuPrice[] setVerturesSkuPrice(LazadaVenturesSkuPrice[] lazadaVentures)
        {
            //设置新加入的规格也多站点设置
            if (lazadaVentures.IsEmptyAndGreaterThanZero())
            {
                // Each entry is copied into a new object carrying CountryCn, CountryCode, Price
                // and SpecialPrice, so the new row does not share entry objects with the old one
                // and any other properties start at their defaults. Otherwise null is returned.
                var list = new List<LazadaVenturesSkuPrice>();
                foreach (var venture in lazadaVentures)
                {
                    list.Add(new LazadaVenturesSkuPrice()
                    {
                        CountryCn = venture.CountryCn,
                        CountryCode = venture.CountryCode,
                        Price = venture.Price,
                        SpecialPrice = venture.SpecialPrice
                    });
                }
                return list.ToArray();
            }
            return null;
        }

        /// <summary>
        /// Finds the first old row matching a new combination, comparing AttrValue only and
        /// ignoring AttrName. A row matches when it contains every new value, or when it has fewer
        /// attributes than the combination and all its values are among the new ones. Old row [Red]
        /// matches new Red/S, and old Red/S matches new Red after a dimension is removed. Null or
        /// empty inputs give false.
        /// </summary>
        private static bool TryGetOldValue(ReadOnlyCollection<LazadaSkuPrice> skuPriceList, IList<LazadaAttribute> skuPropertyList, out LazadaSkuPrice result)
        {
            if (skuPriceList != null && skuPriceList.Count > 0 && skuPropertyList != null && skuPropertyList.Count > 0)
            {
                foreach (var item in skuPriceList)
                {
                    if (item.SkuAttributes != null)
                    {
                        if (item.SkuAttributes.Count >= skuPropertyList.Count || item.SkuAttributes.Contains(s => !skuPropertyList.Contains(s2 => s2.AttrValue == s.AttrValue)))
                        {
                            if (skuPropertyList.Contains(s => !item.SkuAttributes.Contains(s2 => s2.AttrValue == s.AttrValue)))
                            {
                                continue;
                            }
                        }
                        result = item;
                        return true;
                    }
                }
            }
            result = null;
            return false;
        }
        #region Datas
        /// <summary>
        /// Sku价格信息
        /// </summary>
        public ReadOnlyCollection<LazadaSkuPrice> SkuPrices
        {
            get { return (ReadOnlyCollection<LazadaSkuPrice>)GetValue(SkuPricesProperty); }
            set { SetValue(SkuPricesProperty, value); }
        }
        /// <summary>
        /// Every change, whether it comes from a binding, from setSkuMapping or from
        /// UpdateSukAttribute, runs BindDatas.
        /// </summary>
        public static readonly DependencyProperty SkuPricesProperty =
            DependencyProperty.Register("SkuPrices", typeof(ReadOnlyCollection<LazadaSkuPrice>),
            typeof(ProductSkuAttributeControl),
            new PropertyMetadata(null, new PropertyChangedCallback(OnSkuPricesChanged)));


        private static void OnSkuPricesChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as ProductSkuAttributeControl).OnSkuPricesChanged((ReadOnlyCollection<LazadaSkuPrice>)e.NewValue, (ReadOnlyCollection<LazadaSkuPrice>)e.OldValue);
        }

        private void OnSkuPricesChanged(ReadOnlyCollection<LazadaSkuPrice> newValue, ReadOnlyCollection<LazadaSkuPrice> oldValue)
        {
            BindDatas();
        }

        /// <summary>
        /// Derives the slots from the rows in SkuPrices. The distinct values of each attribute name
        /// become the selection of the matching platform attribute, or of a new custom attribute
        /// when no platform attribute has that name. addCustom then fills the list up to two slots.
        /// Nothing happens until Product is set with a positive CategoryId.
        /// </summary>
        private void BindDatas()
        {
            if (Product == null || Product.CategoryId <= 0)
            {
                return;
            }
            _isBinding = true;
            var oldSkus = SkuAttributes;
            if (SkuPrices != null && SkuPrices.Any())
            {
                foreach (var s in SkuPrices)
                {
                    // Rows take over the product's IsOnlinePro flag.
                    s.IsOnlinePro = Product.IsOnlinePro;
                }
            }

            var oldVal = SkuPrices;
            var newSkus = new List<ProductAttrNameForSku>();
            if (oldVal.IsEmptyAndGreaterThanZero())
            {
                // Values are gathered per AttrName, each value once, and attributes with an empty
                // name are skipped. Rows Red/S, Red/M and Blue/S give one name with [Red, Blue]
                // and another with [S, M].
                var selectedAttributes = new Dictionary<string, List<string>>();
                foreach (LazadaSkuPrice sp in oldVal)
                {
                    if (sp.SkuAttributes.IsEmptyAndGreaterThanZero())
                    {
                        foreach (var item in sp.SkuAttributes)
                        {
                            if (!item.AttrName.IsEmpty())
                            {
                                if (selectedAttributes.TryGetValue(item.AttrName, out List<string> list))
                                {
                                    if (!list.Contains(item.AttrValue))
                                    {
                                        list.Add(item.AttrValue);
                                    }
                                }
                                else
                                {
                                    selectedAttributes.Add(item.AttrName, new List<string> { item.AttrValue });
                                }
                            }
                        }
                    }
                }

                foreach (var item in selectedAttributes)
                {
                    // Names are compared trimmed and upper-cased, so a row name that differs from
                    // a platform attribute only in case or surrounding spaces still maps to it.
                    ProductAttrNameForSku skuAttr = oldSkus?.FirstOrDefault(s => s.Name?.Trim()?.ToUpper() == item.Key.Trim().ToUpper());
                    if (skuAttr != null)
                    {
                        //存在，禁用，填入值
                        skuAttr.IsEnabled = false;
                        var values = new List<string>();
                        foreach (var value in item.Value)
                        {
                            // A row value missing from the platform values is added as a custom
                            // value. The comparison is trimmed and case-insensitive, and Children
                            // is replaced with a new collection.
                            if (skuAttr.Children?.Contains(s => s?.Value?.Trim().ToUpper() == value?.Trim().ToUpper()) == false)
                            {
                                //自定义规格值不存在正常的规格值列表中，手动加入
                                List<ProductAttrValue> children = new List<ProductAttrValue>(skuAttr.Children);
                                children.Add(new ProductAttrValue(value, true));
                                skuAttr.Children = new ReadOnlyCollection<ProductAttrValue>(children);
                            }
                            // values keeps each row value once, in first-seen order, and becomes
                            // the selection even when it was added as a custom choice.
                            if (!values.Contains(s => s == value))
                            {
                                values.Add(value);
                            }
                        }
                        skuAttr.SelecedItems = values;
                        // The slot is a fresh object of the same concrete type, copied from the
                        // platform attribute, so the objects in SkuAttributes themselves are not
                        // placed in the slots. An attribute of neither checked type adds no slot.
                        if (skuAttr is ProductAttrNameForSkuSelectOrInput)
                        {
                            newSkus.Add(new ProductAttrNameForSkuSelectOrInput(skuAttr.Name, skuAttr.Label, skuAttr.IsRequired)
                            {
                                Children = new ReadOnlyCollection<ProductAttrValue>(skuAttr.Children),
                                SelecedItems = skuAttr.SelecedItems,
                                AttributeType = skuAttr.AttributeType,
                                IsSaleProp = skuAttr.IsSaleProp,
                                IsThumbnail = skuAttr.IsThumbnail,
                                Id = skuAttr.Id,
                            });
                        }
                        else if (skuAttr is ProductAttrNameForSkuSelect)
                        {
                            newSkus.Add(new ProductAttrNameForSkuSelect(skuAttr.Name, skuAttr.Label, skuAttr.IsRequired)
                            {
                                Children = new ReadOnlyCollection<ProductAttrValue>(skuAttr.Children),
                                SelecedItems = skuAttr.SelecedItems,
                                AttributeType = skuAttr.AttributeType,
                                IsSaleProp = skuAttr.IsSaleProp,
                                IsThumbnail = skuAttr.IsThumbnail,
                                Id = skuAttr.Id
                            });
                        }
                    }
                    else
                    {
                        //如果自定义属性不存在，则创建新的属性
                        var children = item.Value.Select(s => new ProductAttrValue(s, true)).ToArray();
                        // The row's attribute name serves as both Name and Label, and all its
                        // values become both the choices and the selection.
                        newSkus.Add(new ProductAttrNameForSku(item.Key, item.Key, false, true)
                        {
                            Children = new ReadOnlyCollection<ProductAttrValue>(children),
                            SelecedItems = children.Select(s => s.Value).ToArray(),
                            //自定义的颜色变成图片选择
                            AttributeType = AttributeTypeEnum.Image
                        });
                    }
                }
            }

            // 2 - newSkus.Count is the number of slots still missing. When two or more names were
            // found it is zero or negative, and addCustom then adds no blank slot.
            addCustom(newSkus, 2 - newSkus.Count, oldSkus);
            this.SetCurrentValue(ProductSkuInfosProperty, newSkus.ToArray());

            _isBinding = false;
        }
        /// <summary>
        /// Brings skuAttrlist up to the requested length. It either reuses the current slots or
        /// adds blank custom slots, which are then pre-filled from unused platform attributes.
        /// </summary>
        private void addCustom(List<ProductAttrNameForSku> skuAttrlist, int lenght, ReadOnlyCollection<ProductAttrNameForSku> sourceSkus)
        {
            //先判断ProductSkuInfos是否是用户之前选择过的属性，这样做为了兼容发布历史产品
            //也就是规格属性发生过变化，导致无法正常显示，为了方便处理，只显示两个规格属性
            if (ProductSkuInfos.IsEmptyAndGreaterThanZero() && ProductSkuInfos.Length == 2)
            {
                // With two current slots, one missing slot is filled by the current second slot
                // when its Label differs from the first new slot, and two missing slots are filled
                // by both current slots. Both cases return before setAttrEnable and the pre-fill.
                if (lenght == 1 && skuAttrlist[0].Label != ProductSkuInfos[1].Label)
                {
                    skuAttrlist.Add(ProductSkuInfos[1]);
                    return;
                }
                else if (lenght == 2)
                {
                    foreach (var skuInfo in ProductSkuInfos)
                    {
                        skuAttrlist.Add(skuInfo);
                    }
                    return;
                }
            }
            for (int i = 0; i < lenght; i++)
            {
                skuAttrlist.Add(new ProductAttrNameForSku(null, null, false, true) { AttributeType = AttributeTypeEnum.Image });    //添加自定义属性
            }

            // setAttrEnable runs before the pre-fill, so platform attributes already used by a
            // slot's Label are disabled and skipped below.
            setAttrEnable(skuAttrlist.ToArray(), sourceSkus);
            foreach (var item in skuAttrlist)
            {
                if (item.IsCustom && item.Label.IsEmpty() && item.SelecedItems == null && sourceSkus != null)
                {
                    // Each blank slot with no label and no selection takes the first enabled
                    // platform attribute whose Children pass IsEmptyAndGreaterThanZero. Disabling
                    // that attribute stops the next blank slot from taking the same one. The slot
                    // becomes non-custom and gets its own copy of the values.
                    var first = sourceSkus.FirstOrDefault(s => s.IsEnabled && s.Children.IsEmptyAndGreaterThanZero());
                    if (first != null)
                    {
                        first.IsEnabled = false;
                        item.Label = first.Label;
                        item.Name = first.Name;
                        item.IsCustom = false;
                        item.Children = new ReadOnlyCollection<ProductAttrValue>(first.Children);
                    }

                }
            }
        }
        #endregion

        #region Events
        #region SkuDatas
        private void Delete_Click(object sender, RoutedEventArgs e)
        {
            if (Product?.IsOnlinePro == true)
            {
                MessageBoxHelper.ShowMessage("线上产品不可修改规格！");
                return;
            }
            // Removes the clicked value, held in the button's Tag, from the slot stored in the Tag
            // of the Border passed as CommandParameter. The edited copy is assigned back as a new
            // list.
            ImageButton btn = (ImageButton)sender;
            string value = btn.Tag as string;
            Border parent = (Border)btn.CommandParameter;
            ProductAttrNameForSku item = parent.Tag as ProductAttrNameForSku;
            var list = item.SelecedItems.Cast<string>().ToList();
            list.Remove(value);
            item.SelecedItems = list;
        }

        private void ImageButton_Click(object sender, RoutedEventArgs e)
        {
            if (Product?.IsOnlinePro == true)
            {
                MessageBoxHelper.ShowMessage("线上产品不可修改规格！");
                return;
            }
            // Same removal as Delete_Click, but the slot comes from the DataContext of the
            // ItemsControl passed as CommandParameter.
            ImageButton btn = (ImageButton)sender;
            string value = btn.Tag as string;
            ItemsControl parent = (ItemsControl)btn.CommandParameter;
            ProductAttrNameForSku item = parent.DataContext as ProductAttrNameForSku;
            var list = item.SelecedItems.Cast<string>().ToList();
            list.Remove(value);
            item.SelecedItems = list;
        }

        private void TxtTag_KeyUp(object sender, KeyEventArgs e)
        {
            // Enter or the comma key commits the text. It is split on CRLF, then on ASCII commas,
            // then on full-width commas, so "a,b，c" yields a, b and c, each passed to
            // ConvertStringToTag.
            if (e.Key == Key.Return || e.Key == Key.OemComma)
            {
                TextBox txt = (TextBox)sender;
                ProductAttrNameForSku viewData = ((Border)txt.Tag).DataContext as ProductAttrNameForSku;
                string[] tags = txt.Text.Split(new string[] { "\r\n" }, StringSplitOptions.None);
                if (tags != null && tags.Length > 0)
                {
                    for (int i = 0; i < tags.Length; i++)
                    {
                        var spltArr = (tags[i]).Split(',');
                        for (int j = 0; j < spltArr.Length; j++)
                        {
                            if (spltArr[j].Contains("，"))
                            {
                                var chinese = spltArr[j].Split('，');
                                foreach (var Chinese in chinese)
                                {
                                    ConvertStringToTag(Chinese, viewData);
                                }
                            }
                            else
                            {
                                string spl = (spltArr[j]);
                                ConvertStringToTag(spl, viewData);
                            }
                        }
                    }
                }
            }
        }
        private void ConvertStringToTag(string tag, ProductAttrNameForSku viewModel)
        {
            // Blank pieces and a missing slot are ignored; both branches call HaveTageList.
            if (!String.IsNullOrWhiteSpace(tag) && viewModel != null)
            {
                if (viewModel.SelecedItems != null)
                {
                    HaveTageList(tag, viewModel);
                }
                else
                {
                    HaveTageList(tag, viewModel);
                }
            }
        }

        /// <summary>
        /// Only a value already offered in the slot's Children, matched exactly and
        /// case-sensitively, can be selected. A repeated or unknown value shows a message instead.
        /// The list is assigned back in every case, even when it is unchanged.
        /// </summary>
        private void HaveTageList(string tag, ProductAttrNameForSku viewModel)
        {
            var list = viewModel.SelecedItems?.Cast<string>().ToList() ?? new List<string>();
            if (viewModel.Children?.Contains(s => s.Value == tag) == true && !list.Contains(s => s == tag))
            {
                list.Add(tag);
            }
            else if (list.Contains(s => s == tag))
            {
                MessageBoxHelper.ShowMessage("已存在相同的标记(" + tag + ")");
            }
            else
            {
                MessageBoxHelper.ShowMessage("标签内不存在(" + tag + ")");
            }
            viewModel.SelecedItems = list;
        }

        private void Add_Click(object sender, RoutedEventArgs e)
        {
            if (Product?.IsOnlinePro == true)
            {
                MessageBoxHelper.ShowMessage("线上产品不可修改规格！");
                return;
            }
            // The button's Tag is the slot. A slot without a Label is refused; otherwise the
            // SelectProductSkuAttr dialog opens modally for it.
            ProductAttrNameForSku value = ((Button)sender).Tag as ProductAttrNameForSku;
            if (value == null || value.Label.IsEmpty())
            {
                MessageBoxHelper.ShowMessage("请先输入规格名称或选择一个规格！");
                return;
            }
            SelectProductSkuAttr window = new SelectProductSkuAttr(value);
            window.ShowDialog();
        }

        private void Border_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // A press that starts on an ImageButton is left to the remove handlers. Any other
            // press on the border opens the value dialog for the slot in the border's Tag.
            if (!(e.OriginalSource is ImageButton))
            {
                if (Product?.IsOnlinePro == true)
                {
                    MessageBoxHelper.ShowMessage("线上产品不可修改规格！");
                    return;
                }
                ProductAttrNameForSku value = (sender as Border).Tag as ProductAttrNameForSku;
                SelectProductSkuAttr window = new SelectProductSkuAttr(value);
                window.ShowDialog();
            }
        }


        /// <summary>
        /// Sku属性映射关系
        /// </summary>
        /// <param name="sender">CaptureMappingSkuMultipleControl</param>
        /// <param name="e">EventArgs</param>
        private void CaptureMappingSku_ShowDialog(object sender, EventArgs e)
        {
            // Refreshes which platform attributes are enabled, based on the slots as they stand
            // before this mapping is applied.
            setAttrEnable(ProductSkuInfos, SkuAttributes);
            var capture = sender as JSON.GTA.CaptureData.Controls.SkuCongruentRelationship;
            var selectAttr = capture.Tag as ProductAttrNameForSku;
            //清除不存在属性并存属性映射
            if (Product.CaptureMappingInfo.CaptureSkuMappings.IsEmptyAndGreaterThanZero())
            {
                // Mappings whose target no longer equals the Label or Name of any slot are
                // collected first and removed afterwards, because removing while enumerating the
                // list would throw.
                var remove = new List<CaptureAttrMapping>();
                foreach (var item in Product.CaptureMappingInfo.CaptureSkuMappings)
                {
                    if (!ProductSkuInfos.Contains(o => o.Label == item.TargeAttrName || o.Name == item.TargeAttrName))
                    {
                        remove.Add(item);
                    }
                }
                foreach (var item in remove)
                {
                    Product.CaptureMappingInfo.CaptureSkuMappings.Remove(item);
                }
            }
            //清空已选值
            var list = new List<string>();
            if (capture.SourceValues.IsEmptyAndGreaterThanZero())
            {
                list.AddRange(capture.SourceValues);
            }
            // The slot's selection becomes exactly the capture's SourceValues, or an empty list.
            // The slot turns custom, and its choices are rebuilt from that selection.
            selectAttr.IsCustom = true;
            selectAttr.SelecedItems = list;
            if (selectAttr.SelecedItems != null)
            {
                ProductAttrValue[] values = selectAttr.SelecedItems.Cast<string>().Select(s => new ProductAttrValue(s, true)).ToArray();
                selectAttr.Children = new ReadOnlyCollection<ProductAttrValue>(values);
            }
            else
            {
                selectAttr.Children = null;
            }
            //当不存在属性名称时候使用源属性名称
            if (string.IsNullOrWhiteSpace(selectAttr.Name))
            {
                selectAttr.Name = capture.SourceAttrName;
                selectAttr.Label = capture.SourceAttrName;
            }
        }
        #endregion

        /// <summary>
        /// 更改标题或属性名称进行匹配
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cmb_TextChanged(object sender, TextChangedEventArgs e)
        {
            setAttrEnable(ProductSkuInfos, SkuAttributes);
            var cmb = (ComboBox)sender;
            var txt = cmb.Text;
            if (txt.IsEmpty())
            {
                return;
            }
            //判断我们SkuAttributes是否存在相同的属性
            ProductAttrNameForSku attr = SkuAttributes?.FirstOrDefault(s => s.Label == txt);
            // selectAttr is the slot whose Label already equals the typed text. A match with a
            // platform attribute's Label adopts that attribute into the slot; matching here is
            // exact and case-sensitive, unlike in setAttrEnable.
            ProductAttrNameForSku selectAttr = ProductSkuInfos?.FirstOrDefault(s => s.Label == txt);
            if (attr != null)
            {
                setSkuAttr(attr, selectAttr);
            }
            else if (selectAttr != null)
            {
                // The custom slot's choices are rebuilt from its current selection only, so
                // platform values it offered before are dropped.
                selectAttr.Name = txt;
                selectAttr.IsCustom = true;
                if (selectAttr.SelecedItems != null)
                {
                    ProductAttrValue[] values = selectAttr.SelecedItems.Cast<string>().Select(s => new ProductAttrValue(s, true)).ToArray();
                    selectAttr.Children = new ReadOnlyCollection<ProductAttrValue>(values);
                }
                else
                {
                    selectAttr.Children = null;
                }
            }
            // Rows are regenerated after every non-empty text change, even when no slot matched.
            UpdateSukAttribute();
        }

        /// <summary>
        /// Enables every platform attribute, then disables each one whose Label matches a slot's
        /// Label ignoring case, so an attribute in use cannot be picked again. For slots labelled X
        /// and Y and platform attributes X, y and Z, only Z stays enabled.
        /// </summary>
        private void setAttrEnable(ProductAttrNameForSku[] skuInfos, ReadOnlyCollection<ProductAttrNameForSku> skuAttributes)
        {
            if (skuAttributes.IsEmptyAndGreaterThanZero())
            {
                foreach (var item in skuAttributes)
                {
                    item.IsEnabled = true;
                    //判断是否相同属性，相同则不启用下拉列表，使用手动方式输入
                    if (skuInfos.IsEmptyAndGreaterThanZero() && skuInfos.Contains(s => s.Label?.ToUpper() == item.Label?.ToUpper()))
                    {
                        item.IsEnabled = false;
                    }
                }
            }
        }

        private void cmbSKU1_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var cmb = (ComboBox)sender;
            //只有编辑状态修改并且选择了一个属性
            if (!cmb.IsEditable)
            {
                // Editable combos are handled by cmb_TextChanged. A non-editable combo applies its
                // selected platform attribute to slot 0.
                setAttrEnable(ProductSkuInfos, SkuAttributes);
                ProductAttrNameForSku attr = cmb.SelectedItem as ProductAttrNameForSku;
                ProductAttrNameForSku selectAttr = ProductSkuInfos.IsEmptyAndGreaterThanZero() ? ProductSkuInfos[0] : null;
                if (attr != null)
                {
                    setSkuAttr(attr, selectAttr);
                }
            }
        }

        /// <summary>
        /// Turns the slot into the platform attribute. Its choices become the platform values plus
        /// any selected value missing from them (compared trimmed and case-insensitively), so
        /// earlier selections stay offered. The selection itself is not changed, and the platform
        /// attribute's Children stay untouched because a new list is built.
        /// </summary>
        private static void setSkuAttr(ProductAttrNameForSku sourceSkuAttr, ProductAttrNameForSku selectSkuAttr)
        {
            List<ProductAttrValue> customList = new List<ProductAttrValue>(sourceSkuAttr.Children);
            if (selectSkuAttr != null)
            {
                if (selectSkuAttr?.SelecedItems != null)
                {
                    //遍历自定义内容，是否在发布历史涉及产品选择的属性中，如果不在则保存
                    foreach (var val in selectSkuAttr.SelecedItems.Cast<string>())
                    {
                        if (customList != null && !customList.Contains(s => s?.Value?.Trim().ToUpper() == val?.Trim().ToUpper()))
                        {
                            customList.Add(new ProductAttrValue(val, true));
                        }
                    }
                }

                selectSkuAttr.IsCustom = false;
                selectSkuAttr.Name = sourceSkuAttr.Name;
                selectSkuAttr.Label = sourceSkuAttr.Label;
                selectSkuAttr.Children = new ReadOnlyCollection<ProductAttrValue>(customList);
            }
        }

        private void cmbSKU2_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var cmb = (ComboBox)sender;
            //只有编辑状态修改并且选择了一个属性
            if (!cmb.IsEditable)
            {
                setAttrEnable(ProductSkuInfos, SkuAttributes);
                ProductAttrNameForSku attr = cmb.SelectedItem as ProductAttrNameForSku;
                // Applies the selected platform attribute to slot 1, the second of the slots that
                // BindDatas produces.
                ProductAttrNameForSku selectAttr = ProductSkuInfos.IsEmptyAndGreaterThanZero() ? ProductSkuInfos[1] : null;
                if (attr != null)
                {
                    setSkuAttr(attr, selectAttr);
                }
            }
        }
        #endregion
    }
}
