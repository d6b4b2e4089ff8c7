/*
 * Drives a WPF product editor by forwarding toolbar actions to a ProductViewModel. It also edits
 * the view model's Product directly for marketing images, the product video, package sizes, batch
 * SKU fields, templates, the detail-description HTML and category mapping. The one view model
 * built by the constructor chain is the state that most handlers read and write. Slow work (video
 * upload, description images, prohibited-word checks, category mapping) goes through
 * ThreadProxy.Execute with a callback that clears IsWaiting and WaitMessage and reports errors.
 * Many handlers branch on the Tag of the clicked Hyperlink, Button or TextBox, so tag strings in
 * the markup must match the literals compared here.
 */
using GTA.AliTranslate.SdkModel;
using JSON.GTA.API.Contract;
using JSON.GTA.Arise.Entity;
using JSON.GTA.BLL;
using JSON.GTA.BasicLibrary;
using JSON.GTA.Arise.BLL;
using JSON.GTA.Arise.ViewModel;
using JSON.GTA.Arise.Views;
using JSON.GTA.ControlLibrary;
using JSON.GTA.ControlLibrary.Editor;
using JSON.GTA.ControlLibrary.MelroDex;
using MarketingModuleNew = JSON.GTA.ControlLibrary.MarketingModuleNew.MarketingModuleNew;
using JSON.GTA.DetailsTemplate;
using TemplateType = JSON.GTA.DetailsTemplate.TemplateType;
using JSON.GTA.Entity;
using JSON.GTA.Utilities;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Documents;
using System.Text.RegularExpressions;
using JSON.GTA.CaptureData.AIMapping;
using System.Drawing;
using System.Collections.ObjectModel;
using Newtonsoft.Json;

namespace JSON.GTA.Arise.Controls
{
    /// <summary>
    /// Product.xaml 的交互逻辑
    /// </summary>
    public partial class Product : UserControl
    {
        /// <summary>
        /// The single view model behind every binding and handler here; readonly, so it is fixed
        /// once the private constructor has run.
        /// </summary>
        private readonly ProductViewModel _viewModel;

        /// <summary>
        /// Blank editor: chains to the bool overload with false, which chains on to the private
        /// constructor.
        /// </summary>
        public Product()
            : this(false)
        {
        }

        /// <summary>
        /// Passes isNew together with the shop that is current in AppContext at construction time.
        /// </summary>
        public Product(bool isNew)
            : this(new ProductViewModel(isNew, AppContext.CurrentShop))
        {
        }

        /// <summary>
        /// Opens an existing product: the product and the shop current at construction are handed
        /// to a new ProductViewModel.
        /// </summary>
        public Product(AriseProduct product)
            : this(new ProductViewModel(product, AppContext.CurrentShop))
        {
        }

        /// <summary>
        /// Setting key under which the chosen description sources are stored as a JSON string
        /// array; GeneratedDescription_Click reads it and Setting_Click writes it.
        /// </summary>
        SettingKeys DetailsDescriptionSetting = SettingKeys.Arise_Product_Details_Description;

        /// <summary>
        /// Every public constructor ends here, so InitializeComponent always runs before the view
        /// model is attached.
        /// </summary>
        private Product(ProductViewModel viewModel)
        {
            InitializeComponent();
            // The view model is kept in the field and also assigned as the control's Content,
            // replacing any content the markup set.
            this.Content = _viewModel = viewModel;
        }

        /// <summary>
        /// Forwards to the view model; SaveAs_Click treats a value above zero as a product already
        /// saved locally.
        /// </summary>
        public Int32 LocalId
        {
            get
            {
                return _viewModel.LocalId;
            }
            set
            {
                _viewModel.LocalId = value;
            }
        }

        /// <summary>
        /// Routes an external progress-bar event into IsWaiting, the same busy flag the handlers in
        /// this control set directly.
        /// </summary>
        public void _viewModel_IsShowProgressBar(object sender, IsShowProgressBarEventArgsBase e)
        {
            _viewModel.IsWaiting = e.IsShow;
        }

        /// <summary>
        /// Copies the progress text into WaitMessage, the text shown alongside the busy state.
        /// </summary>
        public void _viewModel_ProgressMessage(object sender, ProgressMessageEventArgsBase e)
        {
            _viewModel.WaitMessage = e.Message;
        }

        /// <summary>
        /// Pass-through to the view model; Close_Click sets it to false.
        /// </summary>
        public Boolean IsUpdate
        {
            get
            {
                return _viewModel.IsUpdate;
            }
            set
            {
                _viewModel.IsUpdate = value;
            }
        }

        public DateTime UpdateTime
        {
            get
            {
                return _viewModel.UpdateTime;
            }
            set
            {
                _viewModel.UpdateTime = value;
            }
        }

        /// <summary>
        /// Save, save-and-publish, sync, reset and draft buttons call straight into the view model
        /// with no checks in this control.
        /// </summary>
        private void Save_Click(object sender, RoutedEventArgs e)
        {
            _viewModel.ProductSave();
        }

        private void SaveAndPublish_Click(object sender, RoutedEventArgs e)
        {
            _viewModel.ProductSaveAndReleaseExecuted();
        }

        /// <summary>
        /// Saving a copy needs a stored product: a LocalId of 0 or below means it has never been
        /// saved, so a message is shown instead.
        /// </summary>
        private void SaveAs_Click(object sender, RoutedEventArgs e)
        {
            if (_viewModel.LocalId > 0)
            {
                this._viewModel.SaveAsProduct();
            }
            else
            {
                MessageBoxHelper.ShowMessage("当前产品未保存，不支持另存");
            }
        }

        private void Synchronous_Click(object sender, RoutedEventArgs e)
        {
            _viewModel.DownloadProduct();
        }

        private void Reset_Click(object sender, RoutedEventArgs e)
        {
            _viewModel.ResetProduct();
        }

        /// <summary>
        /// Copies the product's ErrorMessage text to the clipboard.
        /// </summary>
        private void Copy_Click(object sender, RoutedEventArgs e)
        {
            ClipboardUtility.SetText(_viewModel.Product.ErrorMessage);
        }

        private void SaveDrafts_Click(object sender, RoutedEventArgs e)
        {
            _viewModel.SaveDrafts();
        }

        /// <summary>
        /// Opens the quote picker for the shop; a confirmed choice is cast with as, so anything
        /// other than an AriseProduct reaches ProductConvert as null.
        /// </summary>
        private void QuoteProduct_Click(object sender, RoutedEventArgs e)
        {
            var win = new Views.QuoteProduct(_viewModel.CurrentShop);
            if (win.ShowDialog() == true)
            {
                var item = win.SelectedItems as AriseProduct;
                _viewModel.ProductConvert(item);
            }
        }

        /// <summary>
        /// Seeds a new template from the current product. Package sizes are read from
        /// ProductSkuInfos[0], so the product needs at least one SKU here. The property list is
        /// wrapped in a read-only view over the product's list.
        /// </summary>
        private void SaveAsOption_Click(object sender, RoutedEventArgs e)
        {
            var ti = new ProductTemplateData()
            {
                CategoryId = _viewModel.Product.CategoryId,
                CategoryName = _viewModel.Product.CategoryName,
                DeliverySelf = _viewModel.Product.DeliverySelf,
                PackageHeight = _viewModel.Product.ProductSkuInfos[0].PackageHeight,
                PackageWidth = _viewModel.Product.ProductSkuInfos[0].PackageWidth,
                PackageLength = _viewModel.Product.ProductSkuInfos[0].PackageLength,
                PackagWeight = _viewModel.Product.ProductSkuInfos[0].PackagWeight,
                ProductPropertys = new System.Collections.ObjectModel.ReadOnlyCollection<AriseProductProperty>(_viewModel.Product.ProductPropertys),
            };
            // The window's dialog result is not checked.
            Views.ProductTemplate templateWindow = new Views.ProductTemplate(_viewModel.CurrentShop ,ti);
            templateWindow.ShowDialog();
        }

        /// <summary>
        /// Opens an empty template window and confirms only when the dialog returns true.
        /// </summary>
        private void optionNew_Executed(object sender, RoutedEventArgs e)
        {
            Views.ProductTemplate templateWindow = new Views.ProductTemplate(_viewModel.CurrentShop);
            if (templateWindow.ShowDialog() == true)
            {
                MessageBoxHelper.ShowMessage("新增成功");
            }
        }

        private void TextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
        }

        /// <summary>
        /// Closing only clears IsUpdate.
        /// </summary>
        private void Close_Click(object sender, RoutedEventArgs e)
        {
            _viewModel.IsUpdate = false;
        }

        /// <summary>
        /// Clears the URL of the marketing image whose numeric ImageType matches the link's Tag;
        /// for example, an item whose ImageType converts to byte 2 matches tag "2". The list holds
        /// the same item objects, and the array is assigned back so the MarketImageList setter
        /// runs.
        /// </summary>
        private void Delete2_Click(object sender, RoutedEventArgs e)
        {
            var tag = (sender as Hyperlink).Tag.ToString();
            var MarketImages = new System.Collections.Generic.List<AriseMarketImageInfo>(_viewModel.Product.MarketImageList);
            foreach (var item in MarketImages)
            {
                if (((byte)item.ImageType).ToString() == tag)
                {
                    item.Url = null;

                }
            }
            _viewModel.Product.MarketImageList = MarketImages.ToArray();
        }

        /// <summary>
        /// For the marketing image matching the Tag (same byte comparison as Delete2_Click), opens
        /// the white-background tool on its URL.
        /// </summary>
        private void WhiteImage_Click(object sender, RoutedEventArgs e)
        {
            var tag = (sender as Hyperlink).Tag.ToString();
            var MarketImages = new System.Collections.Generic.List<AriseMarketImageInfo>(_viewModel.Product.MarketImageList);
            foreach (var item in MarketImages)
            {
                if (((byte)item.ImageType).ToString() == tag)
                {
                    var win = new PicturesOfWhite(new System.Collections.Generic.List<ImagesData>() { new ImagesData(item.Url) }) { };
                    if (win.ShowDialog() == true)
                    {
                        // The returned entry is found by its ImageUrl equal to the image's current
                        // URL. The URL is replaced only if that entry has a non-blank OpaqueUrl
                        // and Type Multiple; otherwise it is kept.
                        PicturesOfWhiteEntity m = win.Datas.FirstOrDefault(o => o.ImageUrl == item.Url);
                        if (m != null && !string.IsNullOrWhiteSpace(m.OpaqueUrl) && m.Type == ImageTpye.Multiple)
                        {
                            item.Url = m.OpaqueUrl;
                        }

                    }

                }
            }
            // The array is reassigned at the end even when nothing changed.
            _viewModel.Product.MarketImageList = MarketImages.ToArray();
        }



        /// <summary>
        /// Accepts an image into a marketing slot only if its size fits. Tag "2" (detail image)
        /// needs a square at least 800 wide: 800x800 passes, 800x799 fails. Tag "1" (picture book)
        /// needs width/height of exactly 0.75 with width at least 750: 750x1000 passes, 751x1000
        /// fails. Any other size or tag shows a size message.
        /// </summary>
        private void AddMainImagesImg(string absoluteUri, SelectImageType type, string ImageType)
        {
            MobileDetailForImageItem entity = new MobileDetailForImageItem();
            // Width and Height come from GetImageSize for this URI and selection type.
            entity = MobileDetailForImageItem.GetImageSize(new Uri(absoluteUri), type);
            if (ImageType == "2" && entity.Height == entity.Width && entity.Width >= 800)
            {
                _viewModel.Product.MarketImageList.FirstOrDefault(o => o.ImageType == MarketImageType.DetailImage).Url = absoluteUri;//细节图
                return;
            }
            // The ratio is compared with ==, so it must come out exactly 0.75 in double
            // arithmetic; 750/1000 and 900/1200 do.
            if (ImageType == "1" && (double)entity.Width / entity.Height == 0.75 && entity.Width >= 750)
            {
                _viewModel.Product.MarketImageList.FirstOrDefault(o => o.ImageType == MarketImageType.PictureBook).Url = absoluteUri;//画册图
                return;
            }
            MessageBoxHelper.ShowMessage("所选的图片不符合需要的尺寸");
        }

        /// <summary>
        /// Runs the picker for the chosen source and passes at most one picked image to
        /// AddMainImagesImg with the slot tag. Web search and image space both call
        /// NewSelectOnlineImages with GetImages as the source, differing in the numeric argument
        /// and SelectImageType passed. Local files use SelectLocalImages.
        /// </summary>
        private void AddImagesS(SelectImageType type, string tag)
        {
            var selectEvent = new SelectImageUriEventArgs(AppContext.CurrentShop, type);
            System.Collections.Generic.IEnumerable<System.Uri> images = null;

            if (selectEvent.Type == SelectImageType.WebImage)//搜索图片
            {
                selectEvent.Cancel = !SelectImageHelper.NewSelectOnlineImages(() =>
                {
                    return _viewModel.Product.GetImages();
                }, AppContext.CurrentShop, out images, true, 2, SelectImageType.SearchImage);
            }
            else if (selectEvent.Type == SelectImageType.Local) //本地图片
            {
                selectEvent.Cancel = !SelectImageHelper.SelectLocalImages(out images, true, true);
            }
            else //图片空间
            {
                selectEvent.Cancel = !SelectImageHelper.NewSelectOnlineImages(() =>
                {
                    return _viewModel.Product.GetImages();
                }, AppContext.CurrentShop, out images, true, 1, SelectImageType.Online);
            }

            selectEvent.Images = images;

            // A cancelled picker or a null list leaves the slots untouched; the break after the
            // first call means extra selections are ignored.
            if (
                !selectEvent.Cancel && selectEvent.Images != null
                )
            {
                foreach (var uri in selectEvent.Images)
                {
                    AddMainImagesImg(uri.AbsoluteUri, type, tag);
                    break;
                }
            }
        }

        /// <summary>
        /// The three add buttons differ only in image source; each passes its own Tag as the target
        /// slot.
        /// </summary>
        private void Add_marketing_Click(object sender, RoutedEventArgs e)
        {
            var tag = (sender as Button).Tag.ToString();
            AddImagesS(SelectImageType.Local, tag);
        }

        private void Add_marketing1_Click(object sender, RoutedEventArgs e)
        {
            var tag = (sender as Button).Tag.ToString();
            AddImagesS(SelectImageType.Online, tag);
        }

        private void Add_marketing2_Click(object sender, RoutedEventArgs e)
        {
            var tag = (sender as Button).Tag.ToString();
            AddImagesS(SelectImageType.WebImage, tag);
        }

        private void CopyText_Click(object sender, RoutedEventArgs e)
        {
            // A missing Tag gives null through ?., which is passed on as the text.
            ClipboardUtility.SetText((sender as MenuItem).Tag?.ToString());
        }

        private void ImageSaveAs_Click(object sender, RoutedEventArgs e)
        {
            ImageUtility.SaveAs((sender as MenuItem).Tag?.ToString());
        }

        private void OpenExplain_Click(object sender, RoutedEventArgs e)
        {
            // Opens a fixed help page in the browser.
            JSON.GTA.Utilities.WebUtility.OpenUrl("https://sell.aliexpress.com/zh/__pc/post_image_127468002.htm?spm=5261.product_publish.0.0.531654b2Zwgya0");
        }

        /// <summary>
        /// Picks one video file, rejects it over the size limit, then uploads it under an
        /// account-scoped name while the busy state is shown.
        /// </summary>
        private void LocalUpload_Click(object sender, RoutedEventArgs e)
        {
            OpenFileDialog openFileDialog = new OpenFileDialog();
            openFileDialog.Filter = "自定义文件(*.wmv;*.avi;*.mpg;*.mpeg;*.3gpp;*.mov;*.m4v;*.mp4;*.m4vy;*.mkvy;*.f4v;*.m2t;*.mts;*.rmvb;*.vob)|*.wmv;*.avi;*.mpg;*.mpeg;*.3gpp;*.mov;*.m4v;*.mp4;*.m4vy;*.mkvy;*.f4v;*.m2t;*.mts;*.rmvb;*.vob|所有文件(*.*)|*.*";
            openFileDialog.Multiselect = false;
            if (openFileDialog.ShowDialog() == true)
            {
                var fileBytes = File.ReadAllBytes(openFileDialog.FileName);
                // Integer division in kilobytes: 104,858,623 bytes gives 102400 and passes, while
                // 104,858,624 bytes gives 102401 and is rejected, so the limit is 100 MiB.
                if (fileBytes.Length / 1024 > 102400)
                {
                    MessageBoxHelper.ShowMessage("本地文件不能大于100M");
                    return;
                }

                // When this check fails, the else branch reports a zero-size file instead of
                // uploading.
                if (fileBytes.IsEmptyAndGreaterThanZero())
                {
                    Guid keys = Guid.NewGuid();

                    string extensionName = Path.GetExtension(openFileDialog.FileName);
                    // The object name is the account id for a main account, or the online
                    // account's ParentId otherwise, then a fresh GUID and the original extension,
                    // e.g. "42/<guid>.mp4"; the GUID keeps repeated uploads of one file apart.
                    string fileName = (AppContext.IsMainAccount ? AppContext.AccountId : AppContext.OnlineAccount.ParentId) + "/" + keys.ToString() + extensionName; ;

                    _viewModel.IsWaiting = true;
                    // fileName is also passed as the last argument, and VideoCallbackMethod reads
                    // result.Tag as the uploaded name.
                    ThreadProxy.Execute(
                        ImageUploadOss.UploadFileByVideo,
                        fileBytes,
                        fileName,
                        VideoCallbackMethod, fileName
                        );
                }
                else
                {
                    MessageBoxHelper.ShowMessage("本地文件为0M");
                }
            }

        }

        /// <summary>
        /// Clears the busy flag first so it is reset on every path, then reports any error. Result
        /// is cast to bool; true means success, and the name becomes a playable address set as the
        /// product's only video.
        /// </summary>
        private void VideoCallbackMethod(ThreadProxyCallbackResult result)
        {
            _viewModel.IsWaiting = false;
            if (result.HasError)
            {
                MessageBoxHelper.ShowMessage(result.Error.Message);
                return;
            }
            if ((bool)result.Result)
            {
                var uri = result.Tag.ToString();
                // A value without "http" is treated as a bare video identity and appended to a
                // fixed service address; a full URL is kept. Play_Click and Download_Click apply
                // the same rule.
                if (!uri.Contains("http"))
                {
                    uri = "https://media-service.example/api/Image/OssVideo?taskType=ae-video&videoIdentity=" + uri;
                }

                // Replaces any existing videos with one entry that holds only the URL.
                _viewModel.Product.VideoInfos = new AriseProductVideoInfo[] { new AriseProductVideoInfo() { VideoUrl = uri } };
            }
            else
            {
                MessageBoxHelper.ShowMessage("上传本地视频失败,请重试");
            }
        }


        /// <summary>
        /// Takes the URL from the VideoUpload window and makes it the product's only video, with no
        /// MediaId or poster.
        /// </summary>
        private void NetworkToUpload_Click(object sender, RoutedEventArgs e)
        {
            var win = new VideoUpload();
            if (win.ShowDialog() == true)
            {
                _viewModel.Product.VideoInfos = new AriseProductVideoInfo[] { new AriseProductVideoInfo() { VideoUrl = win.VideoUrl } };
            }
        }

        private void VideoIDUpload_Click(object sender, RoutedEventArgs e)
        {

        }

        /// <summary>
        /// Lets the user pick from the shop's video library hosted in a generic window. Sync
        /// requests from that view reach the view model through SanycVideoEvent. On confirm, the
        /// picked video replaces any existing one, with VideoUploadId converted to MediaId using 0
        /// as fallback.
        /// </summary>
        private void VideoInfo_Click(object sender, RoutedEventArgs e)
        {
            var win = new CommonWindow();
            var wg = new VideoManage(AppContext.CurrentShop, true);
            win.Content = wg;
            wg.SanycVideoEvent += SanycVideo;
            if (win.ShowDialog() == true)
            {
                var item = wg.videos;
                if (item != null)
                {
                    _viewModel.Product.VideoInfos = new AriseProductVideoInfo[] { new AriseProductVideoInfo() { MediaId = item.VideoUploadId.ToInt64(0), VideoUrl = item.VideoUrl, PosterUrl = item.ThumbnailUrl } };
                }
            }

        }

        private void SanycVideo(OnlineShop onlineShop)
        {
            _viewModel.SanycVideo();
        }

        private void Play_Click(object sender, RoutedEventArgs e)
        {
            // An empty video list or a blank first URL shows a message instead of opening the
            // browser.
            if (!string.IsNullOrWhiteSpace(_viewModel.Product.VideoInfos.FirstOrDefault()?.VideoUrl))
            {
                var uri = _viewModel.Product.VideoInfos.FirstOrDefault().VideoUrl;
                if (!uri.Contains("http"))
                {
                    uri = "https://media-service.example/api/Image/OssVideo?taskType=ae-video&videoIdentity=" + _viewModel.Product.VideoInfos.FirstOrDefault().VideoUrl;
                }
                JSON.GTA.Utilities.WebUtility.OpenUrl(uri);
            }
            else
            {
                MessageBoxHelper.ShowMessage("视频链接为空");
            }
        }

        /// <summary>
        /// Downloads the first video to a file the user names, then offers to open it.
        /// </summary>
        private void Download_Click(object sender, RoutedEventArgs e)
        {
            if (!string.IsNullOrWhiteSpace(_viewModel.Product.VideoInfos.FirstOrDefault()?.VideoUrl))
            {

                var uri = _viewModel.Product.VideoInfos.FirstOrDefault().VideoUrl;
                if (!uri.Contains("http"))
                {
                    uri = "https://media-service.example/api/Image/OssVideo?taskType=ae-video&videoIdentity=" + _viewModel.Product.VideoInfos.FirstOrDefault().VideoUrl;
                }

                // The URL's own extension is used when it is at most five characters, e.g. ".mov"
                // or ".webm". A longer tail such as ".mp4?x=1" (eight characters) falls back to
                // ".mp4", and an empty extension also passes the check, so no suffix is added.
                string extendName = ".mp4";
                var v = System.IO.Path.GetExtension(uri);
                if (v.Length <= 5)
                {
                    extendName = v;
                }

                var save = new SaveFileDialog();
                if (save.ShowDialog() == true)
                {
                    // The extension is appended to whatever name the dialog returns.
                    string fileName = save.FileName + extendName;
                    HttpWebRequest webRequest = (HttpWebRequest)WebRequest.Create(uri);
                    // A 5000 ms timeout; a WebException while getting the response shows a failure
                    // message and returns before any file is created.
                    webRequest.Timeout = 5000;
                    System.IO.Stream input;
                    try
                    {
                        input = ((HttpWebResponse)webRequest.GetResponse()).GetResponseStream();
                    }
                    catch (WebException)
                    {
                        MessageBoxHelper.ShowMessage("下载失败，请联系客服");
                        return;
                    }
                    // Copies in 1 KB chunks until Read returns 0, which marks the end of the
                    // response stream.
                    System.IO.Stream output = new System.IO.FileStream(fileName, FileMode.Create);
                    byte[] bytes = new byte[1024];
                    int n = input.Read(bytes, 0, bytes.Length);
                    while (n > 0)
                    {
                        output.Write(bytes, 0, n);
                        n = input.Read(bytes, 0, bytes.Length);
                    }
                    input.Close();
                    input.Dispose();
                    output.Close();
                    if (MessageBoxHelper.ConfirmYesNo("是否打开视频"))
                    {
                        ProcessHelper.OpenFile(fileName);
                    }

                }
            }

        }

        /// <summary>
        /// Removes the video without asking; DeleteVideo_Click asks first, and both set VideoInfos
        /// to null.
        /// </summary>
        private void Delete_Click(object sender, RoutedEventArgs e)
        {
            _viewModel.Product.VideoInfos = null;
        }


        /// <summary>
        /// Copies the first video's MediaId and confirms; CopyVideoId_Click makes the same copy
        /// without a message.
        /// </summary>
        private void CopyId_Click(object sender, RoutedEventArgs e)
        {
            if (_viewModel.Product.VideoInfos.IsEmptyAndGreaterThanZero())
            {
                ClipboardUtility.SetText(_viewModel.Product.VideoInfos[0].MediaId.ToString());
                MessageBoxHelper.ShowMessage("复制成功");
            }

        }

        /// <summary>
        /// Copies the first video's PosterUrl and confirms; CopyVideoPosterUrl_Click makes the same
        /// copy without a message.
        /// </summary>
        private void CopyUrl_Click(object sender, RoutedEventArgs e)
        {
            if (_viewModel.Product.VideoInfos.IsEmptyAndGreaterThanZero())
            {
                ClipboardUtility.SetText(_viewModel.Product.VideoInfos[0].PosterUrl);
                MessageBoxHelper.ShowMessage("复制成功");
            }
        }

        private void DeleteVideo_Click(object sender, RoutedEventArgs e)
        {
            if (MessageBoxHelper.ConfirmYesNo("确定删除产品视频？"))
            {
                _viewModel.Product.VideoInfos = null;
            }
        }

        private void CopyVideoId_Click(object sender, RoutedEventArgs e)
        {
            if (_viewModel.Product.VideoInfos.IsEmptyAndGreaterThanZero())
            {
                ClipboardUtility.SetText(_viewModel.Product.VideoInfos[0].MediaId.ToString());
            }
        }

        private void CopyVideoPosterUrl_Click(object sender, RoutedEventArgs e)
        {
            if (_viewModel.Product.VideoInfos.IsEmptyAndGreaterThanZero())
            {
                ClipboardUtility.SetText(_viewModel.Product.VideoInfos[0].PosterUrl);
            }
        }

        private void BatchSkuPriceAndStock_Click(object sender, RoutedEventArgs e)
        {
            // Price and stock are edited inside the window against the product passed in; nothing
            // is read back here.
            var win = new BatchEditPriceAndStock(_viewModel.Product);
            win.ShowDialog();
        }

        /// <summary>
        /// Package field editor for SKU 0: tag "1" is weight, "2" length, "3" width and "4" height.
        /// Text that does not parse as a double changes nothing, so a half-typed entry keeps the
        /// old value.
        /// </summary>
        private void TextBox_TextChanged_1(object sender, TextChangedEventArgs e)
        {
            var txt = sender as TextBox;
            var tag = txt.Tag.ToString();
            double d = 0;
            if (_viewModel.Product?.ProductSkuInfos.IsEmptyAndGreaterThanZero() == true)
            {
                if (double.TryParse(txt.Text, out d))
                {
                    switch (tag)
                    {
                        case "1":
                            _viewModel.Product.ProductSkuInfos[0].PackagWeight = d; break;
                        case "2":
                            _viewModel.Product.ProductSkuInfos[0].PackageLength = d; break;
                        case "3":
                            _viewModel.Product.ProductSkuInfos[0].PackageWidth = d; break;
                        case "4":
                            _viewModel.Product.ProductSkuInfos[0].PackageHeight = d; break;
                        default: break;
                    }
                    // When PointsSku is false and there is more than one SKU, SKU 0's four package
                    // values are copied to every other SKU; for example, typing 2.5 into weight
                    // gives all SKUs a weight of 2.5.
                    if (!_viewModel.Product.PointsSku && _viewModel.Product.ProductSkuInfos.Count() > 1)
                    {
                        for (var i = 1; i < _viewModel.Product.ProductSkuInfos.Count(); i++)
                        {
                            _viewModel.Product.ProductSkuInfos[i].PackageHeight = _viewModel.Product.ProductSkuInfos[0].PackageHeight;
                            _viewModel.Product.ProductSkuInfos[i].PackagWeight = _viewModel.Product.ProductSkuInfos[0].PackagWeight;
                            _viewModel.Product.ProductSkuInfos[i].PackageWidth = _viewModel.Product.ProductSkuInfos[0].PackageWidth;
                            _viewModel.Product.ProductSkuInfos[i].PackageLength = _viewModel.Product.ProductSkuInfos[0].PackageLength;
                        }
                    }

                }
            }

        }


        /// <summary>
        /// Turns a whitespace-only entry into null text, so a blank field does not keep stray
        /// spaces.
        /// </summary>
        private void TextBox_TextChanged_2(object sender, TextChangedEventArgs e)
        {
            var txt = sender as TextBox;
            if (string.IsNullOrWhiteSpace(txt.Text))
            {
                txt.Text = null;
            }
        }

        private void _viewModel_ProgressMessage(object sender, IsShowProgressBarEventArgsBase e)
        {
        }



       


        /// <summary>
        /// Batch-edits one SKU field chosen by the link's Tag. "BatchEditPackageSize" uses its own
        /// window and sets height, length and width on every SKU, converting with 0 as fallback;
        /// weight is not touched there. Other tags collect one title and one current value per SKU,
        /// show them for editing, and write the results back.
        /// </summary>
        private void BatchEdit_Click(object sender, RoutedEventArgs e)
        {
            var Hyperlink = sender as Hyperlink;
            if (Hyperlink.Tag.ToString() == "BatchEditPackageSize")
            {
                var sizeWin = new BatchEditPackageSize();
                if (sizeWin.ShowDialog() == true)
                {
                    foreach (var item in _viewModel.Product.ProductSkuInfos)
                    {
                        item.PackageHeight = sizeWin.PackageHeight.Text.ToDouble(0);
                        item.PackageLength = sizeWin.PackageLength.Text.ToDouble(0);
                        item.PackageWidth = sizeWin.PackageWidth.Text.ToDouble(0);
                    }
                }
                return;
            }


            List<string> titles = new List<string>();
            List<string> contents = new List<string>();
            foreach (var item in _viewModel.Product.ProductSkuInfos)
            {
                if (item.ProductPropertys.IsEmptyAndGreaterThanZero())
                {
                    // A SKU's title is its property values joined with "-", e.g. "Red-XL"; a SKU
                    // without properties gets an empty title, so titles stay aligned with SKUs.
                    titles.Add(string.Join("-", item.ProductPropertys.Select(o => o.AttrValue)));
                }
                else
                {
                    titles.Add("");
                }


                switch (Hyperlink.Tag.ToString())
                {
                    case "BatchEditSkuPrice":
                        contents.Add(item.SkuPrice.ToString()); break;
                    case "BatchEditSkuDiscountPrice":
                        contents.Add(item.SkuDiscountPrice?.ToString()); break;
                    case "BatchEditSkuStock":
                        contents.Add(item.SkuStock.ToString()); break;
                    case "BatchEditPackagWeight":
                        contents.Add(item.PackagWeight.ToString()); break;
                    case "BatchEditSkuCode":
                        contents.Add(item.SkuCode?.ToString()); break;
                    case "BatchEditEanCode":
                        contents.Add(item.EanCode?.ToString()); break;
                    default: break;
                }

            }


            // Titles and values are passed in SKU order, the same order the results are read back
            // in.
            var win = new BatchUpdate(titles.ToList(), contents.ToList(), true);
            if (win.ShowDialog() == true)
            {
                var result = win.ContentText;
                // i walks the returned lines alongside the SKUs. Once the lines run out (i equals
                // the count), i stops advancing, so every remaining SKU gets the field's default:
                // 0 for price, stock and weight, and null for discount price, SKU code and EAN
                // code. With 4 SKUs and 2 returned lines, SKUs 3 and 4 are reset; lines beyond the
                // SKU count are ignored.
                int i = 0;
                foreach (var item in _viewModel.Product.ProductSkuInfos)
                {
                    if (i == result.Count())
                    {
                        switch (Hyperlink.Tag.ToString())
                        {
                            case "BatchEditSkuPrice":
                                item.SkuPrice = 0; break;
                            case "BatchEditSkuDiscountPrice":
                                item.SkuDiscountPrice = null; break;
                            case "BatchEditSkuStock":
                                item.SkuStock = 0; break;
                            case "BatchEditPackagWeight":
                                item.PackagWeight = 0; break;
                            case "BatchEditSkuCode":
                                item.SkuCode = null; break;

                            case "BatchEditEanCode":
                                item.EanCode = null; break;
                            default: break;
                        }
                    }
                    else
                    {
                        switch (Hyperlink.Tag.ToString())
                        {
                            case "BatchEditSkuPrice":
                                item.SkuPrice = result[i].ToDouble(0); break;
                            case "BatchEditSkuDiscountPrice":
                                item.SkuDiscountPrice = result[i].ToDouble(); break;
                            case "BatchEditSkuStock":
                                item.SkuStock = result[i].ToInt32(0); break;
                            case "BatchEditPackagWeight":
                                item.PackagWeight = result[i].ToDouble(0); break;
                            case "BatchEditSkuCode":
                                item.SkuCode = result[i]; break;

                            case "BatchEditEanCode":
                                item.EanCode = result[i]; break;
                            default: break;
                        }

                        i++;
                    }
                }



            }

        }

        private void AutoBuildSkuCode_Click(object sender, RoutedEventArgs e)
        {
            // SKU code generation runs in its own window against the product.
            var win = new AutoBuildSkuCode(_viewModel.Product);
            win.ShowDialog();
        }




        /// <summary>
        /// Handles the template links: the template comes from the link's DataContext and the
        /// action from its Tag, "reference", "update" or "delete". The tags are tested with
        /// separate ifs, but only one can match.
        /// </summary>
        private void EditProductTemplate_Click(object sender, RoutedEventArgs e)
        {
            var tag = (sender as System.Windows.Documents.Hyperlink).Tag.ToString();
            var productTemplateData = (sender as System.Windows.Documents.Hyperlink).DataContext as ProductTemplateData;
            if (tag == "reference")
            {
                if (MessageBoxHelper.ConfirmYesNo($"确认引用{productTemplateData.TemplateName}模版！"))
                {

                    // Referencing copies the category and only the non-null delivery and package
                    // values; a null template value keeps the product's own. Every SKU receives
                    // the same package values.
                    _viewModel.Product.CategoryId = productTemplateData.CategoryId;
                    _viewModel.Product.CategoryName = productTemplateData.CategoryName;
                    if (productTemplateData.DeliverySelf != null)
                    {
                        _viewModel.Product.DeliverySelf = productTemplateData.DeliverySelf.Value;
                    }
                    foreach (var item in _viewModel.Product.ProductSkuInfos)
                    {
                        if (productTemplateData.PackageHeight != null)
                        {
                            item.PackageHeight = productTemplateData.PackageHeight.Value;
                        }
                        if (productTemplateData.PackagWeight != null)
                        {
                            item.PackagWeight = productTemplateData.PackagWeight.Value;
                        }
                        if (productTemplateData.PackageWidth != null)
                        {
                            item.PackageWidth = productTemplateData.PackageWidth.Value;
                        }
                        if (productTemplateData.PackageLength != null)
                        {
                            item.PackageLength = productTemplateData.PackageLength.Value;
                        }
                    }
                    // Product properties are replaced outright by a read-only copy of the
                    // template's list, so properties absent from the template are dropped.
                    _viewModel.Product.ProductPropertys = new ReadOnlyCollection<AriseProductProperty>(productTemplateData.ProductPropertys.ToList());
                    MessageBoxHelper.ShowMessage("引用成功");



                }

            }
            if (tag == "update")
            {
                var win = new ProductTemplate(_viewModel.CurrentShop , productTemplateData);
                if (win.ShowDialog() == true)
                {
                    MessageBoxHelper.ShowMessage("编辑成功");
                }
            }
            if (tag == "delete")
            {
                if (MessageBoxHelper.ConfirmYesNo($"确认删除{productTemplateData.TemplateName}模版！"))
                {
                    // After confirmation, the template is deleted by its ID through productBasis.
                    _viewModel.productBasis.DeleteFilterFile(productTemplateData.ID);
                }
            }
        }


        /// <summary>
        /// Appends a chosen detail template to the first detail's WebDetail HTML, piece by piece in
        /// template order. OnGetTemplate is handed to the manager so it can ask this control to
        /// build marketing-campaign pieces.
        /// </summary>
        private void SelectTemplate(object sender, RoutedEventArgs e)
        {
            var win = new DetailsTemplateManage(_viewModel.CurrentShop);

            win.GetTemplate = OnGetTemplate;
            if (win.ShowDialog() == true)
            {
                // Parses the template's stored context into items; each item's Type decides how it
                // becomes HTML.
                var container = JSON.GTA.DetailsTemplate.Template.ToJsonData(win.TemplateData.TemContext);
                foreach (var item in container)
                {
                    switch (item.Type)
                    {
                        case TemplateType.ProductAttribute:
                            // Collects filled basic attributes as name-to-value pairs. Text, rich
                            // text and enum input use their value, single select uses the selected
                            // item's value, numeric uses its number as text, and both multi-select
                            // kinds join selected values with spaces, e.g. "Cotton Linen". Empty
                            // values are skipped, and the map is rendered into one image by
                            // ProductAttributeConvert and appended as an img tag.
                            Dictionary<string, string> attri = new Dictionary<string, string>();
                            foreach (var attr in _viewModel.BasicAttributes)
                            {
                                switch (attr.InputType)
                                {
                                    case InputTypeEnum.Text:
                                        var textAttr = attr as ProductAttrNameForText;
                                        if (!string.IsNullOrWhiteSpace(textAttr.Value))
                                            attri.Add(textAttr.Name, textAttr.Value);
                                        break;
                                    case InputTypeEnum.RichText:
                                        var richTextAttr = attr as ProductAttrNameForRichText;
                                        if (!string.IsNullOrWhiteSpace(richTextAttr.Value))
                                            attri.Add(richTextAttr.Name, richTextAttr.Value);
                                        break;
                                    case InputTypeEnum.SingleSelect:
                                        var singleSelectAttr = attr as ProductAttrNameForSingleSelect;
                                        if (!string.IsNullOrWhiteSpace(singleSelectAttr.SelectedItem?.Value))
                                            attri.Add(singleSelectAttr.Name, singleSelectAttr.SelectedItem.Value);
                                        break;
                                    case InputTypeEnum.MultiSelect:
                                        var multiEnumAttr = attr as ProductAttrNameForMultiEnum;
                                        if (multiEnumAttr.SelecedItems != null && multiEnumAttr.SelecedItems.OfType<ProductAttrValue>().IsEmptyAndGreaterThanZero())
                                            attri.Add(multiEnumAttr.Name, string.Join(" ", multiEnumAttr.SelecedItems.OfType<ProductAttrValue>().Select(o => o.Value)));
                                        break;
                                    case InputTypeEnum.Numeric:
                                        var numericAttr = attr as ProductAttrNameForNumeric;
                                        if (numericAttr.Value != null)
                                            attri.Add(numericAttr.Name, numericAttr.Value?.ToString());
                                        break;
                                    case InputTypeEnum.EnumInput:
                                        var enumInputAttr = attr as ProductAttrNameForEnumInput;
                                        if (!string.IsNullOrWhiteSpace(enumInputAttr.SelectedItem))
                                            attri.Add(enumInputAttr.Name, enumInputAttr.SelectedItem);
                                        break;
                                    case InputTypeEnum.MultiSelectInput:
                                        var multiSelectInputAttr = attr as ProductAttrNameForMultiSelectInput;
                                        if (multiSelectInputAttr.SelecedItems != null && multiSelectInputAttr.SelecedItems.OfType<ProductAttrValue>().IsEmptyAndGreaterThanZero())
                                            attri.Add(multiSelectInputAttr.Name, string.Join(" ", multiSelectInputAttr.SelecedItems.OfType<ProductAttrValue>().Select(o => o.Value)));
                                        break;
                                    default:
                                        break;
                                }
                            }

                            if (attri.IsEmptyAndGreaterThanZero())
                            {
                                _viewModel.Product.Details[0].WebDetail += String.Format("<img class=\"detail-desc-decorate-image\" src=\"{0}\" />", ImageUtility.ProductAttributeConvert(attri, _viewModel.CurrentShop, _viewModel.Product.ProductId));
                            }


                            break;
                        case TemplateType.Text:
                        // These kinds render themselves through ConvertHtml and are appended as
                        // returned.
                        case TemplateType.Image:
                        case TemplateType.TextImage:
                        case TemplateType.SizeImage:
                        case TemplateType.Html:
                        case TemplateType.MarketingCampaign:
                            _viewModel.Product.Details[0].WebDetail += item.ConvertHtml();
                            break;
                        case TemplateType.MasterImage:
                            // Main images become one img tag each, skipping blank URIs; nothing is
                            // added when all are blank.
                            if (_viewModel.Product.Images?.Where(o => !string.IsNullOrWhiteSpace(o?.ImageUri)).IsEmptyAndGreaterThanZero() == true)
                            {
                                _viewModel.Product.Details[0].WebDetail += string.Join("", _viewModel.Product.Images.Where(o => !string.IsNullOrWhiteSpace(o?.ImageUri)).Select(o => string.Format("<img class=\"detail-desc-decorate-image\" src=\"{0}\" />", o.ImageUri)));
                            }

                            break;
                        case TemplateType.SpecificationsFigure:
                            // SKU images are appended SKU by SKU in SKU order, skipping blank
                            // URIs.
                            if (_viewModel.Product.ProductSkuInfos.IsEmptyAndGreaterThanZero())
                            {
                                foreach (var sku in _viewModel.Product.ProductSkuInfos)
                                {
                                    List<string> skuimage = new List<string>();
                                    if (sku.SkuImages.IsEmptyAndGreaterThanZero())
                                    {
                                        foreach (var skuItem in sku.SkuImages)
                                        {
                                            if (!string.IsNullOrWhiteSpace(skuItem?.ImageUri))
                                            {
                                                skuimage.Add(string.Format("<img class=\"detail-desc-decorate-image\" src=\"{0}\" />", skuItem.ImageUri));
                                            }
                                        }
                                    }
                                    _viewModel.Product.Details[0].WebDetail += string.Join("", skuimage);
                                }
                            }

                            break;
                        default: break;
                    }
                }
            }

        }

        /// <summary>
        /// Callback for DetailsTemplateManage: only MarketingCampaign is built here, and any other
        /// type returns null.
        /// </summary>
        public JSON.GTA.DetailsTemplate.Template OnGetTemplate(TemplateType templateType, JSON.GTA.DetailsTemplate.Template template)
        {
            switch (templateType)
            {
                case TemplateType.MarketingCampaign:
                    return this.AddMarketingCampaign(template);
                default:
                    return null;
            }
        }
        /// <summary>
        /// Opens the marketing module owned by this control's window, wiring the product-data and
        /// random-product providers from the view model's BLL. Confirming returns a campaign
        /// template carrying the produced HTML and module name; otherwise null. ShowDialog's
        /// nullable result is read with .Value.
        /// </summary>
        public JSON.GTA.DetailsTemplate.Template AddMarketingCampaign(JSON.GTA.DetailsTemplate.Template template)
        {
            var win = new MarketingModuleNew(_viewModel.CurrentShop,MarketingModuleBLL.CreateInstances(_viewModel.CurrentShop), true);
            win.GetProductDatas = _viewModel._productBLL.GetProductDatas;
            win.RandomProduct = _viewModel._productBLL.RandomProduct;
            win.Owner = Window.GetWindow(this);
            if (win.ShowDialog().Value)
                return new TemplateMarketingCampaign() { Contents = win.ResultHtml, ModuleName = win.ModuleName };
            return null;
        }


        /// <summary>
        /// Shortens text one character at a time from the end until its measured width fits; for
        /// example, a label wider than 126 px loses trailing characters until MeasureString reports
        /// 126 or less. Each removed character adds one level of recursion.
        /// </summary>
        public string GetString(Graphics g, string attr, Font font, float width)
        {
            if (g.MeasureString(attr, font).Width > width)
            {
                return GetString(g, attr.Substring(0, attr.Length - 1), font, width);
            }
            return attr;
        }


        /// <summary>
        /// Draws one attribute cell into a 1008 px wide table with 44 px rows at a 24 px font.
        /// Index 0 and 2 fill the row band (#F5F5F5 for 0, white for 2) and write the left column,
        /// label at x 20 and value at x 150. Index 1 and 3 write the right column at x 514 and 654
        /// without a fill. Labels are cut to 126 px and values to 370 px. For row 3 the band starts
        /// at y 132 and text at y 136; other indexes draw nothing.
        /// </summary>
        public void TextConvert(Graphics g, int index, string attrName, string attrValue, int row)
        {
            Font myFont = new System.Drawing.Font("微软雅黑", 24, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);

            switch (index)
            {
                case 0:
                case 2:
                    System.Drawing.Brush b = new System.Drawing.SolidBrush(System.Drawing.ColorTranslator.FromHtml("#F5F5F5"));
                    if (index == 2)
                    {
                        b = new System.Drawing.SolidBrush(System.Drawing.ColorTranslator.FromHtml("#FFFFFF"));
                    }
                    g.FillRectangle(b, 0, 44 * row, 1008, 44);
                    g.DrawString($"{GetString(g, attrName, myFont, 126)}:", myFont, new System.Drawing.SolidBrush(System.Drawing.Color.Black), 20, 4 + (row * 44));
                    g.DrawString(GetString(g, attrValue, myFont, 370), myFont, new System.Drawing.SolidBrush(System.Drawing.Color.Gray), 150, 4 + (row * 44));
                    break;
                case 1:
                case 3:
                    g.DrawString($"{GetString(g, attrName, myFont, 126)}:", myFont, new System.Drawing.SolidBrush(System.Drawing.Color.Black), 514, 4 + (row * 44));
                    g.DrawString(GetString(g, attrValue, myFont, 370), myFont, new System.Drawing.SolidBrush(System.Drawing.Color.Gray), 654, 4 + (row * 44));
                    break;

            }
        }

        /// <summary>
        /// Builds the description images from the chosen sources in a fixed order: attribute image,
        /// main images, SKU images, then marketing images. A source is used only when its name is
        /// in selectDatas ("产品属性" attributes, "主图" main images, "SKU图" SKU images, "营销图" marketing
        /// images). Each URL is turned into a local path with ToFilePath. Product and shop arrive
        /// as arguments, so ThreadProxy can supply them instead of the method reading _viewModel.
        /// </summary>
        public List<MobileDetailForImageItem> GeneratedDescription(string[] selectDatas, AriseProduct Product , OnlineShop CurrentShop)
        {
            List<MobileDetailForImageItem> detailForImageItem = new List<MobileDetailForImageItem>();
            if (selectDatas.Contains("产品属性"))
            {
                if (Product.ProductPropertys.IsEmptyAndGreaterThanZero() == true)
                {
                    // Keeps properties with a value id or value text and groups them by attribute
                    // id. Each group becomes one entry, named from its first member, with values
                    // joined by spaces; two "Color" rows, Red and Blue, give "Red Blue".
                    var arrivePropertys = from i in Product.ProductPropertys where i.AttrValueId != 0 || i.AttrValue != null group i by i.AttrNameId into g select g;
                    Dictionary<string, string> result = new Dictionary<string, string>();
                    if (arrivePropertys.IsEmptyAndGreaterThanZero())
                    {

                        foreach (var attrValue in arrivePropertys)
                        {

                            result.Add(attrValue.FirstOrDefault().AttrName, string.Join(" ", attrValue.Select(o => o.AttrValue)));
                        }
                        var image = ImageUtility.ProductAttributeConvert(result, CurrentShop, Product.ProductId);
                        // A blank result from the conversion adds nothing.
                        if (!string.IsNullOrWhiteSpace(image))
                        {
                            detailForImageItem.Add(
                                new MobileDetailForImageItem()
                                {
                                    ImgUrl = new Uri(image).ToFilePath()
                                });
                        }

                    }
                }
            }
            if (selectDatas.Contains("主图"))
            {
                if (Product.Images?.Where(o => !string.IsNullOrWhiteSpace(o?.ImageUri)).IsEmptyAndGreaterThanZero() == true)
                {
                    foreach (var item in Product.Images)
                    {
                        if (!string.IsNullOrWhiteSpace(item?.ImageUri))
                        {
                            detailForImageItem.Add(
                                new MobileDetailForImageItem()
                                {
                                    ImgUrl = new Uri(item.ImageUri).ToFilePath()
                                });
                        }
                    }

                }
            }
            if (selectDatas.Contains("SKU图"))
            {
                if (Product.ProductSkuInfos.IsEmptyAndGreaterThanZero() == true)
                {
                    foreach (var sku in Product.ProductSkuInfos)
                    {
                        if (sku.SkuImages.IsEmptyAndGreaterThanZero() == true)
                        {
                            foreach (var skuItem in sku.SkuImages)
                            {
                                if (!string.IsNullOrWhiteSpace(skuItem?.ImageUri))
                                {
                                    detailForImageItem.Add(
                                        new MobileDetailForImageItem()
                                        {
                                            ImgUrl = new Uri(skuItem.ImageUri).ToFilePath()
                                        });
                                }
                            }

                        }

                    }

                }
            }
            if (selectDatas.Contains("营销图"))
            {
                if (Product.MarketImageList.IsEmptyAndGreaterThanZero() == true)
                {
                    foreach (var item in Product.MarketImageList)
                    {
                        if (!string.IsNullOrWhiteSpace(item?.Url))
                        {
                            detailForImageItem.Add(
                                new MobileDetailForImageItem()
                                {
                                    ImgUrl = new Uri(item.Url).ToFilePath()
                                });
                        }
                    }

                }
            }

            return detailForImageItem;

        }

        /// <summary>
        /// Builds description images from the saved sources through ThreadProxy while the busy
        /// state is shown. The callback clears the busy state, shows any error, and appends the
        /// HTML for the images to the first detail's WebDetail; an empty list adds nothing.
        /// </summary>
        private void GeneratedDescription_Click(object sender, RoutedEventArgs e)
        {
            var tag = (sender as Button).Tag.ToString();
            var setting = SettingBLL.CreateInstance().GetSetting(DetailsDescriptionSetting);
            var selectDatas = new string[] { "产品属性", "主图" };
            // A missing or blank setting keeps the default pair; otherwise the saved JSON array
            // replaces it entirely.
            if (!string.IsNullOrWhiteSpace(setting))
            {
                selectDatas = setting.ToJsonData<string[]>();
            }
            _viewModel.WaitMessage = "正在生成描述....";
            _viewModel.IsWaiting = true;
            ThreadProxy.Execute(GeneratedDescription, selectDatas, _viewModel.Product, _viewModel.CurrentShop, (ThreadProxyCallbackResult obj) =>
            {
                _viewModel.IsWaiting = false;
                _viewModel.WaitMessage = "";
                if (obj.HasError)
                {
                    MessageBoxHelper.ShowMessage(obj.Error.Message);
                    return;
                }
                var result = obj.Result as List<MobileDetailForImageItem>;
                if (result.IsEmptyAndGreaterThanZero())
                {

                    _viewModel.Product.Details[0].WebDetail += MobileDetailForImageItem.HtmlConvert(result.ToArray());
                }
            }, null);
        }

        /// <summary>
        /// Offers the four sources pre-checked with the saved choice or the same two defaults, and
        /// stores the selection as JSON only when the dialog is confirmed.
        /// </summary>
        private void Setting_Click(object sender, RoutedEventArgs e)
        {
            var setting = SettingBLL.CreateInstance().GetSetting(DetailsDescriptionSetting);
            var selectDatas = new string[] { "产品属性", "主图" };
            if (!string.IsNullOrWhiteSpace(setting))
            {
                selectDatas = setting.ToJsonData<string[]>();
            }

            var checkbox = new stringCheckbox(new string[] { "产品属性", "主图", "SKU图", "营销图" }, selectDatas);
            if (checkbox.ShowDialog() == true)
            {
                SettingBLL.CreateInstance().SaveSetting(DetailsDescriptionSetting, checkbox.SelectDatas.ToJsonData());
            }
        }

        /// <summary>
        /// Translates the first detail's HTML into English. Tag "High" asks for the advanced mode,
        /// used only when the configured translation is not SDK; with SDK a paid-users message is
        /// shown and nothing changes. Any other tag uses the normal mode. Afterwards AppContext is
        /// reloaded and the remaining character count refreshed; any exception shows an error with
        /// its message.
        /// </summary>
        private void TranslateWeb_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                string WebTranslation = ((Hyperlink)sender).Tag.ToString();
                // The configuration is read as TranslationConfiguration, with SDK given as the
                // fallback argument.
                TranslationConfiguration Translationsdk = SettingBLL.CreateInstance().GetSetting(SettingKeys.TranslationConfiguration).ToEmun(TranslationConfiguration.SDK);
                if (WebTranslation == "High" && Translationsdk != TranslationConfiguration.SDK)
                {
                    _viewModel.Product.Details[0].WebDetail = new TranslatorBLL(_viewModel.CurrentShop, _viewModel.Product.ProductId).TranslateForHtml(_viewModel.Product.Details[0].WebDetail, LanguagesEnum.auto, LanguagesEnum.English, true);
                }
                else
                {
                    if (WebTranslation != "High")
                    {
                        _viewModel.Product.Details[0].WebDetail = new TranslatorBLL(_viewModel.CurrentShop, _viewModel.Product.ProductId).TranslateForHtml(_viewModel.Product.Details[0].WebDetail, LanguagesEnum.auto, LanguagesEnum.English, false);
                    }
                    else
                    {
                        MessageBoxHelper.ShowMessage("高级翻译仅限付费用户使用。");
                    }
                }
                AppContext.ReadData();
                _viewModel.ShowTranslateShopViewModel.CharactersRemaining = AppContext.CharactersRemaining;
            }
            catch (Exception ex)
            {
                MessageBoxHelper.ShowMessage("操作错误！", ex.Message);
            }
        }

        /// <summary>
        /// Finds each img src in the first detail's HTML with the HtmlImgSrc pattern, collects the
        /// distinct URLs, and lets the user translate them into English; accepted results replace
        /// their source URLs in the HTML.
        /// </summary>
        private void TranslateWebImage_Click(object sender, RoutedEventArgs e)
        {
            List<string> Lists = new List<string>();
            Dictionary<string, string> keyValuePairs = new Dictionary<string, string>();
            MatchCollection matchs;
            if (!string.IsNullOrWhiteSpace(_viewModel.Product.Details[0].WebDetail))
            {
                //加载正则表达式提取的图片
                Regex regex = new Regex(StaticConfiguration.HtmlImgSrc,
                   RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.Singleline);
                matchs = regex.Matches(_viewModel.Product.Details[0].WebDetail);
                foreach (Match m in matchs)
                {
                    string HtmlImgSrc = m.Groups[1].Value;
                    if (!string.IsNullOrWhiteSpace(HtmlImgSrc))
                    {
                        // Loopback URLs are uploaded first. keyValuePairs remembers each upload,
                        // so a repeated local src is uploaded once, and the HTML is rewritten to
                        // the uploaded URL when it differs. The list receives the uploaded URL,
                        // once.
                        var uri = new Uri(HtmlImgSrc);
                        if (uri.IsLoopback)
                        {
                            //如果是本地图片需要先上传
                            string TargetUrl = string.Empty;
                            if (!keyValuePairs.ContainsKey(HtmlImgSrc))
                            {
                                TargetUrl = new AriseImagesBLL(_viewModel.CurrentShop) .UploadTempImageForSdk(HtmlImgSrc, false, keyValuePairs);
                                keyValuePairs.Add(HtmlImgSrc, TargetUrl);
                                if (TargetUrl != HtmlImgSrc)
                                {
                                    _viewModel.Product.Details[0].WebDetail = _viewModel.Product.Details[0].WebDetail.Replace(HtmlImgSrc, TargetUrl);
                                }
                            }
                            else
                            {
                                TargetUrl = keyValuePairs[HtmlImgSrc];
                            }
                            if (Lists.FirstOrDefault(o => o == TargetUrl) == null)
                            {
                                Lists.Add(TargetUrl);
                            }
                        }
                        else
                        {
                            // Remote URLs are listed as they are, once each.
                            if (Lists.FirstOrDefault(o => o == HtmlImgSrc) == null)
                            {
                                Lists.Add(HtmlImgSrc);
                            }
                        }
                    }
                }
                //加载图片
                if (Lists.IsEmptyAndGreaterThanZero())
                {
                    // English is the only target, and the dialog receives every distinct URL under
                    // it.
                    Dictionary<LanguagesEnum, string[]> Dictionaryimages = new Dictionary<LanguagesEnum, string[]>();
                    LanguagesEnum TargetLang = LanguagesEnum.English;
                    Dictionaryimages.Add(TargetLang, Lists.ToArray());
                    //图片翻译选择的图片和生成的图片
                    Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        // The dialog is created and shown inside Dispatcher.Invoke on the
                        // application's dispatcher.
                        SelectTranslateImages selectTranslateImages = new SelectTranslateImages(Dictionaryimages, ShopType.AliExpress)
                        {
                        };

                        if (selectTranslateImages.ShowDialog() == true)
                        {
                            // The matches still hold the source URLs taken before any upload
                            // replacement, so local ones are mapped to their uploaded URLs. Only
                            // images the dialog returns a translated URL for are swapped.
                            foreach (Match m in matchs)
                            {
                                //原始图片
                                string srcUrl = m.Groups[1].Value;
                                if (srcUrl != null && keyValuePairs.ContainsKey(srcUrl))
                                {
                                    srcUrl = keyValuePairs[srcUrl];
                                }
                                if (!string.IsNullOrWhiteSpace(srcUrl))
                                {
                                    //翻译后图片不为空
                                    string translatedUrl = selectTranslateImages.datas.FirstOrDefault(o => o.TargetLang == TargetLang).SelectChecked.FirstOrDefault(o => o.InitialImagesUrl == srcUrl)?.TranslatedImagesUrl;
                                    // The English entry's checked images are matched by their
                                    // initial URL; an unchecked image yields null and stays as is.
                                    if (!string.IsNullOrWhiteSpace(translatedUrl))
                                    {
                                        _viewModel.Product.Details[0].WebDetail = _viewModel.Product.Details[0].WebDetail.Replace(srcUrl, translatedUrl);
                                    }
                                }
                            }

                        }
                    }), null);
                }
                else
                {
                    // Both an HTML without usable img sources and an empty HTML end with the same
                    // message.
                    MessageBoxHelper.ShowMessage("没有可以翻译的图片");
                }

            }
            else
            {
                MessageBoxHelper.ShowMessage("没有可以翻译的图片");
            }

        }

        /// <summary>
        /// Editor hook for inserting a marketing widget: on confirm e.Html receives the module's
        /// HTML, otherwise it is set to null.
        /// </summary>
        private void editor_InsertLocalWedget(object sender, InsetHtmlEventArgs e)
        {     
            var win = new MarketingModuleNew(_viewModel._productBLL.CurrentShop,MarketingModuleBLL.CreateInstances(_viewModel._productBLL.CurrentShop),true);
            win.GetProductDatas = _viewModel._productBLL.GetProductDatas;
            win.RandomProduct = _viewModel._productBLL.RandomProduct;
            if (win.ShowDialog() == true)
            {
                e.Html = win.ResultHtml;
                return;
            }
            e.Html = null;
        }

        /// <summary>
        /// Runs the prohibited-word lookup for the product through ThreadProxy with the busy state
        /// shown.
        /// </summary>
        private void CheckProhibitedWordss_Click(object sender, RoutedEventArgs e)
        {
            _viewModel.IsWaiting = true;
            _viewModel.WaitMessage = "正在查询违禁词...";
            ThreadProxy.Execute(_viewModel._productBLL.FindAeProductProhibitedWordss, _viewModel.Product, QueryProhibitedCallback);
        }

        /// <summary>
        /// Clears the busy state first, then shows the message of any error, whether or not it is a
        /// ProhibitedException; success shows nothing here.
        /// </summary>
        private void QueryProhibitedCallback(ThreadProxyCallbackResult result)
        {
            _viewModel.IsWaiting = false;
            _viewModel.WaitMessage = string.Empty;
            if (result.HasError)
            {
                if (result.Error is ProhibitedException)
                {
                    MessageBoxHelper.ShowMessage(result.Error.Message);
                }
                else
                {
                    MessageBoxHelper.ShowMessage(result.Error.Message);
                }
            }
        }

        /// <summary>
        /// Translates the fields chosen by the Tag through the view model, then reloads AppContext
        /// and refreshes the remaining characters when the translation view model exists.
        /// </summary>
        private void TranslateAll_Click(object sender, RoutedEventArgs e)
        {
            var tag = ((Hyperlink)sender).Tag.ToString();
            _viewModel.TranslateAll(tag);
            AppContext.ReadData();
            if (_viewModel.ShowTranslateShopViewModel != null)
            {
                _viewModel.ShowTranslateShopViewModel.CharactersRemaining = AppContext.CharactersRemaining;
            }
        }

        /// <summary>
        /// Applies the category id held in the button's Tag, which must be a boxed Int64 above
        /// zero; anything else asks for a valid category. When capture mapping has a record for
        /// that id, the property mapping is loaded through ThreadProxy; otherwise only CategoryId
        /// is set.
        /// </summary>
        private void Ok_Click(object sender, RoutedEventArgs e)
        {
            var id = ((Button)sender).Tag;
            if (id is Int64)
            {
                var categoryId = (Int64)id;
                if (categoryId > 0)
                {
                    if (_viewModel.Product.CaptureMappingInfo.CategoryMapRecords.IsEmptyAndGreaterThanZero()
                        && _viewModel.Product.CaptureMappingInfo.CategoryMapRecords.Contains(s => s.MapPlatformId == categoryId))
                    {
                        var selectCategory = _viewModel.Product.CaptureMappingInfo.CategoryMapRecords.FirstOrDefault(s => s.MapPlatformId == categoryId);
                        _viewModel.IsWaiting = true;
                        _viewModel.WaitMessage = "正在加载类目匹配记录，请稍后...";
                        ThreadProxy.Execute(() =>
                        {
                            // Order matters: GetProperty is attached so the mapper can fetch
                            // target attributes, the value map is built for the chosen record, the
                            // mapping is stored back, applied to the product's attributes, and
                            // then currency is updated.
                            var mapperInfo = _viewModel.Product.CaptureMappingInfo;
                            mapperInfo.GetTargetProperties = GetProperty;
                            MappingManager.GetPropertyValueMap(mapperInfo, selectCategory);
                            _viewModel.Product.CaptureMappingInfo = mapperInfo;
                            ProductImport.SetProductAttr(_viewModel.Product, mapperInfo,_viewModel._productBLL);
                            _viewModel._productBLL.UpdateCurrency(_viewModel.Product);
                        }, (ThreadProxyCallbackResult result) =>
                        {
                            _viewModel.IsWaiting = false;
                            _viewModel.WaitMessage = string.Empty;
                            if (result.HasError)
                            {
                                MessageBoxHelper.ShowMessage(result.Error);
                            }
                        }, null);
                    }
                    else
                    {
                        _viewModel.Product.CategoryId = categoryId;
                    }
                }
                else
                {
                    MessageBoxHelper.ShowMessage("请选择一个有效的类目");
                }
            }
            else
            {
                MessageBoxHelper.ShowMessage("请选择一个有效的类目");
            }
        }
        /// <summary>
        /// The id arrives as text and is parsed with long.Parse, which throws on non-numeric input.
        /// Attributes are fetched with false as the second argument and converted to the mapper's
        /// form.
        /// </summary>
        private TargetPropertyInfo GetProperty(string categoryId)
        {
            var attributes = _viewModel._productBLL.ProductCategoryBLL.GetProductAttributes(long.Parse(categoryId), false);
            return ProductImport.GetPropertyConvert(attributes);
        }

        /// <summary>
        /// Sets the chosen id on the classification passed as CommandParameter; nothing happens if
        /// either is missing or of another type.
        /// </summary>
        private void SelectCategory_Click(object sender, RoutedEventArgs e)
        {
            var link = (Hyperlink)sender;
            var item = link.Tag as long?;
            var source = link.CommandParameter as ProductcCassification;
            if (source != null && item.HasValue)
            {
                source.SelectedCategoryId = item.Value;
            }
        }
    }

   
}
