/*
 * Dialog that lets the user sync shop products either by a set of online statuses or by a typed
 * list of product IDs. The window code handles the buttons and toggles which input grid is
 * visible. The nested ViewModel, set as DataContext, holds the choices, validates them through
 * IDataErrorInfo and starts the download through ProductBLL. Ok_Click checks the ViewModel's Error
 * before calling DownProduct, which picks the path from SelectProType.
 */
using JSON.GTA.Arise.BLL;
using JSON.GTA.Arise.Entity;
using JSON.GTA.ControlLibrary;
using JSON.GTA.Tasks;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace JSON.GTA.Arise.Views
{
    /// <summary>
    /// DownloadProductByConditions.xaml 的交互逻辑
    /// </summary>
    public partial class DownloadProductByConditions : BaseWindow
    {
        /// <summary>
        /// Choices shown in cmbType; 按状态 is 0, so a fresh ViewModel starts on the status path.
        /// </summary>
        enum DownProType
        {
            按状态 = 0,
            按产品ID = 1
        }

        ViewModel viewModel;
        public DownloadProductByConditions(ProductBLL productBLL)
        {
            InitializeComponent();
            cmbType.ItemsSource = Enum.GetValues(typeof(DownProType));
            // The same ViewModel instance is kept in the field, so the click handlers read the
            // same object the XAML sees as DataContext.
            DataContext = viewModel = new ViewModel(productBLL);
        }
        private void Ok_Click(object sender, RoutedEventArgs e)
        {
            // An empty or whitespace Error counts as valid; otherwise its text is shown and the
            // dialog stays open.
            if (string.IsNullOrWhiteSpace(viewModel.Error))
            {
                if (viewModel.SelectProType != DownProType.按产品ID)
                {
                    // Only the status path asks for confirmation and passes true as the overwrite
                    // flag; declining skips the download but still reaches DialogResult = true
                    // below.
                    if (MessageBoxHelper.ConfirmYesNo("确定同步线上产品状态，并覆盖本地产品状态信息！"))
                    {
                        viewModel.DownProduct(true);
                    }
                }
                else
                {
                    // The ID path passes false, though DownProduct does not use the flag on that
                    // path.
                    viewModel.DownProduct(false);
                }
                this.DialogResult = true;

            }
            else
            {
                MessageBoxHelper.ShowMessage(viewModel.Error);
            }
        }

        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
        }

        private void cmbType_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Reads the ViewModel's SelectProType rather than the combo box's own selection, and
            // shows exactly one of the status and ID grids.
            if (viewModel.SelectProType == DownProType.按产品ID)
            {
                grStatus.Visibility = Visibility.Collapsed;
                grIds.Visibility = Visibility.Visible;
            }
            else
            {
                grStatus.Visibility = Visibility.Visible;
                grIds.Visibility = Visibility.Collapsed;
            }
        }

        class ViewModel : JSON.GTA.Entity.NotifyPropertyBase, IDataErrorInfo
        {
            ProductBLL proBLL;
            DownProType _selectProType;
            string _productIds;

            /// <summary>
            /// Preselects onSelling and forSale; it is typed as IEnumerable and cast to
            /// ProductOnlineStatus wherever it is read.
            /// </summary>
            IEnumerable _selectProductStatus = new ProductOnlineStatus[] {
                 ProductOnlineStatus.onSelling,
                 ProductOnlineStatus.forSale};

            public ViewModel(ProductBLL productBLL)
            {
                proBLL = productBLL;
            }

            /// <summary>
            /// The four statuses offered for a status sync; a new array is built on every get.
            /// </summary>
            public ProductOnlineStatus[] OnlineStates
            {
                get
                {
                    return new ProductOnlineStatus[] {
                         ProductOnlineStatus.onSelling,
                         ProductOnlineStatus.forSale,
                         ProductOnlineStatus.auditNotPassed,
                         ProductOnlineStatus.soldOut};
                }
            }

            public IEnumerable SelectProductStatus
            {
                get { return _selectProductStatus; }
                set
                {
                    if (_selectProductStatus != value)
                    {
                        _selectProductStatus = value;
                        OnPropertyChanged(nameof(SelectProductStatus));
                    }
                }
            }

            public DownProType SelectProType
            {
                get { return _selectProType; }
                set
                {
                    if (_selectProType != value)
                    {
                        _selectProType = value;
                        OnPropertyChanged(nameof(SelectProType));
                    }
                }
            }

            public string ProductIds
            {
                get { return _productIds; }
                set
                {
                    if (_productIds != value)
                    {
                        _productIds = value;
                        OnPropertyChanged(nameof(ProductIds));
                    }
                }
            }

            /// <summary>
            /// Only one branch runs: 按产品ID returns early, and 按状态 forwards isConver, which the ID
            /// path ignores.
            /// </summary>
            public void DownProduct(bool isConver)
            {
                if (SelectProType == DownProType.按产品ID)
                {
                    DownLoadByProductIds();
                    return;
                }

                if (SelectProType == DownProType.按状态)
                {
                    var proStatus = SelectProductStatus
                       ?.Cast<ProductOnlineStatus>()
                       ?.ToList();
                    DownStatusPro(proStatus.ToArray(), isConver);
                }
            }

            private void DownStatusPro(ProductOnlineStatus[] onlineStates, bool isConver)
            {
                var title = $"同步{proBLL.CurrentShop.ToString()}店铺产品";
                // Queues the status download with TaskEngine as a GTATask titled with the current
                // shop, passing proBLL.NewDownloadAll as the delegate together with isConver and
                // the chosen statuses.
                TaskEngine.AddTask(new GTATask(title, new Action<bool, ProductOnlineStatus[], GTATask>(proBLL.NewDownloadAll), true, true, isConver, onlineStates));
            }

            private void DownLoadByProductIds()
            {
                // Splits on CR, LF and comma and drops empty pieces; for example "12,abc\r\n-3,
                // 45" gives "12", "abc", "-3" and " 45", and only 12 and 45 pass the parse and
                // positive checks.
                var proIds = ProductIds.Split(new[] { '\r', '\n', ',' }, StringSplitOptions.RemoveEmptyEntries);
                List<long> lsIds = new List<long>();
                foreach (var proId in proIds)
                {
                    long id;
                    if (long.TryParse(proId, out id))
                    {
                        if (id > 0)
                            lsIds.Add(id);
                    }
                }
                // Unlike the status path, a usable ID list is downloaded by calling ProductBLL
                // directly rather than through TaskEngine; input with no usable ID shows a message
                // instead.
                if (lsIds.Count > 0)
                {
                    proBLL.DownloadByProductIds(lsIds.ToArray());
                }
                else
                {
                    MessageBoxHelper.ShowMessage("请输入正确的产品Id");
                }
            }

            public string Error => this.GetError();

            /// <summary>
            /// Per-property IDataErrorInfo check: each rule applies only while its mode is
            /// selected, and any other column name returns an empty string, meaning no error.
            /// </summary>
            public string this[string columnName]
        {
                get
                {
                    switch (columnName)
                    {
                        case nameof(SelectProductStatus):
                            if (SelectProType == DownProType.按状态)
                            {
                                // On the status path, an empty status selection is rejected.
                                if (SelectProductStatus.Cast<ProductOnlineStatus>().ToArray().Length == 0)
                                    return "请选择要同步的产品状态！";
                            }
                            break;
                        case nameof(ProductIds):
                            if (SelectProType == DownProType.按产品ID)
                            {
                                if (string.IsNullOrWhiteSpace(ProductIds))
                                    return "请选择要同步的产品ID！";
                            }
                            break;
                    }
                    return string.Empty;
                }
        }
        }

    }
}
