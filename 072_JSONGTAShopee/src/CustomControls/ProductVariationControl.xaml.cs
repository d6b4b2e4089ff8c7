/*
 * Edits the one or two variation specs of a product and the combinations generated from them, and
 * also provides image tools and per-list text search for the spec values. Every edit that replaces
 * VariationAttrs runs OnSkuAttrChanged, which sets the two name-enable flags and rebuilds
 * Variations as the cross product of the spec values. While rebuilding, it copies stock, price,
 * SKU and IDs over from matching old rows. The image buttons and bulk dialogs only change the
 * CustomImage or Value of existing spec-one values, and most of them do not trigger a rebuild. The
 * two search panels each keep a list of matching text boxes, a cursor and direction flags.
 * Changing the search text or the Product resets these.
 */
using JSON.GTA.BasicLibrary;
using JSON.GTA.ControlLibrary;
using JSON.GTA.ControlLibrary.MelroDex;
using JSON.GTA.Entity;
using JSON.GTA.Shopee.BLL;
using JSON.GTA.Shopee.Entity;
using JSON.GTA.Shopee.ViewModel;
using JSON.GTA.Utilities;
using JSON.GTA.Controls;
using JSON.GTA.CaptureData.Controls;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Web;
using System.IO;
using System.Windows.Media;
using JSON.GTA.BLL;
namespace JSON.GTA.Shopee.CustomControls
{
    /// <summary>
    /// ProductVariationControl.xaml 的交互逻辑
    /// </summary>
    public partial class ProductVariationControl : UserControl, INotifyPropertyChanged
    {
        /// <summary>
        /// Raised for CurrentIndex, TatolIndex, CurrentIndex2 and TatolIndex2, which are plain CLR
        /// properties and so need this event for their bindings to update.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Does nothing when no handler is attached, so setting the counters before any binding
        /// exists is harmless.
        /// </summary>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        /// <summary>
        /// Text boxes in listView whose text contains txtSearch1's text. setSearchItems empties and
        /// refills this list on every Previous or Next click, so `index` always refers to the
        /// latest result.
        /// </summary>
        private List<TextBox> values = new List<TextBox>();
        /// <summary>
        /// The same match list for listView2 and txtSearch2, rebuilt by setSearchItems2.
        /// </summary>
        private List<TextBox> values2 = new List<TextBox>();
        /// <summary>
        /// True only inside the swap in Variation_Drop. OnSkuAttrChanged returns at once while it
        /// is set, so any rebuild raised mid-swap (for example through VariationValue_TextChanged
        /// on a bound text box) cannot see two values that are only half exchanged.
        /// </summary>
        bool IsDroping = false;
        public ProductVariationControl()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Used only to show and hide the wait message around the image uploads in the translate
        /// and pretty-picture actions.
        /// </summary>
        public static readonly DependencyProperty ViewModelProperty =
            DependencyProperty.Register("ViewModel", typeof(ProductViewModel), typeof(ProductVariationControl));
        public ProductViewModel ViewModel
        {
            get { return (ProductViewModel)GetValue(ViewModelProperty); }
            set { SetValue(ViewModelProperty, value); }
        }

        /// <summary>
        /// Besides holding the product, it supplies GetImages to the add-images dialog. A new value
        /// resets both search panels through ProductChange.
        /// </summary>
        public static readonly DependencyProperty ProductProperty =
            DependencyProperty.Register("Product", typeof(ShopeeProduct), typeof(ProductVariationControl),
            new PropertyMetadata(ProductChange));
        public ShopeeProduct Product
        {
            get { return (ShopeeProduct)GetValue(ProductProperty); }
            set { SetValue(ProductProperty, value); }
        }
        /// <summary>
        /// Resets only the search counters and cursors. VariationAttrs and Variations are left to
        /// whoever sets the product.
        /// </summary>
        static void ProductChange(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var productControl = d as ProductVariationControl;
            productControl.setClear();
            productControl.setClear2();
        }

        /// <summary>
        /// The generated combination rows. There is no change callback, so setting this never
        /// triggers anything. OnSkuAttrChanged writes it, and ClearAllVariation1_Click nulls it.
        /// </summary>
        public static readonly DependencyProperty VariationsProperty =
            DependencyProperty.Register("Variations", typeof(ReadOnlyCollection<ShopeeVariation>), typeof(ProductVariationControl));

        public ReadOnlyCollection<ShopeeVariation> Variations
        {
            get { return (ReadOnlyCollection<ShopeeVariation>)GetValue(VariationsProperty); }
            set { SetValue(VariationsProperty, value); }
        }

        /// <summary>
        /// Index 0 is spec one and index 1 is spec two. A change only fires OnSkuAttrChanged when a
        /// different collection instance is set, because ReadOnlyCollection compares by reference.
        /// That is why every handler builds a new ReadOnlyCollection, even when it only edits
        /// Values of an attribute it already had.
        /// </summary>
        public static readonly DependencyProperty VariationAttrsProperty =
            DependencyProperty.Register("VariationAttrs", typeof(ReadOnlyCollection<ShopeeVariationAttr>), typeof(ProductVariationControl),
            new PropertyMetadata(OnSkuAttrChanged));

        public ReadOnlyCollection<ShopeeVariationAttr> VariationAttrs
        {
            get { return (ReadOnlyCollection<ShopeeVariationAttr>)GetValue(VariationAttrsProperty); }
            set { SetValue(VariationAttrsProperty, value); }
        }


        /// <summary>
        /// Forwards the static dependency-property callback to the virtual instance method with the
        /// new collection, or null.
        /// </summary>
        private static void OnSkuAttrChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as ProductVariationControl).OnSkuAttrChanged(e.NewValue as ReadOnlyCollection<ShopeeVariationAttr>);
        }

        /// <summary>
        /// Bound flag that allows editing the spec-one name. OnSkuAttrChanged keeps it true
        /// whenever VariationAttrs is non-null.
        /// </summary>
        public static readonly DependencyProperty IsEnabledVariationName1Property =
            DependencyProperty.Register("IsEnabledVariationName1", typeof(bool), typeof(ProductVariationControl), new PropertyMetadata(false));
        public bool IsEnabledVariationName1
        {
            get { return (bool)GetValue(IsEnabledVariationName1Property); }
            set { SetValue(IsEnabledVariationName1Property, value); }
        }

        /// <summary>
        /// Allows editing the spec-two name. It is true only when more than one attribute exists.
        /// </summary>
        public static readonly DependencyProperty IsEnabledVariationName2Property =
            DependencyProperty.Register("IsEnabledVariationName2", typeof(bool), typeof(ProductVariationControl), new PropertyMetadata(false));
        public bool IsEnabledVariationName2
        {
            get { return (bool)GetValue(IsEnabledVariationName2Property); }
            set { SetValue(IsEnabledVariationName2Property, value); }
        }

        /// <summary>
        /// Single place that turns the attribute list into combination rows. It is called by the
        /// property callback, by every TextChanged of a spec value, and by SelectPropertys_Click
        /// after it edits an attribute in place.
        /// </summary>
        public virtual void OnSkuAttrChanged(ReadOnlyCollection<ShopeeVariationAttr> newValue)
        {
            if (IsDroping)
            {
                return;
            }
            #region
            // Example: one attribute gives name 1 enabled and name 2 disabled; two attributes give
            // both enabled; null gives both disabled.
            if (newValue != null)
            {
                // SetCurrentValue changes the value without removing any binding set on these
                // properties, unlike SetValue.
                this.SetCurrentValue(IsEnabledVariationName1Property, true);
                if (newValue.Count > 1)
                {
                    this.SetCurrentValue(IsEnabledVariationName2Property, true);
                }
                else
                {
                    this.SetCurrentValue(IsEnabledVariationName2Property, false);
                }
            }
            else
            {
                this.SetCurrentValue(IsEnabledVariationName1Property, false);
                this.SetCurrentValue(IsEnabledVariationName2Property, false);
            }
            #endregion

            #region
            // A null list only updates the flags above. Variations is kept as is, which is why
            // ClearAllVariation1_Click clears it on its own.
            if (newValue != null)
            {
                // The old rows are read before being replaced, so their data can move onto the
                // matching new rows.
                var variations = Variations;
                var newSkus = new List<ShopeeVariation>();
                // Reads the VariationAttrs property rather than newValue. Inside the property
                // callback the two are already the same instance.
                ProductVariationControl.run(VariationAttrs.Select(v => v.Values).ToList(), newSkus);
                if (variations != null && variations.Any())
                {
                    foreach (var item in newSkus)
                    {
                        // A row is carried over when both values still match. If not, the OldValue
                        // of one side is tried while the other side keeps its current value. This
                        // lets a row survive the renaming of one of its values, but not of both at
                        // once.
                        var sku = variations.FirstOrDefault(s => s.VariationValue1 == item.VariationValue1 && s.VariationValue2 == item.VariationValue2);
                        if (sku == null)
                        {
                            if (!string.IsNullOrWhiteSpace(item.OldValue1))
                            {
                                sku = variations.FirstOrDefault(s => s.VariationValue1 == item.OldValue1 && s.VariationValue2 == item.VariationValue2);
                            }
                            if (!string.IsNullOrWhiteSpace(item.OldValue2) && sku == null)
                            {
                                sku = variations.FirstOrDefault(s => s.VariationValue1 == item.VariationValue1 && s.VariationValue2 == item.OldValue2);
                            }
                        }
                        // Copying VariationId and the online timestamps keeps an existing row tied
                        // to its earlier record instead of turning it into a new one.
                        if (sku != null)
                        {
                            item.Stock = sku.Stock;
                            item.Sku = sku.Sku;
                            item.Price = sku.Price;
                            item.Name = sku.Name;
                            item.OnlineCreateTime = sku.OnlineCreateTime;
                            item.OnlineUpdateTime = sku.OnlineUpdateTime;
                            item.Status = sku.Status;
                            item.VariationId = sku.VariationId;
                            continue;
                        }
                        else
                        {
                            // A combination with no earlier row takes the first old row's stock
                            // and price as defaults. Its SKU, name and ID stay empty.
                            item.Stock = variations.ElementAt(0).Stock;
                            item.Price = variations.ElementAt(0).Price;
                        }
                    }
                }
                // When there were no old rows, the new rows carry only their value pairs.
                this.SetCurrentValue(VariationsProperty, new ReadOnlyCollection<ShopeeVariation>(newSkus));
            }
            #endregion
        }

        /// <summary>
        /// Builds the cross product of the dimensions that pass IsEmptyAndGreaterThanZero. For
        /// example, [S, M] × [Red, Blue, Green] yields six rows in the order S/Red, S/Blue,
        /// S/Green, M/Red, M/Blue, M/Green. Each row also records both values' OldValue for the
        /// matching in OnSkuAttrChanged.
        /// </summary>
        public static void run(List<ReadOnlyCollection<VariationValue>> dimvalue, List<ShopeeVariation> result)
        {
            var t = dimvalue.Where(s => s.IsEmptyAndGreaterThanZero()).ToArray();
            // With one dimension, each value becomes a row with no second value.
            if (t.Length == 1)
            {
                foreach (var dimv in t[0])
                {
                    result.Add(new ShopeeVariation()
                    {
                        VariationValue1 = dimv.Value,
                        OldValue1 = dimv.OldValue
                    });
                }
            }
            else if (t.Count() == 2)
            {
                foreach (var dimv in t[0])
                {
                    foreach (var dimv2 in t[1])
                    {
                        result.Add(new ShopeeVariation()
                        {
                            VariationValue1 = dimv.Value,
                            OldValue1 = dimv.OldValue,
                            VariationValue2 = dimv2.Value,
                            OldValue2 = dimv2.OldValue,
                        });
                    }
                }
            }
            else
            {
                // Three or more dimensions show a message and add nothing. Zero dimensions add
                // nothing without a message.
                if (t.Count() > 2)
                    MessageBoxHelper.ShowMessage("规格超出两项！");
                return;
            }
        }
        /// <summary>
        /// 在变量1中添加变量
        /// </summary>
        private void AddVariation1_Click(object sender, RoutedEventArgs e)
        {
            // Uses the combination count from before this click, so it blocks only once 51 or more
            // rows already exist.
            if (this.Variations?.Count > 50)
            {
                MessageBoxHelper.ShowMessage("组合规格数量不能超过50个！");
                return;
            }
            // The attribute objects are carried into a new list, so the new collection instance
            // makes the property callback run.
            var newValue = new List<ShopeeVariationAttr>();
            if (VariationAttrs.IsEmptyAndGreaterThanZero())
            {
                newValue.AddRange(VariationAttrs);
                var values = new List<VariationValue>();
                values.AddRange(newValue[0].Values);
                // An empty placeholder value gives the user a new row to type into.
                values.Add(new VariationValue() { Value = string.Empty });
                newValue[0].Values = new ReadOnlyCollection<VariationValue>(values.ToArray());
            }
            else
            {
                // With no attributes yet, this creates spec one holding a single empty value.
                newValue.Add(new ShopeeVariationAttr()
                {
                    Values = new ReadOnlyCollection<VariationValue>(new VariationValue[]
                    {
                        new VariationValue() { Value = string.Empty }
                    })
                }
                );
            }
            this.SetCurrentValue(VariationAttrsProperty, new ReadOnlyCollection<ShopeeVariationAttr>(newValue));
        }
        /// <summary>
        /// 清空变量1中添加变量
        /// </summary>
        private void ClearAllVariation1_Click(object sender, RoutedEventArgs e)
        {
            // Clearing spec one removes index 0. If spec two exists, it moves into the first
            // position and becomes spec one.
            if (VariationAttrs.IsEmptyAndGreaterThanZero())
            {
                if (MessageBoxHelper.ConfirmYesNo("确定清空规格一所有数据？"))
                {
                    var newValue = new List<ShopeeVariationAttr>(VariationAttrs);
                    newValue.RemoveAt(0);
                    if (newValue.Any())
                    {
                        this.SetCurrentValue(VariationAttrsProperty, new ReadOnlyCollection<ShopeeVariationAttr>(newValue));
                    }
                    else
                    {
                        // Variations must be nulled here as well, because a null VariationAttrs
                        // only updates the enable flags in OnSkuAttrChanged.
                        this.SetCurrentValue(VariationAttrsProperty, null);
                        this.SetCurrentValue(VariationsProperty, null);
                    }
                }
            }
        }

        private void DeleteItem_Click(object sender, RoutedEventArgs e)
        {
            // Each delete button's Tag holds the VariationValue it belongs to. If that value is no
            // longer in the list, Remove leaves the list unchanged.
            var item = ((Button)sender).Tag as VariationValue;
            var newValue = new List<ShopeeVariationAttr>(VariationAttrs);
            var values = new List<VariationValue>(newValue[0].Values);
            values.Remove(item);
            if (values.Any())
            {
                newValue[0].Values = new ReadOnlyCollection<VariationValue>(values.ToArray());
            }
            else
            {
                // Deleting the last value of spec one drops the whole attribute, so any spec two
                // shifts to index 0.
                newValue.RemoveAt(0);
            }
            if (newValue.Any())
            {
                this.SetCurrentValue(VariationAttrsProperty, new ReadOnlyCollection<ShopeeVariationAttr>(newValue));
            }
            else
            {
                // Only the enable flags react to null. Unlike ClearAllVariation1_Click, this path
                // does not touch Variations.
                this.SetCurrentValue(VariationAttrsProperty, null);
            }
        }

        private void DeleteItem2_Click(object sender, RoutedEventArgs e)
        {
            // Same as DeleteItem_Click, but for index 1.
            var item = ((Button)sender).Tag as VariationValue;
            var newValue = new List<ShopeeVariationAttr>(VariationAttrs);
            var values = new List<VariationValue>(newValue[1].Values);
            values.Remove(item);
            if (values.Any())
            {
                newValue[1].Values = new ReadOnlyCollection<VariationValue>(values.ToArray());
            }
            else
            {
                // Removing the last spec-two value leaves only spec one. The new collection
                // triggers a rebuild with one dimension.
                newValue.RemoveAt(1);
            }
            this.SetCurrentValue(VariationAttrsProperty, new ReadOnlyCollection<ShopeeVariationAttr>(newValue));
        }

        /// <summary>
        /// 在变量2中添加变量
        /// </summary>
        private void AddVariation2_Click(object sender, RoutedEventArgs e)
        {
            // Uses the same row-count guard as AddVariation1_Click.
            if (this.Variations?.Count > 50)
            {
                MessageBoxHelper.ShowMessage("组合规格数量不能超过50个！");
                return;
            }
            var newValue = new List<ShopeeVariationAttr>();
            if (VariationAttrs != null)
            {
                newValue.AddRange(VariationAttrs);
                // With two attributes, a placeholder is appended to spec two. With one, spec two
                // is created after it.
                if (VariationAttrs.Count() == 2)
                {
                    var values = new List<VariationValue>();
                    values.AddRange(newValue[1].Values);
                    values.Add(new VariationValue() { Value = string.Empty });
                    newValue[1].Values = new ReadOnlyCollection<VariationValue>(values.ToArray());
                }
                else
                {
                    newValue.Add(new ShopeeVariationAttr()
                    {
                        Values = new ReadOnlyCollection<VariationValue>(new VariationValue[]
                        {
                            new VariationValue() { Value = string.Empty }
                        })
                    }
                    );
                }
            }
            else
            {
                // With no attributes, both specs are created, so the new spec-two entry really
                // sits at index 1. The spec-one placeholder fails the IsEmptyAndGreaterThanZero
                // filter in run only if that check rejects it.
                newValue.Add(new ShopeeVariationAttr()
                {
                    Values = new ReadOnlyCollection<VariationValue>(new VariationValue[]
                    {
                        new VariationValue() { Value = string.Empty }
                    })
                }
                );

                newValue.Add(new ShopeeVariationAttr()
                {
                    Values = new ReadOnlyCollection<VariationValue>(new VariationValue[]
                    {
                        new VariationValue() { Value = string.Empty }
                    })
                }
                );
            }
            this.SetCurrentValue(VariationAttrsProperty, new ReadOnlyCollection<ShopeeVariationAttr>(newValue));
        }
        /// <summary>
        /// 清空变量2中添加变量
        /// </summary>
        private void ClearAllVariation2_Click(object sender, RoutedEventArgs e)
        {
            // After confirmation, spec two is removed when present. A single-attribute list is set
            // again as a new instance, which still reruns the rebuild.
            if (VariationAttrs != null)
            {
                if (MessageBoxHelper.ConfirmYesNo("确定清空规格二所有数据？"))
                {
                    var newValue = new List<ShopeeVariationAttr>(VariationAttrs);
                    if (newValue?.Count > 1)
                    {
                        newValue.RemoveAt(1);
                    }
                    this.SetCurrentValue(VariationAttrsProperty, new ReadOnlyCollection<ShopeeVariationAttr>(newValue));
                }
            }
        }
        /// <summary>
        /// 文本值更改后的方法
        /// </summary>
        private void VariationValue_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Rebuilds the combinations on every text change, so value renames are reflected in
            // Variations straight away.
            this.OnSkuAttrChanged(this.VariationAttrs);
        }

        /// <summary>
        /// The host handles the actual image picking. The control reads only the first image it
        /// returns.
        /// </summary>
        public event EventHandler<SelectImageEventArgs> SelectImage;

        /// <summary>
        /// Returns null when no handler is attached, when the handler cancels, or when it sets no
        /// images.
        /// </summary>
        private string OnSelectImages(SelectImageType type)
        {
            if (this.SelectImage != null)
            {
                var e = new SelectImageEventArgs(type);
                this.SelectImage(this, e);
                if (!e.Cancel && e.Images != null)
                {
                    return e.Images.FirstOrDefault();
                }
            }
            return null;
        }

        /// <summary>
        /// The image goes onto the button's Tag value. When readImgName is checked, the DataContext
        /// value is renamed to the file name without its extension and URL-decoded, so
        /// "red%20cap.jpg" becomes "red cap".
        /// </summary>
        private void selectLocalImage_Click(object sender, RoutedEventArgs e)
        {
            var button = (ImageButton)sender;
            var item = (VariationValue)button.Tag;
            var image = this.OnSelectImages(SelectImageType.Local);
            if (!string.IsNullOrWhiteSpace(image))
            {
                if (readImgName.IsChecked.Value)
                {
                    ((VariationValue)button.DataContext).Value = HttpUtility.UrlDecode(Path.GetFileNameWithoutExtension(image));
                }
                item.CustomImage = new ShopeeProImage(image);
            }
        }

        /// <summary>
        /// Web images never rename the value, only set its image.
        /// </summary>
        private void selectOnlineImage_Click(object sender, RoutedEventArgs e)
        {
            var button = (ImageButton)sender;
            var item = (VariationValue)button.Tag;
            var image = this.OnSelectImages(SelectImageType.Web);
            if (!string.IsNullOrWhiteSpace(image))
            {
                item.CustomImage = new ShopeeProImage(image);
            }
        }

        /// <summary>
        /// Clears the image only. The value text and the combinations stay as they are.
        /// </summary>
        private void removeImage_Click(object sender, RoutedEventArgs e)
        {
            var button = (ImageButton)sender;
            var item = (VariationValue)button.Tag;
            item.CustomImage = null;
        }

        /// <summary>
        /// Starts a move drag that carries the image's Tag (a VariationValue). WPF wraps it in a
        /// data object keyed by its type, which is how Image_Drop finds it again.
        /// </summary>
        private void Image_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ButtonState == MouseButtonState.Pressed)
            {
                JSON.GTA.Controls.Image image = sender as JSON.GTA.Controls.Image;
                if (image.Tag != null)
                {
                    DragDrop.DoDragDrop(image, image.Tag, DragDropEffects.Move);
                }
            }
        }

        /// <summary>
        /// Swaps only CustomImage between the dragged value and the value under the drop target.
        /// Dropping onto itself, or dragging data that is not a VariationValue, does nothing.
        /// </summary>
        private void Image_Drop(object sender, DragEventArgs e)
        {
            VariationValue old = null;
            VariationValue vmodel = e.Data.GetData(typeof(VariationValue)) as VariationValue;
            JSON.GTA.Controls.Image image = sender as JSON.GTA.Controls.Image;

            if (image.DataContext is VariationValue)
            {
                old = image.DataContext as VariationValue;
            }

            if (vmodel != null && old != null && vmodel != old)
            {
                var oldImage = old.CustomImage;
                old.CustomImage = vmodel.CustomImage;
                vmodel.CustomImage = oldImage;
            }
        }
        /// <summary>
        /// A watermark is allowed only for images whose completed URI is an absolute file URI. Web
        /// URIs and URIs that do not parse both uncheck the box after showing a message.
        /// </summary>
        private void waterMark_Checked(object sender, RoutedEventArgs e)
        {
            CheckBox cb = (CheckBox)sender;
            ShopeeProImage image = cb.Tag as ShopeeProImage;
            if (cb.IsChecked == true && image != null)
            {
                Uri uri;
                if (Uri.TryCreate(StringUtility.CompletionUri(image.ImageUri), UriKind.Absolute, out uri))
                {
                    if (!uri.IsFile)
                    {
                        MessageBoxHelper.ShowMessage("网络图片不能添加水印！");
                        cb.IsChecked = false;
                        return;
                    }
                }
                else
                {
                    MessageBoxHelper.ShowMessage("无效的图片地址，不能加水印");
                    cb.IsChecked = false;
                }
            }
        }

        /// <summary>
        /// 多图上传方法
        /// </summary>
        private void AddImages_Click(object sender, RoutedEventArgs e)
        {
            // The dialog receives the number of spec-one values. Its chosen URLs fill only the
            // spec-one values that have no image yet, in list order, and filling stops when either
            // the URLs or those values run out. Example: 5 values, 2 already with images, and 4
            // URLs chosen; the first 3 URLs go to the 3 empty values and the 4th is ignored.
            if (VariationAttrs.IsEmptyAndGreaterThanZero() && VariationAttrs[0].Values.IsEmptyAndGreaterThanZero())
            {
                var sa = new NewAddImages(this.Product.GetImages, AppContext.CurrentShop, VariationAttrs[0].Values.Count);
                var dialogResult = sa.ShowDialog();
                if (dialogResult == true)
                {
                    var urls = sa.ImageUrls;
                    //符合添加的
                    var amimages = VariationAttrs[0].Values.Where(v => v.CustomImage == null || string.IsNullOrWhiteSpace(v.CustomImage.ImageUri)).ToArray();

                    if (amimages != null && amimages.Any())
                    {
                        for (var i = 0; i < urls.Length; i++)
                        {
                            if (amimages.Length == i)
                            {
                                break;
                            }
                            amimages[i].CustomImage = new ShopeeProImage(StringUtility.ConvertLocalUrl(urls[i]));
                            // Same renaming as the local image button: the file name without
                            // extension, URL-decoded.
                            if (readImgName.IsChecked.Value)
                            {
                                amimages[i].Value = HttpUtility.UrlDecode(Path.GetFileNameWithoutExtension(urls[i]));
                            }
                        }
                    }
                }
            }
            else
            {
                MessageBoxHelper.ShowMessage("规格值为空");
            }
        }

        /// <summary>
        /// 删除图片的方法
        /// </summary>
        private void RemoveImages_Click(object sender, RoutedEventArgs e)
        {
            // Removes every spec-one image. Spec-two values are not touched.
            if (VariationAttrs != null && VariationAttrs.Any())
            {
                foreach (var item in VariationAttrs[0].Values)
                {
                    item.CustomImage = null;
                }
            }
        }


        /// <summary>
        /// The Hyperlink's Tag is the attribute to fill. A null Tag means a new attribute is
        /// created first and then filled from the common-property dialog.
        /// </summary>
        private void SelectPropertys_Click(object sender, RoutedEventArgs e)
        {
            if (this.Variations?.Count > 50)
            {
                MessageBoxHelper.ShowMessage("组合规格数量不能超过50个！");
                return;
            }

            var variationAttr = (sender as Hyperlink).Tag as ShopeeVariationAttr;

            if (variationAttr == null)
            {
                if (VariationAttrs?.Any() == true)
                {
                    var newValue = new List<ShopeeVariationAttr>();
                    newValue.AddRange(VariationAttrs);
                    newValue.Add(new ShopeeVariationAttr()
                    {
                        Values = new ReadOnlyCollection<VariationValue>(new VariationValue[]
                        {
                            new VariationValue() { Value = string.Empty }
                        })
                    }
                    );
                    this.SetCurrentValue(VariationAttrsProperty, new ReadOnlyCollection<ShopeeVariationAttr>(newValue));
                    // The property is read again after SetCurrentValue, so index 1 here is in the
                    // new collection. With one earlier attribute, that is the attribute just
                    // added.
                    variationAttr = VariationAttrs[1];
                }
                else
                {
                    var newValue = new List<ShopeeVariationAttr>();
                    newValue.Add(new ShopeeVariationAttr()
                    {
                        Values = new ReadOnlyCollection<VariationValue>(new VariationValue[]
                        {
                            new VariationValue() { Value = string.Empty }
                        })
                    }
                    );
                    this.SetCurrentValue(VariationAttrsProperty, new ReadOnlyCollection<ShopeeVariationAttr>(newValue));
                    variationAttr = VariationAttrs[0];
                }
            }
            // The dialog opens with the current name. The chosen name is applied only if the
            // attribute had none.
            var spcw = new SelectCommonProperty(variationAttr.Name);
            var dialogResult = spcw.ShowDialog();
            if (dialogResult == true)
            {
                if (string.IsNullOrWhiteSpace(variationAttr.Name))
                {
                    variationAttr.Name = spcw.PropertyName;
                }
                var VariationAttrsResults = new List<VariationValue>();
                // Merge rule: blank existing values are dropped, non-blank ones are kept in order,
                // and dialog values are appended unless an existing value matches after
                // upper-casing both. Example: existing "Red" and "" with dialog values "red" and
                // "Blue" give "Red", "Blue".
                if (variationAttr.Values?.Any() == true)
                {
                    VariationAttrsResults.AddRange(variationAttr.Values.Where(s => !string.IsNullOrWhiteSpace(s.Value)));
                    foreach (var item in spcw.Values)
                    {
                        if (!variationAttr.Values.Contains(s => s.Value?.ToUpper() == item.ToUpper()))
                        {
                            VariationAttrsResults.Add(new VariationValue() { Value = item });
                        }
                    }
                }
                else
                {

                    foreach (var item in spcw.Values)
                    {
                        VariationAttrsResults.Add(new VariationValue() { Value = item });
                    }
                }
                // Setting Values on an existing attribute does not replace the VariationAttrs
                // collection, so the property callback will not fire. The rebuild must be called
                // explicitly.
                variationAttr.Values = new ReadOnlyCollection<VariationValue>(VariationAttrsResults);
                this.OnSkuAttrChanged(this.VariationAttrs);
                // Checked after the rebuild, so this only warns. The rows are already generated.
                if (this.Variations?.Count > 50)
                {
                    MessageBoxHelper.ShowMessage("组合规格数量不能超过50个！");
                }
            }
        }

        /// <summary>
        /// Unlike Image_Drop, this exchanges both the text and the image of two spec values. The
        /// rebuild is suppressed during the exchange, and this handler does not run it afterwards.
        /// </summary>
        private void Variation_Drop(object sender, DragEventArgs e)
        {
            VariationValue old = null;
            VariationValue vmodel = e.Data.GetData(typeof(VariationValue)) as VariationValue;
            ImageButton image = sender as ImageButton;

            if (image.DataContext is VariationValue)
            {
                old = image.DataContext as VariationValue;
            }

            if (vmodel != null && old != null && vmodel != old)
            {
                IsDroping = true;
                // A copy keeps old's text and image, because old is overwritten before vmodel
                // receives them.
                var oldCopy = new VariationValue()
                {
                    CustomImage = old.CustomImage,
                    Value = old.Value
                };
                old.CustomImage = vmodel.CustomImage;
                old.Value = vmodel.Value;
                vmodel.Value = oldCopy.Value;
                vmodel.CustomImage = oldCopy.CustomImage;
                IsDroping = false;

            }
        }

        /// <summary>
        /// Hooked on the preview event so the drag starts before the button's own click handling
        /// takes the mouse. The Tag is the data, as in Image_MouseDown.
        /// </summary>
        private void ImageButton_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ButtonState == MouseButtonState.Pressed)
            {
                ImageButton button = (ImageButton)sender;
                if (button.Tag != null)
                {
                    DragDrop.DoDragDrop(button, button.Tag, DragDropEffects.Move);
                }
            }
        }

        /// <summary>
        /// 回车跳到下一个文本框
        /// </summary>
        private void TextBox_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Enter moves focus to the next TextBox that follows this one in depth-first order
            // under the container three levels above its Grid parent. On the last box nothing
            // happens.
            if (e.Key == Key.Return)
            {
                bool focusNext = false;
                TextBox textBox = sender as TextBox;
                // Expects the text box's direct parent to be a Grid, and the fixed number of
                // parent steps must match the item template.
                DependencyObject container = VisualTreeHelper.GetParent(VisualTreeHelper.GetParent(VisualTreeHelper.GetParent(textBox) as Grid));
                foreach (var item in this.FindChildren<TextBox>(container))
                {
                    if (focusNext)
                    {
                        item.Focus();
                        item.SelectionStart = item.Text.Length;
                        item.SelectAll();
                        focusNext = false;
                    }
                    else if (item == textBox)
                    {
                        // The flag makes the box right after the sender get focus. It is reset at
                        // once so that only one box is focused.
                        focusNext = true;
                    }
                }
            }
        }

        /// <summary>
        /// 查找可视树中指定类型的所有子元素
        /// </summary>
        public IEnumerable<T> FindChildren<T>(DependencyObject parent) where T : class
        {
            int count = VisualTreeHelper.GetChildrenCount(parent);
            if (count > 0)
            {
                for (int i = 0; i < count; i++)
                {
                    var child = VisualTreeHelper.GetChild(parent, i);
                    var t = child as T;
                    if (t != null)
                    {
                        yield return t;
                    }
                    foreach (var item in this.FindChildren<T>(child))
                    {
                        yield return item;
                    }
                }
            }
        }

        private void ModifyingSpecificationName_Click(object sender, RoutedEventArgs e)
        {
            // The button's Tag is "1" or "2" and chooses spec one or spec two. Any other tag
            // leaves the list empty and shows the empty message.
            string stag = (sender as Button).Tag.ToString();
            List<string> values = new List<string>();

            if (stag == "1" && VariationAttrs.IsEmptyAndGreaterThanZero())
            {
                if (VariationAttrs[0].Values.IsEmptyAndGreaterThanZero())
                {
                    foreach (var item in VariationAttrs[0].Values)
                    {
                        values.Add(item.Value);
                    }
                }
            }
            else if (stag == "2" && VariationAttrs.IsEmptyAndGreaterThanZero() && VariationAttrs.Count > 1 && VariationAttrs[1].Values.IsEmptyAndGreaterThanZero())
            {
                foreach (var item in VariationAttrs[1].Values)
                {
                    values.Add(item.Value);
                }
            }

            if (values.IsEmptyAndGreaterThanZero())
            {
                // The dialog gets the current texts. Its ContentText results are written back by
                // position, so the dialog must return at least as many entries as there are
                // values.
                BatchUpdate batchUpdate = new BatchUpdate(values, values, false);
                var dialogResult = batchUpdate.ShowDialog();
                if (dialogResult == true)
                {
                    var ContentTexts = batchUpdate.ContentText;
                    int index = 0;
                    if (stag == "1")
                    {
                        foreach (var item in VariationAttrs[0].Values)
                        {
                            item.Value = ContentTexts[index];
                            index++;
                        }
                    }
                    else if (stag == "2")
                    {
                        foreach (var item in VariationAttrs[1].Values)
                        {
                            item.Value = ContentTexts[index];
                            index++;
                        }
                    }
                }
            }
            else
            {
                MessageBoxHelper.ShowMessage("规格值为空");
            }
        }

        /// <summary>
        /// 全部翻译按钮
        /// </summary>
        private void TranslationAllImage_Click(object sender, RoutedEventArgs e)
        {
            // Uploads the distinct spec-one image URIs on a worker thread. The result maps each
            // original URI to its uploaded URL. The translate dialog is then opened on the UI
            // dispatcher, and its callback replaces each spec-one image whose uploaded URL has a
            // Translate result.
            var shopeePros = new List<string>();
            if (VariationAttrs.IsEmptyAndGreaterThanZero() && VariationAttrs[0].Values.IsEmptyAndGreaterThanZero())
            {
                foreach (var item in VariationAttrs[0].Values)
                {
                    if (!string.IsNullOrWhiteSpace(item.CustomImage?.ImageUri) && !shopeePros.Contains(item.CustomImage.ImageUri))
                    {
                        shopeePros.Add(item.CustomImage.ImageUri);
                    }
                }
            }
            if (shopeePros.IsEmptyAndGreaterThanZero())
            {
                this.ViewModel.ViewModelWaitMessage(true, "正在加载图片....");
                ThreadProxy.Execute(() => ProductBLL.CreateInstance(AppContext.CurrentShop).UploadImage(AppContext.CurrentShop, shopeePros), callbackMethod =>
                {
                    this.ViewModel.ViewModelWaitMessage(false, "");
                    if (callbackMethod.HasError)
                    {
                        MessageBoxHelper.ShowMessage(callbackMethod.Error.Message);
                        return;
                    }
                    // Only the uploaded URLs go to the dialog, under the zh key. The dictionary is
                    // kept to map them back to the original URIs.
                    var Images = callbackMethod.Result as Dictionary<string, string>;
                    Dictionary<LanguagesEnum, string[]> dictionary = new Dictionary<LanguagesEnum, string[]>();
                    dictionary.Add(LanguagesEnum.zh, Images.Select(o => o.Value).ToArray());
                    Application.Current.Dispatcher.Invoke(new Action(() =>
                   {
                       var SelectTranslateImages = new SelectTranslateImages(dictionary, JSON.GTA.API.Contract.ShopType.Shopee, (datas) =>
                       {
                           foreach (var item in VariationAttrs[0].Values)
                           {
                               if (!string.IsNullOrWhiteSpace(item.CustomImage?.ImageUri))
                               {
                                   // An image is replaced only if a Translate entry with a
                                   // non-blank translated URL exists for its uploaded URL. Other
                                   // images keep their URI.
                                   if (!string.IsNullOrWhiteSpace(datas.FirstOrDefault(o => o.InitialImagesUrl == Images[item.CustomImage?.ImageUri] && o.Type == ImagesDataType.Translate)?.TranslatedImagesUrl))
                                   {
                                       item.CustomImage = new ShopeeProImage(datas.FirstOrDefault(o => o.InitialImagesUrl == Images[item.CustomImage?.ImageUri] && o.Type == ImagesDataType.Translate).TranslatedImagesUrl);
                                   }
                               }
                           }
                       });
                       var dialogResult = SelectTranslateImages.ShowDialog();
                       if (dialogResult == true)
                       {
                           MessageBoxHelper.ShowMessage("翻译完成");
                           AppContext.ReadData();
                       }
                   }));
                }, null);
            }
            else
            {
                MessageBoxHelper.ShowMessage("图片为空");
            }
        }
        /// <summary>
        /// 全部编辑按钮
        /// </summary>
        private void CompileAllImage_Click(object sender, RoutedEventArgs e)
        {
            // Collects spec-one image URIs without repeats. The dialog opens even when none were
            // found.
            var imgs = new List<EditImageInfoModel>();
            if (VariationAttrs.IsEmptyAndGreaterThanZero() && VariationAttrs[0].Values.IsEmptyAndGreaterThanZero())
            {
                foreach (var item in VariationAttrs[0].Values)
                {
                    bool shopeeProBgTransparentAndWhiteMain = false;
                    if (!string.IsNullOrWhiteSpace(item.CustomImage?.ImageUri) && !imgs.Contains(y => y.ImageUrl == item.CustomImage.ImageUri))
                    {
                        // The flag is always false here for every image sent to the editor.
                        imgs.Add(new EditImageInfoModel(item.CustomImage.ImageUri, shopeeProBgTransparentAndWhiteMain));
                    }
                }
            }
            var batchEditImage = new BatchEditImage(imgs, true);
            var dialogResult = batchEditImage.ShowDialog();
            if (dialogResult == true && VariationAttrs.IsEmptyAndGreaterThanZero())
            {
                foreach (var item in VariationAttrs[0].Values)
                {
                    if (!string.IsNullOrWhiteSpace(item.CustomImage?.ImageUri) && !string.IsNullOrWhiteSpace(batchEditImage.ImgResult[item.CustomImage.ImageUri]))
                    {
                        // The lookup uses the original URI as the key, so every image sent to the
                        // editor must come back in ImgResult; an empty result keeps the image.
                        item.CustomImage = new ShopeeProImage(batchEditImage.ImgResult[item.CustomImage.ImageUri]);
                    }
                }
            }
        }
        /// <summary>
        /// 变量图的EMS美图
        /// </summary>
        private void PrettyPicturesAllImage_Click(object sender, RoutedEventArgs e)
        {
            // Same upload-and-map flow as the translate action. This one uses the pretty-picture
            // dialog and EMS results.
            var shopeePros = new List<string>();
            if (VariationAttrs.IsEmptyAndGreaterThanZero() && VariationAttrs[0].Values.IsEmptyAndGreaterThanZero())
            {
                foreach (var item in VariationAttrs[0].Values)
                {
                    if (!string.IsNullOrWhiteSpace(item.CustomImage?.ImageUri) && !shopeePros.Contains(item.CustomImage.ImageUri))
                    {
                        shopeePros.Add(item.CustomImage.ImageUri);
                    }
                }
            }
            if (shopeePros.IsEmptyAndGreaterThanZero())
            {
                this.ViewModel.ViewModelWaitMessage(true, "正在加载图片....");
                // This ThreadProxy.Execute overload takes the upload method and its two arguments
                // separately, not a lambda.
                ThreadProxy.Execute(ProductBLL.CreateInstance(AppContext.CurrentShop).UploadImage, AppContext.CurrentShop, shopeePros, callbackMethod =>
                {
                    this.ViewModel.ViewModelWaitMessage(false, "");
                    if (callbackMethod.HasError)
                    {
                        MessageBoxHelper.ShowMessage(callbackMethod.Error.Message);
                        return;
                    }
                    var Images = callbackMethod.Result as Dictionary<string, string>;
                    var dialog = new PrettyPictures(Images.Select(o => o.Value).ToArray());
                    var result = dialog.ShowDialog();
                    if (result == true)
                    {
                        var ImagesDatas = dialog.Data;
                        foreach (var item in VariationAttrs[0].Values)
                        {
                            if (!string.IsNullOrWhiteSpace(item.CustomImage?.ImageUri))
                            {
                                // Uses the same matching as the translate callback, but selects
                                // entries of type EMS.
                                if (!string.IsNullOrWhiteSpace(ImagesDatas.FirstOrDefault(o => o.InitialImagesUrl == Images[item.CustomImage?.ImageUri] && o.Type == ImagesDataType.EMS)?.TranslatedImagesUrl))
                                {
                                    item.CustomImage = new ShopeeProImage(ImagesDatas.FirstOrDefault(o => o.InitialImagesUrl == Images[item.CustomImage.ImageUri] && o.Type == ImagesDataType.EMS).TranslatedImagesUrl);
                                }
                            }
                        }
                    }
                }, null);
            }
            else
            {
                MessageBoxHelper.ShowMessage("可美图的图片为空");
            }
        }

        //############################################################################################图片一#############
        private int _currentIndex;
        /// <summary>
        /// 当前位置
        /// </summary>
        public int CurrentIndex
        {
            get
            {
                return _currentIndex;
            }
            set
            {
                if (this._currentIndex != value)
                {
                    this._currentIndex = value;
                    this.OnPropertyChanged("CurrentIndex");
                }
            }
        }
        private int _tatolIndex;
        /// <summary>
        /// 总的记录数
        /// </summary>
        public int TatolIndex
        {
            get
            {
                return _tatolIndex;
            }
            set
            {
                if (this._tatolIndex != value)
                {
                    this._tatolIndex = value;
                    this.OnPropertyChanged("TatolIndex");
                }
            }
        }

        /// <summary>
        /// Cursor into `values`. After Next it points one past the focused match, and after
        /// Previous one before it. The two flags record the last direction, so a change of
        /// direction can jump back over the match already shown.
        /// </summary>
        private int index = 0;
        private bool isPreviou = false;
        private bool isNext = false;

        /// <summary>
        /// 上一个
        /// </summary>
        private void Previou_Click(object sender, RoutedEventArgs e)
        {
            isPreviou = true;
            setSearchItems(txtSearch1);
            if (values.IsEmptyAndGreaterThanZero())
            {
                if (isNext)
                {
                    index -= 2;
                }
                //roll的处理
                if (index < 0)
                {
                    index = values.Count - 1;
                }
                // ScrollIntoView takes the bound item, the text box's DataContext, so the row is
                // brought into view before focus and selection.
                listView.ScrollIntoView(values[index].DataContext);
                values[index].Focus();
                values[index].SelectAll();
                this.CurrentIndex = index + 1;
                index--;
            }
            isNext = false;
        }

        /// <summary>
        /// 下一个
        /// </summary>
        private void Next_Click(object sender, RoutedEventArgs e)
        {
            setNext();
        }
        /// <summary>
        /// Mirrors Previou_Click. After a Previous, the cursor sits one before the shown match, so
        /// +2 lands on the match after it; at the end it wraps to 0.
        /// </summary>
        private void setNext()
        {
            isNext = true;
            setSearchItems(txtSearch1);
            if (values.IsEmptyAndGreaterThanZero())
            {
                if (isPreviou)
                {
                    index += 2;
                }
                //roll的处理
                if (index >= values.Count)
                {
                    index = 0;
                }
                listView.ScrollIntoView(values[index].DataContext);
                values[index].Focus();
                values[index].SelectAll();
                this.CurrentIndex = index + 1;
                index++;
            }
            isPreviou = false;
        }
        /// <summary>
        /// Enter in the search box acts like Next, so repeated Enter steps through the matches.
        /// </summary>
        private void txtSearch1_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                setNext();
            }
        }
        /// <summary>
        /// 设置子项
        /// </summary>
        private void setSearchItems(TextBox txtSearch)
        {
            values.Clear();
            var seacrhText = txtSearch.Text;
            var textBoxs = this.FindChildren<TextBox>(listView);
            if (!seacrhText.IsEmpty() && textBoxs.IsEmptyAndGreaterThanZero())
            {
                foreach (var item in textBoxs)
                {
                    if (!item.Text.IsEmpty() && item.Text.ToUpper().Contains(seacrhText.ToUpper()))
                    {
                        values.Add(item);
                    }
                }
            }
            // CurrentIndex is only reset when there are no matches. Otherwise the caller sets it
            // after choosing the match.
            TatolIndex = values.Count();
            if (TatolIndex == 0)
            {
                CurrentIndex = 0;
            }
        }

        /// <summary>
        /// Setting Text also raises txtSearch1_TextChanged, which resets the state as well.
        /// </summary>
        private void Delete_Click(object sender, RoutedEventArgs e)
        {
            txtSearch1.Text = null;
            setClear();
        }

        /// <summary>
        /// Resets the counters and cursor but not `values`, which the next search rebuilds.
        /// </summary>
        private void setClear()
        {
            TatolIndex = 0;
            CurrentIndex = 0;
            isNext = false;
            isPreviou = false;
            index = 0;
        }

        /// <summary>
        /// Any edit to the search text restarts stepping from the first match.
        /// </summary>
        private void txtSearch1_TextChanged(object sender, TextChangedEventArgs e)
        {
            setClear();
        }

        //##############################图片一end######################################################


        //##########################################图片二#################################################

        private int _currentIndex2;
        /// <summary>
        /// 当前位置
        /// </summary>
        public int CurrentIndex2
        {
            get
            {
                return _currentIndex2;
            }
            set
            {
                if (this._currentIndex2 != value)
                {
                    this._currentIndex2 = value;
                    this.OnPropertyChanged("CurrentIndex2");
                }
            }
        }
        private int _tatolIndex2;
        /// <summary>
        /// 总的记录数
        /// </summary>
        public int TatolIndex2
        {
            get
            {
                return _tatolIndex2;
            }
            set
            {
                if (this._tatolIndex2 != value)
                {
                    this._tatolIndex2 = value;
                    this.OnPropertyChanged("TatolIndex2");
                }
            }
        }

        /// <summary>
        /// Cursor and direction flags for the second panel, following the same rules as index,
        /// isPreviou and isNext.
        /// </summary>
        private int index2 = 0;
        private bool isPreviou2 = false;
        private bool isNext2 = false;

        /// <summary>
        /// 上一个
        /// </summary>
        private void Previou2_Click(object sender, RoutedEventArgs e)
        {
            isPreviou2 = true;
            setSearchItems2(txtSearch2);
            if (values2.IsEmptyAndGreaterThanZero())
            {
                if (isNext2)
                {
                    index2 -= 2;
                }
                //roll的处理
                if (index2 < 0)
                {
                    index2 = values2.Count - 1;
                }
                listView2.ScrollIntoView(values2[index2].DataContext);
                values2[index2].Focus();
                values2[index2].SelectAll();
                this.CurrentIndex2 = index2 + 1;
                index2--;
            }
            isNext2 = false;
        }

        /// <summary>
        /// 下一个
        /// </summary>
        private void Next2_Click(object sender, RoutedEventArgs e)
        {
            setNext2();
        }
        /// <summary>
        /// Same stepping as setNext, over values2.
        /// </summary>
        private void setNext2()
        {
            isNext2 = true;
            setSearchItems2(txtSearch2);
            if (values2.IsEmptyAndGreaterThanZero())
            {
                if (isPreviou2)
                {
                    index2 += 2;
                }
                //roll的处理
                if (index2 >= values2.Count)
                {
                    index2 = 0;
                }
                listView2.ScrollIntoView(values2[index2].DataContext);
                values2[index2].Focus();
                values2[index2].SelectAll();
                this.CurrentIndex2 = index2 + 1;
                index2++;
            }
            isPreviou2 = false;
        }
        private void txtSearch2_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                setNext2();
            }
        }
        /// <summary>
        /// 设置子项
        /// </summary>
        private void setSearchItems2(TextBox txtSearch)
        {
            values2.Clear();
            var seacrhText = txtSearch.Text;
            var textBoxs = this.FindChildren<TextBox>(listView2);
            if (!seacrhText.IsEmpty() && textBoxs.IsEmptyAndGreaterThanZero())
            {
                foreach (var item in textBoxs)
                {
                    if (!item.Text.IsEmpty() && item.Text.ToUpper().Contains(seacrhText.ToUpper()))
                    {
                        values2.Add(item);
                    }

                }
            }
            TatolIndex2 = values2.Count();
            if (TatolIndex2 == 0)
            {
                CurrentIndex2 = 0;
            }
        }

        /// <summary>
        /// Clears the second search box and its state. The text change resets it again.
        /// </summary>
        private void Delete2_Click(object sender, RoutedEventArgs e)
        {
            txtSearch2.Text = null;
            setClear2();
        }

        /// <summary>
        /// Same reset as setClear, for the second panel.
        /// </summary>
        private void setClear2()
        {
            TatolIndex2 = 0;
            CurrentIndex2 = 0;
            isNext2 = false;
            isPreviou2 = false;
            index2 = 0;
        }

        private void txtSearch2_TextChanged(object sender, TextChangedEventArgs e)
        {
            setClear2();
        }
        //##############################图片二end######################################################

        #region 属性匹配相关

        private void CaptureMappingSkuMultipleControl_CaptureSkuMappingWindowShowDialog(object sender, EventArgs e)
        {
            var senders = (sender as SkuCongruentRelationship);
            var VariationAttrsResults = new List<ShopeeVariationAttr>();

            if (VariationAttrs.IsEmptyAndGreaterThanZero())
            {
                VariationAttrsResults.AddRange(VariationAttrs);
            }
            if (senders.TargeAttrName == "规格一")
            {
                // Without any attributes, a placeholder spec one is added so index 0 can be
                // overwritten below.
                if (!VariationAttrsResults.IsEmptyAndGreaterThanZero())
                {
                    VariationAttrsResults.Add(new ShopeeVariationAttr()
                    {
                        Values = new ReadOnlyCollection<VariationValue>(new VariationValue[]
                        {
                            new VariationValue() { Value = string.Empty }
                        })
                    });
                }
                if (senders.SourceValues.IsEmptyAndGreaterThanZero())
                {
                    VariationAttrsResults[0] = new ShopeeVariationAttr()
                    {
                        Name = senders.SourceAttrName,
                        Values = (senders.SourceValues.Select(o => new VariationValue() { Value = o }).ToArray()).ToReadOnlyCollection()
                    };
                }
                else
                {
                    VariationAttrsResults[0] = new ShopeeVariationAttr()
                    {
                        Values = new ReadOnlyCollection<VariationValue>(new VariationValue[]
                        {
                            new VariationValue() { Value = string.Empty }
                        })
                    };
                }
            }
            else
            {
                // Pads with placeholder attributes up to two entries, so index 1 exists even when
                // the list was empty.
                for (int i = VariationAttrsResults.Count(); i < 2; i++)
                {
                    VariationAttrsResults.Add(new ShopeeVariationAttr()
                    {
                        Values = new ReadOnlyCollection<VariationValue>(new VariationValue[]
                        {
                            new VariationValue() { Value = string.Empty }
                        })
                    });
                }
                if (senders.SourceValues.IsEmptyAndGreaterThanZero())
                {
                    VariationAttrsResults[1] = new ShopeeVariationAttr()
                    {
                        Name = senders.SourceAttrName,
                        Values = (senders.SourceValues.Select(o => new VariationValue() { Value = o }).ToArray()).ToReadOnlyCollection()
                    };
                }
                else
                {
                    VariationAttrsResults[1] = new ShopeeVariationAttr()
                    {
                        Values = new ReadOnlyCollection<VariationValue>(new VariationValue[]
                        {
                            new VariationValue() { Value = string.Empty }
                        })
                    };
                }
            }
            // The new collection instance fires OnSkuAttrChanged, which regenerates the
            // combinations from the mapped values.
            this.SetCurrentValue(VariationAttrsProperty, VariationAttrsResults.ToReadOnlyCollection());
        }
        #endregion
    }
}
