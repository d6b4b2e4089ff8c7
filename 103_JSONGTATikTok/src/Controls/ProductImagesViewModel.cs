/*
 * Holds a fixed row of image slots for a TikTok product editor and keeps a flat array of the
 * filled images in step with them. The constructor creates the slots once and wires each one's
 * ValueChanged event to OnValuesChanged, which rebuilds Values from the non-null slot values and
 * raises ValuesChnaged. Static RelayCommands receive the view model as their argument. The
 * image-picking commands pass file paths or URLs to AddImages, which fills empty slots starting at
 * the selected one. The image-processing commands set the shared static Products field and write
 * their dialog results back into Products.Images, and the background ones use static busy flags to
 * refuse a second start.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using JSON.GTA.Commands;
using JSON.GTA.TikTok.Entity;
using JSON.GTA.TikTok.Entity.Enum;
using System.Windows;
using JSON.GTA.ControlLibrary;
using JSON.GTA.ControlLibrary.Watermark;
using WatermarkSetting = JSON.GTA.ControlLibrary.WatermarkSetting;
using System.Windows.Input;
using Microsoft.Win32;
using JSON.GTA.Entity;
using JSON.GTA.API.Contract;
using JSON.GTA.ControlLibrary.MelroDex;
using JSON.GTA.Utilities;
using JSON.GTA.TikTok.BLL;
using JSON.GTA.BLL;
using GTA.AliTranslate.SdkModel;
using JSON.GTA.BasicLibrary;

namespace JSON.GTA.TikTok.Controls
{
    public class ProductImagesViewModel : System.ComponentModel.INotifyPropertyChanged
    {
        /// <summary>
        /// Raises PropertyChanged only when a handler is attached; the null check keeps calls with
        /// no subscribers from throwing.
        /// </summary>
        void OnPropertyChanged(String propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Set by the host view to show a status text; commands call it without a null check, so it
        /// must be assigned before any progress-reporting command runs.
        /// </summary>
        public Action<string> ProgressMessage;

        /// <summary>
        /// Host callback that shows or hides the progress bar; like ProgressMessage, it must be
        /// assigned before the translation or watermark commands run.
        /// </summary>
        public Action<bool> IsShowProgressBar;

        ProductImageItem[] _items;
        /// <summary>
        /// The setter is private; apart from the constructor, only Drag replaces the array, with a
        /// reordered copy, and a new array reference raises the change notification.
        /// </summary>
        public ProductImageItem[] Items
        {
            get
            {
                return _items;
            }
            private set
            {
                if (_items != value)
                {
                    _items = value;
                    OnPropertyChanged("Items");
                }
            }
        }

        /// <summary>
        /// Finds the next slot whose HasEmpty is true, scanning from startIndex to the end and then
        /// wrapping to the slots before it, and writes the found position back into startIndex so
        /// repeated calls continue from there. Example: with five slots, slots 1 and 3 empty and
        /// startIndex 2, slot 3 is returned and startIndex becomes 3. When no slot reports
        /// HasEmpty, startIndex is reset to 0, and slot 0 is returned only if its Value is null;
        /// otherwise the result is null.
        /// </summary>
        ProductImageItem SelectNextEnpty(ref int startIndex)
        {



            for (int i = startIndex; i < this.Items.Length; i++)
            {
                if (this.Items[i].HasEmpty)
                {
                    startIndex = i;
                    return this.Items[i];
                }
            }
            for (int i = 0; i < startIndex; i++)
            {
                if (this.Items[i].HasEmpty)
                {
                    startIndex = i;
                    return this.Items[i];
                }
            }

            startIndex = 0;

            if (this.Items[0].Value != null)
            {
                return null;
            }
            return this.Items[0];
        }

        /// <summary>
        /// Returns the chosen local file paths for Local, or the image URLs from the NewAddImages
        /// dialog (built with the current shop) for every other type. Returns null when either
        /// dialog is cancelled, which AddImages treats as nothing to add.
        /// </summary>
        public IEnumerable<string> OnSelectImages(SelectImageType type, TikTokProductInfo Product)
        {
            if (type == SelectImageType.Local)
            {
                var fileDialog = new Microsoft.Win32.OpenFileDialog();
                fileDialog.Filter = "图像文件(*.jpg;*.jpg;*.jpeg;*.gif;*.png)|*.jpg;*.jpeg;*.gif;*.png";
                fileDialog.CheckFileExists = true;
                fileDialog.CheckPathExists = true;
                fileDialog.ReadOnlyChecked = true;
                fileDialog.Multiselect = true;
                if (fileDialog.ShowDialog() == true)
                {
                    return fileDialog.FileNames;
                }
            }
            else
            {
                NewAddImages newAddImages = new NewAddImages(null, CurrentShop, 9, type, false);
                if (newAddImages.ShowDialog() == true)
                {
                    return newAddImages.ImageUrls;
                }
            }

            return null;
        }

        /// <summary>
        /// Clears the slot holding item, located by its position in obj.Items; item must belong to
        /// obj.Items for the lookup to find it.
        /// </summary>
        public void RemoveAllImage_Executeds(ProductImagesViewModel obj, ProductImageItem item)
        {
            int index = obj.Items.IndexOf(item);
            obj.Items[index].Clear();
        }

        /// <summary>
        /// Last array assigned through the Values setter, kept apart from _values, which
        /// OnValuesChanged overwrites whenever a slot changes.
        /// </summary>
        TikTokImageInfo[] _sourceValues;

        TikTokImageInfo[] _values;

        public TikTokImageInfo[] Values
        {
            get
            {
                return _values;
            }
            set
            {
                // Assigning the same array reference does nothing; any other array, including
                // null, first empties every slot.
                if (_values != value)
                {
                    foreach (var cell in this.Items)
                    {
                        cell.Value = null;
                    }

                    // Selection returns to the first slot, so a following AddImages starts filling
                    // from the front.
                    this.SelectedItem = this.Items.FirstOrDefault();

                    if (value != null)
                    {
                        // Copies only min(value.Length, Items.Length) entries; for example, 12
                        // images into 9 slots fill slots 0 to 8, and the last three appear in no
                        // slot.
                        for (int i = 0, length = Math.Min(value.Length, this.Items.Length); i < length; i++)
                        {
                            this.Items[i].Value = value[i];
                        }
                    }

                    _sourceValues = value;
                    // Stores the passed array itself as Values, so Values can hold more entries
                    // than there are slots until the next slot change rebuilds it.
                    SetValuesByInterior(value);
                }
            }
        }

        TikTokProductInfo _product;
        public TikTokProductInfo Product
        {
            get { return _product; }
            set
            {
                if (_product != value)
                {
                    _product = value;
                    OnPropertyChanged("Product");
                }
            }
        }

        //这个属性是UI界面使用的
        private bool  _isSelectOnlineBankImage;
        /// <summary>
        /// The shown code only ever sets this to true, in IsSelectOnlineBankImageConvert.
        /// </summary>
        public bool  IsSelectOnlineBankImage
        {
            get
            {
                return _isSelectOnlineBankImage;
            }
            set
            {
                
                if (_isSelectOnlineBankImage != value)
                {
                    _isSelectOnlineBankImage = value;
                    OnPropertyChanged("IsSelectOnlineBankImage");
                }
            }
        }

        /// <summary>
        /// The commands are static and shared by every instance; each handler receives the view
        /// model to act on as its argument.
        /// </summary>
        public static RelayCommand<ProductImagesViewModel> RemoveAllImage = new RelayCommand<ProductImagesViewModel>(RemoveAllImage_Executed);
        public static RelayCommand<ProductImagesViewModel> SelectOnlineImage = new RelayCommand<ProductImagesViewModel>(SelectOnlineImage_Executed);
        public static RelayCommand<ProductImagesViewModel> SelectProductImage = new RelayCommand<ProductImagesViewModel>(SelectProductImage_Executed);
        public static RelayCommand<ProductImagesViewModel> SelectLocalImage = new RelayCommand<ProductImagesViewModel>(SelectLocalImage_Executed);

        public static RelayCommand<ProductImagesViewModel> FirstAddWatermark = new RelayCommand<ProductImagesViewModel>(FirstAddWatermark_Executed);
        public static RelayCommand<ProductImagesViewModel> AllAddWatermark = new RelayCommand<ProductImagesViewModel>(AllAddWatermark_Executed);
        public static RelayCommand<ProductImagesViewModel> SpecifiedAddWatermark = new RelayCommand<ProductImagesViewModel>(SpecifiedAddWatermark_Executed);
        public static RelayCommand<ProductImagesViewModel> BatchEditImages = new RelayCommand<ProductImagesViewModel>(BatchEditImages_Executed);

        public static RelayCommand<ProductImagesViewModel> PicturesOfWhiteImage = new RelayCommand<ProductImagesViewModel>(PicturesOfWhiteImage_Executed);
        public static RelayCommand<ProductImagesViewModel> PrettyPicturesImage = new RelayCommand<ProductImagesViewModel>(PrettyPicturesImage_Executed);
        /// <summary>
        /// Only this command has a can-execute check, TranslationImage_CanExecuted.
        /// </summary>
        public static RelayCommand<ProductImagesViewModel> TranslationImage = new RelayCommand<ProductImagesViewModel>(TranslationImage_Executed, TranslationImage_CanExecuted);


        /// <summary>
        /// Fills empty slots with URLs picked from the product image source through the
        /// NewAddImages dialog.
        /// </summary>
        private static void SelectProductImage_Executed(ProductImagesViewModel viewModel)
        {
            AddImages(viewModel, viewModel.OnSelectImages(SelectImageType.ProductImage, viewModel.Product));
        }


        /// <summary>
        /// Product that the most recently started image-processing command works on. The callbacks
        /// ImageConvert, ku and picturesOfWhiteKu write their results into its Images, so starting
        /// another such command redirects where those results land.
        /// </summary>
        public static TikTokProductInfo Products { get; set; }

        //一键美图业务
        private static bool IsPrettyPicturesImage = false;
        /// <summary>
        /// Uploads the images that lack an Id through ProductImageItemsConvert via ThreadProxy,
        /// then, in the callback, shows the PrettyPictures dialog over the resulting URLs.
        /// IsPrettyPicturesImage is set before the start and cleared first thing in the callback,
        /// so a second click while the upload runs only shows a message.
        /// </summary>
        private static void PrettyPicturesImage_Executed(ProductImagesViewModel viewModel)
        {
            if (!IsPrettyPicturesImage)
            {
                IsPrettyPicturesImage = true;
                Products = viewModel.Product;
                ThreadProxy.Execute<TikTokImageInfo[], OnlineShop, TikTokImageInfo[] >(ProductImageItemsConvert, viewModel.Product.Images, viewModel.CurrentShop, (callbackMethod) =>
                {

                    IsPrettyPicturesImage = false;
                    if (callbackMethod.HasError)
                    {
                        MessageBoxHelper.ShowMessage(callbackMethod.Error.Message);
                    }
                    else
                    {
                        PrettyPictures prettyPictures = new PrettyPictures((callbackMethod.Result as TikTokImageInfo[]).Select(o => o.ImgUrl).ToArray());
                        if (prettyPictures.ShowDialog() == true)
                        {
                            // The uploaded images must be stored on the product before
                            // ImageConvert runs, because it matches the dialog's InitialImagesUrl
                            // values against Products.Images, which is the same product object set
                            // above.
                            viewModel.Product.Images = callbackMethod.Result as TikTokImageInfo[];
                            ImageConvert(prettyPictures.Data);
                        }
                    }
                }, viewModel);
            }
            else
            {
                MessageBoxHelper.ShowMessage("一键美图任务已经启动，请先处理完！");
            }
        }

        /// <summary>
        /// 多语言图片转换(原本的商品图片信息 转换为 本地服务器图片信息)
        /// </summary>
        /// <param name="imagesDatas"></param>
        public static void ImageConvert(List<ImagesData> imagesDatas)
        {
            // For each image with a non-blank URL, looks for the first ImagesData of type Image
            // whose InitialImagesUrl equals that URL. If that entry's TranslatedImagesUrl is
            // non-blank, it swaps in a new image created from the translated URL; images without
            // such a match stay as they are. The list is then written back as a new array, so
            // Images is reassigned even when nothing changed.
            if (Products.Images.IsEmptyAndGreaterThanZero())
            {
                List<TikTokImageInfo> imagesList = Products.Images.ToList();
                for (int i = 0; i < imagesList.Count; i++)
                {
                    if (!string.IsNullOrWhiteSpace(imagesList[i].ImgUrl))
                    {
                        if (!string.IsNullOrWhiteSpace(imagesDatas.FirstOrDefault(o => o.InitialImagesUrl == imagesList[i].ImgUrl && o.Type == ImagesDataType.Image)?.TranslatedImagesUrl))
                        {
                            imagesList[i] = TikTokImageInfo.Create(imagesDatas.FirstOrDefault(o => o.InitialImagesUrl == imagesList[i].ImgUrl && o.Type == ImagesDataType.Image).TranslatedImagesUrl);
                        }

                    }
                }

                Products.Images = imagesList.ToArray();
            }
        }


        /// <summary>
        /// Enables translation when a slot is selected and that slot's HasEmpty is false.
        /// </summary>
        static bool TranslationImage_CanExecuted(ProductImagesViewModel arg)
        {
            return arg.SelectedItem != null && !arg.SelectedItem.HasEmpty;
        }


        /// <summary>
        /// Busy flag shared by both translation stages. It is set when the upload starts, cleared
        /// in ProductImageItemsConvertCallbackMethod, set again while AlitranslateAllImage runs and
        /// cleared in CallbackMethod; while it is true, TranslationImage only shows a message.
        /// </summary>
        static bool Isexecute = false;

        /// <summary>
        /// 图片翻译
        /// </summary>
        /// <param name="viewModel"></param>
        private static void TranslationImage_Executed(ProductImagesViewModel viewModel)
        {
            // Starts the upload stage: shows progress, points Products at this product and runs
            // ProductImageItemsConvert through ThreadProxy. The view model is passed as the tag so
            // the callback can find it again.
            if (!Isexecute)
            {
                Isexecute = true;
                viewModel.ProgressMessage("正在加载图片....");
                viewModel.IsShowProgressBar(true);
                Products = viewModel.Product;
                ThreadProxy.Execute<TikTokImageInfo[], OnlineShop, TikTokImageInfo[] >(ProductImageItemsConvert, viewModel.Product.Images, viewModel.CurrentShop, ProductImageItemsConvertCallbackMethod, viewModel);
            }
            else
            {
                MessageBoxHelper.ShowMessage("图片翻译任务已经启动，请先处理完！");
            }
        }

        /// <summary>
        /// 把图片转换为 TikTokImageInfo[] 对象
        /// </summary>
        /// <param name="productImage">图片的 TikTokImageInfo[] </param>
        /// <returns></returns>
        private static TikTokImageInfo[] ProductImageItemsConvert(TikTokImageInfo[] productImage, OnlineShop CurrentShop)
        {
            // Builds a list that matches productImage index for index. An image with a non-blank
            // URL and a blank Id is uploaded through ProductBLL.UpLoadImg and replaced by a new
            // image carrying the returned URL and Id; every other image, blank-URL ones included,
            // is kept as is. newUrlArray and sourceUrls are shared by all uploads of one call. An
            // empty array is returned when the input fails the IsEmptyAndGreaterThanZero check.
            List<TikTokImageInfo> imgList = new List<TikTokImageInfo>();
            ProductBLL productBLL = ProductBLL.CreateInstance(CurrentShop);

            if (productImage.IsEmptyAndGreaterThanZero())
            {
                Dictionary<string, string> newUrlArray = new Dictionary<string, string>();
                List<string> sourceUrls = new List<string>();

                foreach (var Image in productImage)
                {
                    if (!string.IsNullOrWhiteSpace(Image.ImgUrl) && string.IsNullOrWhiteSpace(Image.Id))
                    {
                        ImgUploadResult result = productBLL.UpLoadImg(newUrlArray, TikTokImageType.Prodcut, Image.ImgUrl, false, sourceUrls);
                        TikTokImageInfo tikTokImageInfo = TikTokImageInfo.Create(result.ResultUrl);
                        tikTokImageInfo.Id = result.Id;
                        imgList.Add(tikTokImageInfo);
                    }
                    else
                    {
                        imgList.Add(Image);
                    }
                }

            }

            return imgList.ToArray();

        }

        /// <summary>
        /// Ends the upload stage: hides progress and clears Isexecute whether or not the upload
        /// failed. On success with a non-empty URL array, it stores the uploaded images on the
        /// product and starts AlitranslateAllImage through ThreadProxy, passing this callback's
        /// result as the tag. A null or empty result shows a message, and no translation starts.
        /// </summary>
        private static void ProductImageItemsConvertCallbackMethod(ThreadProxyCallbackResult result)
        {
            ProductImagesViewModel ProductImageModel = result.Tag as ProductImagesViewModel;
            ProductImageModel.ProgressMessage("");
            ProductImageModel.IsShowProgressBar(false);
            Isexecute = false;
            if (result.HasError)
            {
                MessageBoxHelper.ShowMessage(result.Error.Message);
            }
            else
            {
                var datas = (result.Result as TikTokImageInfo[])?.Select(o=>o.ImgUrl).ToArray();

                if (datas.IsEmptyAndGreaterThanZero())
                {
                    ProductImageModel.Product.Images = (result.Result as TikTokImageInfo[]);
                    // Set again right after the clear above, so the translation stage also blocks
                    // new starts until CallbackMethod runs.
                    Isexecute = true;
                    ThreadProxy.Execute<TikTokProductInfo, OnlineShop>(AlitranslateAllImage, ProductImageModel.Product, ProductImageModel.CurrentShop, CallbackMethod, result);
                }
                else
                {
                    MessageBoxHelper.ShowMessage("翻译的图片为空");
                }


            }
        }

        /// <summary>
        /// 阿里翻译 全部
        /// </summary>
        /// <param name="Product"></param>
        /// <param name="CurrentShop"></param>
        public static void AlitranslateAllImage(TikTokProductInfo Product, OnlineShop CurrentShop)
        {
            // Collects the non-blank image URLs and offers them, under English only, to the
            // SelectTranslateImages dialog, with ku as the handler that applies the translated
            // URLs to Products. The dialog is created through Dispatcher.Invoke, which runs it on
            // the UI thread and makes the calling thread wait until it closes. That wait delays
            // the reset of Isexecute until the dialog is gone.
            List<string> urlList = new List<string>();
            for (int i = 0; i < Product.Images.Length; i++)
            {
                if (!string.IsNullOrWhiteSpace(Product.Images[i].ImgUrl))
                    urlList.Add(Product.Images[i].ImgUrl);
            }

            Dictionary<LanguagesEnum, string[]> keyValuePairs = new Dictionary<LanguagesEnum, string[]>();
            keyValuePairs.Add(LanguagesEnum.English, urlList.ToArray());


            Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    SelectTranslateImages selectTranslateImages = new SelectTranslateImages(keyValuePairs, ShopType.TikTok, ku);
                    if (selectTranslateImages.ShowDialog() == true)
                    {
                        MessageBoxHelper.ShowMessage("翻译完成");
                        // Runs only when the dialog returns true, after the completion message.
                        AppContext.ReadData();
                    }
                }), new object[0]);
        }

        /// <summary>
        /// Applies translated URLs exactly as ImageConvert does: the first Image-type entry whose
        /// InitialImagesUrl equals an image's URL, if it has a non-blank TranslatedImagesUrl,
        /// replaces that image. Products must still be the product that started the translation.
        /// </summary>
        public static void ku(List<ImagesData> datas)
        {
            if (Products.Images.IsEmptyAndGreaterThanZero())
            {
                List<TikTokImageInfo> imagesList = Products.Images.ToList();
                for (int i = 0; i < imagesList.Count; i++)
                {
                    if (!string.IsNullOrWhiteSpace(imagesList[i].ImgUrl))
                    {
                        if (!string.IsNullOrWhiteSpace(datas.FirstOrDefault(o => o.InitialImagesUrl == imagesList[i].ImgUrl && o.Type == ImagesDataType.Image)?.TranslatedImagesUrl))
                        {
                            imagesList[i] = TikTokImageInfo.Create(datas.FirstOrDefault(o => o.InitialImagesUrl == imagesList[i].ImgUrl && o.Type == ImagesDataType.Image).TranslatedImagesUrl);
                        }

                    }
                }

                Products.Images = imagesList.ToArray();
            }
        }

        /// <summary>
        /// Final callback of the translation stage; it clears the busy flag whether or not the
        /// stage failed and reports only errors.
        /// </summary>
        private static void CallbackMethod(ThreadProxyCallbackResult result)
        {
            Isexecute = false;
            if (result.HasError)
            {
                MessageBoxHelper.ShowMessage(result.Error.Message);
            }
        }



        //矫正白底图
        private static void PicturesOfWhiteImage_Executed(ProductImagesViewModel viewModel)
        {
            // Opens SelectPicturesOfWhite over every product image URL, blank ones included, with
            // picturesOfWhiteKu writing results back to Products. Nothing opens when the images
            // fail the IsEmptyAndGreaterThanZero check.
            Products = viewModel.Product;
            if (Products.Images.IsEmptyAndGreaterThanZero())
            {
                SelectPicturesOfWhite selectPicturesOfWhite = new SelectPicturesOfWhite(Products.Images.Select(o => o.ImgUrl).ToArray(), picturesOfWhiteKu);
                selectPicturesOfWhite.ShowDialog();
            }
        }

        /// <summary>
        /// Replaces an image only when the first entry whose ImageUrl matches its URL has a
        /// non-blank OpaqueUrl and Type Master. The lookup matches on URL alone, so a non-Master
        /// entry listed first for a URL keeps that image unchanged even if a Master entry follows.
        /// </summary>
        public static void picturesOfWhiteKu(List<PicturesOfWhiteEntity> datas)
        {
            if (Products.Images.IsEmptyAndGreaterThanZero())
            {
                List<TikTokImageInfo> imagesList = Products.Images.ToList();
                for (int i = 0; i < imagesList.Count; i++)
                {
                    if (!string.IsNullOrWhiteSpace(imagesList[i].ImgUrl))
                    {
                        var matchedImage = datas.FirstOrDefault(o => o.ImageUrl == imagesList[i].ImgUrl);
                        if (matchedImage != null && !string.IsNullOrWhiteSpace(matchedImage.OpaqueUrl) && matchedImage.Type == ImageTpye.Master)
                        {
                            imagesList[i] = TikTokImageInfo.Create(matchedImage.OpaqueUrl);
                        }
                    }
                }

                Products.Images = imagesList.ToArray();
            }
        }

        /// <summary>
        /// 批量编辑图片
        /// </summary>
        /// <param name="viewModel"></param>
        private static void BatchEditImages_Executed(ProductImagesViewModel viewModel)
        {
            // Sends the non-blank image URLs to BatchEditImage and, on OK, maps each non-blank
            // result back to an image by URL. For each result, the first product image whose
            // ImgUrl equals the key is replaced, so when two images share a URL only the first is
            // updated. The replacement index comes from looking up the key among the current URLs,
            // so keys must be URLs that were sent.
            Products = viewModel.Product;
            if (Products.Images.IsEmptyAndGreaterThanZero())
            {
                List<EditImageInfoModel> imgResults = new List<EditImageInfoModel>();
                foreach (var item in Products.Images)
                {
                    if (!string.IsNullOrWhiteSpace(item.ImgUrl))
                    {
                        imgResults.Add(new EditImageInfoModel(item.ImgUrl, false));
                    }
                }
                BatchEditImage window = new BatchEditImage(imgResults, false, null);

                if (window.ShowDialog() == true)
                {
                    List<TikTokImageInfo> imagesList = new List<TikTokImageInfo>(Products.Images);
                    foreach (var item in window.ImgResult)
                    {

                        if (!string.IsNullOrWhiteSpace(item.Value))
                        {
                            TikTokImageInfo tikTokImageInfo = imagesList.FirstOrDefault(s => s.ImgUrl == item.Key);
                            int index = imagesList.IndexOf(tikTokImageInfo);
                            imagesList[index] = TikTokImageInfo.Create(item.Value);
                        }
                    }

                    Products.Images = imagesList.ToArray();
                }

            }
        }

        private static void FirstAddWatermark_Executed(ProductImagesViewModel viewModel)
        {

            // Shows the progress state only after IsSetting confirms that a watermark setting
            // exists and that some slot holds an image.
            if (IsSetting(viewModel))
            {
                viewModel.ProgressMessage("正在添加水印");
                viewModel.IsShowProgressBar(true);
            }

        }
        private static void AllAddWatermark_Executed(ProductImagesViewModel viewModel)
        {

            // Uses the same prerequisite check and progress display as FirstAddWatermark_Executed.
            if (IsSetting(viewModel))
            {
                viewModel.ProgressMessage("正在添加水印");
                viewModel.IsShowProgressBar(true);
            }
        }

        private static void SpecifiedAddWatermark_Executed(ProductImagesViewModel viewModel)
        {
            // Shows MainFigureAddWatermark over the URLs of filled slots, skipping slots with a
            // null value or a blank URL, and turns progress on only when that dialog returns true.
            if (IsSetting(viewModel))
            {
                MainFigureAddWatermark addWatermark = new MainFigureAddWatermark(viewModel.Items.Where(i => !string.IsNullOrWhiteSpace(i?.Value?.ImgUrl)).Select(o => o.Value.ImgUrl).ToArray());
                if (addWatermark.ShowDialog() == true)
                {
                    viewModel.ProgressMessage("正在添加水印");
                    viewModel.IsShowProgressBar(true);
                }
                    
            }
        }

        private static void AddWatermarkCallbackMethod(ThreadProxyCallbackResult result)
        {
            // Expects the tag to be the view model and the result a map from original URL to
            // watermarked URL. Progress is hidden before the error check, so it also goes away on
            // failure.
            ProductImagesViewModel ProductModel = result.Tag as ProductImagesViewModel;
            ProductModel.ProgressMessage("");
            ProductModel.IsShowProgressBar(false);
            if (result.HasError)
            {
                MessageBoxHelper.ShowMessage(result.Error.Message);
            }
            else
            {
                foreach (var item in (result.Result as Dictionary<string, string>))
                {
                    // Skips blank watermarked URLs and keys with no matching slot; the null-safe
                    // lookup here protects the second lookup below, which dereferences slot values
                    // without null checks.
                    if (!string.IsNullOrWhiteSpace(item.Value) && ProductModel.Items.FirstOrDefault(o => o?.Value?.ImgUrl == item.Key) != null)
                    {
                        ProductModel.Items.FirstOrDefault(o => o.Value.ImgUrl == item.Key).Value = TikTokImageInfo.Create(item.Value);
                    }
                }

                MessageBoxHelper.ShowMessage("添加水印成功");
            }

        }

        public static Dictionary<string, string> AddWatermarkImages(string[] Images, string path, string productIdentity, OnlineShop CurrentShop, double minPrice)
        {
            ImageWaterMark imageWaterMark = ImageWaterMark.EnsureInstance(CurrentShop);

            return new Dictionary<string, string>();
        }


        /// <summary>
        /// Taken from AppContext.CurrentShop in the constructor and used for uploads, dialogs and
        /// watermark settings; the private setter keeps it fixed for the instance.
        /// </summary>
        public OnlineShop CurrentShop { get; private set; }

        /// <summary>
        /// Runs WatermarkSetting.CheckIsSetting for the shop. It then shows a message and returns
        /// false when the shop's ImageWaterMark has no Setting, or when no slot holds an image with
        /// a non-blank URL.
        /// </summary>
        private static bool IsSetting(ProductImagesViewModel viewModel)
        {
            WatermarkSetting.CheckIsSetting(viewModel.CurrentShop, null);
            if (ImageWaterMark.EnsureInstance(viewModel.CurrentShop).Setting == null)
            {
                MessageBoxHelper.ShowMessage("默认水印为空");
                return false;
            }
            if (!viewModel.Items.Where(i => !string.IsNullOrWhiteSpace(i?.Value?.ImgUrl)).IsEmptyAndGreaterThanZero())
            {
                MessageBoxHelper.ShowMessage("主图为空");
                return false;
            }
            return true;
        }
        private static void SelectLocalImage_Executed(ProductImagesViewModel param)
        {
            // Records the feature use, then adds the chosen local file paths as images, starting
            // at the selected slot.
            FunctionRecord.Current.Record(GtaFunctions.Tiktok_Product_LocalImage, default(DateTime?));
            AddImages(param, param.OnSelectImages(SelectImageType.Local, param.Product));
        }

        private static void RemoveAllImage_Executed(ProductImagesViewModel viewModel)
        {
            // Records the feature use before the confirmation, so it is counted even if the user
            // declines.
            FunctionRecord.Current.Record(GtaFunctions.Tiktok_Product_RemoveAllImage, default(DateTime?));
            if (MessageBoxHelper.Confirm("确定移除所有图片？"))
            {
                foreach (var i in viewModel.Items)
                {
                    // Clears only the slots whose HasEmpty is false; the selection stays where it
                    // was.
                    if (!i.HasEmpty)
                    {
                        i.Clear();
                    }
                }
            }
        }



        private static void SelectOnlineImage_Executed(ProductImagesViewModel param)
        {
            // Records the feature use, then adds URLs picked from the online source.
            FunctionRecord.Current.Record(GtaFunctions.Tiktok_Product_OnlineImage, default(DateTime?));
            AddImages(param, param.OnSelectImages(SelectImageType.Online, param.Product));
        }

        /// <summary>
        /// Places each path or URL into an empty slot. startIndex starts at the selected slot (0
        /// when none), and SelectNextEnpty advances it with wrap-around, selecting each slot before
        /// filling it, so the last added image ends up selected. Example: with 9 slots, slot 4
        /// selected and slots 4 and 7 reporting HasEmpty, two images fill slot 4 and then slot 7,
        /// once slot 4 no longer reports HasEmpty. A null sequence from a cancelled dialog adds
        /// nothing.
        /// </summary>
        public static void AddImages(ProductImagesViewModel viewModel, IEnumerable<string> images)
        {
            if (images != null)
            {
                int startIndex = 0;
                if (viewModel.SelectedItem != null)
                {
                    // Finds the selected slot's index by reference; slots are distinct objects, so
                    // at most one index matches.
                    for (int i = 0; i < viewModel.Items.Length; i++)
                    {
                        if (viewModel.Items[i] == viewModel.SelectedItem)
                        {
                            startIndex = i;
                        }
                    }
                }
                foreach (var image in images)
                {
                    viewModel.SelectedItem = viewModel.SelectNextEnpty(ref startIndex);
                    viewModel.SelectedItem.Value = TikTokImageInfo.Create(image);
                }
            }
        }

        ProductImageItem _selectedItem;
        public ProductImageItem SelectedItem
        {
            get
            {
                return _selectedItem;
            }
            set
            {
                // Values not in Items, null included, are ignored, so the selection can only move
                // to a slot of the current array.
                if (_selectedItem != value && Items.Contains(value))
                {
                    _selectedItem = value;
                    OnPropertyChanged("SelectedItem");
                }
            }
        }

        /// <summary>
        /// 是否显示 OnlineBankImage 复选框
        /// </summary>
        public  void IsSelectOnlineBankImageConvert()
        {
           
                // Turns the checkbox on when any associated shop is a TikTok shop; nothing here
                // turns it off again.
                if (AppContext.AssociatedShops.FirstOrDefault(o => o.ShopType == ShopType.TikTok) != null)
                {
                    IsSelectOnlineBankImage = true;
                }
            
        }

        /// <summary>
        /// length is an sbyte, so there are at most 127 slots, and a negative length throws when
        /// the array is created. Each slot is wired to ProductImageItem_ValueChanged so edits in a
        /// slot rebuild Values, and the first slot starts selected.
        /// </summary>
        public ProductImagesViewModel(sbyte length)
        {
            CurrentShop = AppContext.CurrentShop;
            Items = new ProductImageItem[length];
            for (int i = 0; i < length; i++)
            {
                Items[i] = new ProductImageItem();
                Items[i].ValueChanged += ProductImageItem_ValueChanged;
            }
            if (length > 0)
            {
                SelectedItem = Items[0];
            }
            IsSelectOnlineBankImageConvert();
        }

        void ProductImageItem_ValueChanged(object sender, EventArgs e)
        {
            OnValuesChanged();
        }

        /// <summary>
        /// Lazily yields filled slot values in slot order, skipping empty slots; for example, slots
        /// [A, null, B] give [A, B].
        /// </summary>
        public IEnumerable<TikTokImageInfo> GetValues()
        {
            foreach (var i in Items)
            {
                if (i.Value != null)
                {
                    yield return i.Value;
                }
            }
        }

        /// <summary>
        /// Raised after Values is rebuilt by OnValuesChanged, from slot edits and from Drag; the
        /// Values setter itself calls only SetValuesByInterior and does not raise it.
        /// </summary>
        public event EventHandler ValuesChnaged;

        protected void OnValuesChanged()
        {
            this.SetValuesByInterior(this.GetValues().ToArray());
            if (this.ValuesChnaged != null)
            {
                this.ValuesChnaged(this, new EventArgs());
            }
        }

        /// <summary>
        /// Stores the array without touching the slots, unlike the public setter, so syncing Values
        /// from the slots cannot write back into them.
        /// </summary>
        private void SetValuesByInterior(TikTokImageInfo[] value)
        {
            _values = value;
            OnPropertyChanged("Values");
        }

        /// <summary>
        /// Moves dragData to the index targetData held before the move, by removing dragData and
        /// inserting it there. Example: for [A,B,C,D], dragging A onto C takes index 2 and gives
        /// [B,C,A,D], while dragging D onto B gives [A,D,B,C]. When the two differ, a new array is
        /// assigned even if either one is missing and the order stays the same.
        /// </summary>
        public void Drag(ProductImageItem dragData, ProductImageItem targetData)
        {
            if (dragData != targetData)
            {
                var list = new List<ProductImageItem>(this.Items);
                var index = list.IndexOf(targetData);
                if (index >= 0 && list.Remove(dragData))
                {
                    list.Insert(index, dragData);
                }
                this.Items = list.ToArray();
            }
            // Runs even when dragData equals targetData, so dropping a slot onto itself still
            // selects it and rebuilds Values in slot order.
            this.SelectedItem = dragData;
            this.OnValuesChanged();
        }
    }
}
