/*
 * Shows a product's images through a ProductImagesViewModel that the control creates and sets as
 * its content, and keeps the Value and Values dependency properties in step with it. Value is
 * forwarded to the view model's Product, and Values is handed to it as an array. Changes that the
 * view model reports are pushed back into Values, and _isInteriorChanged stops that exchange from
 * looping. Dropping one image on another calls the view model's Drag, clicking an empty slot opens
 * a NewAddImages dialog, and a context menu saves or copies the selected image's URI. Progress
 * messages and progress bar requests from the view model are raised again as this control's
 * events.
 */
using JSON.GTA.Arise.BLL;
using JSON.GTA.Arise.Entity;
using JSON.GTA.BasicLibrary;
using JSON.GTA.ControlLibrary;
using JSON.GTA.Entity;
using JSON.GTA.Utilities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace JSON.GTA.Arise.Controls
{
    /// <summary>
    /// 阿里产品图片控件
    /// </summary>
    public partial class ProductImages : UserControl
    {
        /// <summary>
        /// 产品
        /// </summary>
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register("Value", typeof(AriseProduct), typeof(ProductImages), new UIPropertyMetadata(null, OnValueChanged));

        /// <summary>
        /// 产品信息
        /// </summary>
        public AriseProduct Value
        {
            get { return (AriseProduct)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        /// <summary>
        /// Forwards the new product straight to the view model, which the constructor creates
        /// before any property can be set.
        /// </summary>
        private static void OnValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as ProductImages)._viewModel.Product = e.NewValue as AriseProduct;
        }

        /// <summary>
        /// Raised again from the view model's ProgressMessage delegate; if nothing is subscribed,
        /// the message is dropped.
        /// </summary>
        public event EventHandler<ProgressMessageEventArgsBase> ProgressMessage;

        private void OnProgressMessage(string message)
        {
            if (this.ProgressMessage != null)
            {
                this.ProgressMessage(this, new ProgressMessageEventArgsBase(message));
            }
        }


        /// <summary>
        /// Raised again from the view model's IsShowProgressBar delegate, carrying the show or hide
        /// flag.
        /// </summary>
        public event EventHandler<IsShowProgressBarEventArgsBase> IsShowProgressBar;

        private void OnIsShowProgressBar(bool isShow)
        {
            if (this.IsShowProgressBar != null)
            {
                this.IsShowProgressBar(this, new IsShowProgressBarEventArgsBase(isShow));
            }
        }
        public static readonly DependencyProperty ValuesProperty = DependencyProperty.Register("Values", typeof(IEnumerable<AriseProductImage>), typeof(ProductImages), new UIPropertyMetadata(null, OnValuesChanged));
        /// <summary>
        /// 图片集合
        /// </summary>
        public IEnumerable<AriseProductImage> Values
        {
            get { return (IEnumerable<AriseProductImage>)GetValue(ValuesProperty); }
            set { SetValue(ValuesProperty, value); }
        }

        /// <summary>
        /// The flag is raised around the hand-off, so that if the view model reports the change
        /// back through ValuesChnaged, that report is not written back into Values.
        /// </summary>
        private static void OnValuesChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            ProductImages productImages = sender as ProductImages;
            productImages._isInteriorChanged = true;
            // Any IEnumerable is passed on to the view model as an array.
            productImages._viewModel.Values = (e.NewValue as IEnumerable<AriseProductImage>)?.ToArray();
            productImages._isInteriorChanged = false;
        }

        public ProductImages()
        {
            // The same 8 is passed here and to the NewAddImages dialog in
            // Border_PreviewMouseLeftButtonDown.
            this._viewModel = new ProductImagesViewModel(8);
            // The delegates and the event are wired before InitializeComponent, and the view model
            // becomes Content only after it, replacing any content the markup set.
            this._viewModel.ProgressMessage = OnProgressMessage;
            this._viewModel.ValuesChnaged += this.ViewModel_ValuesChnaged;
            this._viewModel.IsShowProgressBar = OnIsShowProgressBar;
            this.InitializeComponent();
            this.Content = this._viewModel;
        }
        /// <summary>
        /// A drop onto either an image or its border passes the dragged item and the item under the
        /// pointer to Drag; if the data is not a ProductImageItem or the target has none, nothing
        /// happens.
        /// </summary>
        private void ListBoxItem_Drop(object sender, DragEventArgs e)
        {
            //事件源是被拖动的图片
            ProductImageItem drogData = e.Data.GetData(typeof(ProductImageItem)) as ProductImageItem;

            if (sender is JSON.GTA.Controls.Image)
            {
                //拖动过程中碰到的图片
                ProductImageItem target = (sender as JSON.GTA.Controls.Image).DataContext as ProductImageItem;

                if (drogData != null && target != null)
                {
                    this._viewModel.Drag(drogData, target);
                }
            }
            if (sender is Border)
            {
                ProductImageItem borderTarget = (sender as Border).DataContext as ProductImageItem;

                if (drogData != null && borderTarget != null)
                {
                    this._viewModel.Drag(drogData, borderTarget);
                }
            }
        }

        /// <summary>
        /// Values is set here only when the change did not come from OnValuesChanged; setting it
        /// re-enters OnValuesChanged, which raises the flag before handing the array back, so the
        /// round trip stops there.
        /// </summary>
        private void ViewModel_ValuesChnaged(object sender, EventArgs e)
        {
            if (!this._isInteriorChanged)
            {
                this.Values = this._viewModel.Values;
            }
        }

        /// <summary>
        /// DoDragDrop blocks until the drag ends; the image's DataContext becomes the drag data
        /// that ListBoxItem_Drop reads back as a ProductImageItem.
        /// </summary>
        private void ListBoxItem_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ButtonState == MouseButtonState.Pressed && sender is JSON.GTA.Controls.Image)
            {
                JSON.GTA.Controls.Image productImage = sender as JSON.GTA.Controls.Image;
                DragDrop.DoDragDrop(productImage, productImage.DataContext, DragDropEffects.Move);
            }
        }
        /// <summary>
        /// Created in the constructor and never replaced, so every handler here can use it without
        /// a null check.
        /// </summary>
        private ProductImagesViewModel _viewModel;
        /// <summary>
        /// True only while OnValuesChanged is passing a new Values array to the view model.
        /// </summary>
        private bool _isInteriorChanged = false;
        /// <summary>
        /// Every menu item is enabled only when a selected item with a value exists;
        /// ImageSaveAs_Click and CopyText_Click depend on this, because they use SelectedItem.Value
        /// without checking it.
        /// </summary>
        private void ContextMenu_ContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
            ContextMenu contextMenu = (ContextMenu)sender;
            for (int i = 0; i < contextMenu.Items.Count; i++)
            {
                (contextMenu.ItemContainerGenerator.ContainerFromIndex(i) as MenuItem).IsEnabled = this._viewModel.SelectedItem != null && this._viewModel.SelectedItem.Value != null;
            }
        }

        private void ImageSaveAs_Click(object sender, RoutedEventArgs e)
        {
            ImageUtility.SaveAs(this._viewModel.SelectedItem.Value.ImageUri);
        }

        private void CopyText_Click(object sender, RoutedEventArgs e)
        {
            ClipboardUtility.SetText(this._viewModel.SelectedItem.Value.ImageUri);
        }

        /// <summary>
        /// A command parameter that is not a ProductImageItem reaches the view model as null.
        /// </summary>
        private void RemoveAllImage_Executeds(object sender, ExecutedRoutedEventArgs e)
        {
            ProductImageItem parameter = e.Parameter as ProductImageItem;
            this._viewModel.RemoveAllImage_Executeds(this._viewModel, parameter);
        }
        private void Hyperlink_Click(object sender, RoutedEventArgs e)
        {
        }


        /// <summary>
        /// Only a slot whose item has no image URI, including a border with no ProductImageItem,
        /// opens the dialog; clicking a filled slot does nothing here.
        /// </summary>
        private void Border_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (string.IsNullOrWhiteSpace(((sender as Border).DataContext as ProductImageItem)?.Value?.ImageUri))
            {
                NewAddImages newAddImage = new NewAddImages(_viewModel.Product.GetImages, _viewModel.CurrentShop, 8, SelectImageType.All, false);
                if (newAddImage.ShowDialog() == true)
                {
                    // Only a confirmed dialog adds its ImageUrls to the view model; a cancelled
                    // one changes nothing.
                    ProductImagesViewModel.AddImages(this._viewModel, newAddImage.ImageUrls);
                }
            }
        }
    }
}
