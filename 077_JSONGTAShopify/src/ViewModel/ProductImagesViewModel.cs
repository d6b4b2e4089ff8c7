/*
 * Backs an editable list of product images. Items holds one ProductImageItem per image, and Values
 * is the matching array that other code reads or replaces. Assigning Values rebuilds Items without
 * raising ValuesChnaged. The static add, remove, remove-all and drag actions change Items and then
 * call OnValuesChanged, which rebuilds Values from the non-empty items and raises ValuesChnaged.
 * Images to add are requested from the view through the SelectImages event. The translation
 * command runs two background stages, first uploading local files through Aliimage, then showing a
 * translation dialog whose results ku writes back, with the static Isexecute flag and Products
 * shared by every instance.
 */
using JSON.GTA.API.Contract;
using JSON.GTA.BasicLibrary;
using JSON.GTA.Commands;
using JSON.GTA.ControlLibrary;
using JSON.GTA.ControlLibrary.MelroDex;
using System;
using System.IO;
using JSON.GTA.Entity;
using JSON.GTA.Shopify.Entity;
using JSON.GTA.Utilities;
using System.Linq;
using System.Collections.Generic;
using System.ComponentModel;
using System.Collections.ObjectModel;
using System.Collections;
using System.Runtime.CompilerServices;
using System.Windows;
using JSON.GTA.BLL;
namespace JSON.GTA.Shopify.ViewModel
{
    public class ProductImagesViewModel : INotifyPropertyChanged
    {
        #region 私有实例
        /// <summary>
        /// Handlers live in this field behind explicit add/remove accessors on PropertyChanged, and
        /// the attribute keeps them out of serialization.
        /// </summary>
        [NonSerialized]
        private PropertyChangedEventHandler _propertyChanged;
        private ConfirmDelegate _confirmDelegate;
        private ObservableCollection<ProductImageItem> _items;
        /// <summary>
        /// Holds the last array stored by SetValuesByInterior. That is either the array assigned to
        /// Values or one rebuilt from Items by OnValuesChanged.
        /// </summary>
        private ShopifyImage[] _values;
        private ShopifyProduct _product;
        private ProductImageItem _selectedItem;
        private bool _hasValues;
        public event PropertyChangedEventHandler PropertyChanged
        {
            add { _propertyChanged += value; }
            remove { _propertyChanged -= value; }
        }
        protected virtual void OnPropertyChanged(String propertyName)
        {
            if (_propertyChanged != null)
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion
        /// <summary>
        /// 产品详情viewModel
        /// </summary>
        /// <param name="confirmDelegate"></param>
        public ProductImagesViewModel(ConfirmDelegate confirmDelegate)
        {
            this._confirmDelegate = confirmDelegate;

            // Captured once, because CurrentShop is set only here. It is passed with every
            // SelectImages request and with the translation job.
            this.CurrentShop = AppContext.CurrentShop;

            this.Items = new ObservableCollection<ProductImageItem>();

            // The three commands are static and shared by every view model, so each new instance
            // raises their can-execute notification.
            SelectLocalImage.OnCanExecuteChanged();

            SelectOnlineImage.OnCanExecuteChanged();

            RemoveImage.OnCanExecuteChanged();
        }
        /// <summary>
        /// 列表集合
        /// </summary>
        public ObservableCollection<ProductImageItem> Items
        {
            get { return this._items; }
            private set
            {
                if (this._items != value)
                {
                    this._items = value;
                    this.OnPropertyChanged("Items");
                }
            }
        }
        /// <summary>
        /// 集合
        /// </summary>
        public ShopifyImage[] Values
        {
            get { return this._values; }
            set
            {
                if (this._values != value)
                {
                    // Items is rebuilt in place rather than replaced, so views bound to the
                    // collection stay attached. One item is added per array entry, and a null
                    // entry becomes an empty slot.
                    this.Items.ClearForThread();

                    if (value != null)
                    {
                        foreach (var item in value)
                        {
                            this.Items.AddForThread(new ProductImageItem
                            {
                                Value = item
                            });
                        }
                    }

                    // When IsEmptyAndGreaterThanZero holds for the rebuilt Items, the first item
                    // is selected; otherwise the selection is cleared.
                    if (this.Items.IsEmptyAndGreaterThanZero())
                    {
                        this.SelectedItem = this.Items.FirstOrDefault();
                    }
                    else
                    {
                        this.SelectedItem = null;
                    }

                    // Stores the caller's array as given and updates HasValues. Unlike the user
                    // actions, this path does not raise ValuesChnaged.
                    this.SetValuesByInterior(value);
                }
            }
        }
        /// <summary>
        /// 产品详情
        /// </summary>
        public ShopifyProduct Product
        {
            get { return this._product; }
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
        /// 选取图片
        /// </summary>
        public ProductImageItem SelectedItem
        {
            get { return this._selectedItem; }
            set
            {
                if (this._selectedItem != value)
                {
                    // A new selection is accepted when it belongs to Items, or when
                    // IsEmptyAndGreaterThanZero is false for Items. Any other value is ignored
                    // without an error, so the old selection stays.
                    if (this.Items.Contains(value) ||
                        !this.Items.IsEmptyAndGreaterThanZero())
                    {
                        this._selectedItem = value;
                        this.OnPropertyChanged("SelectedItem");
                    }
                }
            }
        }

        public OnlineShop CurrentShop { get; private set; }

        /// <summary>
        /// 选取图片
        /// </summary>
        public event EventHandler<SelectImageEventArgs> SelectImages;
        /// <summary>
        /// 选取图片
        /// </summary>
        /// <param name="type"></param>
        private IEnumerable<string> OnSelectImages(SelectImageType type)
        {
            if (this.SelectImages != null)
            {
                // Handlers fill e.Images or set e.Cancel. Null is returned both when no handler is
                // attached and when the request is cancelled, and AddImages treats either as
                // nothing to add.
                var e = new SelectImageEventArgs(this.CurrentShop, type);

                this.SelectImages(this, e);

                if (e.Cancel)
                {
                    return null;
                }
                return e.Images;
            }
            return null;
        }
        /// <summary>
        /// 选取本地图片
        /// </summary>
        public static RelayCommand<ProductImagesViewModel> SelectLocalImage = new RelayCommand<ProductImagesViewModel>(SelectLocalImage_Executed, null);
        /// <summary>
        /// The command parameter is the view model to act on. The SelectImages handlers decide
        /// which local images are returned.
        /// </summary>
        private static void SelectLocalImage_Executed(ProductImagesViewModel param)
        {
            AddImages(param, param.OnSelectImages(SelectImageType.Local));
        }
        /// <summary>
        /// 添加图片
        /// </summary>
        /// <param name="images"></param>
        private static void AddImages(ProductImagesViewModel viewModel, IEnumerable<string> images)
        {
            if (images != null)
            {
                foreach (var item in images)
                {
                    // Duplicates are detected by ImageUrl against existing items. For example,
                    // when Items holds a.jpg and the handler returns a.jpg and b.jpg, only b.jpg
                    // is added.
                    if (!viewModel.Items.Contains(c => c.Value.ImageUrl == item))
                    {
                        viewModel.Items.AddForThread(new ProductImageItem
                        {
                            Value = new ShopifyImage(item)
                        });
                    }
                }

                // Selects the last item. That is the newest addition or, when every returned path
                // was a duplicate, the item already at the end.
                viewModel.SelectedItem = viewModel.Items.Last();

                // Values is rebuilt and ValuesChnaged is raised only when the handler returned a
                // list.
                viewModel.OnValuesChanged();
            }
        }
        /// <summary>
        /// 返回下一个空集合
        /// </summary>
        /// <param name="startIndex"></param>
        /// <returns></returns>
        private ProductImageItem SelectNextEnpty(ref int startIndex)
        {
            for (int i = startIndex; i < this.Items.Count; i++)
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
            return this.Items[0];
        }
        /// <summary>
        /// 选取线上图片
        /// </summary>
        public static RelayCommand<ProductImagesViewModel> SelectOnlineImage = new RelayCommand<ProductImagesViewModel>(SelectOnlineImage_Executed, null);
        private static void SelectOnlineImage_Executed(ProductImagesViewModel param)
        {
            AddImages(param, param.OnSelectImages(SelectImageType.Online));
        }

        /// <summary>
        /// 移除一张图片
        /// </summary>
        public static RelayCommand<ProductImagesViewModel> RemoveImage = new RelayCommand<ProductImagesViewModel>(RemoveImage_Executed, RemoveImage_CanExecuted);


        private static void RemoveImage_Executed(ProductImagesViewModel param)
        {
            // After the selected item is removed, the selection moves to the first remaining item,
            // not to a neighbour of the removed one.
            param.Items.Remove(param.SelectedItem);

            if (param.Items.Count() > 0)
            {
                param.SelectedItem = param.Items.First();
            }
            else
            {
                param.SelectedItem = null;
            }

            param.OnValuesChanged();
        }
        /// <summary>
        /// 是否可以执行
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        private static bool RemoveImage_CanExecuted(ProductImagesViewModel param)
        {
            // Only a selected slot that holds an image can be removed; an empty slot keeps the
            // command disabled.
            return param.SelectedItem != null && !param.SelectedItem.HasEmpty;
        }

        /// <summary>
        /// 移除所有图片
        /// </summary>
        public static RelayCommand<ProductImagesViewModel> RemoveAllImage = new RelayCommand<ProductImagesViewModel>(RemoveAllImage_Executed, RemoveAllImage_CanExecuted);
        private static bool RemoveAllImage_CanExecuted(ProductImagesViewModel arg)
        {
            // Returns true as soon as one item has a non-null Value. An empty list, or a list of
            // only empty slots, disables the command.
            foreach (var item in arg.Items)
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
            // Nothing changes unless the user confirms the prompt.
            if (MessageBoxHelper.Confirm("确定移除所有图片？"))
            {
                viewModel.Items.ClearForThread();
                if (viewModel.SelectedItem!=null)
                {
                    // The previously selected item's Value is also set to null, which raises its
                    // own "Value" change for any view still bound to it.
                    viewModel.SelectedItem.Clear();
                }
                viewModel.OnValuesChanged();
                
            }
        }

        /// <summary>
        /// Static, so one translation job at a time is allowed across all view models. It is true
        /// while either background stage runs, and each stage's callback resets it.
        /// </summary>
        private static bool Isexecute= false;
        /// <summary>
        /// 翻译图片
        /// </summary>
        public static RelayCommand<ProductImagesViewModel> TranslationImage = new RelayCommand<ProductImagesViewModel>(TranslationImage_Executed, TranslationImage_CanExecuted);
        private static bool TranslationImage_CanExecuted(ProductImagesViewModel arg)
        {
            return arg.SelectedItem != null && !arg.SelectedItem.HasEmpty;
        }

        /// <summary>
        /// Static holder for the product being translated. It is set when the command starts and
        /// read by the later stages and by ku, whose parameters carry no view model.
        /// </summary>
        public static ShopifyProduct Products { get; set; }

        private static void TranslationImage_Executed(ProductImagesViewModel viewModel)
        {
            if (!Isexecute)
            {
                Isexecute = true;
                // ProductId falls back to 0 when null. ThreadProxy runs ProductImageItemsConvert
                // with the images, shop and id, and ProductImageItemsConvertCallbackMethod reads
                // its result or error with this view model as the Tag.
                Products = viewModel.Product;
                ThreadProxy.Execute(ProductImageItemsConvert, viewModel.Product.Images, viewModel.CurrentShop, viewModel.Product.ProductId ?? 0, ProductImageItemsConvertCallbackMethod, viewModel);
            }
            else
            {
                MessageBoxHelper.ShowMessage("图片翻译任务已经启动，请先处理完！");
            }
        }

        private static ShopifyImage[] ProductImageItemsConvert(ShopifyImage[] productImage, OnlineShop CurrentShop, long productId)
        {
            List<ShopifyImage> Image = new List<ShopifyImage>();
            // When IsEmptyAndGreaterThanZero is false for the image array, the exception below
            // reaches the callback as an error message instead of a result.
            if (productImage.IsEmptyAndGreaterThanZero())
            {
                List<string> images = new List<string>();
                foreach (var ImageItems in productImage) 
                {
                    // Null entries and entries without a URL are dropped. Every other URL is
                    // copied into a new ShopifyImage.
                    if (ImageItems?.ImageUrl != null)
                    {
                        var Urlimage = ImageItems.ImageUrl;
                        // A URL without "http" is treated as a local path and replaced by
                        // Aliimage's result. For example, C:\pics\a.jpg becomes an OSS address
                        // when the upload succeeds and stays unchanged otherwise.
                        if (!Urlimage.Contains("http"))
                        {
                            Image.Add(ShopifyImage.Create(Aliimage(Urlimage)));
                        }
                        else
                        {
                            Image.Add(ShopifyImage.Create(Urlimage));
                        }
                    }
                }

                if (images.IsEmptyAndGreaterThanZero())
                {
                    MessageBoxHelper.ShowMessage(String.Join("\r\n", images));
                }
            }
            else
            {
                throw new Exception("翻译的图片为空");
            }
            return Image.ToArray();
        }

        public static string Aliimage(string str)
        {
            string _Urlimage = str;
            // The upload path is tried unless the string contains "https".
            if (_Urlimage?.Contains("http") != true || _Urlimage?.Contains("https") != true)
            {
                try
                {
                    if (!string.IsNullOrWhiteSpace(_Urlimage))
                    {
                        // new Uri throws for a relative path such as a.jpg, and the empty catch
                        // below then returns the input unchanged, as it does when reading or
                        // uploading the file throws.
                        var url = new Uri(_Urlimage);
                        var fileExtension = Path.GetExtension(_Urlimage);
                        // Only file URIs are uploaded; any other absolute URI is returned as
                        // given.
                        if (url.IsFile)
                        {
                            var fileDatas = File.ReadAllBytes(url.LocalPath);
                            // The stored object is named with a fresh GUID plus the original
                            // extension, e.g. "<guid>.png" for C:\x\y.png. On a true upload
                            // result, the URL is built from OssImageUrl, the bucket's numeric
                            // value and that name.
                            var guid = Guid.NewGuid().ToString() + fileExtension;
                            if (OSSFileBLL.UploadFileByOSS(fileDatas, guid ?? "", OssBucketName.product_images))
                            {
                                _Urlimage = string.Format(OSSFileBLL.OssImageUrl, (int)OssBucketName.product_images, guid);
                            }
                        }
                    }
                }
                catch (Exception)
                {
                }
            }
            // Returns the input unless an upload reported success.
            return _Urlimage;
        }

        private static void ProductImageItemsConvertCallbackMethod(ThreadProxyCallbackResult obj)
        {
            // The flag is reset first, so the error path also allows a new run.
            Isexecute = false;
            if (obj.HasError)
            {
                MessageBoxHelper.ShowMessage(obj.Error.Message);
                return;
            }
            var values = obj.Result as ShopifyImage[];
            var productImages = obj.Tag as ProductImagesViewModel;
            // The second stage starts only when IsEmptyAndGreaterThanZero holds for the converted
            // array. Otherwise the job ends here with the flag already cleared.
            if (values.IsEmptyAndGreaterThanZero())
            {
                // The converted images are written to the shared product, and then the flag is set
                // again for the second stage, which receives this result object as its Tag.
                Products.Images = values;
                Isexecute = true;
                ThreadProxy.Execute(AlitranslateAllImage, productImages.Product,
                    productImages.CurrentShop, CallbackMethod, obj);
            }
        }

        private static void CallbackMethod(ThreadProxyCallbackResult result)
        {
            // Ends the second stage by clearing the guard and reporting any error. Success needs
            // nothing here, because AlitranslateAllImage handles it after the dialog.
            Isexecute = false;
            if (result.HasError)
            {
                MessageBoxHelper.ShowMessage(result.Error.Message);

                return;
            }
        }

        public static void AlitranslateAllImage(ShopifyProduct Product, OnlineShop CurrentShop)
        {
            List<string> Images = new List<string>();
            // Every non-null image URL is passed through Aliimage again, so a URL that is still
            // local after the first stage gets another upload attempt. The collected list is
            // offered to the dialog under the zh key.
            for (int i = 0; i < Product.Images.Length; i++)
            {
                if (Product.Images[i] != null)
                {
                    Images.Add(Aliimage(Product.Images[i].ImageUrl));
                }
            }


            #region   使用翻译API翻译图片
            Dictionary<LanguagesEnum, string[]> images = new Dictionary<LanguagesEnum, string[]>();
            images.Add(LanguagesEnum.zh, Images.ToArray());
            // Dispatcher.Invoke runs the dialog on the application's dispatcher thread and blocks
            // this method until the dialog closes. The dialog receives ku, whose list of
            // ImagesData is mapped back onto the shared product's images.
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                bool result = new SelectTranslateImages(images, ShopType.Shopify, ku).ShowDialog() == true;

                if (result)
                {
                    MessageBoxHelper.ShowMessage("翻译完成");
                    // On a true dialog result the user is told and AppContext.ReadData is called;
                    // a false or null result does neither.
                    AppContext.ReadData();
                }
            }));
            #endregion

        }
        public static void ku (List<ImagesData> datas)
        {
            if (Products.Images.IsEmptyAndGreaterThanZero())
            {
                // Works on a list copy of the shared product's images and replaces the whole array
                // at the end.
                List<ShopifyImage> Images = Products.Images.ToList();
                for (int i = 0; i < Images.Count; i++)
                {
                    if (!string.IsNullOrWhiteSpace(Images[i].ImageUrl))
                    {
                        // Uses the first entry of type Images whose InitialImagesUrl equals the
                        // image URL, and only when that entry's TranslatedImagesUrl is non-blank.
                        // For example, an entry mapping a.jpg to a_en.jpg replaces a.jpg, while an
                        // image with no match keeps its URL.
                        if (!string.IsNullOrWhiteSpace( datas.FirstOrDefault(o => o.InitialImagesUrl == Images[i].ImageUrl && o.Type == ImagesDataType.Images)?.TranslatedImagesUrl))
                        {
                            Images[i] = ShopifyImage.Create(datas.FirstOrDefault(o => o.InitialImagesUrl == Images[i].ImageUrl && o.Type == ImagesDataType.Images).TranslatedImagesUrl);
                        }
                    }
                }
                Products.Images = Images.ToArray();
            }
        }


        #region 图片信息   

        /// <summary>
        /// 值更改事件
        /// </summary>
        public event EventHandler ValuesChnaged;
        /// <summary>
        /// 值更改触发
        /// </summary>
        protected void OnValuesChanged()
        {
            // Values is rebuilt from the non-empty items in list order, so empty slots never reach
            // it. ValuesChnaged listeners then run, and RemoveImage is told to re-evaluate.
            this.SetValuesByInterior(this.GetValues().ToArray());

            if (this.ValuesChnaged != null)
            {
                this.ValuesChnaged(this, new EventArgs());
            }
            RemoveImage.OnCanExecuteChanged();
        }

        /// <summary>
        /// 获取不为空的图片
        /// </summary>
        /// <returns></returns>
        public IEnumerable<ShopifyImage> GetValues()
        {
            // Lazy, so Items is read only as the caller enumerates and the result reflects Items
            // at that time.
            foreach (var item in this.Items)
            {
                if (item.Value != null)
                {
                    yield return item.Value;
                }
            }
        }
        /// <summary>
        /// 值数组
        /// </summary>
        /// <param name="value"></param>
        private void SetValuesByInterior(ShopifyImage[] value)
        {
            this._values = value;
            this.OnPropertyChanged("Values");

            // HasValues is false both for null and for a zero-length array.
            this.HasValues = value != null && value.Length > 0;

            // Fills a missing selection with the first item, or keeps null when Items is empty.
            if (this.SelectedItem == null)
            {
                this.SelectedItem = this.Items.FirstOrDefault();
            }
        }
        /// <summary>
        /// 值集合不为空
        /// </summary>
        public bool HasValues
        {
            get { return this._hasValues; }
            private set
            {
                if (this._hasValues != value)
                {
                    this._hasValues = value;
                    this.OnPropertyChanged("HasValues");
                }
            }
        }

        public void Drag(ProductImageItem dragData, ProductImageItem targetData)
        {
            if (dragData != targetData)
            {
                // Example: with A, B, C, dragging A onto C finds index 2, removing A leaves B, C,
                // and inserting at 2 gives B, C, A. Dragging C onto A gives C, A, B.
                var targetIndex = this.Items.IndexOf(targetData);

                // When the target is not in Items nothing moves, but OnValuesChanged still runs.
                if (targetIndex >= 0)
                {
                    if (this.Items.Remove(dragData))
                    {
                        this.Items.Insert(targetIndex, dragData);
                    }
                }

                this.OnValuesChanged();
            }

            // Runs even when an item is dropped on itself, so a drag also selects the dragged
            // item, subject to the SelectedItem setter's rules.
            this.SelectedItem = dragData;
        }
        #endregion
    }
}
