/*
 * Product management page for one online shop. The constructor builds a ProductBLL for the shop,
 * makes it the page's DataContext, and subscribes to its Refresh event so the product list
 * redraws. Most button handlers record the feature through FunctionRecord, require a selection and
 * a confirmation, then hand the work to TaskEngine tasks, ThreadProxy or modal dialogs. Search and
 * reset pass the keyword box and the mode combo to the BLL. The capture dialogs call back into
 * ImportDelegate, which moves to the UI thread before it shows the collect dialog.
 */
using JSON.GTA.API.Contract;
using JSON.GTA.BLL;
using JSON.GTA.CaptureData;
using CaptureDelegate = JSON.GTA.CaptureData.CaptureDelegate;
using JSON.GTA.ControlLibrary;
using JSON.GTA.PMS.View;
using JSON.GTA.PMS;
using JSON.GTA.Shopyy.BLL;
using JSON.GTA.Shopyy.Entity;
using JSON.GTA.Shopyy.CustomControls;
using JSON.GTA.Shopyy.ViewModel;
using JSON.GTA.Utilities;
using JSON.GTA.Entity;
using JSON.GTA.Tasks;
using JSON.GTA.Controls;
using JSON.GTA.ControlLibrary.Watermark;
using System;
using System.Collections.Generic;
using GTA.Collect.Model;
using GTA.Collect.Model.CollectBox;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;

namespace JSON.GTA.Shopyy.Views
{
    /// <summary>
    /// ProductsManage.xaml 的交互逻辑
    /// </summary>
    public partial class ProductsManage : Page
    {
        /// <summary>
        /// Shared by every handler. As the DataContext it also carries the bound wait state
        /// (IsWait, WaitMessage) that the delete flow toggles.
        /// </summary>
        private ProductBLL _productBLL;
        private readonly ProductImport ProductImport;
        public ProductsManage(OnlineShop currentShop)
        {
            InitializeComponent();
            this.DataContext = _productBLL = ProductBLL.CreateInstance(currentShop);
            ProductImport = new ProductImport(currentShop);
            // When the BLL raises Refresh, _viewModel_Refresh redraws productsControls.
            _productBLL.Refresh += _viewModel_Refresh;
        }

        #region 操作方法
        /// <summary>
        /// When nothing is selected it shows a prompt and returns false, and callers stop there.
        /// </summary>
        private bool CheckIsSelect()
        {
            if (productsControls.OwnerListView.SelectedItems.Count > 0)
            {
                return true;
            }
            MessageBoxHelper.ShowMessage("请选择需要操作的产品！");
            return false;
        }
        /// <summary>
        /// Each read casts the current selection into a new array, so handlers that read it several
        /// times get separate arrays. Cast throws if a selected item is not a ShopyyProductSimply.
        /// </summary>
        private ShopyyProductSimply[] GetSeletctProducts
        {
            get
            {
                return productsControls.OwnerListView.SelectedItems.Cast<ShopyyProductSimply>().ToArray();
            }
        }

        #endregion

        #region 程序事件
        /// <summary>
        /// Leaves the accept-or-reject decision for each item of the filtered collection to the
        /// BLL.
        /// </summary>
        private void productList_Filter(object sender, FilterEventArgs e)
        {
            e.Accepted = _productBLL.Filter(e.Item);
        }

        private void _viewModel_Refresh(object sender, EventArgs e)
        {
            this.productsControls.Refresh();
        }
        #endregion

        #region 下载产品
        private void DownloadProducts_Click(object sender, RoutedEventArgs e)
        {
            FunctionRecord.Current.Record(GtaFunctions.Shopyy_Product_DownloadProducts);
            // The user's yes/no answer to "update local product data" is passed to DownloadProduct
            // as its flag, and the download runs whichever answer is given.
            var resultBool = MessageBoxHelper.ConfirmYesNo("同步产品提示", "是否更新本地产品数据");
            _productBLL.DownloadProduct(resultBool);
        }
        private void DownloadSelectProducts_Click(object sender, RoutedEventArgs e)
        {
            FunctionRecord.Current.Record(GtaFunctions.Shopyy_Product_DownloadSelectProducts);
            // The selection check comes first and then an overwrite confirmation. Only then is a
            // task queued with the selected array wrapped in an object array.
            if (CheckIsSelect())
                if (MessageBoxHelper.ConfirmYesNo("是否下载选中产品，并覆盖！"))
                    TaskEngine.AddTask(new GTATask("同步选择的产品", new Action<ShopyyProductSimply[], GTATask>(_productBLL.DownloadSelectProductByProSimply), true, true, new object[] { GetSeletctProducts }));
        }
        private void DownloadByProductIds_Click(object sender, RoutedEventArgs e)
        {
            FunctionRecord.Current.Record(GtaFunctions.Shopyy_Product_DownloadByProductIds);
            DwonLoadByProductIds();
        }
        /// <summary>
        /// Prompts for IDs one per line. Cancelling the dialog does nothing. Input is split on CR
        /// and LF with empty entries removed, so "12\r\n\r\n34" yields "12" and "34". Lines that
        /// fail Int64.TryParse or are not positive are dropped without notice. For example,
        /// "12\nabc\n-5" yields only [12].
        /// </summary>
        private void DwonLoadByProductIds()
        {
            string input = string.Empty;
            if (InputDialog.ShowInputDialog("请输入您要同步的产品Id(多个请换行)", true, ref input))
            {
                string[] splitStr = input.Split(new char[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
                List<long> proIds = new List<long>();
                long lpid;
                foreach (var line in splitStr)
                {
                    if (Int64.TryParse(line, out lpid) && lpid > 0)
                        proIds.Add(lpid);
                }
                // A task is queued only if at least one valid ID survived; otherwise the user is
                // asked for correct IDs.
                if (proIds.Count > 0)
                    TaskEngine.AddTask(new GTATask("同步指定的产品", new Action<long[], GTATask>(_productBLL.DownloadByProductIds), true, true, proIds.ToArray()));
                else
                    MessageBoxHelper.ShowMessage("请输入正确的产品Id");
            }
        }
        #endregion

        #region 创建产品
        /// <summary>
        /// Opens a non-modal editor in new mode; Activate brings it to the front.
        /// </summary>
        private void AddProduct_Click(object sender, RoutedEventArgs e)
        {
            FunctionRecord.Current.Record(GtaFunctions.Shopyy_Product_AddProduct);
            var addWin = new EditProduct(true);
            addWin.Show();
            addWin.Activate();
        }

        #endregion

        #region 批量操作
        /// <summary>
        /// The confirmation shows the number of selected products. The task title combines the shop
        /// nickname with that count.
        /// </summary>
        private void BatchPublish_Click(object sender, RoutedEventArgs e)
        {
            //批量发布产品
            FunctionRecord.Current.Record(GtaFunctions.Shopyy_Product_BatchPublish);
            if (CheckIsSelect())
                if (MessageBoxHelper.ConfirmYesNo(string.Format("确定发布选中的{0}个产品？", GetSeletctProducts.Count())))
                {
                    TaskEngine.AddTask
                    (
                      new GTATask
                      (
                          string.Format("{0}批量发布{1}个产品", _productBLL.CurrentShop.Nickname, GetSeletctProducts.Length),
                          new Action<ShopyyProductSimply[], GTATask>(_productBLL.ReleaseProductBatch),
                          true,
                          true,
                          new object[] { GetSeletctProducts }
                      )
                  );
                }
        }

        /// <summary>
        /// BatchEditHelper gets the shop, the window that hosts this page (found with
        /// Window.GetWindow) and the current selection.
        /// </summary>
        private void BatchEdit_Click(object sender, RoutedEventArgs e)
        {
            FunctionRecord.Current.Record(GtaFunctions.Shopyy_Product_BatchEdit);
            if (CheckIsSelect())
            {
                var bat = new JSON.GTA.Shopyy.BatchEdit.BatchEditHelper();
                bat.Run(_productBLL.CurrentShop, Window.GetWindow(this), GetSeletctProducts);
            }
        } 
        #endregion

        #region 采集相关
        private void CaptureSingle_Click(object sender, RoutedEventArgs e)
        {
            //选择一条采集
            FunctionRecord.Current.Record(GtaFunctions.Shopyy_Product_CaptureSingle);
            // ImportDelegate is the callback the capture window uses to import what it captured
            // into this shop.
            var capSingle = new JSON.GTA.CaptureData.CapturePerWindows(_productBLL.CurrentShop, this.ImportDelegate);
            capSingle.ShowDialog();
        }
        /// <summary>
        /// Any exception from the dialog is shown as an error message and reported back as false,
        /// so it does not propagate into the calling capture window.
        /// </summary>
        private bool? ImportDelegate(CaptureProduct[] product, OnlineShop currentShop, CaptureDelegate.CallBackDetailTemplates detailTemplates)
        {
            try
            {
                return IsShowDialog(product, currentShop, detailTemplates);
            }
            catch (Exception ex)
            {
                MessageBoxHelper.ShowMessage("错误", ex.Message);
                return false;
            }
        }
        /// <summary>
        /// Can be called from any thread. When IsUIThread is true, it shows CollectASingle modally
        /// with the single target shop and returns true only for a DialogResult of true. Otherwise
        /// it calls itself again through Dispatcher.Invoke, which blocks the caller until the
        /// dialog closes, and then unboxes the result.
        /// </summary>
        public bool IsShowDialog(CaptureProduct[] capturePro, OnlineShop toShop, CaptureDelegate.CallBackDetailTemplates detailTemplates)
        {
            if (Application.Current.IsUIThread())
            {
                var wh = new CollectASingle(capturePro, new OnlineShop[] { toShop }, detailTemplates);
                return wh.ShowDialog() == true;
            }
            else
                return (bool)Application.Current.Dispatcher.Invoke(new Func<CaptureProduct[], OnlineShop, CaptureDelegate.CallBackDetailTemplates, bool>(this.IsShowDialog), capturePro, toShop, detailTemplates);

        }
        private void CaptureMultiple_Click(object sender, RoutedEventArgs e)
        {
            //多条采集
            FunctionRecord.Current.Record(GtaFunctions.Shopyy_Product_CaptureMultiple);
            // Multi-item capture receives the same shop and callback, wrapped in a
            // CaptureViewModel.
            var capMul = new JSON.GTA.CaptureData.CaptureWindows(new CaptureViewModel(_productBLL.CurrentShop, this.ImportDelegate));
            capMul.ShowDialog();
        }
        private void ImprotForCapture_Click(object sender, RoutedEventArgs e)
        {
            //显示已采集的产品
            FunctionRecord.Current.Record(GtaFunctions.Shopyy_Product_ImprotForCapture);
            // Lists products already captured, with ImportDelegate as their import callback.
            var imporCap = new JSON.GTA.CaptureData.ShowProductList(_productBLL.CurrentShop, this.ImportDelegate);
            imporCap.ShowDialog();
        }

        #endregion

        #region 搬家
        private void ImportProduct_Click(object sender, RoutedEventArgs e)
        {
            //打开搬家界面，导入产品
            FunctionRecord.Current.Record(GtaFunctions.Shopyy_Product_ImportProduct);
            // A click handler already runs on the UI thread, so this Invoke executes
            // synchronously. MutualShop receives ProductImport.ImportProduct as its import
            // callback.
            this.Dispatcher.Invoke(new Action(() =>
            {
                var mss = new JSON.GTA.PMS.View.MutualShop(_productBLL.CurrentShop, ProductImport.ImportProduct);
                mss.ShowDialog();
            }));
        }
        
        #endregion

        private void DeleteProducts_Click(object sender, RoutedEventArgs e)
        {
            //永久删除产品
            FunctionRecord.Current.Record(GtaFunctions.Shopyy_Product_DeleteProducts);
            if (CheckIsSelect())
                if (MessageBoxHelper.ConfirmYesNo(string.Format("确定永久删除选中的{0}个产品？", GetSeletctProducts.Count())))
                {
                    // The wait state is set before the background delete starts, and
                    // DefaultCallBack clears it when the delete finishes.
                    _productBLL.IsWait = true;
                    _productBLL.WaitMessage = "正在删除产品，请稍后...";
                    // Runs DeleteProduct off the UI thread on the selected array, with
                    // DefaultCallBack as the completion.
                    ThreadProxy.Execute<ShopyyProductSimply[], bool>(_productBLL.DeleteProduct, GetSeletctProducts, DefaultCallBack);
                    
                }
        }

        /// <summary>
        /// Always clears the wait flag and message first. It then shows the error message only if
        /// the operation failed; success shows nothing.
        /// </summary>
        private void DefaultCallBack(ThreadProxyCallbackResult result)
        {
            _productBLL.IsWait = false;
            _productBLL.WaitMessage = string.Empty;
            if (result.HasError)
            {
                MessageBoxHelper.ShowMessage(result.Error.Message);
            }
        }

        #region 搜索

        /// <summary>
        /// The IsInitialized check skips selection changes raised while the page is still loading.
        /// A mode change only triggers a new search when a keyword is present.
        /// </summary>
        private void serchMode_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (this.IsInitialized)
            {
                if (!string.IsNullOrWhiteSpace(this.keyword.Text))
                {
                    this.Search();
                }
            }
        }

        /// <summary>
        /// Enter always searches. When the box is emptied, a search runs only if the BLL reports an
        /// active search, so an earlier filter gets replaced by an empty-keyword search.
        /// </summary>
        private void Keyword_KeyUp(object sender, KeyEventArgs e)
        {
            //搜索框 回车键搜索
            if (e.Key == Key.Return)
            {
                Search();
            }
            else if (this.keyword.Text == "")
            {
                if (_productBLL.HasSearch)
                    Search();
            }
        }
        private void BtnSearch_Click(object sender, RoutedEventArgs e)
        {
            //搜索
            Search();
        }
        /// <summary>
        /// Mode index 0 is passed to the BLL as true, and every other index as false.
        /// </summary>
        private void Search()
        {
            if (this.IsInitialized)
            {
                FunctionRecord.Current.Record(GtaFunctions.Shopyy_Product_Search);
                _productBLL.Search(this.keyword.Text, this.serchMode.SelectedIndex == 0);
            }
        }

        #endregion

        #region 重置查询
        private void Reset_Click(object sender, RoutedEventArgs e)
        {
            FunctionRecord.Current.Record(GtaFunctions.Shopyy_Product_ResetSearch);
            ResetSearch();
        }
        /// <summary>
        /// Clears the keyword, sets the mode back to index 0, and deselects every selected filter
        /// item on MultiFonctionGridViewColumn columns; other column types are skipped. It then
        /// searches so the BLL applies the cleared state.
        /// </summary>
        private void ResetSearch()
        {
            keyword.Text = string.Empty;
            serchMode.SelectedIndex = 0;
            //清空筛选器
            foreach (var item in productsControls.ProductGridView.Columns)
            {
                var col = item as MultiFonctionGridViewColumn;
                if (col != null)
                {
                    if (col.FilterItems != null)
                        foreach (var fil in col.FilterItems)
                        {
                            if (fil.IsSelected)
                                fil.IsSelected = false;
                        }
                }
            }
            Search();
        }
        #endregion

        #region 编辑产品
        /// <summary>
        /// Keeps the detail control's LocalId in step with the list's selected local ID.
        /// </summary>
        private void productsControls_SelectedLocalIdChanged(object sender, EventArgs e)
        {
            this.productControl.LocalId = this.productsControls.SelectedLocalId;
        }

        /// <summary>
        /// Only rows whose DataContext is a ShopyyProductSimply open an editor. Marking the event
        /// handled stops further handling of the double click.
        /// </summary>
        private void productList_ItemDoubleClick(object sender, MouseButtonEventArgs e)
        {
            var lib = sender as Control;
            if (lib.DataContext is ShopyyProductSimply)
            {
                var entity = lib.DataContext as ShopyyProductSimply;
                // Every double click opens its own non-modal editor for that product's local ID.
                var shSingle = new EditProduct(false, entity.ProLocalId);
                shSingle.Show();
                e.Handled = true;
            }
        }
        private void CommonAttriSet_Click(object sender, RoutedEventArgs e)
        {
            FunctionRecord.Current.Record(GtaFunctions.Shopyy_Product_CommonAttriSet);
            var captureView = new CommonPropertyManage();
            captureView.ShowDialog();
        }
        #endregion

        #region 产品导出至搬家店铺
        /// <summary>
        /// 导出选中产品至其他搬家店铺
        /// </summary>
        private void ExportToShop_Click(object sender, RoutedEventArgs e)
        {
            if (CheckIsSelect())
            {
                var importSelectShop = new ImportSelectShop(_productBLL.CurrentShop);
                // Continues only when the dialog returns true and at least one target shop was
                // chosen.
                if (importSelectShop.ShowDialog() == true && importSelectShop.SelectShops.Any())
                {
                    // improtTask always runs on the UI thread, either directly or through
                    // Dispatcher.Invoke.
                    if (Application.Current.IsUIThread())
                        improtTask(importSelectShop.SelectShops, GetSeletctProducts);
                    else
                        Application.Current.Dispatcher.Invoke(new Action<List<OnlineShop>, ShopyyProductSimply[]>(improtTask), importSelectShop.SelectShops, GetSeletctProducts);
                }
            }
        }

        /// <summary>
        /// Queues import as a task. The chosen shops and the selected items follow the two task
        /// flags as its arguments.
        /// </summary>
        private void improtTask(List<OnlineShop> importSelectShops, ShopyyProductSimply[] items)
        {
            TaskEngine.AddTask
            (
                new GTATask
                (
                    "导出选中产品至其他店铺...",
                    new Action<List<OnlineShop>, ShopyyProductSimply[], GTATask>(import),
                    true,
                    false,
                    importSelectShops, items
                )
            );
        }

        /// <summary>
        /// Task body. It loads each selected product from local storage by its local ID, stamps it
        /// with the current shop's ID, and converts it to a PMSProduct. It then hands the whole
        /// batch to ProductImportToShop along with the source shop and the target shops.
        /// </summary>
        private void import(List<OnlineShop> importSelectShops, ShopyyProductSimply[] items, GTATask task)
        {
            List<PMSProduct> proListTemp = new List<PMSProduct>();
            foreach (var item in items)
            {
                ShopyyProduct shProduct = _productBLL.QureyLocalProductById(item.ProLocalId);
                // ShopId is cast from the shop's ShopId to int before conversion.
                shProduct.ShopId = (int)_productBLL.CurrentShop.ShopId;
                proListTemp.Add(PMS.ProductConvert.ProductConvert.ConvertToPMS(shProduct));
            }
            ProductImportToShop.CreateProductManager(proListTemp.ToArray(), _productBLL.CurrentShop, importSelectShops, true);
            // When no task is supplied, no message is set. The message names only the first target
            // shop, even if several were chosen.
            if (task != null)
            {
                task.Message = string.Format("已成功搬家{0}个产品到{1}店铺，请至该店铺进行查看", items.Length, importSelectShops.First().Nickname);
            }
        } 
        #endregion

        #region 水印
        /// <summary>
        /// Opens the watermark manager for the current shop as a modal dialog.
        /// </summary>
        private void WatermarkManage_Click(object sender, RoutedEventArgs e)
        {
            var manage = new WatermarkManage(_productBLL.CurrentShop);
            manage.ShowDialog();
        }

        private void WatermarkAdd_Click(object sender, RoutedEventArgs e)
        {
            // Adds a watermark for the current shop; the other two constructor arguments are
            // passed as null.
            var ad = new AddWatermark(_productBLL.CurrentShop, null, null);
            ad.ShowDialog();
        }

        private void WatermarkDefault_Click(object sender, RoutedEventArgs e)
        {
            //设置并使用默认水印
            var df = new DefaultWatermarkSettingOld(_productBLL.CurrentShop);
            // Modal dialog for the default watermark setting of the current shop.
            df.ShowDialog();
        } 
        #endregion
    }
}
