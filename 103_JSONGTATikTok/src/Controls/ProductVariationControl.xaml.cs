/*
 * Edits up to two TikTok sales variants, their values and value images, and rebuilds
 * ProductInfo.SkuInfo from them. Category attributes fill the two combo boxes and preselect the
 * attributes the variants already use. Choosing an attribute either retargets the variant held in
 * that combo's Tag or appends a new variant to Variants. Each variant's ValueChanged event, and
 * most click handlers, call UpdateSukAttribute. That method turns every combination of named
 * values into a SKU and copies price, stock and ids from a matching old SKU found by
 * TryGetOldValue. The isBinding flag, the saleVariant field and the static IsPrettyPicturesImage
 * flag carry state between these calls.
 */
using JSON.GTA.ControlLibrary.MelroDex;
using JSON.GTA.Controls;
using JSON.GTA.Entity;
using JSON.GTA.TikTok.API;
using JSON.GTA.TikTok.BLL;
using JSON.GTA.TikTok.Entity;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using JSON.GTA.BasicLibrary;
using JSON.GTA.ControlLibrary;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using JSON.GTA.Utilities;
using GTA.AliTranslate.SdkModel;
using Image = System.Windows.Controls.Image;
using ComboBox = System.Windows.Controls.ComboBox;

namespace JSON.GTA.TikTok.Controls
{
    /// <summary>
    /// ProductVariationControl.xaml 的交互逻辑
    /// </summary>
    public partial class ProductVariationControl : UserControl
    {
        /// <summary>
        /// While true, cmbVartion_SelectionChanged returns at once, so selections that
        /// OnAttributeChange makes from existing variants do not create or rename variants.
        /// </summary>
        private bool isBinding = false;


        /// <summary>
        /// Remembers the variant chosen in BatchImageWhite_Click so that funct, called back later
        /// by the white-background dialog, knows which values to update.
        /// </summary>
        TikTokSaleVariant saleVariant;
        /// <summary>
        /// 是否正在加载
        /// </summary>
        public static readonly DependencyProperty IsLoadAttributeListProperty = DependencyProperty.Register(
        "IsLoadAttributeList", typeof(bool), typeof(ProductVariationControl), new PropertyMetadata(false));

        /// <summary>
        /// 当前店铺
        /// </summary>
        public static readonly DependencyProperty OnlineShopProperty = DependencyProperty.Register(
            "OnlineShop", typeof(OnlineShop), typeof(ProductVariationControl), new PropertyMetadata(null));

        /// <summary>
        /// 分类属性
        /// </summary>
        public static readonly DependencyProperty TikTokCategoryAttributesProperty = DependencyProperty.Register(
       "TikTokCategoryAttributes", typeof(ReadOnlyCollection<TikTokCategoryAttribute>), typeof(ProductVariationControl), new PropertyMetadata(onAttributeChange));

        /// <summary>
        /// 销售规格
        /// </summary>
        public static readonly DependencyProperty VariantsProperty = DependencyProperty.Register(
            "Variants", typeof(ReadOnlyCollection<TikTokSaleVariant>), typeof(ProductVariationControl), new PropertyMetadata(onVariantChanged));

        public ProductVariationControl()
        {
            // Loads the XAML-defined parts used below, such as cmb1, cmb2 and _progressBar.
            InitializeComponent();
        }

        /// <summary>
        /// Set to true while the batch translate and batch beautify handlers upload images, and set
        /// back to false first thing in their callbacks.
        /// </summary>
        public bool IsLoadAttributeList
        {
            get { return (bool)GetValue(IsLoadAttributeListProperty); }
            set { SetValue(IsLoadAttributeListProperty, value); }
        }
        /// <summary>
        /// Shop passed to the image dialogs and to ProductBLL.CreateInstance for uploads.
        /// </summary>
        public OnlineShop OnlineShop
        {
            get { return (OnlineShop)GetValue(OnlineShopProperty); }
            set { SetValue(OnlineShopProperty, value); }
        }
        /// <summary>
        /// Each new value is routed through onAttributeChange to OnAttributeChange, which refills
        /// both combo boxes.
        /// </summary>
        public ReadOnlyCollection<TikTokCategoryAttribute> TikTokCategoryAttributes
        {
            get { return (ReadOnlyCollection<TikTokCategoryAttribute>)GetValue(TikTokCategoryAttributesProperty); }
            set { SetValue(TikTokCategoryAttributesProperty, value); }
        }

        /// <summary>
        /// Static change callback required by the dependency property; it forwards the new
        /// collection to the instance.
        /// </summary>
        private static void onAttributeChange(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as ProductVariationControl).OnAttributeChange(e.NewValue as ReadOnlyCollection<TikTokCategoryAttribute>);
        }

        /// <summary>
        /// Binds both combo boxes to the same attribute list and selects the attributes the
        /// variants use. Variant 0 goes to cmb1, and every later variant writes cmb2, so with more
        /// than two variants the last match wins. Example: attributes [A, B, C] and Variants [B]
        /// give cmb1 = B in the first loop; cmb2 is still empty, so the default step picks A, the
        /// first attribute not yet chosen.
        /// </summary>
        private void OnAttributeChange(ReadOnlyCollection<TikTokCategoryAttribute> attributes)
        {
            isBinding = true;
            // Ids already shown in a combo box, used by the default step so cmb1 and cmb2 never
            // default to the same attribute.
            List<TikTokCategoryAttribute> tikTokCategoryAttributes = new List<TikTokCategoryAttribute>();
            this.cmb1.ItemsSource = attributes;
            this.cmb2.ItemsSource = attributes;
            if (Variants.IsEmptyAndGreaterThanZero() && attributes.IsEmptyAndGreaterThanZero())
            {
                for (int i = 0; i < Variants.Count; i++)
                {
                    if (i == 0)
                    {
                        var one = attributes.FirstOrDefault(s => s.Id == Variants[i].Id);
                        this.cmb1.SelectedItem = one;
                        if (one != null)
                        {
                            tikTokCategoryAttributes.Add(one);
                        }
                    }
                    else
                    {
                        var one = attributes.FirstOrDefault(s => s.Id == Variants[i].Id);
                        this.cmb2.SelectedItem = one;
                        if (one != null)
                        {
                            tikTokCategoryAttributes.Add(one);
                        }
                    }
                }
            }
            // Cleared before the default picks, so setting a default below runs
            // cmbVartion_SelectionChanged just as a user choice would, and can append a variant.
            isBinding = false;
            if (attributes.IsEmptyAndGreaterThanZero())
            {
                // Falls back to the first unused attribute when no variant matched, or when there
                // are no variants.
                if (this.cmb1.SelectedItem == null)
                {
                    var one = attributes.FirstOrDefault(s => tikTokCategoryAttributes.Contains(o => o.Id == s.Id) == false);
                    this.cmb1.SelectedItem = one;
                    if (one != null)
                    {
                        tikTokCategoryAttributes.Add(one);
                    }
                }
                if (this.cmb2.SelectedItem == null)
                {
                    var one = attributes.FirstOrDefault(s => tikTokCategoryAttributes.Contains(o => o.Id == s.Id) == false);
                    this.cmb2.SelectedItem = one;
                    if (one != null)
                    {
                        tikTokCategoryAttributes.Add(one);
                    }
                }
            }
        }

        /// <summary>
        /// Replacing the collection runs OnProductSkuInfosChanged, which moves the ValueChanged
        /// subscriptions to the new variants.
        /// </summary>
        public ReadOnlyCollection<TikTokSaleVariant> Variants
        {
            get { return (ReadOnlyCollection<TikTokSaleVariant>)GetValue(VariantsProperty); }
            set { SetValue(VariantsProperty, value); }
        }

        private static void onVariantChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as ProductVariationControl).OnProductSkuInfosChanged(e.NewValue as ReadOnlyCollection<TikTokSaleVariant>, e.OldValue as ReadOnlyCollection<TikTokSaleVariant>);
        }

        /// <summary>
        /// Unsubscribes the old variants before subscribing the new ones. A replaced variant then
        /// no longer triggers rebuilds, and a variant present in both collections keeps exactly one
        /// subscription.
        /// </summary>
        private void OnProductSkuInfosChanged(ReadOnlyCollection<TikTokSaleVariant> newValue, ReadOnlyCollection<TikTokSaleVariant> oldValue)
        {
            if (oldValue != null)
            {
                foreach (var skuAttribute in oldValue)
                {
                    skuAttribute.ValueChanged -= this.SkuAttribute_AttributeChanged;
                }
            }
            if (newValue != null)
            {
                foreach (var skuAttribute in newValue)
                {
                    skuAttribute.ValueChanged += this.SkuAttribute_AttributeChanged;
                }
            }
        }

        /// <summary>
        /// Any value change on a subscribed variant rebuilds the whole SKU list.
        /// </summary>
        private void SkuAttribute_AttributeChanged(object sender, EventArgs e)
        {
            UpdateSukAttribute();
        }

        /// <summary>
        /// UpdateSukAttribute reads the current SkuInfo as the source of old prices and then
        /// replaces it with a new array, so this must be set before any edit reaches that method.
        /// </summary>
        public TikTokProductInfo ProductInfo
        {
            get { return (TikTokProductInfo)GetValue(ProductInfoProperty); }
            set { SetValue(ProductInfoProperty, value); }
        }

        /// <summary>
        /// sku属性
        /// </summary>
        public static readonly DependencyProperty ProductInfoProperty = DependencyProperty.Register(
            "ProductInfo", typeof(TikTokProductInfo), typeof(ProductVariationControl), new PropertyMetadata(null));

        /// <summary>
        /// Rebuilds ProductInfo.SkuInfo as the cross product of each variant's named values. Values
        /// with an empty ValueName are skipped, and a variant left with no named values is dropped
        /// entirely rather than making the product empty. Each value's SkuImg object is put into
        /// the SKU attribute itself, so later in-place changes to that image are seen by the SKUs
        /// already built.
        /// </summary>
        private void UpdateSukAttribute()
        {
            List<List<TikTokSaleAttribute>> skuAttributes = new List<List<TikTokSaleAttribute>>();
            if (Variants.IsEmptyAndGreaterThanZero())
            {
                foreach (var kv in Variants)
                {
                    if (kv.Values.IsEmptyAndGreaterThanZero())
                    {
                        List<TikTokSaleAttribute> sa = new List<TikTokSaleAttribute>();
                        foreach (var v in kv.Values)
                        {
                            if (!v.ValueName.IsEmpty())
                            {
                                sa.Add((new TikTokSaleAttribute()
                                {
                                    Name = kv.Name,
                                    Id = kv.Id,
                                    ValueName = v.ValueName,
                                    OldValueName = v.OldValue,
                                    ValueId = v.ValueId,
                                    SkuImg = v.SkuImg ?? new TikTokImageInfo()
                                }));
                            }
                        }
                        if (sa.Any())
                        {
                            skuAttributes.Add(sa);
                        }
                    }
                }
            }

            // Old SKUs, read before SkuInfo is overwritten, so their prices and stock can be
            // carried over.
            TikTokProductSku[] priceSaleList = ProductInfo.SkuInfo;

            List<TikTokProductSku> tempPriceSaleList = new List<TikTokProductSku>();

            if (skuAttributes.Count > 0)
            {
                // attrCount[k] is the number of combinations formed by the lists from k to the
                // end, with attrCount[n] = 1. Example: value lists of sizes 3 and 2 give attrCount
                // = [6, 2, 1], so six SKUs are built.
                var attrCount = new int[skuAttributes.Count + 1];
                attrCount[skuAttributes.Count] = 1;
                for (var i = skuAttributes.Count - 1; i >= 0; i--)
                {
                    attrCount[i] = attrCount[i + 1] * skuAttributes[i].Count;
                }
                // Decodes r as a mixed-radix number, with the first variant as the most
                // significant digit. Example with sizes 3 and 2: r = 3 gives index 3 % 6 / 2 = 1
                // for the first list and 3 % 2 / 1 = 1 for the second, i.e. the pair (second
                // value, second value). r runs through (0,0), (0,1), (1,0) and onwards.
                for (var r = 0; r < attrCount[0]; r++)
                {
                    var skuAttributeList = new TikTokSaleAttribute[skuAttributes.Count];
                    for (var k = 0; k < skuAttributes.Count; k++)
                    {
                        skuAttributeList[k] = skuAttributes[k][r % attrCount[k] / attrCount[k + 1]];
                    }
                    var item = new TikTokProductSku() { SalesAttributes = skuAttributeList.ToArray() };
                    // A matched old SKU keeps its price, currency, ids, seller SKU, identifier
                    // codes and original price. Only the first stock entry's available stock and
                    // warehouse are copied, into a single fresh stock entry.
                    if (TryGetOldValue(priceSaleList, item.SalesAttributes, out TikTokProductSku oldValue))
                    {
                        TikTokStockInfo[] stockInfos = new TikTokStockInfo[1] { new TikTokStockInfo() };
                        if (oldValue.StockInfo.IsEmptyAndGreaterThanZero())
                        {
                            stockInfos[0].AvailableStock = oldValue.StockInfo[0].AvailableStock;
                            stockInfos[0].WarehouseId = oldValue.StockInfo[0].WarehouseId;
                        }
                        item.PriceIncludeVat = oldValue.PriceIncludeVat;
                        item.Currency = oldValue.Currency;
                        item.ProlocalId = oldValue.ProlocalId;
                        item.Id = oldValue.Id;
                        item.SellerSku = oldValue.SellerSku;
                        item.IdentifierCode = oldValue.IdentifierCode;
                        item.IdentifierCodeType = oldValue.IdentifierCodeType;
                        item.OriginalPrice = oldValue.OriginalPrice;
                        item.OuterSkuId = oldValue.OuterSkuId;
                        item.StockInfo = stockInfos;
                    }
                    else if (priceSaleList != null && priceSaleList.Length > 0)
                    {
                        // An unmatched combination starts with the highest OriginalPrice among all
                        // old SKUs. Example: old prices 10 and 12 give the new SKU 12. With no old
                        // SKUs, every field keeps its default.
                        item.OriginalPrice = priceSaleList.Max(s => s.OriginalPrice);
                    }
                    tempPriceSaleList.Add(item);
                }
                this.ProductInfo.SkuInfo = tempPriceSaleList.ToArray();
            }
            else
            {
                // With no named values at all, SkuInfo becomes one SKU that has no sales
                // attributes.
                tempPriceSaleList.Add(new TikTokProductSku()
                {

                });
                this.ProductInfo.SkuInfo = tempPriceSaleList.ToArray();
            }
        }

        /// <summary>  
        /// 如果priceSaleList中有对应属性值的项，从旧值中取得  
        /// </summary>  
        /// <param name="skuPriceList"></param>  
        /// <param name="skuPropertyList"></param>  
        /// <param name="result"></param>  
        /// <returns></returns>  
        private static bool TryGetOldValue(TikTokProductSku[] skuPriceList, IList<TikTokSaleAttribute> skuPropertyList, out TikTokProductSku result)
        {
            // Returns the first old SKU, in array order, that fits the new combination. Old SKUs
            // with null SalesAttributes are skipped, and an empty list on either side gives false.
            if ((skuPriceList != null) && (skuPriceList.Length != 0) && (skuPropertyList != null) && (skuPropertyList.Count > 0))
            {
                TikTokProductSku[] oldSkus = skuPriceList;
                for (int i = 0; i < oldSkus.Length; i++)
                {
                    TikTokProductSku item = oldSkus[i];
                    if (item.SalesAttributes != null)
                    {
                        // The left test is false only when the old SKU has fewer attributes than
                        // the new combination and every old attribute appears in it, matched by
                        // ValueId, ValueName or OldValueName. In that case the old SKU is taken
                        // directly. Example: old [Red] against new [Red, S] is reused, so adding a
                        // second variant keeps the first variant's prices.
                        if ((item.SalesAttributes.Length >= skuPropertyList.Count) || (Array.Exists(item.SalesAttributes, s => !Array.Exists(skuPropertyList.ToArray(), s2 => (s2.ValueId == s.ValueId || s2.ValueName == s.ValueName || s2.OldValueName == s.ValueName)))))
                        {
                            // Otherwise every new attribute must match an old attribute by name,
                            // either its current name or its OldValueName. Example: old [Red, S]
                            // against new [Red, M] fails on M and the search moves on. A value
                            // renamed from Red to Crimson still matches old Red when OldValueName
                            // holds "Red".
                            if (Array.Exists(skuPropertyList.ToArray(), s => !Array.Exists(item.SalesAttributes, s2 => s2.ValueName == s.ValueName || s2.ValueName == s.OldValueName)))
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

        #region 点击事件
        private void Grid_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // The clicked image carries its variant value in Tag; the dialog is asked for a single
            // image and its first URL becomes the value's image.
            TikTokSaleVariantValue img = (sender as Image).Tag as TikTokSaleVariantValue;
            NewAddImages addImages = new NewAddImages(null, this.OnlineShop, 1, SelectImageType.OriginImageGallery);
            if (addImages.ShowDialog() == true)
            {
                img.SkuImg = TikTokImageInfo.Create(addImages.ImageUrls.FirstOrDefault());
                this.UpdateSukAttribute();
            }
        }
        private void Delete_Click(object sender, RoutedEventArgs e)
        {
            TikTokSaleVariantValue tag = null;
            // The same handler serves both an ImageButton and a Hyperlink. It empties ImgUrl but
            // keeps the SkuImg object, so later image actions still have a holder to fill.
            if (sender is ImageButton)
            {
                tag = (sender as ImageButton).Tag as TikTokSaleVariantValue;
            }
            else if (sender is Hyperlink)
            {
                tag = (sender as Hyperlink).Tag as TikTokSaleVariantValue;
            }
            tag.SkuImg.ImgUrl = null;
            UpdateSukAttribute();
        }
        private void DeleteVariant1Value_Click(object sender, RoutedEventArgs e)
        {
            TikTokSaleVariantValue tag = (sender as Hyperlink).Tag as TikTokSaleVariantValue;
            // Copies the values of the first variant, removes the clicked one and assigns a new
            // array rather than editing the old one in place.
            List<TikTokSaleVariantValue> saleVariantValues = new List<TikTokSaleVariantValue>(Variants[0].Values);
            saleVariantValues.Remove(tag);
            Variants[0].Values = saleVariantValues.ToArray();
        }

        private void AddVariantValue_Click(object sender, RoutedEventArgs e)
        {
            // A null Tag means no attribute has been chosen for this slot yet, so the user is
            // asked to pick one first.
            TikTokSaleVariant variant = (sender as Hyperlink).Tag as TikTokSaleVariant;
            if (variant != null)
            {
                List<TikTokSaleVariantValue> values = new List<TikTokSaleVariantValue>();
                if (variant.Values.IsEmptyAndGreaterThanZero())
                {
                    values.AddRange(variant.Values);
                }
                // The new value starts with an empty name, so UpdateSukAttribute ignores it until
                // text is typed, and with an empty image holder for the image actions.
                values.Add(new TikTokSaleVariantValue()
                {
                    SkuImg = new TikTokImageInfo()
                });
                variant.Values = values.ToArray();
            }
            else
            {
                MessageBoxHelper.ShowMessage("请先选择规格");
            }
        }

        private void QuickVariantValue_Click(object sender, RoutedEventArgs e)
        {
            TikTokSaleVariant variant = (sender as Hyperlink).Tag as TikTokSaleVariant;
            if (variant == null)
            {
                MessageBoxHelper.ShowMessage("请先选择规格！");
                return;
            }
            // Offers common values for the variant's attribute name. The variant is known to be
            // non-null here.
            SelectCommonProperty selectCommonProperty = new SelectCommonProperty(variant?.Name);
            if (selectCommonProperty.ShowDialog() == true)
            {
                List<TikTokSaleVariantValue> values = new List<TikTokSaleVariantValue>();
                if (variant != null && variant.Values.IsEmptyAndGreaterThanZero())
                {
                    // Existing values with blank names are dropped. A picked text is added only if
                    // no existing value has the same name ignoring case. Example: existing "Red"
                    // with picks "RED" and "Blue" adds only "Blue". Picks are compared with the
                    // existing values, not with each other.
                    values.AddRange(variant.Values.Where(s => !String.IsNullOrWhiteSpace(s.ValueName)));
                    foreach (var text in selectCommonProperty.Values)
                    {
                        if (!variant.Values.Contains(s => (s.ValueName?.ToUpper() == text.ToUpper())))
                        {
                            values.Add(new TikTokSaleVariantValue()
                            {
                                ValueName = text,
                                SkuImg = new TikTokImageInfo()
                            });
                        }
                    }
                }
                else
                {
                    // With no existing values, every picked text is added as given.
                    foreach (var text in selectCommonProperty.Values)
                    {
                        values.Add(new TikTokSaleVariantValue()
                        {
                            ValueName = text,
                            SkuImg = new TikTokImageInfo()
                        });
                    }
                }
                variant.Values = values.ToArray();
            }
        }

        private void DeleteVariant2Value_Click(object sender, RoutedEventArgs e)
        {
            TikTokSaleVariantValue tag = ((Hyperlink)sender).Tag as TikTokSaleVariantValue;
            // Same as DeleteVariant1Value_Click, but for the second variant.
            List<TikTokSaleVariantValue> saleVariantValues = new List<TikTokSaleVariantValue>(Variants[1].Values);
            saleVariantValues.Remove(tag);
            Variants[1].Values = saleVariantValues.ToArray();
        }
        private void TxtValue_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Rebuilds the SKU list on every text change, so SKUs follow value names as they are
            // typed.
            UpdateSukAttribute();
        }

        private void BatchAddImage_Click(object sender, RoutedEventArgs e)
        {
            TikTokSaleVariant variant = (sender as Button).Tag as TikTokSaleVariant;
            if (variant != null && variant.Values.IsEmptyAndGreaterThanZero())
            {
                // Asks for as many images as the variant has values; the i-th returned URL is
                // assigned to the i-th value in order.
                NewAddImages addImages = new NewAddImages(null, this.OnlineShop, variant.Values.Length, SelectImageType.OriginImageGallery);
                if (addImages.ShowDialog() == true)
                {
                    int i = 0;
                    foreach (var img in addImages.ImageUrls)
                    {
                        variant.Values[i].SkuImg = TikTokImageInfo.Create(img);
                        i++;
                    }
                }
                // Runs whether or not the dialog was confirmed.
                this.UpdateSukAttribute();
            }
            else
            {
                MessageBoxHelper.ShowMessage("规格为空");
            }
        }

        private void BatchUpdateValue_Click(object sender, RoutedEventArgs e)
        {
            TikTokSaleVariant variant = (sender as Button).Tag as TikTokSaleVariant;
            if (variant != null && variant.Values.IsEmptyAndGreaterThanZero())
            {
                List<String> names = new List<string>();
                foreach (var vv in variant.Values)
                {
                    names.Add(vv.ValueName);
                }
                // The current names are passed to the dialog, and the returned ContentText is
                // written back by position, one name per value.
                var bu = new BatchUpdate(names, names);
                if (bu.ShowDialog() == true)
                {
                    var newNames = bu.ContentText;
                    int i = 0;
                    foreach (var vv in variant.Values)
                    {
                        vv.ValueName = newNames[i];
                        i++;
                    }
                }
                this.UpdateSukAttribute();
            }
            else
            {
                MessageBoxHelper.ShowMessage("规格为空");
            }
        }

        private void ClearImage_Click(object sender, RoutedEventArgs e)
        {
            TikTokSaleVariant variant = (sender as Button).Tag as TikTokSaleVariant;
            if (variant != null && variant.Values.IsEmptyAndGreaterThanZero())
            {
                foreach (var value in variant.Values)
                {
                    // Empties the URLs but keeps each SkuImg object, like Delete_Click.
                    value.SkuImg.ImgUrl = null;
                }
                this.UpdateSukAttribute();
            }
        }

        private void ClearValue_Click(object sender, RoutedEventArgs e)
        {
            TikTokSaleVariant variant = (sender as Button).Tag as TikTokSaleVariant;
            if (variant != null && variant.Values.IsEmptyAndGreaterThanZero())
            {
                // An empty value array removes this variant from the cross product built by
                // UpdateSukAttribute.
                variant.Values = new TikTokSaleVariantValue[0];
                this.UpdateSukAttribute();
                return;
            }
        }
        private void EditImage_Click(object sender, RoutedEventArgs e)
        {
            // Tag holds the image object itself, so the edited URL is written into that object in
            // place. This is the same object the SKU attributes reference.
            TikTokImageInfo img = (sender as Hyperlink).Tag as TikTokImageInfo;
            BatchEditImage batchEditImage = new BatchEditImage(new List<EditImageInfoModel>() { new EditImageInfoModel(img.ImgUrl) }, true);
            if (batchEditImage.ShowDialog() == true)
            {
                // The URL is replaced only when the first result has a non-blank value; otherwise
                // the old one stays.
                if (!String.IsNullOrWhiteSpace(batchEditImage.ImgResult?.FirstOrDefault().Value))
                {
                    img.ImgUrl = batchEditImage.ImgResult.FirstOrDefault().Value;
                }
            }
        }
        private void ReplateImage_Click(object sender, RoutedEventArgs e)
        {
            // Replaces the URL in place with the first chosen image, then rebuilds whether or not
            // the dialog was confirmed.
            TikTokImageInfo img = (sender as Hyperlink).Tag as TikTokImageInfo;
            NewAddImages addImages = new NewAddImages(null, this.OnlineShop, 1, SelectImageType.OriginImageGallery);
            if (addImages.ShowDialog() == true)
            {
                img.ImgUrl = addImages.ImageUrls.FirstOrDefault();
            }
            this.UpdateSukAttribute();
        }

        /// <summary>
        /// Static, so the flag is shared by every instance of this control: one beautify run at a
        /// time. It is set before the upload starts and cleared at the top of the callback,
        /// including on error.
        /// </summary>
        private static bool IsPrettyPicturesImage = false;
        private void PSImage_Click(object sender, RoutedEventArgs e)
        {
            TikTokImageInfo img = (sender as Hyperlink).Tag as TikTokImageInfo;
            if (!IsPrettyPicturesImage)
            {
                IsPrettyPicturesImage = true;
                // Uploads the single image as an attribute image and opens the beautify dialog on
                // the uploaded URLs. The results are mapped back onto the images list, which holds
                // the clicked image object.
                ProductBLL productBLL = ProductBLL.CreateInstance(this.OnlineShop);
                List<TikTokImageInfo> images = new List<TikTokImageInfo>() { img };
                ThreadProxy.Execute(productBLL.ImgUploads,
                    images, TikTok.Entity.Enum.TikTokImageType.Attribute,
                    callbackMethod =>
                    {
                        IsPrettyPicturesImage = false;
                        if (callbackMethod.HasError)
                        {
                            MessageBoxHelper.ShowMessage(callbackMethod.Error.Message);
                            return;
                        }
                        PrettyPictures pretty = new PrettyPictures((callbackMethod.Result as List<TikTokImageInfo>).Select(o => o.ImgUrl).ToArray());
                        if (pretty.ShowDialog() == true)
                        {
                            ImageConvert(pretty.Data, images);
                            UpdateSukAttribute();
                        }
                    });
            }
            else
            {
                MessageBoxHelper.ShowMessage("一键美图任务已经启动，请先处理完！");
            }
        }
        /// <summary>
        /// For each source image with a URL, takes the first Normal-type entry whose
        /// InitialImagesUrl equals that URL and, if its TranslatedImagesUrl is non-blank, writes it
        /// into the image in place. Example: source "a" with entries {a -&gt; a2, Normal} changes
        /// the source to "a2". Entries of any other type are ignored.
        /// </summary>
        public void ImageConvert(List<ImagesData> imagesDatas, List<TikTokImageInfo> sourceImgs)
        {
            if (sourceImgs.IsEmptyAndGreaterThanZero())
            {
                for (int i = 0; i < sourceImgs.Count; i++)
                {
                    if (!String.IsNullOrWhiteSpace(sourceImgs[i].ImgUrl))
                    {
                        if (!String.IsNullOrWhiteSpace(imagesDatas.FirstOrDefault(o => o.InitialImagesUrl == sourceImgs[i].ImgUrl && o.Type == ImagesDataType.Normal)?.TranslatedImagesUrl))
                        {
                            sourceImgs[i].ImgUrl = imagesDatas.FirstOrDefault(o => o.InitialImagesUrl == sourceImgs[i].ImgUrl && o.Type == ImagesDataType.Normal).TranslatedImagesUrl;
                        }
                    }
                }
            }

        }

        #endregion

        #region SelectionChanged
        /// <summary>
        /// 选择分类属性改变事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// <returns></returns>
        private void cmbVartion_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Ignores selections made by OnAttributeChange from existing variants.
            if (this.isBinding == true)
            {
                return;
            }
            var cmb = (sender as ComboBox);
            var item = cmb.SelectedItem as TikTokCategoryAttribute;

            if (item != null)
            {
                // A combo box whose Tag already holds a variant retargets that variant to the
                // chosen attribute; its values are kept and the SKUs are rebuilt.
                var tag = cmb.Tag as TikTokSaleVariant;
                if (tag != null)
                {
                    if (tag != null && tag.Id != item.Id)
                    {
                        tag.Id = item.Id;
                        tag.Name = item.Name;
                        this.UpdateSukAttribute();
                    }
                }
                else
                {
                    // Without a Tag, a new variant for the chosen attribute is appended, but only
                    // while fewer than two exist.
                    List<TikTokSaleVariant> variants = new List<TikTokSaleVariant>();
                    if (this.Variants.IsEmptyAndGreaterThanZero())
                    {
                        variants.AddRange(Variants);
                    }
                    if (variants.Count < 2)
                    {
                        variants.Add(new TikTokSaleVariant()
                        {
                            Id = item.Id,
                            Name = item.Name
                        });
                    }
                    // A new ReadOnlyCollection is always set, so the Variants change callback runs
                    // and resubscribes. SetCurrentValue changes the value without replacing a
                    // binding on the property.
                    this.SetCurrentValue(VariantsProperty, new ReadOnlyCollection<TikTokSaleVariant>(variants));
                }
            }
        }

        #endregion

        #region 图片相关
        private void TranslationAllImage_Click(object sender, RoutedEventArgs e)
        {
            // Collects the non-empty images of the variant's values, uploads them, then opens the
            // image translation dialog on the uploaded URLs.
            TikTokSaleVariant saleVariant = (sender as Hyperlink).Tag as TikTokSaleVariant;
            if (saleVariant == null) return;
            List<TikTokImageInfo> images = new List<TikTokImageInfo>();
            foreach (var item in saleVariant.Values)
            {
                if (item.SkuImg != null && !item.SkuImg.ImgUrl.IsEmpty())
                {
                    images.Add(item.SkuImg);
                }
            }
            if (images.IsEmptyAndGreaterThanZero())
            {
                this.IsLoadAttributeList = true;
                this._progressBar.Message = "正在加载图片....";
                // ProductImageItemsConvert runs with images and OnlineShop as its arguments, and
                // the result handler receives its return value or its error.
                ThreadProxy.Execute(ProductImageItemsConvert, images, this.OnlineShop, result =>
                {
                    this.IsLoadAttributeList = false;
                    this._progressBar.Message = "";
                    if (result.HasError)
                    {
                        MessageBoxHelper.ShowMessage(result.Error.Message);
                    }
                    else
                    {
                        List<TikTokImageInfo> Images = result.Result as List<TikTokImageInfo>;

                        Dictionary<LanguagesEnum, string[]> keyValuePairs = new Dictionary<LanguagesEnum, string[]>();
                        // Only images not marked IsUploadFailed are offered for translation,
                        // grouped under the automatic source language.
                        keyValuePairs.Add(LanguagesEnum.auto, Images.Where(o => o.IsUploadFailed == false).Select(o => o.ImgUrl).ToArray());
                        // The translation dialog is opened through the application dispatcher. Its
                        // callback maps the translated URLs onto the uploaded image list through
                        // ImageConvert.
                        Application.Current.Dispatcher.Invoke(new Action(() =>
                        {
                            if (new SelectTranslateImages(keyValuePairs, global::JSON.GTA.API.Contract.ShopType.TikTok, (datas) =>
                            {
                                ImageConvert(datas.ToList(), Images);
                            }).ShowDialog() == true)
                            {
                                // The SKUs are rebuilt and the data reloaded only when the dialog
                                // is confirmed.
                                this.UpdateSukAttribute();
                                MessageBoxHelper.ShowMessage("翻译完成");
                                AppContext.ReadData();
                            }
                        }));
                    }
                });
            }
            else
            {
                MessageBoxHelper.ShowMessage("可操作的图片为空");
            }
        }
        /// <summary>
        /// 商品图片转换
        /// </summary>
        /// <returns></returns>
        private List<TikTokImageInfo> ProductImageItemsConvert(List<TikTokImageInfo> ImageUrls, OnlineShop currentShop)
        {
            // The filtered URL list only decides whether there is anything to upload; the full
            // input list is what gets uploaded.
            List<string> selecUrl = new List<string>();
            foreach (var item in ImageUrls)
            {
                if (!String.IsNullOrWhiteSpace(item.ImgUrl))
                {
                    selecUrl.Add(item.ImgUrl);
                }
            }
            if (selecUrl.IsEmptyAndGreaterThanZero())
            {
                ProductBLL productBLL = ProductBLL.CreateInstance(currentShop);
                return productBLL.ImgUploads(ImageUrls, Entity.Enum.TikTokImageType.Attribute);
            }
            else
            {
                // The thrown message reaches the callers' callbacks, which check HasError and show
                // Error.Message.
                throw new Exception("可操作的图片为空");
            }
        }

        /// <summary>
        /// Same upload path as TranslationAllImage_Click, but the uploaded URLs go to the beautify
        /// dialog and its results are applied with ImageConvert.
        /// </summary>
        private void PrettyPicturesAllImage_Click(object sender, RoutedEventArgs e)
        {
            TikTokSaleVariant saleVariant = (sender as Hyperlink).Tag as TikTokSaleVariant;
            if (saleVariant == null) return;
            List<TikTokImageInfo> images = new List<TikTokImageInfo>();
            foreach (var item in saleVariant.Values)
            {
                if (item.SkuImg != null && !item.SkuImg.ImgUrl.IsEmpty())
                {
                    images.Add(item.SkuImg);
                }
            }
            if (images.IsEmptyAndGreaterThanZero())
            {
                this.IsLoadAttributeList = true;
                this._progressBar.Message = "正在加载图片....";
                ThreadProxy.Execute(ProductImageItemsConvert, images, this.OnlineShop, callbackMethod =>
                {
                    this.IsLoadAttributeList = false;
                    this._progressBar.Message = "";
                    if (callbackMethod.HasError)
                    {
                        MessageBoxHelper.ShowMessage(callbackMethod.Error.Message);
                        return;
                    }
                    List<TikTokImageInfo> Images = callbackMethod.Result as List<TikTokImageInfo>;
                    PrettyPictures pretty = new PrettyPictures(Images.Select(o => o.ImgUrl).ToArray());
                    if (pretty.ShowDialog() == true)
                    {
                        ImageConvert(pretty.Data, Images);
                    }
                });
            }
            else
            {
                MessageBoxHelper.ShowMessage("可操作的图片为空");
            }
        }

        private void BatchEditImage_Click(object sender, RoutedEventArgs e)
        {
            TikTokSaleVariant saleVariant = (sender as Hyperlink).Tag as TikTokSaleVariant;
            if (saleVariant == null) return;
            // Builds one edit entry per distinct non-empty URL, with watermarking off, so values
            // sharing an image are edited once.
            List<EditImageInfoModel> Images = new List<EditImageInfoModel>();
            foreach (var item in saleVariant.Values)
            {
                if (item.SkuImg != null && !item.SkuImg.ImgUrl.IsEmpty())
                {
                    bool isWater = false;
                    if (!Images.Contains(u => u.ImageUrl == item.SkuImg?.ImgUrl))
                    {
                        if (!String.IsNullOrWhiteSpace(item.SkuImg?.ImgUrl))
                        {
                            Images.Add(new EditImageInfoModel(item.SkuImg?.ImgUrl, isWater));
                        }
                    }
                }
            }
            if (Images.IsEmptyAndGreaterThanZero())
            {
                var batchEditImage = new BatchEditImage(Images, false);
                if (batchEditImage.ShowDialog() == true)
                {
                    // Each value's image is replaced by a new object built from the result whose
                    // Key equals its old URL, so values that shared a URL all receive the same
                    // edited image.
                    foreach (var item in saleVariant.Values)
                    {
                        if (item.SkuImg != null && !item.SkuImg.ImgUrl.IsEmpty())
                        {
                            item.SkuImg = TikTokImageInfo.Create(batchEditImage.ImgResult.FirstOrDefault(s => item.SkuImg?.ImgUrl == s.Key).Value);
                        }
                    }
                    this.UpdateSukAttribute();
                }
            }
            else
            {
                MessageBoxHelper.ShowMessage("可操作的图片为空");
            }
        }
        private void BatchImageWhite_Click(object sender, RoutedEventArgs e)
        {

            Hyperlink btn = (Hyperlink)sender;
            // Stored in the field because the dialog reports back through funct, which has no
            // access to the clicked link.
            this.saleVariant = btn.Tag as TikTokSaleVariant;
            if (this.saleVariant == null) return;
            List<String> paths = new List<string>();
            foreach (var item in this.saleVariant.Values)
            {
                if (item.SkuImg != null && !item.SkuImg.ImgUrl.IsEmpty())
                {
                    paths.Add(item.SkuImg.ImgUrl);
                }
            }
            if (paths.IsEmptyAndGreaterThanZero())
            {
                new SelectPicturesOfWhite(paths.ToArray(), funct).ShowDialog();
            }
            else
            {
                MessageBoxHelper.ShowMessage("可操作的图片为空");
            }

        }
        /// <summary>
        /// For each White-type result with a URL, gives every value of the remembered variant whose
        /// image URL equals ImageUrl a new image built from OpaqueUrl, then rebuilds once.
        /// </summary>
        public void funct(List<PicturesOfWhiteEntity> datas)
        {
            if (this.saleVariant != null && datas.IsEmptyAndGreaterThanZero())
            {
                foreach (var item in datas)
                {
                    if (!string.IsNullOrWhiteSpace(item.ImageUrl) && item.Type == ImageTpye.White)
                    {
                        foreach (var value in saleVariant.Values.Where(o => o.SkuImg?.ImgUrl == item.ImageUrl))
                        {
                            value.SkuImg = TikTokImageInfo.Create(item.OpaqueUrl);
                        }
                    }
                }
                this.UpdateSukAttribute();
            }

        }

        #endregion
    }
}
