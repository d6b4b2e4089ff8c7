/*
 * Batch-edits the two marketing images (a square card and a long card with products) on a set of
 * products, either setting new image URLs or clearing them. The window builds an EditMarktering
 * view model over the products and shop, lets the user pick images into its two fixed slots, and
 * checks each image's size before storing its URL. On confirm it validates, then hands
 * EditMarktering.UpdateMarktering to ThreadProxy.Execute and shows the result in CallbackMethod.
 * The slot order is relied on everywhere: index 0 is SquareCard and index 1 is
 * RectangWithProducts.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Shapes;

using JSON.GTA.ControlLibrary;
using JSON.GTA.Entity;
using JSON.GTA.Arise.Entity;
using JSON.GTA.Arise.BLL;


namespace JSON.GTA.Arise.Views
{
    /// <summary>
    /// BatchEditMarktering.xaml 的交互逻辑
    /// </summary>
    public partial class BatchEditMarktering : BaseWindow
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="aliProductItems">要修改的产品</param>
        /// <param name="currentShop">当前店铺</param>
        public BatchEditMarktering(AriseProductSimply[] aliProductItems, JSON.GTA.Entity.OnlineShop currentShop)
        {
            InitializeComponent();
            // The view model is kept in a field as well as DataContext so event handlers can read
            // and change the slots and flags directly.
            DataContext = _viewModel = new EditMarktering(aliProductItems, currentShop);
            // Enum.GetValues lists Update and Remove; the view model's default SelectUpdateType is
            // Update, the enum's first member.
            cmbUpdateType.ItemsSource = Enum.GetValues(typeof(UpdateType));
            HideImageButton();
        }

        private EditMarktering _viewModel;
        
        /// <summary>
        /// Shows either the insert or the delete button for each of the two image controls,
        /// depending on whether that control's UriSource is empty. It must be called again after
        /// any change to a slot.
        /// </summary>
        private void HideImageButton()
        {
            if (!string.IsNullOrEmpty(image.UriSource))
            {
                insertbtn.Visibility = Visibility.Collapsed;
                Delete.Visibility = Visibility.Visible;
            }
            else
            {
                Delete.Visibility = Visibility.Collapsed;
                insertbtn.Visibility = Visibility.Visible;
            }
            if (!string.IsNullOrEmpty(image2.UriSource))
            {
                insertbtn2.Visibility = Visibility.Collapsed;
                Delete2.Visibility = Visibility.Visible;
            }
            else
            {
                Delete2.Visibility = Visibility.Collapsed;
                insertbtn2.Visibility = Visibility.Visible;
            }
        }

        private void OpenExplain_Click(object sender, RoutedEventArgs e)
        {
            JSON.GTA.Utilities.WebUtility.OpenUrl("https://sell.aliexpress.com/zh/__pc/post_image_127468002.htm?spm=5261.product_publish.0.0.531654b2Zwgya0");
        }
        

        #region 菜单

        private void ImageSaveAs_Click(object sender, ExecutedRoutedEventArgs e)
        {
            FunctionRecord.Current.Record(GtaFunctions.图片另存为图片, null);
            var tag = (sender as MenuItem).Tag;
            Utilities.ImageUtility.SaveAs(tag?.ToString());
        }

        private void CopyText_Click(object sender, ExecutedRoutedEventArgs e)
        {
            FunctionRecord.Current.Record(GtaFunctions.复制链接, null);
            var tag = (sender as MenuItem).Tag;
            Utilities.ClipboardUtility.SetText(tag?.ToString());
        }

        #endregion
        /// <summary>
        /// 特殊要求长图必须为第二张
        /// 方图必须为第一张
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Add_marketing_Click(object sender, RoutedEventArgs e)
        {
            // The button Tag selects the slot: "2" targets the square card and "1" the long card,
            // as checked in AddMainImagesImg.
            var ImageType = (sender as Button).Tag.ToString();
            this.AddImagesS(SelectImageType.Local, ImageType);
            HideImageButton();
        }

        private void Add_marketing1_Click(object sender, RoutedEventArgs e)
        {
            var ImageType = (sender as Button).Tag.ToString();
            this.AddImagesS(SelectImageType.Online, ImageType);
            HideImageButton();
        }


        /// <summary>
        /// Opens a local or online picker and passes each chosen URI to AddMainImagesImg for the
        /// slot given by ImageType.
        /// </summary>
        private void AddImagesS(SelectImageType type, string ImageType)
        {
            // Normalizes the tag through an int so that, for example, "02" or " 2" become "2"
            // before the string comparisons in AddMainImagesImg; a non-numeric tag throws
            // FormatException here.
            ImageType = Convert.ToInt32(ImageType).ToString();
            var args = new SelectImageUriEventArgs(AppContext.CurrentShop, type);
            IEnumerable<Uri> uris;
            if (args.Type == SelectImageType.Local)
            {
                // A false return from the picker marks the selection as cancelled, so nothing is
                // added.
                args.Cancel = !SelectImageHelper.SelectLocalImages(out uris, true, true, true);
            }
            else
            {
                args.Cancel = !SelectImageHelper.SelectOnlineImages(out uris, true);
            }
            args.Images = uris;//赋值

            if (!args.Cancel)
            {
                if (args.Images != null)
                {
                    // Each URI is processed in turn, so with several picks the last one that
                    // passes the size check ends up in the slot, and each failing one shows its
                    // own message.
                    foreach (var uri in args.Images)
                    {
                        this.AddMainImagesImg(uri.AbsoluteUri, type, ImageType);
                    }
                }
            }
        }

        /// <summary>
        /// Reads the image's pixel size and stores the URL in the matching slot only if it meets
        /// that slot's size rule.
        /// </summary>
        private void AddMainImagesImg(string absoluteUri, SelectImageType type, string ImageType)
        {
            var img = MobileDetailForImageItem.GetImageSize(new Uri(absoluteUri),type);
            // Square slot: width must equal height and be at least 800, so 800x800 passes and
            // 800x801 or 700x700 fail.
            if (ImageType == "2" && img.Height == img.Width && img.Width >= 800)
            {
                _viewModel.MarketImages.FirstOrDefault(u => u.ImageType == MarketImageType.SquareCard).Url = absoluteUri;
            }
            else if (ImageType == "1" && (double)img.Width / img.Height == 0.75 && img.Width >= 750)
            {
                _viewModel.MarketImages.FirstOrDefault(u => u.ImageType == MarketImageType.RectangWithProducts).Url = absoluteUri;
            }
            else
            {
                MessageBoxHelper.ShowMessage("所选的图片不符合需要的尺寸");
            }
        }

        #region 菜单

        private void ImageSaveAs_Click(object sender, RoutedEventArgs e)
        {
            FunctionRecord.Current.Record(GtaFunctions.图片另存为图片, null);
            var tag = (sender as MenuItem).Tag;
            Utilities.ImageUtility.SaveAs(tag?.ToString());
        }

        private void CopyText_Click(object sender, RoutedEventArgs e)
        {
            FunctionRecord.Current.Record(GtaFunctions.复制链接, null);
            var tag = (sender as MenuItem).Tag;
            Utilities.ClipboardUtility.SetText(tag?.ToString());//将连接copy到剪切班
        }

        #endregion

        /// <summary>
        /// Clears the URL of the slot named by the button Tag, which is converted with ToEmun,
        /// passing RectangWithProducts as its second argument.
        /// </summary>
        private void Delete2_Click(object sender, RoutedEventArgs e)
        {
            var ImageType = (sender as Button).Tag.ToString();

            // The items are copied into a new list and wrapped in a new ReadOnlyCollection so that
            // the setter sees a different reference and raises MarketImages change notification;
            // the items themselves are the same objects, so clearing Url also changes the old
            // collection.
            var itemSource = new List<AriseMarketImageInfo>(_viewModel.MarketImages);
            foreach (var item in itemSource)
            {
                if (item.ImageType == ImageType.ToEmun<MarketImageType>(MarketImageType.RectangWithProducts))
                {
                    item.Url = null;
                }
            }
            _viewModel.MarketImages = new ReadOnlyCollection<AriseMarketImageInfo>(itemSource);
            HideImageButton();
        }
        /// <summary>
        /// 批量修改阿里营销图
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void UpdateProduct_Click(object sender, RoutedEventArgs e)
        {
            // Error comes from the view model's IDataErrorInfo; any non-blank text blocks the
            // update and is shown instead.
            if (string.IsNullOrWhiteSpace(_viewModel.Error))
            {
                // In Update mode each checked slot must already hold a URL: index 1 for the long
                // image, index 0 for the square one. Remove mode skips these checks.
                if(_viewModel.SelectUpdateType == UpdateType.Update && _viewModel.Rectangle)
                {
                    if (_viewModel.MarketImages == null 
                        || string.IsNullOrWhiteSpace(_viewModel?.MarketImages?[1]?.Url))
                    {
                        MessageBoxHelper.ShowMessage("请添加长图！");
                        return;
                    }
                }
                if (_viewModel.SelectUpdateType == UpdateType.Update && _viewModel.Square)
                {
                    if (_viewModel.MarketImages == null 
                        || string.IsNullOrWhiteSpace(_viewModel?.MarketImages?[0]?.Url))
                    {
                        MessageBoxHelper.ShowMessage("请添加方图！");
                        return;
                    }
                }               
                // The waiting flag and message are set before the work starts and are reset in
                // CallbackMethod.
                _viewModel.IsWaiting = true;
                _viewModel.WaitMessage = "修改数据中....";
                var handling = new Func<bool>(_viewModel.UpdateMarktering);

                // UpdateMarktering runs through ThreadProxy.Execute, and CallbackMethod receives
                // its outcome.
                Utilities.ThreadProxy.Execute(handling, CallbackMethod, null);
            }
            else
            {
                MessageBoxHelper.ShowMessage(_viewModel.Error);
            }
        }
        
        /// <summary>
        /// Clears the waiting state whatever the outcome, then either shows the error and keeps the
        /// window open, or reports success and sets DialogResult to true, which closes the dialog.
        /// </summary>
        private void CallbackMethod(Utilities.ThreadProxyCallbackResult result)
        {
            _viewModel.IsWaiting = false;
            _viewModel.WaitMessage = "";
            if (result.HasError)
            {
                MessageBoxHelper.ShowMessage(result.Error);

                return;
            }
            MessageBoxHelper.ShowMessage("修改成功");
            DialogResult = true;
        }

        private void CancelUpdate_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        /// <summary>
        /// In Remove mode the image row is collapsed to zero height because no images are needed;
        /// otherwise it sizes to its content.
        /// </summary>
        private void ComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if(_viewModel.SelectUpdateType == UpdateType.Remove)
            {
                rowImages.Height = new GridLength(0);
            }
            else
            {
                rowImages.Height = new GridLength(0,GridUnitType.Auto);
            }
        }
    }

    /// <summary>
    /// 修改方式
    /// </summary>
    public enum UpdateType
    {
        /// <summary>
        /// 更新
        /// </summary>
        Update,
        /// <summary>
        /// 移除
        /// </summary>
        Remove
    }

    /// <summary>
    /// 阿里营销图管理
    /// </summary>
    class EditMarktering : INotifyPropertyChanged, IDataErrorInfo
    {
        /// <summary>
        /// Both flags start true, so by default both images are edited; ProductBLL is created for
        /// the given shop and used for every product update.
        /// </summary>
        public EditMarktering(AriseProductSimply[] aliProductItems, JSON.GTA.Entity.OnlineShop currentShop)
        {
            _rectangle = true;
            _square = true;
            _productBLL = ProductBLL.CreateInstance(currentShop);
            AliProductItems = aliProductItems;
        }
        #region INotifyPropertyChanged
        /// <summary>
        /// The event uses an explicit backing delegate so that [NonSerialized] can be applied to
        /// the field.
        /// </summary>
        [NonSerialized]
        private PropertyChangedEventHandler _propertyChanged;
        public event PropertyChangedEventHandler PropertyChanged
        {
            add { _propertyChanged += value; }
            remove { _propertyChanged -= value; }
        }

        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion
        public ProductBLL _productBLL;
        public AriseProductSimply[] AliProductItems;
        private bool _isWaiting;
        public bool IsWaiting
        {
            get { return _isWaiting; }
            set
            {
                if (_isWaiting != value)
                {
                    _isWaiting = value;
                    OnPropertyChanged("IsWaiting");
                }
            }
        }

        private string _waitMessage;
        public string WaitMessage
        {
            get { return _waitMessage; }
            set
            {
                if (_waitMessage != value)
                {
                    _waitMessage = value;
                    OnPropertyChanged("WaitMessage");
                }
            }
        }

        private bool _rectangle;
        public bool Rectangle
        {
            get { return _rectangle; }
            set
            {
                if (_rectangle != value)
                {
                    _rectangle = value;
                    OnPropertyChanged("Rectangle");
                }
            }
        }


        private bool _square;
        public bool Square
        {
            get { return _square; }
            set
            {
                // Rectangle change is raised too because the validation message in the indexer is
                // tied to the "Rectangle" column but depends on both flags; without it, the error
                // would not refresh when only Square changes.
                if (_square != value)
                {
                    _square = value;
                    OnPropertyChanged("Square");
                    OnPropertyChanged("Rectangle");
                }
            }
        }

        private UpdateType _selectUpdateType;
        public UpdateType SelectUpdateType
        {
            get { return _selectUpdateType; }
            set
            {
                if (_selectUpdateType != value)
                {
                    _selectUpdateType = value;
                    OnPropertyChanged("SelectUpdateType");
                }
            }
        }

        /// <summary>
        /// Starts with two empty slots in fixed order: index 0 SquareCard, index 1
        /// RectangWithProducts. The window code and UpdateMarktering index into this order.
        /// </summary>
        private ReadOnlyCollection<AriseMarketImageInfo> _marketImages = new ReadOnlyCollection<AriseMarketImageInfo>(new List<AriseMarketImageInfo>() { new AriseMarketImageInfo() { ImageType = MarketImageType.SquareCard }, new AriseMarketImageInfo() { ImageType = MarketImageType.RectangWithProducts } });
        public ReadOnlyCollection<AriseMarketImageInfo> MarketImages
        {
            get
            {
                return _marketImages;
            }
            set
            {
                if (_marketImages != value)
                {
                    _marketImages = value;
                    OnPropertyChanged("MarketImages");
                }
            }
        }

        /// <summary>
        /// Sends one update per product with a full two-slot array built from scratch, so any slot
        /// not filled below is sent with a null Url. Update mode copies the URL of each checked
        /// slot; Remove mode sets the checked slots to null. It returns true after the loop; it
        /// never returns false.
        /// </summary>
        public bool UpdateMarktering()
        {
            foreach (var item in AliProductItems)
            {
                //用全量
                var aliMarketingImgs = new ReadOnlyCollection<AriseMarketImageInfo>(new List<AriseMarketImageInfo>() { new AriseMarketImageInfo() { ImageType = MarketImageType.SquareCard }, new AriseMarketImageInfo() { ImageType = MarketImageType.RectangWithProducts } });
                if (SelectUpdateType == UpdateType.Update)
                {
                    if (Square)
                    {
                        aliMarketingImgs[0].Url = MarketImages[0].Url;
                    }
                    if (Rectangle)
                    {
                        aliMarketingImgs[1].Url = MarketImages[1].Url;
                    }
                }
                else
                {
                    if (Square)
                    {
                        aliMarketingImgs[0].Url = null;
                    }
                    if (Rectangle)
                    {
                        aliMarketingImgs[1].Url = null;
                    }
                }
                _productBLL.UpdateBatchMarktering(item.ProLocalId, item.ProductIdentity, item.MinPrice, aliMarketingImgs.ToArray());
            }
            return true;
        }

        public string Error
        {
            get { return this.GetError(); }
        }

        /// <summary>
        /// Only the "Rectangle" column is validated: unchecking both Square and Rectangle gives the
        /// message asking for at least one image, and every other column and case returns an empty
        /// string.
        /// </summary>
        public string this[string columnName]
        {
            get
            {
                if (columnName == "Rectangle" && Rectangle == false && Square == false)
                {
                    return "请至少勾选一项要修改的图片";
                }
                return string.Empty;
            }
        }
    }
}
