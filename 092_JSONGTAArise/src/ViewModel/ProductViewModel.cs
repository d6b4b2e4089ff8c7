/*
 * Backs the edit page for one Arise product waiting to be published. It holds the edited
 * AriseProduct, its basic attributes and its shop, and turns button actions into calls on
 * ProductBLL. Save, save-as, draft, reset, re-download and save-and-release each hand the BLL work
 * to ThreadProxy.Execute for a worker thread, then show the outcome in a matching callback that
 * also clears the waiting state. Before a save, draft or release, getMappingInfo rebuilds the
 * product's capture mapping from BasicAttributes, so those attributes must be loaded first or the
 * mappings are lost. Setting LocalId loads a stored product synchronously, and the image-folder
 * command either opens the product's image folder or queues an image download task.
 */
using JSON.GTA.API.Contract;
using JSON.GTA.Arise.BLL;
using JSON.GTA.Arise.Entity;
using JSON.GTA.Arise.Views;
using JSON.GTA.BasicLibrary;
using JSON.GTA.BLL;
using JSON.GTA.Commands;
using JSON.GTA.ComponentModel;
using JSON.GTA.ControlLibrary;
using JSON.GTA.ControlLibrary.Watermark;
using JSON.GTA.Entity;
using JSON.GTA.Tasks;
using JSON.GTA.Utilities;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Forms;
using GTAReadonlyCollection = System.Collections.ObjectModel.ReadOnlyCollection<JSON.GTA.Arise.Entity.AriseProductSkuInfo>;
namespace JSON.GTA.Arise.ViewModel
{
    using Lang = JSON.GTA.Arise.Properties.Lang;
    /// <summary>
    /// 产品编辑页面 -- 待发布产品视图模型
    /// </summary>
    public class ProductViewModel : NotifyPropertyBase
    {
        #region Property
        /// <summary>
        /// 产品业务逻辑
        /// </summary>
        public JSON.GTA.Arise.BLL.ProductBLL _productBLL { get; set; }
        /// <summary>
        /// 产品基础信息业务逻辑
        /// </summary>
        public JSON.GTA.Arise.BLL.ProductBasisInfoBLL productBasis { get; private set; }
        /// <summary>
        /// Backing field for IsAutoSku. The constructor loads it from the settings store, and the
        /// setter writes it back there on every change.
        /// </summary>
        bool _isAutoSku;
        /// <summary>
        /// Key under which the auto-SKU flag is read and saved. Both the constructor and the
        /// IsAutoSku setter use it, so changing the key moves where the preference is stored.
        /// </summary>
        SettingKeys IsAutoSkuSettingKeys = SettingKeys.Product_产品SKU编码自动生成;
        /// <summary>
        /// 是否自动填写SKU编码
        /// </summary>
        public bool IsAutoSku
        {
            get { return _isAutoSku; }
            set
            {
                // Saving only inside this check means that assigning the same value again does not
                // touch the settings store. The constructor's first assignment of a stored true
                // also passes this check and writes the value back.
                if (_isAutoSku != value)
                {
                    _isAutoSku = value;
                    OnPropertyChanged("IsAutoSku");

                    // The flag is stored as the bool's text, "True" or "False", and read back in
                    // the constructor with ToBoolean.
                    SettingBLL.CreateInstance().SaveSetting(IsAutoSkuSettingKeys, IsAutoSku.ToString());
                }
            }
        }
        /// <summary>
        /// 发货类型
        /// </summary>
        public DeliverySelfType[] DeliverySelfTypes
        {
            get { return _deliverySelfTypes; }
            // Arrays compare by reference here, so assigning a new array with the same elements
            // still raises the notification.
            set { if (_deliverySelfTypes != value) { _deliverySelfTypes = value; OnPropertyChanged("DeliverySelfTypes"); } }
        }
        /// <summary>
        /// Defaults to both delivery types, platform and seller, so a list bound to this has
        /// choices before anything sets it.
        /// </summary>
        DeliverySelfType[] _deliverySelfTypes = new DeliverySelfType[] { DeliverySelfType.platform, DeliverySelfType.seller };
        ShowTranslateShopViewModel _showTranslateShopViewModel;
        /// <summary>
        /// 显示翻译店铺VIewmodel
        /// </summary>
        public ShowTranslateShopViewModel ShowTranslateShopViewModel
        {
            get { return _showTranslateShopViewModel; }
            set
            {
                if (this._showTranslateShopViewModel != value)
                {
                    this._showTranslateShopViewModel = value;
                    OnPropertyChanged("ShowTranslateShopViewModel");
                }
            }
        }
        /// <summary>
        /// Starts as an empty read-only list rather than null. This lets ProductSave and
        /// getMappingInfo test and loop over it before the view supplies the category's attributes.
        /// </summary>
        ReadOnlyCollection<ProductAttr> _basicAttributes = new ReadOnlyCollection<ProductAttr>(new List<ProductAttr>());
        /// <summary>
        /// 基本属性
        /// </summary>
        public ReadOnlyCollection<ProductAttr> BasicAttributes
        {
            get { return _basicAttributes; }
            set { if (this._basicAttributes != value) { _basicAttributes = value; OnPropertyChanged("BasicAttributes"); } }
        }

        OnlineShop _currentShop;
        /// <summary>
        /// 当前店铺
        /// </summary>
        public OnlineShop CurrentShop
        {
            get { return _currentShop; }
            set { if (this._currentShop != value) { _currentShop = value; OnPropertyChanged("CurrentShop"); } }
        }

        AriseProduct _product;
        /// <summary>
        /// 产品模型
        /// </summary>
        public AriseProduct Product
        {
            get { return _product; }
            set
            {
                if (this._product != value)
                {
                    // The field is set at once, so the caller reads the new product right after;
                    // only the "Product" change notification is raised on a thread-pool thread.
                    _product = value;
                    System.Threading.ThreadPool.QueueUserWorkItem(state => OnPropertyChanged("Product"));
                }
            }
        }

        bool _isWaiting;
        /// <summary>
        /// 等待
        /// </summary>
        public bool IsWaiting
        {
            get { return _isWaiting; }
            set { if (_isWaiting != value) { _isWaiting = value; OnPropertyChanged("IsWaiting"); } }
        }

        string _waitMessage;
        /// <summary>
        /// 等待消息
        /// </summary>
        public string WaitMessage
        {
            get { return _waitMessage; }
            set { if (_waitMessage != value) { _waitMessage = value; OnPropertyChanged("WaitMessage"); } }
        }

        int _localId;
        /// <summary>
        /// 本地Id
        /// </summary>
        public int LocalId
        {
            get { return _localId; }
            // The setter has no change check. Every assignment, even of the same id, reloads the
            // product synchronously on the calling thread through LoadData.
            set { _localId = value; LoadData(); }
        }

        private void LoadData()
        {
            // Ids of zero or below mean there is no stored product, so the edited product is
            // cleared rather than queried.
            if (LocalId > 0)
            {
                this.Product = _productBLL.QureyLocalProductById(LocalId);
                if (Product != null)
                {
                    // Only a product that was found records its category as recently used. A
                    // missing id leaves Product null and records nothing.
                    _productBLL.AddUsedProductCategoryList(Product.CategoryId);
                }
            }
            else
            {
                Product = null;
            }
        }
        /// <summary>
        /// 最后是否能编辑
        /// </summary>
        bool _isUpdate;
        public bool IsUpdate
        {
            get { return _isUpdate; }
            set { if (this._isUpdate != value) { _isUpdate = value; OnPropertyChanged("IsUpdate"); } }
        }
        /// <summary>
        /// 更新时间
        /// </summary>
        DateTime _updateTime;
        public DateTime UpdateTime
        {
            get { return _updateTime; }
            set
            {
                if (_updateTime != value)
                {
                    _updateTime = value;
                    OnPropertyChanged("UpdateTime");
                }
            }
        }
        #endregion

        #region Ctor
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="isNew">是否新建</param>
        /// <param name="currentShop">店铺</param>
        public ProductViewModel(bool isNew, OnlineShop currentShop)
        {
            // CurrentShop is set before the BLL is created, and the BLL is bound to this same
            // shop, so every later BLL call in this class works on that shop.
            CurrentShop = currentShop;
            _productBLL = JSON.GTA.Arise.BLL.ProductBLL.CreateInstance(currentShop);
            // false is passed to ToBoolean as its default for the stored text. Assigning through
            // the property raises IsAutoSku's change notification.
            IsAutoSku = (SettingBLL.CreateInstance().GetSetting(IsAutoSkuSettingKeys)).ToBoolean(false);
            productBasis = JSON.GTA.Arise.BLL.ProductBasisInfoBLL.CreateInstances();

            // A new product starts with exactly one SKU with stock 999, so the SKU list has a row
            // to edit. When isNew is false, Product stays null until LocalId or another caller
            // sets it.
            if (isNew)
            {
                AriseProductSkuInfo[] arr = new AriseProductSkuInfo[]
                {
                    new AriseProductSkuInfo
                    {
                        SkuStock =999
                    }
                };
                this.Product = new AriseProduct
                {
                    ProductSkuInfos = new GTAReadonlyCollection(arr)
                };
            }
            // The translate-shop view model starts with empty strings. The remaining character
            // count is copied from AppContext once, at construction, and is not refreshed here
            // afterwards.
            ShowTranslateShopViewModel = new ShowTranslateShopViewModel("", "") { CharactersRemaining = AppContext.CharactersRemaining };
        }

        /// <summary>
        /// Chaining to the isNew constructor builds a placeholder product with one 999-stock SKU
        /// first. A null product argument leaves that placeholder as the edited product.
        /// </summary>
        public ProductViewModel(AriseProduct product, OnlineShop currentShop)
            : this(true, currentShop)
        {
            if (product != null)
            {
                this.Product = product;
            }
        }

        /// <summary>
        /// Rebuilds Product.CaptureMappingInfo.CaptureAttrMappings from the current
        /// BasicAttributes, adding one mapping per attribute that carries a capture mapping. It
        /// also stamps the product's category as the target. It runs on a worker thread inside
        /// ProductSave and ProductSaveAndRelease, and on the calling thread in SaveDrafts. The new
        /// list replaces the old one, so mappings are dropped for attributes not in BasicAttributes
        /// or of a type that adds nothing.
        /// </summary>
        void getMappingInfo()
        {
            List<CaptureAttrMapping> captureAttrMappings = new List<CaptureAttrMapping>();
            // Without a capture mapping on the product, the method has nowhere to write its
            // result. With no attributes the loop is skipped, but the empty list is still written
            // below, clearing any earlier mappings.
            if (Product.CaptureMappingInfo != null && BasicAttributes.IsEmptyAndGreaterThanZero())
            {
                foreach (ProductAttr attr in BasicAttributes)
                {
                    switch (attr.InputType)
                    {
                        case InputTypeEnum.CheckBox:
                        case InputTypeEnum.SingleText:
                        case InputTypeEnum.MultiText:
                            // Text and check-box attributes keep no target value. Their source
                            // value names are sorted and joined with commas into a single value
                            // mapping: sources "Red" and "Blue" give one entry "Blue,Red".
                            if (attr.CaptureMappingInfo?.CaptureAttrMapping != null)
                            {
                                captureAttrMappings.Add(new CaptureAttrMapping
                                {
                                    SourceAttrId = attr.CaptureMappingInfo.CaptureAttrMapping.SourceAttrId,
                                    SourceAttrName = attr.CaptureMappingInfo.CaptureAttrMapping.SourceAttrName,
                                    TargeAttrId = attr.Id,
                                    TargeAttrName = attr.Name,
                                    CaptureAttrValueMappings = new List<CaptureAttrValueMapping>
                                    {
                                        new CaptureAttrValueMapping
                                        {
                                            SourceAttrValueName=string.Join(",",attr.CaptureMappingInfo.CaptureAttrMapping.CaptureAttrValueMappings?.OrderBy(s=>s.SourceAttrValueName).Select(s=>s.SourceAttrValueName))
                                        }
                                    }
                                });
                            }
                            break;

                        // This kind takes the target value id and name from the selected item of
                        // the ProductAttrNameForSingleSelect. If the attribute is not that type or
                        // nothing is selected, both stay null, while the source names are still
                        // joined as above.
                        case InputTypeEnum.AutoChage://父单选子单选这种类型，用子类型获取映射值
                            if (attr.CaptureMappingInfo?.CaptureAttrMapping != null)
                            {
                                var comboBox = attr as ProductAttrNameForSingleSelect;
                                captureAttrMappings.Add(new CaptureAttrMapping
                                {
                                    SourceAttrId = attr.CaptureMappingInfo.CaptureAttrMapping.SourceAttrId,
                                    SourceAttrName = attr.CaptureMappingInfo.CaptureAttrMapping.SourceAttrName,
                                    TargeAttrId = attr.Id,
                                    TargeAttrName = attr.Name,
                                    CaptureAttrValueMappings = new List<CaptureAttrValueMapping>
                                    {
                                        new CaptureAttrValueMapping
                                        {
                                            TargeAttrValueId=comboBox?.SelectedItem?.Id,
                                            TargeAttrValueName=comboBox?.SelectedItem?.Value,
                                            SourceAttrValueName=string.Join(",",attr.CaptureMappingInfo.CaptureAttrMapping.CaptureAttrValueMappings?.OrderBy(s=>s.SourceAttrValueName).Select(s=>s.SourceAttrValueName))
                                        }
                                    }
                                });
                            }
                            break;

                        // For enum input, the selected item is itself the value text. Its id is
                        // the first child in Children whose Value equals it, and no match leaves
                        // the id null.
                        case InputTypeEnum.Enum:
                            if (attr.CaptureMappingInfo?.CaptureAttrMapping != null)
                            {
                                var comboBox = attr as ProductAttrNameForEnumInput;
                                captureAttrMappings.Add(new CaptureAttrMapping
                                {
                                    SourceAttrId = attr.CaptureMappingInfo.CaptureAttrMapping.SourceAttrId,
                                    SourceAttrName = attr.CaptureMappingInfo.CaptureAttrMapping.SourceAttrName,
                                    TargeAttrId = attr.Id,
                                    TargeAttrName = attr.Name,
                                    CaptureAttrValueMappings = new List<CaptureAttrValueMapping>
                                    {
                                        new CaptureAttrValueMapping
                                        {
                                            TargeAttrValueName=comboBox?.SelectedItem,
                                            TargeAttrValueId=comboBox?.Children?.FirstOrDefault(s=>s.Value==comboBox?.SelectedItem)?.Id,
                                            SourceAttrValueName=string.Join(",",attr.CaptureMappingInfo.CaptureAttrMapping.CaptureAttrValueMappings?.OrderBy(s=>s.SourceAttrValueName).Select(s=>s.SourceAttrValueName))
                                        }
                                    }
                                });
                            }
                            break;

                        case InputTypeEnum.SinglePullDown:
                        // Pull-down attributes copy every stored value mapping one for one, with
                        // ids and names on both sides, rather than only the selected values.
                        case InputTypeEnum.MultiPullDown://目前下拉框对应映射值，用这个会取所有
                            if (attr.CaptureMappingInfo?.CaptureAttrMapping != null)
                            {
                                captureAttrMappings.Add(new CaptureAttrMapping
                                {
                                    SourceAttrId = attr.CaptureMappingInfo.CaptureAttrMapping.SourceAttrId,
                                    SourceAttrName = attr.CaptureMappingInfo.CaptureAttrMapping.SourceAttrName,
                                    TargeAttrId = attr.Id,
                                    TargeAttrName = attr.Name,
                                    CaptureAttrValueMappings = attr.CaptureMappingInfo.CaptureAttrMapping.CaptureAttrValueMappings?.Select(
                                        s => new CaptureAttrValueMapping
                                        {
                                            SourceAttrValueId = s.SourceAttrValueId,
                                            SourceAttrValueName = s.SourceAttrValueName,
                                            TargeAttrValueId = s.TargeAttrValueId,
                                            TargeAttrValueName = s.TargeAttrValueName
                                        }
                                        ).ToList()
                                });
                            }
                            break;
                        // Check-box groups add no mapping, so any earlier mapping for them is lost
                        // when the list is replaced below.
                        case InputTypeEnum.CheckBoxGroup:
                            break;
                    }
                }
            }
            // The category id and name are copied at this moment. A category change made after
            // getMappingInfo runs is not reflected until the next save.
            if (Product.CaptureMappingInfo != null)
            {
                Product.CaptureMappingInfo.CaptureAttrMappings = captureAttrMappings;
                Product.CaptureMappingInfo.TargeCategoryId = Product.CategoryId;
                Product.CaptureMappingInfo.TargeCategoryName = Product.CategoryName;
            }
        }
        #endregion

        #region Button Method
        /// <summary>
        /// 产品保存
        /// </summary>
        public void ProductSave()
        {
            // Validation stops at the first attribute with a non-empty Error and shows only that
            // message. It returns before any waiting state is set or anything is saved.
            if (BasicAttributes.IsEmptyAndGreaterThanZero())
            {
                foreach (ProductAttr attr in BasicAttributes)
                {
                    string msg = attr.Error;
                    if (!string.IsNullOrEmpty(msg))
                    {
                        MessageBoxHelper.ShowMessage(msg);
                        return;
                    }
                }
            }
            // The waiting state set here belongs to the BLL, not to this view model's IsWaiting,
            // which only ResetProduct uses.
            _productBLL.IsWaiting = true;
            _productBLL.WaitMessage = "正在保存产品...";

            ThreadProxy.Execute(() =>
            {
                try
                {
                    // The mapping is rebuilt on the worker thread just before the save, so the
                    // stored product carries mappings that match the attributes as edited.
                    getMappingInfo();
                    return _productBLL.EnsureLocalLatest(Product, true, true);
                }
                finally
                {
                    // Runs whether the save returned or threw, so SelectRepeatProducts is called
                    // after every save attempt.
                    _productBLL.SelectRepeatProducts();
                }
            }, ProductSaveCallback);
        }
        /// <summary>
        /// 保存完成回调
        /// </summary>
        /// <param name="result"></param>
        private void ProductSaveCallback(ThreadProxyCallbackResult result)
        {
            // The waiting state is cleared first, so the UI is released even when the save failed.
            _productBLL.IsWaiting = false;
            _productBLL.WaitMessage = string.Empty;

            // An exception thrown by the save arrives here as result.Error, and its message goes
            // into the failure text. Otherwise the boxed result is the bool returned by
            // EnsureLocalLatest.
            if (result.HasError)
            {
                MessageBoxHelper.ShowMessage(Lang.ProductSaveTitle, string.Format(Lang.ProductSaveFailFormat, result.Error.Message));
                return;
            }
            if ((bool)result.Result)
            {
                MessageBoxHelper.ShowMessage(Lang.ProductSaveTitle, Lang.ProductSaveSuccessMessage);
            }
            else
            {
                MessageBoxHelper.ShowMessage(Lang.ProductSaveTitle, Lang.ProductSaveFailFormat);
            }
        }
        /// <summary>
        /// 保存为产品 -- 执行
        /// </summary>
        public void SaveAsProduct()
        {
            // Unlike ProductSave, this path neither validates attributes nor rebuilds the capture
            // mapping. The product is passed to SaveAsProduct as it stands.
            _productBLL.IsWaiting = true;
            ThreadProxy.Execute<AriseProduct, bool>(_productBLL.SaveAsProduct, Product, SaveAsProductCallback);
        }
        /// <summary>
        /// 保存为产品完成回调
        /// </summary>
        /// <param name="result"></param>
        private void SaveAsProductCallback(ThreadProxyCallbackResult result)
        {
            _productBLL.IsWaiting = false;
            if (result.HasError)
            {
                MessageBoxHelper.ShowMessage(Lang.ProductSaveAsTitle, string.Format(Lang.ProductSaveAsFailFormat, result.Error.Message));
                return;
            }
            // Only a true result shows a message; a false result ends without one.
            if ((bool)result.Result)
            {
                MessageBoxHelper.ShowMessage(Lang.ProductSaveAsTitle, Lang.ProductSaveAsSuccessMessage);
            }
        }
        /// <summary>
        /// 保存为草稿 -- 执行
        /// </summary>
        public void SaveDrafts()
        {
            _productBLL.IsWaiting = true;
            // The mapping is rebuilt here on the calling thread, before the draft save is handed
            // to the worker.
            getMappingInfo();
            ThreadProxy.Execute<AriseProduct, bool>(_productBLL.SaveDraft, Product, SaveDraftProductCallback);
        }
        /// <summary>
        /// 保存为草稿完成回调
        /// </summary>
        /// <param name="result"></param>
        private void SaveDraftProductCallback(ThreadProxyCallbackResult result)
        {
            _productBLL.IsWaiting = false;
            if (result.HasError)
            {
                MessageBoxHelper.ShowMessage(Lang.ProductSaveDraftTitle, string.Format(Lang.ProductSaveDraftFailFormat, result.Error.Message));
                return;
            }
            if ((bool)result.Result)
            {
                MessageBoxHelper.ShowMessage(Lang.ProductSaveDraftTitle, Lang.ProductSaveDraftSuccessMessage);
            }
        }
        /// <summary>
        /// 打开图片文件夹 -- 判断是否可以执行
        /// </summary>
        /// <param name="viewModel"></param>
        /// <returns></returns>
        private static bool OpenImageFolderCanExceute(ProductViewModel viewModel)
        {
            string folder;
            // The static OpenImageFolder command is enabled only while the product has an identity
            // and its image folder already exists on disk.
            return viewModel.TryGetProductImagePath(out folder);
        }
        /// <summary>
        /// 打开图片文件夹 -- 执行
        /// </summary>
        /// <param name="viewModel"></param>
        private static void OpenImageFolderExecuted(ProductViewModel viewModel)
        {
            string folder;
            if (viewModel.TryGetProductImagePath(out folder))
            {
                // Only files inside subfolders count. A folder with files at its top level but
                // empty subfolders is treated as empty and leads to the download dialog.
                string[] dircs = Directory.GetDirectories(folder);
                bool isExistsFiles = false;
                foreach (string dir in dircs)
                {
                    if (Directory.GetFiles(dir).Length != 0)
                    {
                        isExistsFiles = true;
                        break;
                    }
                }
                if (isExistsFiles)
                {
                    ProcessHelper.OpenDirectory(folder);
                }
                else
                {
                    // The dialog offers four watermark choices. The chosen ones arrive as
                    // downloadImages.SelectedItem, which is passed to DownloadProductImages.
                    DownloadImages downloadImages = new DownloadImages(new DownLoadWatermark[] { DownLoadWatermark.NoWatermark, DownLoadWatermark.Logo, DownLoadWatermark.WaterLogo, DownLoadWatermark.StyleMark }, DownloadImagesType.SelectFloder);
                    if (downloadImages.ShowDialog() == true)
                    {
                        // The product is reduced to a one-element AriseProductSimply array, which
                        // is the form DownloadProductImages takes.
                        var data = new AriseProductSimply[] { AriseProductSimply.ProductConverSimply(viewModel.Product) };
                        if (downloadImages.IsSaveAs)
                        {
                            // Save-as asks for a target folder, and cancelling that dialog queues
                            // nothing.
                            FolderBrowserDialog dialog = new FolderBrowserDialog();
                            if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                            {
                                // The download is queued to TaskEngine rather than run here. The
                                // chosen folder and true are passed as the path and the last flag.
                                TaskEngine.AddTask(new GTATask("下载图片", new Action<DownLoadWatermark[], string, AriseProductSimply[], bool, GTATask>(viewModel._productBLL.DownloadProductImages), true, true, downloadImages.SelectedItem, dialog.SelectedPath, data, true));
                            }
                        }
                        else
                        {
                            // Without save-as, an empty path and false are passed, leaving the
                            // destination to DownloadProductImages.
                            TaskEngine.AddTask(new GTATask("下载产品网络图片", new Action<DownLoadWatermark[], string, AriseProductSimply[], bool, GTATask>(viewModel._productBLL.DownloadProductImages), true, true, downloadImages.SelectedItem, "", data, false));
                        }
                    }
                }

            }
        }
        /// <summary>
        /// 尝试获取产品图片路径
        /// </summary>
        /// <param name="folder"></param>
        /// <returns></returns>
        private bool TryGetProductImagePath(out string folder)
        {
            // A null product or a blank ProductIdentity yields an empty folder and false.
            // Otherwise the path is returned in folder even when it does not exist, and the result
            // is then false.
            if (Product != null && !string.IsNullOrWhiteSpace(Product.ProductIdentity))
            {
                folder = _productBLL.GetProductImagePath(Product.ProductIdentity);
                return Directory.Exists(folder);
            }
            folder = string.Empty;
            return false;
        }
        /// <summary>
        /// 重置产品，恢复到第一次来的状态
        /// </summary>
        public void ResetProduct()
        {
            // Only a product with a stored local id can be reset. Otherwise nothing happens and no
            // message is shown.
            if (Product.ProLocalId > 0)
            {
                IsWaiting = true;
                // The stored copy is read again on a worker thread. Unsaved edits are discarded
                // once the callback assigns it.
                ThreadProxy.Execute<int, AriseProduct>(_productBLL.QureyLocalProductById, Product.ProLocalId, ResetProductCallback);
            }
        }
        /// <summary>
        /// 重置产品回调
        /// </summary>
        /// <param name="result"></param>
        private void ResetProductCallback(ThreadProxyCallbackResult result)
        {
            IsWaiting = false;
            if (result.HasError)
            {
                MessageBoxHelper.ShowMessage(Lang.ProductResetTitle, string.Format(Lang.ProductResetFailFormat, result.Error.Message));
                return;
            }
            // A null result leaves the current product unchanged and shows nothing.
            if (result.Result != null)
            {
                // Assigning through Product raises the change notification, so the view rebinds to
                // the reloaded product.
                this.Product = result.Result as AriseProduct;
                MessageBoxHelper.ShowMessage(Lang.ProductResetSuccessMessage);
            }
        }
        /// <summary>
        /// 重新下载
        /// </summary>
        public void DownloadProduct()
        {
            // Only a product with a ProductId can be synchronized. A product without one, such as
            // one passed through ProductConvert, gets a message instead.
            if (Product.ProductId.HasValue)
            {
                _productBLL.IsWaiting = true;
                _productBLL.WaitMessage = "正在同步产品...";
                ThreadProxy.Execute(() => _productBLL.DownloadSingle(Product.ProductId.Value), DownloadProductCallback);
            }
            else
            {
                MessageBoxHelper.ShowMessage("本地产品不支持同步");
            }
        }
        /// <summary>
        /// 下载回调
        /// </summary>
        /// <param name="result"></param>
        private void DownloadProductCallback(ThreadProxyCallbackResult result)
        {
            _productBLL.IsWaiting = false;
            _productBLL.WaitMessage = string.Empty;

            if (result.HasError)
            {
                MessageBoxHelper.ShowMessage(Lang.ProductSynchronizationTitle, string.Format(Lang.ProductDownloadFailFormat, result.Error.Message));
                return;
            }
            // As with reset, a null result keeps the current product and shows no message.
            if (result.Result != null)
            {
                this.Product = result.Result as AriseProduct;
                MessageBoxHelper.ShowMessage(Lang.ProductDownloadSuccessMessage);
            }
        }
        /// <summary>
        /// 保存并发布 -- 执行
        /// </summary>
        public void ProductSaveAndReleaseExecuted()
        {
            _productBLL.IsWaiting = true;
            _productBLL.WaitMessage = "正在保存并发布产品，请稍后...";
            // ProductSaveAndRelease runs on a worker thread. Any exception it throws, including
            // the intercept case, reaches the callback as result.Error.
            ThreadProxy.Execute(ProductSaveAndRelease, ProductSaveAndReleaseCallback);
        }
        /// <summary>
        /// 保存并发布
        /// </summary>
        /// <returns></returns>
        private bool ProductSaveAndRelease()
        {
            // The message is cleared first because CheckProhibitedProcess reports its findings
            // through Product.ErrorMessage, which is read just below.
            Product.ErrorMessage = string.Empty;
            _productBLL.GetWhiteWords();
            Entity.TortActionSetting tortActionSetting = _productBLL.GetTortActionSettings();
            _productBLL.CheckProhibitedProcess(false, tortActionSetting, new AriseProduct[] { Product });
            // isSkip starts true. With no finding, or with a tort action type that is neither
            // Intercept nor Remind, the product goes on to be saved and released.
            bool isSkip = true;
            if (!string.IsNullOrWhiteSpace(Product.ErrorMessage))
            {
                // Intercept stores the product locally as PublishFail with its message, then
                // throws. The callback shows that message, and nothing is released.
                if (tortActionSetting.SelectTortActionType == TortActionType.Intercept)
                {
                    Product.LocalState = ProductLocalStatus.PublishFail;
                    Product.ErrorMessage = Product.ErrorMessage;
                    _productBLL.EnsureLocalLatest(Product, true, true);
                    throw new Exception(Product.ErrorMessage);
                }
                else if (tortActionSetting.SelectTortActionType == TortActionType.Remind)
                {
                    // The dialog must be built and shown on the UI thread. Dispatcher.Invoke
                    // blocks this worker until the dialog closes, and only a true dialog result
                    // lets publishing continue.
                    System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        ProductProhibitedList productProhibitedList = new ProductProhibitedList(CurrentShop, new AriseProduct[] { Product });
                        isSkip = productProhibitedList.ShowDialog() == true;

                    }));
                }
            }
            try
            {
                getMappingInfo();
                // The && order matters: a refused reminder skips both save and release and returns
                // false, and a failed save skips the release.
                return isSkip && _productBLL.EnsureLocalLatest(Product, true, true) && _productBLL.ReleaseProduct(Product);
            }
            finally
            {
                // As in ProductSave, this runs after every attempt, including when the save or
                // release throws.
                _productBLL.SelectRepeatProducts();
            }
        }
        /// <summary>
        /// 保存并发布回调
        /// </summary>
        /// <param name="result"></param>
        private void ProductSaveAndReleaseCallback(ThreadProxyCallbackResult result)
        {
            _productBLL.IsWaiting = false;
            _productBLL.WaitMessage = string.Empty;

            if (result.HasError)
            {
                MessageBoxHelper.ShowMessage(Lang.ProductSaveTitle, string.Format(Lang.ProductSaveAndPublishFailFormat, result.Error.Message));
                return;
            }
            // On success, SelectRepeatProducts is called again here, after the call in
            // ProductSaveAndRelease's finally block.
            if ((bool)result.Result)
            {
                _productBLL.SelectRepeatProducts();
                MessageBoxHelper.ShowMessage(Lang.ProductSaveTitle, Lang.ProductSaveAndPublishSuccessMessage);
            }
            else
            {
                MessageBoxHelper.ShowMessage(Lang.ProductSaveTitle, Lang.ProductSaveAndPublishFailMessage);
            }
        }
        internal void SanycVideo()
        {
            // Delegates straight to the BLL on the calling thread; no waiting state or message is
            // set here.
            _productBLL.SanycVideo();
        }
        /// <summary>
        /// Callback for a module query. On success it finds the module titled "高级翻译" in the
        /// returned ModuleInfo array and opens the ModuleByPay dialog for its Id. On error it shows
        /// the error message in a dialog.
        /// </summary>
        private void QueryCallback(ThreadProxyCallbackResult result)
        {
            try
            {
                if (result.HasError)
                {
                    MessageBoxHelper.ShowDialogMessage(result.Error.Message, null);
                }
                else
                {
                    new ModuleByPay(new List<ModuleInfo>(result.Result as ModuleInfo[]).FirstOrDefault(x => x.Title == "高级翻译").Id, false).ShowDialog();
                }
            }
            catch (Exception)
            {

                throw;
            }
        }
        /// <summary>
        /// Translates the product being edited; "High" asks for the professional translation, which
        /// the SDK translation setting does not give (the same notice as the description's).
        /// </summary>
        public void TranslateAll(string tag)
        {
            // Only the exact tag "High" asks for professional translation; any other tag,
            // including null, translates normally.
            var professional = tag == "High";
            // Professional translation is refused when the stored translation configuration is
            // SDK, which is also the value passed to ToEmun as its default.
            if (professional && SettingBLL.CreateInstance().GetSetting(SettingKeys.TranslationConfiguration).ToEmun(TranslationConfiguration.SDK) == TranslationConfiguration.SDK)
            {
                MessageBoxHelper.ShowMessage("高级翻译仅限付费用户使用。");
                return;
            }
            // Translates the edited Product in place on the calling thread. No waiting state is
            // set around it.
            Traslateec(Product, professional);
        }

        public static bool Traslateec(AriseProduct product, bool Isprofessional)
        {
            // The first pass translates the product from Chinese to English through
            // TranslatorBLL.Translate. The method returns true on every path that finishes.
            new TranslatorBLL().Translate(product, LanguagesEnum.zh, LanguagesEnum.English, Isprofessional);
            // Details are then handled one by one, because each has its own locale and therefore
            // its own target language.
            if (product.Details.IsEmptyAndGreaterThanZero())
            {
                List<AriseProductDetailInfo> details = product.Details.ToList();
                foreach (AriseProductDetailInfo item in details)
                {
                    // The target starts as auto, and LocaleTransitionMethod.Convert derives it
                    // from the detail's Locale. The source language stays auto in the call below.
                    LanguagesEnum target = LanguagesEnum.auto;
                    target = LocaleTransitionMethod.Convert(target, item.Locale);
                    // Blank web descriptions are skipped, so no translation call is made for them.
                    if (!string.IsNullOrWhiteSpace(item.WebDetail))
                    {
                        // The HTML is translated by a new TranslatorBLL bound to
                        // AppContext.CurrentShop and this product's id, not to a shop passed into
                        // this static method.
                        item.WebDetail = new TranslatorBLL(AppContext.CurrentShop, product.ProductId).TranslateForHtml(item.WebDetail, LanguagesEnum.auto, target, Isprofessional);
                    }
                }
                // Items are changed in place, and the list is copied back into a new array
                // assigned to Details.
                product.Details = details.ToArray();
            }
            return true;
        }
        internal void ProductConvert(AriseProduct product)
        {
            // Clearing the local id, ProductId, status and identity turns the product into a new,
            // unsaved one. ResetProduct then does nothing, DownloadProduct refuses to sync, and
            // the image-folder command stays disabled.
            product.ProLocalId = 0;
            product.ProductId = null;
            product.ProductStatus = null;
            product.ProductIdentity = null;
            // LocalState goes back to None, so earlier states such as PublishFail are not carried
            // into the converted product.
            product.LocalState = ProductLocalStatus.None;
            // Assigned through the property, so the asynchronous notification above applies.
            Product = product;
        }
        #endregion

        #region RelayCommant Method
        /// <summary>
        /// 打开图片文件夹
        /// </summary>
        public static RelayCommand<ProductViewModel> OpenImageFolder = new RelayCommand<ProductViewModel>(OpenImageFolderExecuted, OpenImageFolderCanExceute);
        #endregion
    }
}
