/*
 * Code-behind for editing two lists of variation values and picking variation attributes in two
 * list boxes. Selections flow both ways. Setting GatherShopeeVariationAttrss pushes its
 * SelectItem1 and SelectItem2 arrays into _ListBox and _ListBox1, and user changes in those boxes
 * are written back into the same arrays on each box's DataContext. Each variation value can carry
 * a CustomImage that is chosen from local or online sources, removed, or swapped with another
 * value by drag and drop. A watermark check box stays checked only for images with a file URI.
 */
using JSON.GTA.ControlLibrary;
using JSON.GTA.Shopee.Entity;
using JSON.GTA.Shopee.ViewModel;
using JSON.GTA.Utilities;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;

using Colors = System.Windows.Media.Colors;
using Image = JSON.GTA.Controls.Image;
using SelectImageType = JSON.GTA.Entity.SelectImageType;

namespace JSON.GTA.Shopee.CustomControls
{
    /// <summary>
    /// 商品规格
    /// </summary>
    public partial class SpecificationsChoice : UserControl
    {
        /// <summary>
        /// The change callback resyncs the second list box before the first. Both resyncs only add
        /// items, so selections already in a box stay selected.
        /// </summary>
        public static readonly DependencyProperty GatherShopeeVariationAttrssProperty = DependencyProperty.Register("GatherShopeeVariationAttrss", typeof(GatherShopeeVariationAttr), typeof(SpecificationsChoice), new PropertyMetadata(OnGatherShopeeVariationAttrssProperty));

        /// <summary>
        /// These flags are set while model selections are pushed into _ListBox and _ListBox1. Each
        /// SelectedItems.Add raises SelectionChanged, and without the guard the handler would write
        /// a partial selection back to SelectItem1 or SelectItem2 partway through the loop.
        /// </summary>
        private bool IsSelectionChanged;

        private bool IsSelectionChanged1;

        public SpecificationsChoice()
        {
            InitializeComponent();
        }
        public GatherShopeeVariationAttr GatherShopeeVariationAttrss
        {
            get { return (GatherShopeeVariationAttr)GetValue(GatherShopeeVariationAttrssProperty); }
            set { SetValue(GatherShopeeVariationAttrssProperty, value); }
        }
        private static void OnGatherShopeeVariationAttrssProperty(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as SpecificationsChoice).ListBox1_IsVisibleChanged();
            (d as SpecificationsChoice).ListBox_IsVisibleChanged();
        }
        private void DeleteItem2_Click(object sender, RoutedEventArgs e)
        {
            // Builds a new Values2 array without the clicked button's Tag value. Entries are
            // compared with !=, so every entry equal to it is dropped.
            var item = (VariationValue)((Button)sender).Tag;
            GatherShopeeVariationAttrss.Values2 = GatherShopeeVariationAttrss.Values2.ToList().Where(o => o != item).ToArray();
        }
        private void ClearAllVariation2_Click(object sender, RoutedEventArgs e)
        {
            // Clearing _ListBox1 raises SelectionChanged with the guard off, so SelectItem2
            // becomes an empty array. The next handler does the same for _ListBox and SelectItem1.
            _ListBox1.SelectedItems.Clear();
        }

        private void ClearAllVariation1_Click(object sender, RoutedEventArgs e)
        {
            _ListBox.SelectedItems.Clear();
        }

        private void DeleteItem_Click(object sender, RoutedEventArgs e)
        {
            var item = (VariationValue)((Button)sender).Tag;
            GatherShopeeVariationAttrss.Values1 = GatherShopeeVariationAttrss.Values1.ToList().Where(o => o != item).ToArray();
        }


        /// <summary>
        /// Fills e.Images with the absolute URIs of the chosen images, or sets Cancel when the
        /// helper reports no selection. Any other selection type leaves e unchanged.
        /// </summary>
        private void productImages_SelectImage(object sender, SelectImageEventArgs e)
        {
            if (e.Type == SelectImageType.SelectLocalImage)
            {
                if (SelectImageHelper.SelectLocalImages(out var uries, false, true, true))
                {
                    e.Images = uries.Select(item => item.AbsoluteUri);
                }
                else
                {
                    e.Cancel = true;
                }
            }
            else if (e.Type == SelectImageType.SelectOnlineImage)
            {
                if (SelectImageHelper.SelectOnlineImages(out var uries, false))
                {
                    e.Images = uries.Select(item => item.AbsoluteUri);
                }
                else
                {
                    e.Cancel = true;
                }
            }
        }
        /// <summary>
        /// Runs the handler above synchronously and returns only the first chosen URI, or null when
        /// the selection was cancelled or no images were set.
        /// </summary>
        private string OnSelectImages(SelectImageType type)
        {
            var e = new SelectImageEventArgs(type);
            this.productImages_SelectImage(this, e);
            return e.Cancel || e.Images == null ? null : e.Images.FirstOrDefault();
        }
        private void selectLocalImage_Click(object sender, RoutedEventArgs e)
        {
            var item = (VariationValue)((ImageButton)sender).Tag;
            string url = OnSelectImages(SelectImageType.SelectLocalImage);
            // A null or blank result leaves the existing CustomImage untouched.
            if (!string.IsNullOrWhiteSpace(url))
            {
                item.CustomImage = new ShopeeProImage(url);
            }
        }

        private void selectOnlineImage_Click(object sender, RoutedEventArgs e)
        {
            var item = (VariationValue)((ImageButton)sender).Tag;
            string url = OnSelectImages(SelectImageType.SelectOnlineImage);
            if (!string.IsNullOrWhiteSpace(url))
            {
                item.CustomImage = new ShopeeProImage(url);
            }

        }

        private void removeImage_Click(object sender, RoutedEventArgs e)
        {
            var item = (VariationValue)((ImageButton)sender).Tag;
            item.CustomImage = null;
        }

        private void Image_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ButtonState == MouseButtonState.Pressed)
            {
                var image = (Image)sender;
                if (image.Tag != null)
                {
                    // The Tag, not the DataContext, is the drag payload, so Image_Drop can read it
                    // back only when the Tag is a VariationValue.
                    DragDrop.DoDragDrop(image, image.Tag, DragDropEffects.Move);
                }
            }
        }

        private void Image_Drop(object sender, DragEventArgs e)
        {
            VariationValue data = null;
            var newdata = e.Data.GetData(typeof(VariationValue)) as VariationValue;
            var image = (Image)sender;
            if (image.DataContext is VariationValue)
            {
                data = image.DataContext as VariationValue;
            }
            // Swaps images between source and target: dragging A (img1) onto B (img2) leaves A
            // with img2 and B with img1. Dropping onto itself, or with either side missing, does
            // nothing.
            if (newdata != null && data != null && newdata != data)
            {
                var dataImage = data.CustomImage;
                data.CustomImage = newdata.CustomImage;
                newdata.CustomImage = dataImage;
            }
        }
        private void waterMark_Checked(object sender, RoutedEventArgs e)
        {
            CheckBox checkBox = (CheckBox)sender;
            if (checkBox.Tag is ShopeeProImage img && checkBox.IsChecked == true && img != null)
            {
                // The image URI is passed through StringUtility.CompletionUri and must parse as
                // absolute. A non-file URI and a parse failure both show a message and uncheck the
                // box, while a file URI stays checked.
                if (Uri.TryCreate(StringUtility.CompletionUri(img.ImageUri), UriKind.Absolute, out var uri))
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

        private void ListBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (IsSelectionChanged)
            {
                return;
            }

            // OfType keeps only ShopeeVariationAttr items, and the array is written to the list
            // box's DataContext rather than to GatherShopeeVariationAttrss.
            var listBox = sender as ListBox;

            (listBox.DataContext as GatherShopeeVariationAttr).SelectItem1 = listBox.SelectedItems.OfType<ShopeeVariationAttr>().ToArray();
        }

        private void ListBox_IsVisibleChanged()
        {
            IsSelectionChanged = true;
            var values = GatherShopeeVariationAttrss;
            // Nothing is added when the property is null or IsEmptyAndGreaterThanZero does not
            // hold for SelectItem1.
            if (values != null && values.SelectItem1.IsEmptyAndGreaterThanZero())
            {
                foreach (var attr in values.SelectItem1)
                {
                    _ListBox.SelectedItems.Add(attr);
                }
            }
            IsSelectionChanged = false;
        }

        private void ListBox1_IsVisibleChanged()
        {
            IsSelectionChanged1 = true;
            var values = GatherShopeeVariationAttrss;
            if (values != null && values.SelectItem2.IsEmptyAndGreaterThanZero())
            {
                foreach (var attr in values.SelectItem2)
                {
                    _ListBox1.SelectedItems.Add(attr);
                }
            }
            IsSelectionChanged1 = false;
        }

        private void ListBox1_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (IsSelectionChanged1)
            {
                return;
            }

            var listBox = sender as ListBox;

            (listBox.DataContext as GatherShopeeVariationAttr).SelectItem2 = listBox.SelectedItems.OfType<ShopeeVariationAttr>().ToArray();
        }
    }
}
