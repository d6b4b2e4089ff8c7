/*
 * A view model behind a product editor that holds one TikTokProductInfo, the category data that
 * governs it (rule, brands, basic and SKU attributes), and the pick lists the editor binds to. The
 * constructor ties it to an OnlineShop and builds the ProductBLL used by every action; the product
 * then comes from the isNew template, from LocalId, or from a direct Product assignment. Save,
 * release, save-as, draft, reset and download each run SetProductInfo or a check first, hand the
 * work to ThreadProxy.Execute and report in a matching callback through MessageBoxHelper.
 * IDataErrorInfo validates only the exemption reason, which the Product setter re-derives whenever
 * the product changes.
 */
using JSON.GTA.API.Contract;
using JSON.GTA.Commands;
using JSON.GTA.ControlLibrary;
using JSON.GTA.TikTok.Entity;
using JSON.GTA.TikTok.Entity.Enum;
using JSON.GTA.Utilities;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows;
using JSON.GTA.Entity;
using JSON.GTA.TikTok.BLL;
using JSON.GTA.BasicLibrary;
using JSON.GTA.BLL;

namespace JSON.GTA.TikTok.ViewModels
{
    using Lang = JSON.GTA.TikTok.Properties.Lang;

    public class ProductViewModel : NotifyPropertyBase, IDataErrorInfo
    {
        #region 属性方法区域

        /// <summary>
        /// Set once in the constructor; it is the shop passed both to ProductBLL.CreateInstance and
        /// to TranslatorBLL in TranslateAll.
        /// </summary>
        public OnlineShop CurrentShop { get; private set; }

        /// <summary>
        /// Built per shop in the constructor and shared by every load, save, release and download
        /// call below; its IsWaiting and WaitMessage are the ones the save and download paths
        /// toggle, not this view model's own pair.
        /// </summary>
        public ProductBLL _productBLL { get; private set; }
        public ProductBasisInfoBLL ProductBasis { get; private set; }

        List<TikTokAttributesValue> _packagedimensionunit;
        /// <summary>
        /// 包装尺寸单位
        /// </summary>
        public List<TikTokAttributesValue> Packagedimensionunit
        {
            get { return _packagedimensionunit; }
            set
            {
                if (_packagedimensionunit != value)
                {
                    _packagedimensionunit = value;
                    OnPropertyChanged("Packagedimensionunit");
                }
            }
        }

        List<TikTokAttributesValue> _deliveryservices;
        /// <summary>
        /// 配送服务
        /// </summary>
        public List<TikTokAttributesValue> Deliveryservices
        {
            get { return _deliveryservices; }
            set
            {
                if (_deliveryservices != value)
                {
                    _deliveryservices = value;
                    OnPropertyChanged("Deliveryservices");
                }
            }
        }

        /// <summary>
        /// Starts with every TikTokWarrantyPeriodEnum value, in the order Enum.GetValues returns
        /// them, so the list needs no setup elsewhere.
        /// </summary>
        TikTokWarrantyPeriodEnum[] _warrantyPeriods = Enum.GetValues(typeof(TikTokWarrantyPeriodEnum)).OfType<TikTokWarrantyPeriodEnum>().ToArray();
        /// <summary>
        /// 质保类型
        /// </summary>
        public TikTokWarrantyPeriodEnum[] WarrantyPeriods
        {
            get { return _warrantyPeriods; }
            set
            {
                if (_warrantyPeriods != value)
                {
                    _warrantyPeriods = value;
                    OnPropertyChanged("WarrantyPeriods");
                }
            }
        }

        /// <summary>
        /// A plain field, so changing it raises no PropertyChanged and bindings will not see the
        /// new value.
        /// </summary>
        public bool IsEditProduct = false;

        TikTokProductInfo _product;
        public TikTokProductInfo Product
        {
            get { return _product; }
            set
            {
                // Reference comparison: assigning the same instance does nothing, so the exemption
                // reason below is only re-derived for a different object.
                if (_product != value)
                {
                    _product = value;
                    OnPropertyChanged("Product");

                    // 切换产品，重置豁免原因
                    if (value != null && value.Exemptionofidentifiercode.IsEmptyAndGreaterThanZero())
                    {
                        // Takes the first stored exemption code and casts it to the enum, e.g. an
                        // Exemptionofidentifiercode of [2] selects (ExemptionReasonType)2; when
                        // the check fails, or value is null, the selection is cleared so the
                        // previous product's reason does not carry over.
                        SelectExemptionReasonType = (TikTok.Entity.Enum.ExemptionReasonType)value.Exemptionofidentifiercode.FirstOrDefault();
                    }
                    else
                    {
                        SelectExemptionReasonType = null;
                    }

                }
            }
        }

        TikTokCategoryRule _categoryRule;
        public TikTokCategoryRule CategoryRule
        {
            get { return _categoryRule; }
            set
            {
                if (_categoryRule != value)
                {
                    _categoryRule = value;
                    OnPropertyChanged("CategoryRule");
                }
            }
        }

        ShowTranslateShopViewModel _showTranslateShopViewModel;

        public ShowTranslateShopViewModel ShowTranslateShopViewModel
        {
            get { return _showTranslateShopViewModel; }
            set
            {
                if (_showTranslateShopViewModel != value)
                {
                    _showTranslateShopViewModel = value;
                    OnPropertyChanged("ShowTranslateShopViewModel");
                }
            }
        }

        ReadOnlyCollection<TikTokCategoryBrand> _brands;
        /// <summary>
        /// 类目品牌
        /// </summary>
        public ReadOnlyCollection<TikTokCategoryBrand> Brands
        {
            get { return _brands; }
            set
            {
                if (_brands != value)
                {
                    _brands = value;
                    OnPropertyChanged("Brands");
                }
            }
        }

        /// <summary>
        /// 豁免唯一商品标识码
        /// </summary>
        public Dictionary<string, bool> IdentityCodeTypes
        {
            get
            {
                // A new dictionary is built on every read; the bool values are what the bound
                // choice maps back to.
                return new Dictionary<string, bool>
                {
                    { "是", true },
                    { "否", false }
                };
            }
        }

        public ExemptionReasonType[] ExemptionReasonTypes
        {
            get
            {
                // Four fixed reasons, rebuilt on each read; the Product setter may still select
                // any value cast from a stored code, even one outside these four.
                return new[] {
                    ExemptionReasonType.type1,
                    ExemptionReasonType.type2,
                    ExemptionReasonType.type3,
                    ExemptionReasonType.type4
                };
            }
        }

        ExemptionReasonType? _selectExemptionReasonType;
        /// <summary>
        /// 豁免唯一商品标识码原因
        /// </summary>
        public ExemptionReasonType? SelectExemptionReasonType
        {
            get { return _selectExemptionReasonType; }
            set
            {
                if (_selectExemptionReasonType != value)
                {
                    _selectExemptionReasonType = value;
                    OnPropertyChanged("SelectExemptionReasonType");
                }
            }
        }

        /// <summary>
        /// 更新验证
        /// </summary>
        public void SetReasonType()
        {
            // Raises the change without altering the value so bindings that validate through the
            // IDataErrorInfo indexer ask again, e.g. after the product's HasIdentityCode flips.
            OnPropertyChanged("SelectExemptionReasonType");
        }

        /// <summary>
        /// 除规格属性外分类属性集合
        /// </summary>
        public ReadOnlyCollection<TikTokCategoryAttribute> BasicAttributes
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
        ReadOnlyCollection<TikTokCategoryAttribute> _basicAttributes;

        ReadOnlyCollection<TikTokCategoryAttribute> _skuAttributes;
        /// <summary>
        /// 分类规格属性集合
        /// </summary>
        public ReadOnlyCollection<TikTokCategoryAttribute> SkuAttributes
        {
            get { return _skuAttributes; }
            set
            {
                if (_skuAttributes != value)
                {
                    _skuAttributes = value;
                    OnPropertyChanged("SkuAttributes");
                    // HasSkuAttributes is computed from this collection, so it has to be announced
                    // here or bound views would keep the old answer.
                    OnPropertyChanged("HasSkuAttributes");
                }
            }
        }

        public bool HasSkuAttributes
        {
            get { return this.SkuAttributes != null && this.SkuAttributes.Count > 0; }
        }

        bool _isWaiting = false;
        /// <summary>
        /// 显示进度条
        /// </summary>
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

        string _waitMessage;
        /// <summary>
        /// 进度条提示文字
        /// </summary>
        public string WaitMessage
        {
            get { return _waitMessage; }
            set
            {
                if (_waitMessage != value)
                {
                    _waitMessage = value;
                    OnPropertyChanged("WaitMessage");
                }
            }
        }

        int _localId;
        /// <summary>
        /// 本地产品Id，设置后加载产品
        /// </summary>
        public int LocalId
        {
            get { return _localId; }
            // No equality check: assigning the same id again re-runs the query and replaces
            // Product.
            set
            {
                _localId = value;
                LoadData();
            }
        }

        void LoadData()
        {
            // Ids of zero or below clear the product; the query runs on the calling thread, unlike
            // the ThreadProxy-based actions further down.
            if (LocalId > 0)
            {
                Product = _productBLL.QureyLocalProductById(LocalId);
            }
            else
            {
                Product = null;
            }
        }

        #endregion
        #region 构造函数区域
        /// <summary>
        /// 初始化类型<see cref="ProductViewModel"/>的新实例。
        /// </summary>
        /// <param name="isNew">是否新增本品</param>
        public ProductViewModel(bool isNew, OnlineShop currentShop)
        {
            this.CurrentShop = currentShop;
            // Both BLLs are created before any product is loaded, because LocalId and every action
            // method rely on _productBLL.
            this._productBLL = ProductBLL.CreateInstance(currentShop);
            this.ProductBasis = ProductBasisInfoBLL.CreateInstances();
            if (isNew)
            {
                // A new product starts with exactly one SKU holding one stock entry, so the editor
                // has rows to bind to straight away.
                this.Product = new TikTokProductInfo();
                this.Product.SkuInfo = new[] { new TikTokProductSku { StockInfo = new[] { new TikTokStockInfo() } } };
            }

            ShowTranslateShopViewModel = new ShowTranslateShopViewModel("", "");
            // The remaining translation character count is copied from AppContext at construction;
            // later changes there are not pushed here.
            ShowTranslateShopViewModel.CharactersRemaining = AppContext.CharactersRemaining;

            // The two pick lists are seeded with fixed choices only when they fail the
            // IsEmptyAndGreaterThanZero check; Ids "metric"/"imperial" and "0"/"1" are the values
            // stored on the product, the names are display text.
            if (Packagedimensionunit.IsEmptyAndGreaterThanZero() == false)
            {
                Packagedimensionunit = new List<TikTokAttributesValue>();
                Packagedimensionunit.Add(new TikTokAttributesValue { Id = "metric", Name = "公制" });
                Packagedimensionunit.Add(new TikTokAttributesValue { Id = "imperial", Name = "英制" });
            }

            if (Deliveryservices.IsEmptyAndGreaterThanZero() == false)
            {
                Deliveryservices = new List<TikTokAttributesValue>();
                Deliveryservices.Add(new TikTokAttributesValue { Id = "0", Name = "默认" });
                Deliveryservices.Add(new TikTokAttributesValue { Id = "1", Name = "自定义" });
            }
        }

        #endregion

        #region 产品方法

        #region 恢复上一次
        public void ResetProduct()
        {
            // Requires Product to be set; unsaved products (Id zero or less) are skipped without
            // any message.
            if (Product.Id > 0)
            {
                IsWaiting = true;
                // Reloads the stored copy by Id, discarding unsaved edits; ResetProductCallback
                // receives the loaded product.
                ThreadProxy.Execute(_productBLL.QureyLocalProductById, Product.Id, ResetProductCallback);
            }
        }
        public void ResetProductCallback(ThreadProxyCallbackResult result)
        {
            // Uses this view model's IsWaiting, which ResetProduct set, rather than the BLL flag
            // used by the save paths.
            IsWaiting = false;
            if (result.HasError)
            {
                MessageBoxHelper.ShowMessage(Lang.ProductResetTitle, string.Format(Lang.ProductResetFailFormat, result.Error.Message));
            }
            else
            {
                // A null result leaves the current Product untouched and shows no message.
                if (result.Result != null)
                {
                    Product = (result.Result as TikTokProductInfo);
                    MessageBoxHelper.ShowMessage(Lang.ProductResetSuccessMessage);
                }
            }
        }

        #endregion

        #region 发布产品

        #region 发布产品
        /// <summary>
        /// 保存并发布产品
        /// </summary>
        public void ProductSaveAndRelease()
        {
            // Collects every validation message first so the user sees them all in one box instead
            // of one per attempt.
            var validMessages = new List<string>();

            if (BasicAttributes.IsEmptyAndGreaterThanZero())
            {
                foreach (var item in BasicAttributes)
                {
                    // Each attribute reports its own problem through its Error property; an empty
                    // string means that attribute is valid.
                    var error = item.Error;
                    if (!String.IsNullOrEmpty(error))
                        validMessages.Add(error);
                }
            }

            // The null-conditional plus "== true" makes a missing CategoryRule or certification
            // list skip this block instead of throwing.
            if (CategoryRule?.ProductCertifications.IsEmptyAndGreaterThanZero() == true)
            {
                foreach (var item in CategoryRule.ProductCertifications)
                {
                    var error = item.Error;
                    if (!String.IsNullOrEmpty(error))
                        validMessages.Add(error);
                }
            }

            if (SkuAttributes.IsEmptyAndGreaterThanZero())
            {
                foreach (var attr in SkuAttributes)
                {
                    if (attr.IsMandatory)
                    {
                        // A mandatory SKU attribute passes only if some variant has the same Id
                        // and values; e.g. with mandatory Color and Size but only a Color variant
                        // filled, one message is added, for Size.
                        if (Product.SkuVariantInfo.IsEmptyAndGreaterThanZero() == false || Product.SkuVariantInfo.FirstOrDefault(i => i.Id == attr.Id && i.Values.IsEmptyAndGreaterThanZero()) == null)
                        {
                            validMessages.Add("规格:" + attr.Name + " 规格项不能为空");
                        }
                    }
                }

                // Only the first variant's values carry SKU images, so only those images are
                // checked; the check runs once, after the attribute loop.
                if (Product.SkuVariantInfo.IsEmptyAndGreaterThanZero() == true && Product.SkuVariantInfo.FirstOrDefault()?.Values.IsEmptyAndGreaterThanZero() == true)
                {
                    foreach (var item in Product.SkuVariantInfo.FirstOrDefault().Values)
                    {
                        if (item.SkuImg.HasError)
                        {
                            validMessages.Add("规格图片:" + item.SkuImg.ImgUrl + " " + item.SkuImg.ErrorMessage);
                        }
                    }
                }

            }

            if (validMessages.IsEmptyAndGreaterThanZero())
            {
                // Distinct drops repeated messages before they are joined one per line.
                MessageBoxHelper.ShowMessage(validMessages.Distinct().ToJoin("\r\n"));
            }
            else
            {
                _productBLL.IsWaiting = true;
                _productBLL.WaitMessage = "正在保存并发布产品，请稍后...";
                // Writes the selected exemption reason into Product before the background call so
                // the release sends it.
                SetProductInfo();
                ThreadProxy.Execute(this.SaveAndRelease, ProductSaveAndReleaseCallback);
            }
        }

        bool SaveAndRelease()
        {
            // Clears the product's ErrorMessage before ReleaseProduct runs; the bool it returns
            // becomes result.Result in ProductSaveAndReleaseCallback.
            this.Product.ErrorMessage = string.Empty;
            return _productBLL.ReleaseProduct(this.Product, true);
        }

        void ProductSaveAndReleaseCallback(ThreadProxyCallbackResult result)
        {
            _productBLL.IsWaiting = false;
            _productBLL.WaitMessage = string.Empty;
            if (result.HasError)
            {
                MessageBoxHelper.ShowMessage(Lang.ProductSaveTitle, string.Format(Lang.ProductSaveAndPublishFailFormat, result.Error.Message));
            }
            else
            {
                // The result is cast directly to bool, so ReleaseProduct's return value decides
                // between the success and failure messages.
                if ((bool)result.Result)
                {
                    MessageBoxHelper.ShowMessage(Lang.ProductSaveTitle, Lang.ProductSaveAndPublishSuccessMessage);
                }
                else
                {
                    MessageBoxHelper.ShowMessage(Lang.ProductSaveTitle, Lang.ProductSaveAndPublishFailMessage);
                }
            }
        }

        #endregion
        #endregion

        #region 新增检索产品

        private void QueryCallback(ThreadProxyCallbackResult result)
        {
            try
            {
                if (result.HasError)
                {
                    MessageBoxHelper.ShowDialogMessage(result.Error.Message);
                }
                else
                {
                    // Expects the result to be a ModuleInfo array and picks the module titled
                    // "高级翻译"; its Id is handed to the ModuleByPay dialog.
                    var AppModules = new List<ModuleInfo>(result.Result as ModuleInfo[]);

                    ModuleInfo current = AppModules.FirstOrDefault(x => x.Title == "高级翻译");

                    int moduleId = current.Id;

                    ModuleByPay pay = new ModuleByPay(moduleId);

                    pay.ShowDialog();
                }
            }
            catch (Exception)
            {
                throw;
            }
        }
        #endregion

        /// <summary>
        /// Translates the product's title and description (keeping its HTML) into the language of the code given.
        /// </summary>
        public void TranslateAll(string language)
        {
            // The language code is turned into a LanguagesEnum by ToEmun, with LanguagesEnum.en as
            // its second argument.
            var target = language.ToEmun(LanguagesEnum.en);
            var translator = new TranslatorBLL(CurrentShop);
            // The title is always translated from auto-detected source; the description only when
            // it is not empty, and through the HTML-aware call so its markup is kept.
            Product.Subject = translator.Translate(Product.Subject, LanguagesEnum.auto, target, null);
            if (!Product.Description.IsEmpty())
            {
                Product.Description = translator.TranslateForHtml(Product.Description, LanguagesEnum.auto, target, null);
            }
            // Raised by hand because Subject and Description are changed on the existing Product
            // object rather than replacing it.
            OnPropertyChanged("Product");
        }

        #region 翻译秒杀商品
        /// <summary>
        /// Static helper: translates the whole product object from English to Chinese, then its
        /// description with an HTML-aware call; it returns true whenever no exception escapes.
        /// </summary>
        public static bool Traslateec(TikTokProductInfo product, bool Isprofessional)
        {
            var translator = new TranslatorBLL();
            translator.Translate(product, LanguagesEnum.en, LanguagesEnum.zh, Isprofessional);
            if (!product.Description.IsEmpty())
            {
                // A second TranslatorBLL is created here; the description is translated from
                // auto-detected language, not from en as above.
                product.Description = new TranslatorBLL().TranslateForHtml(product.Description, LanguagesEnum.auto, LanguagesEnum.zh, Isprofessional);
            }

            return true;
        }
        #endregion

        #region 编辑产品
        /// <summary>
        /// 保存产品
        /// </summary>
        public void ProductSave()
        {
            // Same checks as ProductSaveAndRelease, but the SKU image check sits inside the
            // attribute loop.
            var validMessages = new List<string>();

            if (BasicAttributes.IsEmptyAndGreaterThanZero())
            {
                foreach (var item in BasicAttributes)
                {
                    var error = item.Error;
                    if (!String.IsNullOrEmpty(error))
                        validMessages.Add(error);
                }
            }

            if (CategoryRule?.ProductCertifications.IsEmptyAndGreaterThanZero() == true)
            {
                foreach (var item in CategoryRule.ProductCertifications)
                {

                    var error = item.Error;
                    if (!String.IsNullOrEmpty(error))
                        validMessages.Add(error);
                }
            }

            if (SkuAttributes.IsEmptyAndGreaterThanZero())
            {
                foreach (var attr in SkuAttributes)
                {
                    if (attr.IsMandatory)
                    {
                        if (Product.SkuVariantInfo.IsEmptyAndGreaterThanZero() == false || Product.SkuVariantInfo.FirstOrDefault(i => i.Id == attr.Id && i.Values.IsEmptyAndGreaterThanZero()) == null)
                        {
                            validMessages.Add("规格:" + attr.Name + " 规格项不能为空");
                        }
                    }

                    // Runs once per SKU attribute, so with three attributes an image error is
                    // added three times; Distinct below collapses these into one line.
                    if (Product.SkuVariantInfo.IsEmptyAndGreaterThanZero() == true && Product.SkuVariantInfo.FirstOrDefault().Values.IsEmptyAndGreaterThanZero() == true)
                    {
                        foreach (var item in Product.SkuVariantInfo.FirstOrDefault().Values)
                        {
                            if (item.SkuImg.HasError)
                            {
                                validMessages.Add("规格图片:" + item.SkuImg.ImgUrl + " " + item.SkuImg.ErrorMessage);
                            }
                        }
                    }

                }
            }

            if (validMessages.IsEmptyAndGreaterThanZero())
            {
                MessageBoxHelper.ShowMessage(validMessages.Distinct().ToJoin("\r\n"));
            }
            else
            {
                // Here SetProductInfo runs before the waiting flag is raised, and the save goes
                // through EnsureLocalLatest with two true flags; its bool return drives
                // ProductSaveCallback.
                SetProductInfo();
                _productBLL.IsWaiting = true;
                _productBLL.WaitMessage = "正在保存产品...";
                ThreadProxy.Execute(() => _productBLL.EnsureLocalLatest(this.Product, true, true), ProductSaveCallback);
            }
        }

        void ProductSaveCallback(ThreadProxyCallbackResult result)
        {
            _productBLL.IsWaiting = false;
            _productBLL.WaitMessage = string.Empty;
            if (result.HasError)
            {
                MessageBoxHelper.ShowMessage(Lang.ProductSaveTitle, string.Format(Lang.ProductSaveFailFormat, result.Error.Message));
            }
            else
            {
                if ((bool)result.Result)
                {
                    MessageBoxHelper.ShowMessage(Lang.ProductSaveTitle, Lang.ProductSaveSuccessMessage);
                }
                else
                {
                    // On a false result the format string itself is shown as the message, with no
                    // argument filled in.
                    MessageBoxHelper.ShowMessage(Lang.ProductSaveTitle, Lang.ProductSaveFailFormat);
                }
            }
        }

        #endregion

        #region 另存为产品
        /// <summary>
        /// 保存产品为新的本品(另存为)
        /// </summary>
        public void SaveAsProduct()
        {
            // Neither save-as nor draft runs the attribute validation; only SetProductInfo is
            // applied before the product is handed to the BLL.
            _productBLL.IsWaiting = true;
            SetProductInfo();
            ThreadProxy.Execute(_productBLL.SaveAsProduct, this.Product, SaveAsProductCallback);
        }

        void SaveAsProductCallback(ThreadProxyCallbackResult result)
        {
            _productBLL.IsWaiting = false;
            if (result.HasError)
            {
                MessageBoxHelper.ShowMessage(Lang.ProductSaveAsTitle, string.Format(Lang.ProductSaveAsFailFormat, result.Error.Message));
            }
            else
            {
                // A false result produces no message at all; only success and exceptions are
                // reported.
                if ((bool)result.Result)
                {
                    MessageBoxHelper.ShowMessage(Lang.ProductSaveAsTitle, Lang.ProductSaveAsSuccessMessage);
                }
            }
        }

        #endregion

        #region 保存本品为草稿

        public void SaveDrafts()
        {
            _productBLL.IsWaiting = true;
            SetProductInfo();
            ThreadProxy.Execute(_productBLL.SaveDraft, this.Product, SaveDraftProductCallback);
        }

        void SaveDraftProductCallback(ThreadProxyCallbackResult result)
        {
            _productBLL.IsWaiting = false;
            if (result.HasError)
            {
                MessageBoxHelper.ShowMessage(Lang.ProductSaveDraftTitle, string.Format(Lang.ProductSaveDraftFailFormat, result.Error.Message));
            }
            else
            {
                // As with save-as, a false draft result is silent.
                if ((bool)result.Result)
                {
                    MessageBoxHelper.ShowMessage(Lang.ProductSaveDraftTitle, Lang.ProductSaveDraftSuccessMessage);
                }
            }
        }

        #endregion

        #region 从远端下载产品

        /// <summary>
        /// 从远端下载产品
        /// </summary>
        public void DownloadProduct()
        {
            // Only products that have an OnlineId can be refreshed from the shop; purely local
            // ones get a message instead.
            if (!this.Product.OnlineId.IsEmpty())
            {
                _productBLL.IsWaiting = true;
                _productBLL.WaitMessage = "正在同步产品...";
                ThreadProxy.Execute(() => _productBLL.DownloadSingle(this.Product.OnlineId, true), DownloadProductCallback);
            }
            else
            {
                MessageBoxHelper.ShowMessage("本地产品不支持同步");
            }
        }

        void DownloadProductCallback(ThreadProxyCallbackResult result)
        {
            _productBLL.IsWaiting = false;
            _productBLL.WaitMessage = string.Empty;
            if (result.HasError)
            {
                MessageBoxHelper.ShowMessage(Lang.ProductSynchronizationTitle, string.Format(Lang.ProductDownloadFailFormat, result.Error.Message));
            }
            else
            {
                if (result.Result != null)
                {
                    // Replacing Product goes through its setter, so the exemption reason is
                    // re-derived from the downloaded codes.
                    Product = (result.Result as TikTokProductInfo);
                    MessageBoxHelper.ShowMessage(Lang.ProductDownloadSuccessMessage);
                }
            }
        }

        #endregion

        #endregion

        #region 辅助方法
        /// <summary>
        /// 对产品信息进行一些基础设置
        /// </summary>
        void SetProductInfo()
        {
            // Only products without an identity code need an exemption reason, and only a chosen
            // reason is written; with no selection any existing Exemptionofidentifiercode stays as
            // it was.
            if (!Product.HasIdentityCode)
            {
                if (SelectExemptionReasonType.HasValue)
                {
                    // Stores the choice as a one-element array, the same shape the Product setter
                    // reads back with FirstOrDefault.
                    Product.Exemptionofidentifiercode = new int[] { (int)SelectExemptionReasonType.Value };
                }
            }
        }

        /// <summary>
        /// 从引用产品复制类目、包装、属性、品牌、配送及质保信息
        /// </summary>
        public void ProductConvert(TikTokProductInfo quote)
        {
            // Only these listed fields are copied, assigned straight from quote; title,
            // description, SKUs and the other fields of Product keep their values. Both Product
            // and quote must be non-null.
            Product.Categoryid = quote.Categoryid;
            Product.CategoryName = quote.CategoryName;
            Product.Packageheight = quote.Packageheight;
            Product.Packagewidth = quote.Packagewidth;
            Product.Packagelength = quote.Packagelength;
            Product.Packageweight = quote.Packageweight;
            Product.Attributes = quote.Attributes;
            Product.Brandid = quote.Brandid;
            Product.Deliveryservices = quote.Deliveryservices;
            Product.DeliveryservicesId = quote.DeliveryservicesId;
            Product.WarehouseId = quote.WarehouseId;
            Product.Warrantyperiod = quote.Warrantyperiod;
            Product.Warrantypolicy = quote.Warrantypolicy;
        }

        #endregion
        #region IDataErrorInfo

        public string Error
        {
            get
            {
                // GetError is not defined among this class's members; this property returns
                // whatever it yields.
                return this.GetError();
            }
        }

        public string this[string columnName]
        {
            get
            {
                string result = string.Empty;
                // Only SelectExemptionReasonType is validated; every other column returns an empty
                // string, which IDataErrorInfo treats as valid.
                if (columnName == "SelectExemptionReasonType")
                {
                    // A reason is required only when a product is loaded and it has no identity
                    // code; with no product, nothing is reported.
                    if (Product != null && !Product.HasIdentityCode)
                    {
                        if (SelectExemptionReasonType == null)
                        {
                            return "请选择豁免原因";
                        }
                    }
                }
                return result;
            }
        }

        #endregion

        /// <summary>
        /// One static command shared by all instances; the view model itself is passed as the
        /// command parameter.
        /// </summary>
        public static RelayCommand<ProductViewModel> OpenImageFolder = new RelayCommand<ProductViewModel>(OpenImageFolderExecuted, OpenImageFolderCanExceute);

        static bool OpenImageFolderCanExceute(ProductViewModel viewModel)
        {
            string folder;
            // Enabled only when the product's image folder exists on disk.
            return viewModel.TryGetProductImagePath(out folder);
        }

        static void OpenImageFolderExecuted(ProductViewModel viewModel)
        {
            string folder;
            // The folder is looked up again on execute, so a folder removed after the CanExecute
            // check is not opened.
            if (viewModel.TryGetProductImagePath(out folder))
            {
                ProcessHelper.OpenDirectory(folder);
            }
        }

        bool TryGetProductImagePath(out string folder)
        {
            // Needs a loaded product with a non-blank ProductIdentity; otherwise folder is empty
            // and false is returned.
            if (this.Product != null && !string.IsNullOrWhiteSpace(Product.ProductIdentity))
            {
                folder = this._productBLL.GetProductImagePath(Product.ProductIdentity);
                // folder keeps the path from GetProductImagePath even when the directory is
                // missing; the return value alone says whether it exists.
                return Directory.Exists(folder);
            }
            else
            {
                folder = string.Empty;
                return false;
            }
        }
    }
}
