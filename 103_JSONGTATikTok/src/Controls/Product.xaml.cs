/*
 * A WPF user control for editing one product, backed by a ProductViewModel that is built for
 * AppContext.CurrentShop and also set as the control's Content. Most buttons pass straight to
 * view-model methods: save, publish, save as, drafts, reset, download, translate and convert.
 * Video handlers play, download or replace the single entry in Product.Video.VideoInfos. Warehouse
 * and delivery-service refreshes run through ThreadProxy and store the current product and value
 * in fields. The matching ComboBox SelectionChanged handlers later put that value back if the
 * field has gone blank. Template handlers turn the product's shipping, package and category fields
 * into ProductTemplateData, or copy a template's fields back onto the product.
 */
using JSON.GTA.ControlLibrary;
using JSON.GTA.Entity;
using JSON.GTA.TikTok.Entity;
using JSON.GTA.TikTok.BLL;
using JSON.GTA.TikTok.ViewModels;
using JSON.GTA.Utilities;
using Microsoft.Win32;
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace JSON.GTA.TikTok.Controls
{
    /// <summary>Interaction logic for Product.xaml</summary>
    public partial class Product : UserControl
    {

        /// <summary>
        /// The single view model behind every handler; it is assigned once in the private
        /// constructor and also serves as the control's Content.
        /// </summary>
        readonly ProductViewModel _viewModel;

        /// <summary>
        /// Parameterless entry point that behaves exactly like Product(false).
        /// </summary>
        public Product() : this(false)
        {

        }

        /// <summary>
        /// Every public constructor ends here, so the view model is always built against
        /// AppContext.CurrentShop as it stands at construction time.
        /// </summary>
        public Product(bool isNew) : this(new ProductViewModel(isNew, AppContext.CurrentShop))
        {

        }

        /// <summary>
        /// Only sets the flag on the view model; nothing in this control clears it again, so call
        /// it after construction when an existing product is being edited.
        /// </summary>
        public void IsEditProduct()
        {
            _viewModel.IsEditProduct = true;
        }

        private Product(ProductViewModel viewModel)
        {
            this.InitializeComponent();

            // One expression stores the view model in the field and makes it the control's
            // Content, after InitializeComponent has loaded the XAML.
            this.Content = _viewModel = viewModel;
        }
        /// <summary>
        /// Passes straight through to the view model; there is no local copy.
        /// </summary>
        public int LocalId
        {
            get { return _viewModel.LocalId; }
            set { _viewModel.LocalId = value; }
        }
        private void TranslateAll_Click(object sender, RoutedEventArgs e)
        {
            // The clicked Hyperlink's Tag carries the target language, so a sender without a Tag
            // fails here.
            var language = ((Hyperlink)sender).Tag.ToString();
            _viewModel.TranslateAll(language);
            // AppContext data is reloaded after translating so CharactersRemaining reflects the
            // characters just used. That count is pushed to the translate panel only when that
            // panel's view model exists.
            AppContext.ReadData();
            if (_viewModel.ShowTranslateShopViewModel != null)
            {
                _viewModel.ShowTranslateShopViewModel.CharactersRemaining = AppContext.CharactersRemaining;
            }
        }

        private void TextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
        }

        private void _viewModel_ProgressMessage(object sender, ProgressMessageEventArgsBase e)
        {
            // Mirrors progress events into the view model's WaitMessage so the bound wait text
            // follows the running operation.
            _viewModel.WaitMessage = e.Message;
        }

        private void _viewModel_IsShowProgressBar(object sender, IsShowProgressBarEventArgsBase e)
        {
            // Mirrors show/hide events into IsWaiting.
            _viewModel.IsWaiting = e.IsShow;
        }

        private void SaveProduct_Click(object sender, RoutedEventArgs e)
        {
            _viewModel.ProductSave();
        }
        // 保存并发布
        private void SaveAndPublish_Click(object sender, RoutedEventArgs e)
        {
            _viewModel.ProductSaveAndRelease();
        }
        //另存为
        private void SaveAs_Click(object sender, RoutedEventArgs e)
        {
            // An Id above zero means the product has already been saved. Only then can it be
            // copied with Save As; otherwise a message is shown and nothing is saved.
            if (_viewModel.Product.Id > 0)
            {
                _viewModel.SaveAsProduct();

            }
            else
            {
                MessageBoxHelper.ShowMessage("当前产品未保存，不支持另存");
            }
        }

        private void SaveDraft_Click(object sender, RoutedEventArgs e)
        {
            _viewModel.SaveDrafts();
        }

        private void HtmlEditor_SelectOnlineBankImage(object sender, SelectImageUriEventArgs e)
        {

        }



        private void ImageSaveAs_Click(object sender, RoutedEventArgs e)
        {

        }
        private void CopyText_Click(object sender, RoutedEventArgs e)
        {

        }
        private void Add_marketing_Click(object sender, RoutedEventArgs e)
        {

        }
        private void Add_marketing1_Click(object sender, RoutedEventArgs e)
        {

        }
        private void WhiteImage_Click(object sender, RoutedEventArgs e)
        {

        }


        private void Delete2_Click(object sender, RoutedEventArgs e)
        {

        }
        
        private void Play_Click(object sender, RoutedEventArgs e)
        {
            // Comparing to true makes any null in the Product, Video or VideoInfos chain count as
            // failure. Only the first VideoInfos entry is ever played.
            if (_viewModel.Product?.Video?.VideoInfos.IsEmptyAndGreaterThanZero() == true)
            {
                if (!string.IsNullOrWhiteSpace(_viewModel.Product?.Video?.VideoInfos[0].MainUrl))
                {
                    JSON.GTA.Utilities.WebUtility.OpenUrl(_viewModel.Product?.Video?.VideoInfos[0].MainUrl);
                    return;
                }
            }
            // Reached when there is no video, no entries, or a blank first URL.
            MessageBoxHelper.ShowMessage("视频链接为空");

        }

        private void Download_Click(object sender, RoutedEventArgs e)
        {

            // Same guard as Play, but a failure here shows no message and simply does nothing.
            if (_viewModel.Product?.Video?.VideoInfos.IsEmptyAndGreaterThanZero() == true)
            {
                if (!string.IsNullOrWhiteSpace(_viewModel.Product?.Video?.VideoInfos[0].MainUrl))
                {
                    #region 下载
                    var strurl = _viewModel.Product?.Video?.VideoInfos[0].MainUrl;
                    // The default suffix is .mp4, and a URL extension of at most five characters,
                    // dot included, replaces it. For example, "a.mov" gives ".mov", while
                    // "a.mp4?x=1" yields ".mp4?x=1", which is eight characters, so the suffix
                    // stays ".mp4".
                    var strsuffix = ".mp4";
                    var extension = Path.GetExtension(strurl);
                    if (!string.IsNullOrWhiteSpace(extension) && extension.Length <= 5)
                    {
                        strsuffix = extension;
                    }
                    SaveFileDialog saveDialog = new SaveFileDialog();
                    if (saveDialog.ShowDialog() == true)
                    {
                        // The suffix is appended to the chosen name, so choosing "clip" saves to
                        // "clip.mp4".
                        string fileSavePath = saveDialog.FileName + strsuffix;
                        Stream stream = null;
                        try
                        {
                        // WebRequest.Create picks the request type from the URI scheme. http and
                        // https give HttpWebRequest; a file URI or an absolute local path, such as
                        // one set by LocalUpload, gives FileWebRequest. Each branch creates its
                        // request again before using it.
                        if (WebRequest.Create(strurl) is HttpWebRequest)
                        {
                            var webRequest = (HttpWebRequest)WebRequest.Create(strurl);
                            // A five-second timeout, 5000 ms, applies to obtaining the response.
                            webRequest.Timeout = 5000;
                            stream = webRequest.GetResponse().GetResponseStream();
                        }
                        else if (WebRequest.Create(strurl) is FileWebRequest)
                        {
                            stream = WebRequest.Create(strurl).GetResponse().GetResponseStream();
                        }
                        else
                        {
                            // Any other scheme, such as ftp, is reported as a download failure.
                            MessageBoxHelper.ShowMessage("下载失败，请联系客服");
                            return;
                        }
                        }
                        catch (WebException)
                        {
                            // Only WebException is turned into a message here; other exceptions
                            // propagate out of the handler.
                            MessageBoxHelper.ShowMessage("下载失败，请联系客服");
                            return;
                        }


                        //创建本地文件写入流
                        Stream streamw = new FileStream(fileSavePath, FileMode.Create);


                        // The copy reads 1024-byte chunks and writes exactly the count returned,
                        // until Read returns zero.
                        byte[] buffer = new byte[1024];
                        int size = stream.Read(buffer, 0, buffer.Length);


                        while (size > 0)
                        {
                            streamw.Write(buffer, 0, size);
                            size = stream.Read(buffer, 0, buffer.Length);
                        }
                        stream.Close();
                        stream.Dispose();
                        streamw.Close();
                        // After the streams are closed, the user can choose to open the saved
                        // file.
                        if (MessageBoxHelper.ConfirmYesNo("是否打开视频"))
                        {
                            ProcessHelper.OpenFile(fileSavePath);
                        }
                    }
                    #endregion
                }
            }
        }

        private void Delete_Click(object sender, RoutedEventArgs e)
        {
            // Drops the whole video object, including its Id and every VideoInfos entry.
            _viewModel.Product.Video = null;
        }

        private void CopyId_Click(object sender, RoutedEventArgs e)
        {
            if (_viewModel.Product.Video != null)
            {
                // Copies the video's Id and confirms; nothing happens when there is no video.
                ClipboardUtility.SetText(_viewModel.Product.Video.Id.ToString());
                MessageBoxHelper.ShowMessage("复制成功");
            }
        }

        private void CopyUrl_Click(object sender, RoutedEventArgs e)
        {

        }
        //本地上传
        private void LocalUpload_Click(object sender, RoutedEventArgs e)
        {

            OpenFileDialog op = new OpenFileDialog();
            op.Filter = "自定义文件(*.wmv;*.avi;*.mpg;*.mpeg;*.3gpp;*.mov;*.m4v;*.mp4;*.m4vy;*.mkvy;*.f4v;*.m2t;*.mts;*.rmvb;*.vob)|*.wmv;*.avi;*.mpg;*.mpeg;*.3gpp;*.mov;*.m4v;*.mp4;*.m4vy;*.mkvy;*.f4v;*.m2t;*.mts;*.rmvb;*.vob|所有文件(*.*)|*.*";
            op.Multiselect = false;
            if (op.ShowDialog() == true)
            {
                // The whole file is read into memory just to measure it. Integer division by 1024
                // means the limit is in whole kilobytes: 20480 KB plus 1023 bytes still passes,
                // while 20481 KB is rejected.
                if (File.ReadAllBytes(op.FileName).Length / 1024 > 20480)
                {
                    MessageBoxHelper.ShowMessage("本地文件不能大于10M");
                    return;
                }

                // Replaces any existing video with a new one whose only entry points at the local
                // file path; its Id is left at the default.
                _viewModel.Product.Video = new TikTokVideo() { VideoInfos = new TikTokVideoInfo[] { new TikTokVideoInfo() { MainUrl = op.FileName } } };
            }
        }
        //网络上传
        private void NetworkToUpload_Click(object sender, RoutedEventArgs e)
        {
            // The VideoUpload dialog supplies the URL, which is used only when the dialog returns
            // true.
            VideoUpload videoUpload = new VideoUpload();
            if (videoUpload.ShowDialog() == true)
            {
                _viewModel.Product.Video = new TikTokVideo() { VideoInfos = new TikTokVideoInfo[] { new TikTokVideoInfo() { MainUrl = videoUpload.VideoUrl } } };
            }
        }
        //重置按钮
        private void Reset_Click(object sender, RoutedEventArgs e)
        {
            _viewModel.ResetProduct();
        }
        private void BatchSkuPriceAndStock_Click(object sender, RoutedEventArgs e)
        {
            // The dialog receives the product object itself, so its edits apply directly, and the
            // dialog result is ignored.
            TikTok.Views.BatchEditPriceAndStock batchEditPriceAndStock = new TikTok.Views.BatchEditPriceAndStock(_viewModel.Product);
            batchEditPriceAndStock.ShowDialog();
        }

        //复制
        private void Copy_Click(object sender, RoutedEventArgs e)
        {
            // The success message is shown even when ErrorMessage is null.
            ClipboardUtility.SetText(_viewModel.Product?.ErrorMessage);
            MessageBoxHelper.ShowMessage("复制成功");
        }
        //仓库刷新
        private void refresh_WarehouseInfos_Click(object sender, RoutedEventArgs e)
        {
            // The wait state is set on _productBLL before the background call and cleared first
            // thing in the callback, whatever the outcome.
            _viewModel._productBLL.IsWaiting = true;
            _viewModel._productBLL.WaitMessage = "正在刷新数据...";
            // ThreadProxy.Execute runs GetWarehouseList and then the callback with a result
            // exposing HasError and Error.
            ThreadProxy.Execute(_viewModel._productBLL.GetWarehouseList, (result) =>
              {
                  _viewModel._productBLL.IsWaiting = false;
                  if (result.HasError)
                  {
                      MessageBoxHelper.ShowMessage(result.Error.Message);
                  }
                  else
                  {
                      // On success, the current product and its WarehouseId are remembered.
                      // ComboBox_SelectionChanged uses these to restore the id if it turns blank
                      // once the refreshed list is shown.
                      product = _viewModel?.Product;
                      warehouseid = _viewModel?.Product?.WarehouseId;
                  }
              }, null);
        }
        /// <summary>
        /// Shared by both refresh flows, so whichever refresh finished last decides which product a
        /// later restore applies to.
        /// </summary>
        private object product;
        private string warehouseid;
        private void ComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Reference equality makes the restore apply only while the same product is loaded.
            // The stash is cleared after one restore, so a later blanking of the id by the user
            // stays blank.
            if (product == _viewModel.Product && _viewModel.Product != null)
            {
                if (string.IsNullOrWhiteSpace(_viewModel?.Product?.WarehouseId))
                {
                    _viewModel.Product.WarehouseId = warehouseid;
                    warehouseid = null;
                    product = null;
                }
            }
        }
        /// <summary>
        /// Snapshot taken by the delivery-service refresh for ComboBox_SelectionChanged1 to
        /// restore.
        /// </summary>
        private TikTokDeliveryService[] deliveryservices;
        private void refresh_Deliveryservices_Click(object sender, RoutedEventArgs e)
        {
            _viewModel._productBLL.IsWaiting = true;
            _viewModel._productBLL.WaitMessage = "正在刷新数据...";
            ThreadProxy.Execute(_viewModel._productBLL.GetShippingProvider, (result) =>
            {
                _viewModel._productBLL.IsWaiting = false;
                if (result.HasError)
                {
                    MessageBoxHelper.ShowMessage(result.Error.Message);
                }
                else
                {
                    // The snapshot comes from the product after GetShippingProvider has run, not
                    // from the callback's result.
                    deliveryservices = _viewModel.Product.Deliveryservices;
                    product = _viewModel?.Product ;

                }
            }, null);

        }

        /// <summary>
        /// Mirrors the warehouse restore, but triggers when Deliveryservices is null rather than
        /// blank.
        /// </summary>
        private void ComboBox_SelectionChanged1(object sender, SelectionChangedEventArgs e)
        {
            if (product == _viewModel.Product && _viewModel.Product != null)
            {
                if (_viewModel?.Product?.Deliveryservices == null)
                {
                    _viewModel.Product.Deliveryservices = deliveryservices;
                    deliveryservices = null;
                    product = null;
                }
            }
        }


        private void DownloadProuct_Click(object sender, RoutedEventArgs e)
        {
            _viewModel.DownloadProduct();
        }

        private void optionNew_Executed(object sender, RoutedEventArgs e)
        {
            // Passing null data opens the template editor empty, for a new template for the
            // current shop.
            if (new TikTok.Views.ProductTemplate(_viewModel.CurrentShop, null).ShowDialog() == true)
            {
                MessageBoxHelper.ShowMessage("新增成功");
            }
        }

        private void SaveAsOption_Click(object sender, RoutedEventArgs e)
        {
            var onlineShop = _viewModel.CurrentShop;
            // Builds a template from the current product. WarehouseId is taken from the first
            // stock entry of the first SKU and is null when either list is missing or empty.
            var productTemplateData = new ProductTemplateData
            {
                CategoryId = _viewModel.Product.Categoryid,
                CategoryName = _viewModel.Product.CategoryName,
                PackageHeight = _viewModel.Product.Packageheight,
                PackageWidth = _viewModel.Product.Packagewidth,
                PackageLength = _viewModel.Product.Packagelength,
                PackagWeight = _viewModel.Product.Packageweight,
                ProductPropertys = _viewModel.Product.Attributes,
                Brandid = _viewModel.Product.Brandid,
                Deliveryservices = _viewModel.Product.Deliveryservices,
                DeliveryservicesId = _viewModel.Product.DeliveryservicesId,
                WarehouseId = _viewModel.Product.SkuInfo?.FirstOrDefault()?.StockInfo?.FirstOrDefault()?.WarehouseId,
                Warrantyperiod = _viewModel.Product.Warrantyperiod,
                Warrantypolicy = _viewModel.Product.Warrantypolicy,
                Sizechart = _viewModel.Product.Sizechart,
            };
            // The editor's result is ignored; no confirmation follows.
            new TikTok.Views.ProductTemplate(onlineShop, productTemplateData).ShowDialog();
        }

        private void QuoteProduct_Click(object sender, RoutedEventArgs e)
        {
            TikTok.Views.QuoteProduct quoteProductWindow = new TikTok.Views.QuoteProduct(_viewModel.CurrentShop);
            if (quoteProductWindow.ShowDialog() == true)
            {
                // The as-cast leaves item null when the selection is not a TikTokProductInfo, and
                // that null still reaches ProductConvert.
                var item = quoteProductWindow.SelectedItems as TikTokProductInfo;
                _viewModel.ProductConvert(item);
            }
        }

        private void EditProductTemplate_Click(object sender, RoutedEventArgs e)
        {
            // Tag selects the action ("reference", "update" or "delete"), and any other tag does
            // nothing. The clicked row's DataContext supplies the template.
            var tag = (sender as Hyperlink).Tag.ToString();
            var data = (sender as Hyperlink).DataContext as ProductTemplateData;
            switch (tag)
            {
                case "reference":
                    {
                        if (MessageBoxHelper.ConfirmYesNo($"确认引用{data.TemplateName}模版！"))
                        {
                            // Category, name and Attributes are always overwritten, even with
                            // nulls. The checks below copy the remaining fields only when the
                            // template has a value, so blank template fields keep the product's
                            // own values.
                            _viewModel.Product.Categoryid = data.CategoryId;
                            _viewModel.Product.CategoryName = data.CategoryName;

                            if (data.PackageHeight.HasValue)
                            {
                                _viewModel.Product.Packageheight = data.PackageHeight;
                            }
                            if (data.PackagWeight.HasValue)
                            {
                                _viewModel.Product.Packageweight = data.PackagWeight.Value;
                            }
                            if (data.PackageWidth.HasValue)
                            {
                                _viewModel.Product.Packagewidth = data.PackageWidth;
                            }
                            if (data.PackageLength.HasValue)
                            {
                                _viewModel.Product.Packagelength = data.PackageLength;
                            }
                            _viewModel.Product.Attributes = data.ProductPropertys;

                            // A template warehouse is written onto every stock entry of every SKU,
                            // replacing per-SKU warehouses.
                            if (data.WarehouseId.IsEmpty() == false)
                            {
                                foreach (var item in _viewModel.Product.SkuInfo)
                                {
                                    foreach (var stock in item.StockInfo)
                                    {
                                        stock.WarehouseId = data.WarehouseId;
                                    }
                                }
                            }
                            if (data.Brandid.IsEmpty() == false)
                            {
                                _viewModel.Product.Brandid = data.Brandid;
                            }
                            if (data.Sizechart!=null)
                            {
                                _viewModel.Product.Sizechart = data.Sizechart;
                            }
                            if (data.Warrantyperiod.HasValue)
                            {
                                _viewModel.Product.Warrantyperiod = data.Warrantyperiod;
                            }
                            if (data.Warrantypolicy.IsEmpty() == false)
                            {
                                _viewModel.Product.Warrantypolicy = data.Warrantypolicy;
                            }
                            if (data.DeliveryservicesId.IsEmpty() == false)
                            {
                                _viewModel.Product.DeliveryservicesId = data.DeliveryservicesId;
                            }
                            // Delivery services are copied only when the template's array
                            // satisfies IsEmptyAndGreaterThanZero.
                            if (data.Deliveryservices.IsEmptyAndGreaterThanZero())
                            {

                                _viewModel.Product.Deliveryservices = data.Deliveryservices;
                            }


                            MessageBoxHelper.ShowMessage("引用成功");

                        }
                        break;
                    }
                    ;
                case "update":
                    {
                        // Reopens the editor on the existing template data, and confirms only when
                        // the dialog returns true.
                        if (new TikTok.Views.ProductTemplate(_viewModel.CurrentShop, data).ShowDialog() == true)
                        {
                            MessageBoxHelper.ShowMessage("编辑成功");

                        }
                        break;
                    };
                case "delete":
                    {
                        if (MessageBoxHelper.ConfirmYesNo($"确认删除{data.TemplateName}模版！"))
                        {

                            // Deletion runs through ThreadProxy with the template's Id; no
                            // callback or message follows.
                            ThreadProxy.Execute(_viewModel.ProductBasis.DeleteFilterFile, data.Id);

                        }

                        break;
                    };
            }
        }

        private void CmbCodeType_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Any change of the code-type selection makes the view model recompute its reason
            // type.
            _viewModel.SetReasonType();
        }
    }
}
