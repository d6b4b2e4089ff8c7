/*
 * A WPF user control that shows a product's images through a ProductImagesViewModel, which becomes
 * the control's Content, and keeps the Values dependency property and the view model's Values in
 * step in both directions. A new Values set from outside goes through OnValuesChanged into the
 * view model, and a change raised by the view model is written back to Values unless the
 * _isInteriorChanged flag marks it as the echo of that push. Dropping one list item on another
 * passes both items to the view model's Drag. Other handlers toggle an image's watermark, save or
 * copy the selected image's URI, and enable the context menu only while an image is selected.
 */
using JSON.GTA.ControlLibrary;
using JSON.GTA.Shopee.Entity;
using JSON.GTA.Shopee.ViewModel;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using JSON.GTA.Utilities;
using System.Collections;
using System.Linq;
using WatermarkSetting = JSON.GTA.ControlLibrary.WatermarkSetting;

namespace JSON.GTA.Shopee.CustomControls
{
    /// <summary>
    /// ProductImages.xaml 的交互逻辑
    /// </summary>
    public partial class ProductImages : UserControl
    {
        public static readonly DependencyProperty ValuesProperty =
            DependencyProperty.Register("Values", typeof(IEnumerable<ShopeeProImage>), typeof(ProductImages), new UIPropertyMetadata(null, OnValuesChanged));
        public static readonly DependencyProperty QualityImageProperty =
    DependencyProperty.Register("QualityImage", typeof(Dictionary<int, string>), typeof(ProductImages), new PropertyMetadata(null));
        public static readonly DependencyProperty ProductProperty =
    DependencyProperty.Register("ProductInfo", typeof(long?), typeof(ProductImages), new UIPropertyMetadata(null));

        /// <summary>
        /// Set as Content after InitializeComponent, so the view model object replaces whatever
        /// content the XAML assigned.
        /// </summary>
        ProductImagesViewModel _viewModel;
        public ProductImages()
        {
            _viewModel = new ProductImagesViewModel(MessageBoxHelper.Confirm);
            _viewModel.ValuesChnaged += ViewModel_ValuesChnaged;
            InitializeComponent();
            this.Content = _viewModel;
        }
        /// <summary>
        /// True only while OnValuesChanged pushes a new collection into the view model, so the
        /// ValuesChnaged event that push raises does not write the same collection back into
        /// Values.
        /// </summary>
        bool _isInteriorChanged;
        private void ViewModel_ValuesChnaged(object sender, EventArgs e)
        {
            if (!_isInteriorChanged)
            {
                Values = _viewModel.Values;
            }
        }
        /// <summary>
        /// Subscriptions go straight to the view model's SelectImages event, so handlers receive
        /// whatever sender and arguments the view model raises.
        /// </summary>
        public event EventHandler<SelectImageEventArgs> SelectImage
        {
            add { _viewModel.SelectImages += value; }
            remove { _viewModel.SelectImages -= value; }
        }

        public IEnumerable<ShopeeProImage> Values
        {
            get
            {
                return (IEnumerable<ShopeeProImage>)GetValue(ValuesProperty);
            }
            set
            {
                SetValue(ValuesProperty, value);
            }
        }
        public Dictionary<int, string> QualityImage
        {
            get
            {
                return (Dictionary<int, string>)GetValue(QualityImageProperty);
            }
            set
            {
                SetValue(QualityImageProperty, value);
            }
        }
        public long? ProductInfo
        {
            get
            {
                return (long?)GetValue(ProductProperty);
            }
            set
            {
                SetValue(ProductProperty, value);
            }
        }
        private static void OnValuesChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            var control = (ProductImages)sender;
            control._isInteriorChanged = true;
            // An array reaches the view model as is; any other IEnumerable, such as a List, is
            // copied into an array here.
            var newValues = e.NewValue as IEnumerable<ShopeeProImage>;
            control._viewModel.Values = newValues == null ? null : (newValues as ShopeeProImage[] ?? newValues.ToArray());
            control._isInteriorChanged = false;

        }

        /// <summary>
        /// The item's DataContext is the drag payload, and ListBoxItem_Drop reads it back as a
        /// ProductImageItem, so a drop only has an effect when the items are bound to
        /// ProductImageItem objects.
        /// </summary>
        private void ListBoxItem_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ButtonState == MouseButtonState.Pressed && sender is ListBoxItem)
            {
                ListBoxItem item = sender as ListBoxItem;
                DragDrop.DoDragDrop(item, item.DataContext, DragDropEffects.Move);
            }
        }
        private void ListBoxItem_Drop(object sender, System.Windows.DragEventArgs e)
        {
            // If the payload is not a ProductImageItem, GetData gives null and the drop is
            // ignored.
            ProductImageItem dragged = e.Data.GetData(typeof(ProductImageItem)) as ProductImageItem;
            ProductImageItem target = ((ListBoxItem)sender).DataContext as ProductImageItem;
            if (dragged != null && target != null)
            {
                _viewModel.Drag(dragged, target);
            }
        }

        /// <summary>
        /// Only images whose URI is a local file can be watermarked. If CheckIsSetting throws, the
        /// flag is left unchanged and the exception text is shown. The finally block resets the
        /// CheckBox to the image's real state. For example, clicking the box for a web image checks
        /// it, a message is shown, and IsChecked goes back to false.
        /// </summary>
        private void ToggleWatermark_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            var imageData = e.Parameter as ShopeeProImage;
            try
            {
                var localPath = new Uri(imageData.ImageUri);
                if (localPath.IsFile)
                {
                    WatermarkSetting.CheckIsSetting(AppContext.CurrentShop, this);
                    imageData.IsWatermark = !imageData.IsWatermark;
                }
                else
                {
                    MessageBoxHelper.ShowMessage(Lang.ImageNotAddWatermarkMessage);
                }
            }
            catch (Exception ex)
            {
                MessageBoxHelper.ShowMessage(ex.Message);
            }
            finally
            {
                var btn = e.OriginalSource as CheckBox;
                if (btn != null)
                    btn.IsChecked = imageData.IsWatermark;
            }
        }

        /// <summary>
        /// This keeps the command disabled unless its parameter is a ShopeeProImage, which Executed
        /// then reads with an as cast.
        /// </summary>
        private void ToggleWatermark_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = e.Parameter is ShopeeProImage;
        }

        /// <summary>
        /// Assumes SelectedItem and its Value are set, which ContextMenu_ContextMenuOpening ensures
        /// by disabling the menu items otherwise.
        /// </summary>
        private void ImageSaveAs_Click(object sender, RoutedEventArgs e)
        {
            ImageUtility.SaveAs(_viewModel.SelectedItem.Value.ImageUri);
        }

        private void CopyText_Click(object sender, RoutedEventArgs e)
        {
            ClipboardUtility.SetText(_viewModel.SelectedItem.Value.ImageUri);
        }

        private void ContextMenu_ContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
            var contextMenu = (ContextMenu)sender;
            // ContainerFromIndex gives null for an item whose container is not generated or is not
            // a MenuItem, and that item is skipped.
            for (int i = 0; i < contextMenu.Items.Count; i++)
            {
                var menuItem = contextMenu.ItemContainerGenerator.ContainerFromIndex(i) as MenuItem;
                if (menuItem != null)
                    menuItem.IsEnabled = _viewModel.SelectedItem != null && _viewModel.SelectedItem.Value != null;
            }
        }

    }
}
