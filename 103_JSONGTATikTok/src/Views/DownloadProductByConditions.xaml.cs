/*
 * A dialog that starts a product download either for a set of online statuses or for a typed list
 * of product IDs. The nested ViewModel is the DataContext. It holds the chosen mode, the selected
 * statuses and the ID text, and checks them through IDataErrorInfo. Ok_Click reads the view
 * model's Error first, then calls DownProduct, which sends the work to the ProductBLL passed to
 * the constructor.
 */
using JSON.GTA.ControlLibrary;
using JSON.GTA.Entity;
using JSON.GTA.TikTok.BLL;
using JSON.GTA.TikTok.Entity;
using JSON.GTA.Tasks;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace JSON.GTA.TikTok.Views
{
    /// <summary>
    /// DownloadProductByConditions.xaml 的交互逻辑
    /// </summary>
    public partial class DownloadProductByConditions : BaseWindow
    {
        /// <summary>
        /// cmbType lists these values through Enum.GetValues. 按状态 is 0, so it is the value of a
        /// SelectProType that was never set.
        /// </summary>
        enum DownProType
        {
            按状态 = 0,
            按产品ID,
        }

        private class ViewModel : NotifyPropertyBase, IDataErrorInfo
        {
            private DownProType _selectProType;
            public DownProType SelectProType
            {
                get { return _selectProType; }
                set
                {
                    if (_selectProType != value)
                    {
                        _selectProType = value;
                        OnPropertyChanged("SelectProType");
                    }
                }
            }

            private string _productIds;
            public string ProductIds
            {
                get
                {
                    return _productIds;
                }
                set 
                {
                    if (_productIds != value)
                    {
                        _productIds = value;
                        OnPropertyChanged("ProductIds");
                    }
                }
            }

            /// <summary>
            /// Builds a new seven-element array on every read; these are the statuses the user can
            /// pick from, while SelectProductStatus holds the picked ones.
            /// </summary>
            public TikTokOnlineStatus[] OnlineStates
            {
                get 
                {
                    return new TikTokOnlineStatus[] { 
                TikTokOnlineStatus.Draft, 
                TikTokOnlineStatus.Pending, 
                TikTokOnlineStatus.Live, 
                TikTokOnlineStatus.SellerDeactivated, 
                TikTokOnlineStatus.PlatformDeactivated, 
                TikTokOnlineStatus.Freeze, 
                TikTokOnlineStatus.Failed
            };
                }
            }

            /// <summary>
            /// Starts with Draft and Pending chosen, so the 按状态 mode passes validation before the
            /// user touches the list. Every reader casts its items to TikTokOnlineStatus, so an
            /// item of another type makes Cast throw InvalidCastException.
            /// </summary>
            private System.Collections.IEnumerable _selectProductStatus = new TikTokOnlineStatus[] { TikTokOnlineStatus.Draft, TikTokOnlineStatus.Pending };
            public System.Collections.IEnumerable SelectProductStatus
            {
                get { return _selectProductStatus; }
                set 
                {
                    // The collection is compared by reference, so assigning a different collection
                    // with the same statuses still raises the change.
                    if (_selectProductStatus != value)
                    {
                        _selectProductStatus = value;
                        OnPropertyChanged("SelectProductStatus");
                    }
                }
            }

            public string Error
            {
                get { return this.GetError(); }
            }

            /// <summary>
            /// Per-property check for IDataErrorInfo. Each rule applies only in its own mode, so
            /// empty ID text is accepted under 按状态 and an empty status list is accepted under
            /// 按产品ID. Any other property name returns string.Empty, which means no error.
            /// </summary>
            public string this[string columnName]
            {
                get 
                {
                    switch (columnName)
                    {
                        case "SelectProductStatus":
                            if (this.SelectProType == DownProType.按状态 && this.SelectProductStatus.Cast<TikTokOnlineStatus>().ToArray().Length == 0)
                            {
                                return "请选择要同步的产品状态！";
                            }
                            break;
                        case "ProductIds":
                            if (this.SelectProType == DownProType.按产品ID && string.IsNullOrWhiteSpace(ProductIds))
                            {
                                return "请选择要同步的产品ID！";
                            }
                            break;
                    }
                    return string.Empty;
                }
            }

            private ProductBLL productBLL;

            public ViewModel(ProductBLL productBLL)
            {
                this.productBLL = productBLL;
            }

            /// <summary>
            /// In the status mode isCover goes straight to DownloadProduct; the ID mode does not
            /// use it.
            /// </summary>
            internal void DownProduct(bool isCover)
            {
                string[] strs;
                switch (SelectProType)
                {
                    case DownProType.按状态:
                        productBLL.DownloadProduct(isCover, SelectProductStatus.Cast<TikTokOnlineStatus>().ToArray());
                        break;
                    case DownProType.按产品ID:
                        // Splits on both the ASCII comma and the full-width comma and drops empty
                        // pieces. For example, "A1,B2，,C3" gives three IDs. Spaces around an ID
                        // are kept.
                        strs = ProductIds.Split(new char[] { ',', '，' }, StringSplitOptions.RemoveEmptyEntries);
                        // Unlike the status branch, which calls the BLL directly, this queues a
                        // GTATask on TaskEngine that runs DownloadSelectProductByProSimply with
                        // the ID array.
                        TaskEngine.AddTask(new GTATask("按产品ID同步产品", new Action<string[], GTATask>(productBLL.DownloadSelectProductByProSimply), true, true, strs));
                        break;
                    default:
                        break;
                }
            }
        }

        public DownloadProductByConditions(ProductBLL _productBLL)
        {
            this.InitializeComponent();
            // Must come after InitializeComponent, which creates cmbType.
            cmbType.ItemsSource = Enum.GetValues(typeof(DownProType));
            this.DataContext = viewModel = new ViewModel(_productBLL);
        }

        private ViewModel viewModel;

        private void Ok_Click(object sender, RoutedEventArgs e)
        {
            // Error comes from GetError on the view model. Only empty or whitespace text lets the
            // download start; otherwise the text is shown and the dialog stays open.
            if (string.IsNullOrWhiteSpace(viewModel.Error))
            {
                if (viewModel.SelectProType != DownProType.按产品ID)
                {
                    string type = "产品状态";
                    // Only the status mode asks for confirmation and passes true for isCover.
                    // Declining skips the download, but DialogResult is still set below, so the
                    // dialog closes either way.
                    if (MessageBoxHelper.ConfirmYesNo("确定同步线上" + type + "，并覆盖本地产品状态信息！", null))
                    {
                        viewModel.DownProduct(true);
                    }
                }
                else
                {
                    // The ID mode downloads without confirmation and passes isCover as false.
                    viewModel.DownProduct(false);
                }
                DialogResult = true;
            }
            else
            {
                MessageBoxHelper.ShowMessage(viewModel.Error);
            }
        }

        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            // Closing without setting DialogResult makes ShowDialog return false.
            this.Close();
        }

    }
}
