/*
 * Code-behind for a WPF page that manages one shop's Jumia products. The constructor creates a
 * ProductBLL that serves as the page's DataContext and as the target of every product operation,
 * and its Refresh event reloads the product list. Most buttons record the function use and, when
 * they act on selected rows, check the selection and ask for confirmation. They then either queue
 * a GTATask with TaskEngine, run work through ThreadProxy with DefaultCallBack clearing the busy
 * state, or open a modal window. Capture windows receive ImportDelegate, which shows the
 * CollectASingle dialog on the UI thread, and search input is passed to the BLL as a keyword plus
 * a mode flag.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using JSON.GTA.BasicLibrary;
using JSON.GTA.ControlLibrary;
using JSON.GTA.ControlLibrary.Watermark;
using JSON.GTA.API.Contract;
using JSON.GTA.CaptureData;
using CaptureDelegate = JSON.GTA.CaptureData.CaptureDelegate;
using JSON.GTA.Entity;
using JSON.GTA.Jumia.BatchEdit;
using JSON.GTA.Jumia.BLL;
using JSON.GTA.Jumia.Entity;
using JSON.GTA.Jumia.ViewModel;
using JSON.GTA.PMS;
using JSON.GTA.Tasks;
using JSON.GTA.Utilities;
using System.Windows.Controls;
using System.Collections.Generic;

namespace JSON.GTA.Jumia.Views
{
    using Lang = JSON.GTA.Shopee.Lang;

    /// <summary>
    /// 产品管理页面
    /// </summary>
    public partial class ProductsManage : Page
    {
        /// <summary>
        /// Created per shop in the constructor. Bindings read IsWait and WaitMessage from it, so
        /// setting those properties here shows or hides the busy state.
        /// </summary>
        private ProductBLL _productBLL;
        /// <summary>
        /// Its ImportProduct method is passed to the MutualShop window as the callback that
        /// performs the cross-platform import.
        /// </summary>
        private ProductImport ProductImport;
        public ProductsManage(OnlineShop currentShop)
        {
            InitializeComponent();
            // The chained assignment makes the field and the DataContext the same instance, so
            // state changed through the field is what the XAML bindings see.
            this.DataContext = _productBLL = ProductBLL.CreateInstance(currentShop);
            this.ProductImport = new ViewModel.ProductImport(currentShop);
            // Whenever the BLL raises Refresh, the page reloads the list control.
            _productBLL.Refresh += _viewModel_Refresh;
        }

        private void _viewModel_Refresh(object sender, EventArgs e)
        {
            // Redraws the product list after the BLL signals that its data changed.
            productsControls.Refresh();
        }

        /// <summary>
        /// 下载产品
        /// </summary>
        private void DownloadProducts_Click(object sender, RoutedEventArgs e)
        {
            //功能操作记录
            FunctionRecord.Current.Record(GtaFunctions.Jumia_Product_DownloadProducts);

            // The answer does not cancel the download. Answering No still calls DownloadProduct,
            // only with false, and DownloadProduct decides what the flag changes.
            bool success = MessageBoxHelper.ConfirmYesNo("同步产品提示", "是否更新本地产品数据");
            _productBLL.DownloadProduct(success);
        }
        /// <summary>
        ///下载选中产品
        /// </summary>

        private void DownloadSelectProducts_Click(object sender, RoutedEventArgs e)
        {
            //功能操作记录
            FunctionRecord.Current.Record(GtaFunctions.Jumia_Product_DownloadSelectProducts);
            // Because of short-circuit evaluation, the confirmation appears only when rows are
            // selected; otherwise CheckIsSelect has already shown its own prompt.
            if (CheckIsSelect() && MessageBoxHelper.ConfirmYesNo("是否下载选中产品，并覆盖！"))
            {
                // The selected rows are read at click time and queued as the task's argument, so
                // later selection changes do not affect this task.
                TaskEngine.AddTask(new GTATask(
                    "同步选择的产品",
                    new Action<JumiaProductSimply[], GTATask>(_productBLL.DownloadSelectProductByProSimply),
                    true, true, GetSeletctProducts));
            }
        }
        /// <summary>
        /// Completion callback for the delete started in DeleteProducts_Click. It clears the busy
        /// state in every case, then shows the error message only when the result carries an error.
        /// </summary>
        private void DefaultCallBack(ThreadProxyCallbackResult result)
        {
            _productBLL.IsWait =false;
            _productBLL.WaitMessage = string.Empty;
            if (result.HasError)
            {
                MessageBoxHelper.ShowMessage(result.Error.Message);
            }
        }
        /// <summary>
        /// 添加产品按钮
        /// </summary>
        private void AddProduct_Click(object sender, RoutedEventArgs e)
        {
            //功能操作记录
            FunctionRecord.Current.Record(GtaFunctions.Jumia_Product_AddProduct);

            // true with id 0 opens the editor for a new product; a double-click on a row passes
            // false and that row's ProLocalId instead.
            Window window = new EditProduct(true, 0);
            window.Show();
            window.Activate();
        }
        /// <summary>
        /// 批量发布产品按钮
        /// </summary>
        private void BatchPublish_Click(object sender, RoutedEventArgs e)
        {
            //功能操作记录
            FunctionRecord.Current.Record(GtaFunctions.Jumia_Product_BatchPublish);

            // Each read of GetSeletctProducts builds a fresh array. Its count fills the question,
            // for example 3 selected rows give a message formatted with 3.
            if (CheckIsSelect() && MessageBoxHelper.ConfirmYesNo(String.Format(Lang.ProductShelvesQuestionMessage, GetSeletctProducts.Count())))
            {
                // The task label combines the shop nickname with the same selected count.
                TaskEngine.AddTask(new GTATask(
                    String.Format(Lang.ProductShelvesTaskLabel, _productBLL.CurrentShop.Nickname, GetSeletctProducts.Count()),
                    new Action<JumiaProductSimply[], GTATask>(_productBLL.ReleaseProductBatch), true, true, GetSeletctProducts));
            }
        }

        /// <summary>
        /// 获取选择的产品
        /// </summary>
        private JumiaProductSimply[] GetSeletctProducts
        {
            get
            {
                // Returns an empty array when nothing is selected. Cast throws
                // InvalidCastException if any selected item is not a JumiaProductSimply.
                return productsControls.OwnerListView.SelectedItems.Cast<JumiaProductSimply>().ToArray();
            }
        }
        /// <summary>
        /// 批量操作
        /// </summary>
        void BatchEdit_Click(object sender, RoutedEventArgs e)
        {
            //功能操作记录
            FunctionRecord.Current.Record(GtaFunctions.Jumia_Product_BatchEdit);

            if (CheckIsSelect())
            {
                // Window.GetWindow(this) supplies the page's hosting window to the batch editor.
                new BatchEditHelper().Run(_productBLL.CurrentShop, Window.GetWindow(this), GetSeletctProducts);
            }
        }
        /// <summary>
        /// 检查是否有选中产品
        /// </summary>
        /// <returns></returns>
        private bool CheckIsSelect()
        {
            // Returns true when at least one row is selected; otherwise it shows the prompt itself
            // and returns false, so callers need no message of their own.
            if (productsControls.OwnerListView.SelectedItems.Count > 0)
                return true;
            else
                MessageBoxHelper.ShowMessage("请选择需要操作的产品！");
            return false;
        }

        #region Capture Products...

        private void CaptureSingle_Click(object sender, RoutedEventArgs e)
        {
            //功能操作记录
            FunctionRecord.Current.Record(GtaFunctions.Jumia_Product_CaptureSingle);
            CaptureSingle();
        }

        private void CaptureSingle()
        {
            // ImportDelegate is handed to the modal capture window, which can call it back with
            // captured products.
            new CapturePerWindows(_productBLL.CurrentShop, ImportDelegate).ShowDialog();
        }

        /// <summary>
        /// Any exception from the dialog becomes false, so the capture window gets false on failure
        /// instead of an exception.
        /// </summary>
        private bool? ImportDelegate(global::GTA.Collect.Model.CollectBox.CaptureProduct[] product, OnlineShop currentShop, CaptureDelegate.CallBackDetailTemplates detailTemplates)
        {
            try
            {
                return IsShowDialog(product, currentShop, detailTemplates);
            }
            catch (Exception)
            {
                return false;
            }
        }

        public bool IsShowDialog(global::GTA.Collect.Model.CollectBox.CaptureProduct[] capturePros, OnlineShop toShop, CaptureDelegate.CallBackDetailTemplates detailTemplates)
        {
            // When called from a non-UI thread, the method re-invokes itself through the
            // dispatcher, because the dialog must be created on the UI thread.
            if (Application.Current.IsUIThread())
            {
                bool? dialogResult = new CollectASingle(capturePros, toShop, detailTemplates).ShowDialog();
                // A null dialog result (closed without a decision) counts as false.
                return dialogResult != null && (bool)dialogResult;
            }
            else
            {
                // Dispatcher.Invoke is synchronous, so the caller blocks until the user closes the
                // dialog. On the UI thread the call takes the first branch, so it recurses only
                // one level, and the boxed bool result is unboxed here.
                return (bool)Application.Current.Dispatcher.Invoke(new Func<global::GTA.Collect.Model.CollectBox.CaptureProduct[], OnlineShop, CaptureDelegate.CallBackDetailTemplates, bool>(IsShowDialog), capturePros, toShop, detailTemplates);
            }
        }

        private void CaptureMultiple_Click(object sender, RoutedEventArgs e)
        {
            //功能操作记录
            FunctionRecord.Current.Record(GtaFunctions.Jumia_Product_CaptureMultiple);
            // The multi-capture view model gets the same ImportDelegate, so its captured products
            // reach CollectASingle in the same way.
            new CaptureWindows(new CaptureViewModel(_productBLL.CurrentShop, ImportDelegate)).ShowDialog();
        }

        private void ImprotForCapture_Click(object sender, RoutedEventArgs e)
        {
            //功能操作记录
            FunctionRecord.Current.Record(GtaFunctions.Jumia_Product_ImprotForCapture);
            // Both import-from-capture windows route their results through ImportDelegate.
            new CaptureProducts(_productBLL.CurrentShop, ImportDelegate).ShowDialog();
        }

        private void ImprotForCaptureOld_Click(object sender, RoutedEventArgs e)
        {
            //功能操作记录
            FunctionRecord.Current.Record(GtaFunctions.Jumia_Product_ImprotForCapture);
            // The older list window uses the same shop and delegate as CaptureProducts.
            new ShowProductList(_productBLL.CurrentShop, ImportDelegate).ShowDialog();
        }

        #endregion

        /// <summary>
        /// 从其他平台导入产品信息
        /// </summary>
        private void ImportProduct_Click(object sender, RoutedEventArgs e)
        {
            //功能操作记录
            FunctionRecord.Current.Record(GtaFunctions.Jumia_Product_ImportProduct);

            // The method group ProductImport.ImportProduct is the callback the MutualShop window
            // uses to bring products into this shop.
            new JSON.GTA.PMS.View.MutualShop(_productBLL.CurrentShop, ProductImport.ImportProduct).ShowDialog();
        }

        /// <summary>
        /// 删除选中产品
        /// </summary>
        private void DeleteProducts_Click(object sender, RoutedEventArgs e)
        {
            FunctionRecord.Current.Record(GtaFunctions.Jumia_Product_DeleteProducts);
            if (CheckIsSelect() && MessageBoxHelper.ConfirmYesNo(Lang.ProductDelectionQuestionMessage))
            {
                // The busy state is set before the background call starts, and DefaultCallBack
                // clears it when the call finishes.
                _productBLL.IsWait =true;
                _productBLL.WaitMessage = Lang.ProductDelectionTaskLabel;
                // Runs _productBLL.DeleteProduct on the selected array and passes its result to
                // DefaultCallBack.
                ThreadProxy.Execute<JumiaProductSimply[], bool>(_productBLL.DeleteProduct, GetSeletctProducts, DefaultCallBack);
            }
        }

        private void serchMode_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // SelectionChanged can fire while the page is still initializing, before keyword is
            // ready. Changing the mode with a blank keyword would not change the results, so no
            // search runs then.
            if (IsInitialized)
            {
                if (!String.IsNullOrWhiteSpace(keyword.Text))
                {
                    Search();
                }
            }
        }
        private void Keyword_KeyUp(object sender, KeyEventArgs e)
        {
            // A search runs on Enter, or when the box has been emptied while a search is active.
            // For example, deleting the last character of a search term reloads with an empty
            // keyword, which restores the full list.
            if (e.Key == Key.Return || (keyword.Text == "" && _productBLL.HasSearch))
            {
                Search();
            }
        }
        private void BtnSearch_Click(object sender, RoutedEventArgs e)
        {
            //功能操作记录
            FunctionRecord.Current.Record(GtaFunctions.Jumia_Product_Search);

            Search();
        }
        private void Search()
        {
            if (IsInitialized)
            {
                // Mode index 0 is passed as true, and every other index as false.
                _productBLL.Search(keyword.Text, serchMode.SelectedIndex == 0);
            }
        }

        private void Reset_Click(object sender, RoutedEventArgs e)
        {
            //功能操作记录
            FunctionRecord.Current.Record(GtaFunctions.Jumia_Product_ResetSearch);

            ResetSearch();
        }
        private void ResetSearch()
        {

            // Clears the keyword, the mode and every column filter, then runs a single Search at
            // the end so all the resets apply at once.
            keyword.Text = string.Empty;
            serchMode.SelectedIndex = 0;
            foreach (var item in productsControls.ProductGridView.Columns)
            {
                // Only MultiFonctionGridViewColumn columns that have a filter list are reset;
                // other columns are skipped.
                JSON.GTA.Controls.MultiFonctionGridViewColumn m = item as JSON.GTA.Controls.MultiFonctionGridViewColumn;
                if (m != null && m.FilterItems != null)
                {
                    foreach (JSON.GTA.Controls.FilterItem fi in m.FilterItems)
                    {
                        if (fi.IsSelected)
                            fi.IsSelected = false;
                    }
                }
            }
            Search();
        }
        private void productList_Filter(object sender, JSON.GTA.Controls.FilterEventArgs e)
        {
            // The BLL decides per item whether a row passes the column filters.
            e.Accepted = _productBLL.Filter(e.Item);
        }
        private void productsControls_SelectedLocalIdChanged(object sender, EventArgs e)
        {
            // Keeps the detail control showing whichever product is selected in the list.
            productControl.LocalId = productsControls.SelectedLocalId;
        }
        private void productList_ItemDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // sender is the clicked row, and its DataContext is the bound product. Rows bound to
            // anything else are ignored, and e.Handled marks the double-click as handled.
            Control control = sender as Control;
            if (control.DataContext is JumiaProductSimply)
            {
                JumiaProductSimply currentSelect = control.DataContext as JumiaProductSimply;
                Window window = new EditProduct(false, currentSelect.ProLocalId);
                window.Show();
                e.Handled = true;
            }
        }

        private void ExportToShop_Click(object sender, RoutedEventArgs e)
        {
            if (CheckIsSelect())
            {
                var importShop = new JSON.GTA.PMS.View.ImportSelectShop(_productBLL.CurrentShop);
                // Export continues only when the shop picker is confirmed and at least one target
                // shop is chosen.
                if (importShop.ShowDialog() == true && importShop.SelectShops.Any())
                {
                    // The task is always queued from the UI thread; the dispatcher is used when
                    // this code runs elsewhere.
                    if (Application.Current.IsUIThread())
                    {
                        improtTask(importShop.SelectShops, GetSeletctProducts);
                    }
                    else
                    {
                        Application.Current.Dispatcher.Invoke(new Action<List<OnlineShop>, JumiaProductSimply[]>(improtTask), importShop.SelectShops, GetSeletctProducts);
                    }
                }
            }
        }

        /// <summary>
        /// 导入任务
        /// </summary>
        /// <param name="importSelectShops"></param>
        /// <param name="items"></param>
        private void improtTask(List<OnlineShop> importSelectShops, JumiaProductSimply[] items)
        {
            // TaskEngine runs import with the chosen shops and rows, and passes in the task itself
            // as the last argument.
            TaskEngine.AddTask(new GTATask("导出选中产品至其他店铺...", new Action<List<OnlineShop>, JumiaProductSimply[], GTATask>(import), true, false, importSelectShops, items));
        }

        /// <summary>
        /// 执行导入
        /// </summary>
        /// <param name="importSelectShops"></param>
        /// <param name="items"></param>
        private void import(List<OnlineShop> importSelectShops, JumiaProductSimply[] items, GTATask task)
        {
            // Each row is reloaded by ProLocalId from local storage and stamped with the current
            // shop's id. It is then converted to a PMS product priced in this shop's currency.
            List<PMSProduct> products = new List<PMSProduct>();
            foreach (var item in items)
            {
                var product = _productBLL.QureyLocalProductById(item.ProLocalId);
                product.ShopId = _productBLL.CurrentShop.ShopId;
                PMSProduct newProduct = JSON.GTA.PMS.ProductConvert.ProductConvert.ConvertToPMS(product);
                newProduct.Currency = _productBLL.CurrentShop.ToCurrency();
                products.Add(newProduct);
            }

            // All converted products go to the PMS importer in one call, along with the source
            // shop and the target shops.
            JSON.GTA.PMS.ProductImportToShop.CreateProductManager(products.ToArray(), _productBLL.CurrentShop, importSelectShops);
            // task can be null when import is called without a task; only then is the completion
            // message skipped.
            if (task != null)
            {
                task.Message = Lang.ProductPmsTaskOver;
            }
        }

        #region 水印管理

        private void WatermarkManage_Click(object sender, RoutedEventArgs e)
        {
            // Modal watermark management for the current shop.
            new WatermarkManage(_productBLL.CurrentShop).ShowDialog();
        }

        private void WatermarkAdd_Click(object sender, RoutedEventArgs e)
        {
            // Opens the add-watermark dialog for this shop, with its two other arguments null.
            new AddWatermark(_productBLL.CurrentShop, null, null).ShowDialog();
        }

        private void WatermarkDefault_Click(object sender, RoutedEventArgs e)
        {
            // Opens the default-watermark settings for the current shop.
            new DefaultWatermarkSettingOld(_productBLL.CurrentShop).ShowDialog();
        }
        #endregion

        private void Capture_Click(object sender, RoutedEventArgs e)
        {
            // Opens the URL returned by CollectAPI through WebUtility.OpenUrl.
            WebUtility.OpenUrl(CollectAPI.CreateInstance().GetUrl());
        }

        /// <summary>
        /// 1688登录
        /// </summary>
        private void AlibabaLogin_Click(object sender, RoutedEventArgs e)
        {
            //功能操作记录
            FunctionRecord.Current.Record(GtaFunctions.Jumia_Product_AlibabaLogin);
            // Modal window for the 1688 login, which takes no shop argument.
            new AlibabaShopManager().ShowDialog();
        }

        /// <summary>
        /// 1688抓取界面
        /// </summary>
        private void Capture1688_Click(object sender, RoutedEventArgs e)
        {
            //功能操作记录
            FunctionRecord.Current.Record(GtaFunctions.Jumia_Product_Capture1688);
            // Opens the 1688 capture window modally, with no shop argument.
            new CaptureCnAlibaba().ShowDialog();
        }
        #region 方法

        #region 抓取

        /// <summary>
        /// Records the same function and opens the same CaptureProducts window as
        /// ImprotForCapture_Click.
        /// </summary>
        private void ImprotForCaptureclick()
        {
            //功能操作记录
            FunctionRecord.Current.Record(GtaFunctions.Jumia_Product_ImprotForCapture);
            new CaptureProducts(_productBLL.CurrentShop, ImportDelegate).ShowDialog();
        }

        /// <summary>
        /// Overload with an EventArgs parameter; it does the same as the RoutedEventArgs handler.
        /// </summary>
        private void ImprotForCapture_Click(object sender, EventArgs e)
        {
            //功能操作记录
            FunctionRecord.Current.Record(GtaFunctions.Jumia_Product_ImprotForCapture);
            new CaptureProducts(_productBLL.CurrentShop, ImportDelegate).ShowDialog();
        }
        #endregion

        #endregion
    }
}
