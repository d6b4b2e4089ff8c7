/*
 * Code-behind for a product management page: its click handlers gather the products selected in
 * the list and hand them to a shared product business object, either directly, through background
 * task queue entries, or through modal dialogs. The business object is built once per page, serves
 * as the data context and raises Refresh, which redraws the list. Search, filter and reset
 * handlers feed the keyword, search mode and column filters back into that object. Excel export
 * builds a fresh column sheet, may overlay it with a saved XML template, and then exports the
 * current selection.
 */
using JSON.GTA.API.Contract;
using JSON.GTA.CaptureData;
using CaptureDelegate = JSON.GTA.CaptureData.CaptureDelegate;
using JSON.GTA.Controls;
using JSON.GTA.Entity;
using JSON.GTA.Excel;
using JSON.GTA.PMS;
using JSON.GTA.PMS.ProductConvert;
using JSON.GTA.PMS.View;
using JSON.GTA.Shopify;
using JSON.GTA.Shopify.BLL;
using JSON.GTA.Shopify.BLL.Utils;
using JSON.GTA.Shopify.BatchEdit;
using JSON.GTA.Shopify.CustomControls;
using JSON.GTA.Shopify.DataPacket;
using JSON.GTA.Shopify.Entity;
using JSON.GTA.Shopify.Tasks;
using JSON.GTA.Shopify.ViewModel;
using JSON.GTA.Tasks;
using JSON.GTA.Utilities;
using JSON.GTA.ControlLibrary;
using JSON.GTA.ControlLibrary.Watermark;
using Microsoft.Win32;
using NPOI.SS.UserModel;
using System;
using System.Collections;
using System.Collections.Generic;
using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Collections.ObjectModel;
using System.Xml;

namespace JSON.GTA.Shopify.Views
{
	/// <summary>
	/// ProductsManage.xaml 的交互逻辑
	/// </summary>
	public partial class ProductsManage : System.Windows.Controls.Page
	{
		/// <summary>
		/// Created in the constructor and never replaced; every handler that reads the current
		/// shop, selection actions or search goes through this instance.
		/// </summary>
		private JSON.GTA.Shopify.BLL.ProductBLL _productBLL;
		/// <summary>
		/// Built for the same shop as the business object; its ImportProduct method is passed as
		/// the callback for the cross-shop import dialog.
		/// </summary>
		private ProductImport ProductImport;
		
		public ProductsManage(JSON.GTA.Entity.OnlineShop currentShop)
		{
			InitializeComponent();
			// InitializeComponent must run first so that named elements such as productsControls
			// exist before any Refresh event can reach them; the same instance becomes the
			// bindings' data context.
			this.DataContext = this._productBLL = JSON.GTA.Shopify.BLL.ProductBLL.CreateInstance(currentShop);
			this.ProductImport = new ProductImport(currentShop);
			// Lets the business object trigger a redraw of the product list after it changes its
			// data.
			this._productBLL.Refresh += new System.EventHandler(this._viewModel_Refresh);
		}
		
		private void _viewModel_Refresh(object sender, System.EventArgs e)
		{
			this.productsControls.Refresh();
		}
		
		private void productList_Filter(object sender, JSON.GTA.Controls.FilterEventArgs e)
		{
			// The list asks this handler once per item, and the item is shown only when the
			// business object's Filter returns true.
			e.Accepted = _productBLL.Filter(e.Item);
		}

		/// <summary>
		/// Callers combine this check with &amp;&amp; so that confirmations and dialogs after it
		/// are skipped when nothing is selected; the message is shown here, so callers show nothing
		/// extra.
		/// </summary>
		bool CheckIsSelect()
		{
			if (productsControls.OwnerListView.SelectedItems.Count <= 0)
			{
				JSON.GTA.ControlLibrary.MessageBoxHelper.ShowMessage("请选择需要操作的产品！");
				return false;
			}
			return true;
		}

		/// <summary>
		/// Each read builds a new array from the list's current selection, so a handler that reads
		/// it several times re-reads the selection each time.
		/// </summary>
		ShopifyProductSimply[] GetSeletctProducts => productsControls.OwnerListView.SelectedItems.Cast<ShopifyProductSimply>().ToArray();

		private void DownloadProducts_Click(object sender, System.Windows.RoutedEventArgs e)
		{
			#region 功能记录
			FunctionRecord.Current.Record(GtaFunctions.Shopify_Product_DownloadProducts);
			#endregion
			// The user's yes or no answer is passed straight through as the argument controlling
			// whether local product data is updated.
			this._productBLL.DownloadProduct(MessageBoxHelper.ConfirmYesNo("同步产品提示", "是否更新本地产品数据"));			
		}

		private void DownloadSelectProducts_Click(object sender, System.Windows.RoutedEventArgs e)
		{
			// When the pre-task confirmation returns false, the handler stops before recording
			// usage or checking the selection.
			var r = ApiVersionManageUtil.ConfirmBeforeTask(AppContext.CurrentShop, TaskType.DownLoadSelectProduct);
			if (!r)
				return;

			#region 功能记录
			FunctionRecord.Current.Record(GtaFunctions.Shopify_Product_DownloadSelectProducts);
			#endregion
			if (this.CheckIsSelect() && MessageBoxHelper.ConfirmYesNo("是否下载选中产品，并覆盖！"))
			{
				// The selection is captured into the argument array when the task is created, so
				// later changes to the list selection do not change what the task downloads; the
				// delegate's last GTATask parameter is not part of that array.
				JSON.GTA.Tasks.TaskEngine.AddTask(new JSON.GTA.Tasks.GTATask("同步选择的产品", new System.Action<JSON.GTA.Shopify.Entity.ShopifyProductSimply[], JSON.GTA.Tasks.GTATask>(this._productBLL.DownloadSelectProductByProSimply), true, true, new object[]
				{
                    GetSeletctProducts
				}));
			}
		}
        
		private void DownloadByProductIds_Click(object sender, System.Windows.RoutedEventArgs e)
		{
			#region 功能记录
			FunctionRecord.Current.Record(GtaFunctions.Shopify_Product_DownloadByProductIds);
			#endregion
			DwonLoadByProductIds();
		}

		private void DwonLoadByProductIds()
		{
			string text = string.Empty;
			if (InputDialog.ShowInputDialog("请输入您要同步的产品Id(多个请换行)", true, ref text))
			{
				// Splitting on both '\r' and '\n' with RemoveEmptyEntries handles Windows and Unix
				// line endings alike, and blank lines disappear.
				string[] lines = text.Split(new char[]
				{
					'\r',
					'\n'
				}, StringSplitOptions.RemoveEmptyEntries);
				List<long> list = new List<long>();
				foreach (string line in lines)
				{
					long productId;
					// Non-numeric, zero and negative lines are silently dropped; for input "123",
					// "abc", "-5", "456" the list becomes [123, 456].
					if (long.TryParse(line, out productId) && productId > 0L)
					{
						list.Add(productId);
					}
				}
				// One task is queued with every valid id; if none survived parsing, a message asks
				// for correct ids instead.
				if (list.Count > 0)
				{
					TaskEngine.AddTask(new GTATask("同步指定的产品", new Action<long[], GTATask>(this._productBLL.DownloadByProductIds), true, true, new object[]
					{
						list.ToArray()
					}));
					return;
				}
				MessageBoxHelper.ShowMessage("请输入正确的产品Id");
			}
		}

		private void AddProduct_Click(object sender, System.Windows.RoutedEventArgs e)
		{
			#region 功能记录
			FunctionRecord.Current.Record(GtaFunctions.Shopify_Product_AddProduct);
			#endregion
			// The editor opens modeless with the flag set to true and no local id, unlike the
			// double-click path, which passes false and a product's LocalId.
			System.Windows.Window window = new EditProduct(true);			
			window.Show();
			window.Activate();
		}

		private void BatchPublish_Click(object sender, System.Windows.RoutedEventArgs e)
		{
			#region 功能记录
			FunctionRecord.Current.Record(GtaFunctions.Shopify_Product_BatchPublish);
			#endregion
			var r = ApiVersionManageUtil.ConfirmBeforeTask(AppContext.CurrentShop, TaskType.BatchAddProduct);
			if (!r)
				return;
			// The count shown in the confirmation and the count in the task name both come from
			// separate reads of the selection.
			if (this.CheckIsSelect() && MessageBoxHelper.ConfirmYesNo(string.Format("确定发布选中的{0}个产品？", GetSeletctProducts.Count<ShopifyProductSimply>())))
			{
				JSON.GTA.Tasks.TaskEngine.AddTask(new JSON.GTA.Tasks.GTATask(string.Format("{0}批量发布{1}个产品", this._productBLL.CurrentShop.Nickname, GetSeletctProducts.Length), new System.Action<JSON.GTA.Shopify.Entity.ShopifyProductSimply[], JSON.GTA.Tasks.GTATask>(this._productBLL.ReleaseProductBatch), true, true, new object[]
				{
                    GetSeletctProducts
				}));
			}
		}

		/// <summary>
		/// 批量修改商品
		/// </summary>
		private void BatchEdit_Click(object sender, System.Windows.RoutedEventArgs e)
		{
			#region 功能记录
			FunctionRecord.Current.Record(GtaFunctions.Shopify_Product_BatchEdit);
			#endregion
			if (CheckIsSelect())
			{
				// The owning window is passed so the batch edit helper can parent its UI to this
				// page's window.
				new BatchEditHelper().Run(_productBLL.CurrentShop, System.Windows.Window.GetWindow(this), GetSeletctProducts);
			}
		}

		/// <summary>
		/// 采集并生成当个产品
		/// </summary>
		private void CaptureSingle_Click(object sender, System.Windows.RoutedEventArgs e)
		{
			#region 功能记录
			FunctionRecord.Current.Record(GtaFunctions.Shopify_Product_CaptureSingle);
			#endregion
			CaptureSingle();

		}

		private void CaptureSingle()
		{
			// ImportDelegate is handed to the capture window as the callback that shows the
			// per-product import dialog.
			var wnd = new CapturePerWindows(_productBLL.CurrentShop, ImportDelegate);
			wnd.ShowDialog();
		}
		/// <summary>
		/// Any exception raised while showing the dialog is swallowed and reported as false, so the
		/// capture windows see a plain failure rather than an exception.
		/// </summary>
		private bool? ImportDelegate(global::GTA.Collect.Model.CollectBox.CaptureProduct[] product, bool isDirectly, OnlineShop currentShop, CaptureDelegate.CallBackDetailTemplates detailTemplates)
		{
			try
			{
				return IsShowDialog(product, currentShop, detailTemplates);	
			}
			catch
			{
				return false;
			}
		}
		public bool IsShowDialog(global::GTA.Collect.Model.CollectBox.CaptureProduct[] product, OnlineShop currentShop, CaptureDelegate.CallBackDetailTemplates detailTemplates)
		{
			// The dialog can only be created on the UI thread; capture callbacks may arrive from
			// other threads.
			if (Application.Current.IsUIThread())
			{
				var dlg = new CollectASingle(product, currentShop, detailTemplates);
				var r = dlg.ShowDialog();
				return r == true;
			}

			// Off the UI thread the method re-invokes itself through the dispatcher, which then
			// takes the UI branch; Invoke blocks the caller until the dialog closes and returns
			// the boxed bool, which is then unboxed.
			return (bool)Application.Current.Dispatcher.Invoke(new Func<global::GTA.Collect.Model.CollectBox.CaptureProduct[], OnlineShop, CaptureDelegate.CallBackDetailTemplates, bool>(IsShowDialog), new object[]
			{
				product, currentShop, detailTemplates
			});
		}

		/// <summary>
		/// 采集多个产品
		/// </summary>
		private void CaptureMultiple_Click(object sender, System.Windows.RoutedEventArgs e)
		{
			#region 功能记录
			FunctionRecord.Current.Record(GtaFunctions.Shopify_Product_CaptureMultiple);
			#endregion
			// The multi-capture view model receives the same ImportDelegate, so single and
			// multiple capture share one import path.
			var wnd = new CaptureWindows(new CaptureViewModel(_productBLL.CurrentShop, ImportDelegate));
			wnd.ShowDialog();
		}

		/// <summary>
		/// 采集产品导入
		/// </summary>
		private void ImprotForCapture_Click(object sender, System.Windows.RoutedEventArgs e)
		{
			#region 功能记录
			FunctionRecord.Current.Record(GtaFunctions.Shopify_Product_ImprotForCapture);
			#endregion
            var wnd = new CaptureProducts(_productBLL.CurrentShop, ImportDelegate);
			wnd.ShowDialog();
		}
		/// <summary>
		/// 采集产品导入
		/// </summary>
		private void ImprotForCaptureclick()
		{
			#region 功能记录
			FunctionRecord.Current.Record(GtaFunctions.Shopify_Product_ImprotForCapture);
			#endregion
			var wnd = new CaptureProducts(_productBLL.CurrentShop, ImportDelegate);
			wnd.ShowDialog();
		}
		private void ImportProduct_Click(object sender, System.Windows.RoutedEventArgs e)
		{
			#region 功能记录
			FunctionRecord.Current.Record(GtaFunctions.Shopify_Product_ImportProduct);
			#endregion
			// ProductImport.ImportProduct is supplied as the method the dialog calls to import
			// products into the current shop.
			var wnd = new MutualShop(_productBLL.CurrentShop, ProductImport.ImportProduct);
			wnd.ShowDialog();
		}

		private void CommonAttriSet_Click(object sender, System.Windows.RoutedEventArgs e)
		{
			#region 功能记录
			FunctionRecord.Current.Record(GtaFunctions.Shopify_Product_CommonAttriSet);
			#endregion
			var wnd = new CommonPropertyManage();
			wnd.ShowDialog();
		}

        private void DeleteProducts_Click(object sender, System.Windows.RoutedEventArgs e)
		{
			#region 功能记录
			FunctionRecord.Current.Record(GtaFunctions.Shopify_Product_DeleteProducts);
			#endregion
			if (this.CheckIsSelect())
			{
				// The wait flag and message stay set until DefaultCallBack clears them after the
				// background delete finishes.
				this._productBLL.IsWait = true;
				this._productBLL.WaitMessage = "正在删除产品，请稍后...";
				// DeleteProduct runs through ThreadProxy with the selection captured now;
				// DefaultCallBack receives the result afterwards.
				ThreadProxy.Execute<ShopifyProductSimply[], bool>(new Func<ShopifyProductSimply[], bool>(this._productBLL.DeleteProduct), GetSeletctProducts, new Action<ThreadProxyCallbackResult>(this.DefaultCallBack), null);
			}
		}

		/// <summary>
		/// Clears the waiting state whether or not the operation failed, then shows the error
		/// message only when the result reports one.
		/// </summary>
		private void DefaultCallBack(JSON.GTA.Utilities.ThreadProxyCallbackResult result)
		{
			this._productBLL.IsWait = false;
			this._productBLL.WaitMessage = string.Empty;
			if (result.HasError)
			{
				MessageBoxHelper.ShowMessage(result.Error.Message);
			}
		}
        
		private void serchMode_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
		{
			// The IsInitialized guard skips selection changes raised while the page is still
			// loading; an empty keyword means a mode change alone never searches.
			if (this.IsInitialized && !string.IsNullOrWhiteSpace(this.keyword.Text))
			{
				this.Search();
			}
		}
        
		private void Keyword_KeyUp(object sender, System.Windows.Input.KeyEventArgs e)
		{
			// Enter always searches; otherwise a search also runs when the box has just become
			// empty while a search is active, so clearing the keyword restores the list without
			// pressing Enter.
			if (e.Key == System.Windows.Input.Key.Return || (this.keyword.Text == "" && _productBLL.HasSearch))
			{
				this.Search();
			}
		}
        
		private void BtnSearch_Click(object sender, System.Windows.RoutedEventArgs e)
		{
			#region 功能记录
			FunctionRecord.Current.Record(GtaFunctions.Shopify_Product_Search);
			#endregion
			this.Search();
		}

		private void Search()
		{
			if (this.IsInitialized)
			{
				// Passes true as the mode flag only when the first search mode (index 0) is
				// selected.
				if (_productBLL != null) _productBLL.Search(this.keyword.Text, 0 == this.serchMode.SelectedIndex);
			}
		}
        
		private void Reset_Click(object sender, System.Windows.RoutedEventArgs e)
		{
			#region 功能记录
			FunctionRecord.Current.Record(GtaFunctions.Shopify_Product_ResetSearch);
			#endregion
			this.ResetSearch();
		}

		private void ResetSearch()
		{
			this.keyword.Text = string.Empty;
			// Setting the index raises serchMode_SelectionChanged, but the keyword was cleared on
			// the line above, so that handler does not search again.
			this.serchMode.SelectedIndex = 0;
			foreach (GridViewColumn gridViewColumn in this.productsControls.ProductGridView.Columns)
			{
				JSON.GTA.Controls.MultiFonctionGridViewColumn multiFonctionGridViewColumn = gridViewColumn as JSON.GTA.Controls.MultiFonctionGridViewColumn;
				if (multiFonctionGridViewColumn != null && multiFonctionGridViewColumn.FilterItems != null)
				{
					foreach (JSON.GTA.Controls.FilterItem filterItem in multiFonctionGridViewColumn.FilterItems)
					{
						if (filterItem.IsSelected)
						{
							filterItem.IsSelected = false;
						}
					}
				}
			}
			// After the keyword, mode and every selected column filter item are cleared, a single
			// search rebuilds the list.
			this.Search();
		}
        
		private void productsControls_SelectedLocalIdChanged(object sender, System.EventArgs e)
		{
			this.productControl.LocalId = this.productsControls.SelectedLocalId;
		}
		
		private void productList_ItemDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
		{
			// The editor opens only when the double-clicked element's data context is a product;
			// e.Handled stops the double-click from bubbling further.
			Control control = sender as Control;
			if (control.DataContext is ShopifyProductSimply)
			{
				ShopifyProductSimply product = control.DataContext as ShopifyProductSimply;
				System.Windows.Window window = new EditProduct(false, product.LocalId);
				window.Show();
				e.Handled = true;
			}
		}
        
		private void BatchOnline_Click(object sender, System.Windows.RoutedEventArgs e)
		{
			#region 功能记录
			FunctionRecord.Current.Record(GtaFunctions.Shopify_Product_BatchOnline);
			#endregion
			if (CheckIsSelect())
			{
				// Only selected products whose ProductId has a value are kept; with five selected
				// and two lacking an id, three are sent and the confirmation shows three.
				var products = GetSeletctProducts.Where(s => s.ProductId.HasValue)?.ToArray();
                if (products != null && products.Any()&& MessageBoxHelper.ConfirmYesNo(string.Format("确定上架选中的{0}个产品？", products.Count())))
				{
					// The same batch method serves listing and unlisting; true here, false in
					// BatchOffline_Click.
					JSON.GTA.Tasks.TaskEngine.AddTask(new JSON.GTA.Tasks.GTATask(string.Format("{0}批量上架{1}个产品", this._productBLL.CurrentShop.Nickname, products.Count()), new System.Action<JSON.GTA.Shopify.Entity.ShopifyProductSimply[], bool, JSON.GTA.Tasks.GTATask>(this._productBLL.BacthUnlistItem), true, true, new object[]
					{
						products,
						true
					}));
				}
				else
				{
					MessageBoxHelper.ShowMessage("本地产品不可操作上下架");
				}
			}
		}
        
		private void BatchOffline_Click(object sender, System.Windows.RoutedEventArgs e)
		{
			#region 功能记录
			FunctionRecord.Current.Record(GtaFunctions.Shopify_Product_BatchOffline);
			#endregion
			if (CheckIsSelect())
			{
				// Same filtering as in BatchOnline_Click: products without a ProductId are
				// excluded before the count is shown.
				var products = GetSeletctProducts.Where(s => s.ProductId.HasValue)?.ToArray();	

                if (products != null && products.Length > 0 && MessageBoxHelper.ConfirmYesNo(string.Format("确定下架选中的{0}个产品？", products.Count())))
				{
					JSON.GTA.Tasks.TaskEngine.AddTask(new JSON.GTA.Tasks.GTATask(string.Format("{0}批量下架{1}个产品", this._productBLL.CurrentShop.Nickname, products.Count()), new System.Action<JSON.GTA.Shopify.Entity.ShopifyProductSimply[], bool, JSON.GTA.Tasks.GTATask>(this._productBLL.BacthUnlistItem), true, true, new object[]
					{
						products,
						false
					}));
				}
				else
				{
					MessageBoxHelper.ShowMessage("本地产品不可操作上下架");
				}
			}
		}

		private void ExportToShop_Click(object sender, System.Windows.RoutedEventArgs e)
		{ 
			if (this.CheckIsSelect())
			{
				var window = new ImportSelectShop(_productBLL.CurrentShop);
				// Continues only when the dialog returns true and at least one target shop was
				// chosen.
				if (window.ShowDialog() == true && window.SelectShops.Any())
				{
					// When the handler is not on the UI thread, queuing the task is marshalled
					// through the dispatcher so the selection is read there.
					if (Application.Current.IsUIThread())
					{
						improtTask(window.SelectShops, GetSeletctProducts, window.IsDirectImport);
					}
					else
					{
						Application.Current.Dispatcher.Invoke(new System.Action<List<OnlineShop>, ShopifyProductSimply[], bool>(improtTask), new object[] { window.SelectShops, GetSeletctProducts, window.IsDirectImport });
					}
				}
			}
		}

		private void improtTask(List<OnlineShop> importSelectShops, ShopifyProductSimply[] items, bool isDirectImport)
		{
			// Queues import as a background task, passing the selected shops, the captured
			// products and the direct-import choice as its leading arguments.
			JSON.GTA.Tasks.TaskEngine.AddTask(new JSON.GTA.Tasks.GTATask("导出选中产品至其他店铺...", new System.Action<List<OnlineShop>, ShopifyProductSimply[], bool, JSON.GTA.Tasks.GTATask>(import), true, false, new object[]
			{
				importSelectShops, items, isDirectImport
			}));
		}

		/// <summary>
		/// The task parameter defaults to null, so import can also be called without the task
		/// engine; in that case no completion message is set.
		/// </summary>
		private void import(List<OnlineShop> importSelectShops, ShopifyProductSimply[] items, bool isDirectImport, GTATask task = null)
		{
			var productNodes = new List<PMSProduct>();
			foreach (ShopifyProductSimply product in items)
			{
				// Each selected item is reloaded as a full local product by LocalId, stamped with
				// the current shop's id, converted to the PMS form and given the current shop's
				// currency.
				ShopifyProduct products = _productBLL.QureyLocalProductById(product.LocalId);
				products.ShopId = _productBLL.CurrentShop.ShopId;
				var node = ProductConvert.ConvertToPMS(products);
                node.Currency = _productBLL.CurrentShop.ToCurrency();
				productNodes.Add(node);
			}
            // All converted products are handed over in one call, together with the source shop,
            // the target shops and the direct-import flag.
            ProductImportToShop.CreateProductManager(productNodes.ToArray(), _productBLL.CurrentShop, importSelectShops, isDirectImport);
			if (task != null)
			{
				task.Message = Lang.ProductPmsTaskOver;
			}
		}

		private void WatermarkManage_Click(object sender, System.Windows.RoutedEventArgs e)
		{
			new WatermarkManage(_productBLL.CurrentShop, true).ShowDialog();
		}

		private void WatermarkAdd_Click(object sender, System.Windows.RoutedEventArgs e)
		{
			new AddWatermark(_productBLL.CurrentShop).ShowDialog();
		}

		private void WatermarkDefault_Click(object sender, System.Windows.RoutedEventArgs e)
		{
			new DefaultWatermarkSettingOld(_productBLL.CurrentShop).ShowDialog();
		}	

		/// <summary>
		/// Each call builds a new sheet whose columns cover every value of the Excel column enum,
		/// so templates applied through SetTemplate modify a fresh copy; callers rely on the single
		/// sheet at index 0.
		/// </summary>
		public ExportSheet[] GetSheets()
		{
			List<ExportColumn> items = new List<ExportColumn>(ExportColumn.CreateItems((ShopifyProductExcelColumn[])Enum.GetValues(typeof(ShopifyProductExcelColumn))));			
            ExportSheet[] Sheets = new ExportSheet[]
			{
				new ExportSheet(ExportDataSource.Product, items.ToArray())
			};
			return Sheets;
		}

		private void ExportForExcel_version_Click(object sender, System.Windows.RoutedEventArgs e)
		{
			#region 功能记录
			FunctionRecord.Current.Record(GtaFunctions.Shopify_Product_ExportForExcel);
			#endregion
			if (CheckIsSelect())
			{
				ExportForExcel_product();

				// The template list is refreshed after the export dialog closes, so templates
				// saved in it appear as buttons.
				GetExcelTemplate();
			}
		}

		/// <summary>
		/// Creates the template folder if it is missing, then replaces the ExportSheet collection
		/// with one entry per top-level .xml file there.
		/// </summary>
		private void GetExcelTemplate()
		{
			string path = Path.Combine(AppContext.CurrentShop.PlatformPath, "ExcelTemplates", "Product");
			if (!Directory.Exists(path))
			{
				Directory.CreateDirectory(path);
			}
			DirectoryInfo dir = new DirectoryInfo(path);
			FileInfo[] fi = dir.GetFiles("*.xml", SearchOption.TopDirectoryOnly);
			this._productBLL.ExportSheet = new ObservableCollection<ExcelTemplateInfo>();
			foreach (FileInfo file in fi)
			{
				// Replace removes every ".xml" occurrence, not only the extension; "a.xml" yields
				// "a".
				_productBLL.ExportSheet.Add(new ExcelTemplateInfo(file.Name.Replace(".xml", ""), 1));
			}
		}

		private void ExportForExcel_product()
		{
			string TemplatePath = Path.Combine(_productBLL.CurrentShop.PlatformPath, "ExcelTemplates", "Product");
			if (!Directory.Exists(TemplatePath))
			{
				Directory.CreateDirectory(TemplatePath);
			}
			ExportSheet[] sheets = GetSheets();

			var dlg = new ExportExcelDialog(ShopType.Shopify, sheets, null, TemplatePath, "修改规格属性的数据,必须导出规格属性ID!!", true, false, false);
			dlg.ShowDialog();
			// Data is exported only when the dialog reports the SaveAndExport button; closing it
			// any other way exports nothing.
			if (dlg.btSelect == "SaveAndExport")
			{
				_productBLL.Excel_fresh(sheets[0], GetSeletctProducts);
			}
		}

		private void ExportForDataPacket_Click(object sender, System.Windows.RoutedEventArgs e)
		{
			#region 功能记录
			FunctionRecord.Current.Record(GtaFunctions.Shopify_Product_ExportForDataPacket);
			#endregion
			ExportForDataPacket();
		}

		private void ExportForDataPacket()
		{
			// Because && short-circuits, the secondary password is requested only after a
			// selection exists, and the save dialog opens only if verification succeeds.
			if (this.CheckIsSelect() && VerifySecondaryPassword.Verify(Window.GetWindow(this), false))
			{
                SaveFileDialog dialog = new SaveFileDialog();
				dialog.DefaultExt = "*.zip";
				dialog.Filter = "Packet (*.zip)|*.zip|Packet (*.pkg)|*.pkg";
				bool? result = dialog.ShowDialog();
				if (result.HasValue && result.Value)
				{
					// Exports the selection read when the file is confirmed, together with the
					// current shop, to the chosen file.
					DataPacket.DataPacket.Export(dialog.FileName, GetSeletctProducts, this._productBLL.CurrentShop);
				}
			}
		}

		private void ExportExcel2_Click(object sender, System.Windows.RoutedEventArgs e)
		{ 
			ExportSheet[] sheets = GetSheets();
			// The clicked button's header is taken as the template name; the template is read from
			// that name plus ".xml" in the product template folder.
			string header = ((ToolButton)sender).Header.ToString();
			string name = Path.Combine(Path.Combine(AppContext.CurrentShop.PlatformPath, "ExcelTemplates", "Product"), header + ".xml");			
			SetTemplate(sheets, name);
			_productBLL.Excel_fresh(sheets[0], GetSeletctProducts);
		}
		public void SetTemplate(ExportSheet[] sheets, string name)
		{
			if (System.IO.File.Exists(name))
			{
				XmlDocument xDoc = new XmlDocument();
				// With no resolver set, external references in the template are not resolved while
				// it loads.
				xDoc.XmlResolver = null;
				xDoc.Load(name);
				// Every Sheet element's children are applied to sheets[0]. Attributes are read by
				// position: 0 id, 1 title, 2 tooltip, 3 format, 4 width, 5 and 6 the NPOI
				// horizontal and vertical alignments, 7 wrap text. Non-numeric ids or widths,
				// unknown alignment names or missing attributes throw.
				foreach (XmlNode xn in xDoc.GetElementsByTagName("Sheet"))
				{
					XmlAttributeCollection heades = ((XmlElement)xn).Attributes;
					foreach (XmlNode node in xn.ChildNodes)
					{
						XmlAttributeCollection columns = node.Attributes;
						// A template node with id 3 updates only the column whose Id is 3; columns
						// the template does not mention keep their defaults and selection.
						foreach (ExportColumn source in sheets[0].Columns)
						{
							if (source.Id == int.Parse(columns[0].Value))
							{
								source.Title = columns[1].Value;
								source.Tooltip = columns[2].Value;
								source.Format = columns[3].Value;
								source.Width = int.Parse(columns[4].Value);
								// Row height comes from the third attribute of the enclosing Sheet
								// element, so every matched column gets the same height.
								source.Height = int.Parse(heades[2].Value);
								source.Alignment = (NPOI.SS.UserModel.HorizontalAlignment)Enum.Parse(typeof(NPOI.SS.UserModel.HorizontalAlignment), columns[5].Value.ToString());
								source.VerticalAlignment = (NPOI.SS.UserModel.VerticalAlignment)Enum.Parse(typeof(NPOI.SS.UserModel.VerticalAlignment), columns[6].Value.ToString());
								source.WrapText = bool.Parse(columns[7].Value);
								// Marks each matched column for export; if the file does not
								// exist, nothing on the sheet changes.
								source.IsSelected = true;
							}
						}
					}
				}
			}
		}

		private void Template_Click(object sender, System.Windows.RoutedEventArgs e)
		{
			ExportSheet[] sheets = GetSheets();
			string TemplatePath = Path.Combine(AppContext.CurrentShop.PlatformPath, "ExcelTemplates", "Product");
			var dlg = new ExprotExcelTemplateView(ShopType.ebay, TemplatePath, "*.xml", sheets, true)
			{
				Owner = Window.GetWindow(this)
			};
			dlg.ShowDialog();
			// The selection is checked only after the template dialog closes, so templates can be
			// edited with no products selected, but exporting requires a selection.
			if (CheckIsSelect() && dlg.btSelect == "SaveAndExport")
			{
				_productBLL.Excel_fresh(sheets[0], GetSeletctProducts);
			}
			// The template list is reloaded unconditionally, so additions or deletions made in the
			// dialog are reflected.
			GetExcelTemplate();
		}

		private void ImprotForDataPacket_Click(object sender, System.Windows.RoutedEventArgs e)
		{
            OpenFileDialog dialog = new OpenFileDialog();
			dialog.DefaultExt = "*.pkg;*.zip";
			dialog.Filter = "Packet (*.pkg;*.zip;*.csv;*.xls;*.xlsx)|*.pkg;*.zip;*.csv;*.xls;*.xlsx|Packet (*.pkg)|*.pkg|Packet (*.zip)|*.zip|Excel (*.csv;*.xls;*.xlsx)|*.csv;*.xls;*.xlsx";
			// Only one file can be picked; data packets and Excel files both go through the same
			// DataPacket import for the current shop.
			dialog.Multiselect = false;
			bool? result = dialog.ShowDialog();
			if (result.HasValue && result.Value)
			{
				DataPacket.DataPacket.Import(dialog.FileName, this._productBLL.CurrentShop);
			}
		}

		private void NewExcelToLead_Click(object sender, System.Windows.RoutedEventArgs e)
		{
			#region 功能记录
			FunctionRecord.Current.Record(GtaFunctions.Shopify_Product_NewExcelToLead);
			#endregion
			// The notice is shown before the file dialog, on every click, whatever the user then
			// chooses.
			MessageBoxHelper.ShowMessage("该导入excel仅支持助手上导出的excel(新版)格式，并且只能修改本地数据不能新增产品，如需要新增产品请用-数据包");
			OpenFileDialog dialog = new OpenFileDialog();
			dialog.DefaultExt = "*.csv;*.xls;*.xlsx";
			dialog.Filter = "Excel (*.csv;*.xlsx)|*.csv;*.xlsx";
			dialog.Multiselect = false;
			bool? result = dialog.ShowDialog();
			if (result.HasValue && result.Value)
			{
				DataPacket.DataPacket.Import(dialog.FileName, this._productBLL.CurrentShop);
			}
		}
		private void Capture_Click(object sender, System.Windows.RoutedEventArgs e)
		{
			// Opens in a browser the address returned by the capture API instance.
			JSON.GTA.Utilities.WebUtility.OpenUrl(CollectAPI.CreateInstance().GetUrl());
		}
		private void AlibabaLogin_Click(object sender, System.Windows.RoutedEventArgs e)
		{
			#region 功能记录
			FunctionRecord.Current.Record(GtaFunctions.Shopify_Product_AddProduct);
			#endregion
			var wnd = new AlibabaShopManager();
			wnd.ShowDialog();
		}
		private void Capture1688_Click(object sender, System.Windows.RoutedEventArgs e)
		{
			#region 功能记录
			FunctionRecord.Current.Record(GtaFunctions.Shopify_Product_Capture1688);
			#endregion
			// Opens the capture window modally; the handler does nothing after it closes.
			var wnd = new CaptureCnAlibaba();
			wnd.ShowDialog();
		}
	}
}
