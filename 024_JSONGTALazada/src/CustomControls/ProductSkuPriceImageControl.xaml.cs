/*
 * Shows a product's SKU list as an editable grid of per-SKU images and writes edits back onto the
 * SKU objects. Assigning SkuPricesInfo flattens each SKU into a LazadaProductImageInfo row with up
 * to three attribute pairs, eight image slots and a colour thumbnail. It stores those rows in
 * Images and then rebuilds the grid columns; changing IsShowThumbnail only rebuilds the columns.
 * The click, drag and drop handlers edit a row in place and then call OnImagesChanged, which
 * copies every row's images back to its SKU. The _isBinding flag stops that write-back while the
 * rows are being rebuilt.
 */
using JSON.GTA.ControlLibrary;
using JSON.GTA.Controls;
using JSON.GTA.Lazada.Entity;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace JSON.GTA.Lazada.CustomControls
{
    /// <summary>
    /// ProductSkuPriceImageControl.xaml 的交互逻辑
    /// </summary>
    public partial class ProductSkuPriceImageControl : UserControl
    {
        /// <summary>
        /// True only while OnSkuPricesInfoChanged is building new rows; OnImagesChanged does
        /// nothing while it is set.
        /// </summary>
        private bool _isBinding = false;

        public ProductSkuPriceImageControl()
        {
            InitializeComponent();
        }

        #region IsShowThumbnail
        /// <summary>
        /// IsShowThumbnail Dependency Property
        /// </summary>
        public static readonly DependencyProperty IsShowThumbnailProperty =
            DependencyProperty.Register("IsShowThumbnail", typeof(bool), typeof(ProductSkuPriceImageControl), new PropertyMetadata(false,OnIsShowThumbnailChanged));
        
        /// <summary>
        /// Gets or sets the IsShowThumbnail property.
        /// </summary>
        public bool IsShowThumbnail
        {
            get { return (bool)GetValue(IsShowThumbnailProperty); }
            set { SetValue(IsShowThumbnailProperty, value); }
        }
        /// <summary>
        /// Forwards to the bool overload of OnSkuPricesInfoChanged, which ignores both values.
        /// </summary>
        private static void OnIsShowThumbnailChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((ProductSkuPriceImageControl)d).OnSkuPricesInfoChanged((bool)e.NewValue, (bool)e.OldValue);
        }
        /// <summary>
        /// Column layout depends on IsShowThumbnail but the rows do not, so only the columns are
        /// rebuilt here.
        /// </summary>
        private void OnSkuPricesInfoChanged(bool newValue, bool oldValue)
        {
            UpdateVeiwColumns();
        }
        #endregion


        #region SkuPricesInfo
        /// <summary>
        /// SkuPricesInfo Dependency Property
        /// </summary>
        public static readonly DependencyProperty SkuPricesInfoProperty =
            DependencyProperty.Register("SkuPricesInfo", typeof(System.Collections.ObjectModel.ReadOnlyCollection<LazadaSkuPrice>), typeof(ProductSkuPriceImageControl), new PropertyMetadata(null, OnSkuPricesInfoChanged));

        /// <summary>
        /// Gets or sets the SkuPricesInfo property.
        /// </summary>
        public System.Collections.ObjectModel.ReadOnlyCollection<LazadaSkuPrice> SkuPricesInfo
        {
            get { return (System.Collections.ObjectModel.ReadOnlyCollection<LazadaSkuPrice>)GetValue(SkuPricesInfoProperty); }
            set { SetValue(SkuPricesInfoProperty, value); }
        }

        /// <summary>
        /// Handles changes to the SkuPricesInfo property.
        /// </summary>
        private static void OnSkuPricesInfoChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((ProductSkuPriceImageControl)d).OnSkuPricesInfoChanged((System.Collections.ObjectModel.ReadOnlyCollection<LazadaSkuPrice>)e.NewValue, (System.Collections.ObjectModel.ReadOnlyCollection<LazadaSkuPrice>)e.OldValue);
        }

        /// <summary>
        /// Rebuilds the Images rows from the SkuPricesInfo property.
        /// </summary>
        private void OnSkuPricesInfoChanged(System.Collections.ObjectModel.ReadOnlyCollection<LazadaSkuPrice> newValue, System.Collections.ObjectModel.ReadOnlyCollection<LazadaSkuPrice> oldValue)
        {
            // Set before Images is replaced, so any write-back reached during the rebuild is
            // skipped rather than pushing half-built rows into the SKUs.
            _isBinding = true;
            List<LazadaProductImageInfo> imageInfos = new List<LazadaProductImageInfo>();

            // A null or empty SkuPricesInfo still falls through and publishes an empty row list,
            // which clears the grid.
            if (SkuPricesInfo != null && SkuPricesInfo.Any())
            {
                foreach (var item in SkuPricesInfo)
                {
                    LazadaProductImageInfo outItem = new LazadaProductImageInfo();

                    // Attributes past the third are ignored; e.g. attributes Color=Red, Size=M
                    // fill AttrName1/AttrValue1 and AttrName2/AttrValue2 and leave slot 3 empty.
                    if (item.SkuAttributes?.Any() == true)
                    {
                        for (int i = 0; i < item.SkuAttributes.Count; i++)
                        {
                            switch (i)
                            {
                                case 0:
                                    outItem.AttrName1 = item.SkuAttributes[i].AttrName;
                                    outItem.AttrValue1 = item.SkuAttributes[i].AttrValue;
                                    break;
                                case 1:
                                    outItem.AttrName2 = item.SkuAttributes[i].AttrName;
                                    outItem.AttrValue2 = item.SkuAttributes[i].AttrValue;
                                    break;
                                case 2:
                                    outItem.AttrName3 = item.SkuAttributes[i].AttrName;
                                    outItem.AttrValue3 = item.SkuAttributes[i].AttrValue;
                                    break;
                                default:
                                    break;
                            }
                        }
                    }

                    // Only the first eight entries of ImageUrls are placed in Image1..Image8, and
                    // later ones are left out of the row. The slots receive the same
                    // LazadaProImage objects the SKU's array holds, not copies, so changing an
                    // ImageUri through a row is also seen through the SKU.
                    if (item.ImageUrls?.Any() == true)
                    {
                        for (int i = 0; i < item.ImageUrls.Length; i++)
                        {
                            switch (i)
                            {
                                case 0:
                                    outItem.Image1 = item.ImageUrls[i];
                                    break;
                                case 1:
                                    outItem.Image2 = item.ImageUrls[i];
                                    break;
                                case 2:
                                    outItem.Image3 = item.ImageUrls[i];
                                    break;
                                case 3:
                                    outItem.Image4 = item.ImageUrls[i];
                                    break;
                                case 4:
                                    outItem.Image5 = item.ImageUrls[i];
                                    break;
                                case 5:
                                    outItem.Image6 = item.ImageUrls[i];
                                    break;
                                case 6:
                                    outItem.Image7 = item.ImageUrls[i];
                                    break;
                                case 7:
                                    outItem.Image8 = item.ImageUrls[i];
                                    break;
                                default:
                                    break;
                            }
                        }
                    }

                    // The row keeps the thumbnail as a plain URI string; a SKU without a thumbnail
                    // gives null.
                    outItem.ColorThumbnail = item.ColorThumbnail?.ImageUri;

                    imageInfos.Add(outItem);
                }
            }

            // SetCurrentValue changes the value without replacing any binding set on Images, and a
            // new ReadOnlyCollection is created each time so the new rows arrive as a changed
            // value.
            SetCurrentValue(ImagesProperty, new System.Collections.ObjectModel.ReadOnlyCollection<LazadaProductImageInfo>(imageInfos));
            _isBinding = false;
            // Columns are rebuilt after the rows because the attribute columns come from
            // SkuPricesInfo, which may now carry different attribute names.
            UpdateVeiwColumns();
        }


        /// <summary>
        /// Delegate used only to re-run UpdateVeiwColumns on the UI thread.
        /// </summary>
        private delegate void UpdateVeiwColumnsHandl();
        /// <summary>
        /// Rebuilds gridView.Columns from scratch in a fixed order: one column per distinct
        /// attribute name of the first SKU, then the optional thumbnail column, the eight image
        /// columns and the two action columns.
        /// </summary>
        private void UpdateVeiwColumns()
        {
            // Grid columns belong to the UI thread; off it, the else branch re-invokes this method
            // through the application dispatcher.
            if(ApplicationExt.IsUIThread(Application.Current))
            {
                // Clearing first makes every call start from an empty grid, so repeated calls
                // never duplicate columns.
                this.gridView.Columns.Clear();
                Dictionary<string, string> attrNames = new Dictionary<string, string>();
                if (SkuPricesInfo != null && SkuPricesInfo.Any())
                {
                    // Only the first SKU's attributes name the columns; the attribute names of
                    // later SKUs are not consulted.
                    if (SkuPricesInfo?.FirstOrDefault()?.SkuAttributes != null)
                    {
                        foreach (var item in SkuPricesInfo.FirstOrDefault()?.SkuAttributes)
                        {
                            // Blank names are skipped and a repeated name is added once; e.g.
                            // first-SKU attributes Color, Size, Color give the two keys Color and
                            // Size.
                            if (!string.IsNullOrWhiteSpace(item.AttrName) && !attrNames.Keys.Contains(item.AttrName))
                            {
                                attrNames.Add(item.AttrName, item.AttrName);
                            }
                        }
                    }
                }

                string[] Title = new string[attrNames.Keys.Count];
                int iIndex = 0;
                foreach (var item in attrNames)
                {
                    Title[iIndex] = item.Key;
                    // The Nth key enumerated gets a column that shows, sorts and filters on the
                    // row property AttrValueN, so with two keys the columns bind AttrValue1 and
                    // AttrValue2.
                    this.gridView.Columns.Add(
                        new MultiFonctionGridViewColumn()
                        {
                            Header = item.Value,
                            SortFields = "AttrValue" + (iIndex + 1),
                            FilterField = "AttrValue" + (iIndex + 1),
                            Width = 100,
                            FilterType = FilterType.CruxFilter,
                            DisplayMemberBinding = new System.Windows.Data.Binding("AttrValue" + (iIndex + 1))
                        }
                    );
                    iIndex++;
                    // Stops once iIndex reaches 6, so at most six attribute columns are added.
                    if (iIndex > 5)
                    {
                        break;
                    }
                }

                // The thumbnail column is present only when IsShowThumbnail is true, which is why
                // a change to that property rebuilds the columns.
                if (IsShowThumbnail)
                {
                    this.gridView.Columns.Add(this.ThumbnailColumn);
                }
                // These are named column objects held by the control; they are not recreated but
                // re-added after the Clear above on each rebuild.
                this.gridView.Columns.Add(this.Image1Column);
                this.gridView.Columns.Add(this.Image2Column);
                this.gridView.Columns.Add(this.Image3Column);
                this.gridView.Columns.Add(this.Image4Column);
                this.gridView.Columns.Add(this.Image5Column);
                this.gridView.Columns.Add(this.Image6Column);
                this.gridView.Columns.Add(this.Image7Column);
                this.gridView.Columns.Add(this.Image8Column);
                this.gridView.Columns.Add(this.OperationColumn);
                this.gridView.Columns.Add(this.ImageToColumn);
            }
            else
            {
                // Dispatcher.Invoke is synchronous, so a caller on another thread returns only
                // after the columns have been rebuilt.
                Application.Current.Dispatcher.Invoke(new UpdateVeiwColumnsHandl(UpdateVeiwColumns));
            }
        }
        #endregion

        #region Images
        /// <summary>
        /// Images Dependency Property
        /// </summary>
        public static readonly DependencyProperty ImagesProperty =
            DependencyProperty.Register("Images", typeof(System.Collections.ObjectModel.ReadOnlyCollection<LazadaProductImageInfo>), typeof(ProductSkuPriceImageControl), new PropertyMetadata(null));

        /// <summary>
        /// Gets or sets the Images property.
        /// </summary>
        public System.Collections.ObjectModel.ReadOnlyCollection<LazadaProductImageInfo> Images
        {
            get { return (System.Collections.ObjectModel.ReadOnlyCollection<LazadaProductImageInfo>)GetValue(ImagesProperty); }
            set { SetValue(ImagesProperty, value); }
        }

        /// <summary>
        /// Pushes every row's images and thumbnail back to its SKU in SkuPricesInfo. The Images
        /// property has no change callback, so each editing handler calls this itself after
        /// changing a row.
        /// </summary>
        private void OnImagesChanged()
        {
            // Skipped while rows are being rebuilt and when there are no rows. Otherwise every row
            // is written back on each call, not only the one that was edited.
            if (!_isBinding && Images != null && Images.Any())
            {
                foreach (var item in Images)
                {
                    // Collects the non-empty slots in slot order and closes gaps; e.g. Image1 and
                    // Image3 set with Image2 blank gives the two-element array [Image1, Image3],
                    // so after the next rebuild that third picture sits in slot 2.
                    List<LazadaProImage> skuImages = new List<LazadaProImage>();
                    if(item.Image1!=null && !string.IsNullOrWhiteSpace(item.Image1.ImageUri))
                    {
                        skuImages.Add(item.Image1);
                    }
                    if (item.Image2 != null && !string.IsNullOrWhiteSpace(item.Image2.ImageUri))
                    {
                        skuImages.Add(item.Image2);
                    }
                    if (item.Image3 != null && !string.IsNullOrWhiteSpace(item.Image3.ImageUri))
                    {
                        skuImages.Add(item.Image3);
                    }
                    if (item.Image4 != null && !string.IsNullOrWhiteSpace(item.Image4.ImageUri))
                    {
                        skuImages.Add(item.Image4);
                    }
                    if (item.Image5 != null && !string.IsNullOrWhiteSpace(item.Image5.ImageUri))
                    {
                        skuImages.Add(item.Image5);
                    }
                    if (item.Image6 != null && !string.IsNullOrWhiteSpace(item.Image6.ImageUri))
                    {
                        skuImages.Add(item.Image6);
                    }
                    if (item.Image7 != null && !string.IsNullOrWhiteSpace(item.Image7.ImageUri))
                    {
                        skuImages.Add(item.Image7);
                    }
                    if (item.Image8 != null && !string.IsNullOrWhiteSpace(item.Image8.ImageUri))
                    {
                        skuImages.Add(item.Image8);
                    }
                    // With several SKUs each row must be matched to its SKU by attributes; with a
                    // single SKU the else branch writes to that one, and with none nothing is
                    // written.
                    if (SkuPricesInfo != null && SkuPricesInfo.Any() && SkuPricesInfo.Count() > 1)
                    {
                        // Builds the row's key as "Name:Value" pairs joined by commas, skipping
                        // pairs whose value is blank; e.g. Color=Red, Size=M gives
                        // "Color:Red,Size:M".
                        StringBuilder sb = new StringBuilder();
                        if (!string.IsNullOrWhiteSpace(item.AttrValue1))
                        {
                            sb.Append(item.AttrName1 + ":" + item.AttrValue1);
                        }
                        if (!string.IsNullOrWhiteSpace(item.AttrValue2))
                        {
                            sb.Append("," + item.AttrName2 + ":" + item.AttrValue2);
                        }
                        if (!string.IsNullOrWhiteSpace(item.AttrValue3))
                        {
                            sb.Append("," + item.AttrName3 + ":" + item.AttrValue3);
                        }

                        // Each SKU's key joins all of its attributes in the same format, and the
                        // first SKU whose key equals the row's key is updated; a row that matches
                        // no SKU writes nothing.
                        var matchingSku = SkuPricesInfo.FirstOrDefault(s => string.Join(",", s?.SkuAttributes?.Select(v => v?.AttrName + ":" + v?.AttrValue)) == sb.ToString());
                        if (matchingSku != null)
                        {
                            // The SKU gets a new LazadaProImage built from the row's thumbnail
                            // string, or null when the row has none.
                            matchingSku.ColorThumbnail = item.ColorThumbnail == null ? null : new LazadaProImage(item.ColorThumbnail);
                            // The array holds the row's own LazadaProImage objects, so the row and
                            // the SKU keep sharing them.
                            matchingSku.ImageUrls = skuImages.ToArray();
                        }
                    }
                    else
                    {
                        if (SkuPricesInfo != null && SkuPricesInfo.Any())
                        {
                            SkuPricesInfo[0].ColorThumbnail = item.ColorThumbnail == null ? null : new LazadaProImage(item.ColorThumbnail);
                            SkuPricesInfo[0].ImageUrls = skuImages.ToArray();
                        }
                    }
                }
            } 
        }
        #endregion
        #region event
        /// <summary>
        /// Adds local files chosen by the user to the row whose button was clicked, then writes the
        /// row back.
        /// </summary>
        private void selectLocalImage_Click(object sender, RoutedEventArgs e)
        {
            IEnumerable<Uri> images;
            // The chosen images are used only when the helper returns true.
            if (SelectImageHelper.SelectLocalImages(out images, false, true))
            {
                // Each selected Uri is stored by its AbsoluteUri string.
                IEnumerable<string> files = images.Select(item => item.AbsoluteUri);
                if (files!=null && files.Any())
                {
                    // The button's Tag carries the row that the button belongs to.
                    LazadaProductImageInfo sku = (LazadaProductImageInfo)(((ImageButton)sender).Tag);
                    // Each file fills the lowest-numbered slot that is null or has a blank
                    // ImageUri; e.g. with Image1 and Image3 filled, three files go to Image2,
                    // Image4 and Image5. Once all eight slots are full, further files are dropped.
                    foreach (var item in files)
                    {
                        if (sku.Image1 == null || string.IsNullOrWhiteSpace(sku.Image1.ImageUri))
                        {
                            sku.Image1 = new LazadaProImage(item);
                        }
                        else if (sku.Image2 == null || string.IsNullOrWhiteSpace(sku.Image2.ImageUri))
                        {
                            sku.Image2 = new LazadaProImage(item);
                        }
                        else if (sku.Image3 == null || string.IsNullOrWhiteSpace(sku.Image3.ImageUri))
                        {
                            sku.Image3 = new LazadaProImage(item);
                        }
                        else if (sku.Image4 == null || string.IsNullOrWhiteSpace(sku.Image4.ImageUri))
                        {
                            sku.Image4 = new LazadaProImage(item);
                        }
                        else if (sku.Image5 == null || string.IsNullOrWhiteSpace(sku.Image5.ImageUri))
                        {
                            sku.Image5 = new LazadaProImage(item);
                        }
                        else if (sku.Image6 == null || string.IsNullOrWhiteSpace(sku.Image6.ImageUri))
                        {
                            sku.Image6 = new LazadaProImage(item);
                        }
                        else if (sku.Image7 == null || string.IsNullOrWhiteSpace(sku.Image7.ImageUri))
                        {
                            sku.Image7 = new LazadaProImage(item);
                        }
                        else if (sku.Image8 == null || string.IsNullOrWhiteSpace(sku.Image8.ImageUri))
                        {
                            sku.Image8 = new LazadaProImage(item);
                        }
                    }

                    // Writes the updated row back to its SKU.
                    OnImagesChanged();
                }
            }
        }

        /// <summary>
        /// Uses the same first-empty-slot filling as selectLocalImage_Click, but the images come
        /// from SelectOnlineImages.
        /// </summary>
        private void selectOnlineImage_Click(object sender, RoutedEventArgs e)
        {
            IEnumerable<Uri> images;
            if (SelectImageHelper.SelectOnlineImages(out images, false))
            {
                IEnumerable<string> files = images.Select(item => item.AbsoluteUri);
                if (files != null && files.Any())
                {
                    LazadaProductImageInfo sku = (LazadaProductImageInfo)(((ImageButton)sender).Tag);
                    foreach (var item in files)
                    {
                        if (sku.Image1 == null || string.IsNullOrWhiteSpace(sku.Image1.ImageUri))
                        {
                            sku.Image1 = new LazadaProImage(item);
                        }
                        else if (sku.Image2 == null || string.IsNullOrWhiteSpace(sku.Image2.ImageUri))
                        {
                            sku.Image2 = new LazadaProImage(item);
                        }
                        else if (sku.Image3 == null || string.IsNullOrWhiteSpace(sku.Image3.ImageUri))
                        {
                            sku.Image3 = new LazadaProImage(item);
                        }
                        else if (sku.Image4 == null || string.IsNullOrWhiteSpace(sku.Image4.ImageUri))
                        {
                            sku.Image4 = new LazadaProImage(item);
                        }
                        else if (sku.Image5 == null || string.IsNullOrWhiteSpace(sku.Image5.ImageUri))
                        {
                            sku.Image5 = new LazadaProImage(item);
                        }
                        else if (sku.Image6 == null || string.IsNullOrWhiteSpace(sku.Image6.ImageUri))
                        {
                            sku.Image6 = new LazadaProImage(item);
                        }
                        else if (sku.Image7 == null || string.IsNullOrWhiteSpace(sku.Image7.ImageUri))
                        {
                            sku.Image7 = new LazadaProImage(item);
                        }
                        else if (sku.Image8 == null || string.IsNullOrWhiteSpace(sku.Image8.ImageUri))
                        {
                            sku.Image8 = new LazadaProImage(item);
                        }
                    }

                    OnImagesChanged();
                }
            }
        }

        /// <summary>
        /// Empties all eight slots of the clicked row; the write-back then gives its SKU an empty
        /// ImageUrls array.
        /// </summary>
        private void RemoveAllImage_Click(object sender, RoutedEventArgs e)
        {
            LazadaProductImageInfo sku= (LazadaProductImageInfo)(((ImageButton)sender).Tag);

            sku.Image1 = null;
            sku.Image2 = null;
            sku.Image3 = null;
            sku.Image4 = null;
            sku.Image5 = null;
            sku.Image6 = null;
            sku.Image7 = null;
            sku.Image8 = null;

            OnImagesChanged();
        }

        /// <summary>
        /// Starts a move drag that carries the clicked image's Tag; an image without a Tag cannot
        /// be dragged. DoDragDrop blocks until the drop ends.
        /// </summary>
        private void Image_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ButtonState == MouseButtonState.Pressed)
            {
                JSON.GTA.Controls.Image panel = (JSON.GTA.Controls.Image)sender;
                if(panel.Tag !=null)
                {
                    System.Windows.DragDrop.DoDragDrop(panel, panel.Tag, DragDropEffects.Move);
                }

            }
        }

        /// <summary>
        /// Handles a drop of one image onto another by exchanging their URIs.
        /// </summary>
        private void Image_Drop(object sender, DragEventArgs e)
        {
            if(Images!=null)
            {
                LazadaProImage sourceImageUrl = null;
                // Holds the dragged image read from the drag data; sourceImageUrl below holds the
                // image under the drop point.
                LazadaProImage targetImageUrl = e.Data.GetData(typeof(LazadaProImage)) as LazadaProImage;
                JSON.GTA.Controls.Image panel = (JSON.GTA.Controls.Image)sender;
                if(panel.Tag is LazadaProImage)
                {
                    sourceImageUrl = panel.Tag as LazadaProImage;
                }

                // The reference comparison stops an image from being swapped with itself, and drag
                // data of any other type gives null, so nothing happens.
                if (targetImageUrl != null && sourceImageUrl != null && targetImageUrl != sourceImageUrl)
                {
                    // Only the ImageUri strings are exchanged while the objects stay in their
                    // slots. The two pictures therefore trade places, even between two rows, and
                    // any SKU array holding those objects sees the swap.
                    string temp = sourceImageUrl.ImageUri;
                    sourceImageUrl.ImageUri = targetImageUrl.ImageUri;
                    targetImageUrl.ImageUri = temp;
                    OnImagesChanged();
                }
            }           
        }

        /// <summary>
        /// Blanks the image's URI instead of clearing the slot; the write-back skips blank slots,
        /// and the pickers treat the slot as free.
        /// </summary>
        private void DeleteImage_Click(object sender, RoutedEventArgs e)
        {
            var imageUrl = ((MenuItem)sender).Tag as LazadaProImage;
            imageUrl.ImageUri = string.Empty;
            OnImagesChanged();
        }

        /// <summary>
        /// Copies the clicked row's eight images onto every row, itself included, as fresh objects
        /// made by SetImage so that rows do not share image instances.
        /// </summary>
        private void ImageToAll_Click(object sender, RoutedEventArgs e)
        {
            LazadaProductImageInfo imageInfo = ((System.Windows.Documents.Hyperlink)sender).Tag as LazadaProductImageInfo;
            foreach (var item in Images)
            {
                item.Image1 = SetImage(imageInfo.Image1);
                item.Image2 = SetImage(imageInfo.Image2);
                item.Image3 = SetImage(imageInfo.Image3);
                item.Image4 = SetImage(imageInfo.Image4);
                item.Image5 = SetImage(imageInfo.Image5);
                item.Image6 = SetImage(imageInfo.Image6);
                item.Image7 = SetImage(imageInfo.Image7);
                item.Image8 = SetImage(imageInfo.Image8);
            }

            OnImagesChanged();
        }



        /// <summary>
        /// Returns a copy carrying the same URI and IsWatermark flag, or null for a null slot, so
        /// an empty slot stays empty when copied.
        /// </summary>
        private LazadaProImage SetImage(LazadaProImage image)
        {
            if (image != null)
            {
                return new LazadaProImage(image?.ImageUri) { IsWatermark = image.IsWatermark };
            }

            return image;
        }

        /// <summary>
        /// Works like ImageToAll_Click but only for rows whose first attribute value equals the
        /// clicked row's; e.g. clicking a Color=Red row updates every Red row whatever its size.
        /// The comparison is ordinal and case-sensitive, and two null values also match.
        /// </summary>
        private void ImageToAttr1_Click(object sender, RoutedEventArgs e)
        {
            LazadaProductImageInfo imageInfo = ((System.Windows.Documents.Hyperlink)sender).Tag as LazadaProductImageInfo;
            foreach (var item in Images)
            {
                if (item.AttrValue1 == imageInfo.AttrValue1)
                {
                    item.Image1 = SetImage(imageInfo.Image1);
                    item.Image2 = SetImage(imageInfo.Image2);
                    item.Image3 = SetImage(imageInfo.Image3);
                    item.Image4 = SetImage(imageInfo.Image4);
                    item.Image5 = SetImage(imageInfo.Image5);
                    item.Image6 = SetImage(imageInfo.Image6);
                    item.Image7 = SetImage(imageInfo.Image7);
                    item.Image8 = SetImage(imageInfo.Image8);
                }
            }

            OnImagesChanged();
        }

        /// <summary>
        /// Same as ImageToAttr1_Click, but matches on the second attribute value instead.
        /// </summary>
        private void ImageToAttr2_Click(object sender, RoutedEventArgs e)
        {
            LazadaProductImageInfo imageInfo = ((System.Windows.Documents.Hyperlink)sender).Tag as LazadaProductImageInfo;
            foreach (var item in Images)
            {
                if (item.AttrValue2 == imageInfo.AttrValue2)
                {
                    item.Image1 = SetImage(imageInfo.Image1);
                    item.Image2 = SetImage(imageInfo.Image2);
                    item.Image3 = SetImage(imageInfo.Image3);
                    item.Image4 = SetImage(imageInfo.Image4);
                    item.Image5 = SetImage(imageInfo.Image5);
                    item.Image6 = SetImage(imageInfo.Image6);
                    item.Image7 = SetImage(imageInfo.Image7);
                    item.Image8 = SetImage(imageInfo.Image8);
                }
            }

            OnImagesChanged();
        }

        /// <summary>
        /// Same as ImageToAttr1_Click, but matches on the third attribute value; rows with no third
        /// attribute all hold null there and so all match one another.
        /// </summary>
        private void ImageToAttr3_Click(object sender, RoutedEventArgs e)
        {
            LazadaProductImageInfo imageInfo = ((System.Windows.Documents.Hyperlink)sender).Tag as LazadaProductImageInfo;
            foreach (var item in Images)
            {
                if (item.AttrValue3 == imageInfo.AttrValue3)
                {
                    item.Image1 = SetImage(imageInfo.Image1);
                    item.Image2 = SetImage(imageInfo.Image2);
                    item.Image3 = SetImage(imageInfo.Image3);
                    item.Image4 = SetImage(imageInfo.Image4);
                    item.Image5 = SetImage(imageInfo.Image5);
                    item.Image6 = SetImage(imageInfo.Image6);
                    item.Image7 = SetImage(imageInfo.Image7);
                    item.Image8 = SetImage(imageInfo.Image8);
                }
            }

            OnImagesChanged();
        }

        /// <summary>
        /// Clears the clicked row's thumbnail; the write-back then sets the SKU's ColorThumbnail to
        /// null.
        /// </summary>
        private void DeleteThumbnailImage_Click(object sender, RoutedEventArgs e)
        {
            LazadaProductImageInfo sku = ((ImageButton)sender).Tag as LazadaProductImageInfo;
            sku.ColorThumbnail = null;
            OnImagesChanged();
        }

        /// <summary>
        /// Replaces the clicked row's thumbnail with one local image stored as its absolute URI
        /// string; a false return or a blank URI changes nothing.
        /// </summary>
        private void selectLocalThumbnailImage_Click(object sender, RoutedEventArgs e)
        {
            Uri image;
            if (SelectImageHelper.SelectLocalImage(out image, false))
            {
                if (!string.IsNullOrWhiteSpace(image?.AbsoluteUri))
                {
                    LazadaProductImageInfo sku = (LazadaProductImageInfo)(((ImageButton)sender).Tag);
                    sku.ColorThumbnail = image?.AbsoluteUri;
                    OnImagesChanged();
                }
            }
        }

        /// <summary>
        /// Same as selectLocalThumbnailImage_Click, but the image comes from SelectOnlineImage.
        /// </summary>
        private void selectOnlineThumbnailImage_Click(object sender, RoutedEventArgs e)
        {
            Uri image;
            if (SelectImageHelper.SelectOnlineImage(out image, false))
            {
                if (!string.IsNullOrWhiteSpace(image?.AbsoluteUri))
                {
                    LazadaProductImageInfo sku = (LazadaProductImageInfo)(((ImageButton)sender).Tag);
                    sku.ColorThumbnail = image?.AbsoluteUri;
                    OnImagesChanged();
                }
            }
        }

        #endregion
    }
}
