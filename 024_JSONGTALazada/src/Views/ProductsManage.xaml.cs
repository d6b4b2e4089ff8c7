/*
 * Drives the Lazada product management page, where every button and menu works on the products
 * selected in the list or on the current shop. Each action goes through one per-shop ProductBLL,
 * which is also the page's data context. Long work is handed either to TaskEngine as a GTATask or
 * to ThreadProxy.Execute, which pairs a worker with a callback. Before that work starts, the
 * page's IsWaiting and WaitMessage are set, and the callback clears them and shows any error text.
 * The three one-click image actions collect image URLs, run a dialog on the UI thread and write
 * the new URLs back into each product. They report their outcome by throwing a summary that the
 * callback shows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.Windows.Controls;
using JSON.GTA.Lazada.CustomControls;
using JSON.GTA.Lazada.BatchEdit;
using JSON.GTA.Lazada.Entity;
using JSON.GTA.Controls;

using JSON.GTA.Lazada.BLL;
using JSON.GTA.Lazada.ViewModel;
using System.Windows;
using JSON.GTA.API.Contract;
using JSON.GTA.Utilities;
using System.Windows.Input;
using JSON.GTA.ControlLibrary;
using JSON.GTA.CaptureData;
using GTA.Collect.Model.CollectBox;
using JSON.GTA.CaptureData.CaptureDelegate;
using JSON.GTA.Entity;
using JSON.GTA.BLL;
using JSON.GTA.PMS;
using System.Data;
using JSON.GTA.PMS.View;
using JSON.GTA.BasicLibrary;
using JSON.GTA.ControlLibrary.Watermark;
using JSON.GTA.WatermarkTemplate;
using JSON.GTA.Tasks;
using System.Windows.Controls.Primitives;
using HtmlAgilityPack;
using System.Web;
using JSON.GTA.ControlLibrary.MelroDex;
using OnlineShop = JSON.GTA.Entity.OnlineShop;

namespace JSON.GTA.Lazada.Views
{
    /// <summary>
    /// ProductsManage.xaml 的交互逻辑
    /// </summary>
    public partial class ProductsManage : Page
    {
        /// <summary>
        /// Per-shop business object built in the constructor and also set as DataContext.
        /// Downloads, search, marks, deletes, image edits and exports all go through it, and its
        /// IsWaiting and WaitMessage are set around background work.
        /// </summary>
        private ProductBLL _productBLL;
        /// <summary>
        /// 客户端导入
        /// </summary>
        private ViewModel.ProductImport ProductImport;
        /// <summary>
        /// 异常提示
        /// </summary>
        private static List<OnlineShop> TipOver = new System.Collections.Generic.List<OnlineShop>();
        
        /// <summary>
        /// 
        /// </summary>
        /// <param name="currentShop"></param>
        public ProductsManage(JSON.GTA.Entity.OnlineShop currentShop)
        {
            InitializeComponent();
            
            // A single chained assignment makes the BLL both the page's binding source and the
            // field the handlers use, so bindings and code always point at the same object.
            DataContext = this._productBLL = ProductBLL.CreateInstance(currentShop);
            // Startup work is deferred to Loaded so that it runs once the page is shown, not
            // during construction.
            this.Loaded += ProductsManage_Loaded;
            // Built from the same shop passed to the BLL, so captured or imported products land in
            // the shop the page displays.
            this.ProductImport = new ViewModel.ProductImport(currentShop);

            // When the BLL raises Refresh, the product list control re-reads its data.
            _productBLL.Refresh += _viewModel_Refresh;
            // The key hook is process-wide, and the handler checks the tab so the page reacts only
            // to key events aimed at the Lazada product tab. It is added when the page loads and
            // removed when it unloads.
            this.Unloaded += ProductsManage_Unloaded;
        }

        /// <summary>
        /// Runs for every key-hook event in the process. Events from other tabs return at once, and
        /// only senders carrying a MarkItem reach the marking code.
        /// </summary>
        void Current_KeyHookSpecialEvent(GTAKeyHookNode sender, System.Windows.Input.KeyEventArgs e)
        {
            if (sender.GTATab != GTAWindowTab.Lazada_Products)
            {
                return;
            }
  
            // Any other sender type fails the cast to null and the event is ignored.
            var markItem = sender.Sender as GTA.API.Contract.MarkItem;
            if (markItem != null)
            {
                // A plain Mark item goes to the MemberMark overload with its Value and is applied
                // directly. All other item types go to the MarkItem overload, which branches on
                // AddMark, Add, Remove and RemoveAll.
                if (markItem.Type == GTA.API.Contract.MarkItemType.Mark)
                {
                    this.OnMark(markItem.Value);
                }
                else
                {
                    this.OnMark(markItem);
                }
            }            
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ProductsManage_Loaded(object sender, RoutedEventArgs e)
        {
            // Removing before adding keeps exactly one subscription even when Loaded fires more
            // than once, for example after the page is unloaded and shown again.
            KeyHookBLL.Current.KeyHookSpecialEvent -= Current_KeyHookSpecialEvent;
            KeyHookBLL.Current.KeyHookSpecialEvent += Current_KeyHookSpecialEvent;
            // LoadDatas may end in a download prompt. DefaultCallback only reports an error and
            // leaves the wait state alone.
            ThreadProxy.Execute(LoadDatas, DefaultCallback);
            //加载刷新产品
            ThreadProxy.Execute(_productBLL.RefreshProduct);
        }
        private void ProductsManage_Unloaded(object sender, RoutedEventArgs e)
        {
            KeyHookBLL.Current.KeyHookSpecialEvent -= Current_KeyHookSpecialEvent;
        }
        /// <summary>
        /// Offers a first download only when the BLL has no products and the current shop is not in
        /// TipOver.
        /// </summary>
        private void LoadDatas()
        {
            // A loaded, non-empty list means products are already present, so no prompt is needed.
            if (this._productBLL.Datas != null && this._productBLL.Datas.Count > 0)
            {
                return;
            }
            if (TipOver.Contains(AppContext.CurrentShop))
            {
                return;
            }
            // The dialog has three outcomes. Only a true result starts the download, and both No
            // and Cancel leave the list as it is.
            var IsNeedSynchro = MessageBoxHelper.ConfirmYesNoCancel(Lang.IsNeedSynchroProductMessage);
            if (IsNeedSynchro == true)
            {
                // Reuses the toolbar handler with a null event argument, so the user then also
                // gets the update-local-data question.
                DownloadProducts_Click(this, null);
            }
        }

        /// <summary>
        /// 获取异步操作结果
        /// </summary>
        /// <param name="result"></param>
        private void DefaultCallback(ThreadProxyCallbackResult result)
        {
            // Used for LoadDatas. Unlike DefaultCallBack, it does not reset IsWaiting or
            // WaitMessage.
            if (result.HasError)
            {
                MessageBoxHelper.ShowMessage(result.Error.Message);
            }
        }
        /// <summary>
        /// 判断是否有选择产品
        /// </summary>
        /// <returns></returns>
        private bool CheckIsSelect()
        {
            if (this.productsControls.OwnerListView.SelectedItems.Count <= 0)
            {
                MessageBoxHelper.ShowMessage("请选择需要操作的产品！");
                return false;
            }
            return true;
        }

        /// <summary>
        /// 获取选中的多个产品
        /// </summary>
        private LazadaProductSimply[] GetSeletctProducts
        {
            get
            {
                // Builds a new array from the current ListView selection on every read. Callers
                // that read it twice, such as BatchPublish for the count and again for the task,
                // get two separate arrays. Cast throws if a selected item is not a
                // LazadaProductSimply.
                return this.productsControls.OwnerListView.SelectedItems.Cast<LazadaProductSimply>().ToArray();
            }
        }

        /// <summary>
        /// Products列表被选定
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void productsControls_SelectedLocalIdChanged(object sender, EventArgs e)
        {
            // Keeps the detail control in step with the list by passing it the selected product's
            // local id.
            productControl.LocalId = productsControls.SelectedLocalId;
        }

        /// <summary>
        /// 产品列表双击
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void productList_ItemDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // The double-clicked element's DataContext is the row's item. Only LazadaProductSimply
            // rows open the editor.
            var control = sender as Control;
            if (control.DataContext is LazadaProductSimply)
            {
                var product = control.DataContext as LazadaProductSimply;
                // The false flag with the product's local id opens an existing product, while
                // AddProduct uses true with id 0 for a new one. Show is non-modal.
                var page = new EditProduct(false, product.ProLocalId);
                page.Show();
                // Marks the event handled so that it does not keep routing after the editor opens.
                e.Handled = true;
            }
        }

        /// <summary>
        /// 刷新列表
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void _viewModel_Refresh(object sender, EventArgs e)
        {
            productsControls.Refresh();
        }

        /// <summary>
        /// 产品列表筛选
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void productList_Filter(object sender, FilterEventArgs e)
        {
            // Each item from the CollectionViewSource is accepted or hidden by ProductBLL.Filter,
            // so the BLL decides what the search and filter state shows.
            e.Accepted = _productBLL.Filter(e.Item);
        }

        #region 产品下载

        /// <summary>
        /// 刷新产品
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DownloadProducts_Click(object sender, RoutedEventArgs e)
        {
            // Records usage under this button's function id. The calls to
            // FunctionRecord.Current.Record elsewhere do the same with their own ids.
            FunctionRecord.Current.Record(GtaFunctions.Lazada101001);
            // A two-way question, so answering No still downloads and only passes false as the
            // update flag to DownloadProduct.
            bool Update = MessageBoxHelper.ConfirmYesNo("同步产品提示", "是否更新本地产品数据");
            _productBLL.DownloadProduct(Update);
        }

        /// <summary>
        /// 刷新选中产品
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DownloadSelectProducts_Click(object sender, RoutedEventArgs e)
        {
            FunctionRecord.Current.Record(GtaFunctions.Lazada101002);
            if (CheckIsSelect() == false)
            {
                return;
            }

            // Downloading overwrites the selected local products, so the user must confirm first.
            if (MessageBoxHelper.ConfirmYesNo("是否下载选中产品，并覆盖！") == false)
            {
                return;
            }
            //启动刷新产品任务
            TaskEngine.AddTask(new GTATask("同步选择的产品", new Action<LazadaProductSimply[], JSON.GTA.Tasks.GTATask>(_productBLL.DownloadSelectProductByProSimply), true, true, GetSeletctProducts));
        }

        /// <summary>
        /// 下载ProductIds
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DownloadByProductIds_Click(object sender, RoutedEventArgs e)
        {
            FunctionRecord.Current.Record(GtaFunctions.Lazada101016);
            DwonLoadByProductIds();
        }
        /// <summary>
        /// 输入ProductIds到下载
        /// </summary>
        private void DwonLoadByProductIds()
        {
            string TaskStr = string.Empty;            
            // The input text is filled through ref. Nothing happens when the dialog returns false.
            if (InputDialog.ShowInputDialog("请输入您要同步的产品Id(多个请换行)", true, ref TaskStr))
            {
                // Splitting on both CR and LF and dropping empty entries keeps a Windows line
                // break from producing blank items. For example, "123\r\n\r\nabc\r\n0" gives
                // "123", "abc" and "0".
                string[] TaskArr = TaskStr.Split(new char[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
                List<long> ProductIds = new List<long>();
                foreach (var Str in TaskArr)
                {
                    long ProductId = -1;
                    // Only positive values that parse as long are kept. In the example, 123 is
                    // kept, "abc" fails to parse and 0 fails the > 0 test. long.TryParse with
                    // default styles accepts leading and trailing spaces, and duplicates are not
                    // removed.
                    if (long.TryParse(Str, out ProductId) && ProductId > 0)
                    {
                        ProductIds.Add(ProductId);
                    }
                }
                // The task is queued only when at least one valid id survives. Otherwise the user
                // is asked for correct ids.
                if (ProductIds.Count > 0)
                {
                    TaskEngine.AddTask(new GTATask("同步指定的产品", new Action<long[], JSON.GTA.Tasks.GTATask>(_productBLL.DownloadByProductIds), true, true, ProductIds.ToArray()));
                }
                else
                {
                    MessageBoxHelper.ShowMessage("请输入正确的产品Id");
                }
            }
        }
        #endregion

        #region 编辑按钮

        /// <summary>
        /// 添加产品
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void AddProduct_Click(object sender, RoutedEventArgs e)
        {
            FunctionRecord.Current.Record(GtaFunctions.Lazada101003);
            // The true flag with id 0 opens the editor for a new product. The window is shown
            // non-modally and brought to the front.
            var window = new EditProduct(true, 0);
            window.Show();
            window.Activate();
        }

        #region 批量编辑

        /// <summary>
        /// 批量发布
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BatchPublish_Click(object sender, RoutedEventArgs e)
        {
            FunctionRecord.Current.Record(GtaFunctions.Lazada101004);
            if (this.CheckIsSelect() == false)
            {
                return;
            }

            //判断是否发布
            if (MessageBoxHelper.ConfirmYesNo(string.Format("确定发布选中的{0}个产品？", GetSeletctProducts.Count())) == false)
            {
                return;
            }
            // The task name is built from the shop nickname and the selection count. The batch
            // release runs on a fresh read of the selection.
            TaskEngine.AddTask(new GTATask(string.Format("{0}批量发布{1}个产品", _productBLL.CurrentShop.Nickname, GetSeletctProducts.Length), new Action<LazadaProductSimply[], JSON.GTA.Tasks.GTATask>(_productBLL.ReleaseProductBatch), true, true, GetSeletctProducts));
        }


        /// <summary>
        /// 批量编辑
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BatchEdit_Click(object sender, RoutedEventArgs e)
        {
            FunctionRecord.Current.Record(GtaFunctions.Lazada101005);
            if (this.CheckIsSelect() == false)
            {
                return;
            }

            var ins = new BatchEditHelper();
            // The owner window is found from this page so that the batch-edit flow can parent its
            // dialogs.
            ins.Run(_productBLL.CurrentShop, Window.GetWindow(this), GetSeletctProducts);
        }

        #endregion


        /// <summary>
        /// 数据采集（单品采集）
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CaptureSingle_Click(object sender, RoutedEventArgs e)
        {
            FunctionRecord.Current.Record(GtaFunctions.Lazada101006);
            // ImportDelegate is handed to the capture window, which calls it to import what it
            // collected. The multi-shop window below gets the same delegate through
            // CaptureViewModel.
            var view = new CapturePerWindows(this._productBLL.CurrentShop, ImportDelegate);
            view.ShowDialog();
        }

        /// <summary>
        /// 多店采集
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CaptureMultiple_Click(object sender, RoutedEventArgs e)
        {
            FunctionRecord.Current.Record(GtaFunctions.Lazada101007);
            var view = new CaptureWindows(new CaptureViewModel(this._productBLL.CurrentShop, ImportDelegate));
            view.ShowDialog();
        }
        /// <summary>
        /// 多店采集导入
        /// </summary>
        /// <param name="product"></param>
        /// <returns></returns>
        private bool? ImportDelegate(CaptureProduct[] product,bool isDirectly, OnlineShop currentShop, CallBackDetailTemplates detailTemplates)
        {
            try
            {
                if (isDirectly)
                {//直接导入
                    return this.ProductImport.CaptureImport(product);
                }
                if (product.Length == 1)
                {
                    return IsShowDialog(product[0], currentShop, detailTemplates);
                }
                else
                {
                    return IsShowDialog(product, currentShop,detailTemplates);
                }                
            }
            catch (Exception ex)
            {
                // Errors are shown here and turned into false, so an exception never reaches the
                // capture window.
                MessageBoxHelper.ShowMessage("错误", ex.Message);
                return false;
            }
        }
        /// <summary>
        /// 多店采集导入
        /// </summary>
        /// <returns></returns>
        public bool IsShowDialog(CaptureProduct[] product, OnlineShop currentShop, CallBackDetailTemplates detailTemplates)
        {
            if (Application.Current.IsUIThread())
            {//确定当前线程是UI线程
                // The dialog is given a one-element shop array containing the shop passed in.
                var view = new Views.BatchImportSelectTemplate(product, new OnlineShop[] { currentShop }, detailTemplates);
                return view.ShowDialog() == true;
            }
            else
            {//非UI进程处理，使用UI处理
                // Dispatcher.Invoke blocks the calling thread until the dialog closes, and its
                // object result is cast back to bool.
                return (bool)Application.Current.Dispatcher.Invoke(new Func<CaptureProduct[], OnlineShop, CallBackDetailTemplates, bool>(this.IsShowDialog), product, currentShop, detailTemplates);
            }
        }
        /// <summary>
        /// 多店采集导入
        /// </summary>
        /// <returns></returns>
        public bool IsShowDialog(CaptureProduct product,OnlineShop currentShop,CallBackDetailTemplates detailTemplates)
        {
            if (Application.Current.IsUIThread())
            {//确定当前线程是UI线程
                var view = new CollectASingle(product, new OnlineShop[] { currentShop }, detailTemplates);
                return view.ShowDialog() == true;
            }
            else
            {//非UI进程处理，使用UI处理
                return (bool)Application.Current.Dispatcher.Invoke(new Func<CaptureProduct, OnlineShop, CallBackDetailTemplates, bool>(this.IsShowDialog), product, currentShop, detailTemplates);
            }
        }

        /// <summary>
        /// 采集数据（经真采集站）
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ImprotForCapture_Click(object sender, RoutedEventArgs e)
        {
            FunctionRecord.Current.Record(GtaFunctions.Lazada101000);
            // Opens the capture-products window with ImportDelegate as its import callback. The
            // window is shown modally.
            var view = new CaptureProducts(this._productBLL.CurrentShop, ImportDelegate);
            view.ShowDialog();
        }
        /// <summary>
        /// 采集数据（经真采集站）
        /// </summary>
        private void ImprotForCaptureclick()
        {
            FunctionRecord.Current.Record(GtaFunctions.Lazada101000);
            var view = new CaptureProducts(this._productBLL.CurrentShop, ImportDelegate);
            view.ShowDialog();
        }

        /// <summary>
        /// 从店铺导入
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ImportProduct_Click(object sender, RoutedEventArgs e)
        {
            FunctionRecord.Current.Record(GtaFunctions.Lazada101017);
            // The shop-to-shop import window is given ProductImport.ImportProduct as its callback,
            // so chosen products are imported into this page's shop.
            var view = new MutualShop(this._productBLL.CurrentShop, ProductImport.ImportProduct);
            view.ShowDialog();
        }

        /// <summary>
        /// 删除产品
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DeleteProducts_Click(object sender, RoutedEventArgs e)
        {
            FunctionRecord.Current.Record(GtaFunctions.Lazada101008);
            //判断是否选中item
            if (CheckIsSelect() == false)
            {
                return;
            }
            if (MessageBoxHelper.ConfirmYesNo("确认删除选中产品?") == false)
            {
                return;
            }
            // The wait state is set before the worker starts, and DefaultCallBack clears it
            // whether or not the delete failed.
            _productBLL.IsWaiting = true;
            _productBLL.WaitMessage = "正在删除产品，请稍后...";
            // DeleteProduct receives the selected array and its bool result is not read. The
            // callback only looks for an error.
            ThreadProxy.Execute<LazadaProductSimply[], bool>(_productBLL.DeleteProduct, GetSeletctProducts, DefaultCallBack);
        }

        /// <summary>
        /// Completion handler for background work that set the wait state. It resets IsWaiting and
        /// WaitMessage first, then shows an error if there is one.
        /// </summary>
        private void DefaultCallBack(ThreadProxyCallbackResult result)
        {
            _productBLL.IsWaiting = false;
            _productBLL.WaitMessage = string.Empty;
            if (result.HasError)
            {
                MessageBoxHelper.ShowMessage(result.Error.Message);
                return;
            }
        }
        #endregion      

        #region 搜索

        /// <summary>
        /// 搜索条件改变，转换搜索模式
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void serchMode_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
        }

        /// <summary>
        /// 键盘敲击搜索
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Keyword_KeyUp(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // Enter runs a search. A search also runs when the box is empty and a search is
            // active, so clearing the keyword restores the full list without pressing Enter.
            if (e.Key == Key.Return || (keyword.Text == "" && _productBLL.HasSearch))
            {
                Search();
            }
        }

        /// <summary>
        /// 点击搜索
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnSearch_Click(object sender, RoutedEventArgs e)
        {
            Search();
        }

        private void Search()
        {
            // Returns early until the page's controls are initialized, because Search reads
            // keyword and serchMode.
            if (!IsInitialized)
                return;
            FunctionRecord.Current.Record(GtaFunctions.Lazada101009);
            // Search mode index 0 is passed to the BLL as true, and every other index as false.
            this._productBLL.Search(keyword.Text, serchMode.SelectedIndex == 0 ? true : false);
        }

        /// <summary>
        /// 重置筛选
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Reset_Click(object sender, RoutedEventArgs e)
        {
            FunctionRecord.Current.Record(GtaFunctions.Lazada101010);
            ResetSearch();
        }

        /// <summary>
        /// 重置搜索
        /// </summary>
        private void ResetSearch()
        {
            // Clears the keyword and mode first, then every column filter, so the final Search
            // runs with no criteria at all.
            keyword.Text = string.Empty;
            serchMode.SelectedIndex = 0;
            // Only columns of type MultiFonctionGridViewColumn that have FilterItems are cleared.
            // Other columns are skipped.
            foreach (var item in this.productsControls.ProductGridView.Columns)
            {
                var column = item as MultiFonctionGridViewColumn;
                if (column != null && column.FilterItems != null)
                {
                    foreach (var subItem in column.FilterItems)
                    {
                        if (subItem.IsSelected)
                        {
                            subItem.IsSelected = false;
                        }
                    }
                }
            }
            // Runs the search again so that the list reflects the cleared state.
            Search();
        }

        #endregion
        /// <summary>
        /// 打开真采集站
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Capture_Click(object sender, RoutedEventArgs e)
        {
            // Opens the address that CollectAPI returns, without recording a function id.
            WebUtility.OpenUrl(CollectAPI.CreateInstance().GetUrl());
        }

        /// <summary>
        /// 阿里巴巴账号登陆
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void AlibabaLogin_Click(object sender, RoutedEventArgs e)
        {
            FunctionRecord.Current.Record(GtaFunctions.Lazada101018);
            // Modal window for managing the Alibaba shop accounts used by capture.
            var view = new CaptureData.AlibabaShopManager();
            view.ShowDialog();
        }
        /// <summary>
        /// 中国站采集
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Capture1688_Click(object sender, RoutedEventArgs e)
        {
            FunctionRecord.Current.Record(GtaFunctions.Lazada101019);
            // Modal capture window for the China site. It is opened with no shop or callback from
            // this page.
            var view = new CaptureData.CaptureCnAlibaba();
            view.ShowDialog();
        }

        #region 批量下载，数据包
        /// <summary>
        /// 下载图片
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BatchDownloadAllImages_Click(object sender, RoutedEventArgs e)
        {
            if (this.CheckIsSelect() == false)
            {
                return;
            }
            // The dialog offers four image kinds and returns the chosen ones in SelectedItem,
            // along with an IsSaveAs flag.
            var view = new JSON.GTA.ControlLibrary.Watermark.DownloadImages(new DownLoadWatermark[] { DownLoadWatermark.pImg, DownLoadWatermark.sImg, DownLoadWatermark.dImg, DownLoadWatermark.bdImg }, ControlLibrary.Watermark.DownloadImagesType.保存的图片);
            var result = view.ShowDialog();
            if (result == true)
            {

                //选择文件夹保存图片
                if (view.IsSaveAs)
                {
                    // Save-as mode asks for a folder. Cancelling the folder dialog queues no task.
                    System.Windows.Forms.FolderBrowserDialog dialog = new System.Windows.Forms.FolderBrowserDialog();
                    if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                    {
                        // The selected rows are reduced to their local ids. The task receives
                        // those ids, the chosen image kinds, the folder and the save-as flag.
                        TaskEngine.AddTask(new GTATask("下载图片", new Action<int[], DownLoadWatermark[], string, bool, JSON.GTA.Tasks.GTATask>(_productBLL.DownloadProductImages), true, true, this.GetSeletctProducts.Select(o => { return o.ProLocalId; }).ToArray(), view.SelectedItem, dialog.SelectedPath, view.IsSaveAs));
                    }
                }
                else
                {
                    // Without save-as, an empty path is passed and IsSaveAs is false, so
                    // DownloadProductImages uses its own destination.
                    TaskEngine.AddTask(new GTATask("下载图片", new Action<int[], DownLoadWatermark[], string, bool, JSON.GTA.Tasks.GTATask>(_productBLL.DownloadProductImages), true, true, this.GetSeletctProducts.Select(o => { return o.ProLocalId; }).ToArray(), view.SelectedItem, "", view.IsSaveAs));
                }
            }
        }
        /// <summary>
        /// 导入数据包
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void InventorDataPackage_Click(object sender, RoutedEventArgs e)
        {
            this.ImportForDataPacket();
        }

        /// <summary>
        /// 导入数据包
        /// </summary>
        private void ImportForDataPacket()
        {
            // The filter accepts packets (.pkg and .zip) and spreadsheets (.csv, .xls and .xlsx),
            // and only one file can be picked.
            var openFileDialog = new Microsoft.Win32.OpenFileDialog();
            openFileDialog.DefaultExt = "*.pkg;*.zip";
            openFileDialog.Filter = "Packet (*.pkg;*.zip;*.csv;*.xls;*.xlsx)|*.pkg;*.zip;*.csv;*.xls;*.xlsx|Packet (*.pkg)|*.pkg|Packet (*.zip)|*.zip|Excel (*.csv;*.xls;*.xlsx)|*.csv;*.xls;*.xlsx";
            openFileDialog.Multiselect = false;
            bool? dialogResult = openFileDialog.ShowDialog();
            if (dialogResult.HasValue && dialogResult.Value)
            {
                // Runs only when the dialog returns true. The file is imported into the current
                // shop by ProductDataPacket.
                ProductDataPacket.Import(openFileDialog.FileName, this._productBLL.CurrentShop);
            }
        }

        /// <summary>
        /// 导出数据包
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ExportForDataPacket_Click(object sender, RoutedEventArgs e)
        {
            this.ExportForDataPacket();
        }

        /// <summary>
        /// 导出数据包
        /// </summary>
        private void ExportForDataPacket()
        {
            if (this.CheckIsSelect() == false)
            {
                return;
            }

            //安全码检测
            if (VerifySecondaryPassword.Verify(Window.GetWindow(this), false) == false)
            {
                return;
            }
            var SaveFileDialog = new Microsoft.Win32.SaveFileDialog();
            SaveFileDialog.DefaultExt = "*.zip";
            SaveFileDialog.Filter = "Packet (*.zip)|*.zip|Packet (*.pkg)|*.pkg";
            bool? dialogResult = SaveFileDialog.ShowDialog();
            if (dialogResult.HasValue && dialogResult.Value)
            {
                // The selected products are written to the chosen file for the current shop.
                ProductDataPacket.Export(SaveFileDialog.FileName, this.GetSeletctProducts, this._productBLL.CurrentShop);
            }
        }

        /// <summary>
        /// 导出选中至其他店铺
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ExportToShop_Click(object sender, RoutedEventArgs e)
        {
            if (this.CheckIsSelect() == false)
            {
                return;
            }

            //根据选中的店铺导入
            var view = new JSON.GTA.PMS.View.ImportSelectShop(_productBLL.CurrentShop);
            var result = view.ShowDialog();
            // Proceeds only when the dialog was confirmed and at least one target shop was chosen.
            if (result == true && view.SelectShops.Any())
            {
                // improtTask reads nothing from the UI itself, but it is always run on the UI
                // thread. From another thread it is marshalled through the Dispatcher.
                if (Application.Current.IsUIThread())
                {
                    improtTask(view.SelectShops, this.GetSeletctProducts, view.IsDirectImport);
                }
                else
                {
                    Application.Current.Dispatcher.Invoke(new Action<List<OnlineShop>, LazadaProductSimply[],bool>(this.improtTask), view.SelectShops, this.GetSeletctProducts, view.IsDirectImport);
                }
            }
        }
        private void improtTask(List<OnlineShop> importSelectShops, LazadaProductSimply[] items, bool isDirectImport)
        {
            // Queues import with the chosen shops, the selected rows and the direct-import flag.
            // The task is passed as import's last argument.
            TaskEngine.AddTask(new GTATask("导出选中产品至其他店铺...", new Action<List<OnlineShop>, LazadaProductSimply[], bool, JSON.GTA.Tasks.GTATask>(import), true, false, importSelectShops, items, isDirectImport));
        }
        /// <summary>
        /// For each selected row it loads the full local product, stamps the current shop id on it,
        /// converts it to a PMS product and sets the shop's currency. It then hands all converted
        /// products to ProductImportToShop in one call. The task may be null, in which case
        /// progress calls are skipped.
        /// </summary>
        private void import(List<OnlineShop> importSelectShops, LazadaProductSimply[] items, bool isDirectImport, GTATask task = null)
        {
            List<PMSProduct> pmsProducts = new List<PMSProduct>();
            foreach (var item in items)
            {
                if (task != null)
                {
                    // Called before each product, so a pause takes effect between items and not in
                    // the middle of one.
                    task.CheckIsPause();
                    task.Message = "正在导入产品，请稍后...";
                }
                var product = _productBLL.QureyLocalProductById(item.ProLocalId);
                // ShopId is an int on the product, so the shop's id is cast down. The source shop
                // is what ConvertToPMS sees.
                product.ShopId = (int)_productBLL.CurrentShop.ShopId;
                var pmsProduct = JSON.GTA.PMS.ProductConvert.ProductConvert.ConvertToPMS(product);
                pmsProduct.Currency = this._productBLL.CurrentShop.ToCurrency();
                pmsProducts.Add(pmsProduct);
            }


            // One call covers every product and every target shop. Direct import is decided by the
            // flag from the picker.
            ProductImportToShop.CreateProductManager(pmsProducts.ToArray(), _productBLL.CurrentShop, importSelectShops, isDirectImport);

            if (task != null)
            {
                task.Message = Lang.ProductPmsTaskOver;
            }
        }

        #endregion

        #region 水印
        /// <summary>
        /// 水印管理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void WatermarkManage_Click(object sender, RoutedEventArgs e)
        {
            // Opens the watermark manager for the current shop. The default-watermark dialog below
            // takes the same arguments.
            var view = new ControlLibrary.Watermark.WatermarkManage(_productBLL.CurrentShop, true);
            view.ShowDialog();
        }
        /// <summary>
        /// 水印添加
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void WatermarkAdd_Click(object sender, RoutedEventArgs e)
        {
            // Opens the add-watermark dialog for the current shop, with both remaining arguments
            // null.
            var view = new ControlLibrary.Watermark.AddWatermark(_productBLL.CurrentShop, null, null);
            view.ShowDialog();
        }
        /// <summary>
        /// 默认水印
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void WatermarkDefault_Click(object sender, RoutedEventArgs e)
        {
            var view = new ControlLibrary.Watermark.DefaultWatermarkSetting(_productBLL.CurrentShop, true);
            view.ShowDialog();
        }
        #endregion

        #region 标记
        /// <summary>
        /// 产品标记菜单按钮被点击
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ProductMarks_Click(object sender, RoutedEventArgs e)
        {
            // The clicked menu element carries its MarkItem in Tag. OriginalSource is the element
            // actually clicked, not the menu that raised the event.
            var markItem = (e.OriginalSource as FrameworkElement).Tag as MarkItem;
            OnMark(markItem);
        }
        /// <summary>
        /// Applies one MemberMark to the selection through ModifyMark. The worker returns the BLL
        /// result together with the items, and UpdateMarksCallback only checks for an error.
        /// </summary>
        private void OnMark(MemberMark mark)
        {
            if (this.CheckIsSelect())
            {
                this._productBLL.IsWaiting = true;
                this._productBLL.WaitMessage = "正在更新标记信息...";
                ThreadProxy.Execute<LazadaProductSimply[], MemberMark, object[]>((_items, _mark) =>
                    {
                        return new object[] { _productBLL.ModifyMark(_items, _mark), _items };
                    }, GetSeletctProducts, mark, UpdateMarksCallback);
            }
        }
        /// <summary>
        /// AddMark opens the mark editor and does not touch products. Add, Remove and RemoveAll
        /// change the local marks first and then call the service. Any other type returns false
        /// with the items.
        /// </summary>
        private void OnMark(MarkItem mark)
        {
            if (mark.Type == MarkItemType.AddMark)
            {
                // Opens the product mark editor owned by this page's window. No products need to
                // be selected for it.
                MarkView.ShowDialog(Window.GetWindow(this), MarkType.Product);
            }
            else
            {
                if (this.CheckIsSelect())
                {
                    this._productBLL.IsWaiting = true;
                    this._productBLL.WaitMessage = "正在更新标记...";
                    ThreadProxy.Execute<LazadaProductSimply[], MarkItem, object[]>((_items, _mark) =>
                        {
                            if (_mark.Type == MarkItemType.Add)
                            {
                                FunctionRecord.Current.Record(GtaFunctions.Lazada011010);
                                object[] result = new object[2];
                                // Adds the parent item's mark locally, then sends the same mark to
                                // the service. Product ids the service rejects are listed in one
                                // message.
                                result[0] = _productBLL.AddMark(_items, new MemberMark[] { _mark.Parent.Value });
                                result[1] = _items;
                                if (result != null && result.Any())
                                {
                                    var exitPIDs = _productBLL.AddMarkService(_items, new MemberMark[] { _mark.Parent.Value });
                                    if (exitPIDs != null && exitPIDs.Any())
                                    {
                                        MessageBoxHelper.ShowMessage("部分产品上传添加产品标记信息失败，产品Ids如下:" + string.Join(",", exitPIDs));
                                    }
                                }
                                return result;
                            }
                            else if (_mark.Type == MarkItemType.Remove)
                            {
                                FunctionRecord.Current.Record(GtaFunctions.Lazada011128);
                                Dictionary<long, IList<MemberMark>> dicResult = new Dictionary<long, IList<MemberMark>>();
                                object[] result = new object[2];
                                // RemoveMark fills dicResult with product id to mark lists. That
                                // map is what DeleteMarkService receives, so the service removes
                                // exactly the marks the local step removed.
                                result[0] = _productBLL.RemoveMark(_items, _mark.Parent.Value, out dicResult);
                                result[1] = _items;
                                if (result != null && result.Any())
                                {
                                    var failIDs = _productBLL.DeleteMarkService(dicResult);
                                    if (failIDs != null && failIDs.Any())
                                    {
                                        MessageBoxHelper.ShowMessage("部分产品上传取消产品标记信息失败，产品Ids如下:" + string.Join(",", failIDs));
                                    }
                                }
                                return result;
                            }
                            else if (_mark.Type == MarkItemType.RemoveAll)
                            {
                                FunctionRecord.Current.Record(GtaFunctions.Lazada011129);
                                Dictionary<long, IList<MemberMark>> Memer;
                                object[] result = new object[2];
                                // Like Remove, except that every mark is cleared. The out map
                                // built here is again handed to DeleteMarkService.
                                result[0] = _productBLL.RemoveAllMark(_items, out Memer);
                                result[1] = _items;
                                if (result != null && result.Any())
                                {
                                    var failIDs = _productBLL.DeleteMarkService(Memer);
                                    if (failIDs != null && failIDs.Any())
                                    {
                                        MessageBoxHelper.ShowMessage("部分产品上传取消产品标记信息失败，产品Ids如下:" + string.Join(",", failIDs));
                                    }
                                }
                                return result;
                            }
                            else
                            {
                                // An item type with no branch changes nothing, and the callback
                                // receives false with the items.
                                return new object[] { false, _items };
                            }
                        }, GetSeletctProducts, mark, UpdateMarksCallback);
                }
            }
        }
        /// <summary>
        /// Completion handler for both OnMark overloads. WaitMessage is left as set; only IsWaiting
        /// and errors are handled.
        /// </summary>
        private void UpdateMarksCallback(ThreadProxyCallbackResult result)
        {
            // The wait overlay is cleared on success and on error.
            this._productBLL.IsWaiting = false;
            if (result.HasError)
            {
                MessageBoxHelper.ShowMessage(result.Error.Message);
                return;
            }
        }
        #endregion

        /// <summary>
        /// 批量添加时，加载默认水印
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param> 
        private void BatchAdd_Click(object sender, RoutedEventArgs e)
        {
            if (this.CheckIsSelect() == false)
            {
                return;
            }
            //检测默认水印
            ControlLibrary.WatermarkSetting.CheckIsSetting(_productBLL.CurrentShop);
            if (JSON.GTA.BLL.ImageWaterMark.EnsureInstance(_productBLL.CurrentShop).Setting == null)
            {
                MessageBoxHelper.ShowMessage("默认水印为空");
                return;
            }
            // The dialog returns the chosen image kinds in SelectedItem and a template in
            // SelectTemplat. Both are passed to BatchAdd together with the selection.
            var view = new JSON.GTA.ControlLibrary.Watermark.BatchWatermarks(_productBLL.CurrentShop, new DownLoadWatermark[] { DownLoadWatermark.pImg, DownLoadWatermark.sImg, DownLoadWatermark.dImg, DownLoadWatermark.bdImg });
            var result = view.ShowDialog();
            if (result == true)
            {
                TaskEngine.AddTask(new GTATask("添加水印", new Action<DownLoadWatermark[], LazadaProductSimply[], WatermarlTemplat, JSON.GTA.Tasks.GTATask>(_productBLL.BatchAdd), true, true, view.SelectedItem, this.GetSeletctProducts, view.SelectTemplat));
            }
        }

        /// <summary>
        /// 翻译前提示
        /// </summary>
        /// <returns></returns>
        public static bool PayForTranslationSetting()
        {
            // The prompt is shown only when paid translation is configured and the "already
            // tipped" setting is not true. An unreadable config value falls back to SDK (free), so no
            // prompt is shown.
            if (SettingBLL.CreateInstance().GetSetting(SettingKeys.TranslationConfiguration).ToEmun<TranslationConfiguration>(TranslationConfiguration.SDK) == TranslationConfiguration.Alibaba && SettingBLL.CreateInstance().GetSetting(SettingKeys.IsPopupForPayments).ToBoolean() != true)
            {
                // The dialog returns the label of the button pressed, and only the 确定 label counts
                // as consent. The setting key's name is passed in, so the dialog can refer to that
                // setting.
                string s = MessageBoxHelper.ShowDialogWindow("提示", "当前选择收费翻译，1000个字符需0.04元！", SettingKeys.IsPopupForPayments.ToString(), new string[] { "确定", "取消" }, "确定", "取消");
                if (s == "确定")
                {
                    return true;
                }
                else
                    return false;
            }
            else
                return true;
        }

        /// <summary>
        /// 批量翻译
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BatchTranslate_Click(object sender, RoutedEventArgs e)
        {
            // Asks the payment question first. The task then gets the selection read at this point
            // and the current shop.
            if (!PayForTranslationSetting()) return;
            TaskEngine.AddTask(new GTATask("批量翻译", new Action<LazadaProductSimply[], OnlineShop, JSON.GTA.Tasks.GTATask>(_productBLL.BatchTranslate), true, true, GetSeletctProducts, this._productBLL.CurrentShop));
        }

        #region 一键编辑
        /// <summary>
        /// 编辑图片
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CompileAllImage_Click(object sender, RoutedEventArgs e)
        {
            if (this.CheckIsSelect() == false)
            {
                return;
            }
            var view = new JSON.GTA.ControlLibrary.Watermark.DownloadImages(new DownLoadWatermark[] { DownLoadWatermark.pImg, DownLoadWatermark.sImg, DownLoadWatermark.dImg, DownLoadWatermark.bdImg }, ControlLibrary.Watermark.DownloadImagesType.编辑);
            // Sets the two button captions of the image-kind dialog through _DetermineConvert and
            // _CoveredProductMapConvert before it is shown.
            view._DetermineConvert("确定");
            view._CoveredProductMapConvert("取消");
            // The selection is read on the UI thread before the worker starts, because the worker
            // lambda must not touch the ListView.
            var SelectedProducts = this.GetSeletctProducts;
            var result = view.ShowDialog();
            if (result == true)
            {
                //跟随任务
                this._productBLL.IsWaiting = true;
                this._productBLL.WaitMessage = "正在编辑图片....";
                // The worker loads each full product and gathers its image URLs through
                // ProductImagesRelayCommand. It then shows the edit dialog on the UI thread and
                // rewrites the chosen image fields with the returned map. The outcome is reported
                // by throwing a summary message that the callback shows as text.
                ThreadProxy.Execute(() =>
                {
                    //格式化连接
                    List<String> ImgList = new List<string>();
                    List<LazadaProduct> Products = new List<LazadaProduct>();
                    foreach (var item in SelectedProducts)
                    {
                        var tempProduct = _productBLL.QureyLocalProductById(item.ProLocalId);
                        Products.Add(tempProduct);
                        // ProductImagesRelayCommand removes duplicates within one product only.
                        // The same URL can still arrive from several products and is removed in
                        // the loop below.
                        ImgList.AddRange(ProductImagesRelayCommand(view, tempProduct));
                    }
                    if (ImgList.IsEmptyAndGreaterThanZero())
                    {
                        int sumItems = Products.Count;
                        int success = 0;
                        int fail = 0;
                        List<EditImageInfoModel> EditImageInfo = new List<EditImageInfoModel>();
                        foreach (var item in ImgList)
                        {
                            bool Choose = false;
                            if (!string.IsNullOrWhiteSpace(item))
                            {
                                // Adds each non-blank URL once, matched on ImageUrl, so the dialog
                                // lists shared images a single time. Every entry starts with
                                // Choose set to false.
                                if (!EditImageInfo.Contains(y => { return y.ImageUrl == item; }))
                                {
                                    EditImageInfo.Add(new EditImageInfoModel(item, Choose));
                                }
                            }
                        }
                        Dictionary<string, string> relust = null;
                        // The dialog has to be created on the UI thread. Invoke blocks the worker
                        // until it closes, and relust stays null unless the dialog returns true.
                        Application.Current.Dispatcher.Invoke(new Action(() =>
                        {
                            var BatchEdit = new JSON.GTA.ControlLibrary.BatchEditImage(EditImageInfo, true);
                            var editResult = BatchEdit.ShowDialog();
                            if (editResult == true)
                            {
                                relust = BatchEdit.ImgResult;
                            }
                        }));
                        // Products are rewritten only when this check passes on the map from the
                        // dialog. Otherwise the worker ends without throwing, and the callback
                        // just clears the wait state.
                        if (relust.IsEmptyAndGreaterThanZero())
                        {
                            foreach (LazadaProduct item in Products)
                            {
                                //主图
                                if (view.SelectedItem.Contains(DownLoadWatermark.pImg))
                                {
                                    if (item.Images.IsEmptyAndGreaterThanZero())
                                    {
                                        foreach (var i in item.Images)
                                        {
                                            if (!string.IsNullOrWhiteSpace(i?.ImageUri))
                                            {
                                                // A direct indexer lookup, so each replaced URL must
                                                // be a key in the dialog's result map. A missing key
                                                // throws KeyNotFoundException, which ends the run
                                                // and is shown through the callback.
                                                i.ImageUri = relust[i.ImageUri];
                                            }
                                        }
                                    }
                                }
                                //放大
                                if (view.SelectedItem.Contains(DownLoadWatermark.sImg))
                                {
                                    if (item.Images.IsEmptyAndGreaterThanZero())
                                    {
                                        foreach (var i in item.Images)
                                        {
                                            if (!string.IsNullOrWhiteSpace(i?.ImageUri))
                                            {
                                                i.ImageUri = relust[i.ImageUri];
                                                // The sImg kind covers only the first non-blank main
                                                // image, matching how ProductImagesRelayCommand
                                                // collects it.
                                                break;
                                            }
                                        }
                                    }
                                }
                                //属性
                                if (view.SelectedItem.Contains(DownLoadWatermark.sImg))
                                {
                                    if (item.SkuPrices.IsEmptyAndGreaterThanZero())
                                    {
                                        foreach (var s in item.SkuPrices)
                                        {
                                            if (s.ImageUrls.IsEmptyAndGreaterThanZero())
                                            {
                                                foreach (var i in s.ImageUrls)
                                                {
                                                    if (!string.IsNullOrWhiteSpace(i?.ImageUri))
                                                    {
                                                        i.ImageUri = relust[i.ImageUri];
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                                //描述主体
                                if (view.SelectedItem.Contains(DownLoadWatermark.dImg))
                                {
                                    if (!string.IsNullOrWhiteSpace(item.Description))
                                    {
                                        HtmlDocument descriptionDoc = new HtmlDocument();
                                        descriptionDoc.LoadHtml(item.Description);
                                        // SelectNodes returns null when the HTML has no img
                                        // element, so the null check skips the loop and the
                                        // description is rewritten unchanged.
                                        var nodes = descriptionDoc.DocumentNode.SelectNodes("//img");
                                        if (nodes != null)
                                        {
                                            foreach (HtmlNode node in nodes)
                                            {
                                                // The src value is HTML-decoded before lookup and
                                                // encoded again on write, so keys match the decoded
                                                // form collected earlier. For example,
                                                // "a.jpg?x=1&amp;y=2" is looked up as
                                                // "a.jpg?x=1&y=2".
                                                string uriString = HttpUtility.HtmlDecode(node.GetAttributeValue("src", string.Empty));
                                                if (!string.IsNullOrWhiteSpace(uriString))
                                                {
                                                    uriString = relust[uriString];
                                                    node.SetAttributeValue("src", HttpUtility.HtmlEncode(uriString));
                                                }
                                            }
                                        }
                                        // The edited HTML is written back, including the
                                        // re-encoded src values.
                                        item.Description = descriptionDoc.DocumentNode.InnerHtml;
                                    }
                                }
                                //描述短
                                if (view.SelectedItem.Contains(DownLoadWatermark.bdImg))
                                {
                                    if (!string.IsNullOrWhiteSpace(item.ShortDescription))
                                    {
                                        HtmlDocument descriptionDoc = new HtmlDocument();
                                        descriptionDoc.LoadHtml(item.ShortDescription);
                                        var nodes = descriptionDoc.DocumentNode.SelectNodes("//img");
                                        if (nodes != null)
                                        {
                                            foreach (HtmlNode node in nodes)
                                            {
                                                // The short description goes through the same
                                                // decode, lookup and encode steps as the main
                                                // description.
                                                string uriString = HttpUtility.HtmlDecode(node.GetAttributeValue("src", string.Empty));
                                                if (!string.IsNullOrWhiteSpace(uriString))
                                                {
                                                    uriString = relust[uriString];
                                                    node.SetAttributeValue("src", HttpUtility.HtmlEncode(uriString));
                                                }
                                            }
                                        }
                                        item.ShortDescription = descriptionDoc.DocumentNode.InnerHtml;
                                    }
                                }
                                // Saves the edited product locally. Each product counts as one
                                // success or one failure, so success plus fail equals sumItems.
                                if (_productBLL.EnsureLocalLatest(item))
                                {
                                    success++;
                                }
                                else
                                {
                                    fail++;
                                }
                            }
                            // Thrown on purpose. The callback shows Error.Message, so this is how
                            // the summary, for example "… 3个产品数据,成功2，失败1", reaches the user.
                            throw new Exception(string.Format(string.Format("{0}编辑任务{1}个产品数据,成功{2}，失败{3}", this._productBLL.CurrentShop.Nickname, sumItems, success, fail))); ;
                        }
                    }
                    else
                    {
                        throw new Exception("图片为空");
                    }
                }, (ThreadProxyCallbackResult result) =>
                {
                    // Runs for every outcome, including the summary exception. It clears the wait
                    // state and then shows the message.
                    this._productBLL.IsWaiting = false;
                    this._productBLL.WaitMessage = "";
                    if (result.HasError)
                    {
                        MessageBoxHelper.ShowMessage(result.Error.Message);
                    }
                });
            }
        }
        /// <summary>
        /// 翻译图片
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TranslationAllImage_Click(object sender, RoutedEventArgs e)
        {
            if (this.CheckIsSelect() == false)
            {
                return;
            }
            var view = new JSON.GTA.ControlLibrary.Watermark.DownloadImages(new DownLoadWatermark[] { DownLoadWatermark.pImg, DownLoadWatermark.sImg, DownLoadWatermark.dImg, DownLoadWatermark.bdImg }, ControlLibrary.Watermark.DownloadImagesType.翻译);
            view._DetermineConvert("确定");
            view._CoveredProductMapConvert("取消");
            // Read before the worker for the same UI-thread reason as in CompileAllImage_Click.
            var SelectedProducts = this.GetSeletctProducts;
            var result = view.ShowDialog();
            if (result == true)
            {
                //跟随任务
                this._productBLL.IsWaiting = true;
                this._productBLL.WaitMessage = "正在一键翻译....";
                ThreadProxy.Execute(() =>
                {
                    //格式化链接
                    List<String> ImgList = new List<string>();
                    List<LazadaProduct> Products = new List<LazadaProduct>();
                    foreach (var item in SelectedProducts)
                    {
                        var tempProduct = _productBLL.QureyLocalProductById(item.ProLocalId);
                        Products.Add(tempProduct);
                        ImgList.AddRange(ProductImagesRelayCommand(view, tempProduct));
                    }
                    List<UploadImageInfo> Images;
                    if (ImgList.IsEmptyAndGreaterThanZero())
                    {
                        // Uploads every collected URL. Each UploadImageInfo links SourceUrl, the
                        // original, to LazadaUrl, and the translation dialog works only on the
                        // LazadaUrl values.
                        Images = _productBLL.UploadImage(ImgList.ToArray());
                        Dictionary<LanguagesEnum, string[]> keyValuePairs = new Dictionary<LanguagesEnum, string[]>();
                        // The uploaded URLs are offered under a single zh entry, so every image is
                        // treated as having zh source text.
                        keyValuePairs.Add(LanguagesEnum.zh, Images.Select(o => { return o.LazadaUrl; }).ToArray());
                        int sumItems = Products.Count;
                        int success = 0;
                        int fail = 0;
                        Application.Current.Dispatcher.Invoke(new Action(() =>
                        {
                            // The dialog's callback writes the translated URLs into the products
                            // through imagesDatasConvert. success and fail are captured locals,
                            // passed by ref, so the summary below sees the counts it set.
                            SelectTranslateImages model = new SelectTranslateImages(keyValuePairs, ShopType.Shopee, (List<ImagesData> datas) =>
                            {
                                imagesDatasConvert(view, Products, Images, ref success, ref fail, datas);
                            });
                            var translateResult = model.ShowDialog();
                            if (translateResult == true)
                            {
                                // When the dialog closes with true, application data is read again
                                // so that other views pick up the changes.
                                AppContext.ReadData();
                            }
                        }));
                        // As in the edit flow, the summary is thrown so that the callback displays
                        // it. If the dialog callback never ran, it reports zero successes and zero
                        // failures.
                        throw new Exception(string.Format(string.Format("{0}翻译任务{1}个产品数据,成功{2}，失败{3}", this._productBLL.CurrentShop.Nickname, sumItems, success, fail)));
                    }
                    else
                    {
                        throw new Exception("图片为空");
                    }
                }, (ThreadProxyCallbackResult result) =>
                {
                    this._productBLL.IsWaiting = false;
                    this._productBLL.WaitMessage = "";
                    if (result.HasError)
                    {
                        MessageBoxHelper.ShowMessage(result.Error.Message);
                    }
                });
            }
        }
        /// <summary>
        /// 图片路径替换其他像内
        /// </summary>
        /// <param name="view"></param>
        /// <param name="Products"></param>
        /// <param name="Images"></param>
        /// <param name="success"></param>
        /// <param name="fail"></param>
        /// <param name="datas"></param>
        private void imagesDatasConvert(DownloadImages view, List<LazadaProduct> Products, List<UploadImageInfo> Images, ref int success, ref int fail, List<ImagesData> datas)
        {
            foreach (LazadaProduct item in Products)
            {
                //主图
                if (view.SelectedItem.Contains(DownLoadWatermark.pImg))
                {
                    if (item.Images.IsEmptyAndGreaterThanZero())
                    {
                        foreach (var i in item.Images)
                        {
                            if (!string.IsNullOrWhiteSpace(i?.ImageUri))
                            {
                                // No upload entry, or an entry with a blank LazadaUrl, means this
                                // image was not processed and is skipped.
                                if (string.IsNullOrWhiteSpace(Images.FirstOrDefault(o => { return o.SourceUrl == i.ImageUri; })?.LazadaUrl))
                                {
                                    continue;
                                }
                                else
                                {
                                    // Every lookup here, and in the sImg and SKU branches below,
                                    // matches only ImagesData of type 主图. Entries of other types
                                    // are never used by this method.
                                    if (string.IsNullOrWhiteSpace(datas.FirstOrDefault(o => { return o.InitialImagesUrl == Images.FirstOrDefault(i1 => { return i1.SourceUrl == i.ImageUri; }).LazadaUrl && o.Type == ImagesDataType.主图; })?.TranslatedImagesUrl))
                                    {
                                        continue;
                                    }
                                    i.ImageUri = datas.FirstOrDefault(o => { return o.InitialImagesUrl == Images.FirstOrDefault(i1 => { return i1.SourceUrl == i.ImageUri; }).LazadaUrl && o.Type == ImagesDataType.主图; }).TranslatedImagesUrl;
                                    continue;
                                }
                            }
                        }
                    }
                }
                //放大
                if (view.SelectedItem.Contains(DownLoadWatermark.sImg))
                {
                    if (item.Images.IsEmptyAndGreaterThanZero())
                    {
                        foreach (var i in item.Images)
                        {
                            if (!string.IsNullOrWhiteSpace(i?.ImageUri))
                            {
                                if (string.IsNullOrWhiteSpace(Images.FirstOrDefault(o => { return o.SourceUrl == i.ImageUri; })?.LazadaUrl))
                                {
                                    // In the sImg branch, break stops at the first non-blank image
                                    // whether or not it was replaced, so only the first image is
                                    // ever a candidate.
                                    break;
                                }
                                else
                                {
                                    if (string.IsNullOrWhiteSpace(datas.FirstOrDefault(o => { return o.InitialImagesUrl == Images.FirstOrDefault(i1 => { return i1.SourceUrl == i.ImageUri; }).LazadaUrl && o.Type == ImagesDataType.主图; })?.TranslatedImagesUrl))
                                    {
                                        break;
                                    }
                                    i.ImageUri = datas.FirstOrDefault(o => { return o.InitialImagesUrl == Images.FirstOrDefault(i1 => { return i1.SourceUrl == i.ImageUri; }).LazadaUrl && o.Type == ImagesDataType.主图; }).TranslatedImagesUrl;
                                    break;
                                }
                            }
                        }
                    }
                }
                //属性
                if (view.SelectedItem.Contains(DownLoadWatermark.sImg))
                {
                    if (item.SkuPrices.IsEmptyAndGreaterThanZero())
                    {
                        foreach (var s in item.SkuPrices)
                        {
                            if (s.ImageUrls.IsEmptyAndGreaterThanZero())
                            {
                                foreach (var i in s.ImageUrls)
                                {
                                    if (!string.IsNullOrWhiteSpace(i?.ImageUri))
                                    {
                                        if (string.IsNullOrWhiteSpace(Images.FirstOrDefault(o => { return o.SourceUrl == i.ImageUri; })?.LazadaUrl))
                                        {
                                            // The SKU image branch skips unmatched images with
                                            // continue, the same way the main-image branch does.
                                            continue;
                                        }
                                        else
                                        {
                                            if (string.IsNullOrWhiteSpace(datas.FirstOrDefault(o => { return o.InitialImagesUrl == Images.FirstOrDefault(i1 => { return i1.SourceUrl == i.ImageUri; }).LazadaUrl && o.Type == ImagesDataType.主图; })?.TranslatedImagesUrl))
                                            {
                                                continue;
                                            }
                                            i.ImageUri = datas.FirstOrDefault(o => { return o.InitialImagesUrl == Images.FirstOrDefault(i1 => { return i1.SourceUrl == i.ImageUri; }).LazadaUrl && o.Type == ImagesDataType.主图; }).TranslatedImagesUrl;
                                            continue;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                //描述主体
                if (view.SelectedItem.Contains(DownLoadWatermark.dImg))
                {
                    if (!string.IsNullOrWhiteSpace(item.Description))
                    {
                        HtmlDocument descriptionDoc = new HtmlDocument();
                        descriptionDoc.LoadHtml(item.Description);
                        var nodes = descriptionDoc.DocumentNode.SelectNodes("//img");
                        if (nodes != null)
                        {
                            foreach (HtmlNode node in nodes)
                            {
                                string uriString = HttpUtility.HtmlDecode(node.GetAttributeValue("src", string.Empty));
                                if (!string.IsNullOrWhiteSpace(uriString))
                                {
                                    // Description images are matched by decoded src through the
                                    // upload map. A src with no uploaded entry is left as it is.
                                    var lazadaUrl = Images.FirstOrDefault(i => i.SourceUrl == uriString)?.LazadaUrl;
                                    var translated = lazadaUrl == null ? null : datas.FirstOrDefault(o => o.InitialImagesUrl == lazadaUrl && o.Type == ImagesDataType.主图)?.TranslatedImagesUrl;
                                    if (string.IsNullOrWhiteSpace(translated))
                                    {
                                        continue;
                                    }
                                    uriString = translated;
                                    node.SetAttributeValue("src", HttpUtility.HtmlEncode(uriString));
                                }
                            }
                        }
                        item.Description = descriptionDoc.DocumentNode.InnerHtml;
                    }
                }
                //描述短
                if (view.SelectedItem.Contains(DownLoadWatermark.bdImg))
                {
                    if (!string.IsNullOrWhiteSpace(item.ShortDescription))
                    {
                        HtmlDocument descriptionDoc = new HtmlDocument();
                        descriptionDoc.LoadHtml(item.ShortDescription);
                        var nodes = descriptionDoc.DocumentNode.SelectNodes("//img");
                        if (nodes != null)
                        {
                            foreach (HtmlNode node in nodes)
                            {
                                string uriString = HttpUtility.HtmlDecode(node.GetAttributeValue("src", string.Empty));
                                if (!string.IsNullOrWhiteSpace(uriString))
                                {
                                    var lazadaUrl = Images.FirstOrDefault(i => i.SourceUrl == uriString)?.LazadaUrl;
                                    var translated = lazadaUrl == null ? null : datas.FirstOrDefault(o => o.InitialImagesUrl == lazadaUrl && o.Type == ImagesDataType.主图)?.TranslatedImagesUrl;
                                    if (string.IsNullOrWhiteSpace(translated))
                                    {
                                        continue;
                                    }
                                    uriString = translated;
                                    node.SetAttributeValue("src", HttpUtility.HtmlEncode(uriString));
                                }
                            }
                        }
                        item.ShortDescription = descriptionDoc.DocumentNode.InnerHtml;
                    }
                }
                // Saves each product whether or not any URL changed, counting one success or one
                // failure per product through the ref parameters.
                if (_productBLL.EnsureLocalLatest(item))
                {
                    success++;
                }
                else
                {
                    fail++;
                }
            }
        }
        /// <summary>
        /// 一键美图
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void PrettyPicturesAllImage_Click(object sender, RoutedEventArgs e)
        {
            if (this.CheckIsSelect() == false)
            {
                return;
            }
            var view = new JSON.GTA.ControlLibrary.Watermark.DownloadImages(new DownLoadWatermark[] { DownLoadWatermark.pImg, DownLoadWatermark.sImg, DownLoadWatermark.dImg, DownLoadWatermark.bdImg }, ControlLibrary.Watermark.DownloadImagesType.PrettyPictures);
            view._DetermineConvert("确定");
            view._CoveredProductMapConvert("取消");
            // Read before the worker for the same UI-thread reason as in the other image actions.
            var SelectedProducts = this.GetSeletctProducts;
            var result = view.ShowDialog();
            if (result == true)
            {
                //跟随任务
                this._productBLL.IsWaiting = true;
                this._productBLL.WaitMessage = "正在一键美图....";
                ThreadProxy.Execute(() =>
                {
                    List<String> ImgList = new List<string>();
                    List<LazadaProduct> Products = new List<LazadaProduct>();
                    foreach (var item in SelectedProducts)
                    {
                        var tempProduct = _productBLL.QureyLocalProductById(item.ProLocalId);
                        Products.Add(tempProduct);
                        ImgList.AddRange(ProductImagesRelayCommand(view, tempProduct));
                    }
                    if (ImgList.IsEmptyAndGreaterThanZero())
                    {
                        // The uploaded LazadaUrl values are what PrettyPictures edits, so
                        // imagesDatasConvert can map results back through the same upload list.
                        var UploadImage = _productBLL.UploadImage(ImgList.ToArray());
                        // Starts as an empty list and is replaced only when the dialog returns
                        // true. A cancelled dialog therefore leads to the 已取消 message.
                        List<ImagesData> imagesDatas = new List<ImagesData>();
                        Application.Current.Dispatcher.Invoke(new Action(() =>
                        {
                            PrettyPictures model = new PrettyPictures(UploadImage.Select(o => { return o.LazadaUrl; }).ToArray());
                            var prettyResult = model.ShowDialog();
                            if (prettyResult == true)
                            {
                                imagesDatas = model.Data;
                            }
                        }));
                        int sumItems = Products.Count;
                        int success = 0;
                        int fail = 0;
                        // When no URLs were collected, the worker returns without throwing, and
                        // the callback just clears the wait state.
                        if (imagesDatas.IsEmptyAndGreaterThanZero())
                        {
                            imagesDatasConvert(view, Products, UploadImage, ref success, ref fail, imagesDatas);
                            // The summary is thrown so that the callback shows it, as in the edit
                            // and translation flows.
                            throw new Exception(string.Format(string.Format("{0}一键美图任务{1}个产品数据,成功{2}，失败{3}", this._productBLL.CurrentShop.Nickname, sumItems, success, fail)));
                        }
                        else
                        {
                            throw new Exception("已取消");
                        }
                    }
                }, (ThreadProxyCallbackResult result) =>
                {
                    this._productBLL.IsWaiting = false;
                    this._productBLL.WaitMessage = "";
                    if (result.HasError)
                    {
                        MessageBoxHelper.ShowMessage(result.Error.Message);
                    }
                });
            }
        }
        /// <summary>
        /// 逻辑关系同批量下载函数
        /// </summary>
        /// <param name="relayCommand"></param>
        /// <param name="tempProduct"></param>
        private IEnumerable<string> ProductImagesRelayCommand(JSON.GTA.ControlLibrary.Watermark.DownloadImages relayCommand, LazadaProduct tempProduct)
        {
            List<string> result = new List<string>();
            if (relayCommand.SelectedItem.Contains(DownLoadWatermark.pImg))
            {
                if (tempProduct.Images.IsEmptyAndGreaterThanZero())
                {
                    foreach (var item in tempProduct.Images)
                    {
                        if (!string.IsNullOrWhiteSpace(item?.ImageUri))
                        {
                            // Blank and null entries are skipped, so only usable URLs reach the
                            // upload and edit steps.
                            result.Add(item?.ImageUri);
                        }
                    }
                }
            }
            if (relayCommand.SelectedItem.Contains(DownLoadWatermark.sImg))
            {
                if (tempProduct.Images.IsEmptyAndGreaterThanZero())
                {
                    foreach (var item in tempProduct.Images)
                    {
                        if (!string.IsNullOrWhiteSpace(item?.ImageUri))
                        {
                            result.Add(item?.ImageUri);
                            // Only the first non-blank main image is taken for sImg, the same
                            // image the write-back code touches.
                            break;
                        }
                    }
                }
            }
            if (relayCommand.SelectedItem.Contains(DownLoadWatermark.sImg))
            {
                if (tempProduct.SkuPrices.IsEmptyAndGreaterThanZero())
                {
                    foreach (var item in tempProduct.SkuPrices)
                    {
                        if (item.ImageUrls.IsEmptyAndGreaterThanZero())
                        {
                            foreach (var image in item.ImageUrls)
                            {
                                if (!string.IsNullOrWhiteSpace(image?.ImageUri))
                                {
                                    result.Add(image?.ImageUri);
                                }
                            }
                        }
                    }
                }
            }
            if (relayCommand.SelectedItem.Contains(DownLoadWatermark.dImg))
            {
                if (!string.IsNullOrWhiteSpace(tempProduct.Description))
                {
                    HtmlDocument descriptionDoc = new HtmlDocument();
                    descriptionDoc.LoadHtml(tempProduct.Description);
                    var nodes = descriptionDoc.DocumentNode.SelectNodes("//img");
                    if (nodes != null)
                    {
                        foreach (HtmlNode node in nodes)
                        {
                            // The src is HTML-decoded so that the collected URL matches the
                            // decoded key later used when rewriting descriptions.
                            string uriString = HttpUtility.HtmlDecode(node.GetAttributeValue("src", string.Empty));
                            if (!string.IsNullOrWhiteSpace(uriString))
                            {
                                if (!string.IsNullOrWhiteSpace(uriString))
                                {
                                    result.Add(uriString);
                                }
                            }
                        }
                    }
                }
            }
            if (relayCommand.SelectedItem.Contains(DownLoadWatermark.bdImg))
            {
                if (!string.IsNullOrWhiteSpace(tempProduct.ShortDescription))
                {
                    HtmlDocument descriptionDoc = new HtmlDocument();
                    descriptionDoc.LoadHtml(tempProduct.ShortDescription);
                    var nodes = descriptionDoc.DocumentNode.SelectNodes("//img");
                    if (nodes != null)
                    {
                        foreach (HtmlNode node in nodes)
                        {
                            string uriString = HttpUtility.HtmlDecode(node.GetAttributeValue("src", string.Empty));
                            if (!string.IsNullOrWhiteSpace(uriString))
                            {

                                if (!string.IsNullOrWhiteSpace(uriString))
                                {
                                    result.Add(uriString);
                                }
                            }
                        }
                    }
                }
            }
            // Removes duplicates that appear when the kinds overlap. With pImg and sImg both
            // chosen, the first main image is collected twice but returned once, in first-seen
            // order.
            return result.Distinct().ToArray();
        }
        #endregion
    }
}
