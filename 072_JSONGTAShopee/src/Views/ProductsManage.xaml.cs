/*
 * Code-behind for a WPF page that manages one online shop's products. It builds a ProductBLL for
 * the shop, uses it as the DataContext and hands nearly every toolbar action to it: directly,
 * through ThreadProxy.Execute with a completion callback, or as a GTATask queued on TaskEngine.
 * Most product actions read the current list selection through GetSeletctProducts and stop early
 * through CheckIsSelect when nothing is selected. Refresh and category-change events from
 * ProductBLL drive SelectSearchTreeChanged and ToolChanged, which switch between the product list
 * and the scheduled-release grid and enable tool buttons by matching their Tag and
 * CommandParameter strings. Background work reaches the UI through Dispatcher.Invoke, and the
 * image beautify, translate and edit flows report their final summary by throwing it so the
 * callback shows it. Excel export templates are XML files in the shop's ExcelTemplates/Product
 * folder; GetExcelTemplate lists them and SetTemplate applies them.
 */
using JSON.GTA.CaptureData;
using JSON.GTA.ControlLibrary;
using JSON.GTA.ControlLibrary.MelroDex;
using JSON.GTA.ControlLibrary.Watermark;
using JSON.GTA.Entity;
using JSON.GTA.Excel;
using JSON.GTA.PMS;
using JSON.GTA.Shopee.BatchEdit;
using JSON.GTA.Shopee.BLL;
using JSON.GTA.Shopee.CustomControls;
using JSON.GTA.Shopee.Entity;
using JSON.GTA.Shopee.ViewModel;
using JSON.GTA.Tasks;
using JSON.GTA.Utilities;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Input;
using System.Xml;
using Application = JSON.GTA.ApplicationExt;
using JSON.GTA.WatermarkTemplate;
using GTA.Collect.Model.CollectBox;
using JSON.GTA.CaptureData.CaptureDelegate;
using JSON.GTA.BasicLibrary;
using StoreType = JSON.GTA.API.Contract.StoreType;
using ProductConvert = JSON.GTA.PMS.ProductConvert;
using CaptureDelegate = JSON.GTA.CaptureData.CaptureDelegate;
using ImportSelectShop = JSON.GTA.PMS.View.ImportSelectShop;

namespace JSON.GTA.Shopee.Views
{
    /// <summary>
    /// ProductsManage.xaml 的交互逻辑
    /// </summary>
    public partial class ProductsManage : Page
    {
        #region 声明变量
        /// <summary>
        /// Business object for the page's shop. It is also the DataContext and holds view state
        /// such as SelectedSearchItem, SelectCategory, IsWait, WaitMessage and ExportSheet, besides
        /// performing the product operations.
        /// </summary>
        private ProductBLL _productBLL;
        /// <summary>
        /// Import helper bound to the same shop. ImportProduct_Click uses it as the mutual-shop
        /// import callback, and ImportDelegate uses it for direct capture imports.
        /// </summary>
        private ProductImport ProductImport;
        /// <summary>
        /// Shop passed to the constructor. _viewModel_Refresh reads its StoreType; the other
        /// handlers go through _productBLL.CurrentShop instead.
        /// </summary>
        private OnlineShop _currentShop;
        #endregion

        #region 加载/初始化
        /// <summary>
        /// 根据店铺id获得产品信息
        /// </summary>
        /// <param name="currentShop"></param>
        public ProductsManage(OnlineShop currentShop)
        {
            // InitializeComponent must run first because the following lines touch named XAML
            // elements such as BatchPublish, toolButtonList and cbxPageSize.
            InitializeComponent();
            this._currentShop = currentShop;
            // One ProductBLL instance is both stored and bound, so XAML bindings and code-behind
            // share state. It must exist before GetExcelTemplate, which replaces its ExportSheet
            // collection, and before ToolChanged, which reads its CurrentShop.
            DataContext = this._productBLL = ProductBLL.CreateInstance(currentShop);
            GetExcelTemplate();
            ProductImport = new ProductImport(currentShop);
            // The handlers for these two events check the thread and re-invoke themselves through
            // the dispatcher, so the events may be raised from any thread.
            _productBLL.Refresh += _viewModel_Refresh;
            _productBLL.SelectedCategoryChanged += _viewModel_SelectedCategoryChanged;
            // Key hook events from the shared KeyHookBLL are routed to the mark handlers through
            // Current_KeyHookSpecialEvent.
            KeyHookBLL.Current.KeyHookSpecialEvent += Current_KeyHookSpecialEvent;
            this.BatchPublish.ToolTip = "1、本地产品需发布到全球店铺，从全球店铺再发布到普通店铺 \r\n" +
                                        "2、修改全球店铺产品需重新发布，同时会自动更新已发布到普通店铺的该产品";

            // Sets the initial enabled and visible state of the tool buttons for this shop's store
            // type.
            ToolChanged();

            // Page sizes offered in the page-size combo box.
            cbxPageSize.ItemsSource = new int[] { 10, 50, 100, 200, 500, 1000 };
        }

        /// <summary>
        /// Reacts only to hook events from the WINDOW_PROTECT_NAME800 tab that carry a MarkItem as
        /// Sender. A Function item hands its Value to OnMark; every other MarkItem goes to
        /// OnMark(MarkItem), which branches on Empty, AddItem, DeleteItem and DeleteAll.
        /// </summary>
        void Current_KeyHookSpecialEvent(GTAKeyHookNode sender, KeyEventArgs e)
        {
            if (sender.GTATab != GTAWindowTab.WINDOW_PROTECT_NAME800)
            {
                return;
            }
            var mark = sender.Sender as JSON.GTA.API.Contract.MarkItem;
            if (mark != null)
            {
                if (mark.Type == JSON.GTA.API.Contract.MarkItemType.Function)
                {
                    OnMark(mark.Value);
                }
                else
                {
                    OnMark(mark);
                }
            }
        }

        /// <summary>
        /// 产品上架状态改变时，重置按钮
        /// </summary>
        private void ToolChanged()
        {
            // A tool button is enabled when its Tag is null or contains the shop's StoreType name
            // as a substring. For example, a Tag of "Global" enables the button in a Global shop
            // and disables it in other shops. Off the UI thread the method re-invokes itself
            // synchronously through the dispatcher.
            if (Application.IsUIThread(System.Windows.Application.Current))
            {
                foreach (var item in this.toolButtonList.Tools)
                {
                    //设置工具按钮是可见的
                    if (item.Tag == null || item.Tag.ToString().IndexOf(this._productBLL.CurrentShop.StoreType.ToString()) != -1)
                    {
                        item.IsEnabled = true;
                        // Inside the "发布选中" dropdown, each sub-button is shown or collapsed by the
                        // same substring test on its Tag, so sub-buttons in this menu need a
                        // non-null Tag.
                        if (item.CommandParameter != null && item.CommandParameter.Equals("发布选中"))
                        {
                            foreach (var subItem in item.Items)
                            {
                                ToolButton sub = subItem as ToolButton;
                                if (sub != null)
                                {
                                    // The push sub-button is the exception. In a Global shop it is
                                    // forced visible when the selected search node is the released
                                    // status or the shop-release node, and the continue skips the
                                    // substring test so it cannot be collapsed afterwards.
                                    if (sub.Tag != null && sub.Tag.Equals("产品推送") && _productBLL.CurrentShop.StoreType == StoreType.Global)
                                    {
                                        if (_productBLL.SelectedSearchItem.Tag.Equals(ProductOnlineStatus.Released.GetDisplayName()) ||
                                            _productBLL.SelectedSearchItem.Tag.Equals(JSON.GTA.Lang.ShopReleaseProduct))
                                        {
                                            sub.Visibility = Visibility.Visible;
                                            continue;
                                        }
                                    }

                                    if (sub.Tag.ToString().IndexOf(this._productBLL.CurrentShop.StoreType.ToString()) != -1)
                                    {
                                        sub.Visibility = Visibility.Visible;
                                    }
                                    else
                                    {
                                        sub.Visibility = Visibility.Collapsed;
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        // Buttons whose Tag names only other store types stay disabled, and their
                        // sub-items are left as they are.
                        item.IsEnabled = false;
                    }
                }
            }
            else
                System.Windows.Application.Current.Dispatcher.Invoke(new Action(ToolChanged));
        }
        #region Protected Methods
        /// <summary>
        /// Runs when ProductBLL raises Refresh. The list control is redrawn first; then, for Global
        /// shops only, the panel and button state is recomputed for the selected search node.
        /// </summary>
        private void _viewModel_Refresh(object sender, EventArgs e)
        {
            productsControls.Refresh();
            if (_currentShop.StoreType == StoreType.Global)
            {
                //按钮权限问题...
                this.SelectSearchTreeChanged();
            }
        }

        /// <summary>
        /// A category change re-runs the layout switch so the panels and buttons match the newly
        /// selected node.
        /// </summary>
        private void _viewModel_SelectedCategoryChanged(object sender, EventArgs e)
        {
            this.SelectSearchTreeChanged();
        }



        private void SelectSearchTreeChanged()
        {
            // Off the UI thread this re-invokes itself through the dispatcher. With no selected
            // search node, the only change is that txtTimer is hidden.
            if (Application.IsUIThread(System.Windows.Application.Current))
            {
                txtTimer.Visibility = Visibility.Collapsed;
                if (this._productBLL.SelectedSearchItem != null)
                {
                    // Selecting the scheduled-release node hides the product list, search bar,
                    // counter, splitter and editor, shows the offline grid, and shows a note about
                    // queued publishing.
                    if (this._productBLL.SelectedSearchItem.Tag.ToString() == JSON.GTA.Lang.TimerPush)
                    {
                        txtTimer.Visibility = Visibility.Visible;
                        txtTimer.Text = "注：定时发布会在指定时间加入到排队发布中，排队发布可能需要等候";
                        searchPanel.Visibility = Visibility.Collapsed;
                        txtCount.Visibility = Visibility.Collapsed;
                        productlistBroder.Visibility = Visibility.Collapsed;
                        gridSplitter.Visibility = Visibility.Collapsed;
                        productControl.Visibility = Visibility.Collapsed;
                        gridOfflinePro.Visibility = Visibility.Visible;
                        // In this mode a tool is enabled only when its Tag equals the selected
                        // node's Tag and its comma-separated CommandParameter contains the current
                        // SelectCategory; every other tool is disabled. For example,
                        // CommandParameter "Timer,Released" with SelectCategory Timer enables the
                        // tool. A tool whose Tag matches needs a non-null CommandParameter.
                        foreach (var item in this.toolButtonList.Tools)
                        {
                            //设置工具按钮是可见的
                            if (item.Tag != null && item.Tag.ToString() == this._productBLL.SelectedSearchItem.Tag.ToString())
                            {
                                if (item.CommandParameter.ToString().Split(',').Contains(this._productBLL.SelectCategory.ToString()))
                                    item.IsEnabled = true;
                                else
                                    item.IsEnabled = false;
                            }
                            else
                            {
                                item.IsEnabled = false;
                            }
                        }
                        // Loads the offline rows for the grid that was just made visible.
                        this._productBLL.RefreshData();
                    }
                    else
                    {
                        txtTimer.Visibility = Visibility.Collapsed;
                        searchPanel.Visibility = Visibility.Visible;
                        txtCount.Visibility = Visibility.Visible;
                        productlistBroder.Visibility = Visibility.Visible;
                        gridSplitter.Visibility = Visibility.Visible;
                        productControl.Visibility = Visibility.Visible;
                        gridOfflinePro.Visibility = Visibility.Collapsed;
                        // Leaving the scheduled node restores the normal panels and recomputes the
                        // button states from the store type through ToolChanged.
                        ToolChanged();
                    }
                    // Redraws the toolbar so the new IsEnabled and Visibility values take effect.
                    this.toolButtonList.RefreshItems(true);
                }
            }
            else
                System.Windows.Application.Current.Dispatcher.Invoke(new Action(SelectSearchTreeChanged));
        }
        #endregion

        #endregion 加载事件

        //下载本地没有的产品，如单mobile下载事件
        private void DownloadProducts_Click(object sender, RoutedEventArgs e)
        {
            // Yes asks ProductBLL to overwrite local product data; No still starts the download,
            // passing false.
            bool isReplace = MessageBoxHelper.ConfirmYesNo("同步产品提示", "是否更新本地产品数据");
            _productBLL.DownloadProduct(isReplace);
        }
        private void productList_Filter(object sender, JSON.GTA.Controls.FilterEventArgs e)
        {
            // Row filtering is left entirely to ProductBLL.Filter, which decides whether each item
            // stays visible.
            e.Accepted = _productBLL.Filter(e.Item);
        }

        #region 产品操作方法

        #region 同步属性

        /// <summary>
        /// 获取选中产品
        /// </summary>
        private ShopeeProductSimply[] GetSeletctProducts
        {
            get
            {
                // Each read builds a new array from the list's current selection, so a handler
                // that reads it twice gets two separate snapshots.
                return this.productsControls.OwnerListView.SelectedItems.Cast<ShopeeProductSimply>().ToArray();
            }
        }


        /// <summary>
        /// Returns true when at least one row is selected. Otherwise it shows a prompt and returns
        /// false. Every selection-based command uses it as its guard.
        /// </summary>
        private bool CheckIsSelect()
        {
            if (this.productsControls.OwnerListView.SelectedItems.Count > 0)
            {
                return true;
            }

            MessageBoxHelper.ShowMessage("请选择需要操作的产品！");
            return false;
        }

        /// <summary>
        /// Shared completion callback for ThreadProxy work started after setting IsWait. It clears
        /// the overlay and its message first, then shows the error text when the work failed.
        /// </summary>
        private void DefaultCallBack(JSON.GTA.Utilities.ThreadProxyCallbackResult result)
        {
            _productBLL.IsWait = false;
            _productBLL.WaitMessage = string.Empty;
            if (result.HasError)
            {
                MessageBoxHelper.ShowMessage(result.Error.Message);
            }
        }
        /// <summary>
        /// 根据ProductId同步
        /// </summary>
        private void DownloadByProductIds_Click(object sender, RoutedEventArgs e)
        {
            // Each handler records the use of its function in FunctionRecord before doing any
            // work; the other handlers follow the same pattern.
            FunctionRecord.Current.Record(GtaFunctions.产品同步按ProductIds);
            DwonLoadByProductIds();
        }

        /// <summary>
        /// 根据ProductId同步
        /// </summary>
        private void DwonLoadByProductIds()
        {
            string ProductIdText = string.Empty;
            // Ids are typed one per line. The text is split on CR and LF with empty entries
            // dropped, and only values that parse as a long greater than zero are kept. For
            // example, "123", "", "abc", "0", "456" yields 123 and 456.
            if (InputDialog.ShowInputDialog("请输入您要同步的产品Id(多个请换行)", true, ref ProductIdText))
            {
                var productIds = ProductIdText.Split(new char[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
                var ids = new List<long>();
                long temId;
                foreach (var productId in productIds)
                {
                    if (long.TryParse(productId, out temId) && temId > 0)
                    {
                        ids.Add(temId);
                    }
                }

                // At least one valid id queues a background download task for exactly those ids.
                // Otherwise the user is told the input was invalid and nothing runs.
                if (ids.Count > 0)
                {
                    TaskEngine.AddTask(new GTATask("同步指定的产品", new Action<long[], GTATask>(_productBLL.DownloadByProductIds), true, true, ids.ToArray()));
                }
                else
                    MessageBoxHelper.ShowMessage("请输入正确的产品Id");

            }
        }

        /// <summary>
        /// 下载选中产品
        /// </summary>
        private void DownloadSelectProducts_Click(object sender, RoutedEventArgs e)
        {
            FunctionRecord.Current.Record(GtaFunctions.产品同步选中);
            if (CheckIsSelect())
            {
                // After confirmation, the selected rows are downloaded again in a queued task that
                // overwrites their local data.
                if (MessageBoxHelper.ConfirmYesNo("是否下载选中产品，并覆盖！"))
                {
                    TaskEngine.AddTask(new GTATask("同步选择的产品", new Action<ShopeeProductSimply[], GTATask>(_productBLL.DownloadSelectProductByProSimply), true, true, GetSeletctProducts));
                }
            }
        }
        #endregion

        #region 搜索属性
        private void serchMode_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            // A mode change re-runs the search only when a keyword is present. IsInitialized
            // prevents a search while the XAML is still loading and raising SelectionChanged.
            if (this.IsInitialized && !string.IsNullOrWhiteSpace(keyword.Text))
            {
                Search();
            }
        }

        private void Keyword_KeyUp(object sender, KeyEventArgs e)
        {
            // Enter runs the search. Emptying the box also re-runs it when a search is active, so
            // the unfiltered list returns without pressing Enter.
            if (e.Key == Key.Return || (keyword.Text == "" && this._productBLL.HasSearch))
            {
                this.Search();
            }
        }
        /// <summary>
        /// 搜索
        /// </summary>
        private void BtnSearch_Click(object sender, RoutedEventArgs e)
        {
            FunctionRecord.Current.Record(GtaFunctions.产品搜索);
            this.Search();
        }

        private void Search()
        {
            // The second argument is true when the first entry of the search-mode combo box is
            // selected.
            if (this.IsInitialized)
            {
                //修改旧的打开后的搜索模式
                this._productBLL.Search(this.keyword.Text, this.serchMode.SelectedIndex == 0);
            }
        }


        /// <summary>
        /// 重置
        /// </summary>
        private void Reset_Click(object sender, RoutedEventArgs e)
        {
            FunctionRecord.Current.Record(GtaFunctions.产品重置);
            ResetSearch();
        }

        private void ResetSearch()
        {
            // The keyword is cleared before the mode is reset, so serchMode_SelectionChanged sees
            // an empty keyword and does not search. A single Search then runs at the end, after
            // the column filters are cleared.
            this.keyword.Text = string.Empty;

            this.serchMode.SelectedIndex = 0;
            // Every selected filter item of every MultiFonctionGridViewColumn is deselected;
            // columns of other types and columns without FilterItems are skipped.
            foreach (var item in this.productsControls.ProductGridView.Columns)
            {
                JSON.GTA.Controls.MultiFonctionGridViewColumn productListGridViewColumn = item as JSON.GTA.Controls.MultiFonctionGridViewColumn;
                if (productListGridViewColumn != null)
                {
                    if (productListGridViewColumn.FilterItems != null)
                    {
                        foreach (var filterItem in productListGridViewColumn.FilterItems)
                        {
                            if (filterItem.IsSelected)
                            {
                                filterItem.IsSelected = false;
                            }
                        }
                    }
                }
            }

            this.Search();
        }
        #endregion

        private void productsControls_SelectedLocalIdChanged(object sender, EventArgs e)
        {
            // Keeps the detail editor pointing at the product selected in the list.
            this.productControl.LocalId = this.productsControls.SelectedLocalId;
        }

        /// <summary>
        /// 删除产品
        /// </summary>
        private void DeleteProducts_Click(object sender, RoutedEventArgs e)
        {
            FunctionRecord.Current.Record(GtaFunctions.产品删除);
            //产品删除发布状态全部允许删除，不在发布中提示
            if (CheckIsSelect())
            {
                if (MessageBoxHelper.ConfirmYesNo("确认删除选中产品?"))
                {
                    // Deletion runs on a worker thread with the wait overlay shown;
                    // DefaultCallBack clears the overlay and reports any error.
                    _productBLL.IsWait = true;
                    _productBLL.WaitMessage = "正在删除产品，请稍后...";
                    ThreadProxy.Execute<ShopeeProductSimply[], bool>(_productBLL.DeleteProduct, GetSeletctProducts, DefaultCallBack);
                }
            }
        }

        /// <summary>
        /// 添加新产品
        /// </summary>
        private void AddProduct_Click(object sender, RoutedEventArgs e)
        {
            FunctionRecord.Current.Record(GtaFunctions.产品添加);
            // Opens the editor as a non-modal window; Activate brings it to the front.
            var wnd = new EditProduct(true);
            wnd.Show();
            wnd.Activate();
        }

        /// <summary>
        /// 编辑产品
        /// </summary>
        private void productList_ItemDoubleClick(object sender, MouseButtonEventArgs e)
        {
            //如果超链接中有点击事件，则在点击超链接后不触发
            var item = sender as Control;
            // Only rows whose DataContext is a ShopeeProductSimply open the editor, keyed by the
            // row's local id. Marking the event handled stops it from bubbling further.
            if (item.DataContext is ShopeeProductSimply)//产品资料
            {
                var pro = item.DataContext as ShopeeProductSimply;
                var wnd = new EditProduct(false, pro.ProLocalId);
                wnd.Show();
                e.Handled = true;
            }
        }

        /// <summary>
        /// 批量发布
        /// </summary>
        private void BatchPublish_Click(object sender, RoutedEventArgs e)
        {
            FunctionRecord.Current.Record(GtaFunctions.产品批量发布);
            if (CheckIsSelect())
            {
                // The count in the prompt and the count in the task title come from separate reads
                // of the selection.
                if (MessageBoxHelper.ConfirmYesNo($"确定发布选中的{GetSeletctProducts.Count()}个产品？"))
                    TaskEngine.AddTask(new GTATask($"{_productBLL.CurrentShop.Nickname}批量发布{GetSeletctProducts.Length}个产品", new Action<ShopeeProductSimply[], GTATask>(_productBLL.ReleaseProductBatch), true, true, GetSeletctProducts));
            }
        }

        /// <summary>
        /// 批量推送至店铺(全球店铺产品推送)
        /// </summary>
        private void BatchPublishByShop_Click(object sender, RoutedEventArgs e)
        {
            FunctionRecord.Current.Record(GtaFunctions.产品批量发布店铺);
            if (CheckIsSelect())
            {
                // Pushing to other shops happens only for a Global shop while the selected search
                // node's Tag is the literal "销售中". In any other case the click does nothing after
                // the selection check.
                if (this._productBLL.CurrentShop.StoreType == StoreType.Global && _productBLL.SelectedSearchItem.Tag.ToString() == "销售中")
                {
                    if (MessageBoxHelper.ConfirmYesNo($"确定推送选中的{GetSeletctProducts.Count()}个产品？"))
                    {
                        var s = new CnscPushShopSelect(_productBLL, false, GetSeletctProducts);
                        s.ShowDialog();
                    }
                }
            }
        }

        #region 导入&导出

        private void ImportProduct_Click(object sender, RoutedEventArgs e)
        {
            FunctionRecord.Current.Record(GtaFunctions.产品导入菜单);
            // The mutual-shop dialog receives ProductImport.ImportProduct as the callback that
            // performs the import.
            new JSON.GTA.PMS.View.MutualShop(_productBLL.CurrentShop, ProductImport.ImportProduct).ShowDialog();
        }

        public void DetailTemplatesCallBack(bool isAdd, List<DetailTemplateEntity> listExistTemplates = null, DetailTemplateEntity template = null)
        {
            // Opens the detail-template dialog modally with the list and the template the caller
            // passes, either of which may be null.
            new Templates(isAdd, listExistTemplates, template).ShowDialog();
        }

        private void BatchEdit_Click(object sender, RoutedEventArgs e)
        {
            FunctionRecord.Current.Record(GtaFunctions.产品批量编辑);
            if (CheckIsSelect())
            {
                // Batch editing runs through BatchEditHelper for this shop, with the page's window
                // as owner and the current selection as input.
                new BatchEditHelper().Run(this._productBLL.CurrentShop, Window.GetWindow(this), GetSeletctProducts);
            }
        }


        /// <summary>
        /// 采集功能导入一个产品
        /// </summary>
        private void CaptureSingle_Click(object sender, RoutedEventArgs e)
        {
            FunctionRecord.Current.Record(GtaFunctions.单产品采集导入);
            CaptureSingle();
        }

        private void CaptureSingle()
        {
            // The capture window calls back into ImportDelegate to import the products it
            // captures.
            new CapturePerWindows(_productBLL.CurrentShop, ImportDelegate).ShowDialog();
        }

        private double PriceConverter(double price)
        {
            decimal usd = RateHelper.Current.AllRates.FirstOrDefault(o => o.EnName == "USD").Rate;
            decimal cny = RateHelper.Current.AllRates.FirstOrDefault(o => o.EnName == "CNY").Rate;
            return Math.Round((price * (double)usd / (double)cny), 2);
        }


        /// <summary>
        /// Shared import callback for the capture windows. With isDirectly set, products go
        /// straight to ProductImport.CaptureImport. Otherwise, more than one product opens the
        /// batch template dialog and a single product opens the single-item dialog. Any exception
        /// yields false, so a null or empty array, where product[0] throws, also returns false.
        /// </summary>
        private bool? ImportDelegate(CaptureProduct[] product, bool isDirectly, OnlineShop currentShop, CallBackDetailTemplates detailTemplates)
        {
            try
            {
                if (isDirectly)
                {
                    return ProductImport.CaptureImport(product);
                }
                else
                {
                    if (product != null && product.Count() > 1)
                    {
                        //详情模板和多语言操作失效
                        return IsShowDialog(product, currentShop, detailTemplates);
                    }
                    else
                    {
                        return IsShowDialog(product[0], currentShop, detailTemplates);
                    }
                }
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Shows the single-product collect dialog for the target shop on the UI thread,
        /// marshalling through Dispatcher.Invoke when called elsewhere. Only a dialog result of
        /// true returns true; false or null returns false.
        /// </summary>
        public bool IsShowDialog(CaptureProduct capturePro, OnlineShop toShop, CallBackDetailTemplates detailTemplates)
        {
            if (Application.IsUIThread(System.Windows.Application.Current))
            {
                return new CollectASingle(capturePro, new[] { toShop }, detailTemplates).ShowDialog() == true;
            }
            else
            {
                return (bool)System.Windows.Application.Current.Dispatcher.Invoke(new Func<CaptureProduct, OnlineShop, CallBackDetailTemplates, bool>(IsShowDialog), capturePro, toShop, detailTemplates);
            }
        }

        /// <summary>
        /// Array overload with the same marshalling, showing the batch template selection dialog
        /// for all captured products.
        /// </summary>
        public bool IsShowDialog(CaptureProduct[] capturePros, OnlineShop toShop, CallBackDetailTemplates detailTemplates)
        {
            if (Application.IsUIThread(System.Windows.Application.Current))
            {
                return new BatchImportSelectTemplate(capturePros, new[] { toShop }, detailTemplates).ShowDialog() == true;
            }
            else
            {
                return (bool)System.Windows.Application.Current.Dispatcher.Invoke(new Func<CaptureProduct[], OnlineShop, CallBackDetailTemplates, bool>(IsShowDialog), capturePros, toShop, detailTemplates);
            }
        }

        /// <summary>
        /// 采集功能导入多个产品
        /// </summary>
        private void CaptureMultiple_Click(object sender, RoutedEventArgs e)
        {
            FunctionRecord.Current.Record(GtaFunctions.多产品采集导入);
            // ImportDelegate is wrapped as CaptureDelegate.ImportProduct, so products captured in
            // bulk follow the same import path as single captures.
            new CaptureWindows(new CaptureViewModel(_productBLL.CurrentShop, new CaptureDelegate.ImportProduct(this.ImportDelegate))).ShowDialog();
        }

        /// <summary>
        /// 导入采集产品（以采集箱为数据源）
        /// </summary>
        private void ImprotForCapture_Click(object sender, RoutedEventArgs e)
        {
            FunctionRecord.Current.Record(GtaFunctions.采集箱数据导入);
            // The capture-box list imports through ImportDelegate as well.
            new CaptureProducts(_productBLL.CurrentShop, this.ImportDelegate).ShowDialog();
        }
        private void ImprotForCaptureclick()
        {
            FunctionRecord.Current.Record(GtaFunctions.采集箱数据导入);
            new CaptureProducts(_productBLL.CurrentShop, this.ImportDelegate).ShowDialog();
        }

        /// <summary>
        /// 批量上架
        /// </summary>
        private void BatchOnline_Click(object sender, RoutedEventArgs e)
        {
            FunctionRecord.Current.Record(GtaFunctions.产品批量上架);
            if (CheckIsSelect())
            {
                // Only rows that already have a ProductId can be listed or unlisted. The bool
                // passed to BacthUnlistItem is false here and true in BatchOffline_Click.
                var selectProducts = GetSeletctProducts.Where(s => s.ProductId != null).ToArray();
                if (selectProducts != null && selectProducts.Any())
                {
                    if (MessageBoxHelper.ConfirmYesNo($"确定上架选中的{selectProducts.Count()}个产品？"))
                        TaskEngine.AddTask(new GTATask($"{_productBLL.CurrentShop.Nickname}批量上架{selectProducts.Count()}个产品", new Action<ShopeeProductSimply[], bool, GTATask>(_productBLL.BacthUnlistItem), true, true, selectProducts, false));
                }
                //只有发布中的产品才能操作
                else
                {
                    // Reached when none of the selected rows has a ProductId.
                    MessageBoxHelper.ShowMessage("本地产品不可操作上下架");

                }
            }
        }

        /// <summary>
        /// 批量下架
        /// </summary>
        private void BatchOffline_Click(object sender, RoutedEventArgs e)
        {
            FunctionRecord.Current.Record(GtaFunctions.产品批量下架);
            if (CheckIsSelect())
            {
                // Same filtering as BatchOnline_Click, but passes true to BacthUnlistItem.
                var selectProducts = GetSeletctProducts.Where(s => s.ProductId != null).ToArray();
                if (selectProducts != null && selectProducts.Any())
                {
                    if (MessageBoxHelper.ConfirmYesNo($"确定下架选中的{selectProducts.Count()}个产品？"))

                        TaskEngine.AddTask(new GTATask($"{_productBLL.CurrentShop.Nickname}批量下架{selectProducts.Count()}个产品", new Action<ShopeeProductSimply[], bool, GTATask>(_productBLL.BacthUnlistItem), true, true, selectProducts, true));
                }
                //只有发布中的产品才能操作
                else
                {
                    MessageBoxHelper.ShowMessage("本地产品不可操作上下架");

                }
            }
        }

        private void NewExcelToLead_Click(object sender, RoutedEventArgs e)
        {
            // The notice appears before the file dialog on every click. The chosen .csv or .xlsx
            // file goes to ProductDataPacket.Import, the same importer used for data packets.
            MessageBoxHelper.ShowMessage("该导入excel仅支持助手上导出的excel(新版)格式，并且只能修改本地数据不能新增产品，如需要新增产品请用-数据包");
            Microsoft.Win32.OpenFileDialog dlg = new Microsoft.Win32.OpenFileDialog();
            dlg.DefaultExt = "*.csv;*.xls;*.xlsx";
            dlg.Filter = "Excel (*.csv;*.xlsx)|*.csv;*.xlsx";
            dlg.Multiselect = false;
            var result = dlg.ShowDialog();
            // ShowDialog returns a nullable bool; only an explicit true continues.
            if (result.HasValue && result.Value == true)
            {
                ProductDataPacket.Import(dlg.FileName, _productBLL.CurrentShop);
            }
        }

        /// <summary>
        /// 以Excel方式导出产品
        /// </summary>
        private void ExportForExcel_version_Click(object sender, RoutedEventArgs e)
        {
            if (CheckIsSelect())
            {
                // The selection is read from productsControls.SelectedItems here rather than
                // through GetSeletctProducts.
                var ids = productsControls.SelectedItems.Cast<ShopeeProductSimply>().ToArray();
                // The template folder sits under the current shop's platform path and is created
                // when missing, so the dialog below always has a folder to work in.
                string path = Path.Combine(AppContext.CurrentShop.PlatformPath, "ExcelTemplates", "Product");
                if (!Directory.Exists(path))
                {
                    Directory.CreateDirectory(path);
                }

                // GetSheets_product supplies the exportable sheets and columns. The dialog works
                // on these same objects, and their selected columns are read after it closes.
                var sheets = new OrderExportBLL().GetSheets_product();
                ExportExcelDialog wind = new ExportExcelDialog(JSON.GTA.API.Contract.ShopType.Shopee, sheets, null, path, "导出规格属性，必须导出规格属性-ID", true, false, false);
                wind.ShowDialog();
                // Only the "SaveAndExport" result exports; closing the dialog any other way skips
                // the export.
                if (wind.btSelect == "SaveAndExport")
                {
                    //必需要导出产品属性,如果没有产品属性则提示
                    if (sheets[0].SelectedColumns.FirstOrDefault(o => o.Id == 160 || o.Id == 170 || o.Id == 180 || o.Id == 190) == null)
                    {
                        // When none of the columns with ids 160, 170, 180 or 190 is selected, a
                        // hint is shown, but the export below still runs.
                        MessageBoxHelper.ShowMessage("导出规格属性，必须导出规格属性-ID");
                    }
                    this._productBLL.Excel_fresh(sheets, ids);
                }
                // The template list is re-read from the folder after the dialog closes, whether or
                // not an export ran.
                GetExcelTemplate();
            }
        }

        private void ExportForDataPacket_Click(object sender, RoutedEventArgs e)
        {
            ExportForDataPacket();
        }
        private void ExportForDataPacket()
        {
            // Export needs a selection and a passed secondary-password check. Because of &&, the
            // password is asked for only when something is selected.
            if (this.productsControls.CheckIsSelected() && VerifySecondaryPassword.Verify(Window.GetWindow(this)))
            {
                Microsoft.Win32.SaveFileDialog saveFile = new Microsoft.Win32.SaveFileDialog();
                saveFile.DefaultExt = "*.zip";
                // Two filter entries, .zip and .pkg. ProductDataPacket.Export writes the selected
                // items of this shop to the chosen path.
                saveFile.Filter = "Packet (*.zip)|*.zip|Packet (*.pkg)|*.pkg";
                var result = saveFile.ShowDialog();
                if (result.HasValue && result.Value == true)
                {
                    ProductDataPacket.Export(saveFile.FileName, productsControls.GetSelectedItems(), _productBLL.CurrentShop);
                }
            }
        }

        private void InventorDataPackage_Click(object sender, RoutedEventArgs e)
        {
            ImportForDataPacket();
        }

        private void ImportForDataPacket()
        {
            Microsoft.Win32.OpenFileDialog dlg = new Microsoft.Win32.OpenFileDialog();
            dlg.DefaultExt = "*.pkg;*.zip";
            // The first filter entry accepts .pkg, .zip and the Excel types together; the later
            // entries narrow to one kind. ProductDataPacket.Import handles whichever file is
            // chosen.
            dlg.Filter = "Packet (*.pkg;*.zip;*.csv;*.xls;*.xlsx)|*.pkg;*.zip;*.csv;*.xls;*.xlsx|Packet (*.pkg)|*.pkg|Packet (*.zip)|*.zip|Excel (*.csv;*.xls;*.xlsx)|*.csv;*.xls;*.xlsx";
            dlg.Multiselect = false;
            var result = dlg.ShowDialog();
            if (result.HasValue && result.Value == true)
            {
                ProductDataPacket.Import(dlg.FileName, _productBLL.CurrentShop);
            }
        }


        private void CommonAttriSet_Click(object sender, RoutedEventArgs e)
        {
            FunctionRecord.Current.Record(GtaFunctions.设置常用属性);
            new CommonPropertyManage().ShowDialog();
        }

        private void Capture_Click(object sender, RoutedEventArgs e)
        {
            // Opens the address returned by CollectAPI through WebUtility.OpenUrl.
            WebUtility.OpenUrl(CollectAPI.CreateInstance().GetUrl());
        }
        #endregion

        private void AlibabaLogin_Click(object sender, RoutedEventArgs e)
        {
            FunctionRecord.Current.Record(GtaFunctions.阿里巴巴授权登录);
            new CaptureData.AlibabaShopManager().ShowDialog();
        }


        private void Capture1688_Click(object sender, RoutedEventArgs e)
        {
            FunctionRecord.Current.Record(GtaFunctions.采集);
            new CaptureData.CaptureCnAlibaba().ShowDialog();
        }

        /// <summary>
        /// 批量下载所有图片
        /// </summary>
        private void batchDownloadImages(ShopeeProductSimply[] datas, GTATask task)
        {
            for (int i = 0; i < datas.Length; ++i)
            {
                task.CheckIsPause();
                task.Message = $"正在下载第 {i + 1}/{datas.Length} 个产品的网络图片…";
                _productBLL.EnsureLocalLatest(_productBLL.GetLocalProductById(datas[i].ProLocalId), true, false);
            }

            task.Message = $"已经下载完成 {datas.Length} 个产品的网络图片";
        }
        /// <summary>
        /// 批量下载所有图片
        /// </summary>
        private void BatchDownloadAllImages_Click(object sender, RoutedEventArgs e)
        {
            if (CheckIsSelect())
            {
                // The dialog offers detail, variation and size-chart images. The chosen kinds and
                // the folder picked in the WinForms folder browser are passed with the selection
                // to DownloadImagesPath in a queued task.
                var selectWindow = new DownloadImages(new[] { DownLoadWatermark.Detail, DownLoadWatermark.Variation, DownLoadWatermark.SizeChart }, DownloadImagesType.Download);
                if (selectWindow.ShowDialog() == true)
                {
                    System.Windows.Forms.FolderBrowserDialog folder = new System.Windows.Forms.FolderBrowserDialog();

                    if (folder.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                    {
                        TaskEngine.AddTask(new GTATask("下载图片", new Action<DownLoadWatermark[], string, ShopeeProductSimply[], GTATask>(this._productBLL.DownloadImagesPath), true, true, selectWindow.SelectedItem, folder.SelectedPath, GetSeletctProducts));
                    }
                }
            }
        }

        private void ExportToShop_Click(object sender, RoutedEventArgs e)
        {
            if (CheckIsSelect())
            {
                var importShop = new ImportSelectShop(_productBLL.CurrentShop);
                if (importShop.ShowDialog() == true)
                {
                    // If no shop is chosen, a message is shown instead of starting the task.
                    if (importShop.SelectShops.Any())
                    {
                        // The task is queued from the UI thread, going through the dispatcher when
                        // this code runs elsewhere.
                        if (Application.IsUIThread(System.Windows.Application.Current))
                        {
                            this.improtTask(importShop.SelectShops, GetSeletctProducts, importShop.IsDirectImport);
                        }
                        else
                        {
                            System.Windows.Application.Current.Dispatcher.Invoke(new Action<List<OnlineShop>, ShopeeProductSimply[], bool>(this.improtTask), importShop.SelectShops, GetSeletctProducts, importShop.IsDirectImport);
                        }
                    }
                    else
                    {
                        MessageBoxHelper.ShowMessage("未选择店铺！");
                    }
                }
            }

        }
        /// <summary>
        /// Queues import as a background task with the chosen shops, the selected rows and the
        /// direct-import flag.
        /// </summary>
        private void improtTask(List<OnlineShop> importSelectShops, ShopeeProductSimply[] items, bool isDirectImport)
        {
            TaskEngine.AddTask(new GTATask("导出选中产品至其他店铺...", new Action<List<OnlineShop>, ShopeeProductSimply[], bool, GTATask>(import), true, false, importSelectShops, items, isDirectImport));
        }

        /// <summary>
        /// Worker for copying products to other shops. Each selected row is reloaded as a full
        /// local product, stamped with this shop's ShopId and currency, converted to a PMSProduct
        /// and collected. The whole array then goes to ProductImportToShop.CreateProductManager in
        /// one call. When task is null, no completion message is set.
        /// </summary>
        private void import(List<OnlineShop> importSelectShops, ShopeeProductSimply[] items, bool isDirectImport, GTATask task)
        {
            var proList = new List<JSON.GTA.API.Contract.PMSProduct>();
            foreach (var item in items)
            {
                var product = _productBLL.QureyLocalProductById(item.ProLocalId);
                product.ShopId = (int)_productBLL.CurrentShop.ShopId;
                product.Currency = _productBLL.CurrencyCode;
                //产品attributes只有attrId，需要补全属性名称，导出excel时需要
                if (product.CategoryId > 0)
                {
                    // Names are filled by matching each attribute's AttrId with a category
                    // attribute's Id; for example, AttrId 5 takes the Name of the category
                    // attribute whose Id is 5. Unmatched attributes keep their current name. Any
                    // failure while reading the category attributes is swallowed, and the product
                    // is exported without the names.
                    try
                    {
                        var catePros = JSON.GTA.Shopee.BLL.ProductCategoryBLL.CreateInstance(_productBLL.CurrentShop).GetAttrs(product.CategoryId, false);
                        if (catePros.IsEmptyAndGreaterThanZero() && product.Attributes.IsEmptyAndGreaterThanZero())
                        {
                            foreach (var attr in product.Attributes)
                            {
                                var catePro = catePros.FirstOrDefault(s => s.Id == attr.AttrId);
                                if (catePro != null)
                                {
                                    attr.AttributeName = catePro.Name;
                                }
                            }
                        }
                    }
                    catch
                    {

                    }
                }
                proList.Add(ProductConvert.ProductConvert.ConvertToPMS(product));
            }

            ProductImportToShop.CreateProductManager(proList.ToArray(), _productBLL.CurrentShop, importSelectShops, isDirectImport);
            if (task != null)
            {
                task.Message = JSON.GTA.Lang.ProductPmsTaskOver;
            }
        }

        /// <summary>
        /// The three watermark handlers open modal dialogs bound to the current shop and make no
        /// other changes themselves.
        /// </summary>
        private void WatermarkManage_Click(object sender, RoutedEventArgs e)
        {
            new WatermarkManage(_productBLL.CurrentShop, true).ShowDialog();
        }

        private void WatermarkAdd_Click(object sender, RoutedEventArgs e)
        {
            new AddWatermark(_productBLL.CurrentShop).ShowDialog();
        }

        private void WatermarkDefault_Click(object sender, RoutedEventArgs e)
        {
            new DefaultWatermarkSetting(_productBLL.CurrentShop, true).ShowDialog();
        }

        private void productsControls_PushClick(object sender, RoutedEventArgs e)
        {
            // Pushing from a row link works only in a Global shop and only for a row with a
            // ProductId. The row is taken from the clicked Hyperlink's Tag.
            if (_productBLL.CurrentShop.StoreType == StoreType.Global)
            {
                var data = (sender as Hyperlink).Tag as ShopeeProductSimply;
                if (data.ProductId != null)
                {
                    var s = new CnscPushShopSelect(_productBLL, false, new ShopeeProductSimply[] { data });
                    s.ShowDialog();
                }
                else
                {
                    MessageBoxHelper.ShowMessage("本地产品不支持推送！");
                }
            }
            else
            {
                MessageBoxHelper.ShowMessage("非全球店铺，不支持发布到普通店铺！");
            }
        }
        /// <summary>
        /// Rebuilds ExportSheet as a new collection from the *.xml files directly inside the
        /// template folder, creating the folder if it is missing. Each entry is named after its
        /// file with ".xml" removed, so "Basic.xml" becomes "Basic", and it carries the file's
        /// last-write time as text. Bindings therefore see a replaced collection rather than an
        /// edited one.
        /// </summary>
        public void GetExcelTemplate()
        {
            string path = Path.Combine(AppContext.CurrentShop.PlatformPath, "ExcelTemplates", "Product");
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }

            DirectoryInfo folder = new DirectoryInfo(path);
            FileInfo[] fileSingle = folder.GetFiles("*.xml", SearchOption.TopDirectoryOnly);
            _productBLL.ExportSheet = new System.Collections.ObjectModel.ObservableCollection<ExcelTemplateInfo>();
            foreach (FileInfo file in fileSingle)
            {
                _productBLL.ExportSheet.Add(new ExcelTemplateInfo(file.Name.Replace(".xml", ""), 1, file.LastWriteTime.ToString()));
            }
        }
        private void Template_Click(object sender, RoutedEventArgs e)
        {
            var sheets = new OrderExportBLL().GetSheets_product();
            var path = Path.Combine(AppContext.CurrentShop.PlatformPath, "ExcelTemplates", "Product");
            // The template view lists the *.xml files in the folder and works on the same sheets
            // object that the export below uses.
            var exprotTempView = new ExprotExcelTemplateView(JSON.GTA.API.Contract.ShopType.Shopee, path, "*.xml", sheets, true, false);
            exprotTempView.Owner = Window.GetWindow(this);
            // After the modal view closes, export runs only when something is selected and
            // SaveAndExport was chosen. CheckIsSelect is evaluated first, so with nothing selected
            // its prompt appears however the view was closed.
            exprotTempView.ShowDialog();
            //SaveAndExport:确定并导出
            if (CheckIsSelect() && exprotTempView.btSelect == "SaveAndExport")
            {
                var ids = productsControls.SelectedItems.Cast<ShopeeProductSimply>().ToArray();
                this._productBLL.Excel_fresh(sheets, ids);
            }
            GetExcelTemplate();
        }
        private void ExportExcel2_Click(object sender, RoutedEventArgs e)
        {
            // The clicked toolbar button's Header is the template name. Its XML file is applied to
            // fresh default sheets, and the current selection is exported without a selection
            // check.
            string name = ((ToolButton)sender).Header.ToString();
            var path = Path.Combine(Path.Combine(AppContext.CurrentShop.PlatformPath, "ExcelTemplates", "Product"), name + ".xml");
            var sheets = new OrderExportBLL().GetSheets_product();
            SetTemplate(sheets, path);
            var ids = productsControls.SelectedItems.Cast<ShopeeProductSimply>().ToArray();
            this._productBLL.Excel_fresh(sheets, ids);

        }
        /// <summary>
        /// Applies a saved XML template to the first sheet. The attributes of each Sheet element's
        /// child nodes are read by position: 0 column id, 1 title, 2 tooltip, 3 format, 4 width, 5
        /// and 6 the horizontal and vertical NPOI alignment names, 7 the wrap flag. The Sheet's own
        /// attribute at position 2 gives the row height. Matching columns are marked selected and
        /// other columns keep their state. A missing file leaves the sheets unchanged.
        /// </summary>
        public void SetTemplate(ExportSheet[] sheets, string name)
        {
            if (File.Exists(name))
            {
                XmlDocument docu = new XmlDocument();
                // A null XmlResolver keeps Load from resolving external resources referenced by
                // the document.
                docu.XmlResolver = null;
                docu.Load(name);
                foreach (XmlNode sheetNode in docu.GetElementsByTagName("Sheet"))
                {
                    var rowNode = sheetNode.Attributes;

                    foreach (var item in sheetNode.ChildNodes)
                    {
                        var columnNode = ((XmlNode)item).Attributes;
                        foreach (ExportColumn col in sheets[0].Columns)
                        {
                            // int.Parse, Enum.Parse and bool.Parse throw on malformed attribute
                            // values, and the exception propagates to the caller.
                            if (col.Id == int.Parse(columnNode[0].Value))
                            {
                                col.Title = columnNode[1].Value;
                                col.Tooltip = columnNode[2].Value;
                                col.Format = columnNode[3].Value;
                                col.Width = int.Parse(columnNode[4].Value);
                                col.Height = int.Parse(rowNode[2].Value);
                                col.Alignment = (NPOI.SS.UserModel.HorizontalAlignment)Enum.Parse(typeof(NPOI.SS.UserModel.HorizontalAlignment), columnNode[5].Value);
                                col.VerticalAlignment = (NPOI.SS.UserModel.VerticalAlignment)Enum.Parse(typeof(NPOI.SS.UserModel.VerticalAlignment), columnNode[6].Value);
                                col.WrapText = bool.Parse(columnNode[7].Value);
                                col.IsSelected = true;
                            }
                        }
                    }
                }
            }
        }
        private void BatchAdd_Click(object sender, RoutedEventArgs e)
        {
            if (CheckIsSelect())
            {
                // The watermark dialog returns the chosen image kinds and a template, which are
                // queued with the selected rows for BatchAdd.
                BatchWatermarks selectWindow = new BatchWatermarks(this._productBLL.CurrentShop, new[] { DownLoadWatermark.Detail, DownLoadWatermark.Variation, DownLoadWatermark.SizeChart });
                if (selectWindow.ShowDialog() == true)
                {
                    //获取用户选中的图片

                    TaskEngine.AddTask(new GTATask("添加水印", new Action<DownLoadWatermark[], ShopeeProductSimply[], WatermarlTemplat, GTATask>(this._productBLL.BatchAdd), true, true, selectWindow.SelectedItem, GetSeletctProducts, selectWindow.SelectTemplat));

                }
            }
        }
        private void TemplateTips_Click(object sender, RoutedEventArgs e)
        {
            // Only warns when no template exists; otherwise the click does nothing here.
            if (_productBLL.ExportSheet.Count() == 0)
            {
                MessageBoxHelper.ShowMessage("请先设置表格模板！");
            }
        }

        private void ProductMarks_Click(object sender, RoutedEventArgs e)
        {
            // The clicked element's Tag carries the MarkItem to apply.
            var item = (e.OriginalSource as FrameworkElement).Tag as JSON.GTA.API.Contract.MarkItem;
            OnMark(item);
        }

        /// <summary>
        /// An Empty mark opens the mark management dialog and needs no selection. Every other type
        /// needs a selection and runs on a worker thread. The lambda returns the local result
        /// together with the items, and UpdateMarksCallback receives the outcome.
        /// </summary>
        private void OnMark(JSON.GTA.API.Contract.MarkItem mark)
        {
            if (mark.Type == JSON.GTA.API.Contract.MarkItemType.Empty)
            {
                MarkView.ShowDialog(Window.GetWindow(this), JSON.GTA.API.Contract.MarkType.ProductMark);
                return;
            }

            if (CheckIsSelect())
            {
                _productBLL.IsWait = true;
                _productBLL.WaitMessage = "正在更新标记...";
                ThreadProxy.Execute<ShopeeProductSimply[], JSON.GTA.API.Contract.MarkItem, object[]>((_items, _mark) =>
                {
                    // AddItem applies the parent mark locally and then uploads it. The two-element
                    // array built just before the check is never empty, so the upload always
                    // follows. Product ids whose upload failed are listed in a message.
                    if (_mark.Type == JSON.GTA.API.Contract.MarkItemType.AddItem)
                    {
                        FunctionRecord.Current.Record(GtaFunctions.产品标记);
                        var dicResult = _productBLL.AddMark(_items, new JSON.GTA.API.Contract.MemberMark[] { _mark.Parent.Value });
                        object[] markResult = new object[] { dicResult, _items };
                        //上传服务器失败。ProductIds
                        if (markResult != null && markResult.Any())
                        {
                            var failProduct = _productBLL.AddMarkService(_items, new[] { _mark.Parent.Value });
                            if (failProduct != null && failProduct.Any())
                            {
                                MessageBoxHelper.ShowMessage("部分产品上传添加产品标记信息失败，产品Ids如下:" + string.Join(",", failProduct));
                            }
                        }
                        return markResult;
                    }
                    else if (_mark.Type == JSON.GTA.API.Contract.MarkItemType.DeleteItem)
                    {
                        FunctionRecord.Current.Record(GtaFunctions.产品取消标记);
                        Dictionary<long, IList<JSON.GTA.API.Contract.MemberMark>> updatedMark = new Dictionary<long, IList<JSON.GTA.API.Contract.MemberMark>>();
                        // RemoveMark removes the parent mark locally and fills updatedMark, keyed
                        // by long id, which DeleteMarkService then sends. Ids it reports as failed
                        // are listed.
                        var dicResult = _productBLL.RemoveMark(_items, _mark.Parent.Value, out updatedMark);
                        object[] markResult = new object[] { dicResult, _items };
                        //上传服务器失败。ProductIds
                        if (markResult != null && markResult.Any())
                        {
                            var failProduct = _productBLL.DeleteMarkService(updatedMark);
                            if (failProduct != null && failProduct.Any())
                            {
                                MessageBoxHelper.ShowMessage("部分产品上传取消产品标记信息失败，产品Ids如下:" + string.Join(",", failProduct));
                            }
                        }
                        return markResult;
                    }
                    else if (_mark.Type == JSON.GTA.API.Contract.MarkItemType.DeleteAll)
                    {
                        // DeleteAll clears all marks on the items and sends the removed set
                        // through the same DeleteMarkService path. Any other mark type changes
                        // nothing and returns false with the items.
                        FunctionRecord.Current.Record(GtaFunctions.产品取消类型标记);
                        Dictionary<long, IList<JSON.GTA.API.Contract.MemberMark>> removedResult = new Dictionary<long, IList<JSON.GTA.API.Contract.MemberMark>>();
                        var dicResult = _productBLL.RemoveAllMark(_items, out removedResult);
                        object[] markResult = new object[] { dicResult, _items };
                        //上传服务器失败。ProductIds
                        if (markResult != null && markResult.Any())
                        {
                            var failProduct = _productBLL.DeleteMarkService(removedResult);
                            if (failProduct != null && failProduct.Any())
                            {
                                MessageBoxHelper.ShowMessage("部分产品上传取消产品标记信息失败，产品Ids如下:" + string.Join(",", failProduct));
                            }
                        }
                        return markResult;
                    }
                    else
                        return new object[] { false, _items };
                }, GetSeletctProducts, mark, UpdateMarksCallback);
            }
        }

        /// <summary>
        /// Applies one MemberMark to the selection through ModifyMark on a worker thread, with the
        /// same overlay and callback as the MarkItem overload. No separate upload call is made
        /// here.
        /// </summary>
        private void OnMark(JSON.GTA.API.Contract.MemberMark mark)
        {
            if (CheckIsSelect())
            {
                _productBLL.IsWait = true;
                _productBLL.WaitMessage = "正在更新标记信息...";
                ThreadProxy.Execute<ShopeeProductSimply[], JSON.GTA.API.Contract.MemberMark, object[]>((_items, _mark) =>
                {
                    var dicResult = _productBLL.ModifyMark(_items, _mark);
                    return new object[] { dicResult, _items };

                }, GetSeletctProducts, mark, UpdateMarksCallback);
            }
        }

        /// <summary>
        /// The wait overlay is always cleared. After an error, the message is shown.
        /// </summary>
        private void UpdateMarksCallback(ThreadProxyCallbackResult result)
        {
            _productBLL.IsWait = false;
            if (result.HasError)
            {
                MessageBoxHelper.ShowMessage(result.Error.Message);
                return;
            }

            _productBLL.IsWait = false;
        }

        #region 离线商品操作

        /// <summary>
        /// Guard for the offline grid. Returns true when its SelectedItems pass
        /// IsEmptyAndGreaterThanZero; otherwise it shows a prompt and returns false.
        /// </summary>
        private bool CheckSelectOfflineProduct()
        {
            if (offProductList.SelectedItems.IsEmptyAndGreaterThanZero())
                return true;
            MessageBoxHelper.ShowMessage("请选择要操作的数据！");
            return false;
        }
        /// <summary>
        /// 取消发布
        /// </summary>
        private void CancelRelease_Click(object sender, RoutedEventArgs e)
        {
            FunctionRecord.Current.Record(GtaFunctions.离线产品取消发布选择);
            // After confirmation, every selected scheduled row is cancelled by its Id in one call.
            if (CheckSelectOfflineProduct() && MessageBoxHelper.Confirm("确定取消发布当前选中的产品？"))
                this._productBLL.Cancel(offProductList.SelectedItems.Select(s => s.Id).ToArray());
        }

        /// <summary>
        /// 修改离线发布时间
        /// </summary>
        private void UpdateTime_Click(object sender, RoutedEventArgs e)
        {
            FunctionRecord.Current.Record(GtaFunctions.离线产品修改时间选择);
            if (CheckSelectOfflineProduct() && MessageBoxHelper.Confirm("确定修改当前选中的产品？"))
                updateTime(offProductList.SelectedItems.Select(s => s.Id).ToArray());
        }

        /// <summary>
        /// Shared by the toolbar button and the row link. It shows SelectTimer and, when confirmed,
        /// moves every given task id to the chosen time; cancelling changes nothing.
        /// </summary>
        private void updateTime(params int[] taskIds)
        {
            SelectTimer selectTime = new SelectTimer();
            if (selectTime.ShowDialog() == true)
            {
                this._productBLL.UpdateScheduledTime(selectTime.SelectTime.Value, taskIds);
            }
        }

        /// <summary>
        /// 重新发布
        /// </summary>
        private void RetryRelease_Click(object sender, RoutedEventArgs e)
        {
            FunctionRecord.Current.Record(GtaFunctions.离线产品重新发布选择);
            if (CheckSelectOfflineProduct() && MessageBoxHelper.Confirm("确定重新发布当前选中的产品？"))
            {
                var items = offProductList.SelectedItems;
                // Rows in the Released category are retried at once with DateTime.Now. Rows in the
                // Timer category ask for a new time first. For any other category nothing happens
                // after the confirmation.
                if (this._productBLL.SelectCategory == OfflineCategory.Released && items != null && items.Any())
                {
                    this._productBLL.RetryByTimer(DateTime.Now, items?.Select(s => s.Id).ToArray());
                }

                if (this._productBLL.SelectCategory == OfflineCategory.Timer && items != null && items.Any())
                {
                    SelectTimer selectTime = new SelectTimer();
                    if (selectTime.ShowDialog() == true)
                    {
                        this._productBLL.RetryByTimer(selectTime.SelectTime.Value, items?.Select(s => s.Id).ToArray());
                    }
                }
            }
        }

        #endregion

        /// <summary>
        /// 刷新产品中心列表
        /// </summary>
        private void Refresh_Click(object sender, RoutedEventArgs e)
        {
            FunctionRecord.Current.Record(GtaFunctions.产品中心刷新);
            // Reloads the data for the node currently selected in ProductBLL.
            _productBLL.RefreshData();
        }


        /// <summary>
        /// 定时发布
        /// </summary>
        private void BatchPublishTimer_Click(object sender, RoutedEventArgs e)
        {
            FunctionRecord.Current.Record(GtaFunctions.产品定时发布);
            if (CheckIsSelect())
            {
                // A time is chosen first, then the target shops in CnscPushShopSelect; cancelling
                // either dialog stops the command. OfflinePublish receives the rows, the shops,
                // the start time and the optional IntervalTime.
                SelectTimer selectTime = new SelectTimer();
                if (selectTime.ShowDialog() == true)
                {
                    CnscPushShopSelect selectShop = new CnscPushShopSelect(_productBLL, true, GetSeletctProducts);
                    if (selectShop.ShowDialog() == true)
                    {
                        TaskEngine.AddTask(new GTATask($"{this._productBLL.CurrentShop.Nickname}上传定时发布产品数据",
                            new Action<ShopeeProductSimply[], List<CnscShopInfo>, DateTime, int?, GTATask>(_productBLL.OfflinePublish),
                            true, true, GetSeletctProducts, selectShop.ShopInfos, selectTime.SelectTime.Value, selectTime.IntervalTime));
                    }
                }
            }
        }

        private void offProductList_CancelClick(object sender, RoutedEventArgs e)
        {
            // The Hyperlink's Tag carries the offline row; Cancel receives its single id.
            var data = (sender as Hyperlink).Tag as OfflineProduct;
            if (MessageBoxHelper.Confirm("确定取消发布当前产品？"))
                this._productBLL.Cancel(data.Id);
        }

        private void offProductList_EditTimeClick(object sender, RoutedEventArgs e)
        {
            var data = (sender as Hyperlink).Tag as OfflineProduct;
            updateTime(data.Id);
        }

        private void OfflineSearch_Click(object sender, RoutedEventArgs e)
        {
            _productBLL.RefreshData();
        }

        private void TextBox_KeyDown(object sender, KeyEventArgs e)
        {
            // Enter refreshes only when the text is non-blank. Clearing the box refreshes at once
            // through TextChanged, so typing by itself never starts a query.
            if (e.Key == Key.Return && !string.IsNullOrWhiteSpace(_productBLL.OfflineSearch))
            {
                _productBLL.RefreshData();
            }
        }

        private void TextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            var txt = (TextBox)sender;
            // The text is copied to OfflineSearch on every change, so the next refresh uses it.
            _productBLL.OfflineSearch = txt.Text;
            if (string.IsNullOrWhiteSpace(_productBLL.OfflineSearch))
            {
                _productBLL.RefreshData();
            }
        }

        #region 更新产品货源状态
        private void RefreshProductSupplyState_Click(object sender, RoutedEventArgs e)
        {
            FunctionRecord.Current.Record(GtaFunctions.刷新选中产品货源状态);
            // No selection check is made here; with nothing selected, an empty array is queued.
            TaskEngine.AddTask(new GTATask("执行刷新货源状态...", new Action<ShopeeProductSimply[], GTATask>(this._productBLL.RefreshProductSupplyState), true, false, GetSeletctProducts));
        }
        #endregion


        #region 一键美化,翻译,编辑图片
        /// <summary>
        /// Beautify flow. The selection is snapshotted, the image kinds are chosen, and the
        /// selected images are collected and uploaded on a worker thread. The PrettyPictures dialog
        /// then runs synchronously on the UI thread, and its results are written back into each
        /// product and saved.
        /// </summary>
        private void BatchPrettyPicturesAllImage_Click(object sender, RoutedEventArgs e)
        {
            if (CheckIsSelect())
            {
                var selectWindow = new DownloadImages(new[] { DownLoadWatermark.Detail, DownLoadWatermark.Variation, DownLoadWatermark.SizeChart }, DownloadImagesType.PrettyPictures);
                selectWindow._DetermineConvert("确定");
                selectWindow._CoveredProductMapConvert("取消");
                // Taken before the dialog opens, so selection changes made while it is open do not
                // affect the run.
                var products = GetSeletctProducts;
                if (selectWindow.ShowDialog() == true)
                {
                    _productBLL.IsWait = true;
                    _productBLL.WaitMessage = "正在一键美图....";
                    ThreadProxy.Execute(() =>
                    {
                        var imgUrls = new List<string>();
                        var WillPrettyPicturesProducts = new List<ShopeeProduct>();
                        foreach (var v in products)
                        {
                            var pro = _productBLL.QureyLocalProductById(v.ProLocalId);
                            WillPrettyPicturesProducts.Add(pro);
                            // For each product, the URIs of the chosen image kinds are collected
                            // through ProductImagesRelayCommand.
                            imgUrls.AddRange(ProductImagesRelayCommand(selectWindow, pro));
                        }

                        if (imgUrls.IsEmptyAndGreaterThanZero())
                        {
                            // UploadImage returns a map from each original URI to its uploaded
                            // URL. The dialog works on the uploaded URLs, and each original URI is
                            // later looked up in this map.
                            var Images = _productBLL.UploadImage(_productBLL.CurrentShop, imgUrls);
                            List<ImagesData> imagesDatas = new List<ImagesData>();
                            // Dispatcher.Invoke blocks until the dialog closes, so imagesDatas is
                            // filled, or left empty on cancel, before the code below reads it.
                            System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
                            {
                                PrettyPictures pictures = new PrettyPictures(Images.Select(o => o.Value).ToArray());
                                if (pictures.ShowDialog() == true)
                                {
                                    imagesDatas = pictures.Data;
                                }
                            }));
                            if (imagesDatas.IsEmptyAndGreaterThanZero())
                            {
                                int total = WillPrettyPicturesProducts.Count();
                                int success = 0;
                                int fail = 0;
                                foreach (var product in WillPrettyPicturesProducts)
                                {
                                    // Replacement rule: an image is replaced only when imagesDatas
                                    // has a CurrentIm entry whose InitialImagesUrl equals the
                                    // image's uploaded URL and whose TranslatedImagesUrl is not
                                    // blank. For example, a uploaded as A with an entry A → A2
                                    // sets ImageUri to A2; otherwise a stays as it is.
                                    if (selectWindow.SelectedItem.Contains(DownLoadWatermark.Detail) && product.Images.IsEmptyAndGreaterThanZero())
                                    {
                                        foreach (var item in product.Images)
                                        {
                                            if (!string.IsNullOrWhiteSpace(item?.ImageUri))
                                            {
                                                //1、找到初始地址对应的图片信息
                                                //2、在找到对应的初始地址
                                                //3、在残后店铺中的地址。
                                                if (!string.IsNullOrWhiteSpace(imagesDatas.FirstOrDefault(o => o.InitialImagesUrl == Images[item.ImageUri] && o.Type == ImagesDataType.CurrentIm)?.TranslatedImagesUrl))
                                                {
                                                    item.ImageUri = imagesDatas.FirstOrDefault(o => o.InitialImagesUrl == Images[item.ImageUri] && o.Type == ImagesDataType.CurrentIm).TranslatedImagesUrl;
                                                }
                                            }
                                        }
                                    }
                                    // For the main-image kind, only the first non-blank image is
                                    // considered. When it has no processed result, the loop stops
                                    // without changing anything.
                                    if (selectWindow.SelectedItem.Contains(DownLoadWatermark.Image) && product.Images.IsEmptyAndGreaterThanZero())
                                    {
                                        foreach (var item in product.Images)
                                        {
                                            if (!string.IsNullOrWhiteSpace(item?.ImageUri))
                                            {
                                                if (string.IsNullOrWhiteSpace(imagesDatas.FirstOrDefault(o => o.InitialImagesUrl == Images[item.ImageUri] && o.Type == ImagesDataType.CurrentIm)?.TranslatedImagesUrl))
                                                {
                                                    break;
                                                }
                                                item.ImageUri = imagesDatas.FirstOrDefault(o => o.InitialImagesUrl == Images[item.ImageUri] && o.Type == ImagesDataType.CurrentIm).TranslatedImagesUrl;
                                                break;
                                            }
                                        }
                                    }
                                    //规格只有一个图片
                                    if (selectWindow.SelectedItem.Contains(DownLoadWatermark.Variation) && product.VariationAttr.IsEmptyAndGreaterThanZero())
                                    {
                                        foreach (var attr in product.VariationAttr)
                                        {
                                            if (attr.Values.IsEmptyAndGreaterThanZero())
                                            {
                                                foreach (var item in attr.Values)
                                                {
                                                    if (!string.IsNullOrWhiteSpace(item.CustomImage?.ImageUri))
                                                    {
                                                        if (!string.IsNullOrWhiteSpace(imagesDatas.FirstOrDefault(o => o.InitialImagesUrl == Images[item.CustomImage.ImageUri] && o.Type == ImagesDataType.CurrentIm)?.TranslatedImagesUrl))
                                                        {
                                                            item.CustomImage.ImageUri = imagesDatas.FirstOrDefault(o => o.InitialImagesUrl == Images[item.CustomImage.ImageUri] && o.Type == ImagesDataType.CurrentIm).TranslatedImagesUrl;
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }

                                    if (selectWindow.SelectedItem.Contains(DownLoadWatermark.SizeChart) && !string.IsNullOrWhiteSpace(product.SizeChart))
                                    {
                                        if (!string.IsNullOrWhiteSpace(imagesDatas.FirstOrDefault(o => o.InitialImagesUrl == Images[product.SizeChart] && o.Type == ImagesDataType.CurrentIm)?.TranslatedImagesUrl))
                                        {
                                            product.SizeChart = imagesDatas.FirstOrDefault(o => o.InitialImagesUrl == Images[product.SizeChart] && o.Type == ImagesDataType.CurrentIm).TranslatedImagesUrl;
                                        }
                                    }
                                    // EnsureLocalLatest saves the changed product, and its result
                                    // is counted as a success or a failure.
                                    if (_productBLL.EnsureLocalLatest(product, true, true))
                                    {
                                        success++;
                                    }
                                    else
                                    {
                                        fail++;
                                    }
                                }

                                // The summary is delivered by throwing it, so the completion
                                // callback shows it through result.Error.Message. Cancelling the
                                // dialog and having no images are reported in the same way.
                                throw new Exception(string.Format(Lang.Task_CaptuerPretty, _productBLL.CurrentShop.Nickname, total, success, fail));
                            }
                            else
                            {
                                throw new Exception(Lang.Alerat_Cancel);
                            }
                        }
                        else
                        {
                            throw new Exception(Lang.TranslationImgEmpty);
                        }
                    }, (result) =>
                        {
                            // The callback clears the wait overlay and shows whatever message the
                            // worker threw.
                            _productBLL.IsWait = false;
                            _productBLL.WaitMessage = "";
                            if (result.HasError)
                            {
                                MessageBoxHelper.ShowMessage(result.Error.Message);
                            }
                        });
                }
            }
        }

        #region 单产品一键美化，一键翻译，一键编辑图片
        /// <summary>
        /// Collects URIs for the kinds in relayCommand.SelectedItem, in the order detail, main,
        /// variation, size chart. Detail takes every non-blank image, main only the first non-blank
        /// one, variation each value's CustomImage and size chart the single SizeChart. The same
        /// URI can appear twice, for example when both detail and main are chosen. Null image
        /// entries are skipped.
        /// </summary>
        private List<string> ProductImagesRelayCommand(DownloadImages relayCommand, ShopeeProduct product)
        {
            List<string> strs = new List<string>();
            if (relayCommand.SelectedItem.Contains(DownLoadWatermark.Detail) && product.Images.IsEmptyAndGreaterThanZero())
            {
                foreach (var item in product.Images)
                {
                    if (!string.IsNullOrWhiteSpace(item?.ImageUri))
                    {
                        strs.Add(item.ImageUri);
                    }
                }
            }

            if (relayCommand.SelectedItem.Contains(DownLoadWatermark.Image) && product.Images.IsEmptyAndGreaterThanZero())
            {
                foreach (var item in product.Images)
                {
                    if (!string.IsNullOrWhiteSpace(item?.ImageUri))
                    {
                        strs.Add(item.ImageUri);
                        break;
                    }
                }
            }

            if (relayCommand.SelectedItem.Contains(DownLoadWatermark.Variation) && product.VariationAttr.IsEmptyAndGreaterThanZero())
            {
                foreach (var aatr in product.VariationAttr)
                {
                    if (aatr.Values.IsEmptyAndGreaterThanZero())
                    {
                        foreach (var item in aatr.Values)
                        {
                            if (!string.IsNullOrWhiteSpace(item.CustomImage?.ImageUri))
                            {
                                strs.Add(item.CustomImage.ImageUri);
                            }
                        }
                    }
                }
            }

            if (relayCommand.SelectedItem.Contains(DownLoadWatermark.SizeChart) && !string.IsNullOrWhiteSpace(product.SizeChart))
            {
                strs.Add(product.SizeChart);
            }

            return strs;
        }
        #endregion

        /// <summary>
        /// Translate flow with the same steps as beautify. The uploaded URLs are offered under
        /// LanguagesEnum.zh to SelectTranslateImages, whose callback applies the results and saves
        /// each product.
        /// </summary>
        private void BatchTranslationAllImage_Click(object sender, RoutedEventArgs e)//一键翻译
        {
            if (CheckIsSelect())
            {
                var selectWindow = new DownloadImages(new[] { DownLoadWatermark.Detail, DownLoadWatermark.Variation, DownLoadWatermark.SizeChart }, DownloadImagesType.Translate);
                selectWindow._DetermineConvert("确定");
                selectWindow._CoveredProductMapConvert("取消");
                var products = GetSeletctProducts;
                if (selectWindow.ShowDialog() == true)
                {
                    _productBLL.IsWait = true;
                    _productBLL.WaitMessage = "正在翻译图片....";
                    ThreadProxy.Execute(() =>
                    {
                        var imgUrls = new List<string>();
                        var WillTranslationAllImageProducts = new List<ShopeeProduct>();
                        foreach (var v in products)
                        {
                            var pro = _productBLL.QureyLocalProductById(v.ProLocalId);
                            WillTranslationAllImageProducts.Add(pro);
                            imgUrls.AddRange(ProductImagesRelayCommand(selectWindow, pro));
                        }
                        if (imgUrls.IsEmptyAndGreaterThanZero())
                        {
                            var Images = _productBLL.UploadImage(_productBLL.CurrentShop, imgUrls);
                            var dicLanguage = new Dictionary<LanguagesEnum, string[]>();
                            dicLanguage.Add(LanguagesEnum.zh, Images.Select(i => i.Value).ToArray());
                            int total = WillTranslationAllImageProducts.Count();
                            int success = 0;
                            int fail = 0;
                            System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
                            {
                                // The callback passed to SelectTranslateImages updates the success
                                // and fail counters that the summary below reads after Invoke
                                // returns. A true dialog result also calls AppContext.ReadData.
                                SelectTranslateImages select = new SelectTranslateImages(dicLanguage, JSON.GTA.API.Contract.ShopType.Shopee, (datas) =>
                                {
                                    var imagesDatas = datas;
                                    foreach (var product in WillTranslationAllImageProducts)
                                    {
                                        if (selectWindow.SelectedItem.Contains(DownLoadWatermark.Detail) && product.Images.IsEmptyAndGreaterThanZero())
                                        {
                                            foreach (var item in product.Images)
                                            {
                                                if (!string.IsNullOrWhiteSpace(item?.ImageUri))
                                                {
                                                    //1、找到初始地址对应的图片信息
                                                    //2、在找到对应的初始地址
                                                    //3、在残后店铺中的地址。
                                                    if (!string.IsNullOrWhiteSpace(imagesDatas.FirstOrDefault(o => o.InitialImagesUrl == Images[item.ImageUri] && o.Type == ImagesDataType.CurrentIm)?.TranslatedImagesUrl))
                                                    {
                                                        item.ImageUri = imagesDatas.FirstOrDefault(o => o.InitialImagesUrl == Images[item.ImageUri] && o.Type == ImagesDataType.CurrentIm).TranslatedImagesUrl;
                                                    }
                                                }
                                            }
                                        }
                                        if (selectWindow.SelectedItem.Contains(DownLoadWatermark.Image) && product.Images.IsEmptyAndGreaterThanZero())
                                        {
                                            foreach (var item in product.Images)
                                            {
                                                if (!string.IsNullOrWhiteSpace(item?.ImageUri))
                                                {
                                                    if (string.IsNullOrWhiteSpace(imagesDatas.FirstOrDefault(o => o.InitialImagesUrl == Images[item.ImageUri] && o.Type == ImagesDataType.CurrentIm)?.TranslatedImagesUrl))
                                                    {
                                                        break;
                                                    }
                                                    item.ImageUri = imagesDatas.FirstOrDefault(o => o.InitialImagesUrl == Images[item.ImageUri] && o.Type == ImagesDataType.CurrentIm).TranslatedImagesUrl;
                                                    break;
                                                }
                                            }
                                        }
                                        //规格只有一个图片
                                        if (selectWindow.SelectedItem.Contains(DownLoadWatermark.Variation) && product.VariationAttr.IsEmptyAndGreaterThanZero())
                                        {
                                            foreach (var attr in product.VariationAttr)
                                            {
                                                if (attr.Values.IsEmptyAndGreaterThanZero())
                                                {
                                                    foreach (var item in attr.Values)
                                                    {
                                                        if (!string.IsNullOrWhiteSpace(item.CustomImage?.ImageUri))
                                                        {
                                                            if (!string.IsNullOrWhiteSpace(imagesDatas.FirstOrDefault(o => o.InitialImagesUrl == Images[item.CustomImage.ImageUri] && o.Type == ImagesDataType.CurrentIm)?.TranslatedImagesUrl))
                                                            {
                                                                item.CustomImage.ImageUri = imagesDatas.FirstOrDefault(o => o.InitialImagesUrl == Images[item.CustomImage.ImageUri] && o.Type == ImagesDataType.CurrentIm).TranslatedImagesUrl;
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }

                                        if (selectWindow.SelectedItem.Contains(DownLoadWatermark.SizeChart) && !string.IsNullOrWhiteSpace(product.SizeChart))
                                        {
                                            if (!string.IsNullOrWhiteSpace(imagesDatas.FirstOrDefault(o => o.InitialImagesUrl == Images[product.SizeChart] && o.Type == ImagesDataType.CurrentIm)?.TranslatedImagesUrl))
                                            {
                                                product.SizeChart = imagesDatas.FirstOrDefault(o => o.InitialImagesUrl == Images[product.SizeChart] && o.Type == ImagesDataType.CurrentIm).TranslatedImagesUrl;
                                            }
                                        }
                                        if (_productBLL.EnsureLocalLatest(product, true, true))
                                        {
                                            success++;
                                        }
                                        else
                                        {
                                            fail++;
                                        }
                                    }
                                });
                                if (select.ShowDialog() == true)
                                {
                                    AppContext.ReadData();
                                }

                            }));

                            // The summary is delivered by throwing, as in the beautify flow.
                            throw new Exception(string.Format(Lang.Task_CaptuerTranslation, _productBLL.CurrentShop.Nickname, total, success, fail));
                        }
                        else
                        {
                            throw new Exception(Lang.TranslationImgEmpty);
                        }
                    }, (result) =>
                    {
                        _productBLL.IsWait = false;
                        _productBLL.WaitMessage = "";
                        if (result.HasError)
                        {
                            MessageBoxHelper.ShowMessage(result.Error.Message);
                        }
                    });
                }
            }
        }


        /// <summary>
        /// Edit flow. URIs are collected as in the other flows and de-duplicated into
        /// EditImageInfoModel entries, all initially unselected, and BatchEditImage runs on the UI
        /// thread. Its ImgResult maps each original URI to its edited URL and is applied directly
        /// by key.
        /// </summary>
        private void BatchCompileAllImage_Click(object sender, RoutedEventArgs e)
        {
            if (CheckIsSelect())
            {
                var selectWindow = new DownloadImages(new[] { DownLoadWatermark.Detail, DownLoadWatermark.Variation, DownLoadWatermark.SizeChart }, DownloadImagesType.Editor);
                selectWindow._DetermineConvert("确定");
                selectWindow._CoveredProductMapConvert("取消");
                var products = GetSeletctProducts;
                if (selectWindow.ShowDialog() == true)
                {
                    _productBLL.IsWait = true;
                    _productBLL.WaitMessage = "正在编辑图片....";
                    ThreadProxy.Execute(() =>
                    {
                        var imgUrls = new List<string>();
                        var WillAllImageProducts = new List<ShopeeProduct>();
                        foreach (var v in products)
                        {
                            var pro = _productBLL.QureyLocalProductById(v.ProLocalId);
                            WillAllImageProducts.Add(pro);
                            imgUrls.AddRange(ProductImagesRelayCommand(selectWindow, pro));
                        }



                        if (imgUrls.IsEmptyAndGreaterThanZero())
                        {
                            int total = WillAllImageProducts.Count();
                            int success = 0;
                            int fail = 0;
                            List<EditImageInfoModel> imagesUrls = new List<EditImageInfoModel>();
                            foreach (var item in imgUrls)
                            {

                                bool isSelected = false;
                                // Duplicates are dropped by ImageUrl, so a URI collected for both
                                // detail and main is edited only once.
                                if (!string.IsNullOrWhiteSpace(item) && !imagesUrls.Contains(y => y.ImageUrl == item))
                                {
                                    imagesUrls.Add(new EditImageInfoModel(item, isSelected));
                                }

                            }

                            Dictionary<string, string> relust = new Dictionary<string, string>();
                            System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
                            {
                                BatchEditImage editImage = new BatchEditImage(imagesUrls, true);
                                if (editImage.ShowDialog() == true)
                                {
                                    relust = editImage.ImgResult;
                                }
                            }));
                            // Each collected original URI is looked up directly in the result map,
                            // so each one needs a key there; a missing key throws and is reported
                            // by the callback.
                            if (relust.IsEmptyAndGreaterThanZero())
                            {
                                foreach (var product in WillAllImageProducts)
                                {
                                    if (selectWindow.SelectedItem.Contains(DownLoadWatermark.Detail) && product.Images.IsEmptyAndGreaterThanZero())
                                    {
                                        foreach (var item in product.Images)
                                        {
                                            if (!string.IsNullOrWhiteSpace(item?.ImageUri))
                                            {
                                                item.ImageUri = relust[item.ImageUri];
                                            }
                                        }
                                    }
                                    if (selectWindow.SelectedItem.Contains(DownLoadWatermark.Image) && product.Images.IsEmptyAndGreaterThanZero())
                                    {
                                        foreach (var item in product.Images)
                                        {
                                            if (!string.IsNullOrWhiteSpace(item?.ImageUri))
                                            {
                                                item.ImageUri = relust[item.ImageUri];
                                                break;
                                            }
                                        }
                                    }
                                    //规格只有一个图片
                                    if (selectWindow.SelectedItem.Contains(DownLoadWatermark.Variation) && product.VariationAttr.IsEmptyAndGreaterThanZero())
                                    {
                                        foreach (var attr in product.VariationAttr)
                                        {
                                            if (attr.Values.IsEmptyAndGreaterThanZero())
                                            {
                                                foreach (var item in attr.Values)
                                                {
                                                    if (!string.IsNullOrWhiteSpace(item.CustomImage?.ImageUri))
                                                    {
                                                        item.CustomImage.ImageUri = relust[item.CustomImage.ImageUri];
                                                    }
                                                }
                                            }
                                        }
                                    }

                                    if (selectWindow.SelectedItem.Contains(DownLoadWatermark.SizeChart) && !string.IsNullOrWhiteSpace(product.SizeChart))
                                    {
                                        product.SizeChart = relust[product.SizeChart];
                                    }
                                    if (_productBLL.EnsureLocalLatest(product, true, true))
                                    {
                                        success++;
                                    }
                                    else
                                    {
                                        fail++;
                                    }
                                }

                                throw new Exception(string.Format(Lang.Task_CaptuerEditor, _productBLL.CurrentShop.Nickname, total, success, fail));
                            }
                            else
                            {
                                throw new Exception(Lang.Alerat_Cancel);
                            }
                        }
                        else
                        {
                            throw new Exception(Lang.ImgisEmpty);
                        }
                    }, (result) =>
                    {
                        _productBLL.IsWait = false;
                        _productBLL.WaitMessage = "";
                        if (result.HasError)
                        {
                            MessageBoxHelper.ShowMessage(result.Error.Message);
                        }
                    });
                }
            }
        }
        #endregion

        #region 产品中心一键翻译--只翻译文本，不翻译图片
        /// <summary>
        /// Text-only translation task. Each selected product is reloaded, translated from English
        /// into the language chosen from the shop's CountryCode, saved and counted. TW maps to
        /// zh_TW, TH to th, VN to vi, ID to id and any other code to zh; a VN shop, for example,
        /// translates en → vi. The final counts go into the task message rather than an exception.
        /// </summary>
        public void BatchTranslateProducts(ShopeeProductSimply[] shopeeProductSimplies, GTATask task)
        {
            var total = shopeeProductSimplies.Count();
            int success = 0;
            int fail = 0;


            foreach (var pro in shopeeProductSimplies)
            {
                var product = _productBLL.QureyLocalProductById(pro.ProLocalId);
                var language = LanguagesEnum.zh;
                if (_productBLL.CountryCode == "TW")
                {
                    language = LanguagesEnum.zh_TW;
                }
                else if (_productBLL.CountryCode == "TH")
                {
                    language = LanguagesEnum.th;
                }
                else if (_productBLL.CountryCode == "VN")
                {
                    language = LanguagesEnum.vi;
                }
                else if (_productBLL.CountryCode == "ID")
                {
                    language = LanguagesEnum.id;
                }
                new JSON.GTA.BLL.TranslatorBLL().Translate(product, LanguagesEnum.en, language);
                if (_productBLL.EnsureLocalLatest(product, true, true))
                {
                    success++;
                }
                else
                {
                    fail++;
                }
            }



            //最终任务的结果
            task.Message = string.Format(Lang.Task_CaptuerTranslationProduct, _productBLL.CurrentShop.Nickname, total, success, fail);



        }
        private void BatchTranslationAllText_Click(object sender, RoutedEventArgs e)//一键翻译
        {
            if (CheckIsSelect())
            {
                // Queues BatchTranslateProducts for the selected rows as a background task.
                TaskEngine.AddTask(new GTATask(Lang._ProTaskBatchTranslate, new Action<ShopeeProductSimply[], GTATask>(BatchTranslateProducts), true, true, GetSeletctProducts));
            }
        }
        #endregion

        #endregion
    }
}
