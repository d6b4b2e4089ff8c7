/*
 * Backs a fixed row of product image slots, by default six, for editing the main images of the
 * product being chosen. Each slot's ValueChanged event leads to OnValuesChanged, which rebuilds
 * Values from the non-null slot values in slot order, raises ValuesChnaged and refreshes the
 * RemoveImage command. Static RelayCommand fields receive the view model as their parameter and
 * run the image actions: adding local, online or bank images, removing, dragging, watermarking,
 * GIF making, batch editing, white-background and translation. Several of these open a dialog or
 * hand work to ThreadProxy and finish in a callback. Many static callbacks write into the static
 * Products, so they act on whichever product a command stored there last.
 */
using JSON.GTA.Ali.Entity;
using JSON.GTA.Ali.ViewModels;
using JSON.GTA.API.Contract;
using JSON.GTA.BasicLibrary;
using JSON.GTA.BLL;
using JSON.GTA.Choice.BLL;
using JSON.GTA.Choice.Entity;
using JSON.GTA.Choice.ViewModel;
using JSON.GTA.Commands;
using JSON.GTA.ControlLibrary;
using JSON.GTA.ControlLibrary.MelroDex;
using JSON.GTA.ControlLibrary.Watermark;
using JSON.GTA.Entity;
using JSON.GTA.Logistics;
using JSON.GTA.Utilities;
using JSON.GTA.WatermarkTemplate;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows;

namespace JSON.GTA.Choice.ViewModel
{
    /// <summary>
    /// 商品图片类视图模型
    /// </summary>
    public class ProductImagesViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// 通知属性发生改变
        /// </summary>
        /// <param name="propertyName">发生改变的属性名</param>
        private void OnPropertyChanged(string propertyName)
        {
            // The event field is null while nothing is subscribed, so raising it without this
            // check would throw a NullReferenceException.
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// 属性发生改变事件
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// 商品图片数组
        /// </summary>
        private ProductImageItem[] _items;
        /// <summary>
        /// 图片条目数组
        /// </summary>
        public ProductImageItem[] Items
        {
            get
            {
                return this._items;
            }
            private set
            {
                // The comparison is by reference. Drag always assigns a newly built array, so a
                // reorder always raises the Items notification, even when the order is unchanged.
                if (this._items != value)
                {
                    this._items = value;
                    this.OnPropertyChanged("Items");
                }
            }
        }

        /// <summary>
        /// 源值
        /// </summary>
        private AliProductImage[] _sourceValues;
        /// <summary>
        /// 当前图片值
        /// </summary>
        private AliProductImage[] _values;
        /// <summary>
        /// 图片值
        /// </summary>
        public AliProductImage[] Values
        {
            get
            {
                return this._values;
            }
            set
            {
                // A different array reference refills the slots. The same array instance assigned
                // again is ignored, even if its contents have changed in the meantime.
                if (this._values != value)
                {
                    // Every slot is emptied first, so slots past the end of a shorter new array
                    // end up empty instead of keeping old images.
                    foreach (ProductImageItem item in this.Items)
                    {
                        item.Value = null;
                    }
                    // 设置图片值
                    if (value != null)
                    {
                        // Only as many images as there are slots are copied. For example, eight
                        // images into six slots fill slots 0 to 5, yet _sourceValues and _values
                        // below still hold all eight entries until OnValuesChanged rebuilds
                        // _values from the slots.
                        for (int i = Math.Min(value.Length, this.Items.Length), j = 0; j < i; j++)
                        {
                            this.Items[j].Value = value[j];
                        }
                    }
                    // 设置源值
                    this._sourceValues = value;
                    // 设置本地值
                    this.SetValuesByInterior(value);
                }
            }
        }
        private Dictionary<int, string> _qualityImage;
        /// <summary>
        /// Raises QualityImage only when a different dictionary reference is assigned. Changing the
        /// contents of the current dictionary raises nothing.
        /// </summary>
        public Dictionary<int, string> QualityImage
        {
            get { return _qualityImage; }
            set
            {
                if (_qualityImage != value)
                {
                    _qualityImage = value;
                    OnPropertyChanged("QualityImage");
                }
            }
        }

        /// <summary>
        /// 进度提示信息
        /// </summary>
        public Action<string> ProgressMessage;

        /// <summary>
        /// 是否显示进度条
        /// </summary>
        public Action<bool> IsShowProgressBar;

        /// <summary>
        /// 设置本地值
        /// </summary>
        /// <param name="value">设置的值</param>
        private void SetValuesByInterior(AliProductImage[] value)
        {
            // 设置图片值
            this._values = value;
            // 通知值发生改变
            this.OnPropertyChanged("Values");
            // 设置是否有图片值
            this.HasValues = value != null && value.Length > 0;
        }

        /// <summary>
        /// 当前鼠标所在的图片条目
        /// </summary>
        private double _isMouseOver;
        /// <summary>
        /// Raises IsMouseOver only when the stored double actually changes.
        /// </summary>
        public double IsMouseOver
        {
            get
            {
                return this._isMouseOver;
            }
            set
            {
                if (this._isMouseOver != value)
                {
                    this._isMouseOver = value;
                    this.OnPropertyChanged("IsMouseOver");
                }
            }
        }

        /// <summary>
        /// 设置是否有商品图片值
        /// </summary>
        private bool _hasValues;
        /// <summary>
        /// 是否有图片值
        /// </summary>
        public bool HasValues
        {
            get
            {
                return this._hasValues;
            }
            // Only SetValuesByInterior assigns this, so HasValues is true exactly when the last
            // array stored in _values is non-null and non-empty.
            private set
            {
                if (this._hasValues != value)
                {
                    this._hasValues = value;
                    this.OnPropertyChanged("HasValues");
                }
            }
        }

        /// <summary>
        /// 当前操作商品
        /// </summary>
        private ChoiceProductInfo _product;
        /// <summary>
        /// 当前操作商品
        /// </summary>
        public ChoiceProductInfo Product
        {
            get
            {
                return this._product;
            }
            set
            {
                if (this._product != value)
                {
                    this._product = value;
                    this.OnPropertyChanged("Product");
                }
            }
        }



        /// <summary>
        /// 获取所有非空图片
        /// </summary>
        /// <returns></returns>
        public IEnumerable<AliProductImage> GetValues()
        {
            // A lazy iterator that skips empty slots and keeps slot order. For slots [A, null, B,
            // null, null, null] it yields A then B. Because it is lazy, it reads Items at the
            // moment it is enumerated.
            foreach (ProductImageItem item in this.Items)
            {
                if (item.Value != null)
                {
                    yield return item.Value;
                }
            }
        }

        /// <summary>
        /// 当前选定的图片
        /// </summary>
        private ProductImageItem _selectedItem;
        /// <summary>
        ///  当前选定的图片
        /// </summary>
        public ProductImageItem SelectedItem
        {
            get
            {
                return this._selectedItem;
            }
            set
            {
                // Only an item that is currently in Items is accepted. Null or a foreign item is
                // silently ignored, so SelectedItem cannot be cleared through this setter.
                // RemoveImage is refreshed because its can-execute check depends on the selected
                // slot.
                if (this._selectedItem != value && this.Items.Contains(value))
                {
                    this._selectedItem = value;
                    this.OnPropertyChanged("SelectedItem");
                    // 通知命令改变状态
                    RemoveImage.OnCanExecuteChanged();
                }
            }
        }

        /// <summary>
        /// Captured once from AppContext.CurrentShop in the constructor. A later change of the
        /// application shop does not affect an existing view model.
        /// </summary>
        public OnlineShop CurrentShop
        {
            get;
            private set;
        }



        /// <summary>
        /// 使用指定的确认代理创建一个输入图片实体
        /// </summary>
        /// <param name="confirmDelegate">用于代替MessageBox.Show的输入图片实体</param>
        public ProductImagesViewModel(ConfirmDelegate confirmDelegate)
            : this(6, confirmDelegate)
        {
        }

        /// <summary>
        /// 使用指定的确认代理创建一个输入图片实体
        /// </summary>
        /// <param name="length">视图图片数量</param>
        /// <param name="confirmDelegate">用于代替MessageBox.Show的输入图片实体</param>
        public ProductImagesViewModel(sbyte length, ConfirmDelegate confirmDelegate)
        {
            // The confirm delegate is kept in _confirmDelegate. The constructor builds the slots
            // before selecting one, because the SelectedItem setter rejects any item that is not
            // in Items.
            this._confirmDelegate = confirmDelegate;
            this.CurrentShop = AppContext.CurrentShop;
            // The slot count is fixed here and never changes afterwards. Drag only reorders the
            // same items, and a negative length makes this array creation throw.
            this.Items = new ProductImageItem[length];
            // Each slot gets its own ProductImageItem, and its ValueChanged handler keeps Values
            // and the command states in step with edits made directly on that slot.
            for (int i = 0; i < length; i++)
            {
                this.Items[i] = new ProductImageItem();
                // 监听值改变
                this.Items[i].ValueChanged += new EventHandler(ProductImageItem_ValueChanged);
            }
            // With zero slots nothing can be selected, so SelectedItem stays null and RemoveImage
            // cannot run.
            if (length > 0)
            {
                this.SelectedItem = this.Items[0];
            }
            // The commands are static and shared by every instance, so a new view model asks bound
            // controls to re-query whether these commands can execute.
            SelectLocalImage.OnCanExecuteChanged();
            SelectOnlineImage.OnCanExecuteChanged();
            SelectOnlineBankImage.OnCanExecuteChanged();
            RemoveImage.OnCanExecuteChanged();
        }

        /// <summary>
        /// 属性图片来源
        /// </summary>
        public event EventHandler<SelectImageEventArgs> SelectImages;

        /// <summary>
        /// 用户选择图片
        /// </summary>
        /// <param name="type">关联编辑商品类型</param>
        private IEnumerable<string> OnSelectImages(SelectImageType type, ChoiceProductInfo product)
        {
            // Stores the product in the static Products, which GetProductImages reads when the
            // NewAddImages dialog asks for the product's current images.
            Products = product;
            // 图片来源不为空时处理
            if (this.SelectImages != null)
            {
                // Local selection is delegated to the SelectImages subscriber, which fills
                // e.Images or sets e.Cancel. Every other source opens the NewAddImages dialog
                // here. Both paths require at least one SelectImages subscriber, or null is
                // returned.
                if (type == SelectImageType.FromLocalImages)
                {
                    SelectImageEventArgs e = new SelectImageEventArgs(this.CurrentShop, type);
                    this.SelectImages(this, e);
                    if (e.Cancel)
                    {
                        return null;
                    }
                    return e.Images;
                }
                else
                {
                    // The dialog gets GetProductImages as a callback and returns its ImageUrls
                    // only when ShowDialog reports true. A cancelled dialog yields null, which
                    // AddImages treats as nothing chosen.
                    NewAddImages window = new NewAddImages(new Func<string[]>(GetProductImages), this.CurrentShop, 6, type, false);
                    if (window.ShowDialog() == true)
                    {
                        return window.ImageUrls;
                    }
                    return null;
                }
            }
            return null;
        }

        /// <summary>
        /// 确认代理，用于代替MessageBox.Show
        /// </summary>
        private ConfirmDelegate _confirmDelegate;
        
        /// <summary>
        /// 当图片条目值发生改变时
        /// </summary>
        /// <param name="sender">条目对象</param>
        /// <param name="e">参数</param>
        private void ProductImageItem_ValueChanged(object sender, EventArgs e)
        {
            this.OnValuesChanged();
        }

        /// <summary>
        /// One value shared by all instances. The dialog callbacks ImageConvert, ku and
        /// picturesOfWhiteKu have no view model parameter, so they read and replace Products.Images
        /// here.
        /// </summary>
        public static ChoiceProductInfo Products { get; set; }
        /// <summary>
        /// Static guard that allows only one "pretty pictures" run at a time across all view
        /// models. It is reset in the background callback whether that run succeeds or fails.
        /// </summary>
        private static bool IsPrettyPicturesImage = false;
        private static void PrettyPicturesImage_Executed(ProductImagesViewModel viewModel)
        {
            if (!IsPrettyPicturesImage)
            {
                IsPrettyPicturesImage = true;
                Products = viewModel.Product;
                // The images are first uploaded on a worker thread by ProductImageItemsConvert.
                // The callback receives the uploaded array and shows the PrettyPictures dialog
                // with the uploaded URIs.
                ThreadProxy.Execute(ProductImageItemsConvert, viewModel.Product.Images, viewModel.CurrentShop, delegate(ThreadProxyCallbackResult callbackMethod)
                {
                    IsPrettyPicturesImage = false;
                    if (callbackMethod.HasError)
                    {
                        MessageBoxHelper.ShowMessage(callbackMethod.Error.Message);
                    }
                    else
                    {
                        // The cast assumes a successful run returns an AliProductImage array,
                        // which ProductImageItemsConvert always does, though the array may be
                        // empty.
                        PrettyPictures window = new PrettyPictures((callbackMethod.Result as AliProductImage[]).Select(o => o.ImageUri).ToArray());
                        if (window.ShowDialog() == true)
                        {
                            // The uploaded images replace the product images before ImageConvert
                            // runs, because ImageConvert matches the dialog results against the
                            // URIs now held in Products.Images.
                            Products.Images = callbackMethod.Result as AliProductImage[];
                            ImageConvert(window.Data);
                        }
                    }
                }, viewModel);
            }
            else
            {
                MessageBoxHelper.ShowMessage("一键美图任务已经启动，请先处理完！");
            }
        }


        public static void ImageConvert(List<ImagesData> imagesDatas)
        {
            // Rewrites Products.Images in place by position. The list copy keeps the original
            // order and length, and only matched entries are swapped.
            if (Products.Images.IsEmptyAndGreaterThanZero())
            {
                List<AliProductImage> imagesList = Products.Images.ToList<AliProductImage>();
                for (int i = 0; i < imagesList.Count; i++)
                {
                    if (!string.IsNullOrWhiteSpace(imagesList[i].ImageUri))
                    {
                        // An image is replaced only by the first 海报图 entry whose InitialImagesUrl
                        // equals its URI and whose TranslatedImagesUrl is not blank. For example,
                        // with images [u1, u2] and one entry (u2 → t2), the result is [u1, t2].
                        if (!string.IsNullOrWhiteSpace(imagesDatas.FirstOrDefault(o => o.InitialImagesUrl == imagesList[i].ImageUri && o.Type == ImagesDataType.海报图)?.TranslatedImagesUrl))
                        {
                            imagesList[i] = AliProductImage.Create(imagesDatas.FirstOrDefault(o => o.InitialImagesUrl == imagesList[i].ImageUri && o.Type == ImagesDataType.海报图).TranslatedImagesUrl);
                        }
                    }
                }
                // Assigned as a new array, so the product sees a new Images reference rather than
                // a mutated one.
                Products.Images = imagesList.ToArray();
            }
        }

        /// <summary>
        /// 一次性店铺营销水印
        /// </summary>
        /// <param name="arg"></param>
        private static void FirstAddmarketingWatermark_Executed(ProductImagesViewModel arg)
        {
            // ProgressMessage and IsShowProgressBar are invoked without a null check, so the owner
            // must set both before this command runs.
            var select = new SelectMarketingWatermark(arg.CurrentShop);
            if (select.ShowDialog() == true)
            {
                arg.ProgressMessage("正在添加水印");
                arg.IsShowProgressBar(true);
                // The worker receives the product, the shop and the chosen template id as
                // arguments, and it returns the full image array with at most one entry changed.
                ThreadProxy.Execute((product, shop, id) =>
                {
                    ImageWaterMark waterMark = ImageWaterMark.EnsureInstance(shop);
                    WatermarkTemplateDatasBLL watermarkTemplateDatasBLL = WatermarkTemplateDatasBLL.EnsureInstance();

                    // The watermarked files are written under a per-product folder that
                    // ImageWaterMark derives from ProLocalId.
                    string imagePath = waterMark.GetProductImagePath(product.ProLocalId);

                    List<AliProductImage> imagesList = product.Images.ToList<AliProductImage>();
                    for (int i = 0; i < imagesList.Count(); i++)
                    {
                        if (!string.IsNullOrWhiteSpace(imagesList[i].ImageUri))
                        {
                            // The template is chosen by matching the Id picked in
                            // SelectMarketingWatermark. The file prefix uses the 1-based position,
                            // so slot 0 gives "PImg1_". The product's minimum price is passed
                            // along to SaveImage.
                            imagesList[i] = AliProductImage.Create(ImageWaterMark.SaveImage(imagesList[i].ImageUri, watermarkTemplateDatasBLL.WatermarlTemplatDatas.FirstOrDefault(o => o.Id == id), imagePath, "PImg" + (i + 1) + "_", product.GetMinPrice()));
                            // Stops after the first image that has a non-blank URI, so only that
                            // one image gets the marketing watermark. For example, with [blank, a,
                            // b] only a is changed.
                            break;
                        }
                    }
                    return imagesList.ToArray();
                }, arg.Product, arg.CurrentShop, select.Data.Id, delegate (ThreadProxyCallbackResult result)
                {
                    // Runs when the worker finishes, on success or failure, so the progress text
                    // and the bar are always reset before any result is shown.
                    arg.ProgressMessage("");//提示添加完成
                    arg.IsShowProgressBar(false);//隐藏添加水印进度条
                    if (result.HasError)
                    {
                        MessageBoxHelper.ShowMessage(result.Error.Message);
                    }
                    else
                    {
                        arg.Product.Images = result.Result as AliProductImage[];
                        MessageBoxHelper.ShowMessage("添加水印成功");
                    }
                });
            }
        }
        /// <summary>
        /// 主图添加水印
        /// </summary>
        /// <param name="viewModel"></param>
        private static void SpecifiedAddWatermark_Executed(ProductImagesViewModel viewModel)
        {
            // The default watermark setting is checked before the dialog opens. Without a setting,
            // the user gets a message and nothing else happens.
            JSON.GTA.ControlLibrary.WatermarkSetting.CheckIsSetting(viewModel.CurrentShop);
            if (ImageWaterMark.EnsureInstance(viewModel.CurrentShop).Setting == null)
            {
                MessageBoxHelper.ShowMessage("默认水印为空");
                return;
            }

            // Only the images the user ticks in MainFigureAddWatermark are passed to the worker as
            // dialog.Datas.
            if (viewModel.Product.Images.IsEmptyAndGreaterThanZero())
            {
                MainFigureAddWatermark dialog = new MainFigureAddWatermark(viewModel.Product.Images.Select(o => o.ImageUri).ToArray());
                if (dialog.ShowDialog() == true)
                {
                    viewModel.ProgressMessage("正在添加水印");
                    viewModel.IsShowProgressBar(true);//显示添加水印进度条
                    // The watermarking runs on a worker thread. The callback replaces
                    // Product.Images with the returned array only when there is no error.
                    ThreadProxy.Execute(SpecifiedAddWatermarkExecuted, viewModel.CurrentShop, viewModel.Product, dialog.Datas, delegate (ThreadProxyCallbackResult result)
                    {
                        viewModel.ProgressMessage("");//提示添加完成
                        viewModel.IsShowProgressBar(false);//隐藏添加水印进度条
                        if (result.HasError)
                        {
                            MessageBoxHelper.ShowMessage(result.Error.Message);
                        }
                        else
                        {
                            viewModel.Product.Images = result.Result as AliProductImage[];
                            MessageBoxHelper.ShowMessage("添加水印成功");
                        }
                    });
                }
            }
            else
            {
                MessageBoxHelper.ShowMessage("主图为空");
            }


        }

        private static AliProductImage[] SpecifiedAddWatermarkExecuted(OnlineShop shop, ChoiceProductInfo product, string[] images)
        {
            ImageWaterMark waterMark = ImageWaterMark.EnsureInstance(shop);
            string imagePath = waterMark.GetProductImagePath(product.ProLocalId);
            List<AliProductImage> imagesList = product.Images.ToList<AliProductImage>();
            for (int i = 0; i < imagesList.Count(); i++)
            {
                // Matching is by URI, so if two slots share one ticked URI, both are watermarked.
                // Blank URIs are never processed.
                if (images.Contains(imagesList[i].ImageUri) && !string.IsNullOrWhiteSpace(imagesList[i].ImageUri))
                {
                    // The file prefix follows the image's position in the list, not its position
                    // in the user's selection. For example, the third image gives "PImg3_".
                    imagesList[i] = AliProductImage.Create(waterMark.SaveImage(imagesList[i].ImageUri, waterMark, imagePath, "PImg" + (i + 1) + "_", product.GetMinPrice()));
                }
            }
            return imagesList.ToArray();
        }

        private static void SelectProductImage_Executed(ProductImagesViewModel param)
        {
            // Uses the same path as the other sources: OnSelectImages with FromKuaiDiImages opens
            // NewAddImages, and AddImages puts the returned URLs into empty slots.
            AddImages(param, param.OnSelectImages(SelectImageType.FromKuaiDiImages, param.Product));
        }

        /// <summary>
        /// 制作Gif图
        /// </summary>
        /// <param name="viewModel"></param>
        private static void CreateGifImage_Executed(ProductImagesViewModel viewModel)
        {
            // Products is set before the dialog so that the static state points at this view
            // model's product.
            Products = viewModel.Product;
            if (Products.Images.IsEmptyAndGreaterThanZero())
            {
                var gifimages = new CreateGifImage(Products.Images.Select(s => s.ImageUri).ToArray());
                if (gifimages.ShowDialog() == true)
                {
                    var images = new List<AliProductImage>(Products.Images);
                    // The GIF replaces only the first image, and the other images keep their
                    // positions.
                    images[0] = AliProductImage.Create(gifimages.GifImageUrl);
                    Products.Images = images.ToArray();
                }
            }
        }

        /// <summary>
        /// 制作水印批量编辑
        /// </summary>
        /// <param name="viewModel"></param>
        private static void BatchEditImages_Executed(ProductImagesViewModel viewModel)
        {
            Products = viewModel.Product;
            if (Products.Images.IsEmptyAndGreaterThanZero())
            {
                List<EditImageInfoModel> listtemp = new List<EditImageInfoModel>();
                foreach (var path in Products.Images)
                {
                    // Every image is offered to BatchEditImage with hasGoldSponsor set to false.
                    bool hasGoldSponsor = false;
                    listtemp.Add(new EditImageInfoModel(path.ImageUri, hasGoldSponsor));
                }
                BatchEditImage childWindow = new BatchEditImage(listtemp, false);
                if (childWindow.ShowDialog() == true)
                {
                    var images = new List<AliProductImage>(Products.Images);
                    // ImgResult maps an original URI to its edited URI. Blank results are skipped,
                    // so images the user left unedited stay as they were.
                    foreach (KeyValuePair<string, string> item in childWindow.ImgResult)
                    {
                        if (!string.IsNullOrWhiteSpace(item.Value))
                        {
                            // Only the first image with that URI is replaced. If two slots hold
                            // the same URI, the later one keeps the old image.
                            var oldAliProductImage = images.FirstOrDefault(s => s.ImageUri == item.Key);
                            int index = images.IndexOf(oldAliProductImage);
                            images[index] = AliProductImage.Create(item.Value);
                        }
                    }
                    Products.Images = images.ToArray();
                }

            }
        }

        /// <summary>
        /// 一键添加水印
        /// </summary>
        /// <param name="arg"></param>
        private static void FirstAddWatermark_Executed(ProductImagesViewModel arg)
        {
            // A one-click watermark limited to the first image (first = true). The callback
            // handling is the same as in AllAddWatermark.
            arg.ProgressMessage("正在添加水印");
            arg.IsShowProgressBar(true);//显示添加水印进度条
            ThreadProxy.Execute((shop, product, first) =>
            {
                return AddWatermarkProduct(shop, product, first);
            }, arg.CurrentShop, arg.Product, true, delegate (ThreadProxyCallbackResult result)
            {
                arg.ProgressMessage("");//提示添加完成
                arg.IsShowProgressBar(false);//隐藏添加水印进度条
                if (result.HasError)
                {
                    MessageBoxHelper.ShowMessage(result.Error.Message);
                }
                else
                {
                    arg.Product.Images = result.Result as AliProductImage[];
                    MessageBoxHelper.ShowMessage("添加水印成功");
                }
            });
        }
        /// <summary>
        /// 一键添加水印
        /// </summary>
        /// <param name="arg"></param>
        private static void AllAddWatermark_Executed(ProductImagesViewModel arg)
        {
            arg.ProgressMessage("正在添加水印");
            arg.IsShowProgressBar(true);//显示添加水印进度条
            // The same flow as FirstAddWatermark but with first = false, so AddWatermarkProduct
            // watermarks every image that has a non-blank URI.
            ThreadProxy.Execute((shop, product, first) =>
            {
                return AddWatermarkProduct(shop, product, first);
            }, arg.CurrentShop, arg.Product, false, delegate (ThreadProxyCallbackResult result)
            {
                arg.ProgressMessage("");//提示添加完成
                arg.IsShowProgressBar(false);//隐藏添加水印进度条
                if (result.HasError)
                {
                    MessageBoxHelper.ShowMessage(result.Error.Message);
                }
                else
                {
                    arg.Product.Images = result.Result as AliProductImage[];
                    MessageBoxHelper.ShowMessage("添加水印成功");
                }
            });
        }

        /// <summary>
        /// 添加水印
        /// </summary>
        /// <param name="shop"></param>
        /// <param name="product"></param>
        /// <param name="first"></param>
        /// <returns></returns>
        private static AliProductImage[] AddWatermarkProduct(OnlineShop shop, ChoiceProductInfo product, bool first)
        {
            // When the images fail this check, the original array is returned unchanged, and the
            // callback then reassigns the same array.
            if (product.Images.IsEmptyAndGreaterThanZero())
            {
                JSON.GTA.ControlLibrary.WatermarkSetting.CheckIsSetting(shop);
                if (ImageWaterMark.EnsureInstance(shop).Setting == null)
                {
                    // This runs on the worker thread, so the exception reaches the callback as
                    // result.Error, and the user sees this message there.
                    throw new Exception("默认水印模版为空");
                }
                ImageWaterMark waterMark = ImageWaterMark.EnsureInstance(shop);
                string imagePath = waterMark.GetProductImagePath(product.ProLocalId);
                int count = product.Images.Count();
                List<AliProductImage> imagesList = product.Images.ToList<AliProductImage>();
                // first limits the loop to index 0. Otherwise every position is visited, and slots
                // with blank URIs are skipped but kept.
                if (first)
                {
                    count = 1;
                }
                for (int i = 0; i < count; i++)
                {
                    if (!string.IsNullOrWhiteSpace(imagesList[i].ImageUri))
                    {
                        imagesList[i] = AliProductImage.Create(waterMark.SaveImage(imagesList[i].ImageUri, waterMark, imagePath, "PImg" + (i + 1) + "_", product.GetMinPrice()));
                    }
                }
                return imagesList.ToArray();
            }
            return product.Images;
        }


        /// <summary>
        /// 海外白库
        /// </summary>
        /// <param name="datas"></param>
        public static void picturesOfWhiteKu(List<global::GTA.AliTranslate.SdkModel.PicturesOfWhiteEntity> datas)
        {
            // Called by the SelectPicturesOfWhite dialog. It swaps an image for its OpaqueUrl only
            // when an entry matches the image URI, has a non-blank OpaqueUrl and has type 主图.
            if (Products.Images.IsEmptyAndGreaterThanZero())
            {
                List<AliProductImage> imagesList = Products.Images.ToList<AliProductImage>();
                for (int i = 0; i < imagesList.Count; i++)
                {
                    if (!string.IsNullOrWhiteSpace(imagesList[i].ImageUri))
                    {
                        var data = datas.FirstOrDefault(o => o.ImageUrl == imagesList[i].ImageUri);
                        if (data != null && !string.IsNullOrWhiteSpace(data.OpaqueUrl) && data.Type == global::GTA.AliTranslate.SdkModel.ImageTpye.主图)
                        {
                            imagesList[i] = AliProductImage.Create(data.OpaqueUrl);
                        }
                    }
                }
                Products.Images = imagesList.ToArray();
            }
        }

        private static void PicturesOfWhiteImage_Executed(ProductImagesViewModel viewModel)
        {
            Products = viewModel.Product;
            if (Products.Images.IsEmptyAndGreaterThanZero())
            {
                // picturesOfWhiteKu is handed to the dialog as its result callback, and it writes
                // into the static Products set just above.
                new SelectPicturesOfWhite(Products.Images.Select(o => o.ImageUri).ToArray(), picturesOfWhiteKu).ShowDialog();
            }
        }

        /// <summary>
        /// 翻译图片是否可运行
        /// </summary>
        /// <param name="arg"></param>
        /// <returns></returns>
        private static bool TranslationImage_CanExecuted(ProductImagesViewModel arg)
        {
            // Translation is offered only while a non-empty slot is selected.
            if (arg.SelectedItem != null && !arg.SelectedItem.HasEmpty)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 翻译异步代理
        /// </summary>
        /// <param name="viewModel"></param>
        private static bool Isexecute = false;
        /// <summary>
        /// Isexecute blocks a second translation until the whole chain has finished: upload, then
        /// ProductImageItemsConvertCallbackMethod, then AlitranslateAllImage, then CallbackMethod.
        /// </summary>
        private static void TranslationImage_Executed(ProductImagesViewModel viewModel)
        {
            if (!Isexecute)
            {
                Isexecute = true;
                Products = viewModel.Product;
                // The view model is passed as the tag so that the callback can start the next step
                // for the same product and shop.
                ThreadProxy.Execute(ProductImageItemsConvert, viewModel.Product.Images, viewModel.CurrentShop, new Action<ThreadProxyCallbackResult>(ProductImageItemsConvertCallbackMethod), viewModel);

            }
            else
            {
                MessageBoxHelper.ShowMessage("图片翻译任务已经启动，请先处理完！");
            }
        }

        /// <summary>
        /// 获取上传的图片集合
        /// </summary>
        /// <param name="productImage">所有的图片</param>
        /// <param name="CurrentShop"></param>
        /// <returns></returns>
        private static AliProductImage[] ProductImageItemsConvert(AliProductImage[] productImage, OnlineShop CurrentShop)
        {
            // Uploads each image in order through ChoiceImagesBLL.UploadTempImageForSdk and wraps
            // each returned address, giving one output entry per input image. It returns an empty
            // array when the input fails the emptiness check.
            var uploaded = new List<AliProductImage>();
            var choiceImagesBLL = new ChoiceImagesBLL(CurrentShop);
            if (productImage.IsEmptyAndGreaterThanZero())
            {
                foreach (var item in productImage)
                {
                    uploaded.Add(AliProductImage.Create(choiceImagesBLL.UploadTempImageForSdk(item.ImageUri, false, null)));
                }
            }
            return uploaded.ToArray();
        }

        private static void ProductImageItemsConvertCallbackMethod(ThreadProxyCallbackResult result)
        {
            // The flag is cleared first so that an error or an empty result leaves translation
            // available again. It is set back to true before the second background step starts.
            Isexecute = false;
            if (result.HasError)
            {
                MessageBoxHelper.ShowMessage(result.Error.Message);
            }
            else
            {
                var AliProductImages = result.Result as AliProductImage[];
                var productImagesViewModel = result.Tag as ProductImagesViewModel;
                if (AliProductImages.IsEmptyAndGreaterThanZero())
                {
                    // The uploaded copies replace the product images before translation, so the
                    // translation dialog and ku work on the uploaded URIs.
                    Products.Images = AliProductImages;
                    Isexecute = true;
                    // AlitranslateAllImage opens its dialog through the dispatcher, so this worker
                    // thread waits until the user closes it, and only then does CallbackMethod
                    // clear Isexecute.
                    ThreadProxy.Execute(AlitranslateAllImage, productImagesViewModel.Product, productImagesViewModel.CurrentShop, new Action<ThreadProxyCallbackResult>(CallbackMethod), result);
                }
                else
                {
                    MessageBoxHelper.ShowMessage("翻译的图片为空");
                }
            }
        }
        private static void CallbackMethod(ThreadProxyCallbackResult result)
        {
            // Ends the translation chain by clearing Isexecute. Only errors are reported here,
            // because success is reported inside AlitranslateAllImage.
            Isexecute = false;
            if (result.HasError)
            {
                MessageBoxHelper.ShowMessage(result.Error.Message);
            }
        }

        /// <summary>
        /// 单独图片翻译
        /// </summary>
        /// <param name="productImage"></param>
        public static string AlitranslateImage(ProductImageItem productImage, ChoiceProductInfo Product, OnlineShop CurrentShop)
        {
            if (productImage != null && productImage.Value != null)
            {
                // The result of ALiImages.Aliimage is what gets returned when the user does not
                // accept a translation in the dialog.
                var str = new ALiImages(CurrentShop).Aliimage(productImage.Value.ImageUri);
                var keyValuePairs = new Dictionary<LanguagesEnum, string[]>();
                keyValuePairs.Add(LanguagesEnum.English, new string[] { str });
                // Dispatcher.Invoke runs the dialog on the UI thread and blocks the caller until
                // it closes, so str is final by the time it is returned below.
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    var SelectTranslateImages = new SelectTranslateImages(keyValuePairs, ShopType.Ali, ku);
                    if (SelectTranslateImages.ShowDialog() == true)
                    {
                        // A translated 海报图 URL replaces str only when the first returned data item
                        // has a checked entry of that type with a non-blank URL.
                        if (!string.IsNullOrWhiteSpace(SelectTranslateImages.datas?.FirstOrDefault()?.SelectChecked?.FirstOrDefault(o => o.Type == ImagesDataType.海报图)?.TranslatedImagesUrl))
                        {
                            str = SelectTranslateImages.datas.FirstOrDefault().SelectChecked.FirstOrDefault(o => o.Type == ImagesDataType.海报图).TranslatedImagesUrl;
                        }
                    }
                }));
                // A null item, or an item without a value, shows a message and returns null
                // instead of an address.
                return str;
            }
            MessageBoxHelper.ShowMessage("所选的图片为空");
            return null;
        }

        public static void AlitranslateAllImage(ChoiceProductInfo Product, OnlineShop CurrentShop)
        {
            var images = new List<string>();
            // Null entries are skipped, so the list sent to the dialog can be shorter than
            // Product.Images.
            for (int i = 0; i < Product.Images.Length; i++)
            {
                if (Product.Images[i] != null)
                {
                    images.Add(Product.Images[i].ImageUri);
                }
            }
            var keyValuePairs = new Dictionary<LanguagesEnum, string[]>();
            keyValuePairs.Add(LanguagesEnum.English, images.ToArray());
            // ku is passed as the dialog callback and applies the translations to the static
            // Products. On acceptance, AppContext.ReadData is called after the completion message.
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                var SelectTranslateImages = new SelectTranslateImages(keyValuePairs, ShopType.Ali, ku);
                if (SelectTranslateImages.ShowDialog() == true)
                {
                    MessageBoxHelper.ShowMessage("翻译完成");
                    AppContext.ReadData();
                }

            }));
        }

        /// <summary>
        /// Same matching rule as ImageConvert: for each non-blank image URI, the first 海报图 entry
        /// with a non-blank TranslatedImagesUrl replaces it, and other images keep their positions.
        /// </summary>
        public static void ku(List<ImagesData> datas)
        {
            if (Products.Images.IsEmptyAndGreaterThanZero())
            {
                List<AliProductImage> imagesList = Products.Images.ToList<AliProductImage>();
                for (int i = 0; i < imagesList.Count; i++)
                {
                    if (!string.IsNullOrWhiteSpace(imagesList[i].ImageUri))
                    {
                        if (!string.IsNullOrWhiteSpace(datas.FirstOrDefault(o => o.InitialImagesUrl == imagesList[i].ImageUri && o.Type == ImagesDataType.海报图)?.TranslatedImagesUrl))
                        {
                            imagesList[i] = AliProductImage.Create(datas.FirstOrDefault(o => o.InitialImagesUrl == imagesList[i].ImageUri && o.Type == ImagesDataType.海报图).TranslatedImagesUrl);
                        }
                    }
                }
                Products.Images = imagesList.ToArray();
            }
        }


        /// <summary>
        /// Opens NewAddImages directly and does not raise SelectImages. It is bound to
        /// SelectLocalImageq.
        /// </summary>
        private static void SelectLocalImage_Executed1(ProductImagesViewModel param)
        {
            Products = param.Product;
            FunctionRecord.Current.Record(GtaFunctions.本地图片, null);
            var window = new NewAddImages(new Func<string[]>(param.GetProductImages), param.CurrentShop, 6, SelectImageType.FromLocalImages, false);
            if (window.ShowDialog() == true)
            {
                AddImages(param, window.ImageUrls);
            }
        }
        /// <summary>
        /// Local selection through the SelectImages event. Without a subscriber, OnSelectImages
        /// returns null and nothing is added.
        /// </summary>
        private static void SelectLocalImage_Executed(ProductImagesViewModel param)
        {
            Products = param.Product;
            FunctionRecord.Current.Record(GtaFunctions.本地图片, null);
            AddImages(param, param.OnSelectImages(SelectImageType.FromLocalImages, param.Product));
        }

        public string[] GetProductImages()
        {
            // Reads the static Products, not this instance's Product, so it reflects whichever
            // product was stored last.
            return Products.GetImages();
        }

        /// <summary>
        /// 添加图片
        /// </summary>
        /// <param name="viewModel">图片来源</param>
        /// <param name="images"></param>
        private static void AddImages(ProductImagesViewModel viewModel, IEnumerable<string> images)
        {
            // 判断是否选择了图片
            if (images != null)
            {
                // 添加选择的图片
                int startIndex = 0;
                // startIndex carries the last filled slot into the next search. For example, with
                // slots 0 and 1 full, three new images land in slots 2, 3 and 4. Once no slot is
                // free and slot 0 holds a value, the remaining images are dropped.
                foreach (string item in images)
                {
                    // Each image is made the selected item before its value is set, so the last
                    // placed image ends up selected.
                    ProductImageItem productImage = viewModel.SelectNextEnpty(ref startIndex);
                    if (productImage != null)
                    {
                        viewModel.SelectedItem = productImage;
                        viewModel.SelectedItem.Value = AliProductImage.Create(item);
                    }
                }
                // 添加图片后通知属性改变事件
                viewModel.OnValuesChanged();
            }
        }

        /// <summary>
        /// 选择下一个图片条目
        /// </summary>
        /// <param name="startIndex">搜索的起始索引值</param>
        /// <returns>找到的下一个图片条目</returns>
        private ProductImageItem SelectNextEnpty(ref int startIndex)
        {
            // 从指定的起始位置开始查找
            for (int i = startIndex; i < this.Items.Length; i++)
            {
                // Searches forward from startIndex and then wraps to the slots before it. The
                // index found is stored back so the next search resumes at that slot.
                if (this.Items[i].HasEmpty)
                {
                    startIndex = i;
                    return this.Items[i];
                }
            }
            // 从头开始查找起始位置之前的条目
            for (int j = 0; j < startIndex; j++)
            {
                if (this.Items[j].HasEmpty)
                {
                    startIndex = j;
                    return this.Items[j];
                }
            }
            // No slot reported HasEmpty. Slot 0 is still returned when its Value is null, and null
            // is returned otherwise, which tells AddImages to skip the image.
            startIndex = 0;
            if (this.Items[0].Value != null)
            {
                return null;
            }
            // 整个范围都未找到可用点，返回第一个条目
            return this.Items[0];
        }

        /// <summary>
        /// 选择在线图片
        /// </summary>
        /// <param name="param"></param>
        private static void SelectOnlineImage_Executed(ProductImagesViewModel param)
        {
            // Records the use of the online-image function and then adds the chosen online images
            // through the shared AddImages path.
            FunctionRecord.Current.Record(GtaFunctions.在线图片, null);
            AddImages(param, param.OnSelectImages(SelectImageType.FromOnlineImages, param.Product));
        }

        /// <summary>
        /// 选择图片银行图片
        /// </summary>
        /// <param name="param"></param>
        private static void SelectOnlineBankImage_Executed(ProductImagesViewModel param)
        {
            // Records the use of the image-bank function and then adds the chosen bank images
            // through the shared AddImages path.
            FunctionRecord.Current.Record(GtaFunctions.图片银行, null);
            AddImages(param, param.OnSelectImages(SelectImageType.FromImagesBank, param.Product));
        }

        private static void RemoveImage_Executed(ProductImagesViewModel param)
        {
            FunctionRecord.Current.Record(GtaFunctions.清除当前图片, null);
            // RemoveImage_CanExecuted only allows this when a non-empty slot is selected. Values
            // is then rebuilt so the cleared slot drops out.
            param.SelectedItem.Clear();
            param.OnValuesChanged();
        }

        private static bool RemoveImage_CanExecuted(ProductImagesViewModel param)
        {
            if (param.SelectedItem != null && !param.SelectedItem.HasEmpty)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// True as soon as any slot holds an image, so clearing everything is offered only when
        /// there is something to clear.
        /// </summary>
        private static bool RemoveAllImage_CanExecuted(ProductImagesViewModel arg)
        {
            foreach (ProductImageItem item in arg.Items)
            {
                if (!item.HasEmpty)
                {
                    return true;
                }
            }
            return false;
        }

        private static void RemoveAllImage_Executed(ProductImagesViewModel viewModel)
        {
            FunctionRecord.Current.Record(GtaFunctions.清除所有图片, null);
            // Nothing is cleared unless the user confirms in MessageBoxHelper.Confirm. Slots that
            // are already empty are left alone.
            bool confirm = MessageBoxHelper.Confirm("确定移除所有图片？");
            if (confirm)
            {
                foreach (ProductImageItem item in viewModel.Items)
                {
                    if (!item.HasEmpty)
                    {
                        item.Clear();
                    }
                }
            }

        }


        /// <summary>
        /// Clears the slot that holds the given item and rebuilds Values.
        /// </summary>
        public void RemoveAllImage_Executeds(ProductImagesViewModel obj, ProductImageItem item)
        {
            int pos = obj.Items.IndexOf(item);
            obj.Items[pos].Clear();
            obj.OnValuesChanged();
        }

        /// <summary>
        /// 图片值发生改变事件
        /// </summary>
        public event EventHandler ValuesChnaged;

        /// <summary>
        /// 通知图片值发生改变
        /// </summary>
        protected void OnValuesChanged()
        {
            // Rebuilds _values from the slots, so Values only ever holds non-null images in slot
            // order. This also updates HasValues and raises the Values notification.
            this.SetValuesByInterior(this.GetValues().ToArray());
            if (this.ValuesChnaged != null)
            {
                this.ValuesChnaged(this, new EventArgs());
            }
            // Clearing or filling a slot can change whether the selected slot is empty, so
            // RemoveImage is re-queried after every rebuild.
            RemoveImage.OnCanExecuteChanged();
        }

        /// <summary>
        /// 拖动图片条目到目标位置
        /// </summary>
        /// <param name="dragData">拖动的条目</param>
        /// <param name="targetData">目标条目</param>
        public void Drag(ProductImageItem dragData, ProductImageItem targetData)
        {
            if (dragData != targetData)
            {
                List<ProductImageItem> items = new List<ProductImageItem>(this.Items);
                // The target index is taken before dragData is removed, so the item lands after
                // the target when moved forward and before it when moved back. For example,
                // [A,B,C,D] with A dropped on C gives [B,C,A,D], and D dropped on B gives
                // [A,D,B,C].
                int index = items.IndexOf(targetData);
                if (index >= 0 && items.Remove(dragData))
                {
                    items.Insert(index, dragData);
                }
                // The rebuilt array is assigned even when nothing moved, and OnValuesChanged then
                // reorders Values to match the new slot order.
                this.Items = items.ToArray();
                this.OnValuesChanged();
            }
            // The dragged item is selected even when it was dropped on itself. If it is not in
            // Items, the SelectedItem setter ignores it.
            this.SelectedItem = dragData;
        }

        /// <summary>
        /// Static commands shared by every view model. The view model arrives as the command
        /// parameter, and a null second argument gives the command no can-execute check here.
        /// </summary>
        public static RelayCommand<ProductImagesViewModel> SelectLocalImage = new RelayCommand<ProductImagesViewModel>(SelectLocalImage_Executed, null);
        public static RelayCommand<ProductImagesViewModel> SelectLocalImageq = new RelayCommand<ProductImagesViewModel>(SelectLocalImage_Executed1, null);
        public static RelayCommand<ProductImagesViewModel> SelectOnlineImage = new RelayCommand<ProductImagesViewModel>(SelectOnlineImage_Executed, null);
        public static RelayCommand<ProductImagesViewModel> SelectOnlineBankImage = new RelayCommand<ProductImagesViewModel>(SelectOnlineBankImage_Executed, null);
        public static RelayCommand<ProductImagesViewModel> SelectProductImage = new RelayCommand<ProductImagesViewModel>(SelectProductImage_Executed, null);
        /// <summary>
        /// Only RemoveImage, RemoveAllImage and TranslationImage have can-execute checks, and
        /// RemoveImage is refreshed from the SelectedItem setter and from OnValuesChanged.
        /// </summary>
        public static RelayCommand<ProductImagesViewModel> RemoveImage = new RelayCommand<ProductImagesViewModel>(RemoveImage_Executed, RemoveImage_CanExecuted);
        public static RelayCommand<ProductImagesViewModel> RemoveAllImage = new RelayCommand<ProductImagesViewModel>(RemoveAllImage_Executed, RemoveAllImage_CanExecuted);
        public static RelayCommand<ProductImagesViewModel> TranslationImage = new RelayCommand<ProductImagesViewModel>(TranslationImage_Executed, TranslationImage_CanExecuted);
        public static RelayCommand<ProductImagesViewModel> PicturesOfWhiteImage = new RelayCommand<ProductImagesViewModel>(PicturesOfWhiteImage_Executed, null);
        public static RelayCommand<ProductImagesViewModel> PrettyPicturesImage = new RelayCommand<ProductImagesViewModel>(PrettyPicturesImage_Executed, null);
        public static RelayCommand<ProductImagesViewModel> CreateGifImage = new RelayCommand<ProductImagesViewModel>(CreateGifImage_Executed, null);
        public static RelayCommand<ProductImagesViewModel> BatchEditImages = new RelayCommand<ProductImagesViewModel>(BatchEditImages_Executed, null);
        public static RelayCommand<ProductImagesViewModel> FirstAddWatermark = new RelayCommand<ProductImagesViewModel>(FirstAddWatermark_Executed, null);
        public static RelayCommand<ProductImagesViewModel> AllAddWatermark = new RelayCommand<ProductImagesViewModel>(AllAddWatermark_Executed, null);
        public static RelayCommand<ProductImagesViewModel> SpecifiedAddWatermark = new RelayCommand<ProductImagesViewModel>(SpecifiedAddWatermark_Executed, null);
        public static RelayCommand<ProductImagesViewModel> FirstAddmarketingWatermark = new RelayCommand<ProductImagesViewModel>(FirstAddmarketingWatermark_Executed, null);
    }
}
