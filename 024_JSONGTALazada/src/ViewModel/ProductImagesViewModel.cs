/*
 * Holds a fixed number of product image slots (`ProductImageItem`) for a `LazadaProduct`, exposes
 * them as `Items`, and exposes the non-empty slot images as `Values`. Static `RelayCommand`s take
 * the view model as their parameter. They fill slots from local, online or online-bank pickers,
 * clear slots, and add watermarks through `ThreadProxy` with `AddWatermarkCallbackMethod` writing
 * results back. They also run batch translate, beautify and edit flows on `Product.Images`. Each
 * slot's `ValueChanged` goes through `OnValuesChanged`, which rebuilds `_values` and raises both
 * `Values` `PropertyChanged` and `ValuesChnaged`. The translate, edit and beautify commands store
 * the product in the static `Products` field, which `ImageConvert` later reads, so `ImageConvert`
 * acts on whichever product a command stored last.
 */
using JSON.GTA.API.Contract;
using JSON.GTA.BasicLibrary;
using JSON.GTA.BLL;
using JSON.GTA.Commands;
using JSON.GTA.ControlLibrary;
using JSON.GTA.ControlLibrary.MelroDex;
using JSON.GTA.ControlLibrary.Watermark;
using WatermarkSetting = JSON.GTA.ControlLibrary.WatermarkSetting;
using JSON.GTA.Entity;
using JSON.GTA.Lazada.BLL;
using JSON.GTA.Lazada.Entity;
using JSON.GTA.Utilities;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace JSON.GTA.Lazada.ViewModel
{
    /// <summary>
    /// 产品图片集合视图模型
    /// </summary>
    public class ProductImagesViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// Slot array created once in the constructor with a fixed length; only `Drag` replaces it,
        /// with a reordered copy of the same slots.
        /// </summary>
        private ProductImageItem[] _items;
        private LazadaProImage[] _sourceValues;
        /// <summary>
        /// Compacted image list returned by `Values`, normally rebuilt from the slots by
        /// `OnValuesChanged` and `SetValuesByInterior`.
        /// </summary>
        private LazadaProImage[] _values;
        private LazadaProduct _product;
        private bool _isSelectOnlineBankImage;
        private ProductImageItem _selectedItem;
        /// <summary>
        /// The watermark, translate and beautify commands invoke `ProgressMessage` and
        /// `IsShowProgressBar` without a null check, so the host must assign both before those
        /// commands run.
        /// </summary>
        public Action<string> ProgressMessage;
        public Action<bool> IsShowProgressBar;
        /// <summary>
        /// Static, so it is shared by every instance; set by the translate, edit and beautify
        /// commands and read by `ImageConvert`.
        /// </summary>
        private static LazadaProduct Products;

        /// <summary>
        /// 属性已更改通知
        /// </summary>
        /// <param name="propertyName">属性名称</param>
        private void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// 属性更改时发生
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// 根据图片选择类型选择图片
        /// </summary>
        /// <param name="type">图片选择类型</param>
        /// <returns>返回选择图片列表</returns>
        private IEnumerable<string> OnSelectImages(SelectImageType type)
        {
            // Returns null when the dialog is cancelled, when the online-bank picker returns
            // false, or when the type matches none of the three branches.
            if (type == SelectImageType.Online)
            {
                SelectLocalOrNetworkImage local = new SelectLocalOrNetworkImage();
                if (local.ShowDialog() == true)
                    return local.Value;
            }
            else if (type == SelectImageType.Local)
            {
                OpenFileDialog ofd = new OpenFileDialog();
                // The part before the pipe is the text shown in the dialog and the part after it
                // is the pattern list; with `Multiselect` on, `FileNames` returns every chosen
                // path.
                ofd.Filter = "图像文件(*.jpg;*.jpg;*.jpeg;*.gif;*.png)|*.jpg;*.jpeg;*.gif;*.png";
                ofd.CheckFileExists = true;
                ofd.CheckPathExists = true;
                ofd.ReadOnlyChecked = true;
                ofd.Multiselect = true;
                if (ofd.ShowDialog() == true)
                    return ofd.FileNames;
            }
            else if (type == SelectImageType.OnlineBank)
            {
                string[] paths;
                // Uses the first associated shop of type `ALI1688`, or null if there is none;
                // `paths` is returned only when the picker reports true.
                if (JSON.GTA.Ali.Views.ImageManage.SelectOnlineImages(
                    AppContext.AssociatedShops.Where(o => o.ShopType == ShopType.ALI1688).FirstOrDefault(), out paths, true))
                    return paths;
            }
            return null;
        }

        /// <summary>
        /// 获取或设置表示产品图片组的值的集合
        /// </summary>
        public ProductImageItem[] Items
        {
            get { return _items; }
            // Private, so outside code can change slot contents but not the array;
            // `PropertyChanged` fires only when a different array reference is assigned.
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
        /// Finds the given slot's position in `viewModel.Items` and clears the slot stored there.
        /// </summary>
        public void RemoveAllImage_Executeds(ProductImagesViewModel viewModel, ProductImageItem item)
        {
            var intdex = viewModel.Items.IndexOf(item);
            var storedItem = viewModel.Items[intdex];
            storedItem.Clear();
        }

        /// <summary>
        /// 获取或设置表示产品图片组的值的集合
        /// </summary>
        public LazadaProImage[] Values
        {
            get
            {
                return _values;
            }
            // Empties every slot and reselects the first one. It then copies the incoming images
            // in order into as many slots as fit. Finally it stores the incoming array itself as
            // `_values`. For example, 10 images with 8 slots fill all 8 slots, but `Values` still
            // returns all 10 until the next slot change rebuilds it.
            set
            {
                if (_values != value)
                {
                    foreach (ProductImageItem item in this.Items)
                    {
                        item.Value = null;
                    }
                    // The `SelectedItem` setter ignores values that are not in `Items`, so with
                    // zero slots the null from `FirstOrDefault` leaves the selection unchanged.
                    this.SelectedItem = this.Items.FirstOrDefault();
                    if (value != null)
                    {
                        int length = Math.Min(value.Length, this.Items.Length);
                        for (int i = 0; i < length; i++)
                        {
                            this.Items[i].Value = value[i];
                        }
                    }
                    this._sourceValues = value;
                    SetValuesByInterior(value);
                }
            }
        }

        /// <summary>
        /// The watermark commands read `ProductIdentity` and `GetMinPrice()` from this product, and
        /// the translate, beautify and edit commands read and replace its `Images`.
        /// </summary>
        public LazadaProduct Product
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

        /// <summary>
        /// 获取或设置表示是否显示网上银行的值
        /// </summary>
        public bool IsSelectOnlineBankImage
        {
            get { return this._isSelectOnlineBankImage; }
            set
            {
                if (this._isSelectOnlineBankImage != value)
                {
                    this._isSelectOnlineBankImage = value;
                    this.OnPropertyChanged("IsSelectOnlineBankImage");
                }
            }
        }

        /// <summary>
        /// 获取或设置表示移除所有图片的命令
        /// </summary>
        public static RelayCommand<ProductImagesViewModel> RemoveAllImage = new RelayCommand<ProductImagesViewModel>(RemoveAllImage_Executed);

        /// <summary>
        /// 获取表示选择网上图片的命令
        /// </summary>
        public static RelayCommand<ProductImagesViewModel> SelectOnlineImage = new RelayCommand<ProductImagesViewModel>(SelectOnlineImage_Executed);

        /// <summary>
        /// 获取或设置表示选择网上银行图片的命令
        /// </summary>
        public static RelayCommand<ProductImagesViewModel> SelectOnlineBankImage = new RelayCommand<ProductImagesViewModel>(SelectOnlineBankImage_Executed);

        /// <summary>
        /// 获取或设置表示选择本地图片的命令
        /// </summary>
        public static RelayCommand<ProductImagesViewModel> SelectLocalImage = new RelayCommand<ProductImagesViewModel>(SelectLocalImage_Executed);
        /// <summary>
        /// 获取或设置表示首图加水印的命令
        /// </summary>
        public static RelayCommand<ProductImagesViewModel> FirstAddWatermark = new RelayCommand<ProductImagesViewModel>(FirstAddWatermark_Executed);
        /// <summary>
        /// 获取或设置表示全图加水印的命令
        /// </summary>
        public static RelayCommand<ProductImagesViewModel> AllAddWatermark = new RelayCommand<ProductImagesViewModel>(AllAddWatermark_Executed);
        /// <summary>
        /// 获取或设置表示指定图加水印的命令
        /// </summary>
        public static RelayCommand<ProductImagesViewModel> SpecifiedAddWatermark = new RelayCommand<ProductImagesViewModel>(SpecifiedAddWatermark_Executed);
        /// <summary>
        /// 获取或设置表示编辑图片的命令
        /// </summary>
        public static RelayCommand<ProductImagesViewModel> EditImageExecuted = new RelayCommand<ProductImagesViewModel>(EditImage);

        /// <summary>
        /// 网上银行图片导入功能
        /// </summary>
        private static void SelectOnlineBankImage_Executed(ProductImagesViewModel viewModel)
        {
            // Online-bank paths go through the same `AddImages` placement as local and online
            // images.
            AddImages(viewModel, viewModel.OnSelectImages(SelectImageType.OnlineBank));
        }

        /// <summary>
        /// 单独首图水印添加
        /// </summary>
        private static void FirstAddWatermark_Executed(ProductImagesViewModel viewModel)
        {
            // `IsSetting` shows its own message when it refuses, so nothing more is reported here.
            if (IsSetting(viewModel))
            {
                viewModel.ProgressMessage("正在添加水印");
                viewModel.IsShowProgressBar(true);
                // Only the first slot with a non-blank URI is sent, wrapped in a one-element
                // array. `"PImg"` serves as both the subfolder and the file-name prefix in
                // `AddWatermarkImages`. The view model passed last is what the callback reads back
                // as `result.Tag`.
                ThreadProxy.Execute(AddWatermarkImages, new string[] { viewModel.Items.Where(o => !string.IsNullOrWhiteSpace(o?.Value?.ImageUri)).Select(o => o.Value.ImageUri).FirstOrDefault() },
                      "PImg", viewModel.Product.ProductIdentity, viewModel.CurrentShop, viewModel.Product.GetMinPrice(), AddWatermarkCallbackMethod, viewModel);
            }
        }

        /// <summary>
        /// 全部图片添加水印
        /// </summary>
        private static void AllAddWatermark_Executed(ProductImagesViewModel viewModel)
        {
            if (IsSetting(viewModel))
            {
                viewModel.ProgressMessage("正在添加水印");
                viewModel.IsShowProgressBar(true);
                // Every slot with a non-blank URI is sent in slot order, and that order sets the
                // numbering of the saved files.
                ThreadProxy.Execute(AddWatermarkImages, viewModel.Items.Where(o => !string.IsNullOrWhiteSpace(o?.Value?.ImageUri)).Select(o => o.Value.ImageUri).ToArray(),
                       "PImg", viewModel.Product.ProductIdentity, viewModel.CurrentShop, viewModel.Product.GetMinPrice(), AddWatermarkCallbackMethod, viewModel);
            }
        }

        /// <summary>
        /// 指定图片加水印
        /// </summary>
        private static void SpecifiedAddWatermark_Executed(ProductImagesViewModel viewModel)
        {
            if (IsSetting(viewModel))
            {
                // The dialog is offered every non-blank slot URI, and only the subset it returns
                // in `Datas` is watermarked.
                MainFigureAddWatermark watermark = new MainFigureAddWatermark(viewModel.Items.Where(i => !string.IsNullOrWhiteSpace(i?.Value?.ImageUri)).Select(o => o.Value.ImageUri).ToArray());

                if (watermark.ShowDialog() == true)
                {
                    viewModel.ProgressMessage("正在添加水印");
                    viewModel.IsShowProgressBar(true);
                    ThreadProxy.Execute(AddWatermarkImages, watermark.Datas,
                                   "PImg", viewModel.Product.ProductIdentity, viewModel.CurrentShop, viewModel.Product.GetMinPrice(), AddWatermarkCallbackMethod, viewModel);
                }
            }
        }

        /// <summary>
        /// 加水印回调方法
        /// </summary>
        /// <param name="result"></param>
        private static void AddWatermarkCallbackMethod(ThreadProxyCallbackResult result)
        {
            // Progress UI is reset before the error check, so it is cleared whether the background
            // work failed or succeeded.
            var viewModel = result.Tag as ProductImagesViewModel;
            viewModel.ProgressMessage("");
            viewModel.IsShowProgressBar(false);
            if (result.HasError)
            {
                MessageBoxHelper.ShowMessage(result.Error.Message);
                return;
            }
            // Keys are the original URIs and values are the saved watermarked paths. Blank paths
            // are skipped. Each result replaces only the first slot whose current URI equals the
            // key.
            foreach (var item in result.Result as Dictionary<String, String>)
            {
                if (!string.IsNullOrWhiteSpace(item.Value))
                {
                    var slot = viewModel.Items.FirstOrDefault(o => o?.Value?.ImageUri == item.Key);
                    if (slot != null)
                        slot.Value = new LazadaProImage(item.Value);
                }
            }
            MessageBoxHelper.ShowMessage("添加水印成功");
        }

        /// <summary>
        /// 批量添加水印图片
        /// </summary>
        /// <param name="Images"></param>
        /// <param name="path"></param>
        /// <param name="productIdentity"></param>
        /// <param name="CurrentShop"></param>
        /// <param name="minPrice"></param>
        /// <returns></returns>
        public static Dictionary<string, string> AddWatermarkImages(string[] Images, string path, string productIdentity, OnlineShop CurrentShop, double minPrice)
        {
            // Files go to `path` under the product's image directory, with file prefixes numbered
            // by position in `Images`. If only slots 1 and 3 hold images under "All", they are
            // saved with the prefixes `PImg1_` and `PImg2_`.
            var imageWaterMark = ImageWaterMark.EnsureInstance(CurrentShop);
            var savePath = System.IO.Path.Combine(ProductBLL.CreateInstance(CurrentShop).GetProductImagePath(productIdentity), path);
            Dictionary<string, string> dic = new Dictionary<string, string>();
            int i = 0;
            foreach (var item in Images)
            {
                // `Dictionary.Add` throws `ArgumentException` when the same URI appears twice in
                // `Images`, so duplicate slot images end that run with an error.
                dic.Add(item, imageWaterMark.SaveImage(item, imageWaterMark, savePath, $"{path}{i + 1}_", minPrice));
                i++;
            }
            return dic;
        }

        /// <summary>
        /// 是否检查是否设置水印
        /// </summary>
        /// <param name="viewModel"></param>
        /// <returns></returns>
        private static bool IsSetting(ProductImagesViewModel viewModel)
        {
            // `CheckIsSetting` runs first, and only afterwards is the shop's watermark `Setting`
            // read; a null `Setting` stops every watermark command.
            WatermarkSetting.CheckIsSetting(viewModel.CurrentShop, null);
            if (ImageWaterMark.EnsureInstance(viewModel.CurrentShop).Setting == null)
            {
                MessageBoxHelper.ShowMessage("默认水印为空");
                return false;
            }
            // Stops with the "主图为空" message when the extension returns false for the set of slots
            // with non-blank URIs.
            if (viewModel.Items.Where(i => !string.IsNullOrWhiteSpace(i?.Value?.ImageUri)).IsEmptyAndGreaterThanZero() == false)
            {
                MessageBoxHelper.ShowMessage("主图为空");
                return false;
            }
            return true;
        }

        /// <summary>
        /// 添加本地图片
        /// </summary>
        private static void SelectLocalImage_Executed(ProductImagesViewModel param)
        {
            // The usage record is written before the dialog opens, so it is logged even when the
            // user cancels.
            FunctionRecord.Current.Record(GtaFunctions.AddLocalProductPic);
            AddImages(param, param.OnSelectImages(SelectImageType.Local));
        }

        /// <summary>
        /// 移除所有图片
        /// </summary>
        private static void RemoveAllImage_Executed(ProductImagesViewModel viewModel)
        {
            FunctionRecord.Current.Record(GtaFunctions.RemoveAllProductPic);

            // Only runs after the user confirms, and then clears only the slots that hold an
            // image.
            if (MessageBoxHelper.Confirm("确定移除所有图片？"))
            {
                foreach (var item in viewModel.Items)
                {
                    if (!item.HasEmpty)
                        item.Clear();
                }
            }
        }

        /// <summary>
        /// 编辑图片
        /// </summary>
        /// <param name="param"></param>
        private static void EditImage(ProductImagesViewModel param)
        {
            // Reuses the online picker, but only the first returned path replaces the selected
            // slot; nothing changes when no slot is selected.
            var pics = param.OnSelectImages(SelectImageType.Online);
            if (param.SelectedItem != null && pics.IsEmptyAndGreaterThanZero())
                param.SelectedItem.Value = new LazadaProImage(pics.FirstOrDefault());
        }

        /// <summary>
        /// 添加网上图片
        /// </summary>
        private static void SelectOnlineImage_Executed(ProductImagesViewModel param)
        {
            FunctionRecord.Current.Record(GtaFunctions.AddOnlineProductPic);
            AddImages(param, param.OnSelectImages(SelectImageType.Online));
        }

        /// <summary>
        /// 图片选择器选择图片
        /// </summary>
        private static void AddImages(ProductImagesViewModel viewModel, IEnumerable<string> images)
        {
            // A null from a cancelled picker adds nothing and leaves the selection as it was.
            if (images != null)
            {
                int index = 0;
                // Placement starts at the selected slot's index, or at 0 when nothing is selected
                // or the selection is not found.
                if (viewModel.SelectedItem != null)
                {
                    for (int i = 0; i < viewModel.Items.Length; i++)
                    {
                        if (viewModel.Items[i] == viewModel.SelectedItem)
                            index = i;
                    }
                }
                foreach (var item in images)
                {
                    // Each image goes into the next empty slot from `index`, wrapping around, and
                    // the selection follows it. Once every slot is full, slot 0 is returned each
                    // time. For example, with 3 empty slots, slot 1 selected and 5 images, slots
                    // 1, 2 and 0 are filled, then images 4 and 5 both land in slot 0 and the last
                    // one stays.
                    viewModel.SelectedItem = viewModel.SelectNextEnpty(ref index);
                    (viewModel.SelectedItem).Value = new LazadaProImage(item);
                }
            }
        }

        /// <summary>
        /// 选择下一个空值的图片
        /// </summary> 
        private ProductImageItem SelectNextEnpty(ref int startIndex)
        {
            // Searches from `startIndex` to the end, then from 0 up to `startIndex`. `startIndex`
            // is left on the slot found, so the caller's next search resumes there.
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
            // No empty slot remains, so the search falls back to slot 0 and resets the index.
            startIndex = 0;
            return this.Items[0];
        }

        /// <summary>
        /// 获取或设置表示当前选择的产品图片的值
        /// </summary>
        public ProductImageItem SelectedItem
        {
            get { return this._selectedItem; }
            set
            {
                // Values that are not one of the current slots, including null, are ignored
                // without raising a notification.
                if (this._selectedItem != value && this.Items.Contains(value))
                {
                    this._selectedItem = value;
                    this.OnPropertyChanged("SelectedItem");
                }
            }
        }

        /// <summary>
        /// Captured once in the constructor from `AppContext`, so later shop switches do not change
        /// it for this instance.
        /// </summary>
        public OnlineShop CurrentShop { get; private set; }

        /// <summary>
        /// IsSelectOnlineBankImage属性转换
        /// </summary>
        public void IsSelectOnlineBankImageConvert()
        {
            // Only ever turns the option on, when an `ALI1688` shop is associated; nothing here
            // sets it back to false.
            if (AppContext.AssociatedShops.FirstOrDefault(o => o.ShopType == ShopType.ALI1688) != null)
            {
                this.IsSelectOnlineBankImage = true;
            }
        }

        /// <summary>
        /// 初始化ProductImagesViewModel
        /// </summary>
        public ProductImagesViewModel(sbyte length)
        {
            // Every slot is subscribed to `ValueChanged`, so any slot change rebuilds `Values`.
            CurrentShop = AppContext.CurrentShop;
            this.Items = new ProductImageItem[length];
            for (int i = 0; i < length; i++)
            {
                this.Items[i] = new ProductImageItem();
                this.Items[i].ValueChanged += ProductImageItem_ValueChanged;
            }
            // With zero slots there is no selection, and `SelectNextEnpty` then has no slot 0 to
            // return.
            if (length > 0)
                this.SelectedItem = this.Items[0];
            IsSelectOnlineBankImageConvert();
        }

        private void ProductImageItem_ValueChanged(object sender, EventArgs e)
        {
            this.OnValuesChanged();
        }

        /// <summary>
        /// Lazily yields non-null slot values in slot order and skips gaps; for example, slots [A,
        /// empty, B] give [A, B].
        /// </summary>
        public IEnumerable<LazadaProImage> GetValues()
        {
            foreach (var item in this.Items)
            {
                if (item.Value != null)
                    yield return item.Value;
            }
        }

        public event EventHandler ValuesChnaged;
        protected void OnValuesChanged()
        {
            // Rebuilds `Values` from the slots, so it matches the current slot order after every
            // change or drag.
            this.SetValuesByInterior(this.GetValues().ToArray());
            if (this.ValuesChnaged != null)
                this.ValuesChnaged(this, new EventArgs());
        }

        private void SetValuesByInterior(LazadaProImage[] value)
        {
            this._values = value;
            this.OnPropertyChanged("Values");
        }

        /// <summary>
        /// 数据拖动
        /// </summary>
        /// <param name="dragData">拖动数据</param>
        /// <param name="targetData">目标数据</param>
        public void Drag(ProductImageItem dragData, ProductImageItem targetData)
        {
            if (dragData != targetData)
            {
                // Moves `dragData` to the target's original index by removing it and then
                // inserting it there. [A,B,C,D] with A dropped on C gives [B,C,A,D], and D dropped
                // on B gives [A,D,B,C]. If the target is not found, the order stays the same but
                // `Items` still gets a new copy.
                List<ProductImageItem> list = new List<ProductImageItem>(this.Items);
                int index = list.IndexOf(targetData);
                if (index >= 0 && list.Remove(dragData))
                {
                    list.Insert(index, dragData);
                }
                this.Items = list.ToArray();
            }
            // Runs even when an item is dropped on itself, so the dragged slot is always selected
            // and `Values` is recomputed.
            this.SelectedItem = dragData;
            this.OnValuesChanged();
        }

        /// <summary>
        /// 一键翻译图片功能
        /// </summary>
        public static RelayCommand<ProductImagesViewModel> TranslationAllImage = new RelayCommand<ProductImagesViewModel>(TranslationAllImage_Executed);
        /// <summary>
        /// 一键编辑功能
        /// </summary>
        public static RelayCommand<ProductImagesViewModel> CompileAllImage = new RelayCommand<ProductImagesViewModel>(CompileAllImage_Executed);
        /// <summary>
        /// 一键美图功能
        /// </summary>
        public static RelayCommand<ProductImagesViewModel> PrettyPicturesAllImage = new RelayCommand<ProductImagesViewModel>(PrettyPicturesAllImage_Executed);

        //翻译全部图片
        private static void TranslationAllImage_Executed(ProductImagesViewModel viewModel)
        {
            // Stored for `ImageConvert`, which the translate dialog calls later from its result
            // callback.
            Products = viewModel.Product;
            // The guard checks the slot values, while the upload uses `Product.Images`.
            if (viewModel.Values.IsEmptyAndGreaterThanZero())
            {
                viewModel.ProgressMessage("正在加载图片....");
                viewModel.IsShowProgressBar(true);
                // The upload runs through `ThreadProxy` with a null tag; the callback reaches the
                // view model by capturing it.
                ThreadProxy.Execute(ProductImageItemsConvert, viewModel.Product.Images, viewModel.CurrentShop, new Action<ThreadProxyCallbackResult>(result =>
                {
                    viewModel.ProgressMessage("");
                    viewModel.IsShowProgressBar(false);
                    if (result.HasError)
                    {
                        MessageBoxHelper.ShowMessage(result.Error.Message);
                        return;
                    }
                    List<UploadImageInfo> Images = result.Result as List<UploadImageInfo>;
                    Dictionary<LanguagesEnum, String[]> keyValuePairs = new Dictionary<LanguagesEnum, String[]>();
                    // Only successfully uploaded URLs are offered, all under the `ms` language
                    // key.
                    keyValuePairs.Add(LanguagesEnum.ms, Images.Where(o => o.IsSuccess).Select(o => o.LazadaUrl).ToArray());
                    System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        if (new SelectTranslateImages(keyValuePairs, ShopType.Lazada, imagesDatas =>
                        {
                            // Translated results are mapped back onto `Products.Images` by way of
                            // the upload records.
                            ImageConvert(imagesDatas, Images);
                        }).ShowDialog() == true)
                        {
                            MessageBoxHelper.ShowMessage("翻译完成");
                            AppContext.ReadData();
                        }

                    }));
                }), null);
            }
        }
        //编辑所有图片
        private static void CompileAllImage_Executed(ProductImagesViewModel viewModel)
        {
            Products = viewModel.Product;
            // Works on `Product.Images` directly rather than on the slots, so slot contents are
            // not updated by this flow.
            if (Products.Images.IsEmptyAndGreaterThanZero())
            {
                List<EditImageInfoModel> data = new List<EditImageInfoModel>();
                BatchEditImage batchEdit;
                foreach (var item in Products.Images)
                {
                    bool IsComplete = false;
                    // Every image starts out marked as not completed.
                    data.Add(new EditImageInfoModel(item.ImageUri, IsComplete));
                }
                batchEdit = new BatchEditImage(data, false);
                {

                    if (batchEdit.ShowDialog() == true)
                    {
                        var images = new List<LazadaProImage>(Products.Images);
                        foreach (var item in batchEdit.ImgResult)
                        {
                            if (!string.IsNullOrWhiteSpace(item.Value))
                            {
                                // `ImgResult` keys are matched to the first image with an equal
                                // URI. A key with no match gives index -1, which the `List`
                                // indexer rejects with `ArgumentOutOfRangeException`.
                                var oldImg = images.FirstOrDefault(s => s.ImageUri == item.Key);
                                var indexOldImg = images.IndexOf(oldImg);
                                images[indexOldImg] = new LazadaProImage(item.Value);
                            }
                        }
                        // A new array is assigned, so the product's previous `Images` array is
                        // left as it was.
                        Products.Images = images.ToArray();
                    }
                }
            }
        }
        //产品图片转换
        private static List<UploadImageInfo> ProductImageItemsConvert(LazadaProImage[] productImage, OnlineShop CurrentShop)
        {
            // Blank URIs are filtered out before upload. When none remain, the exception is thrown
            // and reaches callers as `result.HasError` with its message.
            if (productImage != null)
                if (productImage.Where(i => !string.IsNullOrWhiteSpace(i?.ImageUri)).IsEmptyAndGreaterThanZero())
                    return ProductBLL.CreateInstance(CurrentShop).UploadImage(productImage.Where(i => !string.IsNullOrWhiteSpace(i?.ImageUri)).Select(o => o.ImageUri).ToArray());
            throw new Exception("可美图的图片为空");
        }

        //一键美图
        private static void PrettyPicturesAllImage_Executed(ProductImagesViewModel viewModel)
        {
            // Unlike translate, there is no pre-check here; an empty image set surfaces as the
            // error from `ProductImageItemsConvert`.
            viewModel.ProgressMessage("正在加载图片....");
            viewModel.IsShowProgressBar(true);
            Products = viewModel.Product;
            ThreadProxy.Execute(ProductImageItemsConvert, viewModel.Product.Images, viewModel.CurrentShop, new Action<ThreadProxyCallbackResult>(result =>
            {
                viewModel.ProgressMessage("");
                viewModel.IsShowProgressBar(false);
                if (result.HasError)
                {
                    MessageBoxHelper.ShowMessage(result.Error.Message);
                    return;
                }

                List<UploadImageInfo> Images = result.Result as List<UploadImageInfo>;

                // Unlike the translate flow, every upload's `LazadaUrl` is passed on without
                // filtering on `IsSuccess`.
                PrettyPictures prettyPictures = new PrettyPictures(Images.Select(o => o.LazadaUrl).ToArray());
                if (prettyPictures.ShowDialog() == true)
                {
                    ImageConvert(prettyPictures.Data, Images);

                }
            }), viewModel);
        }

        /// <summary>
        /// 图片转换方法
        /// </summary>
        /// <param name="imagesDatas">翻译或者美图结果集</param>
        /// <param name="Images">原始图片URL集</param>
        public static void ImageConvert(List<ImagesData> imagesDatas, List<UploadImageInfo> Images)
        {
            // For each image, the chain is: original URI, then the first upload record with an
            // equal `SourceUrl`, then its `LazadaUrl`, then the first Lazada-type `ImagesData`
            // whose `InitialImagesUrl` equals it. That entry's `TranslatedImagesUrl` becomes the
            // new `ImageUri`. A blank value at any step leaves that image unchanged.
            if (Products.Images.IsEmptyAndGreaterThanZero())
            {
                var imagesList = Products.Images.ToList();
                for (int i = 0; i < imagesList.Count; i++)
                {
                    // `ToList` copies references, so setting `ImageUri` changes the same
                    // `LazadaProImage` objects that `Products.Images` and any slot holding them
                    // refer to.
                    if (!string.IsNullOrWhiteSpace(imagesList[i]?.ImageUri))
                        if (!string.IsNullOrWhiteSpace(Images.Where(y => y.SourceUrl == imagesList[i].ImageUri).FirstOrDefault()?.LazadaUrl))
                            if (!string.IsNullOrWhiteSpace(imagesDatas.Where(o => o.InitialImagesUrl == Images.Where(y => y.SourceUrl == imagesList[i]
                            .ImageUri).FirstOrDefault().LazadaUrl && o.Type == ImagesDataType.Lazada).FirstOrDefault()?.TranslatedImagesUrl))
                                imagesList[i].ImageUri = imagesDatas.Where(o => o.InitialImagesUrl == Images.Where(y => y.SourceUrl == imagesList[i]
                                .ImageUri).FirstOrDefault().LazadaUrl && o.Type == ImagesDataType.Lazada).FirstOrDefault()
                                .TranslatedImagesUrl;


                }
                // A new array is reassigned to the product, in the same order as before.
                Products.Images = imagesList.ToArray();
            }
        }
    }
}
