/*
 * Runs a dialog that creates or edits a top-picks set of shop products. The window passes the
 * optional existing set to EditTopPickViewModel, which copies it into a new TopPicksInfo with its
 * own item collection, so the dialog edits that copy. The user builds the list by adding products
 * from SelectProduct (filtered by SetProduct), dragging images to reorder, deleting with a
 * hyperlink and opening a preview. Ok_Click checks the set's Error text and the 4–8 item count,
 * sets the wait flags, runs UploadPicks through ThreadProxy.Execute, and closes with DialogResult
 * true only when the callback gets a true result.
 */
using JSON.GTA.ControlLibrary;
using JSON.GTA.Shopee.BLL;
using JSON.GTA.Shopee.Entity;
using JSON.GTA.Shopee.Entity.Marketing;
using JSON.GTA.Utilities;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;


namespace JSON.GTA.Shopee.Views
{
    /// <summary>
    /// EditTopPick.xaml 的交互逻辑
    /// </summary>
    public partial class EditTopPick : BaseWindow
    {
        /// <summary>
        /// Also the DataContext; every handler reads and changes the list through its TopPicks.
        /// </summary>
        private readonly EditTopPickViewModel _viewModel;

        /// <summary>
        /// A null info means a new set; a non-null one also switches the title to edit mode.
        /// </summary>
        public EditTopPick(MarketingBLL marketingBLL, TopPicksInfo info = null)
        {
            this.InitializeComponent();

            this.DataContext = _viewModel = new EditTopPickViewModel(marketingBLL, info);
            if (info != null)
            {
                this.Title = "编辑活动";
            }
        }

        private void Ok_Click(object sender, RoutedEventArgs e)
        {
            // Any non-blank Error is shown instead and blocks both the count check and the upload.
            if (string.IsNullOrWhiteSpace(_viewModel.TopPicks.Error))
            {
                // Accepts 4 through 8 inclusive, so 3 or 9 items are rejected. SetProduct stops at
                // 8, but deleting can still leave fewer than 4.
                if (_viewModel.TopPicks.TopPicksItems.Count < 4 || _viewModel.TopPicks.TopPicksItems.Count > 8)
                {
                    MessageBoxHelper.ShowMessage("产品数量限制4-8个");
                    return;
                }
                // IsWait is raised before the upload starts and cleared first in the callback, so
                // both the error path and the success path release it.
                _viewModel.IsWait = true;
                _viewModel.WaitMessage = "正在上传，请稍后...";
                Utilities.ThreadProxy.Execute<bool>(_viewModel.UploadPicks, result =>
                {
                    _viewModel.IsWait = false;
                    if (result.HasError)
                    {
                        MessageBoxHelper.ShowMessage(result.Error.Message);
                        return;
                    }
                    // Only a boxed true closes the window; a false result leaves it open with no
                    // message.
                    if (result.Result is bool && (bool)result.Result)
                    {
                        this.DialogResult = true;
                    }
                }, null);
            }
            else
            {
                MessageBoxHelper.ShowMessage(_viewModel.TopPicks.Error);
            }
        }

        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
        }

        private void AddProduct_Click(object sender, RoutedEventArgs e)
        {
            var sp = new SelectProduct(_viewModel.MarketingBLL.CurrentShop);
            if (sp.ShowDialog() == true)
            {
                _viewModel.SetProduct(sp.Products);
            }
        }
        private void Prw_Click(object sender, RoutedEventArgs e)
        {
            new TopPickPreview(_viewModel.TopPicks).ShowDialog();
        }
        private void DeletePro_Click(object sender, RoutedEventArgs e)
        {
            // Each delete hyperlink carries its TopPicksItem in Tag; that exact instance is
            // removed.
            var u = (sender as Hyperlink).Tag as TopPicksItem;
            _viewModel.TopPicks.TopPicksItems.RemoveForThread(u);
        }
        private void Image_Drop(object sender, DragEventArgs e)
        {
            // Looks the payload up by type, matching the DataObject built from the image's
            // DataContext in Image_PreviewMouseLeftButtonDown.
            TopPicksItem dragData = e.Data.GetData(typeof(TopPicksItem)) as TopPicksItem;
            TopPicksItem targetData = null;
            // The drop target may be the Image or a Border; either one carries the target item as
            // its DataContext.
            if (sender is Image)
            {
                targetData = ((Image)sender).DataContext as TopPicksItem;
            }
            if (sender is Border)
            {
                targetData = ((Border)sender).DataContext as TopPicksItem;
            }
            // Drops from other sources, or onto elements without an item, leave one side null and
            // are ignored.
            if (dragData != null && targetData != null)
            {
                _viewModel.Drag(dragData, targetData);
            }
        }
        private void Image_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ButtonState == MouseButtonState.Pressed)
            {
                if (sender is Image)
                {
                    var du = sender as Image;
                    // DoDragDrop blocks until the drop ends; Image_Drop then does the reorder.
                    DataObject dataObject = new DataObject(du.DataContext);
                    DragDrop.DoDragDrop(du, dataObject, DragDropEffects.Move);
                }
            }
        }
        private void Copy_ProductID(object sender, RoutedEventArgs e)
        {
            // The button's Tag holds the product id as text.
            ClipboardUtility.SetText((sender as ImageButton).Tag.ToString());
            MessageBoxHelper.ShowMessage("复制成功");
        }

        private void Copy_Clicknew(object sender, MouseButtonEventArgs e)
        {
            ClipboardUtility.SetText((sender as TextBlock).Tag.ToString());
            MessageBoxHelper.ShowMessage("复制成功");
        }
        private void Open_Click(object sender, RoutedEventArgs e)
        {
            Hyperlink link = (Hyperlink)sender;
            // Builds the product page link from the shop identity, the item id in Tag and the shop
            // site; a null link opens nothing.
            var url = WebUtility.GetHref(HrefFormats.Product, _viewModel.MarketingBLL.CurrentShop.ShopIdentity.ToString(), link.Tag.ToString(), _viewModel.MarketingBLL.CurrentShop.ShopSite.ToString());
            if (url != null)
            {
                WebUtility.OpenUrl(url);
            }

        }

    }

    /// <summary>
    /// Holds the editable copy of the set, the wait state bound to the window, and the list
    /// operations the window's handlers call.
    /// </summary>
    public class EditTopPickViewModel : INotifyPropertyChanged
    {
        public MarketingBLL MarketingBLL { get; private set; }

        public EditTopPickViewModel(MarketingBLL marketingBLL, TopPicksInfo info)
        {
            this.MarketingBLL = marketingBLL;

            // Always a new instance, so removing or reordering never changes the caller's
            // collection, although the item objects themselves are shared.
            this.TopPicks = new TopPicksInfo();
            this.TopPicks.TopPicksItems = new System.Collections.ObjectModel.ObservableCollection<TopPicksItem>();
            if (info != null)
            {
                this.TopPicks.TopName = info.TopName;
                this.TopPicks.TopPickId = info.TopPickId;
                this.TopPicks.IsActivated = info.IsActivated;
                this.TopPicks.TopPicksItems = new System.Collections.ObjectModel.ObservableCollection<TopPicksItem>();
                foreach (var item in info.TopPicksItems)
                {
                    this.TopPicks.TopPicksItems.AddForThread(item);
                }
            }
        }

        public TopPicksInfo TopPicks { get; private set; }


        #region 绑定数据

        private bool _isWait;
        public bool IsWait
        {
            get { return _isWait; }
            set
            {
                if (_isWait != value)
                {
                    _isWait = value;
                    OnPropertyChanged("IsWait");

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

        #endregion
        /// <summary>
        /// Moves dragData to the target's position, taking the index before removal. For [A,B,C,D],
        /// dragging A onto C takes index 2, then removing A and inserting gives [B,C,A,D]; dragging
        /// D onto B takes index 1 and gives [A,D,B,C].
        /// </summary>
        public void Drag(TopPicksItem dragData, TopPicksItem targetData)
        {
            if (dragData != targetData)
            {
                var index = this.TopPicks.TopPicksItems.IndexOf(targetData);
                // Nothing changes if the target is not in the list, or if dragData is not, since
                // Remove then returns false.
                if (index >= 0)
                {
                    if (this.TopPicks.TopPicksItems.Remove(dragData))
                    {
                        this.TopPicks.TopPicksItems.Insert(index, dragData);
                    }
                }
            }
        }
        /// <summary>
        /// Appends products until the list holds 8, skipping duplicate ItemIds and products with
        /// stock of zero or less, then shows one filter message. With 6 items and 4 picks whose
        /// first is a duplicate: skip, add to 7, add to 8, then the fourth hits the cap, which
        /// shows the limit message and stops the loop. The filter message follows.
        /// </summary>
        public void SetProduct(List<ShopeeProduct> products)
        {
            var repeat = false;
            if (this.TopPicks.TopPicksItems == null)
            {
                this.TopPicks.TopPicksItems = new System.Collections.ObjectModel.ObservableCollection<TopPicksItem>();
            }
            foreach (var item in products)
            {
                // The cap is checked before the duplicate and stock test, so any product past the
                // cap gets the limit message and ends the loop.
                if (this.TopPicks.TopPicksItems.Count >= 8)
                {
                    MessageBoxHelper.ShowMessage("最多添加8个商品");
                    break;
                }
                if (this.TopPicks.TopPicksItems.Contains(s => s.ItemId == item.ProductId.Value) || item.Stock <= 0)
                {
                    repeat = true;
                    continue;
                }
                // A product with variations takes the price of its first variation.
                TopPicksItem tTopPicksItem = new TopPicksItem()
                {
                    ImageUrl = item.Image,
                    ItemId = item.ProductId.Value,
                    ItemName = item.Subject,
                    Price = item.IsVariation ? item.Variations[0].Price : item.Price,
                    Sku = item.Sku
                };
                this.TopPicks.TopPicksItems.AddForThread(tTopPicksItem);
            }
            if (repeat)
            {
                MessageBoxHelper.ShowMessage("重复的产品与无库存的产品已自动过滤");
            }
        }
        /// <summary>
        /// Ok_Click treats a true return as a successful upload.
        /// </summary>
        public bool UploadPicks()
        {
            return this.MarketingBLL.UploadTop(this.TopPicks);
        }

        #region 

        /// <summary>
        /// Keeps handlers out of serialization.
        /// </summary>
        [field: NonSerialized]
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
    }


}
