/*
 * Code-behind for a product editing form. It makes a ProductViewModel the control's Content and
 * sends button, hyperlink and command events to that view model, to business-layer objects and to
 * helper dialogs. Construction builds the view model from a new-product flag or an existing
 * product, plus the current shop. For Normal stores it then fetches logistics channels in the
 * background. Saving and publishing stop until logistics data exists, unless the store is
 * cross-border. The image handlers fill main-image and first-variation-image slots, add
 * watermarks, and send images to translation, batch editing and beautification windows.
 * Long-running calls go through ThreadProxy callbacks. Video handlers upload, choose, play,
 * download or clear the product video.
 */
namespace JSON.GTA.Shopee.CustomControls
{
    using JSON.GTA.Shopee.Entity;
    using JSON.GTA.Shopee.ViewModel;
    using JSON.GTA.Utilities;
    using JSON.GTA.BasicLibrary;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Documents;
    using System.Windows.Input;
    using JSON.GTA.Entity;
    using System.Text.RegularExpressions;
    using JSON.GTA.Controls;
    using System.Threading;
    using JSON.GTA.Shopee.BLL;
    using JSON.GTA.BLL;
    using JSON.GTA.API.Contract;
    using JSON.GTA.ControlLibrary;
    using JSON.GTA.ControlLibrary.MelroDex;
    using System.Drawing;
    using JSON.GTA.CaptureData.AIMapping;
    using System.IO;
    using JSON.GTA.Shopee.Views;
    using System.Net;
    using AppContext = JSON.GTA.AppContext;
    using FunctionRecord = JSON.GTA.FunctionRecord;
    using WatermarkSetting = JSON.GTA.ControlLibrary.WatermarkSetting;
    using MessageBox = System.Windows.MessageBox;


    /// <summary>
    /// Product.xaml 的交互逻辑
    /// </summary>
    public partial class Product : UserControl
    {
        /// <summary>
        /// Registered without metadata, so the default value is null and a change triggers no
        /// callback. The Source property further down only wraps GetValue and SetValue on it.
        /// </summary>
        public static readonly DependencyProperty SourceProperty = DependencyProperty.Register(
           "Source", typeof(IEnumerable<ShopeeProductSource>), typeof(Product));

        /// <summary>
        /// Assigned once, in the private constructor, where the same instance also becomes the
        /// control's Content. Every handler reads the product, the shop and the business-layer
        /// objects through this field.
        /// </summary>
        private readonly ProductViewModel _viewModel;
        /// <summary>
        /// When true, SaveAndPublish_Click asks before publishing and clears the video fields if
        /// the user agrees. LocalUpload sets it back to false once its upload call returns.
        /// </summary>
        private bool IsUpload = false;

        /// <summary>
        /// Delegates to Product(false), so an instance created without arguments gets a view model
        /// built with isNew false for the current shop.
        /// </summary>
        public Product() : this(false)
        {

        }

        /// <summary>
        /// Builds the view model from the isNew flag and AppContext.CurrentShop, then continues
        /// into the private constructor.
        /// </summary>
        public Product(bool isNew)
            : this(new ProductViewModel(isNew, AppContext.CurrentShop))
        {
        }

        /// <summary>
        /// Wraps an existing product and the current shop in a view model, then continues into the
        /// private constructor.
        /// </summary>
        public Product(ShopeeProduct product)
            : this(new ProductViewModel(product, AppContext.CurrentShop))
        {
        }

        /// <summary>
        /// Only sets the flag on the view model and reloads nothing. Any visible effect comes from
        /// bindings or view-model code that reacts to IsEditProduct.
        /// </summary>
        public void IsEditProduct()
        {
            _viewModel.IsEditProduct = true;
        }

        /// <summary>
        /// Every public constructor ends here.
        /// </summary>
        private Product(ProductViewModel viewModel)
        {
            // InitializeComponent runs before the view model is assigned and before the logistics
            // fetch starts. The XAML-defined parts and handlers therefore exist before any
            // callback can touch them.
            InitializeComponent();
            // One assignment sets both the field and Content to the same view-model instance.
            this.Content = _viewModel = viewModel;
            // The logistics fetch starts as soon as the control is built. For stores that are not
            // Normal it does nothing.
            GetLogisticsChannel();
        }

        /// <summary>
        /// Only Normal stores fetch channels. IsWaiting is raised before the background call, and
        /// DefaultCallBack lowers it on either outcome.
        /// </summary>
        private void GetLogisticsChannel()
        {
            if (_viewModel.CurrentShop.StoreType == StoreType.Normal)
            {
                _viewModel.IsWaiting = true;
                // ThreadProxy.Execute runs GetLogisticss in the background and passes its result
                // or error to DefaultCallBack.
                ThreadProxy.Execute(_viewModel._productBLL.GetLogisticss, DefaultCallBack);
            }
        }
        private void DefaultCallBack(ThreadProxyCallbackResult result)
        {
            // On failure a dialog offers a retry. A true result starts GetLogisticsChannel again,
            // which calls back here, so repeated failures keep prompting until the user declines.
            if (result.HasError)
            {
                var msgBoxResult = new LogisticsChannelTips().ShowDialog();
                if (msgBoxResult == true)
                {
                    GetLogisticsChannel();
                }
                _viewModel.IsWaiting = false;
            }
            else
            {
                _viewModel.IsWaiting = false;
                // The result is cast with as, so an unexpected type produces null rather than an
                // exception.
                ShopeeLogisticsInfo[] data = result.Result as ShopeeLogisticsInfo[];
                // Fetched channels are copied only when the product exists, has no logistics data
                // yet, and the response has items. IsEmptyAndGreaterThanZero is used throughout as
                // a has-items test, so existing LogisticsData is never overwritten.
                if (_viewModel.Product != null && !_viewModel.Product.LogisticsData.IsEmptyAndGreaterThanZero() && data.IsEmptyAndGreaterThanZero())
                {
                    _viewModel.Product.LogisticsData = data;
                }
            }
        }
        /// <summary>
        /// Used by the save and publish handlers when logistics data is missing. It shows the same
        /// tips dialog and restarts the fetch only on a true result. The interrupted save is not
        /// resumed, so the user has to click again.
        /// </summary>
        private void GetLogisticsData()
        {
            var msgBoxResult = new LogisticsChannelTips();
            msgBoxResult.ShowDialog();
            if (msgBoxResult.DialogResult == true)
            {
                GetLogisticsChannel();
            }
        }
        /// <summary>
        /// Passes straight through to the view model's LocalId; the control keeps no copy.
        /// </summary>
        public int LocalId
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
        /// 源站产品
        /// </summary>
        public IEnumerable<ShopeeProductSource> Source
        {
            get
            {
                return (IEnumerable<ShopeeProductSource>)this.GetValue(SourceProperty);
            }
            set
            {

                this.SetValue(SourceProperty, value);
            }
        }

        //点击 保存
        private void Save_Click(object sender, RoutedEventArgs e)
        {
            // Usage is recorded before any check, so a save that is blocked for missing logistics
            // still counts.
            FunctionRecord.Current.Record(GtaFunctions.Shopee_Save);
            // Stores that are not cross-border need logistics data before saving. Without it the
            // logistics dialog appears and the save stops. Cross-border stores skip this check
            // entirely.
            if (!_viewModel.Product.LogisticsData.IsEmptyAndGreaterThanZero() && _viewModel.CurrentShop.StoreType != StoreType.CrossBoarder)
            {
                GetLogisticsData();
                return;
            }
            // The view model does the actual saving.
            _viewModel.ShopeeProductSave();
        }

        //点击 发布
        private void SaveAndPublish_Click(object sender, RoutedEventArgs e)
        {
            // Recorded first, as in Save_Click, so blocked publish attempts are counted too.
            FunctionRecord.Current.Record(GtaFunctions.Shopee_Release);
            // Same logistics requirement as saving: non-cross-border stores without logistics data
            // get the dialog and publishing stops.
            if (!_viewModel.Product.LogisticsData.IsEmptyAndGreaterThanZero() && _viewModel.CurrentShop.StoreType != StoreType.CrossBoarder)
            {
                GetLogisticsData();
                return;
            }
            // A pending video upload makes publishing ask first. Yes clears the video URL, the
            // thumbnail and the upload id, so the product is published without a video. No
            // publishes nothing.
            if (IsUpload == true)
            {
                if (MessageBoxHelper.ConfirmYesNo("当前产品视频尚未上传成功,如继续发布产品,会导致视频丢失,是否继续发布产品？"))
                {
                    _viewModel.Product.VideoUrl = string.Empty;
                    _viewModel.Product.ThumbnailUrl = string.Empty;
                    _viewModel.Product.VideoUploadId = string.Empty;
                    // Both publish paths call ProductSaveAndReleaseExecuted with false; what that
                    // argument selects is decided inside the view model.
                    _viewModel.ProductSaveAndReleaseExecuted(false);
                }
            }
            else
            {
                _viewModel.ProductSaveAndReleaseExecuted(false);
            }
        }

        //另存为
        private void SaveAs_Click(object sender, RoutedEventArgs e)
        {
            // Recorded, then handed to the view model, which saves the product as a copy.
            FunctionRecord.Current.Record(GtaFunctions.Shopee_SaveAs);
            _viewModel.SaveAsProduct();
        }


        //同步此单
        private void Synchronous_Click(object sender, RoutedEventArgs e)
        {
            // Recorded, then the view model downloads this product again from the store.
            FunctionRecord.Current.Record(GtaFunctions.Shopee_Synchronize);
            _viewModel.DownloadProduct();

        }


        //不保存，重置此页
        private void Reset_Click(object sender, RoutedEventArgs e)
        {
            // Recorded, then the view model resets the product. No confirmation is asked here.
            FunctionRecord.Current.Record(GtaFunctions.Shopee_ResetPage);
            _viewModel.ResetProduct();
        }

        /// <summary>
        /// Answers an image-picker event. Local and Online open the matching selector for a single
        /// image, and cancelling sets e.Cancel and leaves e.Images untouched. Any other
        /// SelectImageType is ignored and the event is left as it came.
        /// </summary>
        private void productImages_SelectImage(object sender, SelectImageEventArgs e)
        {
            if (e.Type == SelectImageType.Local)
            {
                IEnumerable<Uri> imageUris;
                e.Cancel = SelectImageHelper.SelectLocalImages(out imageUris, allowsMultiple: false, aspectMinRate: true, loopback: true) == false;
                if (e.Cancel == false)
                {
                    e.Images = imageUris.Select(item => item.AbsoluteUri);
                }
            }
            else if (e.Type == SelectImageType.Online)
            {
                IEnumerable<Uri> imageUris;
                // Online picks use the online selector with a single selection; accepted URIs are
                // also handed over as AbsoluteUri strings.
                e.Cancel = SelectImageHelper.SelectOnlineImages(out imageUris, allowsMultiple: false) == false;
                if (e.Cancel == false)
                {
                    e.Images = imageUris.Select(item => item.AbsoluteUri);
                }
            }
        }

        /// <summary>
        /// Ali Translation产品名称，简短描述，详细描述
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Translation_Click(object sender, RoutedEventArgs e)
        {
            // The view model translates the product name, short description and detailed
            // description in one call.
            _viewModel.TranslateAli();
        }

        /// <summary>
        /// shopee标题，描述输入字数统计，汉字算1.43
        /// </summary>
        /// <param name="word"></param>
        /// <returns></returns>
        public static int SubjectLength(string word)
        {
            // The class matches one character in the range U+4E00 to U+9FA5, the range this method
            // weights as Chinese.
            Regex chineseCharactersRegex = new Regex(@"[\u4e00-\u9fa5]");
            StringBuilder chineseSB = new StringBuilder();
            StringBuilder qitaSB = new StringBuilder();
            // Chinese characters go into chineseSB and every other character into qitaSB; only the
            // two lengths are used afterwards.
            int wordLength = 0;
            // Fast path: with no character in the range the plain string length is returned. A
            // null word throws, because Regex.IsMatch rejects null input.
            if (chineseCharactersRegex.IsMatch(word))
            {
                for (int i = 0; i < word.Length; i++)
                {
                    if (chineseCharactersRegex.IsMatch(word[i].ToString()))
                    {
                        chineseSB.Append(word[i]);
                    }
                    else
                    {
                        qitaSB.Append(word[i]);
                    }
                }
                // Only the weighted part is rounded up. Example: "abc你好" has 3 other characters
                // and 2 in range, so 3 + Ceiling(2 × 1.43 = 2.86) = 3 + 3 = 6. A single Chinese
                // character counts as Ceiling(1.43) = 2.
                wordLength = qitaSB.Length + (int)Math.Ceiling(chineseSB.Length * 1.43);
            }
            else
            {
                wordLength = word.Length;
            }
            return wordLength;
        }

        //标题输入字数统计，汉字算1.43
        private void TextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            // The count is recomputed from the whole text on every change and is shown only as a
            // tooltip. It limits nothing the user can type.
            var word = ((TextBox)sender).Text.ToString();
            ((TextBox)sender).ToolTip = string.Format("已输入{0}字符", SubjectLength(word));
        }

        //描述输入字数统计，汉字算1.43
        private void Detail_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Uses the same weighted count as the title box; the number is displayed, not
            // enforced.
            var word = ((TextBox)sender).Text.ToString();
            ((TextBox)sender).ToolTip = string.Format("已输入{0}字符", SubjectLength(word));
        }

        private void AddImageLocal_Click(object sender, RoutedEventArgs e)
        {
            // Both buttons go through AddImages, which sets the size chart, and differ only in
            // which selector opens.
            AddImages(SelectImageType.Local);

        }
        private void AddImageOnline_Click(object sender, RoutedEventArgs e)
        {
            AddImages(SelectImageType.Online);
        }
        private void Remove_Click(object sender, RoutedEventArgs e)
        {
            // Clears the size chart with an empty string rather than null.
            _viewModel.Product.SizeChart = "";
        }

        /// <summary>
        /// Opens the add-images dialog for online images, passing the product's current images, the
        /// shop and the site limit. Only a true dialog result hands ImageUrls back through
        /// e.Images; otherwise the event is unchanged.
        /// </summary>
        private void AddWebClick(object sender, ImageUrisEventArgs e)
        {
            // Image cap: 9 by default, 20 for TH and MY shops. AddImage_Click and AllAdd_Click
            // repeat the same rule, so the three need to change together.
            var NumOfImg = 9;
            if (AppContext.CurrentShop.ShopSite == ShopSite.TH || AppContext.CurrentShop.ShopSite == ShopSite.MY)
            {
                NumOfImg = 20;
            }
            var AddImg = new JSON.GTA.ControlLibrary.NewAddImages(_viewModel.Product.GetImages, AppContext.CurrentShop, NumOfImg, SelectImageType.Online);
            if (AddImg.ShowDialog() == true)
            {
                e.Images = AddImg.ImageUrls;
            }
        }

        //点击添加图片
        private void AddImage_Click(object sender, RoutedEventArgs e)
        {
            // The hyperlink's Tag must be a two-element object array: the current
            // ProductImageModel[] slots, then the picked URI strings.
            object[] tagValues = ((Hyperlink)sender).Tag as object[];
            var dataSource = tagValues[0] as ProductImageModel[];
            var ImageArr = tagValues[1] as string[];
            var NumOfImg = 9;
            if (AppContext.CurrentShop.ShopSite == ShopSite.TH || AppContext.CurrentShop.ShopSite == ShopSite.MY)
            {
                NumOfImg = 20;
            }
            // Works on a new list holding the same slot objects, so filling a blank slot mutates
            // the existing model while appends only take effect on reassignment.
            List<ProductImageModel> imagesList = new List<ProductImageModel>();
            if (dataSource != null)
            {
                imagesList.AddRange(dataSource);
            }
            // Entries are placed starting at index 1 of ImageArr, so index 0 is never used and an
            // array of length 1 adds nothing.
            if (ImageArr.Length > 1)
            {
                for (int i = 1; i < ImageArr.Length; i++)
                {
                    var isImage = false;
                    // Each URI first fills the earliest slot whose ImageUri is blank. Example with
                    // cap 9: slots [a, "", b] and URIs [x, y, z] give [a, y, b, z]; y fills the
                    // gap and z is appended as "image 4".
                    foreach (var item in imagesList)
                    {
                        if (string.IsNullOrWhiteSpace(item.ImageUri))
                        {
                            isImage = true;
                            item.ImageUri = ImageArr[i];
                            break;
                        }
                    }
                    // A URI is appended only when no blank slot was found and the list is under
                    // the cap. Beyond the cap, URIs are dropped without notice.
                    if (!isImage && imagesList.Count < NumOfImg)
                    {
                        imagesList.Add(new ProductImageModel() { Name = string.Format("image {0}", imagesList.Count + 1), ImageUri = ImageArr[i] });
                    }
                }
            }
            // A trailing empty slot is added when the last slot is filled and room remains, which
            // gives the UI a place for the next image. Last() throws on an empty list, so there
            // must be at least one existing slot or one placed URI.
            if (imagesList.Last().ImageUri != null && imagesList.Count < NumOfImg)
            {
                imagesList.Add(new ProductImageModel() { Name = string.Format("image {0}", imagesList.Count + 1) });
            }
            // Assigning a new array to BindingPictureControl is what refreshes the bound list
            // after appends.
            _viewModel.Product.BindingPictureControl = imagesList?.ToArray();
        }

        //点击变种添加图片
        private void AddImage2_Click(object sender, RoutedEventArgs e)
        {
            // The Tag carries the variation values and the picked URIs. Unlike AddImage_Click,
            // every URI from index 0 on is considered.
            object[] tagValues = ((Hyperlink)sender).Tag as object[];
            var dataSource = tagValues[0] as IEnumerable<VariationValue>;
            var ImageArr = tagValues[1] as string[];
            // One working slot per variation value: its existing CustomImage, or a new empty
            // ShopeeProImage when it has none.
            List<ShopeeProImage> imagesList = new List<ShopeeProImage>(dataSource.Select(s => s.CustomImage ?? new ShopeeProImage("")));
            if (ImageArr.Any())
            {
                for (int i = 0; i < ImageArr.Length; i++)
                {
                    // A URI that any value already uses is skipped. Otherwise it fills the first
                    // blank slot. The list never grows, so URIs left over after every slot is
                    // filled are dropped.
                    if (dataSource.Contains(s => s.CustomImage?.ImageUri == ImageArr[i]))
                    {
                    }
                    else
                    {
                        foreach (var item in imagesList)
                        {
                            if (string.IsNullOrWhiteSpace(item.ImageUri))
                            {
                                item.ImageUri = ImageArr[i];
                                break;
                            }
                        }
                    }
                }
            }
            // Slots are written back by position to the first variation attribute's values.
            // dataSource therefore has to match VariationAttr[0].Values in order and must not be
            // longer.
            for (int i = 0; i < imagesList.Count; i++)
            {
                _viewModel.Product.VariationAttr[0].Values[i].CustomImage = imagesList[i];
            }
        }


        /// <summary>
        /// 批量添加图片
        /// </summary>
        /// <param name="type"></param>
        void AddImages(SelectImageType type)
        {
            // Picks a single image with allowsMultiple false and stores it as the size chart. The
            // loop assigns each URI in turn, so if several came back the last one would win.
            var e = new SelectImageUriEventArgs(AppContext.CurrentShop, type);
            IEnumerable<Uri> imageUris;
            if (e.Type == SelectImageType.Local)
            {
                e.Cancel = SelectImageHelper.SelectLocalImages(out imageUris, allowsMultiple: false, aspectMinRate: true, loopback: true) == false;
            }
            else
            {
                e.Cancel = SelectImageHelper.SelectOnlineImages(out imageUris, allowsMultiple: false) == false;
            }
            // e.Images is set even when the dialog was cancelled; the Cancel and null check below
            // guards its use.
            e.Images = imageUris;
            if (e.Cancel == false && e.Images != null)
            {
                foreach (var imageUri in e.Images)
                {
                    _viewModel.Product.SizeChart = imageUri.AbsoluteUri;
                }
            }
        }

        //尺寸图复制
        private void CopyText_Click(object sender, RoutedEventArgs e)
        {
            // Copies the size chart's URI text to the clipboard.
            ClipboardUtility.SetText(_viewModel.Product.SizeChart);
        }

        /// <summary>
        /// 刷新物流渠道
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void RefreshChannelandFreight_Click(object sender, RoutedEventArgs e)
        {
            // The view model reloads the logistics channels and freight.
            _viewModel.RefreshChannels();
        }

        private void optionUpdate_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // The command parameter is a template file name. The first BasisItems entry with that
            // FileName opens in the editor. With no match the dialog gets null, the same value
            // optionNew_Executed passes to create a template.
            string name = e.Parameter as string;
            var model = _viewModel.BasicTemplateBLL.BasisItems.FirstOrDefault(m => m.FileName == name);
            AddProductBasisData c = new AddProductBasisData(_viewModel.BasicTemplateBLL, model);
            c.ShowDialog();
        }

        private void optionDel_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            string name = e.Parameter as string;
            // The template is found by FileName, then deleted by its ID.
            var model = _viewModel.BasicTemplateBLL.BasisItems.FirstOrDefault(m => m.FileName == name);
            // model is dereferenced directly, so the parameter has to name an existing template.
            this._viewModel.BasicTemplateBLL.DeleteInfo(model.ID);
        }

        private void SaveAsOption_Click(object sender, RoutedEventArgs e)
        {
            // The product's category name is offered as the default template name.
            SaveAsOptio(_viewModel.Product.CategoryName);
        }

        private void SaveAsOptio(string name)
        {
            // name is passed by ref, so the dialog starts with the current text and returns what
            // the user typed. A cancelled dialog ends the method without saving.
            if (InputDialog.ShowInputDialog("请输入产品模板名称", ref name))
            {
                // A fresh template model is built from the current product each time; only its
                // FileName is set here.
                BasisProductConfigInfo model = _viewModel.GetProductBasicInfo();
                model.FileName = name;
                // When SaveData returns false, the method calls itself with the last name entered.
                // It reprompts until a save succeeds or the user cancels.
                if (!_viewModel.BasicTemplateBLL.SaveData(model))
                {
                    SaveAsOptio(name);
                }
            }
        }

        private void optionNew_Executed(object sender, RoutedEventArgs e)
        {
            // Passing null opens the template editor for a new entry.
            AddProductBasisData c = new AddProductBasisData(_viewModel.BasicTemplateBLL, null);
            c.ShowDialog();
        }

        private void UseTemplate_Click(object sender, RoutedEventArgs e)
        {
            // Applies the selected template's values to the current product through the view
            // model.
            _viewModel.SetProductBasicInfo();
        }

        private void TranslateButton_Click(object sender, RoutedEventArgs e)
        {
            // The button must sit directly inside a Popup whose PlacementTarget is the TextBox to
            // translate. The popup is closed before the translation starts.
            var popup = ((Button)sender).Parent as Popup;

            if (popup.IsOpen)
            {
                popup.IsOpen = false;
            }
            var textbox = popup.PlacementTarget as TextBox;
            // Blank text is not sent. Otherwise the box is disabled while the Chinese-to-English
            // request runs and is re-enabled in the callback, whether the request succeeded or
            // not.
            if (textbox != null && string.IsNullOrWhiteSpace(textbox.Text) == false)
            {
                textbox.IsEnabled = false;
                var translator = new TranslatorBLL();
                translator.AsyncTranslate(textbox.Text, LanguagesEnum.zh, LanguagesEnum.en, (isSuccess, result) =>
                {
                    if (isSuccess)
                    {
                        textbox.Text = result;
                        // UpdateSource writes the translation into the bound property at once
                        // instead of waiting for the binding's own trigger. GetBindingExpression
                        // returns null when Text is not bound, so this relies on a binding being
                        // present.
                        var e = textbox.GetBindingExpression(TextBox.TextProperty);
                        e.UpdateSource();
                    }
                    textbox.IsEnabled = true;
                });
            }
        }

        /// <summary>
        /// 复制
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Copy_Click(object sender, RoutedEventArgs e)
        {
            // Copies the product's ErrorMessage text to the clipboard.
            ClipboardUtility.SetText(_viewModel.Product.ErrorMessage);
        }

        /// <summary>
        /// 全部移除
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void AllRemove_Click(object sender, RoutedEventArgs e)
        {
            // Clears every slot's URI but keeps the slots, so the list keeps its length and its
            // "image N" names.
            foreach (var item in _viewModel.Product.BindingPictureControl)
            {
                item.ImageUri = null;
            }
        }

        /// <summary>
        /// 全部添加图片
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void AllAdd_Click(object sender, RoutedEventArgs e)
        {
            // Uses the same slot filling as AddImage_Click, with three differences: URIs come from
            // the online selector, all of them are used from index 0, and loopback URIs become
            // local paths. The selector's bool result is not checked; only whether imageUris has
            // items decides what follows.
            SelectImageHelper.SelectOnlineImages(out IEnumerable<Uri> imageUris, allowsMultiple: false);
            var dataSource = _viewModel.Product.BindingPictureControl;
            var ImageArr = new List<ProductImageModel>();
            if (dataSource != null)
            {
                ImageArr.AddRange(dataSource);
            }
            var NumOfImg = 9;
            if (AppContext.CurrentShop.ShopSite == ShopSite.TH || AppContext.CurrentShop.ShopSite == ShopSite.MY)
            {
                NumOfImg = 20;
            }
            // With nothing picked, the existing slots are still reassigned below, and a trailing
            // empty slot may be added.
            if (imageUris.IsEmptyAndGreaterThanZero())
            {
                // Example: a picked loopback URI for C:\img\a.jpg is stored as C:\img\a.jpg, while
                // an http URI keeps its AbsoluteUri text.
                var newListPic = imageUris.Select(item => item.IsLoopback ? item.LocalPath : item.AbsoluteUri).ToArray();
                for (int i = 0; i < newListPic.Length; i++)
                {
                    bool isImage = false;
                    foreach (var item in ImageArr)
                    {
                        if (string.IsNullOrWhiteSpace(item.ImageUri))
                        {
                            isImage = true;
                            item.ImageUri = newListPic[i];
                            break;
                        }
                    }
                    // Same rule as AddImage_Click: a URI is appended only when no slot was blank
                    // and the cap of 9, or 20 for TH and MY, has not been reached.
                    if (isImage == false && ImageArr.Count < NumOfImg)
                    {
                        ImageArr.Add(new ProductImageModel() { Name = string.Format("image {0}", ImageArr.Count + 1), ImageUri = newListPic[i] });
                    }
                }
            }
            // Adds a trailing empty slot when the last one is filled. Last() throws if there were
            // no slots and nothing was picked.
            if (ImageArr.Last().ImageUri != null && ImageArr.Count < NumOfImg)
            {
                ImageArr.Add(new ProductImageModel() { Name = string.Format("image {0}", ImageArr.Count + 1) });
            }
            _viewModel.Product.BindingPictureControl = ImageArr?.ToArray();
        }

        private void AllAdd1_Click(object sender, RoutedEventArgs e)
        {
            // For variation images: each picked URI goes to the first value of VariationAttr[0]
            // whose CustomImage is missing or blank. Existing images are never replaced, and URIs
            // beyond the free values are dropped.
            SelectImageHelper.SelectOnlineImages(out IEnumerable<Uri> imageUris, allowsMultiple: false);
            if (imageUris.IsEmptyAndGreaterThanZero())
            {
                // Unlike AllAdd_Click, loopback URIs are not turned into local paths here; every
                // URI is stored as AbsoluteUri.
                var newListPic = imageUris.Select(item => item.AbsoluteUri).ToList();
                foreach (var newPic in newListPic)
                {
                    foreach (var values in _viewModel.Product.VariationAttr[0].Values)
                    {
                        if (string.IsNullOrWhiteSpace(values.CustomImage?.ImageUri))
                        {
                            // A new ShopeeProImage object replaces the value's image rather than
                            // editing the old one.
                            values.CustomImage = new ShopeeProImage(newPic);
                            break;
                        }
                    }
                }
            }
        }


        private void AllRemove1_Click(object sender, RoutedEventArgs e)
        {
            // Sets CustomImage to null on every value of the first variation attribute only; other
            // attributes keep their images.
            foreach (var values in _viewModel.Product.VariationAttr[0].Values)
            {
                values.CustomImage = null;
            }
        }

        //预售期限输入验证
        private void toDays_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Pre-order ship days are clamped to the category's MaxDay on every text change, and to
            // MinDay once the box loses keyboard focus. Example: with a range of 7..30, typing 3
            // becomes 7 on leaving the box. Cross-border stores are not clamped here.
            var box = sender as TextBox;
            // The focus-lost handler is removed and re-added, so it stays attached exactly once
            // however many keystrokes arrive. When focus leaves, it reruns this method with null
            // arguments, where box is null and the minimum applies.
            if (box != null && box.IsKeyboardFocused)
            {
                box.LostKeyboardFocus -= toDays_LostKeyboardFocus;
                box.LostKeyboardFocus += toDays_LostKeyboardFocus;
            }
            if (_viewModel.Product != null && _viewModel.Product.IsPreorder && _viewModel.CurrentShop.StoreType != StoreType.CrossBoarder)
            {
                // The minimum is skipped while the box has keyboard focus, so partial input such
                // as "1" on the way to "14" is not replaced mid-typing.
                if (_viewModel.Product.ShipToDays < _viewModel.categoryBLL.MinDay && !(box != null && box.IsKeyboardFocused))
                {
                    _viewModel.Product.ShipToDays = _viewModel.categoryBLL.MinDay;
                }
                // The maximum applies even while typing, because no intermediate value can become
                // valid again by adding digits.
                if (_viewModel.Product.ShipToDays > _viewModel.categoryBLL.MaxDay)
                {
                    _viewModel.Product.ShipToDays = _viewModel.categoryBLL.MaxDay;
                }
            }
        }

        /// <summary>
        /// Passes null sender and args; toDays_TextChanged treats a null box as not focused and
        /// applies both limits.
        /// </summary>
        private void toDays_LostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            toDays_TextChanged(null, null);
        }

        private void chkIsPreorder_Click(object sender, RoutedEventArgs e)
        {
            // Turning pre-order on clamps ShipToDays into MinDay..MaxDay at once. Example with
            // 7..30: 3 becomes 7 and 45 becomes 30. Turning it off resets the value to NonPreDay.
            if (_viewModel.Product?.IsPreorder ?? false)
            {
                // There is no store-type check here, unlike toDays_TextChanged, so cross-border
                // stores are clamped too when the box is toggled.
                if (_viewModel.Product.ShipToDays < _viewModel.categoryBLL.MinDay)
                {
                    _viewModel.Product.ShipToDays = _viewModel.categoryBLL.MinDay;
                }
                if (_viewModel.Product.ShipToDays > _viewModel.categoryBLL.MaxDay)
                {
                    _viewModel.Product.ShipToDays = _viewModel.categoryBLL.MaxDay;
                }
            }
            else
            {
                _viewModel.Product.ShipToDays = _viewModel.categoryBLL.NonPreDay;
            }
        }

        //加入水印
        private void FirstAddWatermark_Click(object sender, RoutedEventArgs e)
        {
            // Watermarks only the first image of the chosen group. Tag "1" selects main images and
            // "2" variation images. Passing true as fist makes the worker stop after one image.
            WatermarkSetting.CheckIsSetting(_viewModel.CurrentShop);
            var product = _viewModel.Product;
            string urlDic = null;
            // Watermarked files are saved under a folder derived from ProductIdentity, or from "0"
            // when the product has none. The folder is created when it is missing.
            if (product.ProductIdentity != null)
            {
                urlDic = _viewModel._productBLL.GetProductImagePath(product.ProductIdentity);
            }
            else
            {
                urlDic = _viewModel._productBLL.GetProductImagePath("0");
            }
            if (!Directory.Exists(urlDic))
            {
                Directory.CreateDirectory(urlDic);
            }
            // If no watermark setting exists after CheckIsSetting, the method returns before any
            // waiting state is raised.
            ImageWaterMark watermark = ImageWaterMark.EnsureInstance(_viewModel.CurrentShop);
            if (watermark.Setting == null)
            {
                return;
            }

            var Hyperlink = sender as Hyperlink;

            // Tags other than "1" and "2" fall through with nothing started.
            switch (Hyperlink.Tag.ToString())
            {
                case "1":
                    _viewModel.IsWaiting = true;
                    // ThreadProxy runs the worker with (fist, folder, product, watermark) in the
                    // background, then calls AddWatermarkCallbackMethod. The last argument is the
                    // tag string here and null in AllAddWatermark_Click.
                    ThreadProxy.Execute(BindingPictureControlAddWatermark, true, urlDic, product, watermark, AddWatermarkCallbackMethod, Hyperlink.Tag.ToString());
                    break;
                case "2":
                    _viewModel.IsWaiting = true;
                    ThreadProxy.Execute(VariationAttrAddWatermark, true, urlDic, product, watermark, AddWatermarkCallbackMethod, Hyperlink.Tag.ToString());
                    break;
            }

        }

        /// <summary>
        /// Same preparation as FirstAddWatermark_Click, but the worker processes every image (fist
        /// false). Tag "3" also covers the size chart, which has no first-only variant; any other
        /// tag does nothing.
        /// </summary>
        private void AllAddWatermark_Click(object sender, RoutedEventArgs e)
        {
            WatermarkSetting.CheckIsSetting(_viewModel.CurrentShop);
            var product = _viewModel.Product;
            string urlDic = null;
            if (product.ProductIdentity != null)
            {
                urlDic = _viewModel._productBLL.GetProductImagePath(product.ProductIdentity);
            }
            else
            {
                urlDic = _viewModel._productBLL.GetProductImagePath("0");
            }
            if (!Directory.Exists(urlDic))
            {
                Directory.CreateDirectory(urlDic);
            }
            ImageWaterMark watermark = ImageWaterMark.EnsureInstance(_viewModel.CurrentShop);
            if (watermark.Setting == null)
            {
                return;
            }

            var Hyperlink = (sender as Hyperlink);

            switch (Hyperlink.Tag.ToString())
            {
                case "1":
                    _viewModel.IsWaiting = true;
                    // Passing false as fist watermarks every non-blank main-image slot.
                    ThreadProxy.Execute(BindingPictureControlAddWatermark, false, urlDic, product, watermark, AddWatermarkCallbackMethod, null);
                    break;
                case "2":
                    _viewModel.IsWaiting = true;
                    ThreadProxy.Execute(VariationAttrAddWatermark, false, urlDic, product, watermark, AddWatermarkCallbackMethod, null);
                    break;
                case "3":
                    _viewModel.IsWaiting = true;
                    // The size-chart worker takes no fist flag because there is a single size
                    // chart image.
                    ThreadProxy.Execute(SizeChartAddWatermark, urlDic, product, watermark, AddWatermarkCallbackMethod, null);
                    break;
            }
        }
        void AddWatermarkCallbackMethod(ThreadProxyCallbackResult result)
        {
            // The wait flag is cleared before the modal message appears. Exceptions thrown by the
            // workers, such as the empty-image ones, reach this point and their Message is shown.
            _viewModel.IsWaiting = false;
            if (result.HasError)
            {
                MessageBoxHelper.ShowMessage(result.Error.Message);
            }
            else
            {
                MessageBoxHelper.ShowMessage("添加水印成功");
            }
        }

        //播放视频
        private void Play_Click(object sender, RoutedEventArgs e)
        {
            // A non-blank video URL is opened through WebUtility.OpenUrl; a blank one only shows a
            // message.
            if (!string.IsNullOrWhiteSpace(_viewModel.Product.VideoUrl))
            {
                JSON.GTA.Utilities.WebUtility.OpenUrl(_viewModel.Product.VideoUrl);
            }
            else
            {
                MessageBoxHelper.ShowMessage("视频链接为空");
            }
        }

        //下载
        string DownLoadVideo(string path)
        {
            // Runs in the background from Download_Click. It streams the video to path in 1 KB
            // chunks and returns path, or shows the error and returns an empty string, which
            // DownloadVideoCallback treats as nothing to open.
            try
            {
                var req = (HttpWebRequest)HttpWebRequest.Create(_viewModel.Product.VideoUrl);
                // HttpWebRequest.Timeout covers getting the response; reading the body is governed
                // by ReadWriteTimeout instead.
                req.Timeout = 5000;//设置超时状态为5秒
                var resp = (HttpWebResponse)req.GetResponse();
                var totalBytes = Convert.ToInt32(resp.ContentLength);
                Stream st = resp.GetResponseStream();
                // FileMode.Create replaces any existing file at path.
                Stream so = new FileStream(path, FileMode.Create);
                byte[] by = new byte[1024];
                int osize = st.Read(by, 0, by.Length);
                // Read returns 0 only at the end of the stream, so the loop copies every byte
                // whatever the content length.
                while (osize > 0)
                {
                    so.Write(by, 0, osize);
                    osize = st.Read(by, 0, by.Length);

                }
                st.Close();
                st.Dispose();
                so.Close();
                return path;
            }
            catch (Exception ex)
            {
                // Failures are caught inside the worker, so the ThreadProxy callback never reports
                // HasError for a failed download; it only receives the empty string.
                MessageBoxHelper.ShowMessage("下载失败", ex.ToString(), false);
            }
            return "";
        }

        //点击下载按钮
        private void Download_Click(object sender, RoutedEventArgs e)
        {
            if (!string.IsNullOrWhiteSpace(_viewModel.Product.VideoUrl))
            {
                // Path.GetExtension takes the extension from the last path segment of the URL
                // text; it is empty when that segment has none.
                string extName = Path.GetExtension(_viewModel.Product.VideoUrl);

                // AddExtension with DefaultExt ".MP4" adds that extension when the user types a
                // name without one.
                Microsoft.Win32.SaveFileDialog sfd = new Microsoft.Win32.SaveFileDialog()
                {
                    AddExtension = true,
                    DefaultExt = ".MP4"
                };
                if (sfd.ShowDialog() == true)
                {
                    // This wait state is set on the product business-layer object, not on the view
                    // model's IsWaiting used elsewhere.
                    _viewModel._productBLL.IsWait = true;
                    _viewModel._productBLL.WaitMessage = "下载视频";
                    // The URL's extension is appended to whatever file name the dialog returned.
                    string path = sfd.FileName + extName;
                    ThreadProxy.Execute(DownLoadVideo, path, DownloadVideoCallback);
                }
            }
            else
            {
                MessageBoxHelper.ShowMessage("未找到下载地址");
            }
        }

        void DownloadVideoCallback(ThreadProxyCallbackResult result)
        {
            // The business-layer wait state is cleared on both outcomes before any message is
            // shown.
            _viewModel._productBLL.IsWait = false;
            _viewModel._productBLL.WaitMessage = string.Empty;
            if (result.HasError)
            {
                MessageBoxHelper.ShowMessage(result.Error);
            }
            else
            {
                // The user is offered to open the file only when a non-empty path came back, which
                // means the download succeeded.
                if (!string.IsNullOrWhiteSpace(result.Result?.ToString()) && MessageBoxHelper.ConfirmYesNo("是否打开视频"))
                {
                    ProcessHelper.OpenFile(result.Result.ToString());
                }
            }
        }

        //点击删除
        private void Delete_Click(object sender, RoutedEventArgs e)
        {
            // Only the video URL and the thumbnail are cleared; VideoUploadId is left as it is.
            _viewModel.Product.VideoUrl = string.Empty;
            _viewModel.Product.ThumbnailUrl = string.Empty;
        }

        //点击本地上传
        public void LocalUpload(string path)
        {
            // The view model uploads from videoInfo. Whatever VideoUrl, ThumbnailUrl and
            // VideoUploadId videoInfo holds after the call is then copied onto the product, and
            // IsUpload is cleared.
            VideoInfo videoInfo = new VideoInfo();
            videoInfo.VideoUrl = path;
            _viewModel.UploadVideo(videoInfo);
            _viewModel.Product.VideoUrl = videoInfo.VideoUrl;
            _viewModel.Product.ThumbnailUrl = videoInfo.ThumbnailUrl;
            _viewModel.Product.VideoUploadId = videoInfo.VideoUploadId;
            IsUpload = false;
        }

        //点击网络上传
        private void NetworkToUpload_Click(object sender, RoutedEventArgs e)
        {
            // Hosts VideoManage inside a CommonWindow. Its sync and upload events go to SanycVideo
            // and UploadVideo while the dialog is open.
            CommonWindow commonWindow = new CommonWindow();
            VideoManage videoManage = new VideoManage(AppContext.CurrentShop, _viewModel.IsDelInvalidVideo);
            commonWindow.Content = videoManage;
            videoManage.SanycVideoEvent += SanycVideo;
            videoManage.UploadVideoEvent += UploadVideo;
            // On a true result, the videos entry chosen in the manager replaces the product's
            // video URL, thumbnail and upload id. A null entry leaves the product unchanged.
            if (commonWindow.ShowDialog() == true)
            {
                var infoObj = videoManage.videos;
                if (infoObj != null)
                {
                    _viewModel.Product.VideoUrl = infoObj.VideoUrl;
                    _viewModel.Product.ThumbnailUrl = infoObj.ThumbnailUrl;
                    _viewModel.Product.VideoUploadId = infoObj.VideoUploadId;
                }
            }
        }

        void SanycVideo(OnlineShop onlineShop)
        {
            // Answers VideoManage's sync event with a not-supported message and does nothing else.
            MessageBox.Show("暂时不支持同步视频");
        }

        /// <summary>
        /// 上传视频
        /// </summary>
        /// <param name="videoUrl"></param>
        /// <param name="videoId"></param>
        void UploadVideo(string videoUrl, int videoId)
        {
            // Forwards the manager's upload request, URL and id, to the view model.
            _viewModel.UploadVideo(videoUrl, videoId);
        }

        /// <summary>
        /// Background worker that replaces SizeChart with the path SaveImageFrom returns. The
        /// prefix is "SImg", then the image count plus one, then "_"; a product with five images
        /// gets "SImg6_". An empty size chart throws, so the callback reports it.
        /// </summary>
        void SizeChartAddWatermark(string urlDic, ShopeeProduct product, ImageWaterMark watermark)
        {
            if (!string.IsNullOrWhiteSpace(product.SizeChart))
            {
                product.SizeChart = _viewModel._productBLL.SaveImageFrom(product.SizeChart, "SImg" + (product.Images.Length + 1) + "_", urlDic, true, true, watermark, product.GetMinPrice());
            }
            else
            {
                throw new Exception("尺寸图片为空");
            }
        }

        //为规格图加上水印
        void VariationAttrAddWatermark(bool fist, string urlDic, ShopeeProduct product, ImageWaterMark watermark)
        {
            // Throws when no variation value in any attribute has a CustomImage; the callback
            // shows that as an error.
            if (product.VariationAttr?.Contains(s => s.Values.Contains(i => i?.CustomImage != null)) ?? false)
            {
                foreach (var item in product.VariationAttr)
                {
                    // Each value with a non-blank image gets a new ShopeeProImage around the
                    // watermarked file. The prefix uses the value's 1-based position, so values at
                    // the same index in different attributes share it, for example "VImg2_".
                    for (int j = 0; j < item.Values.Count(); j++)
                    {
                        if (item.Values[j].CustomImage != null && !string.IsNullOrWhiteSpace(item.Values[j].CustomImage.ImageUri))
                        {
                            item.Values[j].CustomImage = new ShopeeProImage(_viewModel._productBLL.SaveImageFrom(item.Values[j].CustomImage.ImageUri, "VImg" + (j + 1) + "_", urlDic, true, true, watermark, product.GetMinPrice()));
                            // With fist set, the method returns after the first image found across
                            // all attributes.
                            if (fist)
                            {
                                return;
                            }
                        }
                    }
                }
            }
            else
            {
                throw new Exception("规格图为空");
            }
        }

        //为产品 Images加上水印
        void BindingPictureControlAddWatermark(bool fist, string urlDic, ShopeeProduct product, ImageWaterMark watermark)
        {
            // Throws only when the slot list is null or empty. A list whose slots are all blank
            // does nothing and returns normally, so the callback reports success.
            if (product.BindingPictureControl != null && product.BindingPictureControl.Any())
            {
                // Keeps only slots with a non-blank URI. The slot objects are the product's own,
                // so the watermarked paths below are written into them in place.
                var imageArry = product.BindingPictureControl.Where(o => !string.IsNullOrWhiteSpace(o?.ImageUri)).ToArray();
                if (imageArry.IsEmptyAndGreaterThanZero())
                {
                    var imageSrcLength = imageArry.Length;
                    for (int j = 0; j < imageSrcLength; j++)
                    {
                        // The prefix counts position among non-blank slots: slots [a, "", b] give
                        // PImg1_ for a and PImg2_ for b.
                        imageArry[j].ImageUri = _viewModel._productBLL.SaveImageFrom(imageArry[j].ImageUri, "PImg" + (j + 1) + "_", urlDic, true, true, watermark, product.GetMinPrice());
                        if (fist)
                        {
                            // With fist set, only the first non-blank slot is watermarked.
                            break;
                        }
                    }
                }
            }
            else
            {
                throw new Exception("主图为空");
            }
        }

        #region 最新的图片以上编辑工具
        //产品多语种翻译
        private void TranslationAllImage_Click(object sender, RoutedEventArgs e)
        {
            // Tag "1" translates the main images; any other tag translates the first variation
            // attribute's images. Both paths upload the URIs in the background and open the
            // translate window over the uploaded URLs as English. The window's callback maps each
            // result back to the product's images.
            var hyperlink = sender as Hyperlink;
            if (hyperlink.Tag.ToString() == "1")
            {
                if (_viewModel.Product.BindingPictureControl.IsEmptyAndGreaterThanZero())
                {
                    _viewModel.ViewModelWaitMessage(true, "正在加载图片....");
                    ThreadProxy.Execute<Dictionary<string, string>>(() =>
                    {
                        var images = new List<string>();
                        foreach (var item in _viewModel.Product.BindingPictureControl)
                        {
                            if (!string.IsNullOrWhiteSpace(item.ImageUri))
                            {
                                images.Add(item.ImageUri);
                            }
                        }
                        if (images.IsEmptyAndGreaterThanZero())
                        {
                            // UploadImage returns a dictionary keyed by the original URI, with the
                            // uploaded URL as the value. The translation window sees only the
                            // values.
                            return ProductBLL.CreateInstance(_viewModel.CurrentShop).UploadImage(_viewModel.CurrentShop, images);
                        }
                        else
                        {
                            // Thrown inside the worker, so it reaches the callback as an error and
                            // is shown there.
                            throw new Exception("可操作的图片为空");
                        }
                    }, callbackMethod =>
                    {
                        _viewModel.ViewModelWaitMessage(false,"");
                        if (callbackMethod.HasError)
                        {
                            MessageBoxHelper.ShowMessage(callbackMethod.Error.Message);
                        }
                        else
                        {
                            var Images = callbackMethod.Result as Dictionary<string, string>;
                            // The window is created through the application dispatcher, so the UI
                            // work runs on the UI thread whatever thread the callback arrives on.
                            Application.Current.Dispatcher.Invoke(new Action(() => {
                                var w = new SelectTranslateImages(new Dictionary<LanguagesEnum, string[]> { { LanguagesEnum.en, Images.Values.Select(o => o).ToArray() } }, ShopType.MelroDex, data =>
                                {
                                    if (_viewModel.Product.Images.IsEmptyAndGreaterThanZero())
                                    {
                                        //当前产品
                                        List<ProductImageModel> imagesList = _viewModel.Product.BindingPictureControl.ToList();
                                        for (int i = 0; i < imagesList.Count; i++)
                                        {
                                            if (!string.IsNullOrWhiteSpace(imagesList[i].ImageUri))
                                            {
                                                //找到原图，
                                                if (!string.IsNullOrWhiteSpace(data.FirstOrDefault(o => o.InitialImagesUrl == Images[imagesList[i].ImageUri] && o.Type == ImagesDataType.Image)?.TranslatedImagesUrl))
                                                {
                                                    // A slot changes only when the window returned an
                                                    // Image-type result, with a non-blank translation,
                                                    // for that slot's uploaded URL; otherwise it keeps
                                                    // its original. The dictionary indexer throws if a
                                                    // slot's URI was not among those uploaded.
                                                    imagesList[i].ImageUri = data.FirstOrDefault(o => o.InitialImagesUrl == Images[imagesList[i].ImageUri] && o.Type == ImagesDataType.Image).TranslatedImagesUrl;
                                                }
                                            }
                                        }
                                    }
                                });
                                // The success message and AppContext.ReadData follow only a true
                                // dialog result.
                                if (w.ShowDialog() == true)
                                {
                                    MessageBoxHelper.ShowMessage("翻译完成");
                                    AppContext.ReadData();
                                }
                            }));
                        }
                    });
                }
                else
                {
                    MessageBoxHelper.ShowMessage("可操作的图片为空");
                }
            }
            else
            {
                // Collects the distinct non-blank CustomImage URIs from VariationAttr[0] only.
                var shopeePros = new List<string>();
                if (_viewModel.Product.VariationAttr[0].Values.IsEmptyAndGreaterThanZero())
                {
                    foreach (var values in _viewModel.Product.VariationAttr[0].Values)
                    {
                        if (!string.IsNullOrWhiteSpace(values.CustomImage?.ImageUri)&& !shopeePros.Contains(values.CustomImage?.ImageUri))
                        {
                            shopeePros.Add(values.CustomImage?.ImageUri);
                        }
                    }
                }
                if (shopeePros.IsEmptyAndGreaterThanZero())
                {
                    _viewModel.ViewModelWaitMessage(true, "正在加载图片....");
                    ThreadProxy.Execute<Dictionary<string, string>>(() =>
                    {
                        // Uploads the collected variation URIs; the result dictionary is keyed by
                        // original URI, as in the main-image path.
                        return ProductBLL.CreateInstance(_viewModel.CurrentShop).UploadImage(_viewModel.CurrentShop, shopeePros);
                    }, callbackMethod =>
                    {
                        _viewModel.ViewModelWaitMessage(false, "");
                        if (callbackMethod.HasError)
                        {
                            MessageBoxHelper.ShowMessage(callbackMethod.Error.Message);
                        }
                        else
                        {
                            var Images = callbackMethod.Result as Dictionary<string, string>;
                            Application.Current.Dispatcher.Invoke(new Action(()=> {
                                var window = new SelectTranslateImages(new Dictionary<LanguagesEnum, string[]> { { LanguagesEnum.en, Images.Values.Select(o => o).ToArray() } }, ShopType.MelroDex, data =>
                                {
                                    //当前产品；翻译规格图，要是没有翻译图片，就不换
                                    //修改图片
                                    foreach (var item in _viewModel.Product.VariationAttr[0].Values)
                                    {
                                        if (!string.IsNullOrWhiteSpace(item.CustomImage?.ImageUri))
                                        {
                                            if (!string.IsNullOrWhiteSpace(data.FirstOrDefault(o => o.InitialImagesUrl == Images[item.CustomImage?.ImageUri] && o.Type == ImagesDataType.Image)?.TranslatedImagesUrl))
                                            {
                                                // The translated URL becomes a new ShopeeProImage,
                                                // replacing the value's image object instead of
                                                // editing it.
                                                item.CustomImage = new ShopeeProImage(data.FirstOrDefault(o => o.InitialImagesUrl == Images[item.CustomImage?.ImageUri] && o.Type == ImagesDataType.Image).TranslatedImagesUrl);
                                            }
                                        }
                                    }
                                });
                                if (window.ShowDialog() == true)
                                {
                                    MessageBoxHelper.ShowMessage("翻译完成");
                                    AppContext.ReadData();
                                }
                            }));
                        }
                    });
                }
                else
                {
                    MessageBoxHelper.ShowMessage("可操作的图片为空");
                }
            }
        }

        //产品批量编辑图片
        private void CompileAllImage_Click(object sender, RoutedEventArgs e)
        {
            // Opens the batch editor over distinct non-blank URIs; IsImgHttp is false for every
            // entry. Tag "1" edits main-image slots and any other tag the first variation
            // attribute.
            var hyperlink = sender as Hyperlink;
            if (hyperlink.Tag.ToString() == "1")
            {
                // When the main slot list has no items, nothing happens and no message is shown.
                if (_viewModel.Product.BindingPictureControl.IsEmptyAndGreaterThanZero())
                {
                    var images = new List<EditImageInfoModel>();
                    var ImagesArr = _viewModel.Product.BindingPictureControl;
                    foreach (var item in ImagesArr)
                    {
                        var IsImgHttp = false;
                        // Contains with a predicate skips URIs already queued, so each distinct
                        // image is edited once.
                        if (!string.IsNullOrWhiteSpace(item?.ImageUri) && images.Contains(y => y.ImageUrl == item.ImageUri) == false)
                        {
                            images.Add(new EditImageInfoModel(item.ImageUri, IsImgHttp));
                        }
                    }
                    if (images.IsEmptyAndGreaterThanZero())
                    {
                        var BatchWindow = new BatchEditImage(images, true, null);
                        var result = BatchWindow.ShowDialog();
                        if (result == true)
                        {
                            var ImagesARR = _viewModel.Product.BindingPictureControl;
                            // ImgResult maps an original URI to its edited URI, and blank results
                            // are skipped. Each result goes to the first slot holding that URI, so
                            // a later slot with the same URI keeps the old one.
                            foreach (var UriResult in BatchWindow.ImgResult)
                            {
                                if (!string.IsNullOrWhiteSpace(UriResult.Value))
                                {
                                    var sp = ImagesARR.FirstOrDefault(s => s.ImageUri == UriResult.Key);
                                    var index = ImagesARR.IndexOf(sp);
                                    ImagesARR[index].ImageUri = UriResult.Value;
                                }
                            }
                        }
                    }
                    else
                    {
                        MessageBoxHelper.ShowMessage("可操作的图片为空");
                        return;
                    }
                }
            }
            else
            {
                var images = new List<EditImageInfoModel>();
                if (_viewModel.Product.VariationAttr[0].Values.IsEmptyAndGreaterThanZero())
                {
                    foreach (var item in _viewModel.Product.VariationAttr[0].Values)
                    {
                        var IsImgHttp = false;
                        if (!string.IsNullOrWhiteSpace(item.CustomImage?.ImageUri) && images.Contains(y => y.ImageUrl == item.CustomImage.ImageUri) == false)
                        {
                            images.Add(new EditImageInfoModel(item.CustomImage.ImageUri, IsImgHttp));
                        }
                    }
                }
                // The empty-image message appears only when no variation value had a usable URI.
                if (images.IsEmptyAndGreaterThanZero())
                {
                    var BatchWindow = new BatchEditImage(images, true, null);
                    var result = BatchWindow.ShowDialog();
                    if (result == true)
                    {
                        //修改图片
                        foreach (var item in _viewModel.Product.VariationAttr[0].Values)
                        {
                            if (!string.IsNullOrWhiteSpace(item.CustomImage?.ImageUri) && !string.IsNullOrWhiteSpace(BatchWindow.ImgResult[item.CustomImage.ImageUri]))
                            {
                                // Each non-empty variation image with a non-empty editor result is
                                // replaced with that result; this indexer throws if the editor left a URI
                                // out of ImgResult.
                                item.CustomImage = new ShopeeProImage(BatchWindow.ImgResult[item.CustomImage.ImageUri]);
                            }
                        }
                    }
                }
                else
                {
                    MessageBoxHelper.ShowMessage("可操作的图片为空");
                }
            }
        }

        //内容美化图片
        private void PrettyPicturesAllImage_Click(object sender, RoutedEventArgs e)
        {
            // Beautifies images through the PrettyPictures window. Tag "1" uploads the main images
            // through ProductImageItemsConvert; any other tag uploads distinct first-variation
            // URIs. Results are mapped back through the same original-to-uploaded dictionary as
            // translation.
            var hyperlink = sender as Hyperlink;
            if (hyperlink.Tag.ToString() == "1")
            {
                _viewModel.ViewModelWaitMessage(true, "");
                // ThreadProxy receives the worker, its two arguments (the slots and the shop) and
                // the callback.
                ThreadProxy.Execute(ProductImageItemsConvert, _viewModel.Product.BindingPictureControl, _viewModel.CurrentShop, new Action<ThreadProxyCallbackResult>((callbackMethod) =>
                {
                    _viewModel.ViewModelWaitMessage(false, "");
                    if (callbackMethod.HasError)
                    {
                        MessageBoxHelper.ShowMessage(callbackMethod.Error.Message);
                    }
                    else
                    {
                        var Images = callbackMethod.Result as Dictionary<string, string>;
                        // The window gets the uploaded URLs; its Data lists, per initial URL, a
                        // type and the replacement URL.
                        var PrettyPicturesWindow = new PrettyPictures(Images.Select(o => o.Value).ToArray());
                        if (PrettyPicturesWindow.ShowDialog() == true)
                        {
                            var data = PrettyPicturesWindow.Data;
                            if (_viewModel.Product.BindingPictureControl.IsEmptyAndGreaterThanZero())
                            {
                                //当前产品由浅复制组成，所以不存在加载美化图片保存数据，  美化图片数据没有跟产品数据互通。
                                List<ProductImageModel> imagesList = _viewModel.Product.BindingPictureControl.ToList();
                                for (int i = 0; i < imagesList.Count; i++)
                                {
                                    if (!string.IsNullOrWhiteSpace(imagesList[i].ImageUri))
                                    {
                                        //找到原图，
                                        if (!string.IsNullOrWhiteSpace(data.FirstOrDefault(o => o.InitialImagesUrl == Images[imagesList[i].ImageUri] && o.Type == ImagesDataType.Image)?.TranslatedImagesUrl))
                                        {
                                            // Matching works as in translation: a slot takes the
                                            // result whose InitialImagesUrl equals its uploaded
                                            // URL, with an Image type and a non-blank replacement.
                                            imagesList[i].ImageUri = data.FirstOrDefault(o => o.InitialImagesUrl == Images[imagesList[i].ImageUri] && o.Type == ImagesDataType.Image).TranslatedImagesUrl;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }));
            }
            else
            {
                var shopeePros = new List<string>();
                if (_viewModel.Product.VariationAttr[0].Values.IsEmptyAndGreaterThanZero())
                {
                    foreach (var values in _viewModel.Product.VariationAttr[0].Values)
                    {
                        // Each distinct non-blank URI is kept once, so a shared image is
                        // beautified once and applied to every value using it.
                        if (!string.IsNullOrWhiteSpace(values.CustomImage?.ImageUri) && !shopeePros.Contains(values.CustomImage?.ImageUri))
                        {
                            shopeePros.Add(values.CustomImage?.ImageUri);
                        }
                    }
                }
                if (shopeePros.IsEmptyAndGreaterThanZero())
                {
                    _viewModel.ViewModelWaitMessage(true, "");
                    // The upload method itself is passed as the worker, with the shop and the URI
                    // list as its arguments.
                    ThreadProxy.Execute(ProductBLL.CreateInstance(_viewModel.CurrentShop).UploadImage, _viewModel.CurrentShop, shopeePros, new Action<ThreadProxyCallbackResult>((callbackMethod) =>
                    {
                        _viewModel.ViewModelWaitMessage(false, "");
                        if (callbackMethod.HasError)
                        {
                            MessageBoxHelper.ShowMessage(callbackMethod.Error.Message);
                        }
                        else
                        {
                            var Images = callbackMethod.Result as Dictionary<string, string>;
                            var PrettyPicturesWindow = new PrettyPictures(Images.Select(o => o.Value).ToArray());
                            if (PrettyPicturesWindow.ShowDialog() == true)
                            {
                                var data = PrettyPicturesWindow.Data;
                                //修改图片
                                foreach (var item in _viewModel.Product.VariationAttr[0].Values)
                                {
                                    if (!string.IsNullOrWhiteSpace(item.CustomImage?.ImageUri))
                                    {
                                        if (!string.IsNullOrWhiteSpace(data.FirstOrDefault(o => o.InitialImagesUrl == Images[item.CustomImage?.ImageUri] && o.Type == ImagesDataType.Image)?.TranslatedImagesUrl))
                                        {
                                            // Every value whose image has a result gets a new
                                            // ShopeeProImage built from the beautified URL.
                                            item.CustomImage = new ShopeeProImage(data.FirstOrDefault(o => o.InitialImagesUrl == Images[item.CustomImage?.ImageUri] && o.Type == ImagesDataType.Image).TranslatedImagesUrl);
                                        }
                                    }
                                }
                            }
                        }
                    }));
                }
                else
                {
                    MessageBoxHelper.ShowMessage("可操作的图片为空");
                }
            }

        }

        /// <summary>
        /// 产品批量美化图片
        /// </summary>
        /// <param name="productImage"></param>
        /// <param name="CurrentShop"></param>
        private Dictionary<string, string> ProductImageItemsConvert(ProductImageModel[] productImage, OnlineShop CurrentShop)
        {
            // Throws when no slot has a non-blank URI. Otherwise Distinct collapses repeated URIs
            // so each image is uploaded once.
            if (productImage.Where(i => !string.IsNullOrWhiteSpace(i?.ImageUri)).IsEmptyAndGreaterThanZero())
            {
                return ProductBLL.CreateInstance(CurrentShop).UploadImage(_viewModel.CurrentShop, productImage.Select(o => o.ImageUri).Distinct().ToList());
            }
            else
            {
                throw new Exception("可美图的图片为空");
            }
        }
        #endregion
        private void Ok_Click(object sender, RoutedEventArgs e)
        {
            // The button's Tag must be a boxed long category id greater than zero; anything else
            // shows the invalid-category message.
            var tag = ((Button)sender).Tag;
            if (tag is long)
            {
                var categoryId = (long)tag;
                if (categoryId > 0)
                {
                    // When the capture mapping already has a record for this category, property
                    // values are remapped in the background. Otherwise only CategoryId is set on
                    // the product.
                    if (_viewModel.Product.CaptureMappingInfo.CategoryMapRecords.IsEmptyAndGreaterThanZero() && _viewModel.Product.CaptureMappingInfo.CategoryMapRecords.Contains(s => s.MapPlatformId == categoryId))
                    {
                        CategoryMapRecord selectCategory = _viewModel.Product.CaptureMappingInfo.CategoryMapRecords.FirstOrDefault(s => s.MapPlatformId == categoryId);
                        _viewModel.IsWaiting = true;
                        _viewModel.WaitMessage = "正在加载类目匹配记录，请稍后...";
                        ThreadProxy.Execute(() =>
                        {
                            MappingModel mappingModel = _viewModel.Product.CaptureMappingInfo;
                            // GetTargetProperties is assigned before GetPropertyValueMap, which
                            // receives the model carrying it; GetProperty supplies a category's
                            // attributes by id.
                            mappingModel.GetTargetProperties = GetProperty;
                            MappingManager.GetPropertyValueMap(mappingModel, selectCategory);
                            _viewModel.Product.CaptureMappingInfo = mappingModel;
                            // The remapped values are written into the product's attributes, then
                            // the currency is updated, in that order on the worker thread.
                            ProductImport.SetProductAttr(_viewModel.Product, mappingModel, _viewModel._productBLL);
                            _viewModel._productBLL.UpdateCurrency(_viewModel.Product);
                        }, result =>
                        {
                            _viewModel.IsWaiting = false;
                            _viewModel.WaitMessage = string.Empty;
                            if (result.HasError)
                            {
                                MessageBoxHelper.ShowMessage(result.Error);
                            }
                        });
                        // The mapped path returns here without assigning CategoryId in this
                        // method.
                        return;
                    }
                    _viewModel.Product.CategoryId = categoryId;
                    return;
                }
            }
            MessageBoxHelper.ShowMessage("请选择一个有效的类目");
        }

        private TargetPropertyInfo GetProperty(string categoryId)
        {

            // The category id arrives as a string; long.Parse throws on non-numeric text.
            // Attributes are fetched with the false flag and converted into the mapper's property
            // form.
            var attributeList = _viewModel.categoryBLL.GetAttrs(long.Parse(categoryId), false);
            return ProductImport.GetPropertyConvert(attributeList);
        }

        private void SelectCategory_Click(object sender, RoutedEventArgs e)
        {
            var hyperlink = ((Hyperlink)sender);
            // The Tag holds the category id as a boxed long and CommandParameter the
            // classification object. Both must be present for SelectedCategoryId to be set;
            // otherwise the click is ignored.
            var selectedCategoryId = hyperlink.Tag as long?;
            var productcCassification = hyperlink.CommandParameter as ProductcCassification;
            if (productcCassification != null && selectedCategoryId != null)
            {
                productcCassification.SelectedCategoryId = selectedCategoryId.Value;
            }
        }
    }
}
