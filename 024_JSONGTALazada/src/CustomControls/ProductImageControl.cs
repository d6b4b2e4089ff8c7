/*
 * Shows and edits the images attached to each value of one product attribute on a Lazada product.
 * Whenever SkuPrices or AttributeName is assigned, SetPricesImage groups the SKU price rows by the
 * values of the chosen attribute and publishes one Specifications row per value in LazadaSkus.
 * Each row is wired with ValueConvert and ImageUrlsConvert, which write a row's value and images
 * back into AttributeName.SelecedItems and the matching SkuPrices entries. The IsSetPricesImage
 * flag stops SetPricesImage from rebuilding the rows while that write-back runs. Button and
 * hyperlink handlers add, remove, watermark, translate, retouch or batch-edit images; the slow
 * ones go through ThreadProxy.Execute and apply their result in a callback that also hides the
 * progress bar.
 */
using JSON.GTA.Controls;
using JSON.GTA.Lazada.BLL;
using JSON.GTA.Utilities;
using JSON.GTA.Lazada.Entity;
using Microsoft.Win32;
using Newtonsoft.Json;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using Application = System.Windows.Application;
using Brushes = System.Windows.Media.Brushes;
using JSON.GTA.Entity;
using JSON.GTA.BLL;
using JSON.GTA.BasicLibrary;
using JSON.GTA.ControlLibrary;
using JSON.GTA.Lazada.Views;
using JSON.GTA.API.Contract;
using MelroDex = JSON.GTA.ControlLibrary.MelroDex;
using WatermarkSetting = JSON.GTA.ControlLibrary.WatermarkSetting;
using Image = System.Windows.Controls.Image;

namespace JSON.GTA.Lazada.CustomControls
{
    /// <summary>
    /// ProductImageControl.xaml 的交互逻辑
    /// </summary>
    public partial class ProductImageControl: UserControl
    {
        //Loads the root UIElement tree from the corresponding XAML when a common language runtime(CLR) object that is associated with XAML is constructed
        /// <summary>
        /// 构造函数
        /// </summary>
        bool IsSetPricesImage = false;
        /// <summary>
        /// Holds the handlers added through the SelectOnlineBankImage event. ValueConvert removes
        /// this same delegate from AttributeName.ValueChanged before it rewrites SelecedItems and
        /// adds it back afterwards. Because removal matches by delegate equality, the field must
        /// keep exactly the delegate that was subscribed.
        /// </summary>
        private EventHandler<ProductAttrChangedEventArgs> _selectOnlineBankImage;
        public ProductImageControl()
        {
            InitializeComponent();
        }
        /// <summary>
        ///  依赖属性、功能、AttributeName（规格名和规格值）
        /// </summary>
        public static readonly DependencyProperty AttributeNameProperty =
          DependencyProperty.Register("AttributeName", typeof(ProductAttrNameForSku), typeof(ProductImageControl), new PropertyMetadata(OnAttributeNamePropertyChanged));
        /// <summary>
        /// 获取或设置规格名和规格值
        /// </summary>
        public ProductAttrNameForSku AttributeName
        {
            get { return (ProductAttrNameForSku)GetValue(AttributeNameProperty); }
            set
            {
                // WPF runs the change callback only when the new value differs from the stored
                // one, so assigning the same ProductAttrNameForSku instance again does not rebuild
                // LazadaSkus. Changing members of that instance, such as SelecedItems, never
                // passes through this setter at all.
                SetValue(AttributeNameProperty, value);
            }
        }
        /// <summary>
        /// 当规格名赋值后需要执行方法
        /// </summary>
        /// <param name="d"></param>
        /// <param name="e"></param>
        private static void OnAttributeNamePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {

            ((ProductImageControl)d).SetPricesImage(((ProductImageControl)d).SkuPrices);
        }

        /// <summary>
        /// 依赖属性、功能、是否显示规格图片、是否显示规格图片
        /// </summary>
        public static readonly DependencyProperty IsVisibleImageProperty =
           DependencyProperty.Register("IsVisibleImage", typeof(bool), typeof(ProductImageControl), new PropertyMetadata(false));

        /// <summary>
        /// 获取或设置是否显示规格图片
        /// </summary>
        public bool IsVisibleImage
        {
            // Defaults to false. ImageUrlsConvert writes images and thumbnails back into SkuPrices
            // only while this is true; with it false, image edits stay on the Specifications rows
            // alone.
            get { return (bool)GetValue(IsVisibleImageProperty); }
            set { SetValue(IsVisibleImageProperty, value); }
        }
        /// <summary>
        /// 依赖属性、功能、是否为第一行的规格图片设置
        /// </summary>
        public static readonly DependencyProperty IsSpecification1Property =
           DependencyProperty.Register("IsSpecification1", typeof(bool), typeof(ProductImageControl), new PropertyMetadata(true));

        /// <summary>
        /// 获取是否为第一行的规格图片设置
        /// </summary>
        public bool IsSpecification1
        {
            // Defaults to true. SetPricesImage reads it only for a single price row whose
            // SkuAttributes fail the IsEmptyAndGreaterThanZero check. True builds one row with no
            // Value from that price; false sends the row down the per-value grouping instead.
            get { return (bool)GetValue(IsSpecification1Property); }
            set { SetValue(IsSpecification1Property, value); }
        }
        /// <summary>
        /// 依赖属性、功能、是否是在线商品
        /// </summary>
        public static readonly DependencyProperty IsOnlineProProperty =
           DependencyProperty.Register("IsOnlinePro", typeof(bool), typeof(ProductImageControl), new PropertyMetadata(false));

        /// <summary>
        /// 是否是在线商品
        /// </summary>
        public bool IsOnlinePro
        {
            get { return (bool)GetValue(IsOnlineProProperty); }
            set { SetValue(IsOnlineProProperty, value); }
        }
        /// <summary>
        /// 依赖属性、功能、商品信息
        /// </summary>
        public static readonly DependencyProperty ProductProperty =
        DependencyProperty.Register("Product", typeof(LazadaProduct), typeof(ProductImageControl), new PropertyMetadata(null));

        /// <summary>
        /// 获取或设置商品
        /// </summary>
        public LazadaProduct Product
        {
            // Product supplies two things: the picture library, passed to the NewAddImages pickers
            // through GetImages, and the lowest price, passed to the watermark worker through
            // GetMinPrice. The shown handlers read nothing else from it.
            get { return (LazadaProduct)GetValue(ProductProperty); }
            set
            {
                SetValue(ProductProperty, value);
            }
        }
        /// <summary>
        /// 依赖属性、功能、规格组成的只读集合
        /// </summary>
        public static readonly DependencyProperty SkuPricesProperty =
        DependencyProperty.Register("SkuPrices", typeof(ReadOnlyCollection<LazadaSkuPrice>), typeof(ProductImageControl), new PropertyMetadata(null, SkuPricesPropertyChanged));
        /// <summary>
        /// 获取或设置规格组成的只读集合
        /// </summary>
        public ReadOnlyCollection<LazadaSkuPrice> SkuPrices
        {
            // The change callback hands the new collection to SetPricesImage, so assigning
            // SkuPrices is what rebuilds LazadaSkus. Assigning null clears LazadaSkus, unless the
            // IsSetPricesImage flag is raised at that moment.
            get { return (ReadOnlyCollection<LazadaSkuPrice>)GetValue(SkuPricesProperty); }
            set { SetValue(SkuPricesProperty, value); }
        }
        /// <summary>
        ///  发生SkuPrices属性值改变后调用SetPricesImage方法
        /// </summary>
        /// <param name="d"></param>
        /// <param name="e"></param>
        private static void SkuPricesPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((ProductImageControl)d).SetPricesImage(e.NewValue);
        }
        /// <summary>
        /// 查找DependencyObject的所有子节点转换为泛型的可枚举类型
        /// </summary>
        /// <param name="parent"></param>
        public IEnumerable<T> FindChildren<T>(DependencyObject parent) where T : class
        {
            // Walks the visual tree depth first and lazily. Each child is yielded when it is a T
            // and is then searched recursively before its next sibling is visited. Matches
            // therefore come out in tree order, and a T nested inside another T is returned as
            // well. A parent with no children yields nothing.
            int childrenCount = VisualTreeHelper.GetChildrenCount(parent);
            if (childrenCount > 0)
            {
                for (int i = 0; i < childrenCount; i++)
                {
                    var child = VisualTreeHelper.GetChild(parent, i);
                    T t = child as T;
                    if (t != null)
                    {
                        yield return t;
                    }
                    foreach (var descendant in FindChildren<T>(child))
                    {
                        yield return descendant;
                    }
                }
            }
        }
        /// <summary>
        /// 为文本框按下Enter后设置连续操作
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TextBox_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                bool isMoveFocus = false;
                TextBox text = sender as TextBox;
                // Climbs four visual parents from the TextBox, cast on the way as a Grid and then
                // a Border, to reach the ancestor whose TextBox descendants are searched below.
                var parent = VisualTreeHelper.GetParent(VisualTreeHelper.GetParent(VisualTreeHelper.GetParent(VisualTreeHelper.GetParent(text) as Grid) as Border));
                // Walks the TextBoxes in tree order. The first one after the sender that carries
                // the same Name receives focus with its whole text selected; boxes with other
                // names are skipped. If the sender is the last box with that name, Enter does
                // nothing. Example: three rows each hold a box named Value; Enter in the second
                // row's box focuses the third row's box.
                foreach (TextBox textBox in FindChildren<TextBox>(parent))
                {
                    if (isMoveFocus && textBox.Name == text.Name)
                    {
                        textBox.Focus();
                        textBox.SelectionStart = textBox.Text.Length;
                        textBox.SelectAll();
                        isMoveFocus = false;
                        break;
                    }
                    if (textBox == text)
                    {
                        isMoveFocus = true;
                    }
                }
            }
        }
        /// <summary>
        /// 设置价格图像
        /// </summary>
        private void SetPricesImage(object newValue)
        {
            // While IsSetPricesImage is true, which ValueConvert sets, the call returns at once
            // and leaves LazadaSkus untouched.
            if (!IsSetPricesImage)
            {
                // A row list is built only when both a SkuPrices collection and an AttributeName
                // are present; otherwise LazadaSkus is cleared in the else branch.
                if (newValue != null && AttributeName != null)
                {
                    ReadOnlyCollection<LazadaSkuPrice> value = newValue as ReadOnlyCollection<LazadaSkuPrice>;
                    List<Specifications> specificationses = new List<Specifications>();
                    if (value.IsEmptyAndGreaterThanZero())
                    {
                        // A single price row whose SkuAttributes fail the
                        // IsEmptyAndGreaterThanZero check, with IsSpecification1 set, yields one
                        // Specifications with no Value. That row carries the price row's images
                        // and thumbnail.
                        if (value.Count == 1 && !value.FirstOrDefault().SkuAttributes.IsEmptyAndGreaterThanZero() && IsSpecification1)
                        {
                            specificationses.Add(new Specifications { ImageUrls = SetSkuImage(value[0].ImageUrls) ,ColorThumbnail=value[0].ColorThumbnail});
                        }
                        else
                        {
                            // One row per distinct value of this attribute name. Price rows that
                            // lack the attribute give null, and the nulls are dropped here.
                            var Attributes = value?.Select(s => s.SkuAttributes?.FirstOrDefault(o => o.AttrName == AttributeName.Name)?.AttrValue)?.Where(o => o != null)?.ToList()?.Distinct();
                            // If matching by AttributeName.Name gives nothing under the
                            // IsEmptyAndGreaterThanZero check, the first attribute value of every
                            // row is used instead, whatever its attribute name. Example:
                            // AttributeName.Name is Colour but the rows hold only Size=S and
                            // Size=M, so the rows become S and M.
                            if (!Attributes.IsEmptyAndGreaterThanZero())
                            {
                                Attributes = value?.Select(s => s.SkuAttributes?.FirstOrDefault()?.AttrValue)?.ToList()?.Distinct();
                            }
                            // The fallback above does not filter nulls, and a row with no
                            // attributes yields one, so nulls are removed again here before any
                            // row is built.
                            Attributes = Attributes.Where(o => o != null);
                            if (Attributes != null && Attributes.IsEmptyAndGreaterThanZero())
                            {
                                foreach (var item in Attributes)
                                {
                                    // For each value, the first price row holding that value under
                                    // any attribute name supplies the images and thumbnail, and
                                    // the matching attribute is stored on that price row's
                                    // Attribute. Example: price rows Red/S, Red/M and Blue/S
                                    // grouped by colour give two Specifications. Red is taken from
                                    // the first price row and Blue from the third.
                                    LazadaSkuPrice checkResultFilters = value.FirstOrDefault(s => s.SkuAttributes?.FirstOrDefault(o => o.AttrValue == item) != null);
                                    checkResultFilters.Attribute = checkResultFilters.SkuAttributes?.FirstOrDefault(o => o.AttrValue == item);
                                    // SetSkuImage pads or trims the images to the slot layout. The
                                    // displayed row therefore ends with an empty add slot unless
                                    // it already holds eight images.
                                    specificationses.Add(new Specifications { Value = item, ImageUrls = SetSkuImage(checkResultFilters.ImageUrls), ColorThumbnail = checkResultFilters.ColorThumbnail });
                                }
                            }
                        }
                    }
                    // Every built row is given ValueConvert and ImageUrlsConvert, the two methods
                    // that copy a row's value and images back into AttributeName.SelecedItems and
                    // SkuPrices.
                    foreach (var item in specificationses)
                    {
                        item.ValueConvert = ValueConvert;
                        item.ImageUrlsConvert = ImageUrlsConvert;
                    }
                    // SetCurrentValue replaces the array and leaves any binding set on LazadaSkus
                    // in place; a plain SetValue from inside the control would replace that
                    // binding.
                    this.SetCurrentValue(LazadaSkusProperty, specificationses.ToArray());
                }
                else
                {
                    // Without both inputs, LazadaSkus becomes null, not an empty array.
                    this.SetCurrentValue(LazadaSkusProperty, null);
                }
            }
        }
        /// <summary>
        /// 设置规格图片
        /// </summary>
        /// <param name="ImageUrls"></param>
        private LazadaProImage[] SetSkuImage(LazadaProImage[] ImageUrls)
        {
            // Null or blank images are dropped first. The result has one slot per usable image
            // plus one empty slot for adding, capped at eight. Example: three images give [img1,
            // img2, img3, empty]; eight images give the eight with no empty slot; ten images give
            // only the first eight.
            LazadaProImage[] tag = ImageUrls?.Where(s => !string.IsNullOrWhiteSpace(s?.ImageUri))?.ToArray();
            int slotCount = 1;
            if (tag != null) slotCount += tag.Length;
            if (slotCount > 8) slotCount = 8;
            LazadaProImage[] urls = new LazadaProImage[slotCount];
            if (tag != null && tag.Any())
            {
                for (int i = 0; i < urls.Length; i++)
                {
                    if (i < tag.Length)
                    {
                        urls[i] = tag[i];
                    }
                    else
                    {
                        urls[i] = new LazadaProImage("");
                    }
                }
            }
            else if (slotCount == 1)
            {
                // Reached only when there are no usable images, because slotCount is then 1.
                urls = new LazadaProImage[] { new LazadaProImage("") };
            }
            return urls;
        }
        /// <summary>
        /// 依赖属性、功能、Lzada规格
        /// </summary>
        public static readonly DependencyProperty LazadaSkusProperty =
        DependencyProperty.Register("LazadaSkus", typeof(Specifications[]), typeof(ProductImageControl), new PropertyMetadata(null));
        /// <summary>
        /// 获取或设置Lzada规格
        /// </summary>
        public Specifications[] LazadaSkus
        {
            // The rows the control shows. SetPricesImage rebuilds the array from SkuPrices.
            // AddingSpecifications_Click replaces it with a longer copy, and most other handlers
            // change the Specifications objects inside it in place.
            get { return (Specifications[])GetValue(LazadaSkusProperty); }
            set { SetValue(LazadaSkusProperty, value); }
        }
        #region 上部功能按钮事件

        /// <summary>
        /// 添加水印
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void AddWatermark_Click(object sender, RoutedEventArgs e)
        {
        }
        /// <summary>
        /// 使用首图添加水印
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void fistImage_Click(object sender, RoutedEventArgs e)
        {
            // CheckIsSetting stops the handler, after showing a message, when the current shop has
            // no default watermark setting.
            if (CheckIsSetting())
            {
                Specifications speciifcations = (sender as Hyperlink).Tag as Specifications;
                // Null or blank entries, such as the empty add slot, are skipped when choosing
                // images to watermark.
                var ImageUrl = speciifcations?.ImageUrls.Where(o => !string.IsNullOrWhiteSpace(o?.ImageUri));
                if (ImageUrl.IsEmptyAndGreaterThanZero())
                {
                    _progressBar.IsShowProgress = true;
                    _progressBar.Message = "正在添加水印";
                    Action<ThreadProxyCallbackResult> callbackMethod = AddWatermarkCallback;
                    // Only the first usable image is sent. The row goes along as the ThreadProxy
                    // tag, and AddWatermarkCallback reads it back from result.Tag to know which
                    // row to update. The product's minimum price is passed through to SaveImage.
                    ThreadProxy.Execute(AddWatermarkImages, new string[] { ImageUrl.FirstOrDefault().ImageUri }, this.Product.GetMinPrice(), callbackMethod, speciifcations);
                }
                else
                {
                    MessageBoxHelper.ShowMessage("可添加水印的图片为空");
                }
            }
        }
        /// <summary>
        /// 复制所有属性为添加水印
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void AllImage_Click(object sender, RoutedEventArgs e)
        {
            if (CheckIsSetting())
            {
                Specifications speciifcations = (sender as Hyperlink).Tag as Specifications;
                var ImageUrl = speciifcations?.ImageUrls.Where(o => !string.IsNullOrWhiteSpace(o?.ImageUri));
                if (ImageUrl.IsEmptyAndGreaterThanZero())
                {
                    _progressBar.IsShowProgress = true;
                    _progressBar.Message = "正在添加水印";
                    Action<ThreadProxyCallbackResult> callbackMethod = AddWatermarkCallback;
                    // Same flow as fistImage_Click, except that every usable image of the row is
                    // sent, in display order.
                    ThreadProxy.Execute(AddWatermarkImages, ImageUrl.Select(o => o.ImageUri).ToArray(), this.Product.GetMinPrice(), callbackMethod, speciifcations);
                }
                else
                {
                    MessageBoxHelper.ShowMessage("可添加水印的图片为空");
                }
            }

        }
        /// <summary>
        /// 检查是否添加过水印 
        /// </summary>
        public bool CheckIsSetting()
        {

            // WatermarkSetting.CheckIsSetting runs first for the current shop. The handler may go
            // on only if ImageWaterMark for that shop then has a Setting; otherwise a message is
            // shown and false is returned.
            WatermarkSetting.CheckIsSetting(AppContext.CurrentShop, null);
            if (ImageWaterMark.EnsureInstance(AppContext.CurrentShop).Setting == null)
            {
                MessageBoxHelper.ShowMessage("默认水印为空");
                return false;
            }
            return true;
        }

        /// <summary>
        /// 指定属性添加水印
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void AppointImage_Click(object sender, RoutedEventArgs e)
        {
            if (CheckIsSetting())
            {
                Specifications speciifcations = (sender as Hyperlink).Tag as Specifications;
                var ImageUrl = speciifcations?.ImageUrls.Where(o => !string.IsNullOrWhiteSpace(o?.ImageUri));
                if (ImageUrl.IsEmptyAndGreaterThanZero())
                {
                    // The dialog is opened with the row's usable image URIs. Only when it closes
                    // with true is its Datas array passed on as the images to watermark. Any other
                    // result returns without a message.
                    JSON.GTA.ControlLibrary.Watermark.MainFigureAddWatermark AddWatermark = new JSON.GTA.ControlLibrary.Watermark.MainFigureAddWatermark(ImageUrl.Select(o => o.ImageUri).ToArray());
                    var result = AddWatermark.ShowDialog();
                    if (result == true)
                    {
                        _progressBar.IsShowProgress = true;
                        _progressBar.Message = "正在添加水印";
                        Action<ThreadProxyCallbackResult> callbackMethod = AddWatermarkCallback;
                        ThreadProxy.Execute(AddWatermarkImages, AddWatermark.Datas, this.Product.GetMinPrice(), callbackMethod, speciifcations);
                    }
                    else
                    {
                        return;
                    }
                }
                else
                {
                    MessageBoxHelper.ShowMessage("可添加水印的图片为空");
                }

            }

        }
        /// <summary>
        /// 批量添加水印
        /// </summary>
        /// <param name="Images"></param>
        /// <param name="minPrice"></param>
        public Dictionary<string, string> AddWatermarkImages(string[] Images, double minPrice)
        {
            // Each source URI is watermarked through the current shop's ImageWaterMark and saved
            // under _cache\EditImage below AppUtility.ExecPath. The returned map goes from each
            // source URI to what SaveImage returns for it. A URI given twice makes Dictionary.Add
            // throw, which ends the whole batch.
            ImageWaterMark imageWaterMark1 = ImageWaterMark.EnsureInstance(AppContext.CurrentShop);
            string saveFilePath = System.IO.Path.Combine(AppUtility.ExecPath, "_cache", @"EditImage");
            Dictionary<string, string> Newimages = new Dictionary<string, string>();
            int i = 0;
            foreach (var item in Images)
            {
                // File name prefixes count from 1_ in input order. Example: inputs a and b are
                // saved with prefixes 1_ and 2_, and the map becomes {a: result for a, b: result
                // for b}.
                Newimages.Add(item, imageWaterMark1.SaveImage(item, imageWaterMark1, saveFilePath, string.Format("{0}_", i + 1), minPrice));
                i++;
            }
            return Newimages;
        }
        /// <summary>
        /// 批量添加水印完成，执行方法
        /// </summary>
        /// <param name="result"></param>
        private void AddWatermarkCallback(ThreadProxyCallbackResult result)
        {
            // The progress bar is hidden before anything else, so it closes on success and on
            // error alike.
            this._progressBar.IsShowProgress = false;
            this._progressBar.Message = "";
            if (result.HasError)
            {
                MessageBoxHelper.ShowMessage(result.Error.Message);
            }
            else
            {
                Specifications speciifcations = result.Tag as Specifications;
                // The list holds the same LazadaProImage objects as the row, so the ImageUri
                // change below alters those objects directly. The assignment afterwards gives
                // ImageUrls a fresh array instance.
                var imgURls = speciifcations.ImageUrls.ToList();
                foreach (var item in (result.Result as Dictionary<string, string>))
                {
                    // A source is replaced only when watermarking produced a non-blank path and
                    // the row still holds an image with that URI. If the same URI appears twice in
                    // the row, only its first occurrence is changed.
                    if (!string.IsNullOrWhiteSpace(item.Value) && speciifcations?.ImageUrls?.FirstOrDefault(o => o?.ImageUri == item.Key) != null)
                    {
                        imgURls.FirstOrDefault(o => o?.ImageUri == item.Key).ImageUri = item.Value;
                    }
                }
                speciifcations.ImageUrls = imgURls.ToArray();
                MessageBoxHelper.ShowMessage("添加成功");
            }
        }
        #endregion

        #region[删除列表中的一个属性]
        /// <summary>
        /// 点击规格树格中图片类出现新图片添加控件并绑定数据
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Grid_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // The picker is limited to eight images, matching the eight-slot cap kept by
            // SetSkuImage.
            NewAddImages newImage = new NewAddImages(Product.GetImages, AppContext.CurrentShop, 8, SelectImageType.ShopConfig,false);
            var imageresult = newImage.ShowDialog();
            if (imageresult == true)
            {
                // The clicked Image keeps in its Tag the ItemsControl whose DataContext is the row
                // being edited.
                var specifications = ((sender as Image).Tag as ItemsControl).DataContext as Specifications;
                var NewImages = newImage.ImageUrls;
                List<LazadaProImage> NewLiazIma = new List<LazadaProImage>(specifications.ImageUrls);

                // New images are appended only while the row has fewer than eight non-blank
                // images; the rest are dropped. Example: a row [a, b, c, empty] and seven picks
                // takes five of them, which brings it to eight.
                for (int i = 0; i < NewImages.Length; i++)
                {
                    if (NewLiazIma.Where(o => !string.IsNullOrWhiteSpace(o.ImageUri)).Count() < 8)
                    {
                        NewLiazIma.Add(new LazadaProImage(NewImages[i]));
                    }
                }
                // Blank slots are then removed, and one empty add slot is appended only if fewer
                // than eight images remain. This restores the same layout SetSkuImage produces.
                NewLiazIma.RemoveAll(u => string.IsNullOrWhiteSpace(u.ImageUri));
                if (NewLiazIma.Count < 8)
                {
                    NewLiazIma.Add(new LazadaProImage(null));
                }
                specifications.ImageUrls = NewLiazIma.ToArray();
            }

        }

        private void Image_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {

            var specifications = ((Image)sender).DataContext as Specifications;
            // Picks exactly one image and makes it the row's ColorThumbnail; the row comes from
            // the clicked Image's DataContext. Cancelling the dialog leaves the thumbnail
            // unchanged.
            NewAddImages newImage = new NewAddImages(Product.GetImages, AppContext.CurrentShop, 1, SelectImageType.ShopConfig,false);
            var imageresult = newImage.ShowDialog();
            if (imageresult == true)
            {
                specifications.ColorThumbnail = new LazadaProImage(newImage.ImageUrls.FirstOrDefault());
            }
        }
        /// <summary>
        /// 删除选中图片
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Delete_Click(object sender, RoutedEventArgs e)
        {
            LazadaProImage ImageUrls = null;
            Specifications specifications = null;
            // Both the image button and the hyperlink carry the clicked image in DataContext and
            // its row in Tag.
            if (sender is ImageButton)
            {
                ImageUrls = (sender as ImageButton).DataContext as LazadaProImage;
                specifications = (sender as ImageButton).Tag as Specifications;
            }
            else if (sender is Hyperlink)
            {
                ImageUrls = (sender as Hyperlink).DataContext as LazadaProImage;
                specifications = (sender as Hyperlink).Tag as Specifications;
            }
            List<LazadaProImage> lazadaProImages = specifications.ImageUrls.ToList();
            // List.Remove drops only the first entry equal to the clicked image. A new array is
            // then assigned, so the row's ImageUrls setter runs with the shorter list.
            lazadaProImages.Remove(ImageUrls);
            specifications.ImageUrls = lazadaProImages.ToArray();
        }
        #endregion

        #region[增加规格]
        /// <summary>
        /// 增加规格
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void AddingSpecifications_Click(object sender, RoutedEventArgs e)
        {
            // A non-empty label is required before a row can be added; the handler stops with a
            // message otherwise.
            if (AttributeName == null || this.AttributeName.Label.IsEmpty())
            {
                MessageBoxHelper.ShowMessage("请先输入规格名称或选择一个规格，再添加！");
                return;
            }
            List<Specifications> specificationss = new List<Specifications>();
            if (this.LazadaSkus.IsEmptyAndGreaterThanZero())
            {
                specificationss.AddRange(this.LazadaSkus);
            }

            Specifications specifications = new Specifications();

            // A new row starts with one empty add slot and no Value. It gets the same write-back
            // delegates as the rows built by SetPricesImage.
            specifications.ImageUrls = new LazadaProImage[] { new LazadaProImage(null) };
            specifications.ValueConvert = ValueConvert;
            specifications.ImageUrlsConvert = ImageUrlsConvert;
            specificationss.Add(specifications);
            // The array is replaced rather than resized, so the setter pushes the longer list to
            // LazadaSkus while the existing rows keep their objects.
            LazadaSkus = specificationss.ToArray();
        }
        /// <summary>
        /// Convert修改生成规格图片（由SetPricesImage方法调用）
        /// </summary>
        /// <param name="specifications"></param>
        public void ValueConvert(Specifications specifications)
        {
            // When either the new or the old value is blank, there is no entry to rename, so
            // SelecedItems is rebuilt from every row with a non-blank Value, in display order.
            // IsSetPricesImage is raised around the assignment, so any SetPricesImage call reached
            // meanwhile leaves LazadaSkus as it is.
            if (string.IsNullOrWhiteSpace(specifications.Value) || string.IsNullOrWhiteSpace(specifications.OldValue))
            {
                this.IsSetPricesImage = true;
                AttributeName.SelecedItems = LazadaSkus.Where(o => !string.IsNullOrWhiteSpace(o.Value))?.Select(o => o.Value)?.ToArray();
                this.IsSetPricesImage = false;
            }
            else
            {
                // A rename that collides with another row's Value is undone. ValueConvert is
                // detached while Value is set back to OldValue and attached again afterwards, so
                // the undo runs with no handler on the row.
                if (LazadaSkus.FirstOrDefault(i => i != specifications && i.Value == specifications.Value) != null)
                {
                    specifications.ValueConvert = null;
                    specifications.Value = specifications.OldValue;
                    specifications.ValueConvert = ValueConvert;

                    MessageBoxHelper.ShowMessage("规格值重复");
                }
                else
                {
                    // Otherwise the old value is renamed in place in SelecedItems and keeps its
                    // position. Example: SelecedItems [Red, Blue], OldValue Blue and Value Navy
                    // give [Red, Navy].
                    var items = AttributeName.SelecedItems.OfType<string>().ToArray();
                    items[items.IndexOf(specifications.OldValue)] = specifications.Value;
                    // The SelectOnlineBankImage handlers are taken off AttributeName.ValueChanged
                    // while SelecedItems is assigned and put back afterwards, so that assignment
                    // runs without them.
                    AttributeName.ValueChanged -= _selectOnlineBankImage;
                    AttributeName.SelecedItems = items;
                    AttributeName.ValueChanged += _selectOnlineBankImage;
                    // Every price row whose attribute of this name holds OldValue is renamed to
                    // the new Value. With Blue renamed to Navy, the Blue/S and Blue/M price rows
                    // become Navy/S and Navy/M.
                    foreach (var i in this.SkuPrices)
                    {
                        if (i.SkuAttributes.IsEmptyAndGreaterThanZero())
                        {
                            if (i.SkuAttributes.FirstOrDefault(o => o.AttrName == AttributeName.Name && o.AttrValue == specifications.OldValue) != null)
                            {
                                i.SkuAttributes.FirstOrDefault(o => o.AttrName == AttributeName.Name && o.AttrValue == specifications.OldValue).AttrValue = specifications.Value;
                            }
                        }

                    }
                }
            }
            // Runs in every branch, so each value change also copies the row's images onto the
            // price rows that match its Value afterwards.
            ImageUrlsConvert(specifications);
        }
        /// <summary>
        /// 事件
        /// </summary>
        public event EventHandler<ProductAttrChangedEventArgs> SelectOnlineBankImage
        {
            // The explicit accessors store handlers in _selectOnlineBankImage, so ValueConvert can
            // move that same delegate off AttributeName.ValueChanged and back on.
            add { _selectOnlineBankImage += value; }
            remove { _selectOnlineBankImage -= value; }
        }
        /// <summary>
        /// ImageUrls修改生成规格图片（由SetPricesImage方法调用）
        /// </summary>
        /// <param name="specifications"></param>
        public void ImageUrlsConvert(Specifications specifications)
        {
            // Nothing is written back while IsVisibleImage is false.
            if (this.IsVisibleImage)
            {
                // A single price row whose SkuAttributes fail the IsEmptyAndGreaterThanZero check
                // takes the row's images directly, mirroring the single-row case in
                // SetPricesImage. Otherwise only price rows whose attribute of this name equals
                // the row's Value are updated.
                if (this.SkuPrices.Count == 1 && !this.SkuPrices.FirstOrDefault().SkuAttributes.IsEmptyAndGreaterThanZero())
                {

                    this.SkuPrices.FirstOrDefault().ImageUrls = specifications.ImageUrls;
                    // The thumbnail is kept only when the row is marked IsThumbnail and the
                    // attribute is not custom. In every other case the price row's thumbnail is
                    // set to null.
                    if (specifications.IsThumbnail && !AttributeName.IsCustom)
                    {
                        this.SkuPrices.FirstOrDefault().ColorThumbnail = specifications.ColorThumbnail;
                    }
                    else
                    {
                        this.SkuPrices.FirstOrDefault().ColorThumbnail = null;
                    }
                }
                else
                {
                    foreach (var i in this.SkuPrices)
                    {
                        if (i.SkuAttributes.IsEmptyAndGreaterThanZero())
                        {
                            // Example: with Value Red and an AttributeName.Name of Colour, the
                            // Red/S and Red/M price rows both receive Red's images and thumbnail,
                            // while the Blue rows are left as they were.
                            if (i.SkuAttributes.FirstOrDefault(o => o.AttrName == AttributeName.Name && o.AttrValue == specifications.Value) != null)
                            {
                                i.ImageUrls = specifications.ImageUrls;
                                if (specifications.IsThumbnail && !AttributeName.IsCustom)
                                {
                                    i.ColorThumbnail = specifications.ColorThumbnail;
                                }
                                else
                                {
                                    i.ColorThumbnail = null;
                                }
                            }
                        }
                    }
                }
            }
        }
        #endregion
        #region[批量添加]
        /// <summary>
        /// 图片批量添加
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BatchAddImage_Click(object sender, RoutedEventArgs e)
        {
            // The picker is opened with a limit equal to the number of rows, one image per row.
            if (this.LazadaSkus.IsEmptyAndGreaterThanZero())
            {
                var button = (Button)sender;
                NewAddImages newImage = new NewAddImages(this.Product.GetImages, AppContext.CurrentShop, this.LazadaSkus.Length, SelectImageType.ShopConfig,false);
                var imageresult = newImage.ShowDialog();
                if (imageresult == true)
                {
                    // Picked images go to the rows in order, the first to row 0. Each becomes its
                    // row's first image: it is inserted before an empty first slot, or written
                    // over the first image's URI when that slot is filled. Example: rows [empty]
                    // and [a, empty] with picks x and y become [x, empty] and [y, empty].
                    int i = 0;
                    foreach (string url in newImage.ImageUrls)
                    {
                        List<LazadaProImage> proImages = this.LazadaSkus[i].ImageUrls.ToList();
                        if (string.IsNullOrWhiteSpace(proImages.FirstOrDefault()?.ImageUri))
                        {
                            proImages.Insert(0, new LazadaProImage(url));
                        }
                        else
                        {
                            proImages[0].ImageUri = url;
                        }
                        this.LazadaSkus[i].ImageUrls = proImages.ToArray();
                        i++;
                    }
                }
            }
            else
            {
                MessageBoxHelper.ShowMessage("规格为空");
            }
        }

        #endregion
        #region[批量修改图片规格]
        /// <summary>
        /// 批量修改图片规格
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void AlterNameOfSpecification_Click(object sender, RoutedEventArgs e)
        {
            if (this.LazadaSkus.IsEmptyAndGreaterThanZero())
            {
                List<string> listname = new List<string>();
                foreach (var item in this.LazadaSkus)
                {
                    listname.Add(item.Value);
                }
                // The current values are collected in row order and passed to BatchUpdate twice.
                // On OK, the i-th entry of ContentText becomes the Value of the i-th row.
                BatchUpdate batchUpdate = new BatchUpdate(listname, listname, false);
                {
                    var result = batchUpdate.ShowDialog();
                    {
                        if (result == true)
                        {
                            var contentText = batchUpdate.ContentText;
                            int i = 0;
                            foreach (var item in LazadaSkus)
                            {
                                item.Value = contentText[i];
                                i++;
                            }
                        }
                    }
                }
            }
            else
            {
                MessageBoxHelper.ShowMessage("规格为空");
            }
        }
        #endregion

        #region[批量编辑]
        /// <summary>
        /// 批量编辑
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void EditImage_Click(object sender, RoutedEventArgs e)
        {
            if (this.LazadaSkus.IsEmptyAndGreaterThanZero())
            {
                // Each distinct non-blank URI across all rows is listed once, none preselected. An
                // image shared by several rows is therefore edited once, and the result is applied
                // to every row that holds it.
                List<EditImageInfoModel> editImageInfos = new List<EditImageInfoModel>();
                foreach (var specification in this.LazadaSkus)
                {
                    foreach (var item in specification.ImageUrls)
                    {
                        bool isSelect = false;
                        if (!editImageInfos.Contains(u => u.ImageUrl == item.ImageUri))
                        {
                            if (!string.IsNullOrWhiteSpace(item?.ImageUri))
                            {
                                editImageInfos.Add(new EditImageInfoModel(item.ImageUri, isSelect));
                            }
                        }
                    }
                }
                if (editImageInfos.IsEmptyAndGreaterThanZero())
                {
                    var editImage = new BatchEditImage(editImageInfos, false);
                    var results = editImage.ShowDialog();
                    if (results == true)
                    {
                        foreach (var sku in this.LazadaSkus)
                        {
                            // Rows whose ImageUrls fail the IsEmptyAndGreaterThanZero check are
                            // skipped.
                            if (sku.ImageUrls.IsEmptyAndGreaterThanZero())
                            {
                                List<LazadaProImage> proImages = new List<LazadaProImage>(sku.ImageUrls);
                                foreach (var item in sku.ImageUrls)
                                {
                                    if (!string.IsNullOrWhiteSpace(item.ImageUri))
                                    {
                                        // Every non-blank URI is looked up in the dialog result
                                        // and overwritten with the value found, if non-blank.
                                        var FindData = editImage.ImgResult.FirstOrDefault(s => item.ImageUri == s.Key);
                                        if (!string.IsNullOrWhiteSpace(FindData.Value))
                                        {
                                            item.ImageUri = FindData.Value;
                                        }
                                    }
                                }
                                // A new array holding the same, now edited, objects is assigned,
                                // so each row's ImageUrls setter runs.
                                sku.ImageUrls = proImages.ToArray();
                            }
                        }
                    }
                }
                else
                {
                    MessageBoxHelper.ShowMessage("可操作的图片为空");
                }
            }
            else
            {
                MessageBoxHelper.ShowMessage("可编辑的规格的为空");
            }
        }
        /// <summary>
        /// 移除所有图片
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void RemoveAll_Click(object sender, RoutedEventArgs e)
        {
            if (this.LazadaSkus.IsEmptyAndGreaterThanZero())
            {
                foreach (var item in this.LazadaSkus)
                {
                    // Every row is reset to a single empty add slot; values and thumbnails stay as
                    // they are.
                    item.ImageUrls = new LazadaProImage[] { new LazadaProImage(null) };
                }
            }
        }

        /// <summary>
        /// 清空属性
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void EmptyAll_Click(object sender, RoutedEventArgs e)
        {
            // Assigns an empty array to SelecedItems rather than null.
            AttributeName.SelecedItems = new string[0];
        }
        #endregion
        #region[翻译所有]

        /// <summary>
        /// 翻译选中规格中的图片
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TranslationAllImage(object sender, RoutedEventArgs e)
        {
            Specifications speciifcations = (sender as Hyperlink).Tag as Specifications;
            if (speciifcations.ImageUrls.IsEmptyAndGreaterThanZero())
            {
                // The progress bar stays shown until the callback below runs, on success or on
                // error.
                _progressBar.IsShow = true;
                _progressBar.Message = "正在加载图片";
                Action<ThreadProxyCallbackResult> callback = (ThreadProxyCallbackResult callbackMethod) =>
                {
                    _progressBar.IsShow = false;
                    _progressBar.Message = "";
                    if (callbackMethod.HasError)
                    {
                        MessageBoxHelper.ShowMessage(callbackMethod.Error.Message);
                    }
                    else
                    {
                        var Images = callbackMethod.Result as List<UploadImageInfo>;
                        Specifications taskPost = callbackMethod.Tag as Specifications;
                        // Only uploads that report IsSuccess reach the translation dialog, all
                        // listed under English.
                        Dictionary<LanguagesEnum, string[]> pairs = new Dictionary<LanguagesEnum, string[]> { { LanguagesEnum.en, Images.Where(o => o.IsSuccess).Select(o => o.LazadaUrl).ToArray() } };
                        // The dialog is created and shown through
                        // Application.Current.Dispatcher.Invoke. Its result callback goes through
                        // the dispatcher again before it changes the row's images.
                        Application.Current.Dispatcher.Invoke(new Action(() =>
                        {
                            var result = new ControlLibrary.MelroDex.SelectTranslateImages(pairs, ShopType.Lazada, (List<ControlLibrary.MelroDex.ImagesData> datas) =>
                            {
                                var imagesDatas = datas;
                                Application.Current.Dispatcher.Invoke(new Action(() =>
                                {
                                    // ImageConvert maps each local image, via its upload, to a
                                    // translated URL; images without a translation keep their
                                    // object.
                                    taskPost.ImageUrls = ImageConvert(taskPost.ImageUrls, imagesDatas.ToList(), Images);
                                }));
                            }).ShowDialog();
                            if (result == true)
                            {
                                MessageBoxHelper.ShowMessage("翻译完成");
                                // After an OK close, a message is shown and AppContext.ReadData is
                                // called.
                                AppContext.ReadData();
                            }
                        }));

                    }
                };
                // The row goes along as the tag and is read back as taskPost in the callback.
                ThreadProxy.Execute(ProductImageItemsConvert, speciifcations.ImageUrls, AppContext.CurrentShop, callback, speciifcations);
            }
            else
            {
                MessageBoxHelper.ShowMessage("可操作的图片为空");
            }



        }
        /// <summary>
        /// 所有图片上传到所以商城
        /// </summary>
        /// <param name="ImageUrls"></param>
        /// <param name="CurrentShop"></param>
        /// <returns></returns>
        private List<UploadImageInfo> ProductImageItemsConvert(LazadaProImage[] ImageUrls, OnlineShop CurrentShop)
        {
            // Collects the non-blank URIs in order and uploads them through ProductBLL for
            // AppContext.CurrentShop. An empty list throws with the same message the handlers show
            // when there are no images.
            List<string> proImages = new List<string>();
            foreach (var item in ImageUrls)
            {
                if (!string.IsNullOrWhiteSpace(item.ImageUri))
                {
                    proImages.Add(item.ImageUri);
                }
            }
            if (proImages.IsEmptyAndGreaterThanZero())
            {
                return ProductBLL.CreateInstance(AppContext.CurrentShop).UploadImage(proImages.ToArray());
            }
            else
            {
                throw new Exception("可操作的图片为空");
            }
        }
        #endregion
        #region[编译图片]
        /// <summary>
        /// 编译所有图片
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CompileAllImage(object sender, RoutedEventArgs e)
        {
            Specifications speciifcations = (sender as Hyperlink).Tag as Specifications;
            if (speciifcations.ImageUrls.IsEmptyAndGreaterThanZero())
            {
                List<EditImageInfoModel> editImageInfos = new List<EditImageInfoModel>();

                foreach (var item in speciifcations.ImageUrls)
                {
                    bool isSelect = false;
                    // Each distinct non-blank URI of this one row is offered once to
                    // BatchEditImage.
                    if (!editImageInfos.Contains(u => u.ImageUrl == item.ImageUri))
                    {
                        if (!string.IsNullOrWhiteSpace(item?.ImageUri))
                        {
                            editImageInfos.Add(new EditImageInfoModel(item.ImageUri, isSelect));
                        }
                    }
                }
                if (editImageInfos.IsEmptyAndGreaterThanZero())
                {
                    var editImage = new BatchEditImage(editImageInfos, false);
                    var results = editImage.ShowDialog();
                    if (results == true)
                    {
                        List<LazadaProImage> proImages = new List<LazadaProImage>(speciifcations.ImageUrls);
                        foreach (var item in editImage.ImgResult)
                        {
                            if (!string.IsNullOrWhiteSpace(item.Value))
                            {
                                // Each non-blank edited result replaces the first slot holding its
                                // source URI with a new LazadaProImage. The original object is
                                // left unchanged, whereas EditImage_Click changes URIs in place.
                                LazadaProImage FindData = proImages.FirstOrDefault(s => s.ImageUri == item.Key);
                                int index = proImages.IndexOf(FindData);
                                proImages[index] = new LazadaProImage(item.Value);
                            }
                        }
                        speciifcations.ImageUrls = proImages.ToArray();
                    }
                }
                else
                {
                    MessageBoxHelper.ShowMessage("可操作的图片为空");
                }
            }
            else
            {
                MessageBoxHelper.ShowMessage("可操作的图片为空");
            }
        }
        #endregion

        #region[PS精修图片]
        /// <summary>
        /// 选中的规格中精修图片
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void PrettyPicturesAllImage(object sender, RoutedEventArgs e)
        {
            Specifications speciifcations = (sender as Hyperlink).Tag as Specifications;
            if (speciifcations.ImageUrls.IsEmptyAndGreaterThanZero())
            {
                _progressBar.IsShow = true;
                _progressBar.Message = "正在加载图片";
                Action<ThreadProxyCallbackResult> callbackMethod = (ThreadProxyCallbackResult callback) =>
                {
                    _progressBar.IsShow = false;
                    // The progress bar is hidden first, so it closes whether the upload failed or
                    // not.
                    _progressBar.Message = "";
                    if (callback.HasError)
                    {
                        MessageBoxHelper.ShowMessage(callback.Error.Message);
                    }
                    else
                    {
                        var Images = callback.Result as List<UploadImageInfo>;
                        // Every upload result's LazadaUrl is passed to the retouch dialog, without
                        // the IsSuccess filter the translation handlers apply.
                        var addWaterTask = new ControlLibrary.MelroDex.PrettyPictures(Images.Select(o => o.LazadaUrl).ToArray());
                        var result = addWaterTask.ShowDialog();
                        if (result == true)
                        {
                            speciifcations.ImageUrls = ImageConvert(speciifcations.ImageUrls, addWaterTask.Data, Images);
                        }
                    }
                };
                // The row is captured by the lambda above, so no tag is passed to ThreadProxy.
                ThreadProxy.Execute(ProductImageItemsConvert, speciifcations.ImageUrls, AppContext.CurrentShop, callbackMethod, null);
            }
            else
            {
                MessageBoxHelper.ShowMessage("可操作的图片为空");
            }
        }
        /// <summary>
        /// 图片转换
        /// </summary>
        /// <param name="images"></param>
        /// <param name="imagesDatas"></param>
        /// <param name="Images"></param>
        /// <returns></returns>
        public static LazadaProImage[] ImageConvert(LazadaProImage[] images, List<JSON.GTA.ControlLibrary.MelroDex.ImagesData> imagesDatas, List<UploadImageInfo> Images)
        {
            // Each non-blank image is traced through two lookups. Its URI is found as SourceUrl in
            // the upload list to get the LazadaUrl, and that LazadaUrl is found as
            // InitialImagesUrl among entries of type TranslatedImages to get TranslatedImagesUrl.
            // Example: local a.jpg uploaded as L1, with a TranslatedImages entry mapping L1 to T1,
            // becomes a new LazadaProImage T1. Blank slots and images with no non-blank
            // translation keep their original object.
            if (images.IsEmptyAndGreaterThanZero())
            {
                List<LazadaProImage> imagesList = images.ToList();
                for (int index = 0; index < imagesList.Count; index++)
                {
                    if (!string.IsNullOrWhiteSpace(imagesList[index].ImageUri))
                    {
                        if (!string.IsNullOrWhiteSpace(imagesDatas.FirstOrDefault(o => o.InitialImagesUrl == Images.FirstOrDefault(i => i.SourceUrl == imagesList[index].ImageUri)?.LazadaUrl && o.Type == ControlLibrary.MelroDex.ImagesDataType.TranslatedImages)?.TranslatedImagesUrl))
                        {
                            imagesList[index] = new LazadaProImage(imagesDatas.FirstOrDefault(o => o.InitialImagesUrl == Images.FirstOrDefault(i => i.SourceUrl == imagesList[index].ImageUri).LazadaUrl && o.Type == ControlLibrary.MelroDex.ImagesDataType.TranslatedImages).TranslatedImagesUrl);
                        }
                    }
                }
                return imagesList.ToArray();
            }
            else
            {
                // An input that fails the IsEmptyAndGreaterThanZero check is returned as the same
                // array.
                return images;
            }
        }
        #endregion

        #region[移除图片]
        /// <summary>
        /// 恢复首图事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void removeImage_Click(object sender, RoutedEventArgs e)
        {
            Specifications speciifcations = (sender as Hyperlink).Tag as Specifications;
            // The row is reset to one empty add slot, the same state a new row starts with.
            speciifcations.ImageUrls = new LazadaProImage[] { new LazadaProImage(null) };
            MessageBoxHelper.ShowMessage("移除成功");
        }
        #endregion

        #region[应用到所有属性]
        /// <summary>
        /// 应用到所有属性
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ApplyToAllProperties(object sender, RoutedEventArgs e)
        {
            Specifications speciifcations = (sender as Hyperlink).Tag as Specifications;
            foreach (var item in LazadaSkus)
            {
                if (item != speciifcations)
                {
                    // Each other row receives new LazadaProImage objects with the same URIs. Later
                    // in-place URI edits, such as watermarking or batch editing, then change only
                    // the row they are made on. Empty slots are copied too, so the source row's
                    // layout is kept, while values and thumbnails stay untouched.
                    item.ImageUrls = speciifcations.ImageUrls.Select(i => new LazadaProImage(i.ImageUri)).ToArray();
                }
            }
            MessageBoxHelper.ShowMessage("应用成功");
        }
        #endregion

        #region[翻译主图规格图]
        /// <summary>
        /// 移除选中规格名称图片
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void _delete1_Click(object sender, RoutedEventArgs e)
        {
            Specifications specifications = null;
            if (sender is ImageButton)
            {
                specifications = (sender as ImageButton).DataContext as Specifications;
            }
            else if (sender is Hyperlink)
            {
                specifications = (sender as Hyperlink).DataContext as Specifications;
            }
            // Only the thumbnail is removed. Here the row comes from DataContext, whereas
            // Delete_Click reads it from Tag.
            specifications.ColorThumbnail = null;
        }
        /// <summary>
        /// 翻译所有选中的规格图片
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TranslationAllImage_Click(object sender, RoutedEventArgs e)
        {
            List<LazadaProImage> proImages = new List<LazadaProImage>();

            // URIs are collected across all rows without duplicates, so an image shared by several
            // rows is uploaded and translated once.
            foreach (var item in this.LazadaSkus)
            {
                foreach (var val in item.ImageUrls)
                {
                    if (!string.IsNullOrWhiteSpace(val?.ImageUri))
                    {
                        if (!proImages.Contains(o => o?.ImageUri == val?.ImageUri))
                        {
                            proImages.Add(val);
                        }
                    }
                }
            }
            if (proImages.IsEmptyAndGreaterThanZero())
            {
                _progressBar.IsShow = true;
                _progressBar.Message = "正在加载图片....";
                Action<ThreadProxyCallbackResult> callback = (ThreadProxyCallbackResult callbackResult) =>
                {
                    _progressBar.IsShow = false;
                    _progressBar.Message = "";
                    if (callbackResult.HasError)
                    {
                        MessageBoxHelper.ShowMessage(callbackResult.Error.Message);
                    }
                    else
                    {
                        var Images = callbackResult.Result as List<UploadImageInfo>;
                        // As in TranslationAllImage, only successful uploads are offered, all
                        // listed under English.
                        Dictionary<LanguagesEnum, string[]> pairs = new Dictionary<LanguagesEnum, string[]> { { LanguagesEnum.en, Images.Where(o => o.IsSuccess).Select(o => o.LazadaUrl).ToArray() } };
                        Application.Current.Dispatcher.Invoke(new Action(() =>
                        {
                            var result = new ControlLibrary.MelroDex.SelectTranslateImages(pairs, ShopType.Lazada, (List<ControlLibrary.MelroDex.ImagesData> datas) =>
                            {
                                var imagesDatas = datas;
                                foreach (var item in this.LazadaSkus)
                                {
                                    // Every row is remapped, so a translated image is replaced in
                                    // each row where it appears.
                                    item.ImageUrls = ImageConvert(item.ImageUrls, imagesDatas.ToList(), Images);
                                }
                            }).ShowDialog();
                            if (result == true)
                            {
                                MessageBoxHelper.ShowMessage("翻译完成");
                                AppContext.ReadData();
                            }
                        }));

                    }
                };
                // No tag is needed because the callback reads LazadaSkus directly.
                ThreadProxy.Execute(ProductImageItemsConvert, proImages.ToArray(), AppContext.CurrentShop, callback, null);
            }
            else
            {
                MessageBoxHelper.ShowMessage("可操作的图片为空");
            }
        }
        /// <summary>
        /// 精修所有选中规格图片
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void PrettyPicturesAllImage_Click(object sender, RoutedEventArgs e)
        {
            List<LazadaProImage> proImages = new List<LazadaProImage>();

            // Distinct non-blank images from all rows are gathered, as in
            // TranslationAllImage_Click, so each image is uploaded and retouched once.
            foreach (var item in this.LazadaSkus)
            {
                foreach (var val in item.ImageUrls)
                {
                    if (!string.IsNullOrWhiteSpace(val?.ImageUri))
                    {
                        if (!proImages.Contains(o => o?.ImageUri == val?.ImageUri))
                        {
                            proImages.Add(val);
                        }
                    }
                }
            }
            if (proImages.IsEmptyAndGreaterThanZero())
            {
                _progressBar.IsShow = true;
                _progressBar.Message = "正在加载图片....";
                Action<ThreadProxyCallbackResult> callbackMethod = (ThreadProxyCallbackResult callback) =>
                {
                    _progressBar.IsShow = false;
                    _progressBar.Message = "";
                    if (callback.HasError)
                    {
                        MessageBoxHelper.ShowMessage(callback.Error.Message);
                    }
                    else
                    {
                        var Images = callback.Result as List<UploadImageInfo>;
                        var addWaterTask = new ControlLibrary.MelroDex.PrettyPictures(Images.Select(o => o.LazadaUrl).ToArray());
                        var result = addWaterTask.ShowDialog();
                        if (result == true)
                        {
                            foreach (var item in this.LazadaSkus)
                            {
                                // After an OK close, every row is remapped through ImageConvert
                                // with the dialog's Data, replacing each image for which a
                                // translated-type entry exists.
                                item.ImageUrls = ImageConvert(item.ImageUrls, addWaterTask.Data, Images);
                            }
                        }
                    }
                };
                ThreadProxy.Execute(ProductImageItemsConvert, proImages.ToArray(), AppContext.CurrentShop, callbackMethod, null);
            }
            else
            {
                MessageBoxHelper.ShowMessage("可操作的图片为空");
            }

        }

        #endregion

        #region[移除首图]
        /// <summary>
        /// 移除选中规格名称的首图事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DeleteValue_Click(object sender, RoutedEventArgs e)
        {
            // The clicked button's Tag holds the value text. Nothing happens when AttributeName is
            // missing or the value is blank.
            var Value = ((ImageButton)sender).Tag?.ToString();
            if (AttributeName != null && !Value.IsEmpty())
            {
                var Items = AttributeName?.SelecedItems?.Cast<string>()?.ToList();
                Items?.Remove(Value);
                // A new List is assigned rather than the old collection being edited, so the
                // SelecedItems setter runs with the shorter list. If SelecedItems was null, null
                // is assigned back.
                AttributeName.SelecedItems = Items;
            }
        }
        #endregion

        #region[增加多种规格]
        /// <summary>
        /// 增加多种规格
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void AddMore_Click(object sender, RoutedEventArgs e)
        {
            // As in AddingSpecifications_Click, a non-empty label is required first.
            if (this.AttributeName == null || this.AttributeName.Label.IsEmpty())
            {
                MessageBoxHelper.ShowMessage("请先输入规格名称或选择一个规格！");
                return;
            }
            // The dialog receives this control's AttributeName instance itself, and its result is
            // not checked.
            new SelectProductSkuAttr(this.AttributeName).ShowDialog();
        }
        #endregion
    }
}
