/*
 * Shows and edits the per-SKU stock of a shop's products. The constructor passes the shop to a
 * nested view model, whose ShopInfo setter builds a ProductBLL and starts a background worker that
 * loads SKU rows into Datas, which the list view shows. Toolbar handlers change TargetIpmSkuStock
 * on all rows, selected rows or rows matched from an Excel file, filter the list by keywords, copy
 * ids or SKU codes, and export selected rows to Excel. Submitting groups the changed rows by
 * product and sends each group on a background thread, then marks every row with success or the
 * error text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using JSON.GTA.BLL;
using JSON.GTA.Entity;
using System.ComponentModel;
using System.Windows.Input;
using JSON.GTA.Arise.BLL;
using JSON.GTA.ControlLibrary;
using JSON.GTA.Arise.Entity;
using JSON.GTA.Excel;
using JSON.GTA.Utilities;
using JSON.GTA.Controls;
using System.IO;
using NPOI.SS.UserModel;
using Microsoft.Win32;
using JSON.GTA.API.Contract;


namespace JSON.GTA.Arise.Views
{
    /// <summary>
    /// BatchSkuStock.xaml 的交互逻辑
    /// </summary>
    public partial class BatchSkuStock : BaseWindow
    {
        /// <summary>
        /// The nested view model is also the DataContext. It holds the loaded rows, the wait state,
        /// the shop list and the search keywords that all handlers share.
        /// </summary>
        private readonly ViewModel _viewModel;

        public JSON.GTA.Entity.OnlineShop OwnerShop { get; set; }

        /// <summary>
        /// Passed unchanged to GetProductSkuOptions each time rows are loaded.
        /// </summary>
        public InventoryTemplateData TemplateData { get; set; }

        public BatchSkuStock(JSON.GTA.Entity.OnlineShop ownerShop,JSON.GTA.Entity.OnlineShop[] Shops, long[] productIds, InventoryTemplateData templateData)
        {
            InitializeComponent();

            this.OwnerShop = ownerShop;
            this.TemplateData = templateData;
            // Creating the view model subscribes it to Closed, so a load still running when the
            // window closes gets a cancellation request.
            this.DataContext = this._viewModel = new ViewModel(this);
            this._viewModel.ShopName = OwnerShop.Nickname;
            // When no shop list is given, the combo still gets a one-item list that holds the
            // owner shop.
            this._viewModel.Shops = Shops ?? new OnlineShop[]{OwnerShop};
            // Assigning ShopInfo is what starts loading: the setter creates the business object
            // for this shop and runs the background worker, so the wait state turns on while the
            // window is being built.
            this._viewModel.ShopInfo = ownerShop;

            // Given explicit product ids, the shop combo is disabled and the ids are stored for
            // the loader and for the missing-id check after loading.
            if (productIds != null)
            {
                this.cbxShops.IsEnabled = false;
                this._viewModel.ProductIds = productIds;
            }

        }

        /// <summary>
        /// Replaces the shop combo's items without reloading rows; in this code only a ShopInfo
        /// change starts a load.
        /// </summary>
        public void SetShops(JSON.GTA.Entity.OnlineShop[] shops)
        {
            if (this._viewModel != null)
            {
                this._viewModel.Shops = shops;
            }
        }

        /// <summary>
        /// The header checkbox selects or clears every item of the list view; a null
        /// (indeterminate) IsChecked counts as unchecked.
        /// </summary>
        private void SelectAll_Click(object sender, RoutedEventArgs e)
        {
            if (((CheckBox)sender).IsChecked == true)
            {
                listView.SelectAll();
            }
            else
            {
                listView.UnselectAll();
            }
        }

        private void Submit_Click(object sender, RoutedEventArgs e)
        {
            // Submission goes ahead only when VerifyHelper.VerifyAli accepts the product-for-SKU
            // module; otherwise nothing is sent.
            if (VerifyHelper.VerifyAli(Modules.ProductForSku, false, true))
            {
                _viewModel.SubmitChanged();
            }
        }

        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Raises every loaded row to a floor, not just the selected or filtered rows. With 999
        /// entered, a row at 20 becomes 999 and a row at 1500 is left alone; cancelling the dialog
        /// changes nothing.
        /// </summary>
        private void AutoReplenishment_Click(object sender, RoutedEventArgs e)
        {
            // 999 is the value pre-filled in the input dialog; whatever the user enters replaces
            // it.
            int lastStock = 999;
            if (InputDialog.ShowInputDialog("自动补货，请输入最低库存：", ref lastStock))
            {
                foreach (AriseProductSkuOption product in this._viewModel.Datas)
                {
                    if (product.TargetIpmSkuStock < lastStock)
                    {
                        product.TargetIpmSkuStock = lastStock;
                    }
                }
            }
        }

        /// <summary>
        /// Only SelectedItem is checked, so one selected row is enough for the batch actions below,
        /// which then act on all selected rows.
        /// </summary>
        private bool CheckIsSelected()
        {
            if (this.listView.SelectedItem == null)
            {
                MessageBoxHelper.ShowMessage(Lang.NoSelectOption);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Adds the entered amount to the target stock of each selected row; for example, 5 turns
        /// 10 into 15, and a negative entry lowers the stock.
        /// </summary>
        private void AddSelect_Click(object sender, RoutedEventArgs e)
        {
            if (CheckIsSelected())
            {
                int subStock = 0;
                if (InputDialog.ShowInputDialog("增加选中库存：", ref subStock))
                {
                    AriseProductSkuOption[] skuOptions = this.listView.GetSelectedItems<AriseProductSkuOption>();

                    foreach (AriseProductSkuOption option in skuOptions)
                    {
                        option.TargetIpmSkuStock += subStock;
                    }
                }
            }

        }

        /// <summary>
        /// Subtracts the entered amount from each selected row; nothing here keeps the result at
        /// zero or above, so 10 minus 15 gives -5.
        /// </summary>
        private void SubtractSelect_Click(object sender, RoutedEventArgs e)
        {
            if (CheckIsSelected())
            {
                int subStock = 0;
                if (InputDialog.ShowInputDialog("减少选中库存：", ref subStock))
                {
                    AriseProductSkuOption[] skuOptions = this.listView.GetSelectedItems<AriseProductSkuOption>();

                    foreach (AriseProductSkuOption option in skuOptions)
                    {
                        option.TargetIpmSkuStock -= subStock;
                    }
                }
            }
        }

        /// <summary>
        /// Sets every selected row's target stock to the same entered value, whatever it was
        /// before.
        /// </summary>
        private void ReplaceSelect_Click(object sender, RoutedEventArgs e)
        {
            if (CheckIsSelected())
            {
                int lastStock = 0;
                if (InputDialog.ShowInputDialog("替换选中库存：", ref lastStock))
                {
                    AriseProductSkuOption[] skuOptions = this.listView.GetSelectedItems<AriseProductSkuOption>();

                    foreach (AriseProductSkuOption option in skuOptions)
                    {
                        option.TargetIpmSkuStock = lastStock;
                    }
                }
            }
        }

        private void Search_Click(object sender, RoutedEventArgs e)
        {
            Search();
        }

        /// <summary>
        /// The keywords are parsed first, then the list view is refreshed so listView_Filter runs
        /// Filter again for each row under the new keywords.
        /// </summary>
        private void Search()
        {
            this._viewModel.SetSearchKeywords(this.searchKeyword.Text);
            this.listView.Refresh();
        }

        /// <summary>
        /// Items that are not AriseProductSkuOption arrive as null and Filter rejects them.
        /// </summary>
        private void listView_Filter(object sender, FilterEventArgs e)
        {
            e.Accepted = this._viewModel.Filter(e.Item as AriseProductSkuOption);
        }

        private void searchKeyword_KeyUp(object sender, KeyEventArgs e)
        {
            // Enter runs the search; emptying the box while keywords are still active also runs
            // it, so the full list comes back without pressing Enter.
            if (e.Key == Key.Enter || (searchKeyword.Text == "" && this._viewModel.HasSearchKeywords()))
            {
                Search();
            }
        }

        /// <summary>
        /// Any exception from the file dialog or the import, such as an unreadable workbook, is
        /// shown as a message and goes no further.
        /// </summary>
        private void ImportStock_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                OpenFileDialog ofd = new OpenFileDialog();
                // FilterIndex 1 preselects the .xlsx entry; the chosen file's extension later
                // decides which reader GetColumnsName and GetImportData use.
                ofd.Filter = "Excel 2007文件(*.xlsx)|*.xlsx|Excel 2003文件(*.xls)|*.xls";
                ofd.FilterIndex = 1;

                if (ofd.ShowDialog() == true)
                {
                    this._viewModel.ImportStock(ofd.FileName);
                }
            }
            catch (Exception error)
            {
                MessageBoxHelper.ShowMessage(error.Message);
            }
        }
        
        private void Export_Click(object sender, RoutedEventArgs e)
        {
            // Export uses the current selection, not the whole list; with nothing selected it only
            // shows a prompt.
            if (listView.SelectedItems.Count > 0)
            {
                this._viewModel.Export(listView.SelectedItems.Cast<AriseProductSkuOption>().ToArray());
            }
            else
            {
                MessageBoxHelper.ShowMessage("请选择要导出的数据！");
            }
        }

        /// <summary>
        /// Copies the selected rows' product ids, one per line, with duplicates removed because
        /// several SKUs share a product id; three SKUs of product 42 yield a single "42".
        /// </summary>
        private void CopyID_Click(object sender, RoutedEventArgs e)
        {
            AriseProductSkuOption[] skuOptions = listView.GetSelectedItems<AriseProductSkuOption>();

            List<Int64> productIds = new List<Int64>();
            productIds.AddRange(skuOptions.Select(p => p.ProductId));

            ClipboardUtility.SetText(string.Join(Environment.NewLine, productIds.Distinct()));
        }

        /// <summary>
        /// Copies the selected rows' SKU codes one per line and skips blank codes; duplicate codes
        /// are kept.
        /// </summary>
        private void CopySkuCode_Click(object sender, RoutedEventArgs e)
        {
            AriseProductSkuOption[] skuOptions = listView.GetSelectedItems<AriseProductSkuOption>();

            List<String> codes = new List<String>();
            codes.AddRange(skuOptions.Select(p => p.SkuCode));
            codes.RemoveAll(f => string.IsNullOrWhiteSpace(f));

            ClipboardUtility.SetText(string.Join(Environment.NewLine, codes));
        }

        #region class ViewModel

        /// <summary>
        /// Holds all state and logic behind the window: loading through a BackgroundWorker, the
        /// bound properties, Excel export and import, submission and keyword filtering. The
        /// property setters raise PropertyChanged only when the value actually changes.
        /// </summary>
        private class ViewModel : System.ComponentModel.INotifyPropertyChanged
        {
            #region INotifyPropertyChanged 成员

            [NonSerialized()]
            private PropertyChangedEventHandler _propertyChanged;

            /// <summary>
            /// The explicit accessors store subscribers in the NonSerialized field, so binary
            /// serialization of the view model leaves the handlers out.
            /// </summary>
            public event PropertyChangedEventHandler PropertyChanged
            {
                add { this._propertyChanged += value; }
                remove { this._propertyChanged -= value; }
            }

            protected virtual void OnPropertyChanged(String propertyName)
            {
                if (this._propertyChanged != null)
                {
                    this._propertyChanged(this, new PropertyChangedEventArgs(propertyName));
                }
            }

            #endregion


            #region 属性

            private String _shopName;

            public String ShopName
            {
                get { return _shopName; }
                set
                {
                    if (this._shopName != value)
                    {
                        this._shopName = value;
                        this.OnPropertyChanged("ShopName");
                    }
                }
            }
            private JSON.GTA.Entity.OnlineShop _shopInfo;

            public JSON.GTA.Entity.OnlineShop ShopInfo
            {
                get { return _shopInfo; }
                set
                {
                    // Only a different shop triggers work; setting null raises the change but
                    // keeps the previous business object and loads nothing.
                    if (this._shopInfo != value)
                    {
                        this._shopInfo = value;
                        this.OnPropertyChanged("ShopInfo");
                        if (value != null)
                        {
                            // A new ProductBLL is built for the shop before loading, so the load
                            // and every later submit go through this shop's business object.
                            this._productBLL = ProductBLL.CreateInstance(value);
                            // Loading is started directly here with null arguments, not through
                            // the window's Loaded event.
                            Owner_Loaded(null, null);
                        }
                    }
                }
            }

            #endregion

            private readonly BatchSkuStock _owner;
            private ProductBLL _productBLL;
            /// <summary>
            /// Non-null only while a load runs; the completed handler disposes it and sets it back
            /// to null.
            /// </summary>
            private BackgroundWorker _backgroundWorkder;

            /// <summary>
            /// Product ids to restrict the load to; null when the window was opened without them.
            /// </summary>
            public long[] ProductIds;

            public ViewModel(BatchSkuStock owner)
            {
                this._owner = owner;

                this._owner.Closed += Owner_Closed;
            }

            /// <summary>
            /// Each call creates a fresh worker that supports cancellation and progress, wires its
            /// three handlers, turns on the wait state and starts DoWork on a thread-pool thread.
            /// </summary>
            private void Owner_Loaded(object sender, RoutedEventArgs e)
            {
                this._backgroundWorkder = new BackgroundWorker();
                this._backgroundWorkder.WorkerSupportsCancellation = true;
                this._backgroundWorkder.WorkerReportsProgress = true;
                this._backgroundWorkder.DoWork += this._backgroundWorkder_DoWork;
                this._backgroundWorkder.ProgressChanged += this._backgroundWorkder_ProgressChanged;
                this._backgroundWorkder.RunWorkerCompleted += this._backgroundWorkder_RunWorkerCompleted;

                this.IsWaiting = true;
                this.WaitMessage = "正在获取产品库存……";

                this._backgroundWorkder.RunWorkerAsync();
            }

            /// <summary>
            /// Detaches from the window and requests cancellation of a running load; after a
            /// finished load the field is null and nothing is cancelled. CancelAsync only sets a
            /// flag, so the load stops only where GetProductSkuOptions checks it.
            /// </summary>
            private void Owner_Closed(object sender, EventArgs e)
            {
                this._owner.Closed -= Owner_Closed;
                this._owner.Loaded -= Owner_Loaded;

                if (this._backgroundWorkder != null)
                {
                    this._backgroundWorkder.CancelAsync();
                }
            }

            /// <summary>
            /// Runs on the UI thread once DoWork ends. It clears the wait state, unhooks and
            /// disposes the worker so the next load builds a new one, then shows the results or the
            /// error.
            /// </summary>
            private void _backgroundWorkder_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
            {
                this.WaitMessage = string.Empty;
                this.IsWaiting = false;
                this._backgroundWorkder.DoWork -= this._backgroundWorkder_DoWork;
                this._backgroundWorkder.ProgressChanged -= this._backgroundWorkder_ProgressChanged;
                this._backgroundWorkder.RunWorkerCompleted -= this._backgroundWorkder_RunWorkerCompleted;
                this._backgroundWorkder.Dispose();
                this._backgroundWorkder = null;

                if (e.Error == null)
                {
                    // The worker's result is the list returned by GetProductSkuOptions; it becomes
                    // Datas, which the list view shows.
                    this.Datas = (List<AriseProductSkuOption>)e.Result;
                    if (this.Datas != null)
                    {
                        // Lists the requested product ids that no loaded row has; requesting 1, 2
                        // and 3 and getting rows only for 1 and 3 reports "2". With ProductIds
                        // null, results is null and no message appears.
                        List<Int64> results = this.ProductIds?.Where(w => !this.Datas.Contains(c => c.ProductId == w)).ToList();
                        if (results != null && results.Count > 0)
                        {
                            MessageBoxHelper.ShowMessage("加载失败产品id如下：" + String.Join(",", results) + "</br>请选中同步错误产品后，重新操作错误产品！");
                        }
                    }
                }
                else
                {
                    // A failed load shows the error in a dialog and then closes the window,
                    // leaving nothing to edit.
                    MessageBoxHelper.ShowDialogMessage(e.Error.Message);
                    this._owner.Close();
                }
            }

            private void _backgroundWorkder_ProgressChanged(object sender, ProgressChangedEventArgs e)
            {
                // ProgressPercentage is an integer, so the two-decimal format shows values such as
                // 45.00%.
                this.WaitMessage = string.Format("正在获取产品库存……({0:0.00}%)", e.ProgressPercentage);
            }

            private void _backgroundWorkder_DoWork(Object sender, DoWorkEventArgs e)
            {
                // Runs on a worker thread; passing the worker itself gives GetProductSkuOptions
                // access to ReportProgress and CancellationPending.
                e.Result = this._productBLL.GetProductSkuOptions(this._backgroundWorkder, this.ProductIds, _owner.TemplateData);
            }

            #region 属性

            private bool _isWaiting;

            /// <summary>
            /// IsWaiting and WaitMessage have private setters, so only the load, export and submit
            /// code in this class change the wait state.
            /// </summary>
            public bool IsWaiting
            {
                get { return _isWaiting; }
                private set
                {
                    if (this._isWaiting != value)
                    {
                        this._isWaiting = value;
                        this.OnPropertyChanged("IsWaiting");
                    }
                }
            }

            private String _waitMessage;

            public String WaitMessage
            {
                get { return _waitMessage; }
                private set
                {
                    if (this._waitMessage != value)
                    {
                        this._waitMessage = value;
                        this.OnPropertyChanged("WaitMessage");
                    }
                }
            }

            private List<AriseProductSkuOption> _datas;

            /// <summary>
            /// The rows shown in the list. Each load replaces the list as a whole, while the batch,
            /// import and submit actions edit its rows in place.
            /// </summary>
            public List<AriseProductSkuOption> Datas
            {
                get { return _datas; }
                private set
                {
                    if (this._datas != value)
                    {
                        this._datas = value;
                        this.OnPropertyChanged("Datas");
                    }
                }
            }

            JSON.GTA.Entity.OnlineShop[] _shops;
            public JSON.GTA.Entity.OnlineShop[] Shops
            {
                get { return _shops; }
                set
                {
                    if (_shops != value)
                    {
                        _shops = value;
                        this.OnPropertyChanged("Shops");
                    }
                }
            }

            private int _selectedIndex;
            /// <summary>
            /// Chooses which fields Filter matches: 0 matches any of product id, SKU code or
            /// Subject, 1 product id, 2 Subject, 3 SKU code. Any other value matches nothing while
            /// keywords are set.
            /// </summary>
            public int SelectedIndex
            {
                get { return _selectedIndex; }
                set
                {
                    if (_selectedIndex != value)
                    {
                        _selectedIndex = value;
                        this.OnPropertyChanged("SelectedIndex");
                    }
                }
            }

            #endregion

            /// <summary>
            /// Builds one column for every value of ExportProdcutStocckFieids, marks them all
            /// selected and hands off to ExportTemplate with the default file name.
            /// </summary>
            public void Export(AriseProductSkuOption[] datas)
            {
                List<ExportColumn> columns = new List<ExportColumn>(ExportColumn.CreateItems(((ExportProdcutStocckFieids[])Enum.GetValues(typeof(ExportProdcutStocckFieids))).ToArray()));

                ExportSheet sheet = new ExportSheet(ExportDataSource.SkuStock, columns.ToArray());

                foreach (var item in sheet.Columns)
                {
                    item.IsSelected = true;
                }

                this.ExportTemplate(sheet, "产品库存数据", datas);
            }

            /// <summary>
            /// Asks for a target file, then runs the three-argument Export on ThreadProxy off the
            /// UI thread; the callback clears IsWaiting and reports success or the full exception
            /// text.
            /// </summary>
            public void ExportTemplate(ExportSheet sheet, String name, AriseProductSkuOption[] datas)
            {
                String file;
                if (MessageBoxHelper.ShowSaveFileDialog("导出数据", "Excel 2007 文件(*.xlsx)|*.xlsx|Excel 2003 文件(*.xls)|*.xls", out file, name))
                {
                    AriseProductSkuOption[] ds = datas;
                    this.IsWaiting = true;
                    this.WaitMessage = "正在导出Excel……";
                    // ds.ToArray() gives the worker its own array, so later changes to the
                    // caller's array do not change which rows are written; the row objects
                    // themselves are shared.
                    ThreadProxy.Execute<ExportSheet, String, AriseProductSkuOption[]>(this.Export, sheet, file, ds.ToArray(), result =>
                    {
                        this.IsWaiting = false;
                        if (result.HasError)
                        {
                            MessageBoxHelper.ShowMessage(result.Error.ToString());
                        }
                        else
                        {
                            MessageBoxHelper.ShowMessage("导出成功。");
                        }
                    }, null);
                }
            }

            /// <summary>
            /// FileMode.Create makes a new file or overwrites an existing one; the workbook type
            /// comes from the file extension, so .xls and .xlsx produce different formats.
            /// </summary>
            public void Export(ExportSheet sheet, String saveFile, AriseProductSkuOption[] datas)
            {
                using (FileStream stream = new FileStream(saveFile, FileMode.Create))
                {
                    IWorkbook work = ExcelUtility.CreateWorkbook(Path.GetExtension(saveFile));
                    Dictionary<String, int> styles = new Dictionary<string, int>();
                    var columns = sheet.SelectedColumns;
                    // With no selected columns the sheet is skipped and an empty workbook is still
                    // written.
                    if (columns?.Length > 0)
                    {
                        // styles starts empty and is passed by ref for sheet.Export to fill;
                        // GetExcelColumnForProduct supplies the value reader for each column.
                        sheet.Export(work, datas, ref styles, this.GetExcelColumnForProduct);
                    }
                    work.Write(stream);
                    work.Close();
                }
            }

            /// <summary>
            /// Maps an export column id to a function that reads the matching row field as text;
            /// any id outside the six cases throws ArgumentOutOfRangeException, so every exported
            /// field needs a case here.
            /// </summary>
            private ExcelColumn<AriseProductSkuOption> GetExcelColumnForProduct(ExportColumn column)
            {
                if (column == null)
                {
                    throw new ArgumentNullException("column");
                }

                switch ((ExportProdcutStocckFieids)column.Id)
                {
                    case ExportProdcutStocckFieids.ProductId:
                        return new ExcelColumn<AriseProductSkuOption>(column, o => o.ProductId.ToString());
                    case ExportProdcutStocckFieids.Subject:
                        return new ExcelColumn<AriseProductSkuOption>(column, o => o.Subject);
                    case ExportProdcutStocckFieids.DisplaySkuProperty:
                        return new ExcelColumn<AriseProductSkuOption>(column, o => o.DisplaySkuProperty);
                    case ExportProdcutStocckFieids.Price:
                        return new ExcelColumn<AriseProductSkuOption>(column, o => o.Price);
                    case ExportProdcutStocckFieids.SkuCode:
                        return new ExcelColumn<AriseProductSkuOption>(column, o => o.SkuCode);
                    case ExportProdcutStocckFieids.SourceIpmSkuStock:
                        return new ExcelColumn<AriseProductSkuOption>(column, o => o.SourceIpmSkuStock.ToString());
                    default:
                        throw new ArgumentOutOfRangeException("Id");

                }
            }

            /// <summary>
            /// Only rows with IsChanged are sent, grouped by ProductId so each product gets one
            /// update call. Changed SKUs A and B of product 7 plus C of product 9 give 2 groups,
            /// and the prompt reads 2 products with 3 SKUs.
            /// </summary>
            internal void SubmitChanged()
            {
                AriseProductSkuOption[] productSkus = this.Datas.Where(d => d.IsChanged).ToArray();

                List<KeyValuePair<Int64, AriseProductSkuOption[]>> groups = new List<KeyValuePair<Int64, AriseProductSkuOption[]>>();
                foreach (IGrouping<Int64, AriseProductSkuOption> group in productSkus.GroupBy(d => d.ProductId))
                {
                    groups.Add(new KeyValuePair<Int64, AriseProductSkuOption[]>(group.Key, group.ToArray()));
                }

                // Nothing is sent unless the user confirms; the two counts are products (groups)
                // and SKU rows.
                if (MessageBoxHelper.Confirm(string.Format("确定提交修改的<B>{0}</B>个产品，包含<B>{1}</B>个属性的库存？", groups.Count, productSkus.Length)))
                {
                    ThreadProxy.Execute(this.SubmitCurrent, groups, this.SubmitCallback, null);
                }
            }

            /// <summary>
            /// Runs when SubmitCurrent ends; result.Result is the failed-product count that
            /// SubmitCurrent returned, cast back to Int32.
            /// </summary>
            private void SubmitCallback(ThreadProxyCallbackResult result)
            {
                this.WaitMessage = String.Empty;
                this.IsWaiting = false;
                if (result.HasError)
                {
                    MessageBoxHelper.ShowMessage(result.Error.Message);
                }
                else
                {
                    Int32 errCount = (Int32)result.Result;
                    if (errCount == 0)
                    {
                        MessageBoxHelper.ShowMessage(string.Format("库存已经全部修改成功"));
                    }
                    else
                    {
                        MessageBoxHelper.ShowMessage(string.Format("有{0}产品修改库存时出错，请查看每个产品的失败原因", errCount));
                    }
                }
            }

            /// <summary>
            /// Runs off the UI thread through ThreadProxy. Products are sent one after another, and
            /// a failure on one is recorded without stopping the rest.
            /// </summary>
            private Int32 SubmitCurrent(List<KeyValuePair<Int64, AriseProductSkuOption[]>> groups)
            {
                this.IsWaiting = true;
                Int32 errCount = 0;
                for (int c = 0; c < groups.Count; c++)
                {
                    this.WaitMessage = String.Format("正在修改{0}/{1}个产品……", c + 1, groups.Count);
                    try
                    {
                        // One call carries all of a product's changed SKU rows, so success or
                        // failure applies to the whole group.
                        this._productBLL.EditSKUStocks(groups[c].Key, groups[c].Value);

                        foreach (AriseProductSkuOption option in groups[c].Value)
                        {
                            // SetSucceed is called on a product's rows only after its call returns
                            // without throwing.
                            option.SetSucceed();
                        }
                    }
                    catch (Exception ex)
                    {
                        // errCount counts failed products, not rows; every row of the failed
                        // product gets the exception message for display.
                        errCount++;

                        foreach (AriseProductSkuOption option in groups[c].Value)
                        {
                            option.Message = ex.Message;
                        }
                    }
                }

                return errCount;
            }

            #region this include search code

            /// <summary>
            /// Null or empty means no filter, and Filter then accepts every non-null row.
            /// </summary>
            private String[] _searchKeywords;

            /// <summary>
            /// Splits on ASCII and full-width commas, trims each part and drops blank parts; " 123
            /// ，abc,, " gives ["123", "abc"]. Input of only commas gives an empty array, which also
            /// counts as no keywords.
            /// </summary>
            internal void SetSearchKeywords(string searchKeywords)
            {
                if (!string.IsNullOrWhiteSpace(searchKeywords))
                {
                    string[] keywords = searchKeywords.Split(new char[] { ',', '，' });
                    List<string> keywordList = new List<string>();
                    foreach (string k in keywords)
                    {
                        if (!string.IsNullOrWhiteSpace(k))
                        {
                            keywordList.Add(k.Trim());
                        }
                    }
                    this._searchKeywords = keywordList.ToArray();
                }
                else
                {
                    this._searchKeywords = null;
                }
            }

            public bool HasSearchKeywords()
            {
                return this._searchKeywords != null && this._searchKeywords.Length > 0;
            }

            /// <summary>
            /// A row passes when any keyword matches under the current SelectedIndex mode. Product
            /// id must equal the keyword exactly, while SKU code and Subject match on a
            /// case-insensitive substring; keyword "12" hits SKU code "AB12" but not product id
            /// 123.
            /// </summary>
            internal bool Filter(AriseProductSkuOption skuOption)
            {
                if (skuOption != null)
                {
                    if (this.HasSearchKeywords())
                    {
                        String productID = skuOption.ProductId.ToString();
                        // Blank SKU codes and subjects are ruled out up front, so IndexOf is never
                        // called on null.
                        bool hasSkuCode = !String.IsNullOrWhiteSpace(skuOption.SkuCode);
                        bool hasSubject = !String.IsNullOrWhiteSpace(skuOption.Subject);
                        foreach (string key in this._searchKeywords)
                        {
                            if (SelectedIndex == 0)
                            {
                                if (productID == key || (hasSkuCode && skuOption.SkuCode.IndexOf(key, StringComparison.CurrentCultureIgnoreCase) != -1) || (hasSubject && skuOption.Subject.IndexOf(key, StringComparison.CurrentCultureIgnoreCase) != -1))
                                {
                                    return true;
                                }
                            }
                            if (SelectedIndex == 1)
                            {
                                if (productID == key)
                                {
                                    return true;
                                }
                            }
                            if (SelectedIndex == 2)
                            {
                                if (hasSubject && skuOption.Subject.IndexOf(key, StringComparison.CurrentCultureIgnoreCase) != -1)
                                {
                                    return true;
                                }
                            }
                            if (SelectedIndex == 3)
                            {
                                if (hasSkuCode && skuOption.SkuCode.IndexOf(key, StringComparison.CurrentCultureIgnoreCase) != -1)
                                {
                                    return true;
                                }
                            }
                        }
                    }
                    else
                    {
                        return true;
                    }
                }
                // A null row, or a row that no keyword matched, is hidden.
                return false;
            }

            #endregion

            #region 导入库存

            /// <summary>
            /// 从外部Excel导入库存
            /// </summary>
            public void ImportStock(String filePath)
            {
                // Reads the header row first; without any non-blank header the import stops before
                // the column dialog opens.
                Dictionary<string, int> columns = this.GetColumnsName(filePath);
                if (columns.Count == 0)
                {
                    MessageBoxHelper.ShowMessage("未在excel里面找到列头");
                    return;
                }

                // The dialog lets the user pick the SKU column, the quantity column and whether to
                // replace or add; cancelling it stops the import.
                SelectColumnBatchSkuStock selectWindow = new SelectColumnBatchSkuStock(columns);
                if ((bool)selectWindow.ShowDialog())
                {
                    int sku = selectWindow._viewModel.SelectItemSkuColumnNum;
                    int stockNum = selectWindow._viewModel.SelectItemStockColumnNum;
                    // 0 replaces the target stock with the imported quantity; any other value adds
                    // the quantity to it.
                    int selectExcute = selectWindow.selectExcute;
                    List<StockForSku> liststrock = new List<StockForSku>();

                    // GetImportData already keeps a single entry per SKU.
                    liststrock = GetImportData(filePath, sku, stockNum);
                    string message = String.Empty;
                    if (liststrock.Count != 0)
                    {
                        // Every loaded row whose SkuCode equals an imported SKU is updated, so
                        // rows sharing a code all take the same quantity. Matching is exact and
                        // case-sensitive; an imported 50 on a row at 10 gives 50 when replacing
                        // and 60 when adding.
                        for (int i = this.Datas.Count - 1; i >= 0; i--)
                        {
                            Object product = liststrock.FirstOrDefault(p => p.Sku == this.Datas[i].SkuCode);
                            if (product != null)
                            {
                                if (selectExcute == 0)
                                {
                                    this.Datas[i].TargetIpmSkuStock = ((StockForSku)product).Quantity;
                                }
                                else
                                {
                                    this.Datas[i].TargetIpmSkuStock = this.Datas[i].TargetIpmSkuStock + ((StockForSku)product).Quantity;
                                }
                            }
                            else
                            {
                                // Loaded rows that have a code but no imported match are joined
                                // into message, comma-separated; rows without a code are skipped.
                                if (!string.IsNullOrEmpty(this.Datas[i].SkuCode))
                                {
                                    message = message + this.Datas[i].SkuCode + ",";
                                }
                            }
                        }
                        // The success message appears whenever the file yielded any rows, even if
                        // none of them matched a loaded SKU.
                        MessageBoxHelper.ShowMessage("导入成功");

                        if (!String.IsNullOrEmpty(message))
                        {
                            // Drops the trailing comma left by the join above.
                            message = message.Remove(message.Length - 1, 1);
                        }
                    }
                    else
                    {
                        MessageBoxHelper.ShowMessage("未导入数据");
                    }
                }
            }
            ///<summary>
            /// 获得要导入的数据
            ///</summary>
            ///<param name="filePath">导入的文件名称</param>
            public List<StockForSku> GetImportData(String filePath, int skuColumnNum, int stockColimnNum)
            {
                // Reads only the first sheet and treats row 0 as the header, so data starts at row
                // 1.
                ISheet sheet;
                // The check is case-sensitive and looks anywhere in the path, so "STOCK.XLSX" goes
                // to the other reader.
                if (filePath.IndexOf(".xlsx") > 0) // 2007版本)
                {
                    sheet = ExcelHelper.ReadTemplateWorkbookTall(filePath).GetSheetAt(0);
                }
                else
                {
                    sheet = ExcelHelper.ReadTemplateWorkbook(filePath).GetSheetAt(0);
                }
                IRow row = sheet.GetRow(0);
                List<StockForSku> liststorck = new List<StockForSku>();
                StockForSku stock;
                // LastRowNum is the index of the last row, hence the + 1; rows missing from the
                // sheet come back null and are skipped.
                for (int i = 1; i < (sheet.LastRowNum + 1); i++)
                {
                    stock = new StockForSku();
                    IRow rows = sheet.GetRow(i);
                    if (rows != null)
                    {
                        String sku = this.GetCellValue(rows.GetCell(skuColumnNum));
                        // A repeated SKU replaces the earlier entry, so the last row wins; rows
                        // "A,5" then "A,8" leave only A = 8.
                        var sameSku = liststorck.FirstOrDefault(p => p.Sku == sku);
                        if (!string.IsNullOrEmpty(sku))
                        {
                            if (sameSku == null)
                            {
                                stock.Sku = sku;
                                // Quantities that are empty or not whole numbers become 0 through
                                // GetQuantity.
                                stock.Quantity = GetQuantity(this.GetCellValue(rows.GetCell(stockColimnNum)));
                                liststorck.Add(stock);
                            }
                            else
                            {
                                liststorck.Remove(sameSku);
                                stock.Sku = sku;
                                stock.Quantity = GetQuantity(this.GetCellValue(rows.GetCell(stockColimnNum)));
                                liststorck.Add(stock);
                            }
                        }
                    }
                }
                return liststorck;
            }
            /// <summary>
            /// 获得excel里面的列头
            /// </summary>
            private Dictionary<String, int> GetColumnsName(String filePath)
            {
                // Maps each non-blank header text of the first sheet to its column index; when the
                // same text appears twice, the first column keeps it.
                ISheet sheet;
                if (filePath.IndexOf(".xlsx") > 0) // 2007版本)
                {
                    sheet = ExcelHelper.ReadTemplateWorkbookTall(filePath).GetSheetAt(0);
                }
                else
                {
                    sheet = ExcelHelper.ReadTemplateWorkbook(filePath).GetSheetAt(0);
                }
                IRow headerRow = sheet.GetRow(0);
                Dictionary<String, int> columnDic = new Dictionary<string, int>();
                // NPOI's LastCellNum is one past the last cell index, so the final step reads a
                // missing cell, which GetCellValue turns into an empty string that the blank check
                // drops.
                for (int i = 0; i <= headerRow.LastCellNum; i++)
                {
                    var str = this.GetCellValue(headerRow.GetCell(i));
                    // GetCellValue returns an empty string rather than null, so Trim always has a
                    // value; whitespace-only headers are dropped, while kept headers are stored
                    // untrimmed.
                    if (!string.IsNullOrEmpty(str.Trim()))
                    {

                        if (!columnDic.ContainsKey(str))
                        {
                            columnDic.Add(str, i);
                        }
                    }
                }
                return columnDic;
            }
            /// <summary>
            /// 获得cell值
            /// </summary>
            private String GetCellValue(ICell cell)
            {
                // Converts a cell to text: booleans become "True" or "False", numbers go through
                // double.ToString and strings are returned as they are. Blank, formula and error
                // cells, null cells and any read exception give an empty string. A numeric 12.0
                // becomes "12", so an integer quantity parses, while 12.5 gives "12.5".
                if (cell != null)
                {
                    try
                    {
                        switch (cell.CellType)
                        {
                            case CellType.Boolean:
                                return cell.BooleanCellValue.ToString();
                            case CellType.Numeric:
                                return cell.NumericCellValue.ToString();
                            case CellType.String:
                                return cell.StringCellValue;
                            default:
                                break;
                        }
                    }
                    catch
                    {

                    }
                }
                return string.Empty;
            }
            private int GetQuantity(string value)
            {
                // Returns the parsed integer, or 0 when the text is not a whole number; "12.5" and
                // "" both give 0.
                int quantity = 0;
                if (int.TryParse(value, out quantity))
                {
                    return quantity;
                }
                return 0;
            }
            #endregion
        }

        /// <summary>
        /// One imported row: the SKU text and its parsed quantity.
        /// </summary>
        class StockForSku
        {
            public String Sku { get; set; }

            public Int32 Quantity { get; set; }
        }

        #endregion
    }
}
