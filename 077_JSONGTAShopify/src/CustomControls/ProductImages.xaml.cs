/*
 * Edits a product's image list. It exposes two dependency properties: Value hands the product to
 * ProductImagesViewModel.Product, and Values is kept in sync in both directions with the view
 * model's Values. The _isInteriorChanged flag breaks the echo: while an outside assignment to
 * Values is being copied into the view model, the view model's change event does not write back.
 * The control also lets the user copy the selected image's URL through a context menu and reorder
 * images by dragging one list item onto another.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Windows;
using System.Windows.Controls;

using JSON.GTA.ControlLibrary;
using JSON.GTA.Utilities;
using JSON.GTA.Entity;
using JSON.GTA.Shopify.Entity;
using JSON.GTA.Shopify.ViewModel;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace JSON.GTA.Shopify.CustomControls
{
	/// <summary>
	/// ProductImages.xaml 的交互逻辑
	/// </summary>
    public partial class ProductImages : UserControl
    {
        private ProductImagesViewModel _viewModel;
        private bool _isInteriorChanged;

        public ProductImages()
        {
            // The view model receives MessageBoxHelper.Confirm as its confirmation callback, and
            // it subscribes before InitializeComponent so changes made during initialisation are
            // already observed.
            _viewModel = new ProductImagesViewModel(MessageBoxHelper.Confirm);
            _viewModel.ValuesChnaged += ViewModel_ValuesChnaged;
            this.InitializeComponent();
            this.Content = _viewModel;
        }

        /// <summary>
        /// Only changes that start inside the view model are copied out to Values; during
        /// OnValuesChanged the flag is true, so nothing is written back.
        /// </summary>
        void ViewModel_ValuesChnaged(object sender, EventArgs e)
        {
            if (!_isInteriorChanged)
            {
                this.Values = _viewModel.Values;
            }
        }

        public static readonly DependencyProperty ValueProperty =DependencyProperty.Register("Value", typeof(ShopifyProduct), typeof(ProductImages), new UIPropertyMetadata(OnValueChanged));//回调
        
        public static readonly DependencyProperty ValuesProperty = DependencyProperty.Register("Values", typeof(IEnumerable<ShopifyImage>), typeof(ProductImages),
																		new PropertyMetadata(OnValuesChanged));//每个产品的图片 回调

        #region Properties

        /// <summary>
        /// Subscriptions go straight to the view model's SelectImages event, so handlers attached
        /// in XAML are raised by the view model, not by this control.
        /// </summary>
        public event EventHandler<SelectImageEventArgs> SelectImage //点击时间
        {
            add { _viewModel.SelectImages += value; }
            remove { _viewModel.SelectImages -= value; }
        }

        public ShopifyProduct Value
        {
            get
            {
                return (ShopifyProduct)GetValue(ValueProperty);
            }
            set
            {
                SetValue(ValueProperty, value);
            }
        }
        private static void OnValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((ProductImages)d)._viewModel.Product = e.NewValue as ShopifyProduct;
        }

        public IEnumerable<ShopifyImage> Values
        {
            get
            {
                return (IEnumerable<ShopifyImage>)GetValue(ValuesProperty);
            }
            set
            {
                SetValue(ValuesProperty, value);
            }
        }
        /// <summary>
        /// The flag is set around the assignment so the resulting ValuesChnaged event does not
        /// reassign Values; a value that is not a ShopifyImage[] reaches the view model as null.
        /// </summary>
        private static void OnValuesChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            var d = (ProductImages)sender;
            d._isInteriorChanged = true;
            d._viewModel.Values = e.NewValue as ShopifyImage[];
            d._isInteriorChanged = false;
        }

        #endregion
        #region Event Handlers

        private void CopyText_Click(object sender, RoutedEventArgs e)
        {
            // Menu items are disabled in ContextMenuOpening when no item with a Value is selected,
            // which keeps this dereference from being reached with nothing selected.
            ClipboardUtility.SetText(_viewModel.SelectedItem.Value.ImageUrl);//点击图片的时候选中链接复制
        }

        private void ContextMenu_ContextMenuOpening(object sender, ContextMenuEventArgs e)//指定右键时候的图片是否为空
        {
            var menu = (ContextMenu)sender;
            for (int i = 0; i < menu.Items.Count; i++)
            {
                (menu.ItemContainerGenerator.ContainerFromIndex(i) as MenuItem).IsEnabled = _viewModel.SelectedItem != null && _viewModel.SelectedItem.Value != null;
            }
        }
        /// <summary>
        /// Starts a move drag whose payload is the item's DataContext; DoDragDrop blocks until the
        /// drop ends.
        /// </summary>
        private void ListBoxItem_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)//鼠标左键点下时添加一个拽动事件
        {
            if (e.ButtonState==MouseButtonState.Pressed&&sender is ListBoxItem)
            {
                ListBoxItem lbi = sender as ListBoxItem;//当前鼠标下的项
                DragDrop.DoDragDrop(lbi, lbi.DataContext, DragDropEffects.Move);
            }
        }
        private void ListBoxItem_Drop(object sender, DragEventArgs e)//放下时添加事件
        {
            // Only ProductImageItem payloads dropped onto an item whose DataContext is also a
            // ProductImageItem are handed to Drag; anything else is ignored.
            var dragged = e.Data.GetData(typeof(ProductImageItem)) as ProductImageItem;
            var target = ((ListBoxItem)sender).DataContext as ProductImageItem;
            if (dragged != null && target != null)
            {
                _viewModel.Drag(dragged, target);
            }
        }

        #endregion
    }
}
