/*
 * Code-behind for a WPF page that manages one shop's local products: search and column filters,
 * marks, deletion, prohibited-word checks before publishing, image download, capture imports, data
 * packets, Excel export with XML templates, and export to other shops. One ProductBLL is created
 * in the constructor, set as DataContext, and holds the state the page shares. Most actions need a
 * selection in productList. They then either set IsWaiting and WaitMessage and run on a worker
 * through ThreadProxy.Execute, whose callback lifts the wait state, or queue a GTATask on
 * TaskEngine. Dialogs needed by worker code are marshalled to the UI thread with
 * Dispatcher.Invoke.
 */
using JSON.GTA.API.Contract;
using JSON.GTA.Ali;
using JSON.GTA.Ali.Entity;
using JSON.GTA.ControlLibrary;
using JSON.GTA.Choice.Controls;
using JSON.GTA.Choice.Entity;
using JSON.GTA.Choice.ViewModel;
using System;
using CaptureDelegate = JSON.GTA.CaptureData.CaptureDelegate;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using JSON.GTA.Entity;
using System.ComponentModel;
using System.Windows.Controls.Primitives;
using JSON.GTA.BLL;
using JSON.GTA.Tasks;
using System.Windows.Data;
using JSON.GTA.Utilities;
using System.Xml;
using System.Windows.Threading;
using JSON.GTA.Excel;
using JSON.GTA.Choice.BLL;
using System.Web;
using JSON.GTA.Choice.DataPacket;
using JSON.GTA.Choice.BatchEdit;
using GTA.Collect.Model.CollectBox;
using GTA.Collect.Model;
using Newtonsoft.Json.Linq;
using JSON.GTA.CaptureData;
using JSON.GTA.Ali.BLL;
using JSON.GTA.Ali.Converters;
using JSON.GTA.Ali.Views;
using JSON.GTA.PMS.View;
using JSON.GTA.PMS.ProductConvert;
using JSON.GTA.PMS;

namespace JSON.GTA.Choice.Views
{
    /// <summary>
    /// ProductManager.xaml 的交互逻辑
    /// </summary>
    public partial class ProductManager : Page
    {
        #region 初始化
        /// <summary>
        /// Defines the Excel export columns for a product; GetSheets_product turns every member
        /// into one column. Enum.GetValues returns members in ascending numeric order, so the
        /// values set the column order. For example, CustomPropertyList at 301 lands between
        /// SizeChartName at 300 and SpecificationID at 310, and a new member at 305 would sit there
        /// too. Members whose attribute has ChildObj = ChildType.SkuProperty describe per-SKU
        /// values. Members marked ExcelColumnType.Img are image cells 115 wide.
        /// </summary>
        private enum AliChoiceProductForExport
        {
            /// <summary>
            /// 本地序号
            /// </summary>
            [ExportColumn(Title = "本地序号(不可修改)", IsSelected = true, IsShow = "Collapsed")]
            ProductId = 10,

            /// <summary>
            /// 产品ID
            /// </summary>
            [ExportColumn(Title = "产品ID")]
            ProductOnlineId = 20,

            /// <summary>
            /// Column 30 is the first main image. Main images 2 to 6 follow at 110 to 150 as image
            /// cells, and the link columns for all six sit at 160 to 210.
            /// </summary>
            [ExportColumn(Title = "主图1(主图)")]
            MasterImage1 = 30,

            /// <summary>
            /// 图片路径
            /// </summary>
            [ExportColumn(Title = "图片路径")]
            MasterImage1Url = 40,

            [ExportColumn(Title = "标题")]
            Title = 50,

            [ExportColumn(Title = "备货类型")]
            ProductType = 60,

            /// <summary>
            /// 最小计量单位
            /// </summary>
            [ExportColumn(Title = "最小计量单位")]
            UnitName = 70,

            [ExportColumn(Title = "销售方式")]
            PackageType = 80,

            [ExportColumn(Title = "每包数量")]
            LotNum = 90,

            [ExportColumn(Title = "特殊商品类型")]
            SpecialProductTypeList = 100,

            /// <summary>
            /// Image columns 110 to 150 carry ExcelColumnType.Img and a fixed width of 115, unlike
            /// the plain text columns around them.
            /// </summary>
            [ExportColumn(ExcelColumnType.Img, Title = "主图2", Width = 115)]
            MasterImage2 = 110,

            [ExportColumn(ExcelColumnType.Img, Title = "主图3", Width = 115)]
            MasterImage3 = 120,

            [ExportColumn(ExcelColumnType.Img, Title = "主图4", Width = 115)]
            MasterImage4 = 130,

            [ExportColumn(ExcelColumnType.Img, Title = "主图5", Width = 115)]
            MasterImage5 = 140,

            [ExportColumn(ExcelColumnType.Img, Title = "主图6", Width = 115)]
            MasterImage6 = 150,

            /// <summary>
            /// 主图1
            /// </summary>
            [ExportColumn(Title = "主图1(链接)")]
            MasterImageUrl1 = 160,

            /// <summary>
            /// 主图2
            /// </summary>
            [ExportColumn(Title = "主图2(链接)")]
            MasterImageUrl2 = 170,

            /// <summary>
            /// 主图3
            /// </summary>
            [ExportColumn(Title = "主图3(链接)")]
            MasterImageUrl3 = 180,

            /// <summary>
            /// 主图4
            /// </summary>
            [ExportColumn(Title = "主图4(链接)")]
            MasterImageUrl4 = 190,

            /// <summary>
            /// 主图5
            /// </summary>
            [ExportColumn(Title = "主图5(链接)")]
            MasterImageUrl5 = 200,

            /// <summary>
            /// 主图6
            /// </summary>
            [ExportColumn(Title = "主图6(链接)")]
            MasterImageUrl6 = 210,

            /// <summary>
            /// 线上状态
            /// </summary>
            [ExportColumn(Title = "线上状态")]
            OnlineStatus = 220,

            /// <summary>
            /// 本地状态
            /// </summary>
            [ExportColumn(Title = "本地状态")]
            LocalStatus = 230,

            /// <summary>
            /// 本地修改时间
            /// </summary>
            [ExportColumn(Title = "修改时间")]
            LocalUpdateTime = 240,

            /// <summary>
            /// 线上修改时间
            /// </summary>
            [ExportColumn(Title = "线上修改时间")]
            OnlineUpdateTime = 250,

            /// <summary>
            /// 品牌
            /// </summary>
            [ExportColumn(Title = "品牌")]
            Brand = 260,

            /// <summary>
            /// 类目
            /// </summary>
            [ExportColumn(Title = "类目")]
            CategoryName = 270,

            /// <summary>
            /// 系统属性摘要
            /// </summary>
            [ExportColumn(Title = "系统属性")]
            SystemAttribute = 280,

            /// <summary>
            /// 欧盟责任人
            /// </summary>
            [ExportColumn(Title = "欧盟责任人")]
            MsrEuName = 290,

            /// <summary>
            /// 尺码表
            /// </summary>
            [ExportColumn(Title = "尺码表")]
            SizeChartName = 300,

            /// <summary>
            /// 自定义属性
            /// </summary>
            [ExportColumn(Title = "自定义属性")]
            CustomPropertyList = 301,

            /// <summary>
            /// 规格属性Id
            /// </summary>
            [ExportColumn(Title = "规格属性ID", IsShow = "Collapsed", ChildObj = ChildType.SkuProperty)]
            SpecificationID = 310,

            /// <summary>
            /// 规格属性
            /// </summary>
            [ExportColumn(Title = "规格属性", IsShow = "Collapsed", ChildObj = ChildType.SkuProperty)]
            Specification = 320,


            /// <summary>
            /// 规格属性-图片路径
            /// </summary>
            [ExportColumn(Title = "规格属性-图片路径", ChildObj = ChildType.SkuProperty)]
            SpecificationImageUrls = 330,
            /// <summary>
            /// 规格属性-供货价
            /// </summary>
            [ExportColumn(Title = "规格属性-供货价", ChildObj = ChildType.SkuProperty)]
            SpecificationPrice = 340,

            /// <summary>
            /// 规格属性-库存
            /// </summary>
            [ExportColumn(Title = "规格属性-库存", ChildObj = ChildType.SkuProperty)]
            SpecificationSkuStock = 350,

            /// <summary>
            /// 规格属性-商家编码
            /// </summary>
            [ExportColumn(Title = "规格属性-商家编码", ChildObj = ChildType.SkuProperty)]
            SpecificationSkuCode = 360,

            /// <summary>
            /// 规格属性-重量
            /// </summary>
            [ExportColumn(Title = "规格属性-重量(Kg)", ChildObj = ChildType.SkuProperty)]
            SpecificationPackagWeight = 370,

            /// <summary>
            /// 规格属性-产品长度
            /// </summary>
            [ExportColumn(Title = "规格属性-体积(长)", ChildObj = ChildType.SkuProperty)]
            SpecificationPackageLength = 380,

            /// <summary>
            /// 规格属性-产品宽度
            /// </summary>
            [ExportColumn(Title = "规格属性-体积(宽)", ChildObj = ChildType.SkuProperty)]
            SpecificationPackageWidth = 390,

            /// <summary>
            /// 规格属性-产品高度
            /// </summary>
            [ExportColumn(Title = "规格属性-体积(高)", ChildObj = ChildType.SkuProperty)]
            SpecificationPackageHeight = 400,


            /// <summary>
            /// 规格属性-销售状态
            /// </summary>
            [ExportColumn(Title = "规格属性-销售状态", ChildObj = ChildType.SkuProperty)]
            SpecificationStatus = 410,


            /// <summary>
            /// The plain-text description at 420 comes after the per-SKU block at 310 to 410, so it
            /// is placed after those columns.
            /// </summary>
            [ExportColumn(Title = "详情描述(纯文字)")]
            DetailEn = 420,

            /// <summary>
            /// The white-background and scene images each get an image cell (430, 450), each
            /// followed by its link column (440, 460).
            /// </summary>
            [ExportColumn(ExcelColumnType.Img, Title = "白底图", Width = 115)]
            SquareImage = 430,

            /// <summary>
            /// 白底图链接
            /// </summary>
            [ExportColumn(Title = "白底图链接")]
            SquareImageUrl = 440,

            [ExportColumn(ExcelColumnType.Img, Title = "场景图", Width = 115)]
            RectangularImage = 450,

            /// <summary>
            /// 场景图链接
            /// </summary>
            [ExportColumn(Title = "场景图链接")]
            RectangularImageUrl = 460,



        }

        /// <summary>
        /// Business object for the current shop; it is also the page's DataContext, and every
        /// action on this page reads or writes it.
        /// </summary>
        private readonly ProductBLL _productBLL;
        /// <summary>
        /// Import helper bound to the same shop. ImportDelegate uses it for direct capture imports,
        /// and ImportProduct_Click passes its ImportProduct to the MutualShop window.
        /// </summary>
        private readonly ProductImport productImport;

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="onlineShop"></param>
        public ProductManager(OnlineShop onlineShop)
        {
            InitializeComponent();
            productImport = new ProductImport(onlineShop);
            // One assignment makes the instance from CreateInstance both the field and the
            // DataContext. It must exist before GetExcelTemplate runs, because that method writes
            // its ExportSheet collection.
            this.DataContext = _productBLL = ProductBLL.CreateInstance(onlineShop);
            // Subscribes to the application-wide key hook; Current_KeyHookSpecialEvent filters by
            // tab, so only presses routed to the ProductManager tab act here.
            KeyHookBLL.Current.KeyHookSpecialEvent += new KeyHookBLL.KeyHookEventHandler(Current_KeyHookSpecialEvent);
            // When the business layer raises Refresh, the list control is refreshed.
            _productBLL.Refresh += _productBLL_Refresh;

            // Fills the template list at startup. The folder is created if absent, so the first
            // run starts with an empty list.
            GetExcelTemplate();

        }

        void Current_KeyHookSpecialEvent(GTAKeyHookNode sender, KeyEventArgs e)
        {
            // Key presses hooked for other tabs are ignored.
            if (sender.GTATab != GTAWindowTab.ProductManager)
                return;
            // Only MarkItem senders are handled; any other sender results in no action.
            MarkItem item = sender.Sender as MarkItem;
            if (item != null)
            {
                switch (item.Type)
                {
                    // A plain Mark item passes its Value to the OnMark overload that matches that
                    // value's type. Every other type goes to OnMark(MarkItem), which switches on
                    // the type itself.
                    case MarkItemType.Mark:
                        OnMark(item.Value);
                        break;
                    default:
                        OnMark(item);
                        break;
                }
            }
        }

        void _productBLL_Refresh(object sender, EventArgs e)
        {
            productList.Refresh();
        }

        #endregion
        /// <summary>
        /// Opens the product editor modally with true and id 0. A row double-click instead opens it
        /// non-modally with false and the row's local id.
        /// </summary>
        private void Added_Click(object sender, RoutedEventArgs e)
        {
            new EditProduct(true, 0).ShowDialog();
        }

        private void DownloadALL_Click(object sender, RoutedEventArgs e)
        {
            // IsDownloadProductIng stops a second sync-all task from starting. It is set before
            // the confirmation and cleared only in Task_TaskCompleted, so a second click while the
            // task runs just shows the busy message.
            if (!_productBLL.IsDownloadProductIng)
            {
                _productBLL.IsDownloadProductIng = true;
                // The Yes/No answer becomes the overwrite flag passed to DownloadAll, deciding
                // whether existing local product data is updated.
                var isOverwrite = MessageBoxHelper.ConfirmYesNo("同步产品提示", "是否更新本地产品数据", null);
                // The trailing task arguments map to DownloadAll's parameters in order: the
                // overwrite flag, then a null online state, with the GTATask as the final
                // parameter.
                var task = new GTATask(string.Format(Lang.SyncAllProducts, _productBLL.CurrentShop),
                    new Action<bool, ChoiceOnlineState?, GTATask>(_productBLL.DownloadAll), true, true, isOverwrite, null);
                TaskEngine.AddTask(task);
                // Completion is the only place where the guard flag is reset.
                task.TaskCompleted += Task_TaskCompleted;
            }
            else
            {
                UserInterfaceFactory.Message.ShowMessage("正在执行同步产品任务，请稍后重试！");
            }
        }

        private void Task_TaskCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            _productBLL.IsDownloadProductIng = false;
        }

        /// <summary>
        /// 首次发布检查是否有禁售词
        /// </summary>
        /// <param name="selectedProducts"></param>
        /// <returns></returns>
        public ChoiceProductInfo[] CheckProhibited(ChoiceProductSimply[] selectedProducts)
        {
            // Runs on a worker thread (see releaseSelect). productItems collects what will be
            // published; products collects flagged items awaiting review. Under any tort setting
            // other than Filtration, flagged products are saved as ProhibitedFail and left out.
            List<ChoiceProductInfo> productItems = new List<ChoiceProductInfo>();
            List<ChoiceProductInfo> products = new List<ChoiceProductInfo>();

            // White-list words are loaded once, before any product is checked.
            _productBLL.GetWhiteWords();
            foreach (var item in selectedProducts)
            {
                // Each selected row is reloaded as the full local product, because
                // CheckProhibitedProcess works on ChoiceProductInfo rather than on the list's
                // simple rows.
                var pro = _productBLL.QureyLocalProductById(item.ProLocalId);
                // ErrorMessage is cleared first so that text left by an earlier check cannot mark
                // a clean product as flagged. A non-blank message after CheckProhibitedProcess is
                // the only sign of a hit.
                pro.ErrorMessage = string.Empty;
                _productBLL.CheckProhibitedProcess(new ChoiceProductInfo[] { pro });

                if (!string.IsNullOrWhiteSpace(pro.ErrorMessage))
                {
                    if (_productBLL.ShopSetting.SelectTortActionType == TortActionType.Filtration)
                    {
                        // Under Filtration a flagged product is both queued for review and kept
                        // for publishing, pending the dialog's answer.
                        products.Add(pro);
                        productItems.Add(pro);
                    }
                    else
                    {
                        // Outside Filtration, a flagged product gets the ProhibitedFail state and
                        // is saved through EnsureLocalLatest. It drops out of this publish run but
                        // keeps that state locally.
                        pro.LocalState = ChoiceLocalState.ProhibitedFail;
                        // 禁售
                        _productBLL.EnsureLocalLatest(pro);
                    }
                }
                else
                    productItems.Add(pro);
            }
            // Example: three products are selected and one is flagged under Filtration, giving
            // products = [flagged] and productItems = [clean, clean, flagged].
            if (products.Any())
            {
                // ProductProhibitedList is a WPF window, so it is shown through the application
                // Dispatcher, and Invoke blocks this worker until it closes. Any answer other than
                // true empties productItems, clean products included. In the example nothing is
                // published, and pz reports the run as ended.
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    bool? dialogResult = new ProductProhibitedList(_productBLL.CurrentShop, products.ToArray()).ShowDialog();
                    if (dialogResult != true)
                    {
                        productItems.Clear();

                    }
                }));                
            }
            return productItems.ToArray();
        }

        private void PublishSelect_Click(object sender, RoutedEventArgs e)
        {
            releaseSelect();
        }

        /// <summary>
        /// Asks for confirmation with the selected count, raises the wait overlay, then runs
        /// CheckProhibited off the UI thread with pz as the callback.
        /// </summary>
        private void releaseSelect()
        {
            if (productList.CheckIsSelected()
                && MessageBoxHelper.ConfirmYesNo(string.Format("确定发布选中的{0}个产品？", productList.GetSelectedItems().Length), null))
            {
                _productBLL.IsWaiting = true;
                _productBLL.WaitMessage = "正在准备要发布的数据，请稍后...";
                // The selection is read here on the UI thread and captured by the lambda, so the
                // worker does not touch the list control.
                var pros = productList.GetSelectedItems();
                ThreadProxy.Execute<Entity.ChoiceProductInfo[]>(() =>
                {
                    return this.CheckProhibited(pros);
                }, pz, null);
            }
        }
        /// <summary>
        /// Callback of the prohibited-word check. It clears the wait state first, so the overlay is
        /// lifted on every path.
        /// </summary>
        private void pz(ThreadProxyCallbackResult result)
        {
            _productBLL.IsWaiting = false;
            _productBLL.WaitMessage = string.Empty;
            if (result.HasError)
            {
                MessageBoxHelper.ShowMessage(result.Error.Message);
            }
            else
            {
                var products = result.Result as Entity.ChoiceProductInfo[];
                // A null or empty result means every product was saved as ProhibitedFail or the
                // prohibited-list dialog was not confirmed. Nothing is queued, and the message
                // points the user to the failure reasons.
                if (products == null || !products.Any())
                {
                    MessageBoxHelper.ShowMessage("发布任务结束，请在失败原因中查看产品发布失败原因");
                    return;
                }
                // The remaining products go to ReleaseProductBatch as one task. The array is
                // wrapped in an object[] so that the whole array arrives as its first parameter.
                var task = new GTATask(string.Format("{0}批量发布{1}个产品", _productBLL.CurrentShop.Nickname, products.Length), new Action<Entity.ChoiceProductInfo[], GTATask>(_productBLL.ReleaseProductBatch), true, true, new object[] { products });
                TaskEngine.AddTask(task);
            }
        }
        /// <summary>
        /// 水印管理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void WatermarkManage_Click(object sender, RoutedEventArgs e)
        {
            // Opens the watermark manager for the current shop as a modal dialog.
            new JSON.GTA.ControlLibrary.Watermark.WatermarkManage(_productBLL.CurrentShop).ShowDialog();
        }

        /// <summary>
        /// 添加水印
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void WatermarkAdd_Click(object sender, RoutedEventArgs e)
        {
            // Opens the add-watermark dialog for the current shop modally.
            new JSON.GTA.ControlLibrary.Watermark.AddWatermark(_productBLL.CurrentShop).ShowDialog();
        }

        /// <summary>
        /// 默认水印设置
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void WatermarkDefault_Click(object sender, RoutedEventArgs e)
        {
            // Opens the default watermark setting for the current shop modally.
            new JSON.GTA.ControlLibrary.Watermark.DefaultWatermarkSetting(_productBLL.CurrentShop).ShowDialog();
        }

        /// <summary>
        /// 产品标记
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ProductMarks_Click(object sender, RoutedEventArgs e)
        {
            // The clicked element's Tag carries the MarkItem; key-hook marks take the same OnMark
            // path.
            MarkItem mark = ((FrameworkElement)e.OriginalSource).Tag as MarkItem;
            OnMark(mark);
        }

        private void OnMark(MarkItem mark)
        {
            // FavoriteMark only opens the product mark view and returns, so it works with no
            // selection.
            if (mark.Type == MarkItemType.FavoriteMark)
            {
                MarkView.ShowDialog(Window.GetWindow(this), MarkType.Product);
                return;
            }
            if (productList.CheckIsSelected())
            {
                _productBLL.IsWaiting = true;
                _productBLL.WaitMessage = "正在更新标记...";

                // The selection and the mark are passed in as arguments. Every branch returns an
                // object[] of an outcome followed by the items, and UpdateMarksCallback receives
                // it.
                ThreadProxy.Execute(
                                 (_items, _mark) =>
                                 {
                                     // AddMark first changes local data, then AddMarkService
                                     // uploads the same mark. The ids it returns are products
                                     // whose upload failed, and they are listed in one message.
                                     if (_mark.Type == MarkItemType.AddMark)
                                     {
                                         //加标记
                                         var markResult = new object[] { _productBLL.AddMark(_items, new MemberMark[] { _mark.Parent.Value }), _items };
                                         // markResult is the two-element array built just above,
                                         // so this check passes and the upload runs after every
                                         // local add.
                                         if (markResult != null && markResult.Any())
                                         {
                                             //上传标记
                                             var ids = _productBLL.AddMarkService(_items, new MemberMark[] { _mark.Parent.Value });
                                             if (ids != null && ids.Any())
                                             {
                                                 MessageBoxHelper.ShowMessage("部分产品上传添加产品标记信息失败，产品Ids如下:" + string.Join(",", ids));
                                             }
                                         }
                                         return markResult;
                                     }
                                     else if (_mark.Type == MarkItemType.SubMark)
                                     {
                                         //去标记
                                         Dictionary<long, IList<MemberMark>> MarkDic = new Dictionary<long, IList<MemberMark>>();
                                         // RemoveMark also fills MarkDic, keyed by a long id with
                                         // a list of marks, and DeleteMarkService uses it to send
                                         // the removals.
                                         var ret = new object[] { _productBLL.RemoveMark(_items, _mark.Parent.Value, out MarkDic), _items };
                                         if (ret != null && ret.Any())
                                         {
                                             //上传去除标记
                                             var ids = _productBLL.DeleteMarkService(MarkDic);
                                             if (ids != null && ids.Any())
                                             {
                                                 MessageBoxHelper.ShowMessage("部分产品上传取消产品标记信息失败，产品Ids如下:" + string.Join(",", ids));
                                             }
                                         }
                                         return ret;
                                     }
                                     else if (_mark.Type == MarkItemType.ClearMark)
                                     {
                                         //去标记
                                         Dictionary<long, IList<MemberMark>> MarkDic = new Dictionary<long, IList<MemberMark>>();
                                         // ClearMark removes all marks from the selected products
                                         // through RemoveAllMark, then uploads the removals the
                                         // same way SubMark does.
                                         var ret = new object[] { _productBLL.RemoveAllMark(_items, out MarkDic), _items };
                                         if (ret != null && ret.Any())
                                         {
                                             //上传去除标记
                                             var ids = _productBLL.DeleteMarkService(MarkDic);
                                             if (ids != null && ids.Any())
                                             {
                                                 MessageBoxHelper.ShowMessage("部分产品上传取消产品标记信息失败，产品Ids如下:" + string.Join(",", ids));
                                             }
                                         }
                                         return ret;
                                     }

                                     // Any other mark type changes nothing and reports false.
                                     return new object[] { false, _items };
                                 },
                    productList.GetSelectedItems(),
                    mark,
                    UpdateMarksCallback);
            }
        }

        /// <summary>
        /// Handles a MemberMark from the key hook. ModifyMark applies it to the selected products
        /// on a worker, and there is no upload step here.
        /// </summary>
        private void OnMark(MemberMark mark)
        {
            if (productList.CheckIsSelected())
            {
                _productBLL.IsWaiting = true;
                _productBLL.WaitMessage = "正在更新标记信息...";

                ThreadProxy.Execute(
                                 (_items, _mark) =>
                                 {
                                     //加标记
                                     return new object[] { _productBLL.ModifyMark(_items, _mark), _items };
                                 },
                    productList.GetSelectedItems(),
                    mark,
                    UpdateMarksCallback);
            }
        }

        /// <summary>
        /// Callback shared by both OnMark overloads. It lifts the wait flag and shows the worker's
        /// exception, if any.
        /// </summary>
        private void UpdateMarksCallback(ThreadProxyCallbackResult result)
        {
            _productBLL.IsWaiting = false;

            if (result.HasError)
            {
                MessageBoxHelper.ShowMessage(result.Error.Message);
            }
        }


        /// <summary>
        /// 批量下载产品图片
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DownLoadImg_Click(object sender, RoutedEventArgs e)
        {
            // A selection is required. The dialog offers five watermark choices and returns the
            // chosen ones in SelectedItem.
            if (productList.CheckIsSelected())
            {
                var dig = new JSON.GTA.ControlLibrary.Watermark.DownloadImages(new DownLoadWatermark[] {
                    DownLoadWatermark.NoWatermark,DownLoadWatermark.MainWatermark,DownLoadWatermark.OnlyShareWatermark,
                    DownLoadWatermark.MainSuitWatermark, DownLoadWatermark.SuitWatermark,
                }, JSON.GTA.ControlLibrary.Watermark.DownloadImagesType.Download);
                if (dig.ShowDialog() == true)
                {
                    // Save As asks for a folder and queues DownloadImagesPath into it; cancelling
                    // the folder picker queues nothing. Otherwise BatchDownloadImages runs, and
                    // its closing message points to each product's own image folder.
                    if (dig.IsSaveAs)
                    {
                        System.Windows.Forms.FolderBrowserDialog dialog = new System.Windows.Forms.FolderBrowserDialog();
                        if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                        {
                            TaskEngine.AddTask(new GTATask("下载图片", new Action<DownLoadWatermark[], string, ChoiceProductSimply[], GTATask>(_productBLL.DownloadImagesPath), true, true, dig.SelectedItem, dialog.SelectedPath, productList.GetSelectedItems()));
                        }
                    }
                    else
                    {
                        TaskEngine.AddTask(new GTATask("下载产品网络图片", new Action<ChoiceProductSimply[], DownLoadWatermark[], GTATask>(BatchDownloadImages), true, true, productList.GetSelectedItems(), dig.SelectedItem));
                    }
                }
            }
        }

        /// <summary>
        /// Runs inside a GTATask: each product is reloaded and passed to EnsureLocalLatest with the
        /// chosen watermark modes. CheckIsPause before each product lets a paused task halt between
        /// products. The message counts from 1, so the third of 20 products shows 3/20.
        /// </summary>
        private void BatchDownloadImages(ChoiceProductSimply[] datas, DownLoadWatermark[] downLoadImageWay, GTATask task)
        {
            for (int i = 0; i < datas.Length; i++)
            {
                task.CheckIsPause();
                task.Message = string.Format("正在下载第 {0}/{1} 个产品的网络图片…", i + 1, datas.Length);
                _productBLL.EnsureLocalLatest(_productBLL.QureyLocalProductById(datas[i].ProLocalId), true, true, true, downLoadImageWay);
            }
            task.Message = string.Format("已经下载完成 {0} 个产品的网络图片,可点击产品详情内【图片文件夹】查看", datas.Length);
        }

        private void DeleteProduct_Click(object sender, RoutedEventArgs e)
        {
            if (productList.CheckIsSelected())
            {
                // In the recycle-bin view, DeleteProduct removes products permanently after a
                // stronger confirmation. In any other view, SetDeleteProduct is used after a plain
                // confirmation.
                if (_productBLL.SelectedSearchItem.Tag.Equals("回收站"))
                {
                    if (MessageBoxHelper.Confirm("确定要永久性地删除选中的产品吗？"))
                    {
                        _productBLL.IsWaiting = true;
                        _productBLL.WaitMessage = "正在删除产品，请稍后...";
                        ThreadProxy.Execute(_productBLL.DeleteProduct, productList.GetSelectedItems(), DeleteDefaultCallBack);
                    }
                }
                else if (MessageBoxHelper.Confirm("确定要删除选中的产品吗？"))
                {
                    _productBLL.IsWaiting = true;
                    _productBLL.WaitMessage = "正在删除产品，请稍后...";
                    ThreadProxy.Execute(_productBLL.SetDeleteProduct, productList.GetSelectedItems(), DeleteDefaultCallBack);
                }
            }
        }

        /// <summary>
        /// Lifts the wait overlay and shows any exception from either delete method.
        /// </summary>
        private void DeleteDefaultCallBack(ThreadProxyCallbackResult result)
        {
            _productBLL.IsWaiting = false;
            _productBLL.WaitMessage = string.Empty;
            if (result.HasError)
            {
                MessageBoxHelper.ShowMessage(result.Error.Message);
            }
        }

        private void searchMode_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // SelectionChanged can fire while InitializeComponent is still building the page,
            // before searchText is assigned, so it is ignored until the page is initialized.
            if (this.IsInitialized)
            {
                // The chosen mode's label goes into the tooltip. A search reruns only if the box
                // already holds text.
                string txt = ((ComboBoxItem)(searchMode.SelectedItem)).Content.ToString();
                searchText.ToolTip = string.Format("请输入{0},多个{0}请用逗号分隔", txt);
                if (!string.IsNullOrWhiteSpace(searchText.Text))
                    Search();
            }
        }

        /// <summary>
        /// 搜索
        /// </summary>
        private void Search()
        {
            if (this.IsInitialized)
            {
                // Index 1 of cmbSearchType selects the nickname search; any other index passes
                // false.
                bool isNickName = cmbSearchType.SelectedIndex == 1;
                _productBLL.Search(searchText.Text, searchMode.SelectedIndex, isNickName);
            }
        }

        private void searchText_KeyUp(object sender, KeyEventArgs e)
        {
            // Enter searches. Emptying the box also reruns the search, with empty text, when a
            // search is active, so no Enter is needed to clear it.
            if (e.Key == Key.Return || ((searchText.Text == "") && _productBLL.HasSearch))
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
            string input = string.Empty;
            // The dialog returns false on cancel, leaving the search text unchanged.
            if (InputDialog.ShowInputDialog("扫描枪输入(将换行、空格、跳格自动替换成逗号)", true, ref input))
            {
                // CRLF is replaced before single CR and LF, so one line break becomes one comma:
                // "A1\r\nB2\tC3 D4" becomes "A1,B2,C3,D4". Runs of separators are not merged, so
                // "A1  B2" gives "A1,,B2".
                searchText.Text = input.Replace("\r\n", ",").Replace('\r', ',')
                           .Replace('\n', ',')
                           .Replace('\t', ',')
                           .Replace(' ', ',');
            }
        }

        private void Search_Click(object sender, RoutedEventArgs e)
        {
            Search();
        }

        private void ResetSearch_Click(object sender, RoutedEventArgs e)
        {
            ResetSearch();
        }

        /// <summary>
        /// Clears the text, resets the mode to index 0, unselects every column filter, then
        /// searches once. Resetting the mode can raise searchMode_SelectionChanged, which skips its
        /// own search because the text is already empty.
        /// </summary>
        private void ResetSearch()
        {
            searchText.Text = string.Empty;
            searchMode.SelectedIndex = 0;
            foreach (GridViewColumn item in productList.gridView.Columns)
            {
                // Only MultiFonctionGridViewColumn columns carry filter items; other columns are
                // skipped.
                var field = item as JSON.GTA.Controls.MultiFonctionGridViewColumn;
                if (field != null && field.FilterItems != null)
                {
                    foreach (var filter in field.FilterItems)
                    {
                        if (filter.IsSelected)
                        {
                            filter.IsSelected = false;
                        }
                    }
                }
            }
            Search();
        }

        private void productList_Filter(object sender, JSON.GTA.Controls.FilterEventArgs e)
        {
            // The business layer decides whether a row passes the column filters.
            e.Accepted = _productBLL.Filter(e.Item);
        }

        private void Publish_Click(object sender, EventArgs e)
        {

        }

        private void productList_SelectedLocalIdChanged(object sender, EventArgs e)
        {
            // The detail panel follows the list's selected local id.
            productControl.LocalId = productList.SelectedLocalId;
        }

        private void productList_ItemDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Only rows whose DataContext is a ChoiceProductSimply open the editor. Handled keeps
            // the double-click from reaching further handlers.
            Control form = sender as Control;
            if (form.DataContext is ChoiceProductSimply)
            {
                ChoiceProductSimply productSimply = form.DataContext as ChoiceProductSimply;
                EditProduct productForm = new EditProduct(false, productSimply.ProLocalId);
                productForm.Show();
                e.Handled = true;
            }
        }

        private void productList_ItemsCurrentChanged(object sender, EventArgs e)
        {
            // The reset panel shows only when the list is empty and the selected search item
            // reports a positive Count. If any part of the chain is null, the comparison is false
            // and the panel is hidden.
            if (productList?.ListView?.Items?.Count == 0 && _productBLL?.SelectedSearchItem?.Count > 0)
                bdReset.Visibility = Visibility.Visible;
            else
                bdReset.Visibility = Visibility.Collapsed;
        }

        private void prductsss(object sender, EventArgs e)
        {
            // Finds the list row for the product shown in the detail panel. If its UpdateTime
            // differs from the view model's loaded product, the panel is flagged as updated and
            // given the newer time.
            var product = _productBLL.Datas.FirstOrDefault(o => o.ProLocalId == productControl.LocalId);
            if (product != null && productControl.Content is ProductViewModel viewModel)
            {
                if (product != null && viewModel.Product != null && viewModel.Product.UpdateTime != product.UpdateTime)
                {
                    productControl.IsUpdate = true;
                    productControl.UpdateTime = product.UpdateTime;
                }
            }
        }

        private void ImportForCapture(object sender, RoutedEventArgs e)
        {
        }

        private void product_SelectOnlineBankImage(object sender, SelectImageEventArgs e)
        {
            // The current images come through a lambda, so they are read only when the picker
            // asks, and a null product yields null. A false return from NewSelectOnlineImages
            // cancels the event; the chosen images are assigned either way.
            ProductViewModel product = sender as ProductViewModel;
            string[] retImgs;
            e.Cancel = !JSON.GTA.Ali.Views.ImageManage.NewSelectOnlineImages(() => product.Product?.GetImages(), e.CurrentShop, out retImgs);
            e.Images = retImgs;
        }

        private void Capture_Click(object sender, RoutedEventArgs e)
        {
            // Opens the URL returned by the collect API.
            WebUtility.OpenUrl(JSON.GTA.CollectAPI.CreateInstance().GetUrl());
        }

        private void ImprotForCapture_Click(object sender, RoutedEventArgs e)
        {
            // Opens CaptureProducts with ImportDelegate as its callback, so each captured batch is
            // routed through ImportDelegate.
            new CaptureProducts(_productBLL.CurrentShop, ImportDelegate).ShowDialog();
        }

        private void ImportForCapture(object sender, EventArgs e)
        {
            FunctionRecord.Current.Record(GtaFunctions.CollectImport);
            ImportForCapture();
        }

        private void ImportForCapture()
        {
            FunctionRecord.Current.Record(GtaFunctions.CollectImport);
            new CaptureProducts(_productBLL.CurrentShop, ImportDelegate).ShowDialog();
        }

        /// <summary>
        /// Task body for imports whose first product has PlatFormType.Ali. Categories are loaded
        /// once for the whole batch, and every product is saved with the same price setting and
        /// package size. The counts and message update after each item. If module verification
        /// fails, the loop stops and the remaining products are skipped. Only the ids of saved
        /// products go to UploadImportRecord: five products with four saved upload four ids.
        /// </summary>
        private void CaptureSmtConverte(CaptureProduct[] products, SmtPriceSetEnum? priceSet, int lenght, int width, int height, double weight, GTATask tasks)
        {
            List<int> values = new List<int>();
            int successCount = 0;
            int falseCount = 0;
            var categorys = ProductCategoryBLL.CreateInstance(_productBLL.CurrentShop).SelectProductCategory();
            foreach (CaptureProduct item in products)
            {
                if (!VerifyHelper.Verify(Modules.AliChoiceProduct, true, true))
                {
                    break;
                }
                tasks.CheckIsPause();
                if (_productBLL.CaptureSmtConverte(item, priceSet, lenght, width, height, weight, categorys))
                {
                    successCount++;
                    values.Add(item.ProductLocalId);
                }
                else falseCount++;
                tasks.Message = $"正在保存采集的产品，成功{successCount}，失败{falseCount}";
            }


            tasks.Message = "导入成功，可在新增列表内查看！";

            CaptureBLL.CreateInstance(_productBLL.CurrentShop).UploadImportRecord(values.ToArray());
        }

        /// <summary>
        /// Callback handed to the capture windows. The first product's CaptureUrlType decides the
        /// path for the whole batch. PlatFormType.Ali queues CaptureSmtConverte and returns true at
        /// once, before anything is saved. Otherwise, isDirectly imports through productImport, and
        /// the non-direct case opens a single-product or batch dialog. A null or empty array
        /// returns false.
        /// </summary>
        private bool? ImportDelegate(CaptureProduct[] products, bool isDirectly, OnlineShop currentShop, CaptureDelegate.CallBackDetailTemplates detailTemplates)
        {
            if (products != null && products.Any())
            {
                if (products[0].CaptureUrlType == global::GTA.Collect.Model.PlatFormType.Ali)
                {

                    SmtPriceSetEnum? features = null;
                    // The price setting is stored as an enum name. An empty setting leaves
                    // features null, and a name not in SmtPriceSetEnum makes Enum.Parse throw.
                    var priceSetConfig = SettingBLL.CreateInstance().GetSetting(SettingKeys.SmtPriceSet);
                    if (!string.IsNullOrEmpty(priceSetConfig))
                        features = (SmtPriceSetEnum)Enum.Parse(typeof(SmtPriceSetEnum), priceSetConfig);

                    int height_value = 0, width_value = 0, lenght_value = 0;
                    double weight_value = 0;
                    // Package size stays at zero unless the setting holds JSON. For example,
                    // {"PackageLength":30,"PackageWidth":20,"PackageHeight":10,"PackageWeight":0.5}
                    // queues length 30, width 20, height 10 and weight 0.5.
                    var config = SettingBLL.CreateInstance().GetSetting(SettingKeys.PackageSizeInfo);
                    if (!string.IsNullOrWhiteSpace(config))
                    {
                        var config_json = JObject.Parse(config);
                        height_value = config_json.Value<int>("PackageHeight");
                        width_value = config_json.Value<int>("PackageWidth");
                        lenght_value = config_json.Value<int>("PackageLength");
                        weight_value = config_json.Value<double>("PackageWeight");
                    }
                    // The task arguments follow CaptureSmtConverte's parameter order, with length
                    // before width and height.
                    TaskEngine.AddTask(new GTATask("导入采集产品", new Action<CaptureProduct[], SmtPriceSetEnum?, int, int, int, double, GTATask>(CaptureSmtConverte), true, true, products, features, lenght_value, width_value, height_value, weight_value));
                    return true;
                }

                if (isDirectly)
                {
                    return productImport.CaptureImport(products);
                }
                else
                {
                    // A single product goes to the matching dialog; more than one goes to the
                    // batch template dialog.
                    if (products.Length == 1)
                    {
                        return IsShowDialog(products[0], currentShop, detailTemplates);
                    }
                    else
                    {
                        return IsShowDialog(products, currentShop, detailTemplates);
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// 导入采集的产品是否显示匹配对话框
        /// </summary>
        public bool IsShowDialog(CaptureProduct capturePro, OnlineShop toShop, CaptureDelegate.CallBackDetailTemplates detailTemplates)
        {
            // On the UI thread, the MatchingProduct dialog is shown for the one target shop, and
            // only a true result counts as success. On another thread, the method invokes itself
            // through the Dispatcher, which blocks the caller until the dialog closes and then
            // returns the same answer.
            if (ApplicationExt.IsUIThread(Application.Current))
            {
                var dialog = new MatchingProduct(capturePro, new[] { toShop }, detailTemplates);
                bool? result = dialog.ShowDialog();
                return result == true;
            }
            else
            {
                return (bool)Application.Current.Dispatcher.Invoke(new Func<CaptureProduct, OnlineShop, CaptureDelegate.CallBackDetailTemplates, bool>(IsShowDialog), capturePro, toShop, detailTemplates);
            }
        }

        /// <summary>
        /// 导入采集的产品是否显示匹配对话框
        /// </summary>
        public bool IsShowDialog(CaptureProduct[] capturePros, OnlineShop toShop, CaptureDelegate.CallBackDetailTemplates detailTemplates)
        {
            // Same thread handling as the single-product overload, but with
            // BatchImportSelectTemplate covering all products in one dialog.
            if (ApplicationExt.IsUIThread(Application.Current))
            {
                var dialog = new BatchImportSelectTemplate(capturePros, new[] { toShop }, detailTemplates);
                bool? result = dialog.ShowDialog();
                return result == true;
            }
            else
            {
                return (bool)Application.Current.Dispatcher.Invoke(new Func<CaptureProduct[], OnlineShop, CaptureDelegate.CallBackDetailTemplates, bool>(IsShowDialog), capturePros, toShop, detailTemplates);
            }
        }

        private void AlibabaLogin_Click(object sender, RoutedEventArgs e)
        {
            // Records the function use, then opens the shop manager dialog modally.
            FunctionRecord.Current.Record(GtaFunctions.AliManager);
            new AlibabaShopManager().ShowDialog();
        }

        private void TaobaoGlobalLogin_Click(object sender, RoutedEventArgs e)
        {
            new TaobaoGlobalShopManager().ShowDialog();
        }

        private void CaptureSmt_Click(object sender, RoutedEventArgs e)
        {
            FunctionRecord.Current.Record(GtaFunctions.CaptureSMT);
            CaptureSmt();
        }

        private void CaptureSmt()
        {
            string input = string.Empty;
            if (SmtCaptureInputDialog.ShowInputDialog("请输入采集的URL（仅针对速卖通）", true, ref input, true))
            {
                var lines = input.Split(new char[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
                var value = lines[lines.Length - 1].Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                lines[lines.Length - 1] = value[0];
                int[] itemSets = value.Length < 3 ? null : new int[] { int.Parse(value[value.Length - 2]), int.Parse(value[value.Length - 1]) };
            }
        }

        private void Capture1688_Click(object sender, RoutedEventArgs e)
        {
            FunctionRecord.Current.Record(GtaFunctions.Capture1688);
            new CaptureCnAlibaba().ShowDialog();
        }

        private void CaptureSingle_Click(object sender, RoutedEventArgs e)
        {
            FunctionRecord.Current.Record(GtaFunctions.CaptureSingle);
            CaptureSingle();
        }

        /// <summary>
        /// The single and multiple capture windows both receive ImportDelegate, so whatever they
        /// capture returns through it.
        /// </summary>
        private void CaptureSingle()
        {
            new CapturePerWindows(_productBLL.CurrentShop, ImportDelegate).ShowDialog();
        }

        private void CaptureMultiple_Click(object sender, RoutedEventArgs e)
        {
            FunctionRecord.Current.Record(GtaFunctions.CaptureMore);
            CaptureMultiple();
        }

        private void CaptureMultiple()
        {
            new CaptureWindows(new CaptureViewModel(_productBLL.CurrentShop, ImportDelegate)).ShowDialog();
        }


        /// <summary>
        /// 导出数据包
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ExportForDataPacket_Click(object sender, RoutedEventArgs e)
        {
            ExportForDataPacket();
        }

        private void ExportForDataPacket()
        {
            // A selection is required, and the secondary password must pass before the save dialog
            // opens. The chosen zip or pkg path receives the selected products.
            if (productList.CheckIsSelected())
            {
                if (!VerifySecondaryPassword.Verify(Window.GetWindow(this), false)) return;
                var dialog = new Microsoft.Win32.SaveFileDialog
                {
                    DefaultExt = "*.zip",
                    Filter =
                        "Packet (*.zip)|*.zip|Packet (*.pkg)|*.pkg"
                };
                if (dialog.ShowDialog() == true)
                {
                    new AliChoiceProductDataPacket().Export(dialog.FileName, productList.GetSelectedItems(), _productBLL.CurrentShop);
                }
            }
        }

        private void ExportForExcel_version_Click(object sender, RoutedEventArgs e)
        {
            FunctionRecord.Current.Record(GtaFunctions.AliMoreExcel);
            // Exports the selection through the Excel dialog, then rescans the template folder,
            // because the dialog can save a new template there.
            if (productList.CheckIsSelected())
            {
                ExportForExcel_product();
                GetExcelTemplate();
            }
        }

        /// <summary>
        /// 设置单品Excel导出模板
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Template_Click(object sender, RoutedEventArgs e)
        {
            // A fresh sheet is built from the enum, so the template dialog edits its own column
            // set.
            ExportSheet[] sheets = GetSheets_product();
            // 设置 Excel 标题文件
            var XmlPath = Path.Combine(AppContext.CurrentShop.PlatformPath, "ExcelTemplates", "Product");
            var dialog = new ExprotExcelTemplateView(ShopType.Choice, XmlPath, "*.xml", sheets);
            dialog.Owner = Window.GetWindow(this);
            dialog.ShowDialog();
            // Exports only for the SaveAndExport choice and only when rows are selected. The
            // template list is rescanned afterwards so a newly saved template appears.
            if (productList.CheckIsSelected() && dialog.btSelect == "SaveAndExport")
            {
                var list = productList.SelectedItems.Cast<ChoiceProductSimply>().ToArray();
                _productBLL.Excel_fresh(sheets[0], list);
            }
            GetExcelTemplate();
        }

        /// <summary>
        /// Rebuilds the template list from the .xml files directly inside
        /// PlatformPath/ExcelTemplates/Product of AppContext.CurrentShop, creating the folder if
        /// absent. Each call replaces the collection with a new one instead of editing it. Names
        /// lose the extension, so Basic.xml is listed as Basic; Replace removes every ".xml" in the
        /// name, not only the suffix.
        /// </summary>
        public void GetExcelTemplate()
        {
            var XmlPath = Path.Combine(AppContext.CurrentShop.PlatformPath, "ExcelTemplates", "Product");
            if (!Directory.Exists(XmlPath))
            {
                Directory.CreateDirectory(XmlPath);
            }
            DirectoryInfo theFolder = new DirectoryInfo(XmlPath);
            FileInfo[] thefileInfo = theFolder.GetFiles("*.xml", SearchOption.TopDirectoryOnly);
            _productBLL.ExportSheet = new System.Collections.ObjectModel.ObservableCollection<ExcelTemplateInfo>();
            foreach (var item in thefileInfo)
            {
                _productBLL.ExportSheet.Add(new ExcelTemplateInfo(item.Name.Replace(".xml", ""), (int)ShopType.Choice));
            }
        }

        /// <summary>
        /// 获取产品Excel导出Sheet对象
        /// </summary>
        /// <returns></returns>
        public ExportSheet[] GetSheets_product()
        {
            // ExportColumn.CreateItems makes one column per enum member in ascending value order,
            // and the sheet's data source is ChoiceProduct.
            List<ExportColumn> pifaProductItems = new List<ExportColumn>(
                ExportColumn.CreateItems((from AliChoiceProductForExport item in Enum.GetValues(typeof(AliChoiceProductForExport))
                                         select item).ToArray()));

            ExportSheet sheet1 = new ExportSheet(ExportDataSource.ChoiceProduct, pifaProductItems.ToArray());
            // A new sheet is returned on every call, so a template applied by SetTemplate affects
            // only the sheet from that call.
            return new[] { sheet1 };
        }

        private void ExportForExcel_product()
        {
            // Opens the export dialog on the template folder with an empty template name. Export
            // happens only for SaveAndExport, using the first sheet and the selected rows.
            var XmlPath = Path.Combine(AppContext.CurrentShop.PlatformPath, "ExcelTemplates", "Product");
            ExportSheet[] sheets = GetSheets_product();
            ExportExcelDialog dialog = new ExportExcelDialog(ShopType.Choice, sheets, null, XmlPath, "");
            dialog.ShowDialog();
            if (dialog.btSelect == "SaveAndExport")
            {
                var list = productList.SelectedItems.Cast<ChoiceProductSimply>().ToArray();
                _productBLL.Excel_fresh(sheets[0], list);
            }
        }

        private void ImprotForDataPacket_Click(object sender, RoutedEventArgs e)
        {
            // Only one file can be picked; pkg, zip and Excel files all go to the same Import
            // call.
            var dialog = new Microsoft.Win32.OpenFileDialog
            {
                DefaultExt = "*.pkg;*.zip",
                Filter = "Packet (*.pkg;*.zip;*.csv;*.xls;*.xlsx)|*.pkg;*.zip;*.csv;*.xls;*.xlsx|Packet (*.pkg)|*.pkg|Packet (*.zip)|*.zip|Excel (*.csv;*.xls;*.xlsx)|*.csv;*.xls;*.xlsx",
                Multiselect = false
            };
            if (dialog.ShowDialog() == true)
            {
                new AliChoiceProductDataPacket().Import(dialog.FileName, _productBLL.CurrentShop);
            }
        }

        private void NewExcelToLead_Click(object sender, RoutedEventArgs e)
        {
            // The notice appears before the picker: this import only updates existing local
            // products, and new ones need a data packet.
            MessageBoxHelper.ShowMessage("该导入excel仅支持助手上导出的excel(新版)格式，并且只能修改本地数据不能新增产品，如需要新增产品请用-数据包");
            var dialog = new Microsoft.Win32.OpenFileDialog
            {
                DefaultExt = "*.csv;*.xls;*.xlsx",
                Filter =
                    "Excel (*.csv;*.xlsx)|*.csv;*.xlsx",
                Multiselect = false
            };
            if (dialog.ShowDialog() == true)
            {
                new JSON.GTA.Choice.DataPacket.UpdateProductExcelDataPacket().Import(dialog.FileName, _productBLL.CurrentShop);
            }
        }

        /// <summary>
        /// 设置自定义模板
        /// </summary>
        /// <param name="sheets"></param>
        /// <param name="name"></param>
        public void SetTemplate(ExportSheet[] sheets, string name)
        {
            // Reads an XML template and copies its column settings onto sheets[0]; if the file
            // does not exist, the defaults stay untouched.
            if (!File.Exists(name))
            {
                return;
            }
            XmlDocument xmldoc = new XmlDocument();
            // With no XmlResolver, Load does not fetch external resources referenced by the file.
            xmldoc.XmlResolver = null;
            xmldoc.Load(name);
            // Attributes are read by position, not by name. On a column node, 0 is the id, 1 the
            // title, 2 the tooltip, 3 the format, 4 the width, 5 the horizontal and 6 the vertical
            // alignment, 7 the wrap flag; row height is the Sheet node's attribute 2. Reordering
            // attributes in the file changes what they mean.
            foreach (XmlNode item in xmldoc.GetElementsByTagName("Sheet"))
            {
                XmlAttributeCollection attrsize = item.Attributes;
                foreach (XmlNode columnNode in item)
                {
                    XmlAttributeCollection attrs = columnNode.Attributes;
                    foreach (ExportColumn child in sheets[0].Columns)
                    {
                        // Columns with a matching id are overwritten and selected; columns absent
                        // from the file keep their enum defaults. A non-numeric id or width, an
                        // unknown alignment name or a non-boolean wrap value makes parsing throw.
                        if (child.Id == int.Parse(attrs[0].Value))
                        {
                            child.Title = attrs[1].Value;
                            child.Tooltip = attrs[2].Value;
                            child.Format = attrs[3].Value;
                            child.Width = int.Parse(attrs[4].Value);
                            child.Height = int.Parse(attrsize[2].Value);
                            child.Alignment = (NPOI.SS.UserModel.HorizontalAlignment)Enum.Parse(typeof(NPOI.SS.UserModel.HorizontalAlignment), attrs[5].Value);
                            child.VerticalAlignment = (NPOI.SS.UserModel.VerticalAlignment)Enum.Parse(typeof(NPOI.SS.UserModel.VerticalAlignment), attrs[6].Value);
                            child.WrapText = bool.Parse(attrs[7].Value);
                            child.IsSelected = true;
                        }
                    }
                }
            }
        }

        private void ExportExcel2_Click(object sender, RoutedEventArgs e)
        {
            // The clicked button's Header is the template name. The file of that name plus .xml in
            // the template folder is applied to a fresh sheet, and the selected rows are exported
            // with it. If the file is gone, the sheet keeps its enum defaults.
            string filename = ((ToolButton)sender).Header.ToString();
            var XmlPath = System.IO.Path.Combine(Path.Combine(AppContext.CurrentShop.PlatformPath, "ExcelTemplates", "Product"), filename + ".xml");
            ExportSheet[] sheets = GetSheets_product();
            SetTemplate(sheets, XmlPath);
            var list = productList.SelectedItems.Cast<ChoiceProductSimply>().ToArray();
            _productBLL.Excel_fresh(sheets.FirstOrDefault(), list);
        }

        private void BatchTranslate_Click(object sender, RoutedEventArgs e)
        {
        }

        private void BatchEdit_Click(object sender, RoutedEventArgs e)
        {
            this.BatchEdit();
        }

        /// <summary>
        /// Runs the batch edit helper on the selection, with an optional preselected operation. Any
        /// exception is shown as a message instead of leaving the click handler.
        /// </summary>
        private void BatchEdit(string selectOperation = null)
        {
            if (productList.CheckIsSelected())
            {
                try
                {
                    new BatchEditHelper().Run(_productBLL.CurrentShop, Window.GetWindow(this),
                    productList.GetSelectedItems(), selectOperation);
                }
                catch (Exception ex)
                {
                    JSON.GTA.ControlLibrary.MessageBoxHelper.ShowMessage(ex.Message);
                }
            }
        }

        private void RetrieveProductImages_Click(object sender, RoutedEventArgs e)
        {
            RetrieveProductImages();
        }

        /// <summary>
        /// Each retrieve action needs a selection and passes the rows to the ProductBLL method of
        /// the same name.
        /// </summary>
        private void RetrieveProductImages()
        {
            if (productList.CheckIsSelected())
            {
                this._productBLL.RetrieveProductImages(productList.GetSelectedItems());
            }
        }

        private void RetrieveProductAttribute_Click(object sender, RoutedEventArgs e)
        {
            RetrieveProductAttribute();
        }

        private void RetrieveProductAttribute()
        {
            if (productList.CheckIsSelected())
            {
                this._productBLL.RetrieveProductAttribute(productList.GetSelectedItems());
            }
        }

        private void RetrieveProduct_Click(object sender, RoutedEventArgs e)
        {
            RetrieveProduct();
        }

        private void RetrieveProduct()
        {
            if (productList.CheckIsSelected())
            {
                this._productBLL.RetrieveProduct(productList.GetSelectedItems());
            }
        }

        private void ImportProduct_Click(object sender, RoutedEventArgs e)
        {
            // Opens MutualShop non-modally, with productImport.ImportProduct as the import
            // callback for the current shop.
            var mutualShop = new MutualShop(_productBLL.CurrentShop, productImport.ImportProduct);
            mutualShop.Show();
        }

        private void ExportToShop_Click(object sender, RoutedEventArgs e)
        {
            if (productList.CheckIsSelected())
            {
                // The shop picker must return true with at least one shop before anything is
                // exported.
                var selectShop = new ImportSelectShop(_productBLL.CurrentShop);
                if (selectShop.ShowDialog() == true && selectShop.SelectShops.Any())
                {

                    // The first chosen shop's type decides the path for all of them: a Choice
                    // target sends every selection through SaveProductToOtherShop and returns; any
                    // other type goes through PMS conversion.
                    if (selectShop.SelectShops.FirstOrDefault().ShopType == ShopType.Choice)
                    {
                        _productBLL.SaveProductToOtherShop(selectShop.SelectShops, productList.SelectedItems);
                        return;
                    }

                    // For non-Choice targets, the work is queued from the UI thread; if this runs
                    // on another thread, it is marshalled there with Dispatcher.Invoke.
                    if (ApplicationExt.IsUIThread(Application.Current))
                    {
                        improtTask(selectShop.SelectShops, productList.SelectedItems, selectShop.IsDirectImport);
                    }
                    else
                    {
                        Application.Current.Dispatcher.Invoke(new Action<List<OnlineShop>, ChoiceProductSimply[], bool>(improtTask), selectShop.SelectShops, productList.SelectedItems, selectShop.IsDirectImport);
                    }
                }
            }
        }
        /// <summary>
        /// Queues import as a GTATask; its last parameter receives the GTATask.
        /// </summary>
        private void improtTask(List<OnlineShop> importSelectShops, ChoiceProductSimply[] items, bool isDirectImport)
        {
            TaskEngine.AddTask(new GTATask("导出选中产品至其他店铺...", new Action<List<OnlineShop>, ChoiceProductSimply[], bool, GTATask>(import), true, false, importSelectShops, items, isDirectImport));
        }
        /// <summary>
        /// Builds one PMSProduct per selected row and passes them all to
        /// ProductImportToShop.CreateProductManager with the source shop, the targets and the
        /// direct-import flag. The task parameter is optional, so import can also run without
        /// progress messages or pause checks.
        /// </summary>
        private void import(List<OnlineShop> importSelectShops, ChoiceProductSimply[] items, bool isDirectImport, GTATask task = null)
        {
            List<PMSProduct> pmsProducts = new List<PMSProduct>();
            foreach (var item in items)
            {
                if (task != null)
                {
                    task.CheckIsPause();
                    task.Message = "正在导入产品，请稍后...";
                }
                var product = _productBLL.QureyLocalProductById(item.ProLocalId);
                // Before conversion, ShopId is set to the source shop and CategoryName is taken
                // from the local leaf category, or null if none is found.
                product.ShopId = _productBLL.CurrentShop.ShopId;
                product.CategoryName = _productBLL.ProductCategoryBLL.GetLocalLeafCategoryById(product.CategoryId)?.DisplayName;

                // Attribute definitions are attached by matching AttrId, and a property with no
                // match gets null.
                var attributes2 = _productBLL.ProductCategoryBLL.GetProductAttributes(product.CategoryId, false, true);
                if (product.PropertyList != null && product.PropertyList.Any())
                {
                    foreach (var property in product.PropertyList)
                    {
                        property.Attribute = attributes2?.FirstOrDefault(t => t.Id == property.AttrId);
                    }
                }
                // SKU attribute definitions come from the category layer, and only the
                // AliProductAttribute2ForSku entries are kept.
                var skuattributes2 = ProductCategoryBLL.CreateInstance(_productBLL.CurrentShop).GetProductAttributes(product.CategoryId, false, true).OfType<AliProductAttribute2ForSku>().ToArray();
                if (product.SkuPropertyList != null && product.SkuPropertyList.Any())
                {
                    foreach (var skuProperty in product.SkuPropertyList)
                    {
                        skuProperty.Attr = skuattributes2?.FirstOrDefault(t => t.Id == skuProperty.AttrId);
                    }
                }
                // Each SKU price carries its own property list, which gets the same SKU
                // definitions attached as the product-level list.
                if (product.SkuPriceList.IsEmptyAndGreaterThanZero())
                {
                    foreach (var skuPrice in product.SkuPriceList)
                    {
                        foreach (var skuProperty in skuPrice.SkuPropertyList)
                        {
                            skuProperty.Attr = skuattributes2?.FirstOrDefault(t => t.Id == skuProperty.AttrId);
                        }
                    }
                }

                pmsProducts.Add(ProductConvert.ConvertToPMS(product));
            }

            // Everything is passed over in one call after the loop, so nothing reaches the target
            // shops until every selected row is converted.
            ProductImportToShop.CreateProductManager(pmsProducts.ToArray(), _productBLL.CurrentShop, importSelectShops, isDirectImport);

            if (task != null)
            {
                task.Message = Lang.ProductPmsTaskOver;
            }
        }

        private void TortAction_Click(object sender, RoutedEventArgs e)
        {
            // The banned-word manager opens for the list's current shop and receives a callback
            // that opens TortActionSetting for _productBLL.CurrentShop.
            new BannedWordManager(this.productList.CurrentShop, () => new Product.TortActionSetting(_productBLL.CurrentShop).ShowDialog()).ShowDialog();
        }
    }
}
