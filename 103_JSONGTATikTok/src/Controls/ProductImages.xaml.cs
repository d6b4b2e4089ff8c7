/*
 * A WPF user control that shows a product's images through a ProductImagesViewModel, which becomes
 * the control's content. The Value dependency property feeds the product to the view model. The
 * Values dependency property is kept in sync in both directions, and _isInteriorChanged stops an
 * update from bouncing back. The view model's progress and progress-bar callbacks are re-raised as
 * public events. Mouse handlers support drag-and-drop reordering, a context menu for the selected
 * image's URL, and a modal dialog for adding images to empty slots.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using JSON.GTA.TikTok.Entity;
using JSON.GTA.Utilities;
using JSON.GTA.Entity;
using JSON.GTA.ControlLibrary;

namespace JSON.GTA.TikTok.Controls {
    /// <summary>
    /// 产品图片管理
    /// </summary>
    public partial class ProductImages : UserControl {

        /// <summary>
        /// 视图模型
        /// </summary>
        private ProductImagesViewModel _viewModel;
        /// <summary>
        /// Set to true only while OnValuesChanged pushes the property into the view model, so
        /// ViewModel_ValuesChnaged does not write the same values back into Values and start a
        /// loop.
        /// </summary>
        private bool _isInteriorChanged;

        /// <summary>
        /// 初始化<see cref="ProductImages"/>控件实例。
        /// </summary>
        public ProductImages() {
            // The callbacks are wired before anything else. Content is assigned after
            // InitializeComponent, so the view model replaces any content that loading the XAML
            // had set.
            _viewModel = new ProductImagesViewModel(9);
            _viewModel.ProgressMessage = OnProgressMessage;
            _viewModel.ValuesChnaged += ViewModel_ValuesChnaged;
            _viewModel.IsShowProgressBar = OnIsShowProgressBar;
            this.InitializeComponent();
            this.Content = _viewModel;
        }

        /// <summary>
        /// The source item comes from the drag data set in ListBoxItem_PreviewMouseLeftButtonDown.
        /// The target is the DataContext of either an image or an empty-slot border. If either one
        /// is missing or not a ProductImageItem, the drop does nothing.
        /// </summary>
        private void ListBoxItem_Drop(object sender, DragEventArgs e) {
            var objSourceData = e.Data.GetData(typeof(ProductImageItem)) as ProductImageItem;
            if (sender is JSON.GTA.Controls.Image) {
                var objTargetData = (sender as FrameworkElement).DataContext as ProductImageItem;
                if (objSourceData != null && objTargetData != null) {
                    _viewModel.Drag(objSourceData, objTargetData);
                }
            }
            if (sender is Border) {
                var objTargetData = (sender as Border).DataContext as ProductImageItem;
                if (objSourceData != null && objTargetData != null) {
                    _viewModel.Drag(objSourceData, objTargetData);
                }
            }

        }

        /// <summary>
        /// 视图模型值更改事件处理。
        /// </summary>
        private void ViewModel_ValuesChnaged(object sender, EventArgs e) {
            // When the change started from OnValuesChanged, the flag is set and Values is left as
            // it is.
            if (!_isInteriorChanged) {
                this.Values = _viewModel.Values;
            }
        }

        /// <summary>
        /// 产品信息。
        /// </summary>
        public TikTokProductInfo Value {
            get { return (TikTokProductInfo)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        /// <summary>
        /// 标识<see cref="ProductImages.Value"/>属性。
        /// </summary>
        public static readonly DependencyProperty ValueProperty =
            DependencyProperty.Register("Value", typeof(TikTokProductInfo), typeof(ProductImages), new UIPropertyMetadata(OnValueChanged));

        /// <summary>
        /// 当<see cref="ProductImages.Value"/>属性值更改时发生。
        /// </summary>
        /// <param name="d"></param>
        /// <param name="e"></param>
        private static void OnValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) {
            var objControl = d as ProductImages;
            // A null or non-TikTokProductInfo value reaches the view model as null.
            objControl._viewModel.Product = e.NewValue as TikTokProductInfo;
        }

        /// <summary>
        /// 进度消息通知事件。
        /// </summary>
        public event EventHandler<ProgressMessageEventArgsBase> ProgressMessage;
        /// <summary>
        /// 进度消息通知。
        /// </summary>
        /// <param name="message">消息。</param>
        private void OnProgressMessage(string message) {
            // The event is raised only when it has subscribers, so a message with no listeners is
            // dropped.
            if (ProgressMessage != null) {
                ProgressMessage(this, new ProgressMessageEventArgsBase(message));
            }
        }

        /// <summary>
        /// 是否显示进度条事件。
        /// </summary>
        public event EventHandler<IsShowProgressBarEventArgsBase> IsShowProgressBar;

        /// <summary>
        /// 是否显示进度条。
        /// </summary>
        /// <param name="isShow">是否显示。</param>
        private void OnIsShowProgressBar(bool isShow) {
            if (IsShowProgressBar != null) {
                IsShowProgressBar(this, new IsShowProgressBarEventArgsBase(isShow));
            }
        }

        /// <summary>
        /// 图片列表。
        /// </summary>
        public IEnumerable<TikTokImageInfo> Values {
            get { return (IEnumerable<TikTokImageInfo>)GetValue(ValuesProperty); }
            set { SetValue(ValuesProperty, value); }
        }

        /// <summary>
        /// 标识<see cref="ProductImages.Values"/>依赖属性。
        /// </summary>
        public static readonly DependencyProperty ValuesProperty =
            DependencyProperty.Register("Values", typeof(IEnumerable<TikTokImageInfo>), typeof(ProductImages), new UIPropertyMetadata(null, OnValuesChanged));

        private static void OnValuesChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e) {
            var objControl = sender as ProductImages;
            // If the view model raises ValuesChnaged during the assignment below, the flag makes
            // the handler skip the write-back.
            objControl._isInteriorChanged = true;
            // An array is passed on as is; any other sequence is copied into an array, and null
            // reaches the view model as null.
            var objValues = e.NewValue as IEnumerable<TikTokImageInfo>;
            // For example, a List holding three images becomes a new three-element array, while an
            // existing array is handed over unchanged.
            objControl._viewModel.Values = e.NewValue as TikTokImageInfo[] ?? (objValues == null ? null : new List<TikTokImageInfo>(objValues).ToArray());
            objControl._isInteriorChanged = false;
        }

        private void ListBoxItem_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e) {
            // The dragged data is the image's DataContext. ListBoxItem_Drop reads it back as a
            // ProductImageItem, and DoDragDrop returns only when the drag ends.
            if (e.ButtonState == MouseButtonState.Pressed && sender is JSON.GTA.Controls.Image) {
                var objControl = sender as JSON.GTA.Controls.Image;
                DragDrop.DoDragDrop(objControl, objControl.DataContext, DragDropEffects.Move);
            }
        }

        private void ContextMenu_ContextMenuOpening(object sender, System.Windows.Controls.ContextMenuEventArgs e) {
            var theContextMenu = (ContextMenu)sender;
            // Every menu item is enabled only when the view model has a selected item that holds
            // an image.
            for (int i = 0; i < theContextMenu.Items.Count; i++) {
                (theContextMenu.ItemContainerGenerator.ContainerFromIndex(i) as MenuItem).IsEnabled = _viewModel.SelectedItem != null && _viewModel.SelectedItem.Value != null;
            }
        }

        private void ImageSaveAs_Click(object sender, RoutedEventArgs e) {
            // This relies on ContextMenu_ContextMenuOpening having disabled the menu when no image
            // is selected.
            ImageUtility.SaveAs(_viewModel.SelectedItem.Value.ImgUrl);

        }

        private void CopyText_Click(object sender, RoutedEventArgs e) {
            ClipboardUtility.SetText(_viewModel.SelectedItem.Value.ImgUrl);
        }

        private void RemoveAllImage_Executeds(object sender, ExecutedRoutedEventArgs e) {
            var parameter = e.Parameter as ProductImageItem;
            // The view model itself is passed as the sender argument, along with the command
            // parameter.
            _viewModel.RemoveAllImage_Executeds(_viewModel, parameter);
        }


        private void Border_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e) {
            // Only a slot without an image URL, or with no item at all, opens the dialog. The
            // chosen URLs are added only when the dialog returns true.
            if (string.IsNullOrWhiteSpace(((sender as Border).DataContext as ProductImageItem)?.Value?.ImgUrl)) {
                var control = new JSON.GTA.ControlLibrary.NewAddImages(null, _viewModel.CurrentShop, 9);

                if (control.ShowDialog() == true) {
                    ProductImagesViewModel.AddImages(_viewModel, control.ImageUrls);
                }
            }
        }

	}
}
