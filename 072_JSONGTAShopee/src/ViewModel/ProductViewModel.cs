/*
 * Wraps one Shopee product for a WPF editing view. It holds the product and its shop, raises
 * property-change notifications for binding, and hands long-running work to ThreadProxy: save,
 * save-and-publish, reset, download, save-as, channel refresh and translation. Each of those jobs
 * has a callback that clears the wait state and shows a message box. The shop passed to the
 * constructor selects the ProductBLL, ProductCategoryBLL and BasicTemplateBLL instances, and every
 * product load copies the BLL's currency code onto the product. Before a save, the bound pictures
 * become the product's Images and the attribute capture mappings are rebuilt from BasicAttributes;
 * the file also defines the event arguments used when images are selected.
 */
using JSON.GTA.ComponentModel;
using JSON.GTA.Entity;
using JSON.GTA.Shopee.Entity;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System;
using JSON.GTA.Utilities;
using JSON.GTA.Commands;
using JSON.GTA.ControlLibrary;
using JSON.GTA.BLL;
using JSON.GTA.BasicLibrary;
using JSON.GTA.Shopee.BLL;
using JSON.GTA.API.Contract;



namespace JSON.GTA.Shopee.ViewModel
{
    public class ProductViewModel : INotifyPropertyChanged
    {

        #region 当属性更改时触发
        /// <summary>
        /// The backing field is written out by hand so that NonSerialized can be applied to it,
        /// which keeps subscribed handlers out of binary serialization of this object.
        /// </summary>
        [NonSerialized]
        private PropertyChangedEventHandler _propertyChanged;
        public event PropertyChangedEventHandler PropertyChanged {
            add {
                _propertyChanged += value;
            }
            remove {
                _propertyChanged -= value;
            }
        }

        protected virtual void OnPropertyChanged(string propertyName)
        {
            // With no subscribers the delegate field is null, and invoking it would throw a
            // NullReferenceException, so the event is raised only when someone is listening.
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion

        /// <summary>
        /// Shared business object for the current shop; besides doing the work, its IsWait and
        /// WaitMessage drive the wait indicator for save, publish, download and save-as.
        /// </summary>
        public readonly ProductBLL _productBLL;
		public ProductCategoryBLL categoryBLL { get; private set; }

		/// <summary>
		/// 当前店铺
		/// </summary>
		public OnlineShop CurrentShop { get; private set; }
		public StoreType StoreType { get; private set; }

        #region 构造函数
        /// <summary>
        /// When isNew is true a blank ShopeeProduct is created; when false, Product stays null
        /// until the other constructor, LocalId, or a reset or download callback supplies one.
        /// </summary>
        public ProductViewModel(bool isNew, OnlineShop currentShop)
        {
            this.CurrentShop = currentShop;
            this.StoreType = currentShop.StoreType;
            //统一用 ProductBLL.CreateInstance(store)
            this._productBLL = ProductBLL.CreateInstance(currentShop);
			this.categoryBLL = ProductCategoryBLL.CreateInstance(currentShop);

            this.BasicTemplateBLL = BasicTemplateBLL.CreateInstance(currentShop);

            if (isNew)
            {
                this.Product = new ShopeeProduct();
            }

            // Product is null here whenever isNew was false, so the currency copy is skipped and
            // left to the chaining constructor or LoadData.
            if (Product != null)
            {
                // The chained assignment sets the view model's CurrencyCode first, raising its
                // change notification, and then stamps the same code onto the product.
                Product.Currency = CurrencyCode = this._productBLL.CurrencyCode;
            }
        }

        /// <summary>
        /// Chains with isNew false so no throwaway blank product is built; a null product leaves
        /// Product null and CurrencyCode unset.
        /// </summary>
        public ProductViewModel(ShopeeProduct product, OnlineShop currentShop)
            : this(false, currentShop)
        {
            if (product != null)
            {
                this.Product = product;
                Product.Currency = CurrencyCode = this._productBLL.CurrencyCode;
            }
        }
        #endregion

        /// <summary>
        /// Chooses where ViewModelWaitMessage sends the wait state: true uses this view model's
        /// IsWaiting/WaitMessage, false uses the ProductBLL's.
        /// </summary>
        public bool IsEditProduct { get; set; }

        #region 基础信息属性
        public BasicTemplateBLL BasicTemplateBLL { get; private set; }

        #region 选择基础信息模板[唯一标识]
        private string _selectBasisInfoValue;
        /// <summary>
        /// Holds the FileName of the chosen basic template; SetProductBasicInfo matches BasisItems
        /// against this exact value.
        /// </summary>
        public string SelectBasisInfoValue
        {
            get
            { return _selectBasisInfoValue; }
            set
            {
                if (_selectBasisInfoValue != value)
                {
                    _selectBasisInfoValue = value;
                    OnPropertyChanged("SelectBasisInfoValue");
                }
            }

        }
        #endregion

        /// <summary>
        /// 设置产品的基础信息属性
        /// </summary>
        public void SetProductBasicInfo()
        {
            // A null or empty selection leaves every product field unchanged.
            if (!string.IsNullOrEmpty(SelectBasisInfoValue))
            {
                // Takes the template whose FileName equals the selection, and the following lines
                // copy its packaging, logistics, condition and preorder fields onto the product.
                var basicConfigInfo = BasicTemplateBLL.BasisItems.FirstOrDefaultForThread(w => w.FileName == SelectBasisInfoValue);

                this.Product.CategoryId = basicConfigInfo.CategoryID;
                this.Product.PackageWidth = basicConfigInfo.PackageWidth;
                this.Product.PackageLength = basicConfigInfo.PackageLength;
                this.Product.PackageHeight = basicConfigInfo.PackageHeight;
                this.Product.Logistics = basicConfigInfo.Logistics;
                // The template's GrossWeight is stored in the product's Weight;
                // GetProductBasicInfo maps it back the other way.
                this.Product.Weight = basicConfigInfo.GrossWeight;
                this.Product.Condition = basicConfigInfo.Condition;
                this.Product.IsPreorder = basicConfigInfo.IsPreorder;
                this.Product.ShipToDays = basicConfigInfo.ShipToDays;

            }
        }

        /// <summary>
        /// 获取产品的基础属性信息
        /// </summary>
        /// <returns></returns>
        public BasisProductConfigInfo GetProductBasicInfo()
        {
            // Builds a template object from the same nine product fields that SetProductBasicInfo
            // writes, so the values taken from a product can be applied to another product
            // unchanged.
            var basicConfigInfo = new BasisProductConfigInfo
            {
                CategoryID = Product.CategoryId,
                Condition = this.Product.Condition,
                GrossWeight = Product.Weight,
                IsPreorder = Product.IsPreorder,
                Logistics = Product.Logistics,
                PackageHeight = Product.PackageHeight,
                PackageLength = Product.PackageLength,
                PackageWidth = Product.PackageWidth,
                ShipToDays = Product.ShipToDays,
            };
            return basicConfigInfo;
        }

        #endregion

        /// <summary>
        /// Routes the wait flag and text according to IsEditProduct, so the indicator appears on
        /// whichever surface is showing the product.
        /// </summary>
        public void ViewModelWaitMessage(bool isWait, string waitMessage)
        {
            if (this.IsEditProduct)
            {
                this.IsWaiting = isWait;
                this.WaitMessage = waitMessage;
            }
            else
            {
                this._productBLL.IsWait = isWait;
                this._productBLL.WaitMessage = waitMessage;
            }
        }

        #region 货币
        private string _currencyCode;
        public string CurrencyCode
        {
            get
            { return _currencyCode; }
            set
            {
                if (_currencyCode != value)
                {
                    _currencyCode = value;
                    OnPropertyChanged("CurrencyCode");
                }
            }
        }
        #endregion

        #region 产品 

        private ShopeeProduct _product;
        /// <summary>
        /// The setter raises the change notification only when a different instance is assigned;
        /// changing fields inside the same product raises nothing here.
        /// </summary>
        public ShopeeProduct Product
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
        #endregion

        #region 产品的属性
        private ReadOnlyCollection<ProductAttr> _basicAttributes;

        public ReadOnlyCollection<ProductAttr> BasicAttributes
        {
            get { return _basicAttributes; }
            set
            {
                if (_basicAttributes != value)
                {
                    _basicAttributes = value;
                    OnPropertyChanged("BasicAttributes");
                }
            }
        }

        #endregion

        #region 等待状态
        private bool _isWaiting;
        public bool IsWaiting
        {
            get { return _isWaiting; }
            set
            {
                if (_isWaiting != value)
                {
                    _isWaiting = value;
                    OnPropertyChanged("IsWaiting");
                }
            }
        }

        /// <summary>
        /// 请求时显示等待图文字
        /// </summary>
        private string _waitMessage;

        public string WaitMessage
        {
            get
            {
                return _waitMessage;
            }
            set
            {
                if (_waitMessage != value)
                {
                    _waitMessage = value;
                    this.OnPropertyChanged("WaitMessage");
                }
            }
        }
        #endregion

        #region 本地商品主键ID
        private int _localId;

        /// <summary>
        /// The setter has no equality check and raises no notification; every assignment, even of
        /// the same id, reloads the product from local storage.
        /// </summary>
        public int LocalId
        {
            get
            {
                return _localId;
            }
            set
            {
                _localId = value;
                this.LoadData();
            }
        }
        #endregion


        #region 从本地查询产品
        /// <summary>
        /// An id of 0 or less clears Product; a positive id queries local storage, and a null
        /// result leaves Product null without touching the currency.
        /// </summary>
        private void LoadData()
        {
            if (LocalId > 0)
            {
                this.Product = _productBLL.QureyLocalProductById(LocalId);
                if (this.Product != null)
                {
                    Product.Currency = CurrencyCode = this._productBLL.CurrencyCode;
                }

            }
            else
            {
                this.Product = null;
            }

        }
        #endregion


        #region 保存商品
        /// <summary>
        /// 获取映射信息
        /// </summary>
        private void getMappingInfo()
        {
            // The list is built fresh on each call and later assigned whole, so earlier mappings
            // are replaced, not merged.
            var captureAttrMappings = new List<CaptureAttrMapping>();
            // Attributes are scanned only when the product carries capture mapping info and
            // BasicAttributes passes IsEmptyAndGreaterThanZero.
            if (Product.CaptureMappingInfo != null && BasicAttributes.IsEmptyAndGreaterThanZero())
            {
                foreach (var item in BasicAttributes)
                {
                    // Each attribute that has a capture mapping adds one entry. List-box and
                    // drop-down entries record the chosen target value, plain text boxes record
                    // only source names, and unit text boxes copy every value mapping.
                    switch (item.InputType)
                    {
                        case AttributeInputType.NameForListBox:
                            if (item.CaptureMappingInfo?.CaptureAttrMapping != null)
                            {
                                // The as-cast yields null if the attribute is not that subtype,
                                // and the null-conditional then leaves the target value name null
                                // instead of throwing.
                                var proAttrForListBox = item as ProductAttrNameForListBox;
                                // Source value names are sorted and joined with commas, so source
                                // values Red and Blue give "Blue,Red"; a null value list gives an
                                // empty string.
                                captureAttrMappings.Add(new CaptureAttrMapping
                                {
                                    SourceAttrId = item.CaptureMappingInfo.CaptureAttrMapping.SourceAttrId,
                                    SourceAttrName = item.CaptureMappingInfo.CaptureAttrMapping.SourceAttrName,
                                    TargeAttrName = item.Name,
                                    TargeAttrId = item.Id,
                                    CaptureAttrValueMappings = new List<CaptureAttrValueMapping> {
                        new CaptureAttrValueMapping { TargeAttrValueName =proAttrForListBox?.SelectedItemValue, SourceAttrValueName = String.Join(",", item.CaptureMappingInfo.CaptureAttrMapping.CaptureAttrValueMappings?.OrderBy(s=>s.SourceAttrValueName).Select(s=>s.SourceAttrValueName) ?? Enumerable.Empty<string>())}
                        }
                                });
                            }
                            break;
                        case AttributeInputType.DropDownList:

                            if (item.CaptureMappingInfo?.CaptureAttrMapping != null)
                            {
                                // Same cast-and-null pattern as the list box; an attribute with no
                                // SelectedItem produces null target id and name.
                                var proAttrForDropDown = item as ProductAttrNameForDropDown;
                                captureAttrMappings.Add(new CaptureAttrMapping
                                {
                                    SourceAttrId = item.CaptureMappingInfo.CaptureAttrMapping.SourceAttrId,
                                    SourceAttrName = item.CaptureMappingInfo.CaptureAttrMapping.SourceAttrName,
                                    TargeAttrName = item.Name,
                                    TargeAttrId = item.Id,
                                    CaptureAttrValueMappings = new List<CaptureAttrValueMapping> {
                        new CaptureAttrValueMapping
                        {
                             TargeAttrValueId = proAttrForDropDown?.SelectedItem?.Id,
                             TargeAttrValueName =proAttrForDropDown?.SelectedItem?.ValueName,
                             SourceAttrValueName = String.Join(",", item.CaptureMappingInfo.CaptureAttrMapping.CaptureAttrValueMappings?.OrderBy(s=>s.SourceAttrValueName).Select(s=>s.SourceAttrValueName) ?? Enumerable.Empty<string>())
                        }
                }
                                });
                            }
                            break;
                        case AttributeInputType.TextBox:
                            if (item.CaptureMappingInfo?.CaptureAttrMapping != null)
                            {
                                // A text box has no selectable target value, so only the joined
                                // source value names are recorded.
                                captureAttrMappings.Add(new CaptureAttrMapping
                                {
                                    SourceAttrId = item.CaptureMappingInfo.CaptureAttrMapping.SourceAttrId,
                                    SourceAttrName = item.CaptureMappingInfo.CaptureAttrMapping.SourceAttrName,
                                    TargeAttrName = item.Name,
                                    TargeAttrId = item.Id,
                                    CaptureAttrValueMappings = new List<CaptureAttrValueMapping> {
                        new CaptureAttrValueMapping
                        {
                            SourceAttrValueName = String.Join(",", item.CaptureMappingInfo.CaptureAttrMapping.CaptureAttrValueMappings?.OrderBy(s=>s.SourceAttrValueName).Select(s=>s.SourceAttrValueName) ?? Enumerable.Empty<string>())
                        }
                }
                                });
                            }
                            break;
                        // Both unit input types share this branch, which copies each source value
                        // mapping one-for-one with ids and names; a null source list gives a null
                        // mapping list.
                        case AttributeInputType.TextBoxWithUser_DefinedUnit:
                        case AttributeInputType.TextBoxWithUser_DefinedUnitSize:
                            if (item.CaptureMappingInfo?.CaptureAttrMapping != null)
                            {
                                captureAttrMappings.Add(new CaptureAttrMapping
                                {
                                    SourceAttrId = item.CaptureMappingInfo.CaptureAttrMapping.SourceAttrId,
                                    SourceAttrName = item.CaptureMappingInfo.CaptureAttrMapping.SourceAttrName,
                                    TargeAttrName = item.Name,
                                    TargeAttrId = item.Id,
                                    CaptureAttrValueMappings = item.CaptureMappingInfo.CaptureAttrMapping.CaptureAttrValueMappings?.Select(s => new CaptureAttrValueMapping
                                    {
                                        SourceAttrValueId = s.SourceAttrValueId,
                                        SourceAttrValueName = s.SourceAttrValueName,
                                        TargeAttrValueId = s.TargeAttrValueId,
                                        TargeAttrValueName = s.TargeAttrValueName
                                    }).ToList()
                                });
                            }
                            break;
                        // Any other input type contributes no mapping.
                        default:
                            break;

                    }
                }
            }

            // When mapping info exists, the list is assigned even if empty, and the target
            // category id and name are taken from the product as it stands at save time.
            if (Product.CaptureMappingInfo != null)
            {
                Product.CaptureMappingInfo.CaptureAttrMappings = captureAttrMappings;
                Product.CaptureMappingInfo.TargeCategoryId = Product.CategoryId;
                Product.CaptureMappingInfo.TargeCategoryName = Product.CategoryName;
            }
        }


        /// <summary>
        /// Images, description type and mappings are prepared on the calling thread; only the local
        /// save runs through ThreadProxy, and ProductSaveCallback handles the result.
        /// </summary>
        public void ShopeeProductSave()
        {

            this._productBLL.IsWait = true;
            this._productBLL.WaitMessage = "正在保存产品...";
            // Every plain save forces the description type to normal.
            this.SetProMainImage(); Product.DescriptionType = ProductDescriptionType.normal;
            getMappingInfo();
            // Passes EnsureLocalLatest with the product and two true flags; its return value
            // reaches the callback as result.Result.
            ThreadProxy.Execute(_productBLL.EnsureLocalLatest, Product, true, true, ProductSaveCallback);

        }

        /// <summary>
        /// Rebuilds Images from the bound picture list, skipping blank URIs and keeping each
        /// watermark flag. Three entries with one blank give two images, and a null picture list
        /// sets Images to null.
        /// </summary>
        private void SetProMainImage()
        {
            if (Product.BindingPictureControl != null)
            {
                var imgs = new List<ShopeeProImage>();
                foreach (var img in Product.BindingPictureControl)
                {
                    if (!string.IsNullOrWhiteSpace(img.ImageUri))
                    {
                        imgs.Add(new ShopeeProImage(img.ImageUri) { IsWatermark = img.IsWatermark });
                    }

                }
                Product.Images = imgs.ToArray();
            }
            else
            {
                Product.Images = null;
            }
        }

        /// <summary>
        /// 产品保存后的回调
        /// </summary>
        /// <param name="result"></param>
        private void ProductSaveCallback(ThreadProxyCallbackResult result)
        {
            // The BLL wait state is cleared before any message box, so the indicator is gone while
            // the user reads the outcome.
            this._productBLL.IsWait = false;
            this._productBLL.WaitMessage = string.Empty;
            if (result.HasError)
            {
                MessageBoxHelper.ShowMessage(Lang.ProductSaveTitle, string.Format(Lang.ProductSaveFailFormat, result.Error.Message));
            }
            else
            {
                // Result is unboxed to bool, so the worker must return a bool; a null or non-bool
                // result would throw here.
                string message = (bool)result.Result ? Lang.ProductSaveSuccessMessage : Lang.ProductSaveFailFormat;
                MessageBoxHelper.ShowMessage(Lang.ProductSaveTitle, message);
            }
        }
        #endregion

        #region 保存并且发布
        /// <summary>
        /// Images are built on the calling thread, while mapping and saving happen inside
        /// ProductSaveAndRelease on the worker.
        /// </summary>
        public void ProductSaveAndReleaseExecuted(bool isPush = false)
        {
            this._productBLL.IsWait = true;
            this._productBLL.WaitMessage = "正在保存并发布产品，请稍后...";
            this.SetProMainImage();
            ThreadProxy.Execute(ProductSaveAndRelease, isPush, ProductSaveAndReleaseCallback);
        }

        private bool ProductSaveAndRelease(bool isPush)
        {
            // Unlike the plain save, the mappings are rebuilt on the worker thread.
            getMappingInfo();
            bool isSuccessSave = _productBLL.EnsureLocalLatest(Product, true, true);
            // The && short-circuits, so publishing is tried only after a successful local save,
            // and a failure in either step returns false.
            return isSuccessSave && _productBLL.ReleaseProduct(Product);
        }

        /// <summary>
        /// Three outcomes: an exception shows its message in the fail format, true shows success,
        /// and false shows the generic publish-failure text.
        /// </summary>
        private void ProductSaveAndReleaseCallback(ThreadProxyCallbackResult result)
        {
            this._productBLL.IsWait = false;
            this._productBLL.WaitMessage = string.Empty;
            if (result.HasError)
            {
                MessageBoxHelper.ShowMessage(Lang.ProductSaveTitle, string.Format(Lang.ProductSaveAndPublishFailFormat, result.Error.Message));
            }
            else if ((bool)result.Result)
            {
                MessageBoxHelper.ShowMessage(Lang.ProductSaveTitle, Lang.ProductSaveAndPublishSuccessMessage);
            }
            else
            {
                MessageBoxHelper.ShowMessage(Lang.ProductSaveTitle, Lang.ProductSaveAndPublishFailMessage);
            }
        }

        #endregion


        #region 上传视频方法

        public void SanycVideo(OnlineShop onlineShop)
        {
            this._productBLL.SanycVideo(onlineShop);
        }

        /// <summary>
        /// Sets IsDelInvalidVideo before delegating the upload; the VideoInfo overload below leaves
        /// that flag alone.
        /// </summary>
        public void UploadVideo(string videoUrl, int videoId)
        {
            IsDelInvalidVideo = true;
            this._productBLL.UploadVideo(videoUrl, videoId);

        }
        public void UploadVideo(VideoInfo model)
        {
            this._productBLL.UploadVideo(model);
        }

        #endregion

        #region 删除失效视频
        private bool _isDelInvalidVideo;
        public bool IsDelInvalidVideo
        {
            get { return _isDelInvalidVideo; }
            set
            {
                if (_isDelInvalidVideo != value)
                {
                    _isDelInvalidVideo = value;
                    OnPropertyChanged("IsDelInvalidVideo");
                }
            }
        }
        #endregion

        #region 翻译-【ali】

        /// <summary>
        /// Uses the view model's own IsWaiting rather than the BLL's, and the callback clears it
        /// whether or not translation failed, with no message shown.
        /// </summary>
        public void TranslateAli()
        {
            this.IsWaiting = true;
            ThreadProxy.Execute(() =>
            {
                // The target language follows the shop's country code: TW gives zh_TW, TH gives
                // th, VN gives vi, ID gives id, and any other code falls back to zh.
                var languages = LanguagesEnum.zh;

                if (_productBLL.CountryCode == "TW")
                {
                    languages = LanguagesEnum.zh_TW;
                }
                else if (_productBLL.CountryCode == "TH")
                {
                    languages = LanguagesEnum.th;
                }
                else if (_productBLL.CountryCode == "VN")
                {
                    languages = LanguagesEnum.vi;
                }
                else if(_productBLL.CountryCode == "ID")
                {
                    languages = LanguagesEnum.id;
                }

                // The source language is auto, so TranslatorBLL receives no fixed source, and the
                // product is passed as the object to translate.
                new TranslatorBLL().Translate(this.Product, LanguagesEnum.auto, languages);
            }, (result) => { this.IsWaiting = false; });
        }


        #endregion

        #region 重置产品
        /// <summary>
        /// Resets by LocalId, so the product must have been loaded through LocalId for the correct
        /// record to be reset.
        /// </summary>
        public void ResetProduct()
        {
            this.IsWaiting = true;
            ThreadProxy.Execute(this._productBLL.ResetProduct, this.LocalId, ResetProductCallback);
        }

        private void ResetProductCallback(ThreadProxyCallbackResult result)
        {
            this.IsWaiting = false;
            if (result.HasError)
            {
                MessageBoxHelper.ShowMessage(Lang.ProductResetTitle, string.Format(Lang.ProductResetFailFormat, result.Error.Message));
            }
            else if (result.Result != null)
            {
                // The as-cast yields null if the worker returns another type; a null result skips
                // this branch and shows nothing.
                this.Product = result.Result as ShopeeProduct;
                MessageBoxHelper.ShowMessage(Lang.ProductResetSuccessMessage);
            }
        }

        #endregion   
        #region 下载产品

        /// <summary>
        /// Sends the current Product object to be synchronised, and the callback swaps in whatever
        /// product the BLL returns.
        /// </summary>
        public void DownloadProduct()
        {
            this._productBLL.IsWait = true;
            this._productBLL.WaitMessage = "正在同步产品...";
            ThreadProxy.Execute(this._productBLL.DownloadProduct, this.Product, DownloadProductCallback);
        }

        private void DownloadProductCallback(ThreadProxyCallbackResult result)
        {
            this._productBLL.IsWait = false;
            this._productBLL.WaitMessage = string.Empty;
            if (result.HasError)
            {
                MessageBoxHelper.ShowMessage(Lang.ProductSaveTitle, string.Format(Lang.ProductDownloadFailFormat, result.Error.Message));
            }
            else if (result.Result != null)
            {
                this.Product = result.Result as ShopeeProduct;
                MessageBoxHelper.ShowMessage(Lang.ProductDownloadSuccessMessage);
            }
        }
        #endregion 下载产品

        #region 另存产品
        public void SaveAsProduct()
        {
            this._productBLL.IsWait = true;
            // Only IsWait is set here, so no wait text accompanies the indicator.
            ThreadProxy.Execute(this._productBLL.SaveAsProduct, this.LocalId, SaveAsProductCallback);
        }

        private void SaveAsProductCallback(ThreadProxyCallbackResult result)
        {
            this._productBLL.IsWait = false;
            if (result.HasError)
            {
                MessageBoxHelper.ShowMessage(Lang.ProductSaveAsTitle, string.Format(Lang.ProductSaveAsFailFormat, result.Error.Message));
            }
            else if ((bool)result.Result)
            {
                // Runs SelectRepeatProducts before the success message; a false result falls
                // through and shows nothing.
                _productBLL.SelectRepeatProducts();
                MessageBoxHelper.ShowMessage(Lang.ProductSaveAsTitle, Lang.ProductSaveAsSuccessMessage);
            }
        }
        #endregion

        #region 打开图片文件夹
        /// <summary>
        /// A static command shared by all instances, with the view model passed as the command
        /// parameter. CanExecute and Execute each recompute the path, so the folder must exist at
        /// both moments.
        /// </summary>
        public static RelayCommand<ProductViewModel> OpenImageFolder = new RelayCommand<ProductViewModel>(OpenImageFolderExecuted, OpenImageFolderCanExceute);

        private static bool OpenImageFolderCanExceute(ProductViewModel viewModel)
        {
            string folder;
            return viewModel.TryGetProductImagePath(out folder);
        }

        private static void OpenImageFolderExecuted(ProductViewModel viewModel)
        {
            string folder;
            if (viewModel.TryGetProductImagePath(out folder))
            {
                ProcessHelper.OpenDirectory(folder);
            }
        }

        /// <summary>
        /// Needs a product with a non-blank ProductIdentity and reports whether the resolved
        /// directory exists; otherwise folder is empty and the result is false.
        /// </summary>
        private bool TryGetProductImagePath(out string folder)
        {
            if (this.Product != null && !string.IsNullOrWhiteSpace(Product.ProductIdentity))
            {
                folder = _productBLL.GetProductImagePath(Product.ProductIdentity);
                return System.IO.Directory.Exists(folder);
            }
            {
                folder = string.Empty;
                return false;
            }
        }
        #endregion

        #region 刷新渠道
        /// <summary>
        /// 刷新渠道
        /// </summary>
        public void RefreshChannels()
        {
            // The flag goes to this view model's IsWaiting while the text goes to the BLL's
            // WaitMessage.
            IsWaiting = true;
            _productBLL.WaitMessage = "正在同步产品...";
            ThreadProxy.Execute(this._productBLL.RefreshChannels, this.RefreshChannelsCallback);
        }

        private void RefreshChannelsCallback(ThreadProxyCallbackResult result)
        {
            this.IsWaiting = false;
            this._productBLL.WaitMessage = string.Empty;
            if (result.HasError)
            {
                MessageBoxHelper.ShowMessage("渠道刷新失败", "渠道以及运费刷新失败，失败原因" + result.Error.Message);
            }
            else if (result.Result != null)
            {
                // The as-cast turns a result of any other type into null, which is then stored as
                // the product's logistics data.
                this.Product.LogisticsData = result.Result as ShopeeLogisticsInfo[];
                MessageBoxHelper.ShowMessage("渠道刷新成功!");
            }
        }
        #endregion
    }

    #region 图片选择事件自定义参数
    /// <summary>
    /// 图片选择事件自定义参数
    /// </summary>
    public class SelectImageEventArgs : EventArgs
    {
        /// <summary>
        /// Cancel starts false so that a handler must opt in to stopping the selection, and Type is
        /// fixed for the life of the arguments.
        /// </summary>
        public SelectImageEventArgs(SelectImageType type)
        {
            this.Type = type;
            this.Cancel = false;
        }
        /// <summary>
        /// 图片地址字符串
        /// </summary>
        public IEnumerable<string> Images { get; set; }
        /// <summary>
        /// 图片地址
        /// </summary>
        public IEnumerable<Uri> ImagesUrl;

        /// <summary>
        /// 是否取消
        /// </summary>
        public bool Cancel { get; set; }

        /// <summary>
        /// 选择类型
        /// </summary>
        public SelectImageType Type { get; private set; }
    }
    #endregion
}
