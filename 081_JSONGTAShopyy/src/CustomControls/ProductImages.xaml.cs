/*
 * Shows a ProductImagesViewModel as the control's content and keeps the Values dependency property
 * and the view model's values in step in both directions. A value set from outside is pushed into
 * the view model while _isInteriorChanged is raised, so the ValuesChnaged event that push causes
 * is not echoed back into Values. Changes made inside the view model go out through Values. The
 * control also copies an image address, enables the context menu, reorders items by drag and drop,
 * and passes SelectImage subscriptions straight to the view model.
 */
using JSON.GTA.ControlLibrary;
using JSON.GTA.Shopyy.Entity;
using JSON.GTA.Shopyy.Views;
using JSON.GTA.Shopyy.ViewModel;
using JSON.GTA.Utilities;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;

namespace JSON.GTA.Shopyy.CustomControls
{
    /// <summary>
    /// 交互逻辑
    /// </summary>
    public partial class ProductImages : UserControl
    {
        #region PrivateMember
        private ProductImagesViewModel _viewModel;
        /// <summary>
        /// Is true only while OnValuesChanged is handing an outside value to the view model.
        /// </summary>
        private bool _isInteriorChanged;
        #endregion

        public ProductImages()
        {
            // The confirm method is passed to the view model for its own use.
            _viewModel = new ProductImagesViewModel(MessageBoxHelper.Confirm);
            _viewModel.ValuesChnaged += ViewModel_ValuesChnaged;
            InitializeComponent();
            // The content is the view model object itself.
            this.Content = _viewModel;
        }

        private void ViewModel_ValuesChnaged(object sender, EventArgs e)
        {
            // Without this check, setting Values from outside would write the view model's values
            // back onto Values during the same change.
            if (!_isInteriorChanged)
            {
                Values = _viewModel.Values;
            }
        }

        #region CustomizationProperty

        public static readonly DependencyProperty ValuesProperty = DependencyProperty.Register(
            "Values",
            typeof(IEnumerable<ShopyyProImage>),
            typeof(ProductImages),
            new UIPropertyMetadata(null, OnValuesChanged));


        public IEnumerable<ShopyyProImage> Values
        {
            get { return (IEnumerable<ShopyyProImage>)GetValue(ValuesProperty); }
            set { SetValue(ValuesProperty, value); }
        }

        private static void OnValuesChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            var current = (ProductImages)sender;
            current._isInteriorChanged = true;
            // Only an array reaches the view model, so any other sequence arrives there as null.
            current._viewModel.Values = (e.NewValue as ShopyyProImage[]);
            current._isInteriorChanged = false;
        }
        #endregion

        #region ImageSaveAs_Click

        private void ImageSaveAs_Click(object sender, RoutedEventArgs e)
        {
        }
        #endregion
        #region CopyText_Click
        private void CopyText_Click(object sender, RoutedEventArgs e)
        {
            // Copies the image address of the item's Value, the same Value whose presence enables
            // the menu.
            ClipboardUtility.SetText(_viewModel.SelectedItem.Value.ImageUri);
        }
        #endregion

        #region ContextMenu_ContextMenuOpening
        private void ContextMenu_ContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
            ContextMenu menu = (ContextMenu)sender;
            // Every menu item is enabled or disabled together, and only a selected item that has a
            // Value enables them.
            for (int i = 0; i < menu.Items.Count; i++)
            {
                (menu.ItemContainerGenerator.ContainerFromIndex(i) as MenuItem).IsEnabled = _viewModel.SelectedItem != null && _viewModel.SelectedItem.Value != null;
            }
        }
        #endregion
        #region ListBoxItem_PreviewMouseLeftButtonDown
        private void ListBoxItem_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ButtonState == MouseButtonState.Pressed && sender is ListBoxItem)
            {
                var drag = sender as ListBoxItem;
                // The item's DataContext is the drag payload that ListBoxItem_Drop reads back as a
                // ProductImageItem.
                DragDrop.DoDragDrop(drag, drag.DataContext, DragDropEffects.Move);
            }
        }
        #endregion

        #region ListBoxItem_Drop
        private void ListBoxItem_Drop(object sender, DragEventArgs e)
        {
            var sourceItem = e.Data.GetData(typeof(ProductImageItem)) as ProductImageItem;
            var targetItem = ((ListBoxItem)sender).DataContext as ProductImageItem;

            // Drops of other data, or onto items without a ProductImageItem, are ignored.
            if (sourceItem != null && targetItem != null)
            {
                // The view model carries out the move from the dragged item to the target item.
                _viewModel.Drag(sourceItem, targetItem);
            }
        }
        #endregion

        /// <summary>
        /// Handlers are stored on the view model's SelectImages event, so removing one must go
        /// through this event too.
        /// </summary>
        public event EventHandler<SelectImageEventArgs> SelectImage
        {
            add
            {
                this._viewModel.SelectImages += value;
            }
            remove
            {
                this._viewModel.SelectImages -= value;
            }
        }
    }
}
