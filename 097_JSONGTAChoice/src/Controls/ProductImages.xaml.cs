/*
 * A WPF user control that shows a product's images through a ProductImagesViewModel, which it
 * creates itself and uses as its Content. Value and Values flow into the view model. The view
 * model's ValuesChnaged event writes Values back, and _isInteriorChanged stops that write while an
 * outside change is being pushed in. Progress text and progress-bar visibility from the view model
 * are raised again as this control's events, and SelectImage subscribers attach directly to the
 * view model. Drag and drop between image items, watermark toggling, removing images and a context
 * menu for saving or copying an image address all act on the view model.
 */
namespace JSON.GTA.Choice.Controls
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;

    using DragDropEffects = System.Windows.DragDropEffects;
    using JSON.GTA.ControlLibrary;
    using JSON.GTA.Entity;
    using Entity;
    using Ali.ViewModels;
    using Ali.Entity;
    using Utilities;
    using ProductImagesViewModel = JSON.GTA.Choice.ViewModel.ProductImagesViewModel;
    using UCImage = JSON.GTA.Controls.Image;
    using CheckBox = System.Windows.Controls.CheckBox;

    /// <summary>
    /// ProductImages.xaml 的交互逻辑
    /// </summary>
    public partial class ProductImages : UserControl
    {
        #region variable
        /// <summary>
        /// One view model per control instance, created in the constructor; the control's
        /// properties and handlers all go through it.
        /// </summary>
        private ProductImagesViewModel _viewModel;
        /// <summary>
        /// 是否是内部更新
        /// </summary>
        private bool _isInteriorChanged = false;
        #endregion

        #region 初始化 public ProductImages()
        /// <summary>
        /// 初始化 <see cref="ProductImages"/> 类的新实例。
        /// </summary>
        public ProductImages()
        {
            // 不然内部属性值会互相影响
            _viewModel = new ProductImagesViewModel(MessageBoxHelper.Confirm);
            // The view model reports back through this event and the two delegates below, which
            // turn its callbacks into this control's events.
            _viewModel.ValuesChnaged += ViewModel_ValuesChnaged;
            _viewModel.ProgressMessage = this.OnProgressMessage;
            _viewModel.IsShowProgressBar = OnIsShowProgressBar;

            InitializeComponent();
            // Assigned after InitializeComponent, so it replaces any content the XAML set.
            base.Content = _viewModel;
        }
        #endregion

        public event EventHandler<ProgressMessageEventArgs> ProgressMessage;

        /// <summary>
        /// Raised only when there is a subscriber; the view model calls it through the
        /// ProgressMessage delegate.
        /// </summary>
        private void OnProgressMessage(string message)
        {
            if (this.ProgressMessage != null)
            {
                this.ProgressMessage(this, new ProgressMessageEventArgs(message));
            }
        }

        public event EventHandler<IsShowProgressBarEventArgs> IsShowProgressBar;

        private void OnIsShowProgressBar(bool isShow)
        {
            if (IsShowProgressBar != null)
            {
                this.IsShowProgressBar(this, new IsShowProgressBarEventArgs(isShow));
            }
        }

        #region Value DependencyProperty
        /// <summary>
        /// 产品
        /// </summary>
        public ChoiceProductInfo Value
        {
            get { return (ChoiceProductInfo)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        /// <summary>
        /// Value DependencyProperty
        /// </summary>
        public static readonly DependencyProperty ValueProperty =
            DependencyProperty.Register(
            "Value", 
            typeof(ChoiceProductInfo), 
            typeof(ProductImages), 
            new UIPropertyMetadata(OnValueChanged));

        private static void OnValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ProductImages control = (ProductImages)d;
            // Every new product is handed straight to the view model; a null value passes through
            // as null.
            control._viewModel.Product = e.NewValue as ChoiceProductInfo;
        }
        #endregion

        #region Shop DependencyProperty
        public OnlineShop CurrentShop
        {
            get { return (OnlineShop)GetValue(CurrentShopProperty); }
            set { SetValue(CurrentShopProperty, value); }
        }

        // Using a DependencyProperty as the backing store for Shop.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty CurrentShopProperty =
            DependencyProperty.Register("CurrentShop", 
            typeof(OnlineShop), typeof(ProductImages), new UIPropertyMetadata(null));
        #endregion

        #region 内部值变化 private void ViewModel_ValuesChnaged(object sender, EventArgs e)
        /// <summary>
        /// 内部值变化
        /// </summary>
        /// <param name="sender">触发者</param>
        /// <param name="e">事件参数</param>
        void ViewModel_ValuesChnaged(object sender, EventArgs e)
        {
            // True only while OnValuesChanged is pushing a value into the view model. During that
            // push the view model's change is not written back into Values, the property currently
            // being set.
            if (_isInteriorChanged == false)
            {
                Values = _viewModel.Values;
            }
        }
        #endregion

        #region public event EventHandler<SelectImageEventArgs> SelectImage
        /// <summary>
        /// 选中图片
        /// </summary>
        public event EventHandler<SelectImageEventArgs> SelectImage
        {
            // The control keeps no handler list of its own; handlers are added to and removed from
            // the view model's SelectImages event.
            add
            {
                this._viewModel.SelectImages += value;
            }
            remove
            {
                this._viewModel.SelectImages -= value;
            }
        }
        #endregion

        #region Value 依赖属性
        /// <summary>
        /// 值
        /// </summary>
        public IEnumerable<AliProductImage> Values
        {
            get { return (IEnumerable<AliProductImage>)GetValue(ValuesProperty); }
            set
            {
                SetValue(ValuesProperty, value);
            }
        }

        // Used for DataBinding
        public static readonly DependencyProperty ValuesProperty =
            DependencyProperty.Register(
            "Values", 
            typeof(IEnumerable<AliProductImage>),
            typeof(ProductImages),
            new UIPropertyMetadata(null, OnValuesChanged));
        #endregion

        #region public Dictionary<int, string> QualityImage
        /// <summary>
        /// 缩略图和原来图的映射
        /// </summary>
        public Dictionary<int, string> QualityImage
        {
            get { return (Dictionary<int, string>)GetValue(QualityImageProperty); }
            set { SetValue(QualityImageProperty, value); }
        }

        // Using a DependencyProperty as the backing store for QualityImage.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty QualityImageProperty =
            DependencyProperty.Register("QualityImage", typeof(Dictionary<int, string>), typeof(ProductImages), new PropertyMetadata(null));
        #endregion

        #region private static void OnValuesChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        /// <summary>
        /// The flag wraps the assignment so that ViewModel_ValuesChnaged, if raised during it,
        /// skips the write-back. For example, binding a List of 3 images passes a new 3-element
        /// array to the view model.
        /// </summary>
        private static void OnValuesChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            ProductImages control = (ProductImages)sender;
            control._isInteriorChanged = true;
            // An AliProductImage[] reaches the view model as is; any other IEnumerable, such as a
            // List, is copied into an array first.
            control._viewModel.Values = e.NewValue as AliProductImage[] ?? (e.NewValue as IEnumerable<AliProductImage>)?.ToArray();
            control._isInteriorChanged = false;
        }
        #endregion

        /// <summary>
        /// Starts a Move drag only from a UCImage while the button is pressed, with the image's
        /// DataContext as the data. Any exception is swallowed.
        /// </summary>
        private void ListBoxItem_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                if (e.ButtonState == MouseButtonState.Pressed)
                {
                    if (sender is UCImage)
                    {
                        var border = sender as UCImage;
                        DragDrop.DoDragDrop(border, border.DataContext, DragDropEffects.Move);
                    }
                }
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// A drop counts only when the dragged data is a ProductImageItem and the target (a UCImage
        /// or a Border) has a ProductImageItem DataContext. The view model's Drag then receives the
        /// dragged item and the target item in that order. Errors are swallowed.
        /// </summary>
        private void ListBoxItem_Drop(object sender, DragEventArgs e)
        {
            try
            {
                var dragData = e.Data.GetData(typeof(ProductImageItem)) as ProductImageItem;
                if (sender is UCImage)
                {
                    var dropImage = ((UCImage)sender).DataContext as ProductImageItem;
                    if (dragData != null && dropImage != null)
                    {
                        this._viewModel.Drag(dragData, dropImage);
                    }
                }

                if (sender is Border)
                {
                    var dropImage = ((Border)sender).DataContext as ProductImageItem;
                    if (dragData != null && dropImage != null)
                    {
                        this._viewModel.Drag(dragData, dropImage);
                    }
                }
            }
            catch (Exception)
            {

            }
        }

        private void RemoveAllImage_Executeds(object sender, ExecutedRoutedEventArgs e)
        {
            // The command parameter may be null or not a ProductImageItem; either way it goes on
            // as null together with the view model.
            ProductImageItem item = e.Parameter as ProductImageItem;
            this._viewModel.RemoveAllImage_Executeds(_viewModel, item);
        }

        /// <summary>
        /// WatermarkSetting.CheckIsSetting is expected to throw when watermarking cannot be used;
        /// its message is then shown and the flag stays unchanged. The finally block sets the
        /// clicked CheckBox back to the model's flag, so a refused toggle visibly reverts.
        /// </summary>
        private void ToggleWatermark_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            FunctionRecord.Current.Record(GtaFunctions.ToggleWatermark, null);

            AliProductImage productImages = e.Parameter as AliProductImage;
            try
            {
                JSON.GTA.ControlLibrary.WatermarkSetting.CheckIsSetting(this.CurrentShop, this);
                productImages.IsWatermark = !productImages.IsWatermark;
            }
            catch (Exception ee)
            {
                MessageBoxHelper.ShowMessage(ee.Message);
            }
            finally
            {
                CheckBox source = e.OriginalSource as CheckBox;
                if (source != null)
                {
                    source.IsChecked = productImages.IsWatermark;
                }
            }
        }

        private void ToggleWatermark_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Enables the command only for an AliProductImage parameter, which lets
            // ToggleWatermark_Executed use the parameter without a null check.
            e.CanExecute = e.Parameter is AliProductImage;
        }

        /// <summary>
        /// 图片另存为
        /// </summary>
        private void ImageSaveAs_Click(object sender, RoutedEventArgs e)
        {
            FunctionRecord.Current.Record(GtaFunctions.ImageSaveAs, null);
            // Relies on the selected item and its Value being present, which
            // ContextMenu_ContextMenuOpening enforces by disabling the menu items otherwise.
            ImageUtility.SaveAs(_viewModel.SelectedItem.Value.ImageUri);
        }

        /// <summary>
        /// 复制图片地址
        /// </summary>
        private void CopyText_Click(object sender, RoutedEventArgs e)
        { 
            FunctionRecord.Current.Record(GtaFunctions.CopyText, null);
            ClipboardUtility.SetText(_viewModel.SelectedItem.Value.ImageUri);
        }

        /// <summary>
        /// 右键菜单状态检测
        /// </summary>
        private void ContextMenu_ContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
            // Every menu item gets the same enabled state, taken from whether the view model has a
            // selected item with a non-null Value.
            ContextMenu myContextMenu = (ContextMenu)sender;
            for (int i = 0; i < myContextMenu.Items.Count; i++)
            {
                var item = myContextMenu.ItemContainerGenerator.ContainerFromIndex(i) as MenuItem;
                item.IsEnabled = _viewModel.SelectedItem != null && _viewModel.SelectedItem.Value != null;
            }
        }
        
        private void Sda_Click(object sender, RoutedEventArgs e)
        {
        }

        private void MainBorder_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            var item = sender as Border;
            // The border's ActualHeight is passed to the view model's IsMouseOver property on
            // every size change.
            _viewModel.IsMouseOver = item.ActualHeight;
        }
        /// <summary>
        /// Keeps the border square by forcing its Height to its ActualWidth when the two differ as
        /// strings. For example, 120 high by 100 wide gets Height 100, and the SizeChanged that
        /// follows normally finds them equal.
        /// </summary>
        void Border_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            var border = sender as Border;
            if (border.ActualHeight.ToString() != border.ActualWidth.ToString())
            {
                border.Height = border.ActualWidth;
            }
        }
        /// <summary>
        /// 下一步超链接
        /// </summary>
        private void Hyperlink_Click(object sender, RoutedEventArgs e)
        {
        }
    }
}
