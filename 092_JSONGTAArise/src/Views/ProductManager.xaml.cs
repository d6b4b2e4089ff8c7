/*
 * Code-behind for the product management view of one online shop. Each toolbar or menu handler
 * checks the list selection, asks for confirmation or options in a dialog, then hands the work
 * either to ThreadProxy.Execute (background work plus a UI callback) or to a GTATask queued in
 * TaskEngine. The ProductBLL created in the constructor is both the DataContext and the shared
 * state: handlers set its IsWaiting and WaitMessage before background work, and the callbacks
 * clear them. Background code loads full products by local id, edits them and saves each with
 * EnsureLocalLatest. Dialogs needed from worker threads are marshalled through
 * Application.Current.Dispatcher, and Excel export builds its columns from the nested enum,
 * optionally overridden by saved XML templates.
 */
using JSON.GTA.API.Contract;
using JSON.GTA.Arise.BLL;
using JSON.GTA.Arise.DataPacket;
using JSON.GTA.Arise.Entity;
using JSON.GTA.Arise.ViewModel;
using JSON.GTA.BLL;
using JSON.GTA.CaptureData;
using CaptureDelegate = JSON.GTA.CaptureData.CaptureDelegate;
using JSON.GTA.ControlLibrary;
using JSON.GTA.ControlLibrary.Watermark;
using MarketingModuleNew = JSON.GTA.ControlLibrary.MarketingModuleNew.MarketingModuleNew;
using JSON.GTA.ControlLibrary.MelroDex;
using JSON.GTA.Entity;
using JSON.GTA.Excel;
using JSON.GTA.Exceptions;
using JSON.GTA.PMS;
using JSON.GTA.PMS.ProductConvert;
using JSON.GTA.PMS.View;
using JSON.GTA.Tasks;
using JSON.GTA.Utilities;
using Microsoft.Win32;
using NPOI.SS.UserModel;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.IO;
using JSON.GTA.Controls;
using System.Collections;
using System.Xml;
using System.Text;
using System.Web;
using JSON.GTA.Arise.BatchEdit;
using HtmlAgilityPack;

using System.Windows.Resources;
using NPOI.HSSF.UserModel;
using System.Windows.Controls.Primitives;
using GTA.Collect.Model.CollectBox;
using Button = System.Windows.Controls.Button;
using ComboBox = System.Windows.Controls.ComboBox;
using JSON.GTA.Arise.Controls;
using GTA.AliTranslate.SdkModel;

namespace JSON.GTA.Arise.Views
{
    using Lang = JSON.GTA.Arise.Properties.Lang;
    /// <summary>
    /// ProductManager.xaml 的交互逻辑
    /// </summary>
    public partial class ProductManager
    {
        #region 私有字段

        /// <summary>
        /// Created from the shop in the constructor and set as the DataContext. It holds the list
        /// data, the search state and the wait indicator the view binds to, and runs the product
        /// operations the handlers call.
        /// </summary>
        private ProductBLL _productBLL;
        /// <summary>
        /// Shop passed to the constructor. It is used for some dialogs and for data packet export,
        /// while many other handlers use _productBLL.CurrentShop instead.
        /// </summary>
        private readonly OnlineShop _shop;
        /// <summary>
        /// Import helper for this shop. ImportProduct_Click passes its ImportProduct to MutualShop,
        /// and ImportDelegate uses its CaptureImport for direct capture imports.
        /// </summary>
        private ProductImport ProductImport;
        /// <summary>
        /// Set when a batch translation task is queued and reset in the finally block of the
        /// worker, so a second request is refused while one is pending or running.
        /// </summary>
        private bool _batchTranslate = false;

        #endregion 私有字段

        public ProductManager(OnlineShop shop)
        {
            // The XAML must load first because the constructor and later handlers use named
            // elements such as productList.
            InitializeComponent();
            // GetExcelTemplate below writes to _productBLL.ExportSheet, so the BLL has to be
            // assigned before that call.
            this.DataContext = _productBLL = ProductBLL.CreateInstance(shop);
            // The BLL raises Refresh when its data changes, and the handler redraws the list.
            _productBLL.Refresh += _productBLL_Refresh;
            _shop = shop;
            // Fills the template list from the XML files in the current shop's template folder,
            // and creates the folder on first use.
            GetExcelTemplate();

            // Subscribes to the global key hook; the handler filters out events that belong to
            // other tabs.
            KeyHookBLL.Current.KeyHookSpecialEvent += Current_KeyHookSpecialEvent;
            ProductImport = new ProductImport(shop);
        }

        private void _productBLL_Refresh(object sender, EventArgs e)
        {
            productList.Refresh();
        }

        private void Current_KeyHookSpecialEvent(GTAKeyHookNode sender, KeyEventArgs e)
        {
            // The hook is global, so only events raised for the Product tab are handled here.
            if (sender.GTATab != GTAWindowTab.Product) return;
            //标记事件

            if (sender.Sender is MarkItem)
            {
                //自定义标记
                MarkItem mark = sender.Sender as MarkItem;
                // Custom marks pass the item's Value instead of the item. Every other mark type
                // passes the MarkItem itself, and its Type selects the action in OnMark(MarkItem).
                if (mark.Type == MarkItemType.Custom)
                    OnMark(mark.Value);
                else
                    OnMark(mark);
            }
        }

        #region 新增产品

        private void Added_Click(object sender, RoutedEventArgs e)
        {
            // Opens the editor in add mode, with local id 0, as a modal dialog.
            new EditProduct(true, 0).ShowDialog();
        }

        #endregion 新增产品

        #region 下载产品

        private void DownloadSelect_Click(object sender, RoutedEventArgs e)
        {
            DownloadSelect();
        }

        private void DownloadSelect()
        {
            // Stops unless the list reports a selection.
            if (!productList.CheckIsSelected()) return;
            // The confirmation warns that the download overwrites the local product data.
            if (MessageBoxHelper.Confirm("确定同步所有产品数据，并覆盖本地产品信息！"))
            {
                // The selected rows are the single element of the argument array, so
                // DownloadSelect receives the whole array as one parameter.
                TaskEngine.AddTask(new GTATask(Lang.SyncSelectedProducts, _productBLL.DownloadSelect, true
                , true, new object[] { productList.GetSelectedItems() }));
            }
        }

        private void DownloadALL_Click(object sender, RoutedEventArgs e)
        {
            // The Yes/No answer decides whether local product data is updated, and it is passed to
            // DownloadAll as its first argument.
            var update = MessageBoxHelper.ConfirmYesNo("同步产品提示", "是否更新本地产品数据", null);
            TaskEngine.AddTask(new GTATask(string.Format(Lang.SyncAllProducts, _productBLL.CurrentShop), _productBLL.DownloadAll, true, true, update, null));
        }

        private void DownloadByConditions_Click(object sender, RoutedEventArgs e)
        {
            new DownloadProductByConditions(_productBLL).ShowDialog();
        }

        #endregion 下载产品

        #region 发布产品

        /// <summary>
        /// 检测违禁词
        /// </summary>
        /// <param name="selectedProducts">产品</param>
        /// <param name="isMultilin">选择多线程</param>
        /// <returns>返回违禁词检测的结果</returns>
        public AriseProduct[] CheckProhibited(AriseProductSimply[] selectedProducts, bool isMultilin, Entity.TortActionSetting setting)
        {
            // Collects the products that may go on to publishing; this is the return value.
            List<AriseProduct> productItems = new List<AriseProduct>();

            // Products with hits under the Remind action; they are shown to the user for a
            // decision.
            List<AriseProduct> products = new List<AriseProduct>();
            // With NoCheck no scan runs, and every product passes with its ErrorMessage cleared.
            var isReject = setting.SelectTortActionType != TortActionType.NoCheck;
            if (isReject)
            {
                // White words are loaded once before the loop, not once per product.
                _productBLL.GetWhiteWords();
            }
            foreach (var item in selectedProducts)
            {
                // The selection holds AriseProductSimply rows, so the full AriseProduct is loaded
                // by its local id.
                var local = _productBLL.QureyLocalProductById(item.ProLocalId);

                // Cleared first so that a message left over from an earlier run cannot count as a
                // hit.
                local.ErrorMessage = string.Empty;

                if (isReject)
                {
                    // Each product is checked on its own; the outcome is read back from
                    // ErrorMessage below.
                    _productBLL.CheckProhibitedProcess(isMultilin, setting, new[] { local });
                }

                if (!string.IsNullOrWhiteSpace(local.ErrorMessage))
                {
                    // Under Remind the product goes to the review list and also stays in the
                    // result, pending the user's decision in the dialog.
                    if (setting.SelectTortActionType == TortActionType.Remind)
                    {
                        products.Add(local);
                        productItems.Add(local);
                    }
                    else
                    {
                        // Any other action type drops the product. It is marked PublishFail and
                        // saved locally, so the failure shows in the list.
                        local.LocalState = ProductLocalStatus.PublishFail;
                        _productBLL.EnsureLocalLatest(local, true, true);
                    }
                }
                else
                {
                    productItems.Add(local);
                }
            }



            // This method runs on a worker thread started by releaseSelect. The review dialog is
            // therefore shown on the UI thread through Dispatcher.Invoke, which blocks until the
            // dialog closes.
            if (products.Any())
            {
                Application.Current.Dispatcher.Invoke(() =>
                {
                    var win = new ProductProhibitedList(_shop, products.ToArray()).ShowDialog();
                    // Unless the review dialog returns true, the whole batch is cancelled: the
                    // list is cleared and an empty array is returned. The return statement only
                    // leaves the lambda.
                    if (win != true)
                    {
                        productItems.Clear();
                        return;
                    }
                });
            }
            // Example with Remind: 5 selected products, 2 of them with hits, give 5 products if
            // the dialog is confirmed and none if it is not. With another action type, the 2 are
            // marked failed and 3 are returned.
            return productItems.ToArray();
        }

        private void PublishSelect_Click(object sender, RoutedEventArgs e)
        {
            releaseSelect();
        }

        private void releaseSelect()
        {
            if (!productList.CheckIsSelected()) return;
            if (MessageBoxHelper.ConfirmYesNo(String.Format("确定发布选中的{0}个产品？", productList.GetSelectedItems().Length), null))
            {
                // IsWaiting and WaitMessage drive the busy indicator, and ReleaseSelectCallBack
                // clears both.
                _productBLL.IsWaiting = true;
                var setting = _productBLL.GetTortActionSettings();
                if (setting.SelectTortActionType == TortActionType.NoCheck)
                {
                    _productBLL.WaitMessage = "正在准备要发布的数据，请稍后...";
                }
                else
                {
                    _productBLL.WaitMessage = "正在检测违禁词，请稍后...";
                }
                // The selection is captured here on the UI thread, before the worker starts.
                var pros = productList.GetSelectedItems();

                ThreadProxy.Execute(() =>
                {
                    // The returned array arrives as result.Result in ReleaseSelectCallBack; false
                    // is passed for isMultilin.
                    return CheckProhibited(pros, false, setting);
                }, ReleaseSelectCallBack);
            }
        }

        private void ReleaseSelectCallBack(ThreadProxyCallbackResult result)
        {
            _productBLL.IsWaiting = false;
            _productBLL.WaitMessage = string.Empty;
            if (result.HasError)
            {
                MessageBoxHelper.ShowMessage(result.Error.Message);
                return;
            }
            // An empty or missing array means every product was dropped or the review was
            // cancelled. The failure reasons are stored on the products themselves.
            var products = result.Result as AriseProduct[];
            if (products == null || !products.Any())
            {
                MessageBoxHelper.ShowMessage("发布任务结束，请在失败原因中查看产品发布失败原因");
                return;
            }
            // The remaining products are wrapped as one argument for ReleaseProductBatch. The
            // title holds the shop nickname and the count; for example, 3 products give a title
            // ending in 批量发布3个产品.
            TaskEngine.AddTask(new GTATask(string.Format("{0}批量发布{1}个产品", _productBLL.CurrentShop.Nickname, products.Length), _productBLL.ReleaseProductBatch, true, true, new object[] { products }));
        }

        #endregion 发布产品

        #region 导出产品

        private void ImportProduct_Click(object sender, RoutedEventArgs e)
        {
            // MutualShop is modeless, and it calls ProductImport.ImportProduct to do the import.
            var win = new MutualShop(_productBLL.CurrentShop, ProductImport.ImportProduct);
            win.Show();
        }

        private void ExportToShop_Click(object sender, RoutedEventArgs e)
        {
            if (!productList.CheckIsSelected()) return;
            var shopWin = new ImportSelectShop(_productBLL.CurrentShop);
            // Continues only when the dialog is confirmed and at least one target shop was picked.
            if (shopWin.ShowDialog() == true && shopWin.SelectShops.Any())
            {
                // A click handler normally runs on the UI thread; the Dispatcher branch covers
                // calls made from another thread.
                if (ApplicationExt.IsUIThread(Application.Current))
                {
                    improtTask(shopWin.SelectShops, productList.SelectedItems, shopWin.IsDirectImport);
                }
                else
                {
                    Application.Current.Dispatcher.Invoke(improtTask, shopWin.SelectShops, productList.SelectedItems, shopWin.IsDirectImport);
                }
            }
        }

        private void improtTask(List<OnlineShop> importSelectShops, AriseProductSimply[] items, bool isDirectImport)
        {
            // Queues the export. import receives the three values plus the running GTATask as its
            // last parameter.
            TaskEngine.AddTask(new GTATask("导出选中产品至其他店铺...", import, true, false, importSelectShops, items, isDirectImport));
        }

        /// <summary>
        /// Runs inside the task. It converts each selected product into a PMS product tagged with
        /// the current shop's id and currency, then hands the whole batch and the target shops to
        /// ProductImportToShop in one call. When task is null, the progress messages and pause
        /// checks are skipped.
        /// </summary>
        private void import(List<OnlineShop> importSelectShops, AriseProductSimply[] items, bool isDirectImport, GTATask task = null)
        {
            List<PMSProduct> pms = new List<PMSProduct>();
            foreach (var item in items)
            {
                if (task is not null)
                {
                    // Lets the user pause the task between products.
                    task.CheckIsPause();
                    task.Message = "正在导入产品，请稍后...";
                }
                var p = _productBLL.QureyLocalProductById(item.ProLocalId);

                // The source shop's id (cast to int) and its currency are stamped on the product
                // before conversion.
                p.ShopId = (int)_productBLL.CurrentShop.ShopId;
                p.CurrencyCode = _productBLL.CurrentShop.Currency;
                pms.Add(ProductConvert.ConvertToPMS(p));
            }
            ProductImportToShop.CreateProductManager(pms.ToArray(), _productBLL.CurrentShop, importSelectShops, isDirectImport);
            if (task is not null)
            {
                task.Message = Lang.ProductPmsTaskOver;
            }
        }

        #endregion 导出产品

        #region 图片采集

        private void Capture_Click(object sender, RoutedEventArgs e)
        {
            // Opens the collection page URL returned by CollectAPI.
            WebUtility.OpenUrl(CollectAPI.CreateInstance().GetUrl());
        }

        private void ImprotForCapture_Click(object sender, RoutedEventArgs e)
        {
            // CaptureProducts calls ImportDelegate back with the products the user picked.
            new CaptureProducts(_productBLL.CurrentShop, ImportDelegate).ShowDialog();
        }

        /// <summary>
        /// Callback for CaptureProducts. It returns false for null or empty input, imports directly
        /// when isDirectly is set, and otherwise asks the user through a matching dialog that
        /// depends on the number of products.
        /// </summary>
        private bool? ImportDelegate(CaptureProduct[] products, bool isDirectly, OnlineShop currentShop, CaptureDelegate.CallBackDetailTemplates detailTemplates)
        {
            if (products != null && products.Any())
            {
                if (isDirectly)
                {
                    return ProductImport.CaptureImport(products);
                }
                // One product opens MatchingProduct; two or more open BatchImportSelectTemplate.
                if (products.Length == 1)
                {
                    return IsShowDialog(products[0], currentShop, detailTemplates);
                }
                return IsShowDialog(products, currentShop, detailTemplates);
            }
            return false;
        }

        public bool IsShowDialog(CaptureProduct capturePro, OnlineShop toShop, CaptureDelegate.CallBackDetailTemplates detailTemplates)
        {
            // Off the UI thread, the method calls itself again through the dispatcher and returns
            // that result, so the dialog is always created on the UI thread.
            if (ApplicationExt.IsUIThread(Application.Current))
            {
                return new MatchingProduct(capturePro, new[] { toShop }, detailTemplates).ShowDialog() == true;
            }
            // The explicit Func type selects this single-product overload for the dispatcher call,
            // and the boxed bool is unboxed on return.
            return (bool)Application.Current.Dispatcher.Invoke(new Func<CaptureProduct, OnlineShop, CaptureDelegate.CallBackDetailTemplates, bool>(IsShowDialog), capturePro, toShop, detailTemplates);
        }

        public bool IsShowDialog(CaptureProduct[] capturePros, OnlineShop toShop, CaptureDelegate.CallBackDetailTemplates detailTemplates)
        {
            if (ApplicationExt.IsUIThread(Application.Current))
            {
                return new BatchImportSelectTemplate(capturePros, new[] { toShop }, detailTemplates).ShowDialog() == true;
            }
            // Same marshalling as the single-product overload, typed for the array version.
            return (bool)Application.Current.Dispatcher.Invoke(new Func<CaptureProduct[], OnlineShop, CaptureDelegate.CallBackDetailTemplates, bool>(IsShowDialog), capturePros, toShop, detailTemplates);
        }

        private void AlibabaLogin_Click(object sender, RoutedEventArgs e)
        {
            new AlibabaShopManager().ShowDialog();
        }

        private void TaobaoGlobalLogin_Click(object sender, RoutedEventArgs e)
        {
            new TaobaoGlobalShopManager().ShowDialog();
        }
        #endregion 图片采集

        #region 导入/导出(数据包/Excel)

        #region 数据包

        #region 导出数据包

        private void ExportForDataPacket_Click(object sender, RoutedEventArgs e)
        {
            ExportForDataPacket();
        }

        private void ExportForDataPacket()
        {
            if (!productList.CheckIsSelected()) return;
            // Nothing is exported unless the secondary password check passes.
            if (!VerifySecondaryPassword.Verify(Window.GetWindow(this), false)) return;
            // Zip is the default extension, and the filter also allows .pkg.
            var saveFile = new SaveFileDialog { DefaultExt = "*.zip", Filter = "Packet (*.zip)|*.zip|Packet (*.pkg)|*.pkg" };
            if (saveFile.ShowDialog() == true)
            {
                // Exports the selected rows together with the shop given to the constructor.
                ProductDataPacket.Export(saveFile.FileName, productList.GetSelectedItems(), _shop);
            }
        }

        #endregion 导出数据包

        #region 导入数据包

        private void ImprotForDataPacket_Click(object sender, RoutedEventArgs e)
        {
            ImportForDataPacket();
        }

        private void ImportForDataPacket()
        {
            // One dialog accepts both packets and Excel files, and ProductDataPacket.Import
            // receives the path whatever its extension.
            var openFile = new OpenFileDialog { DefaultExt = "*.pkg;*.zip", Filter = "Packet (*.pkg;*.zip;*.csv;*.xls;*.xlsx)|*.pkg;*.zip;*.csv;*.xls;*.xlsx|Packet (*.pkg)|*.pkg|Packet (*.zip)|*.zip|Excel (*.csv;*.xls;*.xlsx)|*.csv;*.xls;*.xlsx", Multiselect = false };
            if (openFile.ShowDialog() == true)
            {
                ProductDataPacket.Import(openFile.FileName, _shop);
            }
        }

        #endregion 导入数据包

        #endregion 数据包

        #region Excel

        #region 导出Excel

        /// <summary>
        /// Rebuilds the template list in _productBLL.ExportSheet from the *.xml files directly
        /// inside the current shop's ExcelTemplates\Product folder; subfolders are ignored. It runs
        /// again after the export and template dialogs so that newly saved templates appear.
        /// </summary>
        public void GetExcelTemplate()
        {
            var fileInfo = Path.Combine(AppContext.CurrentShop.PlatformPath, "ExcelTemplates\\Product");
            if (!Directory.Exists(fileInfo))
            {
                // Created on first use, so the listing below works on a folder that exists.
                Directory.CreateDirectory(fileInfo);
            }

            DirectoryInfo TheFolder = new DirectoryInfo(fileInfo);
            var files = TheFolder.GetFiles("*.xml", SearchOption.TopDirectoryOnly);
            // A new collection replaces the old one instead of being cleared.
            _productBLL.ExportSheet = new ObservableCollection<ExcelTemplateInfo>();
            foreach (FileInfo NextFile in files)
            {
                // The entry title is the file name without its extension; for example, Shoes.xml
                // gives Shoes. Replace removes every occurrence of .xml in the name, not only the
                // suffix.
                _productBLL.ExportSheet.Add(new ExcelTemplateInfo(NextFile.Name.Replace(".xml", ""), 1));
            }
        }

        /// <summary>
        /// Builds one export sheet whose columns come from every value of AriseProductForExport,
        /// using the default data source.
        /// </summary>
        public ExportSheet[] GetSheets_product()
        {
            List<ExportColumn> excelColumn = new List<ExportColumn>();
            excelColumn.AddRange(ExportColumn.CreateItems(typeof(AriseProductForExport).GetEnumValues().Cast<AriseProductForExport>().ToArray()));
            var sheet = new ExportSheet(ExportDataSource.Default, excelColumn.ToArray());
            return new[] { sheet };
        }

        private void ExportForExcel_product()
        {
            var fileName = Path.Combine(AppContext.CurrentShop.PlatformPath, "ExcelTemplates\\Product");
            var sheets = GetSheets_product();
            // Shows the export dialog with the sheet definitions and the template folder path.
            var win = new ExportExcelDialog(ShopType.Arise, sheets, null, fileName, "");
            win.ShowDialog();
            // Only the SaveAndExport button leads to an export. The selected rows are exported
            // with sheets[0], the same object the dialog received.
            if (win.btSelect == "SaveAndExport")
            {
                var pruductDetails = productList.SelectedItems.Cast<AriseProductSimply>().ToArray();
                _productBLL.Excel_fresh(sheets[0], pruductDetails);
            }
        }

        #endregion 导出Excel

        #region 新版Excel导出

        private void ExportForExcel_version_Click(object sender, RoutedEventArgs e)
        {
            // Export needs a selection. Afterwards the template list is reloaded so that a
            // template saved in the dialog is listed.
            if (!productList.CheckIsSelected()) return;
            ExportForExcel_product();
            GetExcelTemplate();
        }

        private void ExportExcel2_Click(object sender, RoutedEventArgs e)
        {
            // The header of the clicked menu item is taken as the template file name without .xml.
            string name = (sender as MenuItem).Header.ToString();
            string fileName = Path.Combine(Path.Combine(AppContext.CurrentShop.PlatformPath, "ExcelTemplates\\Product"), name + ".xml");
            var sheet = GetSheets_product()[0];
            // Applies the saved template to a fresh default sheet before the current selection is
            // exported.
            SetTemplate(sheet, fileName);
            AriseProductSimply[] pruducts = productList.SelectedItems.Cast<AriseProductSimply>().ToArray();
            _productBLL.Excel_fresh(sheet, pruducts);
        }

        /// <summary>
        /// Copies column settings from a saved XML template onto the matching columns of the sheet;
        /// a missing file leaves the sheet unchanged. The children of each Sheet element are
        /// columns whose attributes are read by position: 0 id, 1 title, 2 tooltip, 3 format, 4
        /// width, 5 horizontal alignment, 6 vertical alignment, 7 wrap flag. The height comes from
        /// the Sheet element's third attribute. A malformed number, enum name or missing attribute
        /// throws.
        /// </summary>
        public void SetTemplate(ExportSheet sheet, string name)
        {
            if (File.Exists(name))
            {
                XmlDocument doc = new XmlDocument();
                // With no resolver, external entities and DTDs referenced in the template are not
                // fetched.
                doc.XmlResolver = null;
                doc.Load(name);
                XmlNodeList nodeList = doc.GetElementsByTagName("Sheet");
                foreach (XmlNode sheetNode in nodeList)
                {
                    XmlAttributeCollection item = sheetNode.Attributes;

                    foreach (var columnNode in sheetNode.ChildNodes)
                    {
                        XmlAttributeCollection node = ((XmlNode)columnNode).Attributes;
                        foreach (var t in sheet.Columns)
                        {
                            // A column matches when its Id equals the first attribute parsed as an
                            // int. For example, an element whose attributes start with 20 and Name
                            // sets the Title of the column with Id 20 to Name and marks it
                            // selected.
                            if (t.Id == int.Parse(node[0].Value))
                            {
                                t.Title = node[1].Value;
                                t.Tooltip = node[2].Value;
                                t.Format = node[3].Value;
                                t.Width = int.Parse(node[4].Value);
                                t.Height = int.Parse(item[2].Value);
                                // Alignment values must be NPOI member names such as Center or
                                // Left, or Enum.Parse throws.
                                t.Alignment = (NPOI.SS.UserModel.HorizontalAlignment)System.Enum.Parse(typeof(NPOI.SS.UserModel.HorizontalAlignment), node[5].Value);
                                t.VerticalAlignment = (NPOI.SS.UserModel.VerticalAlignment)System.Enum.Parse(typeof(NPOI.SS.UserModel.VerticalAlignment), node[6].Value);
                                t.WrapText = bool.Parse(node[7].Value);
                                t.IsSelected = true;
                            }
                        }
                    }
                }
            }
        }

        #endregion 新版Excel导出

        #region 导入excel

        private void NewExcelToLead_Click(object sender, RoutedEventArgs e)
        {
            // Tells the user that this import only updates existing local products from the new
            // Excel export format, and that new products need a data packet.
            MessageBoxHelper.ShowMessage("该导入excel仅支持助手上导出的excel(新版)格式，并且只能修改本地数据不能新增产品，如需要新增产品请用-数据包");
            var openFile = new OpenFileDialog { DefaultExt = "*.csv;*.xls;*.xlsx", Filter = "Excel (*.csv;*.xlsx)|*.csv;*.xlsx", Multiselect = false };
            if (openFile.ShowDialog() == true)
            {
                // Uses the same ProductDataPacket.Import as the packet import, but with the BLL's
                // current shop.
                ProductDataPacket.Import(openFile.FileName, _productBLL.CurrentShop);
            }
        }

        #endregion 导入excel

        #endregion Excel

        #endregion 导入/导出(数据包/Excel)

        #region  产品批量操作

        private void BatchEdit_Click(object sender, RoutedEventArgs e)
        {
            if (productList.CheckIsSelected())
            {
                // BatchEditHelper receives the current shop, the owning window and the selected
                // rows.
                new BatchEditHelper().Run(_productBLL.CurrentShop, Window.GetWindow(this), productList.GetSelectedItems());
            }
        }

        #region 批量添加产品

        private void BatchAdd_Click(object sender, RoutedEventArgs e)
        {
        }

        #endregion 批量添加产品

        #endregion  产品批量操作

        #region 产品图片处理

        #region 水印

        private void WatermarkMarketing_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Any exception from the dialog is caught and ignored.
                new AddMarketingWatermark(null, null).ShowDialog();
            }
            catch (Exception)
            {
            }
        }

        private void WatermarkManage_Click(object sender, RoutedEventArgs e)
        {
            new WatermarkManage(_shop).ShowDialog();
        }

        private void WatermarkAdd_Click(object sender, RoutedEventArgs e)
        {
            new AddWatermark(_shop, null, null).ShowDialog();
        }

        #endregion 水印

        #region 尺码模板

        private void WatermarkDefault_Click(object sender, RoutedEventArgs e)
        {
            new DefaultWatermarkSetting(_shop).ShowDialog();
        }

        private void SizeTemplateManager_Click(object sender, RoutedEventArgs e)
        {
            new SizeTemplateManager().ShowDialog();
        }

        #endregion 尺码模板

        #region 产品标记

        private void ProductMarks_Click(object sender, RoutedEventArgs e)
        {
            // The Tag of the clicked element carries the MarkItem; OriginalSource is the element
            // actually clicked.
            MarkItem mark = (e.OriginalSource as FrameworkElement).Tag as MarkItem;
            OnMark(mark);
        }

        /// <summary>
        /// Modify opens the mark editor and needs no selection. Every other type runs on a worker
        /// with the selected rows and the mark: the marks are first changed locally through the BLL
        /// and then sent to the service. Service failures are listed by product id, and
        /// UpdateMarksCallback ends the wait.
        /// </summary>
        private void OnMark(MarkItem mark)
        {
            if (mark.Type == MarkItemType.Modify)
            {
                MarkView.ShowDialog(Window.GetWindow(this), MarkType.Product);
                return;
            }

            if (!productList.CheckIsSelected()) return;
            _productBLL.IsWaiting = true;
            _productBLL.WaitMessage = "正在更新标记...";
            // items and _mark are the selection and the mark passed after the lambda, so the
            // worker does not read the list control.
            ThreadProxy.Execute((items, _mark) =>
            {
                if (_mark.Type == MarkItemType.AddOrCancel)
                {
                    // The result array always has two elements, so the service call follows every
                    // local add. Its first element is the return value of AddMark.
                    var result = new object[] { _productBLL.AddMark(items, new[] { _mark.Parent.Value }), items };
                    if (result != null && result.Any())
                    {
                        // The mark's Parent value is sent as a one-element array, the same as in
                        // the local AddMark call.
                        var failIds = _productBLL.AddMarkService(items, new[] { _mark.Parent.Value });
                        if (failIds != null && failIds.Any())
                        {
                            MessageBoxHelper.ShowMessage("部分产品上传添加产品标记信息失败，产品Ids如下:" + string.Join(",", failIds));
                        }
                    }
                    return result;
                }
                if (_mark.Type == MarkItemType.Cancel)
                {
                    Dictionary<long, IList<MemberMark>> productMarks = new Dictionary<long, IList<MemberMark>>();
                    // RemoveMark also outputs a dictionary keyed by long id with lists of
                    // MemberMark, and that dictionary is what DeleteMarkService receives.
                    var result = new object[] { _productBLL.RemoveMark(items, _mark.Parent.Value, out productMarks), items };
                    if (result != null && result.Any())
                    {
                        var failIds = _productBLL.DeleteMarkService(productMarks);
                        if (failIds != null && failIds.Any())
                        {
                            MessageBoxHelper.ShowMessage("部分产品上传取消产品标记信息失败，产品Ids如下:" + string.Join(",", failIds));
                        }
                    }
                    return result;
                }
                if (_mark.Type == MarkItemType.CustomCancel)
                {
                    Dictionary<long, IList<MemberMark>> productMarks = new Dictionary<long, IList<MemberMark>>();
                    // CustomCancel calls RemoveAllMark instead of removing one parent value, then
                    // reports through the same service call.
                    var result = new object[] { _productBLL.RemoveAllMark(items, out productMarks), items };
                    if (result != null && result.Any())
                    {
                        var failIds = _productBLL.DeleteMarkService(productMarks);
                        if (failIds != null && failIds.Any())
                        {
                            MessageBoxHelper.ShowMessage("部分产品上传取消产品标记信息失败，产品Ids如下:" + string.Join(",", failIds));
                        }
                    }
                    return result;
                }
                // Any other type changes nothing and returns false with the items.
                return new object[] { false, items };
            }, productList.GetSelectedItems(), mark, UpdateMarksCallback);
        }

        /// <summary>
        /// Overload for a MemberMark: applies it to the selected rows with ModifyMark on a worker,
        /// and ends in the same callback.
        /// </summary>
        private void OnMark(MemberMark mark)
        {
            if (!productList.CheckIsSelected()) return;
            _productBLL.IsWaiting = true;
            _productBLL.WaitMessage = "正在更新标记信息...";
            ThreadProxy.Execute((items, _mark) => new object[] { _productBLL.ModifyMark(items, _mark), items }, productList.GetSelectedItems(), mark, UpdateMarksCallback);
        }

        /// <summary>
        /// Only IsWaiting is reset; WaitMessage keeps its text.
        /// </summary>
        private void UpdateMarksCallback(ThreadProxyCallbackResult result)
        {
            _productBLL.IsWaiting = false;
            if (result.HasError)
                MessageBoxHelper.ShowMessage(result.Error.Message);
        }

        #endregion 产品标记

        #endregion 产品图片处理
        #region 批量上架/批量下架
        private void BatchOffline_Click(object sender, RoutedEventArgs e)
        {
            setOnline(false);
        }

        private void BatchOnline_Click(object sender, RoutedEventArgs e)
        {
            setOnline(true);
        }
        /// <summary>
        /// 设置上架/下架状态
        /// </summary>
        /// <param name="isOnline">true:上架,false:下架</param>
        private void setOnline(bool isOnline)
        {
            if (productList.CheckIsSelected())
            {
                var products = productList.GetSelectedItems();

                // Only products that exist online can change status, so the whole request is
                // refused if any selected row has no ProductId.
                if (products.Contains(s => s.ProductId == null))
                {
                    MessageBoxHelper.ShowMessage("仅支持上架、下架线上产品！");
                    return;
                }

                // After that check every row has a ProductId. The query is deferred and runs on
                // the worker when ToArray is called.
                var ids = products.Select(s => s.ProductId!.Value);

                _productBLL.IsWaiting = true;
                // DefaultCallBack clears the wait state and shows any error.
                ThreadProxy.Execute(() =>
                {
                    _productBLL.SetOnline(ids.ToArray(), isOnline);
                }, DefaultCallBack);
            }
        }
        #endregion

        #region 下载产品图片

        private void DownLoadImg_Click(object sender, RoutedEventArgs e)
        {
            if (productList.CheckIsSelected())
            {
                //获取图片列表
                var downLoadWatermark = new DownloadImages(new[] { DownLoadWatermark.pImg, DownLoadWatermark.sImg, DownLoadWatermark.dImg, DownLoadWatermark.MImg }, DownloadImagesType.Download);
                // The dialog was built with the main, SKU, detail and marketing image kinds, and
                // SelectedItem holds the kinds the user picked.
                if (downLoadWatermark.ShowDialog() == true)
                {
                    // With IsSaveAs, the files go to a folder the user picks and true is passed
                    // last. Otherwise an empty path and false are passed.
                    if (downLoadWatermark.IsSaveAs)
                    {
                        //获取保存图片的地址，批量下载
                        var fv = new System.Windows.Forms.FolderBrowserDialog();
                        if (fv.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                        {
                            var getSeletctProducts = productList.GetSelectedItems();
                            // The explicit Action type matches DownloadProductImages, whose final
                            // GTATask parameter is not among the arguments listed here.
                            TaskEngine.AddTask(new GTATask("下载图片", new Action<DownLoadWatermark[], string, AriseProductSimply[], bool, GTATask>(_productBLL.DownloadProductImages), true, true, downLoadWatermark.SelectedItem, fv.SelectedPath, getSeletctProducts,true));
                        }
                    }
                    else
                    {
                        //变更选中图片地址
                        var getSeletctProducts = productList.GetSelectedItems();
                        TaskEngine.AddTask(new GTATask("下载产品网络图片", new Action<DownLoadWatermark[], string, AriseProductSimply[], bool, GTATask>(_productBLL.DownloadProductImages), true, true, downLoadWatermark.SelectedItem, "" , getSeletctProducts,false));
                    }
                }
            }
        }

        #endregion 下载产品图片

        #region 营销模块

        private void MarketingModule_Click(object sender, RoutedEventArgs e)
        {
        }

        private void MarketingModuleNew_Click(object sender, RoutedEventArgs e)
        {
            // The module receives the shop, the shop's marketing BLL, and the GetProductDatas and
            // RandomProduct delegates from the product BLL.
            new MarketingModuleNew(_productBLL.CurrentShop, MarketingModuleBLL.CreateInstances(_productBLL.CurrentShop), false)
            {
                GetProductDatas = _productBLL.GetProductDatas,
                RandomProduct = _productBLL.RandomProduct,
            }.ShowDialog();
        }

        private void UploadSelectByCustom_Click(object sender, RoutedEventArgs e)
        {
        }

        private void DownloadSelectByCustom_Click(object sender, RoutedEventArgs e)
        {
        }

        private void BatchEditSelectByCustom_Click(object sender, RoutedEventArgs e)
        {
        }

        #endregion 营销模块

        #region 标题描述模板

        /// <summary>
        /// BannedWordManager gets a callback that opens the TortActionSetting dialog.
        /// </summary>
        private void TortAction_Click(object sender, RoutedEventArgs e)
        {
            //打开侵权词处理视图
            new BannedWordManager(_shop, () => new TortActionSetting().ShowDialog()).ShowDialog();
        }

        private void ProductSet_Click(object sender, RoutedEventArgs e)
        {
        }

        #endregion 标题描述模板

        #region 删除产品

        private void DeleteProduct_Click(object sender, RoutedEventArgs e)
        {
            if (productList.CheckIsSelected())
            {
                // In the recycle bin view (tag 回收站), DeleteProduct deletes permanently after a
                // stronger confirmation; in any other view SetDeleteProduct is used.
                if ("回收站".Equals(_productBLL.SelectedSearchItem.Tag))
                {
                    if (MessageBoxHelper.Confirm("确定要永久性地删除选中的产品吗？"))
                    {
                        _productBLL.IsWaiting = true;
                        _productBLL.WaitMessage = "正在删除产品，请稍后...";
                        // Both paths end in DeleteDefaultCallBack.
                        ThreadProxy.Execute<AriseProductSimply[], bool>(_productBLL.DeleteProduct, productList.GetSelectedItems(), DeleteDefaultCallBack);
                    }
                }
                else
                {
                    if (MessageBoxHelper.Confirm("确定要删除选中的产品吗？"))
                    {
                        _productBLL.IsWaiting = true;
                        _productBLL.WaitMessage = "正在删除产品，请稍后...";
                        ThreadProxy.Execute<AriseProductSimply[], bool>(_productBLL.SetDeleteProduct, productList.GetSelectedItems(), DeleteDefaultCallBack);
                    }
                }
            }
        }

        /// <summary>
        /// Clears the wait state. When the deletion succeeded, it starts SelectRepeatProducts on a
        /// worker with no callback.
        /// </summary>
        private void DeleteDefaultCallBack(ThreadProxyCallbackResult result)
        {
            _productBLL.IsWaiting = false;
            _productBLL.WaitMessage = String.Empty;
            if (result.HasError)
            {
                MessageBoxHelper.ShowMessage(result.Error.Message);
                return;
            }
            ThreadProxy.Execute(_productBLL.SelectRepeatProducts, null);
        }

        private void DefaultCallBack(ThreadProxyCallbackResult result)
        {
            _productBLL.IsWaiting = false;
            _productBLL.WaitMessage = String.Empty;
            if (result.HasError)
            {
                MessageBoxHelper.ShowMessage(result.Error.Message);
            }
        }

        #endregion 删除产品

        #region 产品列表右上方搜索

        private void RefreshSupply_Click(object sender, RoutedEventArgs e)
        {
        }

        private void searchMode_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // SelectionChanged can fire while the XAML is still loading, before searchText exists,
            // and IsInitialized guards against that.
            if (!IsInitialized) return;
            var multiple = (searchMode.SelectedItem as ComboBoxItem).Content.ToString();
            searchText.ToolTip = string.Format("请输入{0},多个{0}请用逗号分隔", multiple);
            // Runs the search again only when there is text to match.
            if (!string.IsNullOrWhiteSpace(searchText.Text))
                Search();
        }

        private void Search()
        {
            if (!IsInitialized) return;
            // Index 1 of cmbSearchType selects the non-matching mode, which is passed as
            // dontMatchKeyWord.
            bool dontMatchKeyWord = cmbSearchType.SelectedIndex == 1;
            // searchMode.SelectedIndex tells the BLL which field to search.
            _productBLL.Search(searchText.Text, searchMode.SelectedIndex, dontMatchKeyWord);
        }

        private void searchText_KeyUp(object sender, KeyEventArgs e)
        {
            // Enter starts a search. Clearing the box while a search is active also runs it again,
            // with empty text.
            if (e.Key == Key.Return || (searchText.Text == "" && _productBLL.HasSearch))
            {
                Search();
            }
        }

        private void cmbSearchType_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            Search();
        }

        private void SearchForScanAndInput_Click(object sender, RoutedEventArgs e)
        {
            var tip = string.Empty;
            // Scanner input becomes a comma list: "A1 B2\r\nC3" becomes "A1,B2,C3" because \r\n is
            // replaced before the single characters. The text is only placed in the box, and no
            // search starts here.
            if (InputDialog.ShowInputDialog("扫描枪输入(将换行、空格、跳格自动替换成逗号)", true, ref tip))
                searchText.Text = tip.Replace("\r\n", ",").Replace('\r', ',').Replace('\n', ',').Replace('\t', ',').Replace(' ', ',');
        }

        private void Search_Click(object sender, RoutedEventArgs e)
        {
            Search();
        }

        private void ResetSearch_Click(object sender, RoutedEventArgs e)
        {
            ResetSearch();
        }

        private void ResetSearch()
        {
            searchText.Text = string.Empty;
            searchMode.SelectedIndex = 0;

            // Clears every selected filter in the column headers before searching again.
            foreach (var column in productList.gridView.Columns)
            {
                if (column is MultiFonctionGridViewColumn multiFonctionGridViewColumn && multiFonctionGridViewColumn.FilterItems != null)
                {
                    foreach (var item in multiFonctionGridViewColumn.FilterItems)
                    {
                        if (item.IsSelected)
                        {
                            item.IsSelected = false;
                        }
                    }
                }
            }
            // Searches with the cleared text and the first search mode.
            Search();
        }

        #endregion 产品列表右上方搜索

        #region 产品列表控件（ProductList）事件

        private void Publish_Click(object sender, EventArgs e)
        {
            releaseSelect();
        }

        private void productList_SelectedLocalIdChanged(object sender, EventArgs e)
        {
            // Keeps the detail panel on the row selected in the list.
            productControl.LocalId = productList.SelectedLocalId;
        }

        #endregion 产品列表控件（ProductList）事件

        #region 产品列表（WPF:ListView）事件

        private void productList_ItemDoubleClick(object sender, MouseButtonEventArgs e)
        {
            var dp = sender as Control;
            // Only rows bound to AriseProductSimply open the editor, non-modally and in edit mode.
            // Handled stops the event from reaching outer handlers.
            if (dp.DataContext is AriseProductSimply)
            {
                AriseProductSimply model = dp.DataContext as AriseProductSimply;
                var edit = new EditProduct(false, model.ProLocalId);
                edit.Show();
                e.Handled = true;
            }
        }

        #endregion 产品列表（WPF:ListView）事件

        private void productList_ItemsCurrentChanged(object sender, EventArgs e)
        {
            // The reset panel shows only when the list is empty and the selected search item has a
            // positive Count. A null anywhere makes the comparison false, so the panel collapses.
            bdReset.Visibility = productList?.ListView?.Items?.Count == 0 && _productBLL?.SelectedSearchItem?.Count > 0 ? Visibility.Visible : Visibility.Collapsed;
        }

        #region 筛选

        private void productList_Filter(object sender, JSON.GTA.Controls.FilterEventArgs e)
        {
            // The BLL decides for each row whether it stays visible.
            e.Accepted = _productBLL.Filter(e.Item);
        }

        #endregion 筛选

        #region 产品图片采集

        private void ImportForCapture(object sender, RoutedEventArgs e)
        {
            new CaptureProducts(_productBLL.CurrentShop, ImportDelegate).ShowDialog();
        }

        #endregion 产品图片采集

        /// <summary>
        /// Compares the UpdateTime of the list row with the one held by the detail view. When they
        /// differ, the detail control is flagged with IsUpdate and given the list's newer time.
        /// </summary>
        private void prductsss(object sender, EventArgs e)
        {
            var getProduct = _productBLL.Datas.FirstOrDefault(o => o.ProLocalId == productControl.LocalId);
            if (getProduct != null)
            {
                if (productControl.Content is ProductViewModel pv && pv.Product != null)
                {
                    if (pv.Product.UpdateTime != getProduct.UpdateTime)
                    {
                        productControl.IsUpdate = true;
                        productControl.UpdateTime = getProduct.UpdateTime;
                    }
                }
            }
        }

        #region 批量翻译
        private void BatchTranslate_Click(object sender, RoutedEventArgs e)
        {
            BatchTranslateProducts();
        }

        public void BatchTranslateProducts()
        {
            // Refuses a new batch while the flag is set; the flag is reset only when the worker
            // finishes.
            if (_batchTranslate)
            {
                MessageBoxHelper.ShowMessage("正在翻译中,请稍等...");
                return;
            }

            // Requires a selection and, for paid translation, the user's consent from
            // PayForTranslationSetting.
            if (productList.CheckIsSelected() && PayForTranslationSetting())
            {
                _batchTranslate = true;
                // The explicit Func selects the private overload that runs inside the task.
                TaskEngine.AddTask(new GTATask(Lang.BatchTranslateTaskTitle, new Func<AriseProductSimply[], GTATask, bool>(BatchTranslateProducts), true, true
                    , new object[] { productList.GetSelectedItems() }));
                MessageBoxHelper.ShowMessage(Lang.StartBatchTranslateMessage);
            }
        }

        /// <summary>
        /// Worker for the queued translation. It translates each selected product and saves it,
        /// updates the task's progress and title, honours pause requests, and finally shows the
        /// collected errors.
        /// </summary>
        private bool BatchTranslateProducts(AriseProductSimply[] products, GTATask task)
        {
            try
            {
            // Total is the number of products, and PercentProgress counts processed products, one
            // step for each.
            task.Total = (uint)products.Length;
            task.PercentProgress = 0;
            task.Title = Lang.BatchTranslateTaskTitle;
            int errorCsount = 0;
            StringBuilder message = new StringBuilder();
            foreach (var p in products)
            {
                var product = _productBLL.QureyLocalProductById(p.ProLocalId);
                var translate = new TranslatorBLL(_productBLL.CurrentShop, product.ProductId);
                task.Message = string.Format(Lang.TranslateProductMessageFormat, product.Subject);
                try
                {
                    // A product counts as failed when the translation returns true but the save
                    // fails, or when any exception other than SaveProductImagesErrorException is
                    // thrown. That exception is ignored, and the product counts as done.
                    if (_productBLL.Traslateec(product) && !_productBLL.EnsureLocalLatest(product, true))
                    {
                        errorCsount++;
                        message.AppendLine("产品翻译失败");
                    }
                }
                catch (SaveProductImagesErrorException)
                {
                }
                catch (Exception ex)
                {
                    message.AppendLine("产品ID-" + product.ProLocalId.ToString() + "：" + ex.Message);
                    errorCsount++;
                }
                task.PercentProgress += 1;
                // The title shows successes as processed minus errors: after 10 products with 2
                // errors it reports 8 and 2.
                task.Title = string.Format(Lang.BatchTranslateTaskTitleFormat, _productBLL.CurrentShop.Nickname, task.PercentProgress - (uint)errorCsount, errorCsount);
                task.CheckIsPause();
            }
            var str = message.ToString();
            if (!string.IsNullOrWhiteSpace(str))
            {
                // The error list is shown in a message box and also kept as the task message.
                MessageBoxHelper.ShowMessage(str);
                task.Message = str;
            }
            else
            {
                task.Message = Lang.BatchTranslateTaskFinishMessage;
            }
            return true;
            }
            finally
            {
                // Runs even when an exception escapes, so the next batch can start.
                _batchTranslate = false;
            }
        }

        /// <summary>
        /// Returns false only when paid Alibaba translation is configured, the payment prompt is
        /// not suppressed, and the user does not confirm the price notice. The defaults given to
        /// the converters are YouDao translation and false, which means the prompt is shown.
        /// </summary>
        public static bool PayForTranslationSetting()
        {
            var type = ConvertExt.ToEmun<TranslationConfiguration>(SettingBLL.CreateInstance().GetSetting(SettingKeys.TranslationConfiguration), TranslationConfiguration.YouDaoTranslate);
            if (type == TranslationConfiguration.Alibaba)
            {
                var isPrompt = ConvertExt.ToBoolean(SettingBLL.CreateInstance().GetSetting(SettingKeys.IsPopupForPayments), false);
                if (!isPrompt)
                {
                    var result = MessageBoxHelper.ShowDialogWindow("提示", "当前选择收费翻译，1000个字符需0.04元！"
                      , SettingKeys.IsPopupForPayments.ToString(), new string[] { "确定", "取消" }, "确定", "取消");
                    // Any answer other than 确定 cancels the batch.
                    if (result != "确定")
                    {
                        return false;
                    }
                }
            }
            return true;
        }
        #endregion 批量翻译

        #region 去违禁词
        private void BannedWord_Click(object sender, RoutedEventArgs e)
        {
            if (productList.CheckIsSelected())
            {
                // Each selected row is processed by BatchBannedWord with the running task.
                TaskEngine.AddTask(new GTATask("去除产品中的违禁词...", BatchBannedWord, true, false
                 , new object[] { productList.GetSelectedItems() }));
            }
        }

        /// <summary>
        /// Loads the white words once, then runs the prohibited-word check on each product. Hits
        /// arrive as a ProhibitedException whose details name the words, and these are removed with
        /// ClearWord. Other errors are shown in a message, and the product is saved in every case.
        /// </summary>
        private void BatchBannedWord(AriseProductSimply[] products, GTATask task)
        {
            var succeed = 0;
            var willToTake = products.Length;
            var prohibited = new List<string>();
            _productBLL.GetWhiteWords();
            for (int i = 0; i < willToTake; i++)
            {
                var p = _productBLL.QureyLocalProductById(products[i].ProLocalId);
                try
                {
                    _productBLL.FindAeProductProhibitedWords(p, _productBLL.GetTortActionSettings(), true);
                }
                catch (ProhibitedException ex)
                {
                    // Records the removed primary words, for example 产品ID：12删除了以下违禁词:foo,bar.
                    prohibited.Add(string.Format("产品ID：{0}删除了以下违禁词:{1}.", products[i].ProLocalId, string.Join(",", ex.Details.Select(o => o.PrimaryWord))));
                    _productBLL.ClearWord(p, ex);
                }
                catch (Exception ex)
                {
                    UserInterfaceFactory.Message.ShowMessage(string.Format("查询侵权关键词时出错：{0}", ex.Message));
                }
                task.CheckIsPause();
                task.Message = string.Format("正在去除第 {0}/{1} 个产品的违禁词…", i + 1, products.Length);
                // Every product is saved whether or not words were found, and succeed counts the
                // successful saves.
                if (_productBLL.EnsureLocalLatest(p, true, true))
                    succeed++;
            }
            // The summary reports the total, the successful saves and every note about removed
            // words.
            task.Message = string.Format("已经去除【{0}】个产品的违禁词，成功【{1}】个,{2}", products.Length, succeed, string.Join(",", prohibited));
        }
        #endregion 去除违禁词

        /// <summary>
        /// 选择csv模板信息
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Template_Click(object sender, RoutedEventArgs e)
        {
            // Uses the same sheet definition and template folder as the export dialog; this view
            // edits templates and can export straight away.
            var sheets = GetSheets_product();
            var fileName = Path.Combine(AppContext.CurrentShop.PlatformPath, "ExcelTemplates\\Product");
            var win = new ExprotExcelTemplateView(ShopType.Arise,fileName,"*.xml",sheets,true,false){Owner = Window.GetWindow(this)};
            win.ShowDialog();
            // Exports only when rows are selected and SaveAndExport was chosen. The template list
            // is reloaded in either case.
            if (productList.CheckIsSelected() && win.btSelect == "SaveAndExport")
            {
                var pruducts = productList.SelectedItems.Cast<AriseProductSimply>().ToArray();
                _productBLL.Excel_fresh(sheets[0], pruducts);
            }
            GetExcelTemplate();
        }

        #region 批量SKU采集
        private void BatchSKU_Click(object sender, RoutedEventArgs e)
        {
            BatchSku();
        }

        private void BatchSku()
        {
            if (productList.CheckIsSelected())
            {
                // Shows the window's progress bar while the full product details load, and
                // BatchSKUCallback hides it.
                ProgressBarHelper.SetIsShowProgressBar(true, Window.GetWindow(this));
                ProgressBarHelper.SetProgressMessage(Lang.ProductDetailLoadingMessage, Window.GetWindow(this));
                // Only local ids go to the worker, and the result is cast to AriseProduct[] in the
                // callback.
                ThreadProxy.Execute(_productBLL.GetSelectedItemsForDatail, productList.GetSelectedItems().Select(p => p.ProLocalId).ToArray(), BatchSKUCallback);
            }
        }

        private void BatchSKUCallback(ThreadProxyCallbackResult result)
        {
            ProgressBarHelper.SetIsShowProgressBar(false, Window.GetWindow(this));
            if (result.HasError)
            {
                MessageBoxHelper.ShowMessage(result.Error.Message);
                return;
            }
            // BatchSKUSub opens modally over this window with the loaded products.
            new BatchSKUSub(_productBLL.CurrentShop, (AriseProduct[])result.Result) { Owner = Window.GetWindow(this) }.ShowDialog();
        }
        #endregion 批量SKU采集

        #region 批量sku库存操作

        private void BatchSkuStock_Click(object sender, RoutedEventArgs e)
        {
            BatchSkuStock();
        }

        private void BatchSkuStock()
        {
            // The window receives either explicit online product ids or a template query, never
            // both.
            long[] aliProductIds = null;
            InventoryTemplateData? queryCond = null;
            //选中店铺产品
            if (productList.GetSelectedItems()?.Where(o => o.ProductId > 0)!.IsEmptyAndGreaterThanZero() == true)
            {
                // Online products, those with a ProductId above zero, supply their ids. Otherwise
                // the InventoryTemplate dialog provides the query conditions, and cancelling it
                // ends the handler.
                aliProductIds = productList.GetSelectedItems()?.Where(o => o.ProductId > 0).Select(o => o.ProductId.GetValueOrDefault()).ToArray();
            }
            else
            {
                var inventoryTemplate = new InventoryTemplate();
                if (inventoryTemplate.ShowDialog() == true)
                {
                    queryCond = inventoryTemplate.TemplateData;
                }
                else
                {
                    return;
                }
            }
            BatchSkuStock? window = null;
            // Reuses an open BatchSkuStock window only when its OwnerShop is the current shop;
            // windows belonging to other shops are skipped.
            foreach (Window w in Application.Current.Windows)
            {
                if (w is BatchSkuStock sku)
                {
                    window = sku;
                    if (window.OwnerShop == _productBLL.CurrentShop) break;
                    else window = null;
                }
            }
            if (window == null)
            {
                // A new window also receives the associated shops of type Alibaba.
                window = new BatchSkuStock(_productBLL.CurrentShop, AppContext.AssociatedShops.Where(s => s.ShopType == ShopType.Alibaba)?.ToArray(), aliProductIds, queryCond);
            }
            // Show and Activate bring the new or reused window to the front.
            window.Show();
            window.Activate();
        }
        #endregion

        #region 批量编辑产品图片
        /// <summary>
        /// 批量编辑产品图片
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CompileAllImage_Click(object sender, RoutedEventArgs e)
        {
            // Lets the user pick image kinds and collects their URLs from each selected product.
            // The URLs are edited in BatchEditImage, then the product fields are rewritten with
            // the returned URLs and each product is saved.
            if (productList.CheckIsSelected())
            {
                //获取图片列表
                var relayCommand = new DownloadImages(new[] { DownLoadWatermark.pImg, DownLoadWatermark.sImg, DownLoadWatermark.dImg, DownLoadWatermark.MImg }, DownloadImagesType.EditorProducts);
                relayCommand._DetermineConvert("确定");
                relayCommand._CoveredProductMapConvert("取消");
                {
                    //变更选中图片地址
                    var getSeletctProducts = productList.GetSelectedItems();
                    // The selection is read before the dialog opens, and the worker uses that set.
                    if (relayCommand.ShowDialog() == true)
                    {
                        _productBLL.IsWaiting = true;
                        _productBLL.WaitMessage = "正在编辑图片....";
                        //查询产品
                        ThreadProxy.Execute(() =>
                        {
                            // Runs on a worker; the products loaded here are the ones edited and
                            // saved later.
                            List<string> imagesUrl = new List<string>();
                            List<AriseProduct> saveProducts = new List<AriseProduct>();
                            //产品图片下载
                            foreach (var p in getSeletctProducts)
                            {
                                var product = _productBLL.QureyLocalProductById(p.ProLocalId);
                                saveProducts.Add(product);
                                imagesUrl.AddRange(ProductImagesRelayCommand(relayCommand, product));
                            }
                            // When this check on the URL list fails, the worker throws 图片为空 and
                            // the callback shows it.
                            if (imagesUrl.IsEmptyAndGreaterThanZero())
                            {
                                var total = saveProducts.Count();
                                int succeed = 0;
                                int fail = 0;
                                List<EditImageInfoModel> models = new List<EditImageInfoModel>();
                                foreach (var item in imagesUrl)
                                {
                                    bool white = false;
                                    // Blank and duplicate URLs are skipped, so each URL reaches
                                    // the editor once, and every model starts with white set to
                                    // false.
                                    if (!string.IsNullOrWhiteSpace(item) && !models.Contains(y => y.ImageUrl == item))
                                    {
                                        models.Add(new EditImageInfoModel(item, white));
                                    }
                                }
                                Dictionary<string, string> relust = null;
                                // The editor is a dialog, so it runs on the UI thread while the
                                // worker waits. relust stays null unless the dialog is confirmed,
                                // and then nothing is saved.
                                Application.Current.Dispatcher.Invoke(() =>
                                {
                                    var watermark = new BatchEditImage(models, true);
                                    if (watermark.ShowDialog() == true)
                                    {
                                        relust = watermark.ImgResult;
                                    }
                                });
                                // Keys are the original URLs and values are the edited ones, so
                                // each field below is looked up by its current URL.
                                if (relust.IsEmptyAndGreaterThanZero())
                                {
                                    foreach (var item in saveProducts)
                                    {
                                        //刷新主图链接
                                        if (relayCommand.SelectedItem.Contains(DownLoadWatermark.pImg) && item.Images.IsEmptyAndGreaterThanZero())
                                        {
                                            foreach (var m in item.Images)
                                            {
                                                if (!string.IsNullOrWhiteSpace(m?.ImageUri))
                                                {
                                                    // Every non-blank URL must have an entry in the
                                                    // result, because the indexer throws for a missing
                                                    // key and the worker then ends with that error.
                                                    m.ImageUri = relust[m.ImageUri];
                                                }
                                            }
                                        }
                                        //刷新第一张主图链接
                                        if (relayCommand.SelectedItem.Contains(DownLoadWatermark.FirstPImg) && item.Images.IsEmptyAndGreaterThanZero())
                                        {
                                            foreach (var m in item.Images)
                                            {
                                                // Only the first non-blank main image is replaced.
                                                if (!string.IsNullOrWhiteSpace(m?.ImageUri))
                                                {
                                                    m.ImageUri = relust[m.ImageUri];
                                                    break;
                                                }
                                            }
                                        }
                                        //刷新sku链接
                                        if (relayCommand.SelectedItem.Contains(DownLoadWatermark.sImg) &&
                                           item.ProductSkuInfos.IsEmptyAndGreaterThanZero())
                                        {
                                            foreach (var sku in item.ProductSkuInfos)
                                            {
                                                if (sku.SkuImages.IsEmptyAndGreaterThanZero())
                                                {
                                                    foreach (var s in sku.SkuImages)
                                                    {
                                                        if (!string.IsNullOrWhiteSpace(s?.ImageUri))
                                                        {
                                                            s.ImageUri = relust[s.ImageUri];
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                        //刷新营销图片
                                        if (relayCommand.SelectedItem.Contains(DownLoadWatermark.MImg) &&
                                           item.MarketImageList.IsEmptyAndGreaterThanZero())
                                        {
                                            foreach (var watermarks in item.MarketImageList)
                                            {
                                                if (!string.IsNullOrWhiteSpace(watermarks?.Url))
                                                {
                                                    watermarks.Url = relust[watermarks.Url];
                                                }
                                            }
                                        }
                                        //刷新详情图片
                                        if (relayCommand.SelectedItem.Contains(DownLoadWatermark.dImg) &&
                                            item.Details.IsEmptyAndGreaterThanZero())
                                        {
                                            foreach (var di in item.Details)
                                            {
                                                // The detail HTML is parsed, and each img src is
                                                // decoded, replaced through the result map and
                                                // encoded again. The serialized HTML is then written
                                                // back.
                                                if (!string.IsNullOrWhiteSpace(di.WebDetail))
                                                {
                                                    var detailss = new HtmlDocument();
                                                    detailss.LoadHtml(di.WebDetail);
                                                    var imgNodes = detailss.DocumentNode.SelectNodes("//img");
                                                    if (imgNodes != null)
                                                    {
                                                        foreach (var img in imgNodes)
                                                        {
                                                            var detailImg = HttpUtility.HtmlDecode(img.GetAttributeValue("src", string.Empty));
                                                            if (!string.IsNullOrWhiteSpace(detailImg))
                                                            {
                                                                detailImg = relust[detailImg];
                                                                img.SetAttributeValue("src", HttpUtility.HtmlEncode(detailImg));
                                                            }
                                                        }
                                                    }
                                                    di.WebDetail = detailss.DocumentNode.InnerHtml;
                                                }
                                            }
                                        }
                                        //产品更新本地
                                        if (_productBLL.EnsureLocalLatest(item, true))
                                        {
                                            // Each product is saved and counted; for example, 4
                                            // products with one failed save report 成功3，失败1.
                                            succeed++;
                                        }
                                        else { fail++; }
                                    }
                                    // The summary is thrown as an exception so that the callback's
                                    // HasError branch shows it; this path is also taken when every
                                    // save succeeds.
                                    throw new Exception(string.Format($"{_productBLL.CurrentShop.Nickname}编辑任务{total}个产品数据,成功{succeed}，失败{fail}"));
                                }
                            }
                            else
                            {
                                throw new Exception("图片为空");
                            }
                        }, manages =>
                        {
                            // The callback clears the wait state and shows the error or the
                            // summary.
                            _productBLL.IsWaiting = false;
                            _productBLL.WaitMessage = "";
                            if (manages.HasError)
                            {
                                MessageBoxHelper.ShowMessage(manages.Error.Message);
                            }
                        });
                    }
                }
            }
        }

        /// <summary>
        /// Gathers the URLs for the kinds picked in the dialog, reading the same fields that the
        /// replacement code rewrites: all main images or only the first, SKU images, img src values
        /// from the detail HTML, and marketing images. Duplicates are removed before the array is
        /// returned.
        /// </summary>
        private IEnumerable<string> ProductImagesRelayCommand(DownloadImages relayCommand, AriseProduct product)
        {
            var imagesUrl = new List<string>();
            //产品主图
            if (relayCommand.SelectedItem.Contains(DownLoadWatermark.pImg) && product.Images.IsEmptyAndGreaterThanZero())
            {
                foreach (var img in product.Images)
                {
                    if (!string.IsNullOrWhiteSpace(img?.ImageUri))
                        imagesUrl.Add(img?.ImageUri!);
                }
            }
            //第一张主图
            if (relayCommand.SelectedItem.Contains(DownLoadWatermark.FirstPImg) && product.Images.IsEmptyAndGreaterThanZero())
            {
                foreach (var img in product.Images)
                {
                    if (!string.IsNullOrWhiteSpace(img?.ImageUri))
                    {
                        imagesUrl.Add(img?.ImageUri!);
                        // Stops after the first non-blank main image.
                        break;
                    }
                }
            }
            if (relayCommand.SelectedItem.Contains(DownLoadWatermark.sImg) && product.ProductSkuInfos.IsEmptyAndGreaterThanZero())
            {
                foreach (var sku in product.ProductSkuInfos)
                {
                    if (sku.SkuImages.IsEmptyAndGreaterThanZero())
                    {
                        foreach (var img in sku.SkuImages)
                        {
                            if (!string.IsNullOrWhiteSpace(img?.ImageUri))
                                imagesUrl.Add(img?.ImageUri!);
                        }
                    }
                }
            }
            if (relayCommand.SelectedItem.Contains(DownLoadWatermark.dImg))
            {
                foreach (var detail in product.Details)
                {
                    if (!string.IsNullOrWhiteSpace(detail.WebDetail))
                    {
                        //匹配img的src
                        var detailss = new HtmlDocument();
                        detailss.LoadHtml(detail.WebDetail);
                        var imgNodes = detailss.DocumentNode.SelectNodes("//img");
                        if (imgNodes != null)
                        {
                            foreach (var img in imgNodes)
                            {
                                // The src is HTML-decoded so that it matches the key used when the
                                // detail is rewritten.
                                var detailImg = HttpUtility.HtmlDecode(img.GetAttributeValue("src", string.Empty));
                                if (!string.IsNullOrWhiteSpace(detailImg) && !string.IsNullOrWhiteSpace(detailImg))
                                {
                                    imagesUrl.Add(detailImg);
                                }
                            }
                        }
                    }
                }
            }
            if (relayCommand.SelectedItem.Contains(DownLoadWatermark.MImg) && product.MarketImageList.IsEmptyAndGreaterThanZero())
            {
                foreach (var waterMark in product.MarketImageList)
                {
                    if (!string.IsNullOrWhiteSpace(waterMark?.Url))
                        imagesUrl.Add(waterMark?.Url!);
                }
            }
            // Distinct keeps first occurrences, so a URL shared by two fields appears only once.
            return imagesUrl.Distinct().ToArray();
        }

        #endregion 批量编辑产品图片

        #region 白底图

        private void BatchImageWhite_Click(object sender, RoutedEventArgs e)
        {
            if (!productList.CheckIsSelected()) return;
            // The dialog supplies SelectType, a flags value naming marketing image kinds, and
            // SelectImg, a label that chooses which main images to include.
            var progress = new BatchImageWhite();

            if (progress.ShowDialog() == true)
            {
                var productLists = productList.GetSelectedItems();
                var type = progress.SelectType;
                var img = progress.SelectImg;

                _productBLL.IsWaiting = true;
                _productBLL.WaitMessage = "正在加载图片，请稍后...";
                // The first worker loads the products and lists the candidate URLs. Its callback
                // shows PicturesOfWhite, and a second worker then writes the results back.
                ThreadProxy.Execute(() =>
                 {
                     List<AriseProduct> products = new List<AriseProduct>();
                     foreach (var p in productLists)
                     {
                         products.Add(_productBLL.QureyLocalProductById(p.ProLocalId));
                     }
                     //获取需要白底的图片
                     var list = new List<ImagesData>();
                     foreach (var item in products)
                     {
                         //产品营销主图
                         if (item.MarketImageList.IsEmptyAndGreaterThanZero())
                         {
                             // A null type adds no marketing images. Each flag that is set adds
                             // the first marketing image of that kind that has a URL.
                             if (type?.HasFlag(MarketImageType.MainWhiteBackgroundImage) == true)
                             {
                                 var mainImg = item.MarketImageList.FirstOrDefault(s => s?.ImageType == MarketImageType.MainWhiteBackgroundImage);
                                 if (mainImg != null && !string.IsNullOrWhiteSpace(mainImg.Url))
                                 {
                                     list.Add(new ImagesData(mainImg.Url));
                                 }
                             }
                             if (type?.HasFlag(MarketImageType.LandscapeWhiteBackgroundImage) == true)
                             {
                                 var mainImg = item.MarketImageList.FirstOrDefault(s => s?.ImageType == MarketImageType.LandscapeWhiteBackgroundImage);
                                 if (mainImg != null && !string.IsNullOrWhiteSpace(mainImg.Url))
                                 {
                                     list.Add(new ImagesData(mainImg.Url));
                                 }
                             }
                         }
                         //产品主图
                         if (img == "全部主图")
                         {
                             // The label 全部主图 adds every non-blank main image; 仅第一张主图 below adds
                             // only the first.
                             foreach (var m in item.Images)
                             {
                                 if (!string.IsNullOrWhiteSpace(m?.ImageUri))
                                 {
                                     list.Add(new ImagesData(m?.ImageUri!));
                                 }
                             }
                         }
                         if (img == "仅第一张主图")
                         {
                             // Only index 0 is examined, so a blank first image adds nothing even
                             // when later images exist.
                             if (!string.IsNullOrWhiteSpace(item.Images[0]?.ImageUri))
                             {
                                 list.Add(new ImagesData(item.Images[0].ImageUri!));
                             }
                         }
                     }
                     // Both lists travel to the callback in one tuple, and the products are reused
                     // for saving.
                     return new Tuple<List<AriseProduct>, List<ImagesData>>(products, list);
                 }, result =>
                 {
                     _productBLL.IsWaiting = false;
                     _productBLL.WaitMessage = string.Empty;
                     if (result.HasError)
                     {
                         MessageBoxHelper.ShowMessage(result.Error.Message);
                         return;
                     }
                     var datas = result.Result as Tuple<List<AriseProduct>, List<ImagesData>>;

                     // Without candidate images the user sees 没有需要白底的图片 and nothing is saved.
                     if (datas.Item2.IsEmptyAndGreaterThanZero())
                     {
                         //白底图页面
                         var win = new PicturesOfWhite(datas.Item2);
                         if (win.ShowDialog() == true)
                         {
                             // win.Datas holds the per-image results. Only entries with Type
                             // Success and a non-blank OpaqueUrl replace a URL.
                             var resultDatas = win.Datas;
                             _productBLL.IsWaiting = true;
                             _productBLL.WaitMessage = "正在保存数据，请稍后...";
                             ThreadProxy.Execute(() =>
                             {
                                 //替换营销图片
                                 //产品营销主图进行替换
                                 foreach (var item in datas.Item1)
                                 {
                                     if (item.MarketImageList.IsEmptyAndGreaterThanZero())
                                     {
                                         if (type?.HasFlag(MarketImageType.MainWhiteBackgroundImage) == true)
                                         {
                                             var markImg = item.MarketImageList.FirstOrDefault(s => s?.ImageType == MarketImageType.MainWhiteBackgroundImage);
                                             if (markImg != null)
                                             {
                                                 // Matches on the original URL; unmatched or failed
                                                 // images keep their URL.
                                                 var opaqueUrl = resultDatas.FirstOrDefault(o => o.ImageUrl == markImg.Url);
                                                 if (opaqueUrl != null && !string.IsNullOrWhiteSpace(opaqueUrl.OpaqueUrl) && opaqueUrl.Type == ImageTpye.Success)
                                                 {
                                                     markImg.Url = opaqueUrl.OpaqueUrl;
                                                 }

                                             }

                                         }
                                         if (type?.HasFlag(MarketImageType.LandscapeWhiteBackgroundImage) == true)
                                         {
                                             var markImg = item.MarketImageList.FirstOrDefault(s => s?.ImageType == MarketImageType.LandscapeWhiteBackgroundImage);
                                             if (markImg != null)
                                             {
                                                 var opaqueUrl = resultDatas.FirstOrDefault(o => o.ImageUrl == markImg.Url);
                                                 if (opaqueUrl != null && !string.IsNullOrWhiteSpace(opaqueUrl.OpaqueUrl) && opaqueUrl.Type == ImageTpye.Success)
                                                 {
                                                     markImg.Url = opaqueUrl.OpaqueUrl;
                                                 }
                                             }
                                         }
                                     }
                                     if (img == "全部主图")
                                     {
                                         // Edits a list copy of Images and assigns it back as an
                                         // array.
                                         var imagesList = item.Images.ToList();
                                         for (int i = 0; i < imagesList.Count; i++)
                                         {
                                             if (!string.IsNullOrWhiteSpace(imagesList[i].ImageUri))
                                             {
                                                 var opaqueUrl = resultDatas.FirstOrDefault(o => o.ImageUrl == imagesList[i].ImageUri);
                                                 if (opaqueUrl != null && !string.IsNullOrWhiteSpace(opaqueUrl.OpaqueUrl) && opaqueUrl.Type == ImageTpye.Success)
                                                 {
                                                     imagesList[i].ImageUri = opaqueUrl.OpaqueUrl;
                                                 }
                                             }
                                         }
                                         item.Images = imagesList.ToArray();
                                     }
                                     if (img == "仅第一张主图")
                                     {
                                         var imagesList = item.Images.ToList();
                                         if (!string.IsNullOrWhiteSpace(imagesList[0].ImageUri))
                                         {
                                             var opaqueUrl = resultDatas.FirstOrDefault(o => o.ImageUrl == imagesList[0].ImageUri);
                                             if (opaqueUrl != null && !string.IsNullOrWhiteSpace(opaqueUrl.OpaqueUrl) && opaqueUrl.Type == ImageTpye.Success)
                                             {
                                                 imagesList[0].ImageUri = opaqueUrl.OpaqueUrl;
                                             }
                                         }
                                         item.Images = imagesList.ToArray();
                                     }
                                     // Every loaded product is saved, whether changed or not, and
                                     // the return value of the save is not checked.
                                     _productBLL.EnsureLocalLatest(item, true, true);
                                 }
                             }, saveResult =>
                             {
                                 _productBLL.IsWaiting = false;
                                 _productBLL.WaitMessage = string.Empty;
                                 if (saveResult.HasError)
                                 {
                                     MessageBoxHelper.ShowMessage(saveResult.Error.Message);
                                 }
                             });
                         }
                     }
                     else
                     {
                         MessageBoxHelper.ShowMessage("没有需要白底的图片");
                     }
                 });

            }
        }
        #endregion 白底图

        #region 批量自动生成营销图和详情

        private void BatchGenerateMarketing_Click(object sender, RoutedEventArgs e)
        {
            if (productList.CheckIsSelected())
            {
                try
                {
                    // The dialog receives the selection and the BLL; exceptions from it are shown
                    // as messages.
                    new BatchGenerateMarketing(productList.GetSelectedItems(), _productBLL).ShowDialog();
                }
                catch (Exception ex)
                {
                    MessageBoxHelper.ShowMessage(ex.Message);
                }
            }
        }
        #endregion

        #region 批量编辑营销图片

        private void BatchEditMarketing_Click(object sender, RoutedEventArgs e)
        {
            if (productList.CheckIsSelected())
            {
                try
                {
                    // Uses the constructor's shop rather than the BLL's current shop.
                    new BatchEditMarktering(productList.GetSelectedItems(), _shop).ShowDialog();
                }
                catch (Exception ex)
                {
                    MessageBoxHelper.ShowMessage(ex.Message);
                }
            }
        }

        #endregion

        #region 导出列

        /// <summary>
        /// Column definitions for the product Excel export. Each attribute sets the cell type, the
        /// title and, for image columns, the width; ChildObj Sku marks per-SKU columns.
        /// Type.GetEnumValues yields the values sorted by number, not by declaration order, so
        /// HsCode at 41 comes before Brand at 42, and Specification at 289 falls just before the
        /// SKU columns.
        /// </summary>
        private enum AriseProductForExport
        {
            /// <summary>
            /// The local id column is preselected and collapsed, and its title tells the user it
            /// must not be edited.
            /// </summary>
            [ExportColumn(ExcelColumnType.Text, Title = "本地序号(不可修改)", IsShow = "Collapsed", IsSelected = true)]
            ProductId = 10,
            [ExportColumn(ExcelColumnType.Text, Title = "产品线上ID")]
            ProductOnlineId = 11,
            [ExportColumn(ExcelColumnType.Text, Title = "标题")]
            Title = 20,
            [ExportColumn(ExcelColumnType.Text, Title = "物流服务")]
            LogisticsService = 30,
            [ExportColumn(ExcelColumnType.Text, Title = "系统属性")]
            SystemAttributes = 40,
            [ExportColumn(ExcelColumnType.Text, Title = "品牌")]
            Brand = 42,
            [ExportColumn(ExcelColumnType.Text, Title = "海关描述")]
            HsCode = 41,
            [ExportColumn(ExcelColumnType.Text, Title = "类目")]
            Category = 50,
            [ExportColumn(ExcelColumnType.Text, Title = "主图链接")]
            MasterImageUrls = 60,
            [ExportColumn(ExcelColumnType.Image, Title = "主图1", Width = 115)]
            MasterImage1 = 70,
            [ExportColumn(ExcelColumnType.Image, Title = "主图2", Width = 115)]
            MasterImage2 = 80,
            [ExportColumn(ExcelColumnType.Image, Title = "主图3", Width = 115)]
            MasterImage3 = 90,
            [ExportColumn(ExcelColumnType.Image, Title = "主图4", Width = 115)]
            MasterImage4 = 100,
            [ExportColumn(ExcelColumnType.Image, Title = "主图5", Width = 115)]
            MasterImage5 = 110,
            [ExportColumn(ExcelColumnType.Image, Title = "主图6", Width = 115)]
            MasterImage6 = 120,
            [ExportColumn(ExcelColumnType.Image, Title = "主图7", Width = 115)]
            MasterImage7 = 130,
            [ExportColumn(ExcelColumnType.Image, Title = "主图8", Width = 115)]
            MasterImage8 = 140,
            [ExportColumn(ExcelColumnType.Text, Title = "主图1(链接)")]
            MasterImageUrl1 = 150,
            [ExportColumn(ExcelColumnType.Text, Title = "主图2(链接)")]
            MasterImageUrl2 = 160,
            [ExportColumn(ExcelColumnType.Text, Title = "主图3(链接)")]
            MasterImageUrl3 = 170,
            [ExportColumn(ExcelColumnType.Text, Title = "主图4(链接)")]
            MasterImageUrl4 = 180,
            [ExportColumn(ExcelColumnType.Text, Title = "主图5(链接)")]
            MasterImageUrl5 = 190,
            [ExportColumn(ExcelColumnType.Text, Title = "主图6(链接)")]
            MasterImageUrl6 = 200,
            [ExportColumn(ExcelColumnType.Text, Title = "主图7(链接)")]
            MasterImageUrl7 = 210,
            [ExportColumn(ExcelColumnType.Text, Title = "主图8(链接)")]
            MasterImageUrl8 = 220,
            [ExportColumn(ExcelColumnType.Text, Title = "线上状态")]
            OnlineStatus = 230,
            [ExportColumn(ExcelColumnType.Text, Title = "本地状态")]
            LocalStatus = 240,
            [ExportColumn(ExcelColumnType.Text, Title = "修改时间")]
            LocalUpdateTime = 250,
            [ExportColumn(ExcelColumnType.Text, Title = "线上修改时间")]
            OnlineUpdateTime = 260,
            [ExportColumn(ExcelColumnType.Text, Title = "详情描述(纯文本-英文)")]
            DetailEn = 270,
            [ExportColumn(ExcelColumnType.Text, Title = "详情描述")]
            Detail = 280,
            /// <summary>
            /// Specification is collapsed by default, unlike the other SKU columns.
            /// </summary>
            [ExportColumn(ExcelColumnType.Text, Title = "规格属性", ChildObj = ChildType.Sku, IsShow = "Collapsed")]
            Specification = 289,
            [ExportColumn(ExcelColumnType.Text, Title = "规格属性-图片路径", ChildObj = ChildType.Sku)]
            SpecificationImageUrls = 290,
            [ExportColumn(ExcelColumnType.Text, Title = "规格属性-零售价", ChildObj = ChildType.Sku)]
            SpecificationPrice = 300,
            [ExportColumn(ExcelColumnType.Text, Title = "规格属性-日常促销价", ChildObj = ChildType.Sku)]
            SpecificationSkuDiscountPrice = 310,
            [ExportColumn(ExcelColumnType.Text, Title = "规格属性-库存", ChildObj = ChildType.Sku)]
            SpecificationSkuStock = 320,
            [ExportColumn(ExcelColumnType.Text, Title = "规格属性-商家编码", ChildObj = ChildType.Sku)]
            SpecificationSkuCode = 330,
            [ExportColumn(ExcelColumnType.Text, Title = "规格属性-重量(Kg)", ChildObj = ChildType.Sku)]
            SpecificationPackagWeight = 340,
            [ExportColumn(ExcelColumnType.Text, Title = "规格属性-包装尺寸(长)", ChildObj = ChildType.Sku)]
            SpecificationPackageLength = 350,
            [ExportColumn(ExcelColumnType.Text, Title = "规格属性-包装尺寸(宽)", ChildObj = ChildType.Sku)]
            SpecificationPackageWidth = 360,
            [ExportColumn(ExcelColumnType.Text, Title = "规格属性-包装尺寸(高)", ChildObj = ChildType.Sku)]
            SpecificationPackageHeight = 370,
            [ExportColumn(ExcelColumnType.Text, Title = "规格属性-EanCode", ChildObj = ChildType.Sku)]
            SpecificationEanCode = 380,
            [ExportColumn(ExcelColumnType.Text, Title = "规格属性-销售状态", ChildObj = ChildType.Sku)]
            SpecificationStatus = 390,
            /// <summary>
            /// Image columns share width 115 with the main image columns, and each is followed by
            /// its link column.
            /// </summary>
            [ExportColumn(ExcelColumnType.Image, Title = "白底图", Width = 115)]
            SquareImage = 500,
            [ExportColumn(ExcelColumnType.Text, Title = "白底图链接")]
            SquareImageUrl = 510,
            [ExportColumn(ExcelColumnType.Image, Title = "场景图", Width = 115)]
            RectangularImage = 520,
            [ExportColumn(ExcelColumnType.Text, Title = "场景图链接")]
            RectangularImageUrl = 530,
        }

        #endregion 导出列

    }
}
