/*
 * Wraps a ProductImagesViewModel in a WPF user control that shows product images and lets the user
 * reorder them by dragging one image onto another. The selected image can be saved, have its path
 * copied, or be removed. Two dependency properties feed the view model: Value sets its Product and
 * Values sets its image list, while the view model's ValuesChnaged event writes its list back into
 * Values. Progress text and progress-bar visibility from the view model are raised again as this
 * control's own events.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using JSON.GTA.Lazada.ViewModel;
using JSON.GTA.Lazada.Entity;
using JSON.GTA.Utilities;
using Image = JSON.GTA.Controls.Image;

namespace JSON.GTA.Lazada.CustomControls
{
    /// <summary>
    /// 商品图拖动排序
    /// </summary>
    public partial class ProductImages : UserControl
    {
        /// <summary>
        /// Created once in the constructor and holds all image state; every handler and property
        /// callback here delegates to it.
        /// </summary>
        private ProductImagesViewModel _viewModel;
        /// <summary>
        /// 标记当前变更是否是内部更新，用于Value属性判断被外部用户变更时，重置ViewModel的值
        /// </summary>
        private bool _isInteriorChanged = false;
        public ProductImages()
        {
            _viewModel = new ProductImagesViewModel(8);
            _viewModel.ProgressMessage = OnProgressMessage;
            _viewModel.ValuesChnaged += this.ViewModel_ValuesChnaged;
            _viewModel.IsShowProgressBar = OnIsShowProgressBar;
            this.InitializeComponent();
            // The view model becomes Content after InitializeComponent, replacing any
            // XAML-declared content, so the display is built from templates bound to the view
            // model.
            this.Content = _viewModel;
        }
        /// <summary>
        /// 拖放图片
        /// </summary>
        private void ListBoxItem_Drop(object sender, DragEventArgs e)
        {
            // The dragged item is the DataContext passed to DoDragDrop in
            // ListBoxItem_PreviewMouseLeftButtonDown. The drop target may be an image or a Border,
            // and in both cases its DataContext is the target slot. Drag is called only when both
            // sides are ProductImageItem.
            var imageItemMove = e.Data.GetData(typeof(ProductImageItem)) as ProductImageItem;
            if (sender is Image)
            {
                var imageItemSeat = (sender as FrameworkElement).DataContext as ProductImageItem; //获取要被拖单-放位置的图片信息
                if (imageItemMove != null && imageItemSeat != null)
                {
                    _viewModel.Drag(imageItemMove, imageItemSeat);
                }
            }
            if (sender is Border)
            {
                var imageItemSeat = (sender as Border).DataContext as ProductImageItem; //获取要被拖单-放位置的图片信息
                if (imageItemMove != null && imageItemSeat != null)
                {
                    _viewModel.Drag(imageItemMove, imageItemSeat);
                }
            }
        }

        /// <summary>
        /// ViewModel对象值发生改变的时候
        /// </summary>
        private void ViewModel_ValuesChnaged(object sender, EventArgs e)
        {
            // Writing Values triggers OnValuesChanged, which passes the same list back to the view
            // model's Values.
            if (!_isInteriorChanged)
            {
                Values = _viewModel.Values;
            }
        }

        /// <summary>
        /// 拖动开始
        /// </summary>
        private void ListBoxItem_PreviewMouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Only presses on an image start a drag, and the drag payload is the image's
            // DataContext, which ListBoxItem_Drop reads back as a ProductImageItem.
            if (e.ButtonState == System.Windows.Input.MouseButtonState.Pressed && sender is Image)
            {
                var imageUri = sender as Image;
                DragDrop.DoDragDrop(imageUri, imageUri.DataContext, DragDropEffects.Move);
            }
        }

        /// <summary>
        /// 相册详情数据
        /// </summary>
        public LazadaProduct Value
        {
            get { return (LazadaProduct)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }
        /// <summary>
        /// 相册详情数据
        /// </summary>
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register("Value", typeof(LazadaProduct), typeof(ProductImages), new UIPropertyMetadata(OnValueChanged));

        /// <summary>
        /// Any new Value is forwarded as the view model's Product; a null or non-LazadaProduct
        /// value arrives as null through the as cast.
        /// </summary>
        private static void OnValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as ProductImages)._viewModel.Product = e.NewValue as LazadaProduct;
        }

        /// <summary>
        /// 进度栏信息
        /// </summary>
        public event EventHandler<EventArgs> ProgressMessage;
        /// <summary>
        /// 通知进度栏信息
        /// </summary>
        private void OnProgressMessage(string message)
        {
            // The message string is passed as the sender with empty args, so subscribers must cast
            // sender to string to read it.
            if (ProgressMessage != null)
            {
                ProgressMessage(message, EventArgs.Empty);
            }
        }

        /// <summary>
        /// 通知主界面显示或隐藏进度条
        /// </summary>
        public event EventHandler<EventArgs> IsShowProgressBar;
        /// <summary>
        /// Same pattern as OnProgressMessage: the boxed bool is passed as the sender.
        /// </summary>
        private void OnIsShowProgressBar(bool isShow)
        {
            if (IsShowProgressBar != null)
            {
                IsShowProgressBar(isShow, EventArgs.Empty);
            }
        }

        /// <summary>
        /// 颜色分类图片列表
        /// </summary>
        public IEnumerable<LazadaProImage> Values
        {
            get { return (IEnumerable<LazadaProImage>)GetValue(ValuesProperty); }
            set { SetValue(ValuesProperty, value); }
        }
        /// <summary>
        /// 颜色分类图片列表
        /// </summary>
        public static readonly DependencyProperty ValuesProperty = DependencyProperty.Register("Values", typeof(IEnumerable<LazadaProImage>), typeof(ProductImages), new UIPropertyMetadata(null, OnValuesChanged));

        /// <summary>
        /// The new value reaches the view model's Values through an as cast to LazadaProImage[], so
        /// only arrays arrive non-null.
        /// </summary>
        private static void OnValuesChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            (sender as ProductImages)._viewModel.Values = e.NewValue as LazadaProImage[];
        }

        private void ContextMenu_ContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
            var menus = sender as ContextMenu;
            // Each menu item is enabled only when there is a selected item whose Value is set; the
            // save-as and copy handlers below read SelectedItem.Value.ImageUri without further
            // checks.
            for (var i = 0; i < menus.Items.Count; i++)
            {
                var item = menus.ItemContainerGenerator.ContainerFromIndex(i) as MenuItem;
                item.IsEnabled = _viewModel.SelectedItem != null && _viewModel.SelectedItem.Value != null;
            }
        }

        /// <summary>
        /// 图片另存为 
        /// </summary>
        private void ImageSaveAs_Click(object sender, RoutedEventArgs e)
        {
            FunctionRecord.Current.Record(GtaFunctions.LazadaModuleViewImageButton);
            ImageUtility.SaveAs(_viewModel.SelectedItem.Value.ImageUri);
        }
        /// <summary>
        /// 复制图片路径
        /// </summary>
        private void CopyText_Click(object sender, RoutedEventArgs e)
        {
            FunctionRecord.Current.Record(GtaFunctions.LazadaModuleCopyAddressButton);
            ClipboardUtility.SetText(_viewModel.SelectedItem.Value.ImageUri);
        }

        private void Hyperlink_Click(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// 移除项
        /// </summary>
        private void RemoveAllImage_Executeds(object sender, System.Windows.Input.ExecutedRoutedEventArgs e)
        {
            var item = e.Parameter as ProductImageItem;
            // The command parameter is the item to remove, and the view model is passed along as
            // the sender argument.
            _viewModel.RemoveAllImage_Executeds(_viewModel, item);
        }
    }
}
