/*
 * Runs a WPF window that turns scanned purchase order numbers into pickup receipts, submits those
 * receipts, and prints their shipping-mark PDFs. The window's key and text handlers collect
 * scanner input into the nested ViewModel. FindAndAddPackage matches that input against the order
 * data and passes new packages to PackageGrouping, which files each one under a receipt by shop,
 * store name, pickup type and a size cap. Shop address lists are loaded on a background thread
 * through ThreadProxy and copied onto receipts by OnShopMaps. Submit and Print also run through
 * ThreadProxy, with IsWaiting and WaitMessage showing progress, and they move each receipt's
 * Status from Waiting or Error to Submitted and then to Printed.
 */
using JSON.GTA.Choice.BLL;
using JSON.GTA.Choice.Entity;
using JSON.GTA.ControlLibrary;
using JSON.GTA.Controls;
using JSON.GTA.Entity;
using JSON.GTA.Entity.Warehouse;
using JSON.GTA.Logistics;
using JSON.GTA.Utilities;

using Microsoft.Win32;

using SpeechLib;

using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;

namespace JSON.GTA.Choice.Views
{
    /// <summary>
    /// ReceiptCreate.xaml 的交互逻辑
    /// </summary>
    public partial class ReceiptCreate : BaseWindow
    {
        #region 属性

        /// <summary>
        /// The view model is both the DataContext and the object that every handler in this window
        /// calls into; the window keeps no receipt state of its own.
        /// </summary>
        private readonly ViewModel _viewModel;

        #endregion 属性

        #region 构造函数

        /// <summary>
        /// The orders and order data passed in go straight to the view model; isScanning sets
        /// whether scanner key handling starts on.
        /// </summary>
        public ReceiptCreate(ChoiceOrder[] orders, OrderBLL orderBLL, bool isScanning)
        {
            InitializeComponent();
            this.txtCode.Focus();

            // The view model gets this window as its Owner so that RemovePackage can refresh the
            // list view.
            this.DataContext = this._viewModel = new ViewModel(this, orders, orderBLL, isScanning);
        }

        #endregion 构造函数

        protected override void OnInitialized(EventArgs e)
        {
            base.OnInitialized(e);
        }

        #region 事件处理

        /// <summary>
        /// The header check box selects or clears every row in the list, based on its new checked
        /// state.
        /// </summary>
        private void SelectAll_Click(object sender, RoutedEventArgs e)
        {
            if (((System.Windows.Controls.CheckBox)sender).IsChecked == true)
            {
                this.listView.SelectAll();
            }
            else
            {
                this.listView.UnselectAll();
            }
        }

        private void LookReceipt_Click(object sender, RoutedEventArgs e)
        {
            var receipt = (sender as System.Windows.Documents.Hyperlink)?.CommandParameter as ChoicePickupOrder;
            LookReceipt(receipt);
        }

        /// <summary>
        /// Opens the receipt detail dialog. Packages are removed only when the dialog returns true;
        /// a cancelled dialog leaves the receipt unchanged.
        /// </summary>
        private void LookReceipt(ChoicePickupOrder receipt)
        {
            var view = new CaiNiaoReceipt.ReceiptDetail(receipt.OwnerShop, receipt);
            if (view.ShowDialog() == true)
            {
                var packages = view.GetRemovePackages();
                _viewModel.RemovePackage(receipt, packages);
            }
        }

        /// <summary>
        /// The hyperlink's CommandParameter holds the row's receipt; RemoveReceipt ignores a null
        /// value.
        /// </summary>
        private void RemvoeReceipt_Click(object sender, RoutedEventArgs e)
        {
            var receipt = (sender as System.Windows.Documents.Hyperlink)?.CommandParameter as ChoicePickupOrder;

            this._viewModel.RemoveReceipt(receipt);
        }

        private void ListViewItem_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            var list = (sender as System.Windows.Controls.ListViewItem)?.Content as ChoicePickupOrder;
            LookReceipt(list);
        }

        /// <summary>
        /// Hides receipts whose order number list is null or empty. After RemovePackage empties a
        /// receipt and refreshes the view, this is what takes the receipt off screen, even though
        /// it is still in Receipts.
        /// </summary>
        private void listView_Filter(object sender, FilterEventArgs e)
        {
            var receipt = e.Item as ChoicePickupOrder;
            e.Accepted = receipt?.OrderNoList?.Count > 0;
        }

        private void StartScan_Click(object sender, RoutedEventArgs e)
        {
            this._viewModel.IsScanning = true;
        }

        private void StopScan_Click(object sender, RoutedEventArgs e)
        {
            this._viewModel.IsScanning = false;
        }

        /// <summary>
        /// While scanning, Tab or Enter ends a code, Delete clears it, Backspace trims it and
        /// Escape stops scanning; when scanning is off, keys pass through untouched.
        /// </summary>
        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            base.OnPreviewKeyDown(e);

            if (this._viewModel.IsScanning)
            {
                switch (e.Key)
                {
                    // These keys fall through without being marked handled, like any key not
                    // listed, so normal controls still receive them.
                    case Key.LineFeed:
                    case Key.Clear:
                        break;

                    case Key.Tab:
                    case Key.Return:
                        // Marking the key handled stops it from reaching other controls, for
                        // example Tab moving focus. The buffered code is looked up and then
                        // cleared so the next scan starts empty.
                        e.Handled = true;
                        this._viewModel.FindAndAddPackage(this._viewModel.ScanInput);
                        this._viewModel.ScanInput = "";
                        break;

                    case Key.Delete:
                        e.Handled = true;
                        this._viewModel.ScanInput = "";
                        break;

                    case Key.Back:
                        e.Handled = true;
                        // Drops the last character, so "AB1" becomes "AB". A buffer that is empty
                        // or only whitespace is left as it is.
                        if (!string.IsNullOrWhiteSpace(this._viewModel.ScanInput))
                            this._viewModel.ScanInput =
                                this._viewModel.ScanInput.Remove(this._viewModel.ScanInput.Length - 1);
                        break;

                    case Key.Escape:
                        e.Handled = true;
                        this._viewModel.IsScanning = false;
                        break;
                }
            }
        }

        /// <summary>
        /// While scanning, each typed character is upper-cased and appended to ScanInput, and it is
        /// marked handled so it does not also reach the focused text box. For example, typed "ab"
        /// gives "AB".
        /// </summary>
        protected override void OnPreviewTextInput(TextCompositionEventArgs e)
        {
            base.OnPreviewTextInput(e);
            if (this._viewModel.IsScanning)
            {
                if (e.Text != null)
                {
                    this._viewModel.ScanInput += e.Text.ToUpper();
                    e.Handled = true;
                }
            }
        }

        /// <summary>
        /// Closing asks for confirmation when unsubmitted receipts remain. It then offers to print
        /// receipts that were submitted but not printed. The print prompt appears whatever the
        /// first answer was, and choosing to print cancels the close.
        /// </summary>
        protected override void OnClosing(CancelEventArgs e)
        {
            // Counts receipts still Waiting or in Error that hold at least one order number; empty
            // receipts are hidden in the list and are not counted.
            int? submitingCount = _viewModel.Receipts?.Count(r =>
                (r.Status == SubmitStatus.Waiting || r.Status == SubmitStatus.Error) && r.OrderNoList?.Count() > 0);
            if (submitingCount > 0)
            {
                if (!MessageBoxHelper.Confirm($"您还有 {submitingCount} 笔揽收单未完成提交，确定要退出窗体？"))
                {
                    e.Cancel = true;
                }
            }

            // Submitted receipts are ones that have not been printed yet, because printing moves
            // them on to Printed.
            var successRecords = _viewModel.Receipts?.Where(r =>
                r.Status == SubmitStatus.Submitted && r.OrderNoList.Count() > 0)?.ToArray();
            if (successRecords?.Length > 0 && MessageBoxHelper.ConfirmYesNo(
                    $"您还有 {successRecords.Length} 笔已提交但未打印的揽收单，是否需要打印？"))
            {
                // The close is cancelled so the window stays open while the background print runs.
                e.Cancel = true;
                Print(successRecords);
            }

            base.OnClosing(e);
        }

        /// <summary>
        /// Only selected receipts whose Status is neither Submitted nor Printed are sent to the
        /// view model's background submit, after a confirmation that shows how many there are.
        /// </summary>
        private void SubmitSelect_Click(object sender, RoutedEventArgs e)
        {
            if (listView.CheckIsSelected())
            {
                // Receipts that already succeeded, printed or not, are dropped, so none is created
                // twice at the logistics service.
                var records = listView.GetSelectedItems<ChoicePickupOrder>().Where(r => r.Status != SubmitStatus.Submitted && r.Status != SubmitStatus.Printed).ToArray();
                if (records.Length > 0)
                {
                    if (MessageBoxHelper.Confirm($"确定提交选中 {records.Length} 笔未提交的揽收单？"))
                    {
                        _viewModel.Submit(records);
                    }
                }
                else
                {
                    MessageBoxHelper.ShowMessage($"您所选的记录都已成功提交，请选择未提交的记录？");
                }
            }
        }

        private void Print_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            var record = e.Parameter as ChoicePickupOrder;
            // Per-row printing is allowed only for receipts in the Submitted state.
            if (record != null && record.Status == SubmitStatus.Submitted)
            {
                Print(record);
            }
        }

        /// <summary>
        /// Asks for a target PDF path, with a timestamp as the default file name, then hands the
        /// path and records to the view model's background print. An empty or null record set
        /// throws before the dialog opens.
        /// </summary>
        private void Print(params ChoicePickupOrder[] records)
        {
            if (records == null || records.Length == 0)
            {
                throw new ArgumentNullException(nameof(records));
            }
            var fileDialog = new SaveFileDialog();
            fileDialog.DefaultExt = "*.pdf";
            fileDialog.Filter = "PDF files(*.pdf)|*.pdf";//设置要选择的文件的类型
            fileDialog.RestoreDirectory = true;//保存对话框是否记忆上次打开的目录
            fileDialog.FileName = DateTime.Now.ToString("yyyyMMddhhmmss");
            {
                if (fileDialog.ShowDialog() == true)
                {
                    _viewModel.Print(fileDialog.FileName, records);
                }
            }
        }

        /// <summary>
        /// Bulk printing accepts both Submitted and Printed receipts, so already-printed receipts
        /// can be printed again here. Per-row printing accepts only Submitted ones.
        /// </summary>
        private void PrintSelect_Click(object sender, RoutedEventArgs e)
        {
            if (listView.CheckIsSelected())
            {
                var records = listView.GetSelectedItems<ChoicePickupOrder>().Where(r => r.Status == SubmitStatus.Submitted || r.Status == SubmitStatus.Printed).ToArray();
                if (records.Length > 0)
                {
                    Print(records);
                }
                else
                {
                    MessageBoxHelper.ShowMessage($"您所选的记录都未提交，请选择已提交的记录？");
                }
            }
        }

        #endregion 事件处理

        /// <summary>
        /// Message holds the last submit or print error for a receipt, so this copies that text for
        /// the selected row.
        /// </summary>
        private void CopyMessge_Click(object sender, RoutedEventArgs e)
        {
            if (this.listView.SelectedItem != null)
                ClipboardUtility.SetText((this.listView.SelectedItem as ChoicePickupOrder).Message);
        }

        /// <summary>
        /// When the code box is typed into directly, its whole text replaces ScanInput. While
        /// scanning, OnPreviewTextInput handles the text, so this handler does not change the
        /// buffer from typed characters.
        /// </summary>
        private void TxtCode_TextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
        {
            this._viewModel.ScanInput = (sender as System.Windows.Controls.TextBox).Text;
        }

        private void ComboBox_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            var choice = (sender as System.Windows.Controls.ComboBox).DataContext as ChoicePickupOrder;
            PickupTypeUpdate(choice);
        }

        /// <summary>
        /// Regroups a receipt after its pickup type is changed in the row's combo box. The receipt
        /// is removed, and each of its order numbers is moved into a receipt of the new type with
        /// the same shop and store name and room under the cap. If none has room, a new receipt is
        /// created. Example with MaxQuantity 2: three numbers switched to SelfDelivery, plus an
        /// existing matching receipt holding one. The first number fills that receipt, the second
        /// starts a new receipt, and the third joins the new one.
        /// </summary>
        private void PickupTypeUpdate(ChoicePickupOrder choice)
        {
            if (choice.PickupData.PickupType == ChoicePickupType.SelfDelivery &&
                choice.PickupData.OldPickupType != ChoicePickupType.SelfDelivery)
            {
                // The receipt is removed before the candidate query runs, so it can never be
                // chosen as a target for its own order numbers.
                _viewModel.Receipts.Remove(choice);

                // The Where query is deferred, so each enumeration sees receipts added or filled
                // by earlier order numbers in this loop. That is what lets a newly created receipt
                // take the next number.
                var groupPickupOrder = _viewModel.Receipts.Where(r =>
                    r.PickupData.PickupType == ChoicePickupType.SelfDelivery &&
                    r.OrderNoList.Count < this._viewModel.MaxQuantity);
                foreach (var item in choice.OrderNoList)
                {
                    var isNewPickupOrder = true;
                    if (groupPickupOrder.IsEmptyAndGreaterThanZero() == true)
                    {
                        foreach (var group in groupPickupOrder)
                        {
                            if (group.OrderNoList.Count < this._viewModel.MaxQuantity &&
                                group.OwnerShop == choice.OwnerShop &&
                                group.PickupData.StoreName == choice.PickupData.StoreName)
                            {
                                group.OrderNoList.Add(item);
                                // Renumbers the rows after each move so that Index stays 1..n in
                                // list order.
                                this._viewModel.IndexConvert();
                                isNewPickupOrder = false;
                                break;
                            }
                        }
                    }

                    if (isNewPickupOrder)
                    {
                        // The new receipt copies the shop, pickup type, store name and estimated
                        // box number. OldPickupType is set equal to PickupType so that a later
                        // combo box change on this receipt is detected as a change. Receipts.Add
                        // runs outside the foreach over the deferred query, so the collection is
                        // not changed while it is being enumerated.
                        var order = new ChoicePickupOrder();
                        order.OwnerShop = choice.OwnerShop;
                        order.PickupData.OldPickupType = order.PickupData.PickupType = choice.PickupData.PickupType;
                        order.PickupData.StoreName = choice.PickupData.StoreName;
                        order.EstimatedBoxNumber = choice.EstimatedBoxNumber;
                        order.OrderNoList.Add(item);
                        _viewModel.Receipts.Add(order);
                        this._viewModel.IndexConvert();
                    }
                }

                // New receipts have no addresses yet, so the cached shop addresses are copied onto
                // them.
                this._viewModel.OnShopMaps();

                // Records the change on the removed receipt, so that a repeated selection event on
                // it does not regroup it again.
                choice.PickupData.OldPickupType = choice.PickupData.PickupType;
            }
            else if (choice.PickupData.PickupType != choice.PickupData.OldPickupType)
            {
                _viewModel.Receipts.Remove(choice);

                var groupPickupOrder = _viewModel.Receipts.Where(r =>
                    r.PickupData.PickupType != ChoicePickupType.SelfDelivery &&
                    r.OrderNoList.Count < this._viewModel.MaxQuantity1);
                foreach (var item in choice.OrderNoList)
                {
                    var isNewPickupOrder = true;
                    if (groupPickupOrder.IsEmptyAndGreaterThanZero() == true)
                    {
                        foreach (var group in groupPickupOrder)
                        {
                            if (group.OrderNoList.Count < this._viewModel.MaxQuantity1 &&
                                group.OwnerShop == choice.OwnerShop &&
                                group.PickupData.PickupType == choice.PickupData.PickupType &&
                                group.PickupData.StoreName == choice.PickupData.StoreName)
                            {
                                group.OrderNoList.Add(item);
                                this._viewModel.IndexConvert();
                                isNewPickupOrder = false;
                                break;
                            }
                        }
                    }

                    if (isNewPickupOrder)
                    {
                        var order = new ChoicePickupOrder();
                        order.OwnerShop = choice.OwnerShop;
                        order.PickupData.OldPickupType = order.PickupData.PickupType = choice.PickupData.PickupType;
                        order.PickupData.StoreName = choice.PickupData.StoreName;
                        order.EstimatedBoxNumber = choice.EstimatedBoxNumber;
                        order.OrderNoList.Add(item);
                        _viewModel.Receipts.Add(order);
                        this._viewModel.IndexConvert();
                    }
                }

                this._viewModel.OnShopMaps();
            }
        }

        /// <summary>
        /// Applies one pickup type from the batch dialog to every receipt. Provider, express
        /// numbers, plate and phone are copied only when the dialog value is not blank, so blank
        /// fields keep each receipt's current value. Only PickupData fields are set here; which
        /// receipt holds which order number does not change.
        /// </summary>
        private void batch_Click(object sender, RoutedEventArgs e)
        {
            var view = new BatchSelectPickupType();
            if (view.ShowDialog() == true)
            {
                var selectedPickupType = view.SelectPickupType;
                foreach (var item in _viewModel.Receipts)
                {
                    item.PickupData.PickupType = selectedPickupType.PickupType;
                    switch (selectedPickupType.PickupType)
                    {
                        case ChoicePickupType.Logistics:
                            // A blank provider or express number list in the dialog means "leave
                            // as is", not "clear".
                            if (!string.IsNullOrWhiteSpace(selectedPickupType.LogisticsServiceProvider))
                            {
                                item.PickupData.LogisticsServiceProvider = selectedPickupType.LogisticsServiceProvider;
                            }

                            if (!string.IsNullOrWhiteSpace(selectedPickupType.AppointmentExpressNoList))
                            {
                                item.PickupData.AppointmentExpressNoList = selectedPickupType.AppointmentExpressNoList;
                            }
                            break;

                        case ChoicePickupType.Appointment:
                            if (!string.IsNullOrWhiteSpace(selectedPickupType.AppointmentLicensePlate))
                            {
                                item.PickupData.AppointmentLicensePlate = selectedPickupType.AppointmentLicensePlate;
                            }

                            if (!string.IsNullOrWhiteSpace(selectedPickupType.AppointmentPhoneNumber))
                            {
                                item.PickupData.AppointmentPhoneNumber = selectedPickupType.AppointmentPhoneNumber;
                            }
                            break;
                    }
                }
            }
        }

        private partial class ViewModel : INotifyPropertyChanged
        {
            #region 属性

            private bool _isWaiting;

            /// <summary>
            /// Set true when a background print or submit starts and set false again in their
            /// callbacks.
            /// </summary>
            public bool IsWaiting
            {
                get { return _isWaiting; }
                set
                {
                    if (_isWaiting != value)
                    {
                        _isWaiting = value;
                        this.OnPropertyChanged("IsWaiting");
                    }
                }
            }

            private string _waitMessage;

            /// <summary>
            /// Progress text such as "3 / 10" that OnPrint and OnSubmit write while they run; their
            /// callbacks clear it.
            /// </summary>
            public string WaitMessage
            {
                get { return _waitMessage; }
                set
                {
                    if (_waitMessage != value)
                    {
                        _waitMessage = value;
                        this.OnPropertyChanged("WaitMessage");
                    }
                }
            }

            private bool _isScanning;

            /// <summary>
            /// Gates all scanner handling in OnPreviewKeyDown and OnPreviewTextInput. The start and
            /// stop buttons and the Escape key toggle it.
            /// </summary>
            public bool IsScanning
            {
                get { return _isScanning; }
                set
                {
                    if (this._isScanning != value)
                    {
                        _isScanning = value;
                        this.OnPropertyChanged("IsScanning");
                    }
                }
            }

            public event PropertyChangedEventHandler PropertyChanged;

            /// <summary>
            /// Raises PropertyChanged only when a handler is attached; every property setter here
            /// calls it only when its value actually changes.
            /// </summary>
            protected virtual void OnPropertyChanged(string propertyName)
            {
                if (this.PropertyChanged != null)
                {
                    this.PropertyChanged.Invoke(this, new PropertyChangedEventArgs(propertyName));
                }
            }

            /// <summary>
            /// The window that owns this view model, used to refresh its list view after packages
            /// are removed.
            /// </summary>
            public ReceiptCreate Owner { get; }

            public ChoiceOrder[] Orders { get; }

            /// <summary>
            /// Its Datas collection is the source searched for scanned purchase order numbers and
            /// the set updated after a successful submit.
            /// </summary>
            public OrderBLL _orderBLL { get; }
            /// <summary>
            /// Order-number cap for SelfDelivery receipts in the candidate filters;
            /// PackageGrouping's per-receipt check also compares against it for every type.
            /// </summary>
            public int MaxQuantity;
            /// <summary>
            /// Order-number cap for receipts of any type other than SelfDelivery, used in
            /// PickupTypeUpdate and in PackageGrouping's candidate filter.
            /// </summary>
            public int MaxQuantity1;

            private string _scanInput;

            /// <summary>
            /// The scanner buffer: characters are appended while scanning, it is read when Tab or
            /// Enter is pressed, and then it is reset to empty.
            /// </summary>
            public string ScanInput
            {
                get { return _scanInput; }
                set
                {
                    if (_scanInput != value)
                    {
                        _scanInput = value;
                        this.OnPropertyChanged("ScanInput");
                    }
                }
            }

            private Address[] _pickupAddresss;

            public Address[] PickupAddresss
            {
                get { return _pickupAddresss; }
                set
                {
                    if (_pickupAddresss != value)
                    {
                        _pickupAddresss = value;
                        this.OnPropertyChanged("PickupAddresss");
                    }
                }
            }

            private ChoicePickupType[] _pickupTypes;

            public ChoicePickupType[] PickupTypes
            {
                get { return _pickupTypes; }
                set
                {
                    if (_pickupTypes != value)
                    {
                        _pickupTypes = value;
                        this.OnPropertyChanged("PickupTypes");
                    }
                }
            }

            private ObservableCollection<ChoicePickupOrder> _receipts;

            /// <summary>
            /// The rows shown in the list. Each receipt holds up to a capped number of purchase
            /// order numbers for one shop, store name and pickup type; its Index is kept 1..n by
            /// IndexConvert.
            /// </summary>
            public ObservableCollection<ChoicePickupOrder> Receipts
            {
                get { return _receipts; }
                private set
                {
                    if (_receipts != value)
                    {
                        _receipts = value;
                        this.OnPropertyChanged("Receipts");
                    }
                }
            }

            private PickupCarType[] _carTypes;

            public PickupCarType[] CarTypes
            {
                get { return _carTypes; }
                set
                {
                    if (_carTypes != value)
                    {
                        _carTypes = value;
                        this.OnPropertyChanged("CarTypes");
                    }
                }
            }

            private PickupShippingMethod[] _shippingMethods;

            public PickupShippingMethod[] ShippingMethods
            {
                get { return _shippingMethods; }
                set
                {
                    if (_shippingMethods != value)
                    {
                        _shippingMethods = value;
                        this.OnPropertyChanged("ShippingMethods");
                    }
                }
            }

            private PickupGoodsType[] _coodsTypes;

            public PickupGoodsType[] GoodsTypes
            {
                get { return _coodsTypes; }
                set
                {
                    if (_coodsTypes != value)
                    {
                        _coodsTypes = value;
                        this.OnPropertyChanged("GoodsTypes");
                    }
                }
            }

            private bool _isNeedPlayVoice;

            /// <summary>
            /// When true, each lookup error message is also read aloud through the speech voice.
            /// </summary>
            public bool IsNeedPlayVoice
            {
                get { return _isNeedPlayVoice; }
                set
                {
                    if (_isNeedPlayVoice != value)
                    {
                        _isNeedPlayVoice = value;
                        this.OnPropertyChanged("IsNeedPlayVoice");
                    }
                }
            }

            #endregion 属性

            #region 构造函数

            /// <summary>
            /// 揽收数据操作类
            /// </summary>
            private ReceiptRecordBLL receiptRecordBLL;

            /// <summary>
            /// 语音服务类
            /// </summary>
            private SpVoice voice;

            /// <summary>
            /// Asynchronous speaking, so FindAndAddPackage returns while the message is still being
            /// spoken.
            /// </summary>
            private SpeechVoiceSpeakFlags speakFlags = SpeechVoiceSpeakFlags.SVSFlagsAsync;

            #endregion 构造函数

            #region 初始化

            /// <summary>
            /// The setting key under which the shop-to-pickup-type map is saved as JSON after each
            /// successful submit.
            /// </summary>
            private SettingKeys ChoiceReceiptPickupType = SettingKeys.ChoiceReceiptPickupType;

            /// <summary>
            /// 局点揽收上门类型
            /// </summary>
            private readonly Dictionary<long, ChoicePickupType> _shopReceiptPickupTypeMaps;

            /// <summary>
            /// 商家
            /// </summary>
            private readonly ConcurrentDictionary<long, ChoicePickuoOrderAddress[]> _shopMaps;

            /// <summary>
            /// 商家包裹
            /// </summary>
            private readonly ConcurrentDictionary<string, ChoiceOrder> _packetMaps;

            /// <summary>
            /// Fetches the address list for each shop that has none cached yet. It runs on a
            /// ThreadProxy worker, so the cache is a ConcurrentDictionary.
            /// </summary>
            public void GetMerchantAddressList(OnlineShop[] CurrentShops)
            {
                foreach (var item in CurrentShops)
                {
                    if (!_shopMaps.ContainsKey(item.ShopId))
                    {
                        var result = receiptRecordBLL.GetMerchantAddressList(item);


                        // TryAdd does not overwrite, so if two loads for one shop race, the first
                        // result stays.
                        _shopMaps.TryAdd(item.ShopId, result);
                    }
                }
            }

            #endregion 初始化

            #region 方法

            /// <summary>
            /// Handles one scanned code. A blank code, an unknown order number or a repeat scan
            /// produces a message, which is spoken when voice is on. A new package is grouped into
            /// a receipt, and its shop's addresses are loaded in the background if they are not
            /// cached yet.
            /// </summary>
            internal void FindAndAddPackage(string scanInput)
            {
                if (string.IsNullOrWhiteSpace(scanInput))
                {
                    MessageBoxHelper.ShowMessage("输入值为空");
                }
                else
                {
                    string message = string.Empty;

                    // Exact, case-sensitive match on the purchase order number; scanner input has
                    // already been upper-cased by OnPreviewTextInput.
                    var pack = _orderBLL.Datas.FirstOrDefault(o => o.PurchaseOrderNo == scanInput);
                    if (pack != null)
                    {
                        // _packetMaps holds every order number currently on a receipt, so a second
                        // scan of the same code is rejected here.
                        if (_packetMaps.ContainsKey(pack.PurchaseOrderNo))
                        {
                            message = "包裹“" + scanInput + "”已添加，请勿重复添加。";
                        }
                        else
                        {
                            PackageGrouping(new List<ChoiceOrder>() { pack });

                            // When the shop is already cached, no load starts here.
                            if (!_shopMaps.ContainsKey(pack.CurrentShop.ShopId))
                            {
                                ThreadProxy.Execute(this.GetMerchantAddressList, new[] { pack.CurrentShop },
                                    this.GetMerchantAddressListCallbackMethod, null);
                            }
                        }
                    }
                    else
                    {
                        message = "订单号“" + scanInput + "”不存在。";
                    }

                    if (!string.IsNullOrWhiteSpace(message))
                    {
                        MessageBoxHelper.ShowMessage(message);
                        if (IsNeedPlayVoice)
                        {
                            try
                            {
                                // An empty speak with the purge flag drops any speech still
                                // queued, so only the newest message is heard.
                                voice.Speak("", SpeechVoiceSpeakFlags.SVSFPurgeBeforeSpeak);
                                voice.Speak(message, speakFlags);
                            }
                            catch
                            {
                            }
                        }
                    }
                }
            }

            /// <summary>
            /// Runs after the background address load. On success, the loaded addresses are copied
            /// onto every receipt of the cached shops.
            /// </summary>
            private void GetMerchantAddressListCallbackMethod(ThreadProxyCallbackResult result)
            {
                if (result.HasError)
                {
                    MessageBoxHelper.ShowMessage(result.Error.Message);
                }
                else
                {
                    OnShopMaps();
                }
            }

            /// <summary>
            /// For each shop in the address cache, gives every receipt of that shop the full
            /// address list and selects that shop's default address.
            /// </summary>
            public void OnShopMaps()
            {
                foreach (var item in _shopMaps)
                {
                    // 商家
                    if (this.Receipts.FirstOrDefault(o => o.OwnerShop.ShopId == item.Key) != null)
                    {
                        // 合单
                        foreach (var order in this.Receipts.Where(o => o.OwnerShop.ShopId == item.Key))
                        {
                            order.Addresss = item.Value;
                            // Address becomes null when no address in the list is marked as
                            // default.
                            order.Address = item.Value.FirstOrDefault(o => o.DefaultAddress);
                        }
                    }
                }
            }

            /// <summary>
            /// Files each package into an existing receipt with room, or into a new receipt. The
            /// pickup type comes from the type last submitted for the package's shop, and defaults
            /// to SelfDelivery. For example, with MaxQuantity 2, three packages from one shop and
            /// store give one receipt of two and a second receipt of one.
            /// </summary>
            private void PackageGrouping(IEnumerable<ChoiceOrder> packageList)
            {
                // A deferred query: it is evaluated again for every package, so receipts created
                // or filled earlier in the loop are considered.
                var groupPickupOrder = this.Receipts.Where(r =>
                    (r.PickupData.PickupType == ChoicePickupType.SelfDelivery && r.OrderNoList.Count < this.MaxQuantity) ||
                    (r.PickupData.PickupType != ChoicePickupType.SelfDelivery && r.OrderNoList.Count < this.MaxQuantity1));

                foreach (var package in packageList)
                {
                    // Shops that have had no successful submit get SelfDelivery.
                    ChoicePickupType pickupType = ChoicePickupType.SelfDelivery;

                    if (_shopReceiptPickupTypeMaps.ContainsKey(package.CurrentShop.ShopId))
                    {
                        pickupType = _shopReceiptPickupTypeMaps[package.CurrentShop.ShopId];
                    }

                    // The order number is recorded before grouping so that a repeat scan is caught
                    // by FindAndAddPackage.
                    _packetMaps.TryAdd(package.PurchaseOrderNo, package);

                    var isNewPickupOrder = true;
                    if (groupPickupOrder.IsEmptyAndGreaterThanZero() == true)
                    {
                        foreach (var item in groupPickupOrder)
                        {
                            // A target must match the package's shop, store name and chosen pickup
                            // type and hold fewer than MaxQuantity numbers; the first match wins.
                            if (item.OrderNoList.Count < this.MaxQuantity && item.OwnerShop == package.CurrentShop &&
                                item.PickupData.PickupType == pickupType && item.PickupData.StoreName == package.StoreName)
                            {
                                item.OrderNoList.Add(package.PurchaseOrderNo);
                                this.IndexConvert();
                                isNewPickupOrder = false;
                                break;
                            }
                        }
                    }

                    if (isNewPickupOrder)
                    {
                        var order = new ChoicePickupOrder();
                        order.OwnerShop = package.CurrentShop;
                        order.PickupData.PickupType = pickupType;
                        order.PickupData.StoreName = package.StoreName;
                        order.OrderNoList.Add(package.PurchaseOrderNo);
                        this.Receipts.Add(order);
                        this.IndexConvert();
                    }
                }
            }

            /// <summary>
            /// Renumbers every receipt 1..n in collection order. For example, after the middle one
            /// of three is removed, the remaining two become 1 and 2.
            /// </summary>
            public void IndexConvert()
            {
                int index = 1;
                foreach (var item in this.Receipts)
                {
                    item.Index = index;
                    { index++; }
                }
            }

            /// <summary>
            /// 删除揽收单
            /// </summary>
            /// <param name="receipt"></param>
            internal void RemoveReceipt(ChoicePickupOrder receipt)
            {
                if (receipt != null)
                {
                    // The receipt's order numbers are released so that those packages can be
                    // scanned in again.
                    foreach (var item in receipt.OrderNoList)
                    {
                        _packetMaps.TryRemove(item, out ChoiceOrder order);
                    }

                    this.Receipts.Remove(receipt);

                    this.IndexConvert();
                }
            }

            /// <summary>
            /// Removes the order numbers confirmed in the detail dialog from the receipt. Null
            /// arguments throw. When the receipt ends up empty, the list view is refreshed so that
            /// the filter hides it; the receipt itself stays in Receipts.
            /// </summary>
            internal void RemovePackage(ChoicePickupOrder receipt, string[] removePackages)
            {
                if (receipt == null)
                {
                    throw new ArgumentNullException(nameof(receipt));
                }
                if (removePackages == null)
                {
                    throw new ArgumentNullException(nameof(removePackages));
                }

                // The detail window works on a copy, so the confirmed removals are applied here.
                foreach (var package in removePackages)
                {
                    receipt.OrderNoList.Remove(package);
                }

                if (receipt.OrderNoList.Count == 0)
                {
                    Owner.listView.Refresh();
                }
            }

            /// <summary>
            /// Validates its arguments, shows the wait state and starts OnPrint on a ThreadProxy
            /// worker. The save path is passed both as a work argument and as callback state.
            /// </summary>
            internal void Print(string saveFile, params ChoicePickupOrder[] records)
            {
                if (string.IsNullOrWhiteSpace(saveFile))
                {
                    throw new ArgumentNullException(nameof(saveFile));
                }
                if (records == null || records.Length == 0)
                {
                    throw new ArgumentNullException(nameof(records));
                }

                this.IsWaiting = true;

                ThreadProxy.Execute(this.OnPrint, records, saveFile, this.PrintCallback, saveFile);
            }

            /// <summary>
            /// Builds one shipping-mark PDF per record and merges them into saveFile, returning
            /// that path for PrintCallback to open. A record whose PDF call throws gets the error
            /// text in its Message and adds no file. The progress index counts every record
            /// attempted.
            /// </summary>
            private string OnPrint(ChoicePickupOrder[] records, string saveFile)
            {
                var files = new List<string>();


                int index = 0;
                foreach (var item in records)
                {
                    // SelfDelivery receipts use CreatePickupShippingMarkPdf; every other pickup
                    // type uses AscpPoPrintSelfDeliveryMarkPdf.
                    if (item.PickupData.PickupType == ChoicePickupType.SelfDelivery)
                    {
                        try
                        {
                            index++;
                            WaitMessage = $"正在生成第 {index} / {records.Length} 条记录打印面单...";
                            files.Add(receiptRecordBLL.CreatePickupShippingMarkPdf(item.OwnerShop, item.PickupOrderNumber));
                        }
                        catch (Exception ex)
                        {
                            item.Message = ex.Message;
                        }
                    }
                    else
                    {
                        try
                        {
                            index++;
                            WaitMessage = $"正在生成第 {index} / {records.Length} 条记录打印面单...";
                            files.Add(receiptRecordBLL.AscpPoPrintSelfDeliveryMarkPdf(item.OwnerShop, item.PickupOrderNumber));
                        }
                        catch (Exception ex)
                        {
                            item.Message = ex.Message;
                        }
                    }
                }

                // The status loop below runs only if this merge returns without throwing.
                LogisticsClientHelper.JointPdfs(files, saveFile);

                foreach (var record in records)
                {
                    // Every record passed in is set to Printed, which moves it out of the
                    // Submitted set that the close prompt and per-row printing look for.
                    record.Status = SubmitStatus.Printed;
                }

                return saveFile;
            }
            /// <summary>
            /// Clears the wait state, then shows the error or opens the merged PDF whose path
            /// OnPrint returned.
            /// </summary>
            private void PrintCallback(ThreadProxyCallbackResult result)
            {
                this.IsWaiting = false;
                this.WaitMessage = string.Empty;

                if (result.HasError)
                {
                    MessageBoxHelper.ShowMessage(result.Error.Message);
                }
                else
                {
                    ProcessHelper.OpenFile(result.Result as string);
                }
            }

            /// <summary>
            /// Validates the records, shows the wait state and runs OnSubmit on a ThreadProxy
            /// worker. The callback clears the wait state and reports only overall failure or
            /// completion; errors for each receipt are left in the list's Message column.
            /// </summary>
            internal void Submit(ChoicePickupOrder[] records)
            {
                if (records == null || records.Length == 0)
                {
                    throw new ArgumentNullException(nameof(records));
                }

                this.IsWaiting = true;

                ThreadProxy.Execute(this.OnSubmit, records, result =>
                {
                    this.WaitMessage = null;
                    this.IsWaiting = false;

                    if (result.HasError)
                    {
                        MessageBoxHelper.ShowMessage(result.Error.Message);
                    }
                    else
                    {
                        MessageBoxHelper.ShowMessage("已提交完成，详情请看列表");
                    }
                }, null);
            }

            /// <summary>
            /// Submits receipts one at a time. Receipts already Submitted or Printed are skipped,
            /// and a receipt with a non-blank Error becomes Error without any remote call. A
            /// successful submit remembers the pickup type for the shop and marks the receipt's
            /// orders as having a packet. The progress index also counts skipped receipts.
            /// </summary>
            private void OnSubmit(ChoicePickupOrder[] records)
            {
                if (records == null || records.Length == 0)
                {
                    throw new ArgumentNullException(nameof(records));
                }

                int index = 0;

                foreach (var item in records)
                {
                    index++;
                    WaitMessage = $"正在提交第 {index}/{records.Length} 笔揽收单...";
                    // This check repeats the filter in SubmitSelect_Click, so a receipt is not
                    // created twice even if this method gets records some other way.
                    if (item.Status != SubmitStatus.Submitted && item.Status != SubmitStatus.Printed)
                    {
                        var error = item.Error;
                        // Error is read once into a local, and a non-blank value is used as the
                        // failure message.
                        if (!string.IsNullOrWhiteSpace(error))
                        {
                            item.Status = SubmitStatus.Error;
                            item.Message = error;
                        }
                        else
                        {
                            try
                            {
                                item.PickupOrderNumber = receiptRecordBLL.CreatePickupOrder(item.OwnerShop, item);
                                receiptRecordBLL.SaveChoicePickupOrder(item);
                                // Later packages from this shop default to this pickup type in
                                // PackageGrouping.
                                _shopReceiptPickupTypeMaps[item.OwnerShop.ShopId] = item.PickupData.PickupType;

                                // The whole map, for all shops, is saved as JSON under one key
                                // after each successful receipt.
                                JSON.GTA.BLL.SettingBLL.CreateInstance().SaveSetting(ChoiceReceiptPickupType, _shopReceiptPickupTypeMaps.ToJsonData());

                                // Submitted is set only after the create and save calls both return;
                                // an exception leaves the receipt as Error, so it can be submitted
                                // again.
                                item.Status = SubmitStatus.Submitted;
                                item.Message = "";

                                // Each purchase order on the receipt that is found in the order
                                // data gets its packet flag and both states set, and is written
                                // back through UpdateHasPacket; numbers with no match are skipped.
                                foreach (var package in item.OrderNoList)
                                {
                                    var order = _orderBLL.Datas.FirstOrDefault(o => o.PurchaseOrderNo == package);
                                    if (order != null)
                                    {
                                        order.HasPacket = true;
                                        order.LocalState = OrderLocalState.AssigningAppointment;
                                        order.OnlineState = OrderOnlineState.AssigningAppointment;
                                        _orderBLL.UpdateHasPacket(order.LocalId,order);
                                    }
                                }

                            }
                            catch (Exception ex)
                            {
                                // The exception text goes into Message, where CopyMessge_Click can
                                // copy it.
                                item.Status = SubmitStatus.Error;
                                item.Message = ex.Message;
                            }
                        }
                    }
                }
            }

            #endregion 方法
        }
    }
}
