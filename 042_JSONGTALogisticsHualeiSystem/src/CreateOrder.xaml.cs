/*
 * Runs a modal WPF dialog that turns each incoming LogisticsOrder2 into a HualeiSystemOrder, lets
 * the user edit declared fields in bulk and sends the orders to the shipping service over HTTP.
 * The nested ViewModel holds all state and is the window's DataContext; the click handlers only
 * confirm with the user and then change ViewModel.Orders or call into it. When the window loads,
 * the shipping channels are downloaded in the background, hidden channel IDs are read from a
 * per-company text file, and each order's old shipping way is mapped to a channel. Submits run
 * through ThreadProxy; SubmitCallback then offers to remove submitted rows, and the dialog closes
 * with true once the list is empty.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Web;
using System.Windows;
using System.Windows.Controls;
using JSON.GTA.API.Contract;
using JSON.GTA.BasicLibrary;
using JSON.GTA.ControlLibrary;
using JSON.GTA.Logistics.HualeiSystem.Properties;
using JSON.GTA.Utilities;

using Newtonsoft.Json.Linq;

namespace JSON.GTA.Logistics.HualeiSystem
{
    /// <summary>
    /// CreateOrder.xaml 的交互逻辑
    /// </summary>
    public partial class CreateOrder : BaseWindow
    {
        /// <summary>
        /// Also set as the window's DataContext, so the XAML bindings and these handlers share the
        /// same Orders collection.
        /// </summary>
        private ViewModel _viewModel = null;
        /// <summary>
        /// Cache for Untreads, filled the first time the property is read.
        /// </summary>
        private UntreadType[] _untreads = null;
        
        /// <summary>
        /// Helper.IsForecast is static and read by ViewModel.submit, so it is reset to false here
        /// and each new dialog starts in the normal submit mode whatever an earlier window left
        /// behind.
        /// </summary>
        public CreateOrder(ReadOnlyCollection<LogisticsOrder2> datas, ShopType type)
        {
            this.InitializeComponent();
            this.Title = string.Format("提交给{0}物流", DisplayHelper.GetDisplayName(Helper.Company));
            this.DataContext = _viewModel = new ViewModel(this, datas, type);
            Helper.IsForecast = false;
        }

        /// <summary>
        /// 显示导入邮包的窗口
        /// </summary>
        public static bool ShowDialog(ReadOnlyCollection<LogisticsOrder2> datas, ShopType type)
        {
            // If called from a worker thread, this call runs itself again on the UI thread through
            // the dispatcher, because a window can only be created there. Returns true only when
            // DialogResult ends up true, which happens when every order has been removed after a
            // submit or a delete.
            if (Application.Current.IsUIThread())
            {
                return new CreateOrder(datas, type).ShowDialog() == true;
            }
            else
            {
                return (bool)Application.Current.Dispatcher.Invoke(new Func<ReadOnlyCollection<LogisticsOrder2>,ShopType, bool>(ShowDialog),
                                                                    datas, type);
            }
        }

        #region 已提交代码

        /// <summary>
        /// Result is the bool from ViewModel.Submit, which is true when at least one order was
        /// accepted; only then is the user offered removal of the submitted rows.
        /// </summary>
        private void SubmitCallback(ThreadProxyCallbackResult result)
        {
            if ((bool)result.Result)
            {
                removeSubmited();
            }
        }

        /// <summary>
        /// The Where query is copied with ToArray before removing, because removing items from an
        /// ObservableCollection while enumerating it throws. Setting DialogResult to true closes
        /// the modal window.
        /// </summary>
        private void removeSubmited()
        {
            if (MessageBoxHelper.Confirm(Confirms.RemoveSubmitted))
            {
                foreach (var item in this._viewModel.Orders.Where(o => o.IsSubmitted).ToArray())
                {
                    this._viewModel.Orders.Remove(item);
                }

                //如果已经全部上传完毕
                if (_viewModel.Orders.Count == 0)
                {
                    DialogResult = true;
                }
            }
        }
            #endregion

        #region 提交当前订单
        /// <summary>
        /// The button's Tag is the order of its row. The submit runs on a background thread through
        /// ThreadProxy, and SubmitCallback gets its bool result.
        /// </summary>
        private void SubmitSingle_Click(object sender, RoutedEventArgs e)
        {
            if (Helper.Verification() && MessageBoxHelper.Confirm(Confirms.SubmitCurrentItem))
            {
                var data = (HualeiSystemOrder)((Button)sender).Tag;
                ThreadProxy.Execute<HualeiSystemOrder, bool>(this._viewModel.Submit,
                                                             data,
                                                             this.SubmitCallback);
            }
        }
        #endregion
        #region 重置当前订单
        /// <summary>
        /// Only the one order in the button's Tag is reset. Its channel is not mapped again here,
        /// unlike ResetAll_Click.
        /// </summary>
        private void ResetSingle_Click(object sender, RoutedEventArgs e)
        {
            if (MessageBoxHelper.Confirm(Confirms.ResetCurrentItem))
            {
                var data = (HualeiSystemOrder)((Button)sender).Tag;
                data.reset();
            }
        }
        #endregion

        #region 删除当前订单
        /// <summary>
        /// Removing the last row closes the dialog with true, the same as after removing submitted
        /// orders.
        /// </summary>
        private void RemoveSingle_Click(object sender, RoutedEventArgs e)
        {
            if (MessageBoxHelper.Confirm(Confirms.RemoveCurrentItem))
            {
                var data = (HualeiSystemOrder)((Button)sender).Tag;
                this._viewModel.Orders.Remove(data);
                //如果已经全部上传完毕
                if (_viewModel.Orders.Count == 0)
                {
                    DialogResult = true;
                }
            }
        } 
        #endregion

        #region 账户设置
        private void SetAccount_Click(object sender, RoutedEventArgs e) {
            LoginWindow.Login();   
        }
        #endregion

        #region 重新匹配
        private void MappingWays_Click(object sender, RoutedEventArgs e)
        {
            _viewModel.MappingWays();
        }
        #endregion

        #region 获取提交状态下拉选项
        /// <summary>
        /// Lists every UntreadType value for a drop-down in the order Enum.GetValues returns them.
        /// The list is built once per window.
        /// </summary>
        public UntreadType[] Untreads
        {
            get
            {
                if (_untreads == null)
                {
                    _untreads = Enum.GetValues(typeof(UntreadType))
                                    .Cast<UntreadType>()
                                    .ToArray();
                }
                return _untreads;
            }
        }
        #endregion

        #region 重置所有订单
        /// <summary>
        /// Resets each order and then runs MappingWays again over all orders. MappingWays reads
        /// ShowChannels, which is set only after the channel download finishes.
        /// </summary>
        private void ResetAll_Click(object sender, RoutedEventArgs e)
        {
            if (MessageBoxHelper.Confirm(Confirms.ResetAllItems))
            {
                foreach (var item in this._viewModel.Orders)
                {
                    item.reset();
                }
                _viewModel.MappingWays();
            }
        } 
        #endregion

        #region 删除已提交订单
        private void RemoveSubmited_Click(object sender, RoutedEventArgs e)
        {
            RemoveData();
        }

        /// <summary>
        /// Same flow as removeSubmited: the user confirms, submitted rows are taken from a snapshot
        /// and removed, and the dialog closes with true when no rows are left.
        /// </summary>
        private void RemoveData()
        {
            if (MessageBoxHelper.Confirm(Confirms.RemoveSubmitted))
            {
                foreach (var item in this._viewModel.Orders.Where(p => p.IsSubmitted).ToArray())
                {
                    this._viewModel.Orders.Remove(item);
                }

                //如果已经全部上传完毕
                if (_viewModel.Orders.Count == 0)
                {
                    DialogResult = true;
                }
            }
        }
        #endregion

        #region 提交所有订单
        /// <summary>
        /// Passes a snapshot of Orders to the worker thread. Already submitted orders in it are
        /// skipped by ViewModel.submit and do not count as successes.
        /// </summary>
        private void SubmitAll_Click(object sender, RoutedEventArgs e)
        {
            if (Helper.Verification() && MessageBoxHelper.Confirm(Confirms.SubmitAllItems))
            {
                ThreadProxy.Execute<HualeiSystemOrder[], bool>(this._viewModel.Submit,
                                                                this._viewModel.Orders.ToArray(),
                                                                this.SubmitCallback);
            }
        }
        #endregion

        #region 退出
        /// <summary>
        /// Close without setting DialogResult, so the static ShowDialog returns false.
        /// </summary>
        private void Eixt_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
        #endregion

        #region 申报名称设置
        /// <summary>
        /// The clicked menu item's Tag picks the mode. "Replace" writes the typed text into
        /// InvoiceTitle on every product of every order. "Find" runs the FindAndReplace dialog and
        /// rewrites the order-level InvoiceTitle through finder.Executed. Any other Tag does
        /// nothing.
        /// </summary>
        private void DeclareNameSetAs_Click(object sender, RoutedEventArgs e)
        {
            if (((MenuItem)e.OriginalSource).Tag.ToString() == "Replace")
            {
                var value = string.Empty;
                if (InputDialog.ShowInputDialog(Properties.Resources.DeclareEnNameSetAsTitle,
                    ref value))
                {
                    foreach (var item in _viewModel.Orders)
                    {
                        foreach (var product in item.OrderProduct)
                        {
                            product.InvoiceTitle = value;
                        }
                    }
                }
            }
            else if (((MenuItem)e.OriginalSource).Tag.ToString() == "Find")
            {
                var finder = new FindAndReplace()
                {
                    Owner = this
                };
                if (finder.ShowDialog() == true)
                {
                    foreach (var item in _viewModel.Orders)
                    {
                        item.InvoiceTitle = finder.Executed(item.InvoiceTitle);
                    }
                }

                finder = null;
            }

        }

        /// <summary>
        /// Works like DeclareNameSetAs_Click. "Replace" writes the typed text into each product's
        /// Sku, and "Find" rewrites each order's Skus string.
        /// </summary>
        private void DeclareCnNameSetAs_Click(object sender, RoutedEventArgs e)
        {
            if (((MenuItem)e.OriginalSource).Tag.ToString() == "Replace")
            {
                var value = string.Empty;
                if (InputDialog.ShowInputDialog("统一设置申报中文名称：",
                    ref value))
                {
                    foreach (var item in _viewModel.Orders)
                    {
                        foreach (var product in item.OrderProduct)
                        {
                            product.Sku = value;
                        }
                    }
                }
            }
            else if (((MenuItem)e.OriginalSource).Tag.ToString() == "Find")
            {
                var finder = new FindAndReplace()
                {
                    Owner = this
                };
                if (finder.ShowDialog() == true)
                {
                    foreach (var item in _viewModel.Orders)
                    {
                        item.Skus = finder.Executed(item.Skus);
                    }
                }

                finder = null;
            }

        }
        #endregion


        #region 申报单价设置
        /// <summary>
        /// The Tag ("Add", "Subtract", "Multiply", "Divide" or "Replace") fills in the prompt
        /// through Converter and picks the operation in Calc. Every product's InvoiceAmount must
        /// have a value, because .Value throws InvalidOperationException on an empty nullable.
        /// </summary>
        private void DeclarePriceSetAs_Click(object sender, RoutedEventArgs e)
        {
            var type = ((MenuItem)e.OriginalSource).Tag as string;
            var value = 0.0;
            if (InputDialog.ShowInputDialog(
                                            string.Format(Properties.Resources.DeclarePriceTitleFormat, Converter(type)),
                                            ref value))
            {
                foreach (var item in _viewModel.Orders)
                {
                    foreach (var product in item.OrderProduct)
                    {
                        product.InvoiceAmount = Calc(product.InvoiceAmount.Value, value, type);
                    }
                }
            }
        }

        /// <summary>
        /// Applies the operation and rounds to disits decimal places. For example, source 12.5 with
        /// value 3 gives 15.5 for "Add", 37.5 for "Multiply" and 4.17 for "Divide". Dividing by 0
        /// returns source unchanged, "Replace" returns value, and an unknown type keeps source.
        /// </summary>
        private double Calc(double source, double value, string type,int disits=2)
        {
           
            switch (type)
            {

                case "Add":
                    return Math.Round(source + value, disits);
                case "Subtract":
                    return Math.Round(source - value, disits);
                case "Multiply":
                    return Math.Round(source * value, disits);
                case "Divide":
                    double result;
                    try
                    {

                        result = value == 0 ? source : Math.Round(source / value, disits);
                    }
                    catch
                    {
                        result = source;
                    }
                    return result;
                case "Replace":
                    return value;
                default:
                    return source;
            }
        }

        /// <summary>
        /// Maps the operation tag to its resource title for the input prompt. An unknown tag gives
        /// null, and string.Format then inserts an empty string.
        /// </summary>
        private string Converter(string type)
        {
            switch (type)
            {
                case "Add":
                    return Properties.Resources.AddTitle;
                case "Subtract":
                    return Properties.Resources.SubtractTitle;
                case "Multiply":
                    return Properties.Resources.MultiplyTitle;
                case "Divide":
                    return Properties.Resources.DivideTitle;
                case "Replace":
                    return Properties.Resources.ReplaceTitle;
                default:
                    return null;
            }
        }
        #endregion

        #region 重量
        /// <summary>
        /// Overwrites InvoiceWeight on every product of every order with the same number. It is not
        /// scaled per product.
        /// </summary>
        private void WeightSetAs_Click(object sender, RoutedEventArgs e)
        {
            var value = 0.0;
            if (InputDialog.ShowInputDialog(Properties.Resources.WeightSetAsTitle, ref value))
            {
                foreach (var item in _viewModel.Orders)
                {
                    foreach (var product in item.OrderProduct)
                    {
                        product.InvoiceWeight = value;
                    }
                }
            }
        } 
        #endregion

        #region 配货信息
        /// <summary>
        /// The input starts as null and is written as is into every product's ProductMessage.
        /// </summary>
        private void Distribution_Click(object sender, RoutedEventArgs e)
        {
            string message = null;
            if (InputDialog.ShowInputDialog("统一设置配货信息：", ref message))
            {
                foreach (var item in _viewModel.Orders)
                {
                    foreach (var product in item.OrderProduct)
                    {
                        product.ProductMessage = message;
                    }
                }
            }
        }
        #endregion

        #region 申报数量
        /// <summary>
        /// Uses the int overload of Calc and never lets the count fall below 1. For example, 3
        /// pieces with "Subtract" 5 gives -2, which is stored as 1. "Divide" by 0 keeps the old
        /// count, and 7 with "Divide" 2 gives 3.
        /// </summary>
        private void DeclarePiecesSetAs_Click(object sender, RoutedEventArgs e)
        {
            var type = ((MenuItem)e.OriginalSource).Tag as string;
            var value = 0;
            if (InputDialog.ShowInputDialog(
                                            string.Format(Properties.Resources.DeclarePiecesTitleFormat, Converter(type)),
                                            ref value))
            {
                foreach (var item in _viewModel.Orders)
                {
                    foreach (var product in item.OrderProduct)
                    {
                        var result = Calc(product.InvoicePcs, value, type);
                        if (result < 1)
                        {
                            product.InvoicePcs = 1;
                        }
                        else
                        {
                            product.InvoicePcs = result;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Integer form of the operations, with no rounding. For "Divide", integer division
        /// truncates, and division by zero throws DivideByZeroException, which the catch turns into
        /// the unchanged source.
        /// </summary>
        private int Calc(int source, int value, string type)
        {
            switch (type)
            {
                case "Add":
                    return source + value;

                case "Subtract":
                    return source - value;
                case "Multiply":
                    return source * value;
                case "Divide":
                    int result;
                    try
                    {
                        result = source / value;
                    }
                    catch
                    {
                        result = source;
                    }
                    return result;
                case "Replace":
                    return value;
                default:
                    return source;
            }
        }

        #endregion

        #region 保险金额
        /// <summary>
        /// Applies to the order-level OrderInsurance. Because value is a double, the non-Replace
        /// branch uses the double Calc, which rounds to two places. "Replace" assigns the typed
        /// value directly.
        /// </summary>
        private void OrderInsurance_Click(object sender, RoutedEventArgs e)
        {
            var type = ((MenuItem)e.OriginalSource).Tag as string;
            var value = 0.0;
            if (InputDialog.ShowInputDialog(
                                            "统一设置保险金额",
                                            ref value))
            {
                foreach (var item in _viewModel.Orders)
                {
                    if (type != "Replace")
                    {
                        item.OrderInsurance = Calc(item.OrderInsurance, value, type);
                    }else
                    {
                        item.OrderInsurance = value;
                    }
                  
                }
            }
        }
        #endregion

        #region 包裹状态修改(是否应该预报)

        private void IsForecast_Click(object sender, RoutedEventArgs e)
        {
            // Copies the checkbox state into the static Helper.IsForecast. ViewModel.submit reads
            // it on each request to choose between the tracking-number request and the plain
            // request.
            Helper.IsForecast = bool.Parse(IsForecast.IsChecked.ToString());
        }
        #endregion

        #region 隐藏不需要的物流方式
        /// <summary>
        /// The filter dialog gets all downloaded channels and the currently hidden IDs. Channels
        /// the user leaves unselected become the new hidden list, which is saved to the file and
        /// used to rebuild ShowChannels. If the dialog is cancelled or nothing is selected, the
        /// saved list does not change.
        /// </summary>
        private void HiddenLogistics_Click(object sender, RoutedEventArgs e)
        {
            var channels = _viewModel.Channels.ToList();
            if (channels.Count() > 0)
            {
                WarehouseOrderFilterDialog dialog = new WarehouseOrderFilterDialog(channels, true, _viewModel.LogisticsService)
                {
                    Owner = this
                };
                var result = dialog.ShowDialog();
                if (result == true)
                {
                    var checkeds = dialog.SelectedItems.ToList();
                    if (checkeds.Count > 0)
                    {
                        foreach (var item in channels)
                        {
                            if (checkeds.Contains(item))
                            {
                                checkeds.Remove(item);
                            }
                            else
                            {
                                checkeds.Add(item);
                            }
                        }
                        // Hidden IDs are the IDs of channels missing from dialog.SelectedItems,
                        // compared by Id and not by reference.
                        var hiddenIds = channels.Where(s => !dialog.SelectedItems.Select(a => a.Id).ToList().Contains(s.Id)).Select(d => d.Id).ToList();
                        _viewModel.SaveShipWayHidden(hiddenIds);
                        return;
                    }
                }
            }
            else
            {
                MessageBoxHelper.ShowMessage("当前列表没有数据，请重新选择订单后进行此操作");
            }
        }
        #endregion


        #region 订单数据

        /// <summary>
        /// Binding model for the window. It holds the wrapped orders, the downloaded channels, the
        /// visible subset of those channels and the wait state shown while network calls run.
        /// </summary>
        class ViewModel : INotifyPropertyChanged
        {
            #region INotifyPropertyChanged 成员

            /// <summary>
            /// Explicit event accessors over a private delegate field, so the field can carry
            /// NonSerialized.
            /// </summary>
            [NonSerialized]
            private PropertyChangedEventHandler _propertyChanged;
            public event PropertyChangedEventHandler PropertyChanged
            {
                add
                {
                    _propertyChanged += value;
                }
                remove
                {
                    _propertyChanged -= value;
                }
            }

            protected virtual void OnPropertyChanged(string propertyName)
            {
                if (_propertyChanged != null)
                {
                    _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
                }
            }

            #endregion
            #region 成员变量
            private readonly CreateOrder _owner = null;
            /// <summary>
            /// IDs of channels the user has hidden, one per line in the file from FilePath. It is
            /// null until a file is read or a list is saved.
            /// </summary>
            string[] logisticsService;
            /// <summary>
            /// Channels minus the hidden IDs. MappingWays picks names from this set.
            /// </summary>
            private ReadOnlyCollection<HualeiSystemChannel> showChanels;
            private ReadOnlyCollection<string> _configs = null;
            private ReadOnlyCollection<HualeiSystemChannel> _channels = null;
            private bool _isWaiting = false;
            private string _waitMessage = null; 
            #endregion
            #region 构造
            /// <summary>
            /// Wraps each LogisticsOrder2 in a HualeiSystemOrder, keeping the input order, and
            /// keeps the originals in Source for MappingWays and for writing results back. The
            /// channel download is tied to the owner's Loaded event, so it starts only after the
            /// window is shown.
            /// </summary>
            public ViewModel(CreateOrder owner,
                             ReadOnlyCollection<LogisticsOrder2> datas,
                             ShopType type)
            {
                this._owner = owner;

                this.ShopType = type;
                this.Source = datas;

                var orders = new List<HualeiSystemOrder>();
                foreach (var data in datas)
                {
                    orders.Add(new HualeiSystemOrder(data, type));
                }

                this.Orders = new ObservableCollection<HualeiSystemOrder>(orders);
                ShipperTaxnotypes = new List<string>()
                                    {
                                        "IOSS",
                                        "NO-IOSS",
                                        "OTHER"
                                    };
                owner.Loaded += this.owner_Loaded;
            }
            #endregion

            #region 物流公司
            /// <summary>
            /// 用户隐藏的物流方式
            /// </summary>
            public string[] LogisticsService
            {
                get
                {
                    return logisticsService;
                }
                set
                {
                    if (logisticsService != value)
                    {
                        logisticsService = value;
                        OnPropertyChanged("LogisticsService");
                    }
                }
            }

            #region PrivateMethod 获取路径方法
            /// <summary>
            /// Creates the settings directory when it is missing, so callers can read or write the
            /// file without checking. The file name starts with Helper.Company, so each company has
            /// its own hidden list.
            /// </summary>
            private string FilePath()
            {
                string directory = LogisticsHelper.SettingPath;
                if (!Directory.Exists(directory))
                {
                    Directory.CreateDirectory(directory);
                }
                return System.IO.Path.Combine(directory, Helper.Company.ToString() + "WenShipWayHidden.txt");
            }
            #endregion

            #region PrivateMethod  保存要隐藏的物流方式
            /// <summary>
            /// Overwrites the file with one ID per line, then updates LogisticsService and rebuilds
            /// ShowChannels. An empty list writes an empty file and makes every channel visible
            /// again.
            /// </summary>
            public void SaveShipWayHidden(List<string> listShipWayIds)
            {
                File.WriteAllLines(FilePath(), listShipWayIds.ToArray());
                LogisticsService = listShipWayIds.ToArray();

                SetShowChannel(logisticsService);
            } 
            #endregion

            /// <summary>
            /// 根据华磊信息转换成的物流方式（可用的）
            /// </summary>
            public ReadOnlyCollection<HualeiSystemChannel> ShowChannels
            {
                get
                {
                    return showChanels;
                }
                set
                {
                    if (showChanels != value)
                    {
                        showChanels = value;
                        OnPropertyChanged("ShowChannels");
                    }
                }
            }

            #region 让用户设置的方法
            /// <summary>
            /// With a null or empty ID list, ShowChannels is the same collection as Channels.
            /// Otherwise it is a new collection of the channels whose Id is not in the list.
            /// Channels must already be set.
            /// </summary>
            private void SetShowChannel(string[] ids)
            {
                if (ids != null && ids.Length > 0)
                {
                    this.ShowChannels = new ReadOnlyCollection<HualeiSystemChannel>(Channels.Where(s => !(ids.Contains(s.Id))).ToList());
                }
                else
                {
                    this.ShowChannels = Channels;
                }
            }
            #endregion 

            #region 获取用户隐藏方式的方法
            /// <summary>
            /// Any read error is ignored. The finally block still rebuilds ShowChannels, so
            /// MappingWays always gets a non-null visible set after a download succeeds, even when
            /// the file is missing or unreadable.
            /// </summary>
            private void GetShipWayHidden()
            {
                try
                {
                    if (File.Exists(FilePath()))
                    {
                        this.LogisticsService = File.ReadAllLines(FilePath(), Encoding.UTF8);
                    }

                }
                catch
                {

                }
                finally
                {
                    SetShowChannel(logisticsService);
                }
            }
            #endregion 

            #endregion


            /// <summary>
            /// Runs GetLogisticsWays on a background thread; GetLogisticsWayCallback receives the
            /// array or the error.
            /// </summary>
            private void owner_Loaded(object sender, RoutedEventArgs e)
            {
                ThreadProxy.Execute<HualeiSystemChannel[]>(this.GetLogisticsWays, this.GetLogisticsWayCallback);
            }

            /// <summary>
            /// Fixed choices for the shipper tax number type: "IOSS", "NO-IOSS" and "OTHER".
            /// </summary>
            public List<string> ShipperTaxnotypes { get; set; }
            /// <summary>
            /// The order matters: Channels must be set before GetShipWayHidden filters it, and
            /// ShowChannels must exist before MappingWays reads it. A download error or a null
            /// result closes the window with DialogResult false.
            /// </summary>
            private void GetLogisticsWayCallback(ThreadProxyCallbackResult callbackResult)
            {
                if (callbackResult.HasError)
                {
                    MessageBoxHelper.ShowDialogMessage(callbackResult.Error.Message);
                    this._owner.DialogResult = false;
                    return;
                }

                var result = callbackResult.Result as HualeiSystemChannel[];
                if (result == null)
                {
                    _owner.DialogResult = false;
                    return;
                }

                this.Channels = new ReadOnlyCollection<HualeiSystemChannel>(result);
                GetShipWayHidden();//获取要隐藏的物流方式

                this.MappingWays();
            }

            /// <summary>
            /// IsWaiting and WaitMessage are set around the download and cleared in finally, even
            /// when the request or the JSON parse throws. When CusIdToken has at least 5 elements,
            /// element 4 is sent as the key query parameter. Each element of the returned JSON
            /// array becomes one channel, with product_id as Id and product_shortname as Name, and
            /// an empty array gives an empty result. If Helper.Verification fails, null is returned
            /// and the window closes.
            /// </summary>
            private HualeiSystemChannel[] GetLogisticsWays()
            {
                this.IsWaiting = true;
                this.WaitMessage = Lang.LoadingShippingWays;

                try
                {
                    if (Helper.Verification())
                    {
                        using (WebClient webclient = new WebClient())
                        {
                            string content = string.Empty;
                            var preVeri = new CusIdAndToken();
                            string[] verification = preVeri.CusIdToken;
                            webclient.Headers[HttpRequestHeader.ContentType] = "text/json;charset=UTF-8";
                            if (verification != null && verification.Length >= 5)
                            {
                                content = webclient.DownloadString(Helper.ChannelsUrl + string.Format("?&key={0}", verification[4]));
                            }
                            else
                            {
                                content = webclient.DownloadString(Helper.ChannelsUrl);
                            }
                            JArray objs = JArray.Parse(content);

                            var results = new HualeiSystemChannel[objs.Count];
                            for (int i = 0; i < results.Length; i++)
                            {
                                results[i] = new HualeiSystemChannel();
                                results[i].Id = objs[i].Value<string>("product_id");
                                results[i].Name = objs[i].Value<string>("product_shortname");
                            }

                            return results;
                        }
                    }
                    return null;
                }
                finally
                {
                    this.IsWaiting = false;
                    this.WaitMessage = string.Empty;
                }

            }

            /// <summary>
            /// 电商客户种类
            /// </summary>
            public ShopType ShopType { get; private set; }

            /// <summary>
            /// 数据源
            /// </summary>
            public ReadOnlyCollection<LogisticsOrder2> Source { get; private set; }

            /// <summary>
            /// 处理后订单信息（华磊定义）
            /// </summary>
            public ObservableCollection<HualeiSystemOrder> Orders { get; private set; }

            /// <summary>
            /// 获取配置信息
            /// </summary>
            public ReadOnlyCollection<string> Configs
            {
                get
                {
                    return _configs;
                }
                set
                {
                    if (_configs != value)
                    {
                        _configs = value;
                        OnPropertyChanged("Configs");
                    }
                }
            }

            /// <summary>
            /// 物流方式
            /// </summary>
            public ReadOnlyCollection<HualeiSystemChannel> Channels
            {
                get
                {
                    return _channels;
                }
                set
                {
                    if (_channels != value)
                    {
                        _channels = value;
                        this.OnPropertyChanged("Channels");
                    }
                }
            }
           
            /// <summary>
            /// 是否正在等待完成
            /// </summary>
            public bool IsWaiting
            {
                get
                {
                    return this._isWaiting;
                }
                set
                {
                    if (this._isWaiting != value)
                    {
                        this._isWaiting = value;
                        this.OnPropertyChanged("IsWaiting");
                    }
                }
            }

            /// <summary>
            /// 等待完成显示的消息
            /// </summary>
            public string WaitMessage
            {
                get
                {
                    return this._waitMessage;
                }
                set
                {
                    if (this._waitMessage != value)
                    {
                        this._waitMessage = value;
                        this.OnPropertyChanged("WaitMessage");
                    }
                }
            }

            /// <summary>
            /// 提交给快递公司
            /// </summary>
            public bool Submit(HualeiSystemOrder data)
            {
                this.IsWaiting = true;
                bool result = submit(data);
                this.IsWaiting = false;
                return result;
            }

            /// <summary>
            /// 提交给快递公司
            /// </summary>
            public bool Submit(HualeiSystemOrder[] datas)
            {
                bool success = false;

                this.IsWaiting = true;
                foreach (var order in datas)
                {
                    if (submit(order))
                    {
                        success = true;
                    }
                }
                this.IsWaiting = false;
                return success;
            }

            /// <summary>
            /// 预报单个订单
            /// </summary>
            private bool ForecastOrder(HualeiSystemOrder item)
            {
                using (WebClient webclient = new WebClient())
                {
                    string content;
                    var preVeri = new CusIdAndToken();
                    string[] verification = preVeri.CusIdToken;
                    string auth = string.Empty;
                    if (verification!=null && verification.Length >= 5)
                    {
                        auth = verification[4];
                    }
                    if (verification == null || verification.Length <= 1)
                    {
                        content = webclient.DownloadString(Helper.PostOrderUrl + string.Format("?key={0}&customer_id={1}&order_customerinvoicecode={2}", auth, null, item.CustomerInvoiceCode));
                    }
                    else
                    {
                        content = webclient.DownloadString(Helper.PostOrderUrl + string.Format("?key={0}&customer_id={1}&order_customerinvoicecode={2}", auth, verification[1], item.CustomerInvoiceCode));
                    }
                    if (string.Compare(content,"true",true)==0)
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
            }

            /// <summary>
            /// 提交
            /// </summary>
            private bool submit(HualeiSystemOrder data)
            {
                if (!data.IsSubmitted)
                {
                    string result = data.Error;
                    if (string.IsNullOrWhiteSpace(result))
                    {
                        try
                        {
                            using (WebClient webclient = new WebClient())
                            {
                                webclient.Headers[HttpRequestHeader.ContentType] = "application/x-www-form-urlencoded;";
                                string content = string.Empty;
                                JObject response;
                                if (Helper.IsForecast)
                                {
                                    content = Encoding.UTF8.GetString(webclient.UploadData(Helper.orderUrl, "POST", Encoding.UTF8.GetBytes("getTrackingNumber=2&param=" + HttpUtility.UrlEncode(Helper.GetRequestString(data)))));
                                }
                                else
                                {
                                    var preVeri = new CusIdAndToken();
                                    string[] verification = preVeri.CusIdToken;
                                    if (verification != null && verification.Length >= 5)
                                    {
                                        content = Encoding.UTF8.GetString(webclient.UploadData(Helper.orderUrl+string.Format("?key={0}&",verification[4]), "POST", Encoding.UTF8.GetBytes("param=" + HttpUtility.UrlEncode(Helper.GetRequestString(data)))));
                                    }
                                    else { 
                                        content = Encoding.UTF8.GetString(webclient.UploadData(Helper.orderUrl, "POST", Encoding.UTF8.GetBytes("param=" + HttpUtility.UrlEncode(Helper.GetRequestString(data)))));
                                    }
                                 }
                                response = Helper.GetResult(content);
                                // A successful ack writes the tracking data to the source order
                                // and marks the order submitted before ForecastOrder runs. If
                                // ForecastOrder then returns false, the order still counts as
                                // submitted.
                                if (string.Compare(response["ack"].ToString(), "true", true) == 0)
                                {
                                    //获取跟踪号
                                    string trackingNumber = response["tracking_number"].ToString();
                                    //收货人姓名
                                    string customName = HttpUtility.UrlDecode(response["post_customername"].ToString());
                                    //退货地址
                                    string returnAddress = HttpUtility.UrlDecode(response["return_address"].ToString());
                                    string orderId = response["order_id"].Value<string>();
                                    // The totals use lifted nullable addition. Products with
                                    // amounts 3.5 and 2.0 give 5.5, but if any product's
                                    // InvoiceAmount or InvoiceWeight is null, that total becomes
                                    // null.
                                    double? totalAmount = 0.00;
                                    double? totalWeight = 0.0;
                                    foreach (var item in data.OrderProduct)
                                    {
                                        totalAmount = totalAmount + item.InvoiceAmount;
                                        totalWeight = totalWeight + item.InvoiceWeight;
                                    }

                                    data.Source.NewLogistics = new LogisticsResult2(trackingNumber, data.Channel.Name, totalAmount, totalWeight, orderId, customName, null, returnAddress);
                                    data.IsSubmitted = true;
                                    data.ErrorMessage = string.Empty;
                                    return ForecastOrder(data);
                                }
                                // When the ack is not "true", the service's URL-decoded message
                                // becomes the row's error text and the method returns false.
                                data.ErrorMessage = HttpUtility.UrlDecode(response["message"].ToString());
                            }
                        }
                        catch (Exception ex)
                        {
                            data.ErrorMessage = ex.Message;
                        }
                    }
                    else
                    {
                        data.ErrorMessage = result;
                    }
                }

                return false;
            }

            /// <summary>
            /// 匹配物流方式
            /// </summary>
            internal void MappingWays()
            {
                var helper = new LogisticsHelper();
                var maps = helper.Mapping(this.ShopType, Helper.Company,this.Source
                                                                   .Select(s => s.OldLogistics.ShippingWay)
                                                                   .Distinct()
                                                                   .ToArray(),
                                                                   this.ShowChannels.Select(c => c.Name).ToArray(),true);
                if (maps != null)
                {
                    foreach (var order in this.Orders)
                    {
                        //多条匹配的话有机会每次匹配的问题
                        order.Channel = this.Channels.First((p) => p.Name == maps[order.Source.OldLogistics.ShippingWay]);
                    }
                }
            }

            /// <summary>
            /// Reads Country2Collection.Current the first time and returns the same list on later
            /// reads.
            /// </summary>
            public IList<Country2> Countrys
            {
                get
                {
                    if (_countrys == null)
                    {
                        _countrys = Country2Collection.Current;
                    }
                    return _countrys;
                }
            }
            IList<Country2> _countrys = null;

        }
        #endregion

    }
}
