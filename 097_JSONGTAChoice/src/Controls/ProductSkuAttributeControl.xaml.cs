/*
 * A WPF control that lets the user pick SKU attribute values, expands the picked values into every
 * SKU combination with a price row, and manages a custom name and images for each picked value.
 * Selection state lives on the SkuAttributes objects. UpdateSukAttribute reads that state and
 * writes SkuPropertyList, SkuPriceList and SkuCount. Writing SkuPropertyList fires BindDatas,
 * which pushes the list back into each attribute's SelectedItems, and _isBinding stops that push
 * from starting another rebuild. Attribute AttributeChanged events and the select-all, inverse,
 * checkbox and delete handlers all lead into UpdateSukAttribute. The remaining handlers open
 * image, translation, white-background, edit and watermark windows and rewrite CustomImage or
 * SkuImages; the bulk image operations touch SkuImages only when IsColourAtla is true.
 */
using GTA.Collect.Model.CollectBox;
using HtmlAgilityPack;
using JSON.GTA.Ali;
using JSON.GTA.Ali.Entity;
using JSON.GTA.Ali.ViewModels;
using JSON.GTA.API.Contract;
using JSON.GTA.BasicLibrary;
using JSON.GTA.BLL;
using JSON.GTA.CaptureData;
using JSON.GTA.CaptureData.Views;
using JSON.GTA.Choice.BLL;
using JSON.GTA.Choice.Entity;
using JSON.GTA.Choice.ViewModel;
using JSON.GTA.ControlLibrary;
using JSON.GTA.ControlLibrary.MelroDex;
using JSON.GTA.Entity;
using JSON.GTA.Entity.CaptureMapping;
using JSON.GTA.Utilities;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using Image = JSON.GTA.Controls.Image;
using TextBox = System.Windows.Controls.TextBox;


namespace JSON.GTA.Choice.Controls
{
    /// <summary>
    /// AliProductSkuAttributeControl.xaml 的交互逻辑
    /// </summary>
    public partial class ProductSkuAttributeControl : UserControl
    {
        #region private fields
        /// <summary>
        /// Path of the settings file that stores the automatic-naming switch. The constructor reads
        /// it and AutomaticImage_Checked writes it. The value "1" means on; any other content,
        /// including "0", means off.
        /// </summary>
        private readonly string _automaticImageFileName = Path.Combine(Path.Combine(OnlineShop.GetPlatformPath(ShopType.Ali), "Setting"), "AutomaticCustomAttributeName.txt");
        #endregion

        #region Init

        /// <summary>
        /// The shop captured once at construction. Image dialogs, category lookups, currency
        /// conversion and watermarking all use this instance rather than re-reading AppContext.
        /// </summary>
        private readonly OnlineShop _currentShop;
        public ProductSkuAttributeControl()
        {
            InitializeComponent();
            _currentShop = AppContext.CurrentShop;
            // Only the exact string "1" turns automatic naming on. SetCustomAttrValue checks this
            // flag before naming a value after its image file.
            AutomaticImageName = AppUtility.ReadForSetting(_automaticImageFileName) == "1";
        }

        #endregion
        public bool AutomaticImageName { get; set; }


        #region SkuAttributes

        /// <summary>
        /// True while BindDatas copies SkuPropertyList into the attributes' SelectedItems.
        /// UpdateSukAttribute returns at once while it is set, so a selection change made during
        /// binding cannot rebuild the SKU lists in the middle of the copy.
        /// </summary>
        private bool _isBinding;
        /// <summary>
        /// Rebuilds each attribute's selection from SkuPropertyList. First it resolves every
        /// property's Attr and AttrValue by id against SkuAttributes. Then it gives each attribute
        /// the values of its resolved properties, in the attribute's own value order. When
        /// SkuPropertyList is null, every selection is cleared.
        /// </summary>
        private void BindDatas()
        {
            _isBinding = true;
            var skuAttributes = SkuAttributes;
            if (skuAttributes != null)
            {
                var skuPropertyList = SkuPropertyList;
                if (skuPropertyList != null)
                {
                    foreach (var prop in skuPropertyList)
                    {
                        // Ids are matched against the current attribute objects, so a property
                        // loaded from storage becomes linked to the same instances the UI shows. A
                        // property whose AttrId has no match keeps a null Attr and is skipped
                        // below.
                        prop.Attr = skuAttributes.FirstOrDefault(a => a.Id == prop.AttrId);

                        if (prop.Attr != null)
                        {
                            prop.AttrValue = prop.Attr.Values.FirstOrDefault(v => v.Id == prop.AttrValueId);
                        }
                    }
                    foreach (var attr in skuAttributes)
                    {
                        // Matching is by reference to attr, which works because the loop above has
                        // just pointed each prop.Attr at an instance from skuAttributes.
                        var list = skuPropertyList.Where(prop => prop.Attr == attr && prop.AttrValue != null).ToList();
                        // Orders the selection to follow attr.Values rather than the order in
                        // which the properties were saved.
                        list = PropertyListSort(attr.Values, list);
                        attr.SelectedItems = list.Select(prop => prop.AttrValue).ToArray();
                    }
                }
                else
                {
                    foreach (var attr in skuAttributes)
                    {
                        attr.SelectedItems = null;
                    }
                }
            }
            // The flag is cleared only after every attribute has been assigned. Any
            // UpdateSukAttribute call reached during the loops above has therefore done nothing.
            _isBinding = false;
        }

        public ChoiceProductInfo Product
        {
            get { return (ChoiceProductInfo)GetValue(ProductProperty); }
            set { SetValue(ProductProperty, value); }
        }

        public static readonly DependencyProperty ProductProperty =
            DependencyProperty.Register("Product", typeof(ChoiceProductInfo), typeof(ProductSkuAttributeControl), new PropertyMetadata());

        public long CategoryId
        {
            get { return (long)GetValue(CategoryIdProperty); }
            set { SetValue(CategoryIdProperty, value); }
        }

        /// <summary>
        /// Changing CategoryId recomputes IsColourAtla through OnPropertyMetadata. Most image
        /// operations in this control act on SkuImages only when that flag is true.
        /// </summary>
        public static readonly DependencyProperty CategoryIdProperty =
            DependencyProperty.Register("CategoryId", typeof(long), typeof(ProductSkuAttributeControl), new PropertyMetadata(OnPropertyMetadata));

        public bool IsColourAtla
        {
            get { return (bool)GetValue(IsColourAtlaProperty); }
            set { SetValue(IsColourAtlaProperty, value); }
        }

        public static readonly DependencyProperty IsColourAtlaProperty =
            DependencyProperty.Register("IsColourAtla", typeof(bool), typeof(ProductSkuAttributeControl), new PropertyMetadata(false));

        /// <summary>
        /// Asks the category logic for the current shop whether the new category id is a
        /// colour-atlas category, and stores the answer in IsColourAtla.
        /// </summary>
        private static void OnPropertyMetadata(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var product = (ProductSkuAttributeControl)d;
            product.IsColourAtla = ProductCategoryBLL.CreateInstance(product._currentShop).GetColourAtla((long)e.NewValue);
        }

        /// <summary>
        /// The attributes the user picks from. Replacing this collection moves the AttributeChanged
        /// subscriptions to the new items and rebuilds the SKU lists; see OnSkuAttributesChanged.
        /// </summary>
        public ReadOnlyCollection<AliProductAttribute2ForSku> SkuAttributes
        {
            get { return (ReadOnlyCollection<AliProductAttribute2ForSku>)GetValue(SkuAttributesProperty); }
            set { SetValue(SkuAttributesProperty, value); }
        }

        public static readonly DependencyProperty SkuAttributesProperty =
            DependencyProperty.Register("SkuAttributes", typeof(ReadOnlyCollection<AliProductAttribute2ForSku>), typeof(ProductSkuAttributeControl), new PropertyMetadata(null, OnSkuAttributesChanged));

        /// <summary>
        /// Number of SKU rows produced by the last rebuild. It is set to 1 when no attribute has a
        /// selection, because a single empty-property price row is still produced.
        /// </summary>
        public int SkuCount
        {
            get { return (int)GetValue(SkuCountProperty); }
            set { SetValue(SkuCountProperty, value); }
        }

        public static readonly DependencyProperty SkuCountProperty =
            DependencyProperty.Register("SkuCount", typeof(int), typeof(ProductSkuAttributeControl), new PropertyMetadata());

        private static void OnSkuAttributesChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((ProductSkuAttributeControl)d).OnSkuAttributesChanged((ReadOnlyCollection<AliProductAttribute2ForSku>)e.NewValue, (ReadOnlyCollection<AliProductAttribute2ForSku>)e.OldValue);
        }

        /// <summary>
        /// Runs when a new attribute collection arrives. For a captured product whose only price
        /// row has supply price 0, it first derives default properties and prices from the capture
        /// mapping; otherwise it binds the existing SkuPropertyList to the new attributes. In both
        /// cases it then moves event subscriptions from the old items to the new ones and rebuilds.
        /// </summary>
        private void OnSkuAttributesChanged(ReadOnlyCollection<AliProductAttribute2ForSku> newValue, ReadOnlyCollection<AliProductAttribute2ForSku> oldValue)
        {
            // The capture-mapping branch is taken only when all four tests pass. A product with
            // several price rows, or one whose single row already has a non-zero supply price,
            // keeps its data and goes through BindDatas instead.
            if (newValue.IsEmptyAndGreaterThanZero()
               && this.Product?.CaptureMappingInfo != null
               && this.Product.SkuPriceList.Count() == 1
               && this.Product.SkuPriceList[0].SupplyPrice == 0)
            {
                var baseCatureProduct = this.Product.CaptureMappingInfo.SourceProductInfo;
                // Selects, for each source SKU, its first property that has a value image, then
                // keeps the result for the first SKU only. If that first SKU has no such property,
                // first is null even when later SKUs have images.
                var first = baseCatureProduct?.PriceSkuList?.Select(s => s.SkuPropertyList?.FirstOrDefault(p => !p.AttrValueImage.IsEmpty())).FirstOrDefault();
                // Existing mappings are cleared before the loop. Inside the loop, isBaseAttr is
                // recomputed for each attribute against whatever mappings the collection holds at
                // that point.
                this.Product.CaptureMappingInfo?.CaptureSkuMappings?.Clear();
                var skuproperties = new List<AliProductSkuProperty>();
                foreach (var newAttr in newValue)
                {
                    var isBaseAttr = this.Product.CaptureMappingInfo?.CaptureSkuMappings?.Contains(s => s.SourceAttrName == first?.PropertyName && !s.TargeAttrName.IsEmpty()) ?? false;
                    ProductImport.GetDefaultProperty(this.Product.CaptureMappingInfo, skuproperties, newAttr, isBaseAttr, first);
                }
                if (skuproperties != null && skuproperties.Any())
                {
                    var list = ProductImport.SetSkuPriceInfo(this.Product.CaptureMappingInfo, skuproperties);
                    // Prices built from the capture mapping are labelled USD here. Later edits
                    // convert USD into the shop currency; see CaptureControl_ShowDialog.
                    this.Product.Currency = "USD";
                    // These writes go to the Product object, not to this control's dependency
                    // properties.
                    this.Product.SkuPriceList = new ReadOnlyCollection<ChoiceProductSkuPrice>(list);
                    this.Product.SkuPropertyList = new ReadOnlyCollection<AliProductSkuProperty>(skuproperties);
                }
            }
            else
            {
                BindDatas();
            }

            // Unsubscribing the old items stops attributes that are no longer shown from
            // triggering rebuilds of this control's lists.
            if (oldValue != null)
            {
                foreach (AliProductAttribute2ForSku item in oldValue)
                {
                    item.AttributeChanged -= SkuAttribute_AttributeChanged;
                }
            }
            if (newValue != null)
            {
                foreach (AliProductAttribute2ForSku item in newValue)
                {
                    item.AttributeChanged += SkuAttribute_AttributeChanged;
                }
            }
            // Runs after the new items are wired, so the SKU lists always reflect the new
            // attributes even when nothing raised AttributeChanged.
            UpdateSukAttribute();
        }

        void SkuAttribute_AttributeChanged(object sender, EventArgs e)
        {
            UpdateSukAttribute();
        }

        /// <summary>
        /// Returns the properties from oldList in the order of values, one per value id found.
        /// Properties whose value id is not in values are dropped. Example: values [A, B, C] and
        /// oldList [C, A] give [A, C]. When values is null, oldList is returned unchanged.
        /// </summary>
        private List<AliProductSkuProperty> PropertyListSort(ReadOnlyCollection<AliProductAttributeValue2> values, List<AliProductSkuProperty> oldList)
        {
            if (values != null)
            {
                var result = new List<AliProductSkuProperty>();
                foreach (var item in values)
                {
                    // FirstOrDefault keeps only the first property per value id, so duplicate ids
                    // in oldList collapse to one entry.
                    object skv = oldList.FirstOrDefault(m => m.AttrValueId == item.Id);
                    if (skv != null)
                        result.Add((AliProductSkuProperty)skv);
                }
                return result;
            }
            return oldList;
        }

        /// <summary>
        /// Regenerates SkuPropertyList, SkuPriceList and SkuCount from the current selections.
        /// Property objects are reused where possible, so custom names and images survive. Price
        /// rows reuse data from the old row that TryGetOldValue matches, or fall back to values
        /// taken from the old list.
        /// </summary>
        private void UpdateSukAttribute()
        {
            // Skipped during BindDatas, because the selections are being copied from
            // SkuPropertyList at that moment.
            if (!_isBinding)
            {
                var oldPropertyList = SkuPropertyList;
                var newPropertyList = new List<AliProductSkuProperty>();
                var attrList = new List<List<AliProductSkuProperty>>();


                if (SkuAttributes != null)
                {
                    foreach (AliProductAttribute2ForSku attr in SkuAttributes)
                    {
                        if (attr.SelectedCount > 0)
                        {
                            var propertyList = new List<AliProductSkuProperty>();

                            foreach (AliProductAttributeValue2 attrValue in attr.SelectedItems)
                            {
                                // Reuses the existing property for the same attribute and value
                                // instance, so its CustomAttrValue and CustomImage persist across
                                // rebuilds. Only a newly selected value gets a fresh property.
                                var prop = oldPropertyList == null ? null : oldPropertyList.FirstOrDefault(prop2 => prop2.Attr == attr && prop2.AttrValue == attrValue);
                                if (prop == null)
                                {
                                    prop = new AliProductSkuProperty(attr, attrValue);
                                }
                                else
                                {
                                    // When the attribute no longer allows a custom name or
                                    // picture, the reused property drops the stale value instead
                                    // of carrying it into the new list.
                                    if (!prop.Attr.CustomizedName)
                                    {
                                        prop.CustomAttrValue = null;
                                    }
                                    if (!prop.Attr.CustomizedPic)
                                    {
                                        prop.CustomImage = null;
                                    }
                                }
                                propertyList.Add(prop);
                            }
                            newPropertyList.AddRange(propertyList);
                            attrList.Add(propertyList);
                        }
                    }
                }
                // Setting IsAutoSmtProductSku decides whether a new combination with no matched
                // old row inherits the first old row's SkuCode. Convert.ToBoolean throws on text
                // that is neither "True" nor "False", and the empty catch leaves the switch false
                // in that case.
                var autoVal = false;
                try
                {
                    autoVal = Convert.ToBoolean(AppUtility.ReadForSetting("IsAutoSmtProductSku"));
                }
                catch { }
                // The previous price rows, kept so data can be carried over; they are replaced
                // wholesale by the SetCurrentValue calls below.
                var oldPriceList = SkuPriceList;
                var newSkuList = new List<ChoiceProductSkuPrice>();
                if (attrList.Count > 0)
                {
                    var NewPropertyList = new List<AliProductSkuProperty>();
                    for (int c = 0; c < attrList.Count; c++)
                    {
                        // The first selected attribute whose display name contains "颜色" is moved
                        // to the front of attrList. Because the first list varies slowest in the
                        // expansion below, SKU rows then come grouped by that attribute's values.
                        if (attrList[c].First().Attr.DisplayName.Contains("颜色"))
                        {
                            NewPropertyList = attrList[c];
                            attrList.Remove(attrList[c]);
                            attrList.Insert(0, NewPropertyList);
                            break;
                        }
                    }
                    // arrayLimit[i] is the number of combinations formed by lists i through the
                    // end, with a trailing 1. Example: list sizes [2, 3] give arrayLimit [6, 3,
                    // 1], so 6 rows are produced.
                    var arrayLimit = new int[attrList.Count + 1];
                    arrayLimit[attrList.Count] = 1;
                    for (int i = attrList.Count - 1; i >= 0; i--)
                    {
                        arrayLimit[i] = arrayLimit[i + 1] * attrList[i].Count;
                    }
                    for (int i = 0; i < arrayLimit[0]; i++)
                    {
                        var skusItems = new AliProductSkuProperty[attrList.Count];
                        for (int j = 0; j < attrList.Count; j++)
                        {
                            // Mixed-radix decoding of row number i. With sizes [2, 3], rows 0 to 5
                            // pick list-0 indexes 0,0,0,1,1,1 (i % 6 / 3) and list-1 indexes
                            // 0,1,2,0,1,2 (i % 3 / 1), which covers every pair exactly once.
                            skusItems[j] = attrList[j][(i % arrayLimit[j] / arrayLimit[j + 1])];
                        }
                        var newPrice = new ChoiceProductSkuPrice(skusItems);
                        ChoiceProductSkuPrice oldValue;
                        // A matched old row passes on its price, id, status, stock, code and
                        // package data, so an edited combination keeps its values after a rebuild.
                        if (TryGetOldValue(oldPriceList, newPrice.SkuPropertyList, out oldValue))
                        {
                            newPrice.SupplyPrice = oldValue.SupplyPrice;
                            newPrice.SkuId = oldValue.SkuId;
                            newPrice.Status = oldValue.Status;
                            newPrice.SkuWarehouseStocks = oldValue.SkuWarehouseStocks;
                            newPrice.SkuCode = oldValue.SkuCode;
                            newPrice.PackagWeight = oldValue.PackagWeight;
                            newPrice.PackageHeight = oldValue.PackageHeight;
                            newPrice.PackageWidth = oldValue.PackageWidth;
                            newPrice.PackageLength = oldValue.PackageLength;
                        }
                        else if (oldPriceList != null && oldPriceList.Count > 0)
                        {
                            // A combination with no matched row takes the highest old supply price
                            // and the first old row's status and package size. It gets a SkuId
                            // only from a match, and a SkuCode only when the setting read above is
                            // on.
                            newPrice.SupplyPrice = oldPriceList.Max(s => s.SupplyPrice);
                            newPrice.Status = oldPriceList.FirstOrDefault().Status;

                            newPrice.PackagWeight = oldPriceList.FirstOrDefault().PackagWeight;
                            newPrice.PackageHeight = oldPriceList.FirstOrDefault().PackageHeight;
                            newPrice.PackageWidth = oldPriceList.FirstOrDefault().PackageWidth;
                            newPrice.PackageLength = oldPriceList.FirstOrDefault().PackageLength;
                            if (autoVal)
                            {
                                newPrice.SkuCode = oldPriceList.FirstOrDefault().SkuCode;
                            }
                        }
                        newSkuList.Add(newPrice);
                    }

                    // SetCurrentValue is used instead of the property setters. Writing
                    // SkuPropertyList triggers OnSkuPropertyListChanged, which runs BindDatas to
                    // realign the attribute selections.
                    SetCurrentValue(SkuPropertyListProperty, new ReadOnlyCollection<AliProductSkuProperty>(newPropertyList));
                    SetCurrentValue(SkuPriceListProperty, new ReadOnlyCollection<ChoiceProductSkuPrice>(newSkuList));
                    SetCurrentValue(SkuCountProperty, newSkuList?.Count);
                }
                else
                {
                    var newPrice = new List<ChoiceProductSkuPrice>();
                    // With no attribute selected, one price row with an empty property set is
                    // produced. If exactly one old row existed, its id, code, stock, price and
                    // package data move over unchanged.
                    if (oldPriceList != null && oldPriceList.Count == 1)
                    {
                        newPrice.Add(new ChoiceProductSkuPrice(new AliProductSkuProperty[] { })
                        {
                            SupplyPrice = oldPriceList.Max(s => s.SupplyPrice),
                            SkuId = oldPriceList.FirstOrDefault()?.SkuId ?? 0,
                            SkuCode = oldPriceList.FirstOrDefault()?.SkuCode,
                            PackagWeight = oldPriceList.FirstOrDefault().PackagWeight,
                            SkuWarehouseStocks = oldPriceList.FirstOrDefault().SkuWarehouseStocks,
                            PackageHeight = oldPriceList.FirstOrDefault().PackageHeight,
                            PackageWidth = oldPriceList.FirstOrDefault().PackageWidth,
                            PackageLength = oldPriceList.FirstOrDefault().PackageLength
                        });
                    }
                    else
                    {
                        // With zero or several old rows, the single row takes the highest old
                        // supply price, or 0 when the old list does not pass
                        // IsEmptyAndGreaterThanZero, plus the first row's code and package size.
                        // SkuId and stock are not carried over.
                        newPrice.Add(new ChoiceProductSkuPrice(new AliProductSkuProperty[] { })
                        {
                            SupplyPrice = oldPriceList.IsEmptyAndGreaterThanZero() ? oldPriceList.Max(s => s.SupplyPrice) : 0,
                            SkuCode = oldPriceList?.FirstOrDefault()?.SkuCode,
                            PackagWeight = oldPriceList?.FirstOrDefault()?.PackagWeight ?? 0,
                            PackageHeight = oldPriceList?.FirstOrDefault()?.PackageHeight ?? 0,
                            PackageWidth = oldPriceList?.FirstOrDefault()?.PackageWidth ?? 0,
                            PackageLength = oldPriceList?.FirstOrDefault()?.PackageLength ?? 0
                        });
                    }

                    // Clearing SkuPropertyList runs BindDatas through the change callback, which
                    // sets every attribute's SelectedItems to null.
                    base.SetCurrentValue(SkuPropertyListProperty, null);
                    SetCurrentValue(SkuPriceListProperty, new ReadOnlyCollection<ChoiceProductSkuPrice>(newPrice));
                    SetCurrentValue(SkuCountProperty, 1);
                }
            }
        }

        /// <summary>
        /// Finds the first old price row to reuse for a new combination. A row matches when the new
        /// combination's properties are all in it, or when all of its properties are in the new
        /// combination and it has fewer. Example: old {Red} matches new {Red, S}, so adding a
        /// second attribute keeps existing prices.
        /// </summary>
        private static bool TryGetOldValue(ReadOnlyCollection<ChoiceProductSkuPrice> skuPriceList, IList<AliProductSkuProperty> skuPropertyList, out ChoiceProductSkuPrice result)
        {
            // Empty or null input on either side returns false, which sends the caller down its
            // fallback branch.
            if (skuPriceList != null && skuPriceList.Count > 0 && skuPropertyList != null && skuPropertyList.Count > 0)
            {
                foreach (var item in skuPriceList)
                {
                    // A row is skipped only when the new combination has a property missing from
                    // the row and, at the same time, the row is not a strictly smaller subset of
                    // the combination. Properties are compared by both attribute id and value id.
                    if ((item.SkuPropertyList.Count >= skuPropertyList.Count || item.SkuPropertyList.Contains(s => !skuPropertyList.Contains(s2 => s2.AttrValueId == s.AttrValueId && s2.AttrId == s.AttrId)))
                        && skuPropertyList.Contains(s => !item.SkuPropertyList.Contains(s2 => s2.AttrValueId == s.AttrValueId && s2.AttrId == s.AttrId)))
                    {
                        continue;
                    }
                    result = item;
                    return true;
                }
            }
            result = null;
            return false;
        }

        public ReadOnlyCollection<AliProductSkuProperty> SkuPropertyList
        {
            get { return (ReadOnlyCollection<AliProductSkuProperty>)GetValue(SkuPropertyListProperty); }
            set { SetValue(SkuPropertyListProperty, value); }
        }

        public static readonly DependencyProperty SkuPropertyListProperty =
            DependencyProperty.Register("SkuPropertyList", typeof(ReadOnlyCollection<AliProductSkuProperty>), typeof(ProductSkuAttributeControl), new PropertyMetadata(null, OnSkuPropertyListChanged));

        /// <summary>
        /// Any write of SkuPropertyList, whether from outside or from UpdateSukAttribute, rebinds
        /// the attribute selections to it.
        /// </summary>
        private static void OnSkuPropertyListChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((ProductSkuAttributeControl)d).BindDatas();
        }

        public ReadOnlyCollection<ChoiceProductSkuPrice> SkuPriceList
        {
            get { return (ReadOnlyCollection<ChoiceProductSkuPrice>)GetValue(SkuPriceListProperty); }
            set { SetValue(SkuPriceListProperty, value); }
        }

        public static readonly DependencyProperty SkuPriceListProperty =
            DependencyProperty.Register("SkuPriceList", typeof(ReadOnlyCollection<ChoiceProductSkuPrice>), typeof(ProductSkuAttributeControl), new PropertyMetadata());

        #endregion
        #region SelectImage

        /// <summary>
        /// Raised only for local image selection. The handler fills Images or sets Cancel. Online
        /// and gallery selection open a dialog directly instead.
        /// </summary>
        public event EventHandler<SelectImageEventArgs> SelectImage;

        /// <summary>
        /// Returns one chosen image address or null. When no one subscribes to SelectImage, null is
        /// returned for every type, including the types that open a dialog and never raise the
        /// event.
        /// </summary>
        private string OnSelectImages(SelectImageType type)
        {
            string result;
            if (SelectImage != null)
            {
                if (type == SelectImageType.Local)
                {
                    var e = new SelectImageEventArgs(_currentShop, type);
                    SelectImage(this, e);
                    if (!e.Cancel && e.Images != null)
                    {
                        result = e.Images.FirstOrDefault();
                        return result;
                    }
                }
                else
                {
                    // The dialog is given GetProductImages so it can list the product's existing
                    // images, plus the shop and the selection type.
                    var added = new JSON.GTA.ControlLibrary.NewAddImages(GetProductImages, _currentShop, 1, type, false);
                    if (added.ShowDialog() == true)
                    {
                        result = added.ImageUrls.FirstOrDefault();
                        return result;
                    }
                    result = null;
                    return result;
                }
            }
            return null;
        }

        /// <summary>
        /// Returns the product's images, or null when Product is null. When called off the UI
        /// thread, it re-invokes itself on the dispatcher and blocks until the result is available,
        /// because Product is a dependency property owned by the UI thread.
        /// </summary>
        public string[] GetProductImages()
        {
            if (Application.Current.IsUIThread())
            {
                return (this.Product?.GetImages());
            }
            else
            {
                return Application.Current.Dispatcher.Invoke(new Func<string[]>(GetProductImages));
            }
        }

        /// <summary>
        /// The clicked hyperlink's Tag carries the SKU property to update. Only this local path and
        /// the bulk pickers call SetCustomAttrValue; online and gallery picks set the image without
        /// naming the value.
        /// </summary>
        private void selectLocalImage_Click(object sender, MouseButtonEventArgs e)
        {
            FunctionRecord.Current.Record(GtaFunctions.GtaAlibaba_SkuAttribute_SelectImageInLocal);
            string imageUri = OnSelectImages(SelectImageType.Local);
            if (!string.IsNullOrWhiteSpace(imageUri))
            {
                AliProductSkuProperty skuProperty = (AliProductSkuProperty)((Hyperlink)sender).Tag;
                skuProperty.CustomImage = AliProductImage.Create(imageUri);
                SetCustomAttrValue(imageUri, skuProperty);
            }
        }

        /// <summary>
        /// Names a value after its image file only when automatic naming is on, the attribute
        /// allows custom names, and the name is still blank. A name the user already typed is never
        /// overwritten.
        /// </summary>
        private void SetCustomAttrValue(string imageUri, AliProductSkuProperty skuProperty)
        {
            if (AutomaticImageName && skuProperty.Attr.CustomizedName && string.IsNullOrWhiteSpace(skuProperty.CustomAttrValue))
            {
                // Percent-escapes are decoded before the extension is stripped. Example:
                // ".../Red%20Shirt.jpg" becomes "Red Shirt". UrlDecode also turns '+' into a
                // space.
                imageUri = System.Web.HttpUtility.UrlDecode(imageUri);
                var fileName = Path.GetFileNameWithoutExtension(imageUri);
                skuProperty.CustomAttrValue = fileName;
            }
        }

        private void selectOnlineImage_Click(object sender, MouseButtonEventArgs e)
        {
            FunctionRecord.Current.Record(GtaFunctions.GtaAlibaba_SkuAttribute_SelectImageInOnline);
            string imageUri = OnSelectImages(SelectImageType.Online);
            if (!string.IsNullOrWhiteSpace(imageUri))
            {
                AliProductSkuProperty skuProperty = (AliProductSkuProperty)((Hyperlink)sender).Tag;
                skuProperty.CustomImage = AliProductImage.Create(imageUri);
            }
        }

        /// <summary>
        /// A gallery result is checked only for null, so an empty string still creates an image
        /// here.
        /// </summary>
        private void selectImageBank_Click(object sender, MouseButtonEventArgs e)
        {
            FunctionRecord.Current.Record(GtaFunctions.GtaAlibaba_SkuAttribute_SelectImageInBank);
            string imageUri = OnSelectImages(SelectImageType.Gallery);
            if (imageUri != null)
            {
                AliProductSkuProperty skuProperty = (AliProductSkuProperty)((Hyperlink)sender).Tag;

                skuProperty.CustomImage = AliProductImage.Create(imageUri);
            }
        }

        /// <summary>
        /// Handles removal from both ImageButton and Hyperlink senders after a confirmation. An
        /// AliProductImage in Tag removes that image from SkuImages. A Tag of "1" clears
        /// CustomImage. For a hyperlink, a Tag that is the property itself also clears CustomImage.
        /// </summary>
        private void removeImage_Click(object sender, RoutedEventArgs e)
        {
            FunctionRecord.Current.Record(GtaFunctions.GtaAlibaba_SkuAttribute_RemoveImage);
            if (MessageBoxHelper.ConfirmYesNo("提示", "是否移除图片?"))
            {
                if (sender is ImageButton)
                {
                    ImageButton imageButton = (ImageButton)sender;
                    AliProductSkuProperty skuProperty = imageButton.DataContext as AliProductSkuProperty;
                    var image = imageButton.Tag as AliProductImage;
                    // An atlas image is removed by rebuilding the array. An empty result is stored
                    // as null rather than as a zero-length array.
                    if (image != null)
                    {
                        List<AliProductImage> images = skuProperty.SkuImages.ToList();
                        images.Remove(image);
                        skuProperty.SkuImages = images.ToArray();
                        if (skuProperty.SkuImages.Length == 0)
                        {
                            skuProperty.SkuImages = null;
                        }
                    }
                    else if (imageButton.Tag.ToString() == "1")
                    {
                        skuProperty.CustomImage = null;
                    }
                }
                else if (sender is Hyperlink)
                {
                    Hyperlink hyperlink = (Hyperlink)sender;
                    // Type tests run in this order, so a Tag that is an AliProductSkuProperty is
                    // never compared with "1".
                    if (hyperlink.Tag is AliProductSkuProperty)
                    {
                        ((AliProductSkuProperty)hyperlink.Tag).CustomImage = null;
                    }
                    else if (hyperlink.Tag is AliProductImage)
                    {
                        AliProductSkuProperty skuProperty = hyperlink.DataContext as AliProductSkuProperty;
                        var image = hyperlink.Tag as AliProductImage;
                        if (image != null)
                        {
                            List<AliProductImage> images = skuProperty.SkuImages.ToList();
                            images.Remove(image);
                            skuProperty.SkuImages = images.ToArray();
                            if (skuProperty.SkuImages.Length == 0)
                            {
                                skuProperty.SkuImages = null;
                            }
                        }
                    }
                    else if (hyperlink.Tag.ToString() == "1")
                    {
                        (hyperlink.DataContext as AliProductSkuProperty).CustomImage = null;
                    }
                }
            }
        }

        /// <summary>
        /// A watermark can be flagged only on a local file image. Network addresses and invalid
        /// addresses are rejected by unchecking the box. The finally block always copies the box's
        /// final state into IsWatermark, including after the early return.
        /// </summary>
        private void waterMark_Checked(object sender, RoutedEventArgs e)
        {
            FunctionRecord.Current.Record(GtaFunctions.GtaAlibaba_SkuAttribute_WaterMarkChecked);
            CheckBox checkBox = (CheckBox)sender;
            AliProductImage imageInfo = checkBox.Tag as AliProductImage;
            try
            {
                if (checkBox.IsChecked == true && imageInfo != null)
                {
                    Uri uri;
                    // The address is completed before parsing. An absolute URI that is not a file
                    // URI counts as a network image.
                    if (Uri.TryCreate(imageInfo.ImageUri.CompletionUri(), UriKind.Absolute, out uri))
                    {
                        if (!uri.IsFile)
                        {
                            MessageBoxHelper.ShowMessage("网络图片不能添加水印！");
                            checkBox.IsChecked = false;
                            return;
                        }
                    }
                    else
                    {
                        MessageBoxHelper.ShowMessage("无效的图片地址，不能加水印");
                        checkBox.IsChecked = false;
                    }
                }
            }
            finally
            {
                if (imageInfo != null)
                {
                    imageInfo.IsWatermark = checkBox.IsChecked == true;
                }
            }
        }

        #endregion

        /// <summary>
        /// Opens a local picker sized by this attribute's selected count and hands the chosen
        /// images, in order, to the properties that allow a custom picture and still have none.
        /// Extra images are ignored; properties left over stay empty. The filter runs across all of
        /// SkuPropertyList, not only this attribute.
        /// </summary>
        private void ImportImage_Click(object sender, RoutedEventArgs e)
        {
            AliProductAttribute2ForSku skuAttribute = (sender as System.Windows.Controls.Button).DataContext as AliProductAttribute2ForSku;
            FunctionRecord.Current.Record(GtaFunctions.AliProductSKUControl_MultiLocalUploadImageOnClick);
            NewAddImages imageAdd = new JSON.GTA.ControlLibrary.NewAddImages(GetProductImages, _currentShop, skuAttribute.SelectedCount, SelectImageType.Local, false);
            if (imageAdd.ShowDialog() == true)
            {
                string[] imgs = imageAdd.ImageUrls;
                if (SkuPropertyList != null)
                {
                    // This query is lazy. It is copied to an array below before any CustomImage is
                    // assigned, because each assignment would otherwise change which properties
                    // pass the filter.
                    IEnumerable<AliProductSkuProperty> propertyList = SkuPropertyList.Where(s => s.Attr.CustomizedPic && s.CustomImage == null);
                    if (propertyList != null && propertyList.Count() > 0 && imgs.Length > 0)
                    {
                        AliProductSkuProperty[] propertyArray = propertyList.ToArray();
                        for (int i = 0; i < propertyArray.Length; i++)
                        {
                            if (imgs.Length > i)
                            {
                                propertyArray[i].CustomImage = AliProductImage.Create(imgs[i]);
                                SetCustomAttrValue(imgs[i], propertyArray[i]);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Handles drops on a main SKU image. A dragged AliProductSkuProperty, from
        /// Image_MouseDown, swaps the two properties' CustomImage. A dragged Image control, from
        /// Image_MouseDown1, swaps the target's CustomImage with that atlas image's slot in its
        /// owner's SkuImages.
        /// </summary>
        private void Image_Drop(object sender, DragEventArgs e)
        {
            FunctionRecord.Current.Record(GtaFunctions.AliProductSKUControl_MultiImageOnDrop);
            AliProductSkuProperty skuProperty = null;
            // GetData is asked for each payload type in turn, so the kind of drag decides the
            // branch.
            if (e.Data.GetData(typeof(AliProductSkuProperty)) is AliProductSkuProperty)
            {
                var dragProperty = e.Data.GetData(typeof(AliProductSkuProperty)) as AliProductSkuProperty;
                if (sender is System.Windows.Controls.Image)
                {
                    var image = (System.Windows.Controls.Image)sender;
                    if (image.DataContext is AliProductSkuProperty)
                        skuProperty = image.DataContext as AliProductSkuProperty;
                }
                else
                {
                    var image = (Image)sender;
                    if (image.DataContext is AliProductSkuProperty)
                        skuProperty = image.DataContext as AliProductSkuProperty;
                }
                if (dragProperty != null && skuProperty != null && dragProperty != skuProperty)
                {
                    AliProductImage sourceImage = skuProperty.CustomImage;
                    skuProperty.CustomImage = dragProperty.CustomImage;
                    dragProperty.CustomImage = sourceImage;
                }
            }
            else if (e.Data.GetData(typeof(Image)) is Image)
            {
                // The dragged control's Tag holds the property that owns the atlas, and its
                // DataContext is the atlas image itself.
                var dragImage = (FrameworkElement)(e.Data.GetData(typeof(Image)) as Image);
                var df = dragImage.Tag as AliProductSkuProperty;
                var dfImage = dragImage.DataContext as AliProductImage;
                skuProperty = (sender as Image).Tag as AliProductSkuProperty;
                var sourceImage = skuProperty.CustomImage;
                var skuImages = df.SkuImages.ToList();
                // The slot is found by instance first and by address second, through
                // SkuImageIndex. The displaced CustomImage takes that slot, and the array is
                // reassigned so the property setter runs.
                var index = SkuImageIndex(skuImages, dfImage);
                skuProperty.CustomImage = skuImages[index];
                skuImages[index] = sourceImage;
                df.SkuImages = skuImages.ToArray();
            }
        }

        /// <summary>
        /// 获取图片在列表里的Index
        /// </summary>
        /// <param name="datas"></param>
        /// <param name="data"></param>
        /// <returns></returns>
        public int SkuImageIndex(List<AliProductImage> datas, AliProductImage data)
        {
            // Returns -1 when the image is found neither by instance nor by ImageUri, or when the
            // lookup throws, because the exception is swallowed.
            var index = -1;
            try
            {
                index = datas.IndexOf(data);
                if (index == -1)
                {
                    index = datas.IndexOf(d => d.ImageUri == data.ImageUri);
                }
            }
            catch (Exception)
            {
            }
            return index;
        }

        /// <summary>
        /// Starts a move drag whose payload is the image's Tag, the owning SKU property. Image_Drop
        /// relies on that payload type to swap main images.
        /// </summary>
        private void Image_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ButtonState == MouseButtonState.Pressed)
            {
                Image image = (Image)sender;
                if (image.Tag != null)
                {
                    DragDrop.DoDragDrop(image, image.Tag, DragDropEffects.Move);
                }
            }
        }

        /// <summary>
        /// After confirmation, clears both the main image and the atlas images of every SKU
        /// property. Nothing is asked when the list is null or empty.
        /// </summary>
        private void Clear_Click(object sender, RoutedEventArgs e)
        {
            FunctionRecord.Current.Record(GtaFunctions.AliProductSKUControl_MuliClearImageOnClick);
            if (SkuPropertyList != null && SkuPropertyList.Count > 0 && MessageBoxHelper.ConfirmYesNo("确定清空所有图片！"))
            {
                foreach (AliProductSkuProperty skuProperty in SkuPropertyList)
                {
                    skuProperty.CustomImage = null;
                    skuProperty.SkuImages = null;
                }
            }
        }

        /// <summary>
        /// Only persists the switch to the settings file; this handler does not change
        /// AutomaticImageName.
        /// </summary>
        private void AutomaticImage_Checked(object sender, RoutedEventArgs e)
        {
            CheckBox checkBox = e.Source as CheckBox;
            AppUtility.SaveForSetting(_automaticImageFileName, checkBox.IsChecked.Value ? "1" : "0");
        }

        /// <summary>
        /// Blanks the custom name of every property whose attribute id equals the id of the
        /// attribute in the hyperlink's Tag.
        /// </summary>
        private void linkClearAll_Click(object sender, RoutedEventArgs e)
        {
            FunctionRecord.Current.Record(GtaFunctions.GtaAlibaba_SkuAttribute_ClearAllCustomAttrValue);
            Hyperlink editor = sender as Hyperlink;
            var tag = editor.Tag as AliProductAttribute2ForSku;
            if (tag != null)
            {
                foreach (var item in SkuPropertyList.Where(s => s.AttrId == tag.Id))
                {
                    item.CustomAttrValue = string.Empty;
                }
            }
        }

        /// <summary>
        /// Enter moves focus to the next TextBox after the current one. Both are searched in
        /// visual-tree order under the ancestor three levels above the box, so this depends on the
        /// template nesting the box inside a Grid at that depth.
        /// </summary>
        private void TextBox_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                bool selected = false;
                TextBox current = sender as TextBox;
                DependencyObject parent = VisualTreeHelper.GetParent(VisualTreeHelper.GetParent(VisualTreeHelper.GetParent(current) as Grid));
                // selected turns true on reaching the current box, so the next TextBox yielded
                // gets focus. On the last box nothing receives focus.
                foreach (TextBox item in FindChildren<TextBox>(parent))
                {
                    if (selected)
                    {
                        item.Focus();
                        item.SelectionStart = item.Text.Length;
                        item.SelectAll();
                        selected = false;
                    }
                    else if (item == current)
                    {
                        selected = true;
                    }
                }
            }
        }

        /// <summary>
        /// Depth-first, pre-order walk: each child is yielded before its own descendants, and
        /// matches at any depth are returned, but parent itself is not. The walk is lazy, so the
        /// tree is read as the caller enumerates.
        /// </summary>
        public IEnumerable<T> FindChildren<T>(DependencyObject parent) where T : class// 在UI树上递归查找某控件的所有子级
        {
            int count = VisualTreeHelper.GetChildrenCount(parent);
            if (count > 0)
            {
                for (var i = 0; i < count; i++)
                {
                    var child = VisualTreeHelper.GetChild(parent, i) as T;
                    if (child != null)
                    {
                        yield return child;
                    }
                    var childOfChild = FindChildren<T>(VisualTreeHelper.GetChild(parent, i));
                    foreach (var item in childOfChild)
                    {
                        yield return item;
                    }
                }
            }
        }

        /// <summary>
        /// Opens a batch editor over the Chinese value names and current custom names of this
        /// attribute's properties, then writes the edited lines back in the same order. Properties
        /// past the last returned line get an empty name.
        /// </summary>
        private void Hyperlink_Click(object sender, RoutedEventArgs e)
        {
            Hyperlink editor = sender as Hyperlink;
            var tag = editor.Tag as AliProductAttribute2ForSku;
            if (tag != null)
            {
                List<string> customValues = new List<string>();
                List<string> name = new List<string>();
                var i = 0;
                foreach (AliProductSkuProperty item in SkuPropertyList.Where(s => s.AttrId == tag.Id))
                {
                    customValues.Add(item.CustomAttrValue);
                    name.Add(item.GetAttrValueNameCn());
                    i++;
                }
                BatchUpdate bt = new BatchUpdate(name, customValues, false);
                if (bt.ShowDialog() == true)
                {
                    var contents = bt.ContentText;
                    var k = 0;
                    // The second pass relies on enumerating the same, unchanged SkuPropertyList in
                    // the same order as the first, so line k lines up with the k-th property.
                    foreach (AliProductSkuProperty item in SkuPropertyList.Where(s => s.AttrId == tag.Id))
                    {
                        if (contents.Count() > k)
                        {
                            item.CustomAttrValue = contents[k];
                            k++;
                        }
                        else
                        {
                            item.CustomAttrValue = "";
                        }
                    }
                }
            }
        }

        #region 图片转换为同款同色图片

        /// <summary>
        /// The SkuPropertyList parameter shadows the control's property, so every access in this
        /// method uses the passed list. Each image address is first replaced by the address
        /// Aliimage returns. The distinct results are offered for English translation, and chosen
        /// main-type results replace every matching image.
        /// </summary>
        public void AlitranslateImages(ReadOnlyCollection<AliProductSkuProperty> SkuPropertyList, ChoiceProductInfo Product)
        {
            var dict = new Dictionary<LanguagesEnum, string[]>();
            var imagelist = new List<string>();
            // A null list is treated as empty, which leads to the empty-list message below.
            foreach (var item in SkuPropertyList ?? Enumerable.Empty<AliProductSkuProperty>())
            {
                var image = item.CustomImage;
                if (image != null && image.ImageUri != null)
                {
                    // CustomImage is replaced before the dialog opens, so the converted address is
                    // kept even when the dialog is cancelled.
                    var aliImageUrl = new ALiImages(_currentShop).Aliimage(image.ImageUri);
                    item.CustomImage = AliProductImage.Create(aliImageUrl);
                    if (!imagelist.Contains(aliImageUrl))
                    {
                        imagelist.Add(aliImageUrl);
                    }
                }
                // Atlas images are converted by writing into the existing array, without assigning
                // SkuImages.
                if (IsColourAtla && item.SkuImages.IsEmptyAndGreaterThanZero())
                {
                    for (int i = 0; i < item.SkuImages.Length; i++)
                    {
                        if (item.SkuImages[i] != null && item.SkuImages[i].ImageUri != null)
                        {
                            var aliImageUrl = new ALiImages(_currentShop).Aliimage(item.SkuImages[i].ImageUri);
                            item.SkuImages[i] = AliProductImage.Create(aliImageUrl);
                            if (!imagelist.Contains(aliImageUrl))
                            {
                                imagelist.Add(aliImageUrl);
                            }
                        }
                    }
                }
            }
            // All images are grouped under English as the single target language. The dialog
            // result is read back from that same group.
            dict.Add(LanguagesEnum.English, imagelist.ToArray());
            if (imagelist.IsEmptyAndGreaterThanZero())
            {
                var win = new SelectTranslateImages(dict, ShopType.Ali);
                if (win.ShowDialog() == true)
                {
                    ImagesData[] dataSource = win.datas.FirstOrDefault((TranslateImagesGroup o) => o.TargetLang == LanguagesEnum.English).SelectChecked.ToArray();
                    for (int i = 0; i < dataSource.Length; i++)
                    {
                        ImagesData item = dataSource[i];
                        // Only items of type 主图 with a non-blank translated address are applied.
                        // Other items are ignored.
                        if (!string.IsNullOrWhiteSpace(item.TranslatedImagesUrl) && item.Type == ImagesDataType.主图)
                        {
                            // Matching is by exact address. Because addresses were collected
                            // distinctly, one translated result can update several properties that
                            // share an image.
                            foreach (var data in SkuPropertyList.Where(o => o.CustomImage?.ImageUri == item.InitialImagesUrl))
                            {
                                data.CustomImage = AliProductImage.Create(item.TranslatedImagesUrl);
                            }
                            if (IsColourAtla)
                            {
                                foreach (var data in SkuPropertyList.Where(p => p.SkuImages.IsEmptyAndGreaterThanZero() && p.SkuImages.Contains(u => u?.ImageUri == item.InitialImagesUrl)))
                                {
                                    for (int j = 0; j < data.SkuImages.Length; j++)
                                    {
                                        if (data.SkuImages[j]?.ImageUri == item.InitialImagesUrl)
                                        {
                                            data.SkuImages[j] = AliProductImage.Create(item.TranslatedImagesUrl);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                MessageBoxHelper.ShowMessage("所翻译的图片为空");
            }
        }
        /// <summary>
        /// Re-entry guard for Button_Click. It is set for the duration of AlitranslateImages, and a
        /// second click while it is set only shows a message.
        /// </summary>
        public bool Isexecute { get; set; }
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            if (!Isexecute)
            {
                Isexecute = true;

                AlitranslateImages(SkuPropertyList, Product);
                Isexecute = false;
            }
            else
            {
                MessageBoxHelper.ShowMessage("正在执行该任务请稍等....");
            }
        }

        /// <summary>
        /// Raised around the background watermark work to report status text; an empty message is
        /// sent when the work finishes.
        /// </summary>
        public event EventHandler<ProgressMessageEventArgs> ProgressMessage;
        private void OnProgressMessage(string message)
        {
            if (ProgressMessage != null)
            {
                ProgressMessage(this, new ProgressMessageEventArgs(message));
            }
        }

        /// <summary>
        /// Raised with true when watermarking starts and false when its callback runs.
        /// </summary>
        public event EventHandler<IsShowProgressBarEventArgs> IsShowProgressBar;
        private void OnIsShowProgressBar(bool isShow)
        {
            if (IsShowProgressBar != null)
            {
                IsShowProgressBar(this, new IsShowProgressBarEventArgs(isShow));
            }
        }
        #endregion
        #region 删除操作
        /// <summary>
        /// Drops every property whose attribute display name equals the hyperlink's Tag text. The
        /// setter triggers BindDatas, which clears that attribute's selection, and
        /// UpdateSukAttribute then rebuilds prices without it.
        /// </summary>
        private void RemoveAll_Click(object sender, RoutedEventArgs e)
        {
            var tag = (sender as Hyperlink).Tag.ToString();
            if (SkuPropertyList != null && SkuPropertyList.Any())
            {
                var list = new List<AliProductSkuProperty>();
                foreach (var item in SkuPropertyList)
                {
                    if (item.Attr.DisplayName != tag)
                    {
                        list.Add(item);
                    }
                }
                SkuPropertyList = new ReadOnlyCollection<AliProductSkuProperty>(list);
                UpdateSukAttribute();
            }
        }

        #endregion
        #region 查找
        /// <summary>
        /// Last text typed in the search box. Search_Click reuses it instead of reading a box.
        /// </summary>
        string SearchText = string.Empty;//用于记录输入框中的文字
        /// <summary>
        /// TextBlocks matched by the latest search. getTextblocks rebuilds it each time, and the
        /// checkbox pass below uses it.
        /// </summary>
        List<TextBlock> TextBlocks = new List<TextBlock>();//用于记录找到的属性TextBlock
        private void Search_Click(object sender, RoutedEventArgs e)
        {
            Button control = (Button)sender;
            getTextblocks(control);
        }

        private void TextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            TextBox text = (TextBox)sender;
            SearchText = text.Text;
            getTextblocks(text);
        }

        /// <summary>
        /// Climbs four parents from the sender to a Grid and searches its third child. TextBlocks
        /// whose text contains the search text, ignoring case, turn yellow; the rest are reset. A
        /// blank search clears all highlights.
        /// </summary>
        private void getTextblocks(System.Windows.Controls.Control control)
        {
            TextBlocks.Clear();
            UIElement o = (VisualTreeHelper.GetParent(VisualTreeHelper.GetParent(VisualTreeHelper.GetParent(VisualTreeHelper.GetParent(control)))) as Grid).Children[2];
            IEnumerable<TextBlock> textBlock = FindChildren<TextBlock>(o);
            IEnumerable<CheckBox> checkBoxs = FindChildren<CheckBox>(o);
            if (textBlock.Any())
            {
                foreach (var item in textBlock)
                {
                    if (string.IsNullOrWhiteSpace(SearchText))
                    {
                        item.Background = null;
                    }
                    else if (item.Text.ToUpper().Contains(SearchText.ToUpper()))
                    {
                        TextBlocks.Add(item);
                        item.Background = Brushes.Yellow;
                    }
                    else
                    {
                        item.Background = null;
                    }
                }
            }
            if (checkBoxs.Any())
            {
                foreach (var checkBox in checkBoxs)
                {
                    if (string.IsNullOrWhiteSpace(SearchText))
                    {
                        checkBox.Background = null;
                    }
                    else
                    {
                        // For a checked box whose content matches, the matching TextBlocks with
                        // exactly equal text turn orange, so checked hits stand out from unchecked
                        // ones.
                        if (checkBox.Content.ToString().ToUpper().Contains(SearchText.ToUpper()) && checkBox.IsChecked == true)
                        {
                            foreach (var item in TextBlocks)
                            {
                                if (item.Text == checkBox.Content.ToString())
                                    item.Background = Brushes.Orange;
                            }
                        }
                        else
                        {
                            checkBox.Background = null;
                        }
                    }
                }
            }
        }
        #endregion

        /// <summary>
        /// Deletes the clicked value and rebuilds the SKU lists. Properties are compared by
        /// AttrValueId only, so a property under another attribute with the same value id is
        /// removed too.
        /// </summary>
        private void DeleteItem_Click(object sender, RoutedEventArgs e)
        {
            FunctionRecord.Current.Record(GtaFunctions.AliProductSKUControl_SingleClearImageOnClick);
            var skuProperty = (AliProductSkuProperty)((System.Windows.Controls.Button)sender).Tag;
            if (SkuPropertyList != null && SkuPropertyList.Any())
            {
                var list = new List<AliProductSkuProperty>();
                foreach (var item in SkuPropertyList)
                {
                    if (item.AttrValueId != skuProperty.AttrValueId)
                    {
                        list.Add(item);
                    }
                }
                // Assigning through the setter runs BindDatas first, so the deselection is already
                // on the attributes when UpdateSukAttribute reads them.
                SkuPropertyList = new ReadOnlyCollection<AliProductSkuProperty>(list);
                UpdateSukAttribute();
            }
        }

        /// <summary>
        /// Collects the distinct main image addresses, and atlas addresses too when IsColourAtla is
        /// true, then opens the white-background window. Unlike translation, the addresses are not
        /// converted with Aliimage first. The window calls funct with its results.
        /// </summary>
        private void PicturesOfWhite_Click(object sender, RoutedEventArgs e)
        {
            var imageList = new List<string>();
            foreach (var item in SkuPropertyList)
            {
                var image = item.CustomImage;
                if (image?.ImageUri != null)
                {
                    if (!imageList.Contains(image.ImageUri))
                    {
                        imageList.Add(image.ImageUri);
                    }
                }
                if (IsColourAtla && item.SkuImages.IsEmptyAndGreaterThanZero())
                {
                    for (int i = 0; i < item.SkuImages.Length; i++)
                    {
                        if (item.SkuImages[i] != null && item.SkuImages[i].ImageUri != null)
                        {
                            if (!imageList.Contains(item.SkuImages[i].ImageUri))
                            {
                                imageList.Add(item.SkuImages[i].ImageUri);
                            }
                        }
                    }
                }
            }
            // The callback that applies white-background results to this control's properties.
            var funct = new Action<List<global::GTA.AliTranslate.SdkModel.PicturesOfWhiteEntity>>(this.funct);
            var win = new SelectPicturesOfWhite(imageList.ToArray(), funct);
            win.ShowDialog();
        }

        /// <summary>
        /// For each result of type 主图 with an ImageUrl, replaces matching main images, and atlas
        /// images when IsColourAtla is true, with OpaqueUrl. Atlas entries are written into the
        /// existing arrays.
        /// </summary>
        public void funct(List<global::GTA.AliTranslate.SdkModel.PicturesOfWhiteEntity> datas)
        {
            foreach (var item in datas)
            {

                if (!string.IsNullOrWhiteSpace(item.ImageUrl) && item.Type == global::GTA.AliTranslate.SdkModel.ImageTpye.主图)
                {
                    foreach (var data in SkuPropertyList.Where(o => o.CustomImage?.ImageUri == item.ImageUrl))
                    {
                        data.CustomImage = AliProductImage.Create(item.OpaqueUrl);
                    }
                    if (IsColourAtla)
                    {
                        foreach (var data in SkuPropertyList.Where(i => i.SkuImages.IsEmptyAndGreaterThanZero() && i.SkuImages.Contains(u => u?.ImageUri == item.ImageUrl)))
                        {
                            for (int j = 0; j < data.SkuImages.Length; j++)
                            {
                                if (data.SkuImages[j]?.ImageUri == item.ImageUrl && item.Type == global::GTA.AliTranslate.SdkModel.ImageTpye.主图)
                                {
                                    data.SkuImages[j] = AliProductImage.Create(item.OpaqueUrl);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns at once when there are no properties. Otherwise it gathers distinct image
        /// addresses, flagged true for main images and false for atlas images, opens the batch
        /// editor, and replaces each edited address where it appears.
        /// </summary>
        private void EditImage_Click(object sender, RoutedEventArgs e)
        {
            if (SkuPropertyList == null)
            {
                return;
            }
            var imageList = new List<EditImageInfoModel>();
            foreach (var item in SkuPropertyList)
            {
                var image = item.CustomImage;
                if (image?.ImageUri != null)
                {
                    if (!imageList.Contains(o => o.ImageUrl == image.ImageUri))
                    {
                        // Deduplication is by address across main and atlas images, so an address
                        // used in both places is listed once with the flag from its first
                        // occurrence.
                        imageList.Add(new EditImageInfoModel(image.ImageUri, true));
                    }
                }
                if (IsColourAtla && item.SkuImages.IsEmptyAndGreaterThanZero())
                {
                    for (int i = 0; i < item.SkuImages.Length; i++)
                    {
                        if (item.SkuImages[i] != null && item.SkuImages[i].ImageUri != null)
                        {
                            if (!imageList.Contains(o => o.ImageUrl == item.SkuImages[i].ImageUri))
                            {
                                imageList.Add(new EditImageInfoModel(item.SkuImages[i].ImageUri, false));
                            }
                        }
                    }
                }
            }
            var win = new JSON.GTA.ControlLibrary.BatchEditImage(imageList, false, null);
            if (win.ShowDialog() == true)
            {
                // ImgResult maps each old address to its new one. A blank new address leaves the
                // old image in place.
                foreach (KeyValuePair<string, string> item in win.ImgResult)
                {
                    if (!string.IsNullOrWhiteSpace(item.Value))
                    {
                        foreach (var data in SkuPropertyList.Where(o => o.CustomImage?.ImageUri == item.Key))
                        {
                            data.CustomImage = AliProductImage.Create(item.Value);
                        }
                        if (IsColourAtla)
                        {
                            foreach (var data in SkuPropertyList.Where(i => i.SkuImages.IsEmptyAndGreaterThanZero() && i.SkuImages.Contains(u => u?.ImageUri == item.Key)))
                            {
                                for (int j = 0; j < data.SkuImages.Length; j++)
                                {
                                    if (data.SkuImages[j]?.ImageUri == item.Key)
                                    {
                                        data.SkuImages[j] = AliProductImage.Create(item.Value);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Watermarks one property's main image on a background thread. A missing image stops
        /// before any work starts. The callback clears the progress display, then reports the error
        /// or stores the new image address.
        /// </summary>
        private void AddWatermark_Click(object sender, MouseButtonEventArgs e)
        {
            Hyperlink link = (Hyperlink)sender;
            AliProductSkuProperty skuProperty = (AliProductSkuProperty)link.Tag;
            if (skuProperty.CustomImage == null || string.IsNullOrWhiteSpace(skuProperty.CustomImage.ImageUri))
            {
                MessageBoxHelper.ShowMessage("添加水印失败", "图片为空");
                return;
            }
            OnProgressMessage("正在添加水印");
            OnIsShowProgressBar(true);
            // AddWatermark runs with the property, product and shop captured here. Its return
            // value arrives as result.Result, and an exception it throws arrives as result.Error.
            ThreadProxy.Execute(AddWatermark, skuProperty, this.Product, _currentShop, delegate (ThreadProxyCallbackResult result)
            {
                OnProgressMessage("");
                OnIsShowProgressBar(false);
                if (result.HasError)
                {
                    MessageBoxHelper.ShowMessage("添加水印失败", result.Error.Message);
                    return;
                }
                skuProperty.CustomImage = AliProductImage.Create(result.Result.ToString());
                MessageBoxHelper.ShowMessage("添加水印成功");
            });
        }

        /// <summary>
        /// Checks the shop's watermark setting, then saves a watermarked copy into the product's
        /// "sImg" folder and returns its path. The file name is prefixed with the property's custom
        /// name and "_", and the product's minimum price is passed along. It throws when no default
        /// template is set.
        /// </summary>
        public string AddWatermark(AliProductSkuProperty skuProperty, ChoiceProductInfo product, OnlineShop currentShop)
        {
            JSON.GTA.ControlLibrary.WatermarkSetting.CheckIsSetting(currentShop);
            if (ImageWaterMark.EnsureInstance(currentShop).Setting != null)
            {
                ImageWaterMark imageWaterMark = ImageWaterMark.EnsureInstance(currentShop);
                string savePath = Path.Combine(imageWaterMark.GetProductImagePath(product.ProLocalId), "sImg");
                return imageWaterMark.SaveImage(skuProperty.CustomImage.ImageUri, imageWaterMark, savePath, skuProperty.CustomAttrValue + "_", product.GetMinPrice());
            }
            else
            {
                throw new Exception("默认水印模版为空");
            }
        }

        /// <summary>
        /// Watermarks every main image of the product, plus atlas images when IsColourAtla is true,
        /// on a background thread. On success, the product gets a new SkuPropertyList collection
        /// holding the same property objects.
        /// </summary>
        private void AddWatermarks_Click(object sender, RoutedEventArgs e)
        {
            OnProgressMessage("正在添加水印");
            OnIsShowProgressBar(true);
            ThreadProxy.Execute(AddWatermarks, this.Product, _currentShop, IsColourAtla, delegate (ThreadProxyCallbackResult result)
            {
                OnProgressMessage("");
                OnIsShowProgressBar(false);
                if (result.HasError)
                {
                    MessageBoxHelper.ShowMessage(result.Error.Message);
                    return;
                }
                this.Product.SkuPropertyList = new ReadOnlyCollection<AliProductSkuProperty>(result.Result as AliProductSkuProperty[]);
                MessageBoxHelper.ShowMessage("添加水印成功");
            });
        }

        /// <summary>
        /// Runs off the UI thread. It reads and changes the property objects of
        /// product.SkuPropertyList rather than this control's SkuPropertyList.
        /// </summary>
        public AliProductSkuProperty[] AddWatermarks(ChoiceProductInfo product, OnlineShop currentShop, bool isColourAtla)
        {
            JSON.GTA.ControlLibrary.WatermarkSetting.CheckIsSetting(currentShop);
            if (ImageWaterMark.EnsureInstance(currentShop).Setting != null)
            {
                ImageWaterMark imageWaterMark = ImageWaterMark.EnsureInstance(currentShop);
                string savePath = Path.Combine(imageWaterMark.GetProductImagePath(product.ProLocalId), "sImg");
                // New main images are collected first and assigned in a second loop. If any save
                // throws, the exception ends the method before a single CustomImage is replaced.
                List<KeyValuePair<AliProductSkuProperty, AliProductImage>> result = new List<KeyValuePair<AliProductSkuProperty, AliProductImage>>();
                if (product.SkuPropertyList != null)
                {
                    foreach (var item in product.SkuPropertyList)
                    {
                        if (item.CustomImage != null)
                        {
                            result.Add(new KeyValuePair<AliProductSkuProperty, AliProductImage>(item, AliProductImage.Create(imageWaterMark.SaveImage(item.CustomImage.ImageUri, imageWaterMark, savePath, item.CustomAttrValue + "_", product.GetMinPrice()))));
                        }
                    }
                    foreach (var item in result)
                    {
                        item.Key.CustomImage = item.Value;
                    }
                    if (isColourAtla)
                    {
                        foreach (var item in product.SkuPropertyList)
                        {
                            // Atlas images are saved and replaced one by one in place, so a
                            // failure here leaves some already replaced. They use the owning
                            // property's custom name as prefix.
                            if (item.SkuImages.IsEmptyAndGreaterThanZero())
                            {
                                for (int i = 0; i < item.SkuImages.Length; i++)
                                {
                                    if (item.SkuImages[i] != null && !string.IsNullOrWhiteSpace(item.SkuImages[i].ImageUri))
                                    {
                                        item.SkuImages[i] = AliProductImage.Create(imageWaterMark.SaveImage(item.SkuImages[i].ImageUri, imageWaterMark, savePath, item.CustomAttrValue + "_", product.GetMinPrice()));
                                    }
                                }
                            }
                        }
                    }
                }
                return product.SkuPropertyList.ToArray();
            }
            else
            {
                throw new Exception("默认水印模版为空");
            }
        }
        /// <summary>
        /// Selects every value of the attribute named by the hyperlink's Tag, unless that would
        /// exceed 256 combinations. count is the product of the other attributes' selected counts,
        /// with unselected attributes counting as 1. It stays 0 when there are no other attributes,
        /// and then the limit branch cannot run.
        /// </summary>
        private void SelectAll_Click(object sender, RoutedEventArgs e)
        {
            var alias = (sender as Hyperlink).Tag.ToString();
            var skuAttribute = SkuAttributes.FirstOrDefault(o => o.DisplayName == alias);
            var count = 0;
            foreach (var item in SkuAttributes.Where(o => o.DisplayName != alias))
            {
                count = (item.SelectedCount == 0 ? 1 : item.SelectedCount) * (count == 0 ? 1 : count);
            }
            // Example: others have 4 and 10 selected, so count is 40; with 8 values, 320 exceeds
            // 256, so n = 256 / 40 = 6. The first 6 values are taken only if that is more than the
            // current selection, otherwise the selection stays.
            if (count * skuAttribute.Values.Count() > 256)
            {
                var n = 256 / count;
                if (n > skuAttribute.SelectedCount)
                {
                    skuAttribute.SelectedItems = skuAttribute.Values.Take(n);
                }
                MessageBoxHelper.ShowMessage("规格属性的组合数量不能大于256个");
            }
            else
            {
                skuAttribute.SelectedItems = skuAttribute.Values;
            }
            // All values are re-enabled, undoing any disabling done by CheckedSelected_Click.
            foreach (var item in SkuAttributes)
            {
                foreach (var attr in item.Values)
                {
                    attr.IsEnabled = true;
                }
            }
            UpdateSukAttribute();
        }

        /// <summary>
        /// Replaces the attribute's selection with its unselected values, capped by the same
        /// 256-combination rule as SelectAll_Click.
        /// </summary>
        private void Inverse_Click(object sender, RoutedEventArgs e)
        {
            var alias = (sender as Hyperlink).Tag.ToString();
            var skuAttribute = SkuAttributes.FirstOrDefault(o => o.DisplayName == alias);
            var count = 0;
            var otherAttributes = SkuAttributes.AsEnumerable().Where(o => o.DisplayName != alias);
            foreach (var item in otherAttributes)
            {
                count = (item.SelectedCount == 0 ? 1 : item.SelectedCount) * (count == 0 ? 1 : count);
            }
            // The unselected values are found by removing each selected id from the full list.
            var value = skuAttribute.Values.ToList();
            if (skuAttribute.SelectedItems != null)
            {
                foreach (AliProductAttributeValue2 item in skuAttribute.SelectedItems)
                {
                    value = value.Where(o => o.Id != item.Id).ToList();
                }
            }
            // Example: count 50, 10 values with 3 selected, so 50 × 7 = 350 > 256 and only the
            // first 256 / 50 = 5 unselected values are chosen.
            if (count * (skuAttribute.Values.Count() - skuAttribute.SelectedCount) > 256)
            {
                var n = 256 / count;
                skuAttribute.SelectedItems = value.Take(n);
                MessageBoxHelper.ShowMessage("规格属性的组合数量不能大于256个");
            }
            else
            {
                skuAttribute.SelectedItems = value;
            }
            foreach (var item in SkuAttributes)
            {
                foreach (var attr in item.Values)
                {
                    attr.IsEnabled = true;
                }
            }
            UpdateSukAttribute();
        }

        /// <summary>
        /// Runs after a value checkbox changes. It multiplies the selected counts of all attributes
        /// that have a selection; if the product exceeds 256, it locks further growth and undoes
        /// the click.
        /// </summary>
        private void CheckedSelected_Click(object sender, RoutedEventArgs e)
        {
            var checkBox = (CheckBox)sender;
            AliProductAttributeValue2 attr = (AliProductAttributeValue2)checkBox.DataContext;
            int count = 1;
            foreach (var item in SkuAttributes)
            {
                if (item.SelectedCount > 0)
                {
                    count = item.SelectedCount * count;
                }
            }
            // Example: selections of 3, 9 and 10 give 270 > 256. Every unselected value of those
            // attributes is disabled, the clicked value is disabled and unchecked, and a warning
            // is shown.
            if (count > 256)
            {
                foreach (var item in SkuAttributes)
                {
                    if (item.SelectedCount > 0)
                    {
                        List<AliProductAttributeValue2> value = item.Values.ToList();
                        foreach (AliProductAttributeValue2 t in item.SelectedItems)
                        {
                            value = value.Where(o => o.Id != t.Id).ToList();
                        }
                        foreach (var attrValue in value)
                        {
                            attrValue.IsEnabled = false;
                        }
                    }
                }
                // The SKU rebuild runs before the checkbox is unchecked.
                attr.IsEnabled = false;
                UpdateSukAttribute();
                checkBox.IsChecked = false;
                MessageBoxHelper.ShowMessage("规格属性的组合数量不能大于256个");
            }
            else
            {
                // Within the limit, every value of every attribute is enabled again, so values
                // disabled by an earlier overflow become usable.
                foreach (var item in SkuAttributes)
                {
                    foreach (var attrValue in item.Values)
                    {
                        attrValue.IsEnabled = true;
                    }
                }
                UpdateSukAttribute();
            }
        }

        /// <summary>
        /// Lets the user pick up to 7 local images for one value. The first becomes the main image
        /// and may name the value. The rest are appended to the existing atlas images, keeping at
        /// most 6.
        /// </summary>
        private void ColourAtla_Click(object sender, RoutedEventArgs e)
        {
            var SkuPropery = (sender as Hyperlink).Tag as AliProductSkuProperty;

            NewAddImages imageAdd = new NewAddImages(GetProductImages, _currentShop, 7, SelectImageType.Local, false);
            if (imageAdd.ShowDialog() == true && imageAdd.ImageUrls != null)
            {
                AliProductImage[] aliProductImages = AliProductImage.Create(imageAdd.ImageUrls.ToList());
                if (aliProductImages.IsEmptyAndGreaterThanZero())
                {
                    SkuPropery.CustomImage = aliProductImages[0];
                    SetCustomAttrValue(SkuPropery.CustomImage.ImageUri, SkuPropery);

                    // Example: 4 existing atlas images and 5 picked images give 4 + 4 = 8, which
                    // is cut to the first 6, so the newest picks are dropped first.
                    if (aliProductImages.Length > 1)
                    {
                        List<AliProductImage> newImage = new List<AliProductImage>();

                        if (SkuPropery.SkuImages.IsEmptyAndGreaterThanZero())
                        {
                            newImage.AddRange(SkuPropery.SkuImages);
                        }
                        newImage.AddRange(aliProductImages.Skip(1));
                        if (newImage.Count() > 6)
                        {
                            SkuPropery.SkuImages = newImage.Take(6).ToArray();
                        }
                        else
                        {
                            SkuPropery.SkuImages = newImage.ToArray();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Replaces a value's atlas images with up to 6 picked images. An empty pick leaves the
        /// existing atlas unchanged.
        /// </summary>
        private void SkuTu_Click(object sender, RoutedEventArgs e)
        {
            var item = (sender as Hyperlink).Tag as AliProductSkuProperty;
            NewAddImages imageAdd = new NewAddImages(GetProductImages, _currentShop, 6, SelectImageType.Local, false);
            if (imageAdd.ShowDialog() == true && imageAdd.ImageUrls != null)
            {
                var imageList = AliProductImage.Create(imageAdd.ImageUrls.ToList());
                if (imageList.Length > 6)
                {
                    item.SkuImages = imageList.Take(6).ToArray();
                }
                else if (imageList.IsEmptyAndGreaterThanZero())
                {
                    item.SkuImages = imageList;
                }
            }
        }

        /// <summary>
        /// Appends picked images to the existing atlas of the property in the Border's Tag and
        /// keeps the first 6.
        /// </summary>
        private void _image6_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            var item = (sender as Border).Tag as AliProductSkuProperty;
            NewAddImages imageAdd = new NewAddImages(GetProductImages, _currentShop, 6, SelectImageType.Local, false);
            if (imageAdd.ShowDialog() == true && imageAdd.ImageUrls != null)
            {
                var imageList = item.SkuImages.ToList();
                var imageTab = AliProductImage.Create(imageAdd.ImageUrls.ToList());
                imageList.AddRange(imageTab);
                if (imageList.Count() > 6)
                {
                    item.SkuImages = imageList.Take(6).ToArray();
                }
                else
                {
                    item.SkuImages = imageList.ToArray();
                }
            }
        }

        /// <summary>
        /// Handles drops onto an atlas image, whose Tag is its owning property and whose
        /// DataContext is the image. A dragged atlas image swaps slots with it, within one property
        /// or across two. A dragged property, from Image_MouseDown, swaps its main image with this
        /// atlas slot.
        /// </summary>
        private void Image_Drop1(object sender, DragEventArgs e)
        {
            FunctionRecord.Current.Record(GtaFunctions.AliProductSKUControl_MultiImageOnDrop);
            var image = (FrameworkElement)(sender as Image);
            var skuProperty = image.Tag as AliProductSkuProperty;
            var imagessss = image.DataContext as AliProductImage;

            if (e.Data.GetData(typeof(Image)) is Image)
            {
                var dragImage = (FrameworkElement)(e.Data.GetData(typeof(Image)) as Image);
                var df = dragImage.Tag as AliProductSkuProperty;
                var dfImage = dragImage.DataContext as AliProductImage;
                var skuProImage = skuProperty.SkuImages.ToList();
                var dfSkuProImage = df.SkuImages.ToList();
                var index = SkuImageIndex(skuProImage, imagessss);
                var secondIndex = SkuImageIndex(dfSkuProImage, dfImage);
                // When the two images belong to different properties, each property's array is
                // updated and reassigned separately.
                if (df != skuProperty)
                {
                    dfSkuProImage[secondIndex] = imagessss;
                    skuProImage[index] = dfImage;
                    skuProperty.SkuImages = skuProImage.ToArray();
                    df.SkuImages = dfSkuProImage.ToArray();
                }
                else
                {
                    // Within a single property, both writes go to the same list so the two slots
                    // exchange places.
                    dfSkuProImage[secondIndex] = imagessss;
                    dfSkuProImage[index] = dfImage;
                    df.SkuImages = dfSkuProImage.ToArray();
                }
            }
            else if (e.Data.GetData(typeof(AliProductSkuProperty)) is AliProductSkuProperty)
            {
                // The dragged property's main image and the target atlas slot trade places.
                var dragProperty = e.Data.GetData(typeof(AliProductSkuProperty)) as AliProductSkuProperty;
                var sourceImage = dragProperty.CustomImage;
                var skuImages = skuProperty.SkuImages.ToList();
                var index = SkuImageIndex(skuImages, imagessss);
                dragProperty.CustomImage = skuImages[index];
                skuImages[index] = sourceImage;
                skuProperty.SkuImages = skuImages.ToArray();
            }
        }

        /// <summary>
        /// Starts a move drag whose payload is the Image control itself rather than its Tag, which
        /// lets Image_Drop1 and Image_Drop read both the owning property and the image from the
        /// dragged control.
        /// </summary>
        private void Image_MouseDown1(object sender, MouseButtonEventArgs e)
        {
            if (e.ButtonState == MouseButtonState.Pressed)
            {
                Image image = (Image)sender;
                if (image.Tag != null)
                {
                    DragDrop.DoDragDrop(image, image, DragDropEffects.Move);
                }
            }
        }

        /// <summary>
        /// Like ColorImage_Click, but fills atlas images instead of main images. Each property that
        /// allows a custom picture and has no atlas images gets a one-image atlas from the picks,
        /// in order. Nothing is offered when the attribute has no selected values.
        /// </summary>
        private void SkuFistImage_Click(object sender, RoutedEventArgs e)
        {
            var skuAttribute = (sender as Hyperlink).DataContext as AliProductAttribute2ForSku;
            if (skuAttribute.SelectedCount > 0)
            {
                NewAddImages imageAdd = new NewAddImages(GetProductImages, _currentShop, skuAttribute.SelectedCount, SelectImageType.Local, false);
                if (imageAdd.ShowDialog() == true)
                {
                    string[] imgs = imageAdd.ImageUrls;
                    if (SkuPropertyList != null)
                    {
                        // The filter spans all SKU properties, not only this attribute's, and uses
                        // the negation of IsEmptyAndGreaterThanZero as it stands.
                        IEnumerable<AliProductSkuProperty> propertyList = SkuPropertyList.Where(s => s.Attr.CustomizedPic && !s.SkuImages.IsEmptyAndGreaterThanZero());
                        if (propertyList != null && propertyList.Count() > 0 && imgs.Length > 0)
                        {
                            AliProductSkuProperty[] propertyArray = propertyList.ToArray();
                            for (int i = 0; i < propertyArray.Length; i++)
                            {
                                if (imgs.Length > i)
                                {
                                    propertyArray[i].SkuImages = new AliProductImage[] { AliProductImage.Create(imgs[i]) };
                                    SetCustomAttrValue(imgs[i], propertyArray[i]);
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                MessageBoxHelper.ShowMessage("选择的属性值为空");
            }
        }

        /// <summary>
        /// Hands picked images, in order, to properties that allow a custom picture and have no
        /// main image yet, naming them when automatic naming applies. The picker is limited to the
        /// attribute's selected count, and nothing is offered when that count is 0.
        /// </summary>
        private void ColorImage_Click(object sender, RoutedEventArgs e)
        {
            var skuAttribute = (sender as Hyperlink).DataContext as AliProductAttribute2ForSku;
            if (skuAttribute.SelectedCount > 0)
            {
                NewAddImages imageAdd = new JSON.GTA.ControlLibrary.NewAddImages(GetProductImages, _currentShop, skuAttribute.SelectedCount, SelectImageType.Local, false);
                if (imageAdd.ShowDialog() == true)
                {
                    string[] imgs = imageAdd.ImageUrls;
                    if (SkuPropertyList != null)
                    {
                        IEnumerable<AliProductSkuProperty> propertyList = SkuPropertyList.Where(s => s.Attr.CustomizedPic && s.CustomImage == null);
                        if (propertyList != null && propertyList.Count() > 0 && imgs.Length > 0)
                        {
                            AliProductSkuProperty[] propertyArray = propertyList.ToArray();
                            for (int i = 0; i < propertyArray.Length; i++)
                            {
                                if (imgs.Length > i)
                                {
                                    propertyArray[i].CustomImage = AliProductImage.Create(imgs[i]);
                                    SetCustomAttrValue(imgs[i], propertyArray[i]);
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                MessageBoxHelper.ShowMessage("选择的属性值为空");
            }
        }



        /// <summary>
        /// Picks one local image for the property in the clicked Image's Tag, replacing its main
        /// image and possibly naming the value.
        /// </summary>
        private void MouseLeftButtonDown_Click(object sender, MouseButtonEventArgs e)
        {
            NewAddImages imageAdd = new JSON.GTA.ControlLibrary.NewAddImages(GetProductImages, _currentShop, 1, SelectImageType.Local, false);
            if (imageAdd.ShowDialog() == true)
            {
                string imageUri = imageAdd.ImageUrls.FirstOrDefault();
                AliProductSkuProperty skuProperty = (AliProductSkuProperty)((System.Windows.Controls.Image)sender).Tag;
                skuProperty.CustomImage = AliProductImage.Create(imageUri);
                SetCustomAttrValue(imageUri, skuProperty);
            }
        }


        /// <summary>
        /// Works like AlitranslateImages on the control's own list. Addresses are converted with
        /// Aliimage and collected distinctly, then sent to the PrettyPictures window. Main-type
        /// results with a non-blank output address replace matching images.
        /// </summary>
        private void PrettyPictures_Click(object sender, RoutedEventArgs e)
        {
            var imageList = new List<string>();
            foreach (var item in SkuPropertyList)
            {
                var image = item.CustomImage;
                if (image?.ImageUri != null)
                {
                    // The conversion is written back before the window opens, so it is kept even
                    // if the window is cancelled.
                    var aliImageUrl = new ALiImages(_currentShop).Aliimage(image.ImageUri);
                    item.CustomImage = AliProductImage.Create(aliImageUrl);
                    if (!imageList.Contains(aliImageUrl))
                    {
                        imageList.Add(aliImageUrl);
                    }
                }
                if (IsColourAtla && item.SkuImages.IsEmptyAndGreaterThanZero())
                {
                    for (int i = 0; i < item.SkuImages.Length; i++)
                    {
                        if (item.SkuImages[i] != null && item.SkuImages[i].ImageUri != null)
                        {
                            var aliImageUrl = new ALiImages(_currentShop).Aliimage(item.SkuImages[i].ImageUri);
                            item.SkuImages[i] = AliProductImage.Create(aliImageUrl);
                            if (!imageList.Contains(aliImageUrl))
                            {
                                imageList.Add(aliImageUrl);
                            }
                        }
                    }
                }
            }

            // Nothing is shown when no images were found except a message.
            if (imageList.IsEmptyAndGreaterThanZero())
            {
                var win = new PrettyPictures(imageList.ToArray());
                if (win.ShowDialog() == true)
                {
                    foreach (var item in win.Data)
                    {
                        if (!string.IsNullOrWhiteSpace(item.TranslatedImagesUrl) && item.Type == ImagesDataType.主图)
                        {
                            foreach (var data in SkuPropertyList.Where(o => o.CustomImage?.ImageUri == item.InitialImagesUrl))
                            {
                                data.CustomImage = AliProductImage.Create(item.TranslatedImagesUrl);
                            }
                            if (IsColourAtla)
                            {
                                foreach (var data in SkuPropertyList.Where(i => i.SkuImages.IsEmptyAndGreaterThanZero() && i.SkuImages.Contains(u => u?.ImageUri == item.InitialImagesUrl)))
                                {
                                    for (int j = 0; j < data.SkuImages.Length; j++)
                                    {
                                        if (data.SkuImages[j]?.ImageUri == item.InitialImagesUrl && item.Type == ImagesDataType.主图)
                                        {
                                            data.SkuImages[j] = AliProductImage.Create(item.TranslatedImagesUrl);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                MessageBoxHelper.ShowMessage("所操作的图片为空");
            }
        }

        /// <summary>
        /// Maps captured source SKU data onto this control's attributes. It builds a mapping for
        /// each attribute, opens the mapping window, applies the chosen value matches to the
        /// selections and custom names and images, then fills zero supply prices from the matching
        /// source SKUs.
        /// </summary>
        private void CaptureControl_ShowDialog(object sender, EventArgs e)
        {
            if (SkuAttributes.IsEmptyAndGreaterThanZero())
            {
                var datas = new List<CaptureSkuMapping>();
                foreach (var item in SkuAttributes)
                {
                    var mapping = new CaptureSkuMapping();
                    mapping.TargeAttrName = item.DisplayName;
                    mapping.TargeAttrId = item.Id;
                    mapping.CustomizedPic = item.CustomizedPic;
                    mapping.CustomizedName = item.CustomizedName;
                    var index = 1;
                    // Each target value records its current custom name and image from
                    // SkuPropertyList, with Index numbered from 1.
                    var mappingValues = item.Values.Cast<AliProductAttributeValue2>().Select(o => new CaptureSkuMappingValue()
                    {
                        TargeAttrValueName = o.Names.ToString(),
                        TargeAttrValueId = o.Id,
                        CustomName = this.SkuPropertyList?.FirstOrDefault(u => u.AttrValueId == o.Id)?.CustomAttrValue,
                        CustomImageUrl = this.SkuPropertyList?.FirstOrDefault(u => u.AttrValueId == o.Id)?.CustomImage?.ImageUri,
                        Index = index++
                    }).ToList();
                    // A blank entry is inserted at position 0, ahead of the numbered values,
                    // before the array is stored.
                    mappingValues.Insert(0, new CaptureSkuMappingValue());
                    mapping.Values = mappingValues.ToArray();
                    datas.Add(mapping);
                }
                var win = new CaptureSkuMappingWindow(datas.ToArray(), this.Product.CaptureMappingInfo);

                if (win.ShowDialog() == true)
                {
                    var captureValues = new List<CaptureValues>();
                    foreach (var item in win.Datas)
                    {
                        // Results are tied back to an attribute only when both id and display name
                        // match.
                        var s = SkuAttributes.FirstOrDefault(i => i.Id == item.CaptureSkuMapping.TargeAttrId && i.DisplayName == item.CaptureSkuMapping.TargeAttrName);
                        if (s != null && item.MatchAttributeValue.IsEmptyAndGreaterThanZero())
                        {
                            var values = s.Values.Cast<AliProductAttributeValue2>();
                            var selValues = new List<AliProductAttributeValue2>();
                            foreach (var matchAttributeValue in item.MatchAttributeValue)
                            {
                                // A match is kept only when its target value still exists on the
                                // attribute with the same id and name. Kept matches become the new
                                // selection.
                                if (matchAttributeValue.Value != null && matchAttributeValue.Value.TargeAttrValueName != null && values.FirstOrDefault(o => o.Id == matchAttributeValue.Value?.TargeAttrValueId && o.Names.ToString() == matchAttributeValue.Value?.TargeAttrValueName) != null)
                                {
                                    captureValues.Add(matchAttributeValue);
                                    selValues.Add(values.FirstOrDefault(o => o.Id == matchAttributeValue.Value?.TargeAttrValueId && o.Names.ToString() == matchAttributeValue.Value?.TargeAttrValueName));
                                }
                            }
                            s.SelectedItems = selValues.ToArray();
                            // captureValues is not reset for each attribute, so this loop also
                            // re-applies the names and images of attributes handled earlier.
                            foreach (var captureValue in captureValues)
                            {
                                if (this.SkuPropertyList.FirstOrDefault(u => u.AttrValueId == captureValue.Value.TargeAttrValueId) != null)
                                {
                                    this.SkuPropertyList.FirstOrDefault(u => u.AttrValueId == captureValue.Value.TargeAttrValueId).CustomAttrValue = captureValue.Value.CustomName;
                                    this.SkuPropertyList.FirstOrDefault(u => u.AttrValueId == captureValue.Value.TargeAttrValueId).CustomImage = AliProductImage.Create(captureValue.Value.CustomImageUrl);
                                }
                            }
                        }
                    }
                    // Only rows still at supply price 0 with at least one property are priced, so
                    // rows with a price keep it.
                    foreach (var item in this.SkuPriceList)
                    {
                        if (item.SupplyPrice == 0 && item.SkuPropertyList.IsEmptyAndGreaterThanZero())
                        {
                            var SkuPropertys = new List<string>();
                            foreach (var skuProperty in item.SkuPropertyList)
                            {
                                // Each matched value's Val is split on commas into source value
                                // names, and these are collected for the row.
                                if (captureValues.Contains(p => p.Value.TargeAttrValueId == skuProperty.AttrValueId))
                                    SkuPropertys.AddRange(captureValues.FirstOrDefault(p => p.Value.TargeAttrValueId == skuProperty.AttrValueId).Val.Split(','));
                            }
                            if (this.Product.CaptureMappingInfo.SourceProductInfo.PriceSkuList != null)
                            {
                                foreach (var baseSku in this.Product.CaptureMappingInfo.SourceProductInfo.PriceSkuList)
                                {
                                    // A source SKU matches when it has the same number of
                                    // properties as names collected and every one of its value
                                    // names is among them.
                                    if (SkuPropertys.Count() == baseSku.SkuPropertyList.Count())
                                    {
                                        var forIf = true;
                                        foreach (var price in baseSku.SkuPropertyList)
                                        {
                                            if (!SkuPropertys.Contains(price.PropertyValueName))
                                            {
                                                forIf = false;
                                                break;
                                            }
                                        }
                                        if (forIf)
                                        {
                                            // Uses the source Price, or ActivityPrice when Price
                                            // is 0. The amount is converted from USD into the
                                            // shop's currency and rounded to 2 places. Every
                                            // matching source SKU overwrites the result, so the
                                            // last match wins.
                                            item.SupplyPrice = RateHelper.Current.GetRateConverPrice(baseSku.Price == 0 ? baseSku.ActivityPrice : baseSku.Price, "USD", _currentShop.Currency).ToRound(2);
                                        }
                                    }
                                }
                            }
                        }

                    }
                }
            }
        }
    }
}
