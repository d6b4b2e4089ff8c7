/*
 * Backs a product editing screen for one online shop. It holds the product being edited, the
 * category's attribute and qualification data, and keyword-helper word lists, and it drives the
 * load, reset, sync, translate, save, save-and-publish, save-as and draft actions. Assigning
 * Product, whether directly, through LocalId or from a reset callback, calls OnKeyword, which
 * fetches category qualifications and soaring and trending keywords through ThreadProxy; the
 * keyword setters then rebuild the sampled, colour-graded word lists. Each long action sets a wait
 * state through OnIsWaiting, runs its work through ThreadProxy, and reports through a callback
 * that clears the wait state and shows a message. ProductSave, save-and-publish and SaveAsProduct
 * run Verify first, while ProductSave, save-and-publish and SaveDrafts rewrite the product's
 * capture mappings from BasicAttributes through getMappingInfo before persisting.
 */
using JSON.GTA.Ali.BLL;
using JSON.GTA.Ali.Entity;
using JSON.GTA.API.Contract;
using JSON.GTA.BasicLibrary;
using JSON.GTA.BLL;
using JSON.GTA.Choice.BLL;
using JSON.GTA.Choice.Entity;
using JSON.GTA.Choice.Views;
using JSON.GTA.Commands;
using JSON.GTA.ComponentModel;
using JSON.GTA.Controls;
using JSON.GTA.ControlLibrary;
using JSON.GTA.Entity;
using JSON.GTA.Utilities;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Dynamic;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Text.RegularExpressions;
using System.Web.UI.WebControls.WebParts;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace JSON.GTA.Choice.ViewModel
{
    /// <summary>
    /// 新产品视图模型
    /// </summary>
    public class ProductViewModel : NotifyPropertyBase
    {
        /// <summary>
        /// Product service bound to the shop passed to the constructor. It loads, saves, publishes
        /// and downloads products, and it also carries the wait state that OnIsWaiting uses when
        /// IsEditProduct is false.
        /// </summary>
        public ProductBLL _productBLL { get; set; } = null;
        /// <summary>
        /// Category service for the same shop. OnKeyword uses it to fetch the qualifications for
        /// the product's category, so it must be assigned before Product is first set.
        /// </summary>
        private ProductCategoryBLL productCategoryBLL = null;

        /// <summary>
        /// 是否为编辑产品
        /// </summary>
        public bool IsEditProduct;
        #region 展示翻译订购框
        /// <summary>
        /// Starts with two empty strings and is replaced only through the property below, which
        /// raises a change notification on each distinct assignment.
        /// </summary>
        ShowTranslateShopViewModel showTranslateShopViewModel = new ShowTranslateShopViewModel("", "");
        public ShowTranslateShopViewModel ShowTranslateShopViewModel
        {
            get { return showTranslateShopViewModel; }
            set
            {
                if (showTranslateShopViewModel != value)
                {
                    showTranslateShopViewModel = value;
                    OnPropertyChanged("ShowTranslateShopViewModel");
                }
            }
        }
        #endregion
        /// <summary>
        /// Attribute lists assigned from outside this class; both start null. Verify walks both
        /// lists, and getMappingInfo reads BasicAttributes.
        /// </summary>
        private ReadOnlyCollection<AliProductAttribute2> _basicAttributes = null;
        private ReadOnlyCollection<AliProductAttribute2ForSku> _skuAttributes = null;

        /// <summary>
        /// Qualifications returned for the product's category. QualificationsCallback replaces this
        /// array on each successful fetch and may attach it to Product.QualificationStruct.
        /// </summary>
        private CategoryQualification[] _qualificationDatas;

        private OnlineShop _currentShop = null;
        private string _detailsConfiguration = null;
        private ChoiceProductInfo _product = null;
        private bool _isWaiting = false;
        private string _waitMessage = null;
        private int _localId = 0;

        /// <summary>
        /// Fixed option sets exposed through SpecialProductTypes and ProductStockTypes for binding.
        /// The setters only swap whole arrays, so changing an element in place raises no
        /// notification.
        /// </summary>
        private SpecialProductType[] _specialProductTypes = new[] { SpecialProductType.Inventory, SpecialProductType.PreSale };
        private ProductStockType[] _productStockType = new[] { ProductStockType.Nonstandard, ProductStockType.Regular, ProductStockType.ShelvesSold };
        public SpecialProductType[] SpecialProductTypes
        {
            get { return _specialProductTypes; }
            set
            {
                if (_specialProductTypes != value)
                {
                    _specialProductTypes = value;
                    OnPropertyChanged("SpecialProductTypes");
                }
            }
        }
        public ProductStockType[] ProductStockTypes
        {
            get { return _productStockType; }
            set
            {
                if (_productStockType != value)
                {
                    _productStockType = value;
                    OnPropertyChanged("ProductStockTypes");
                }
            }
        }

        /// <summary>
        /// 基础属性，
        /// 调用自产品发布属性接口。
        /// </summary>
        public ReadOnlyCollection<AliProductAttribute2> BasicAttributes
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

        /// <summary>
        /// 销售属性，
        /// 调用自产品发布属性接口。
        /// </summary>
        public ReadOnlyCollection<AliProductAttribute2ForSku> SkuAttributes
        {
            get { return _skuAttributes; }
            set
            {
                if (_skuAttributes != value)
                {
                    _skuAttributes = value;
                    OnPropertyChanged("SkuAttributes");
                    // HasSkuAttributes is computed from SkuAttributes and has no setter of its
                    // own, so it is announced here; without this the view would keep a stale
                    // value.
                    OnPropertyChanged("HasSkuAttributes");
                }
            }
        }

        /// <summary>
        /// 是否存在销售属性。
        /// </summary>
        public bool HasSkuAttributes
        {
            get { return this.SkuAttributes != null && this.SkuAttributes.Count > 0; }
        }

        /// <summary>
        /// 类目下知识产权资质set
        /// </summary>
        public CategoryQualification[] QualificationDatas
        {
            get { return this._qualificationDatas; }
            set
            {
                if (this._qualificationDatas != value)
                {
                    this._qualificationDatas = value;
                    this.OnPropertyChanged("QualificationDatas");
                }
            }
        }

        /// <summary>
        /// 当前店铺
        /// </summary>
        public OnlineShop CurrentShop
        {
            get { return _currentShop; }
            set
            {
                if (_currentShop != value)
                {
                    _currentShop = value;
                    OnPropertyChanged("CurrentShop");
                }
            }
        }

        /// <summary>
        /// 详情配置，
        /// 1：PC宽度 750。
        /// 2.0：2.0 App宽度 640。
        /// 2.1：2.1 App宽度 750。
        /// </summary>
        public string DetailsConfiguration
        {
            get { return _detailsConfiguration; }
            set
            {
                if (_detailsConfiguration != value)
                {
                    _detailsConfiguration = value;
                    OnPropertyChanged("DetailsConfiguration");
                    // Every distinct value is persisted at once. Because the constructor assigns
                    // the stored value (or "1") over the initial null, the setting is written back
                    // once on each construction.
                    SettingBLL.CreateInstance().SaveSetting(SettingKeys.ProductConfiguration, DetailsConfiguration);
                }
            }
        }

        /// <summary>
        /// 产品
        /// </summary>
        public ChoiceProductInfo Product
        {
            get { return _product; }
            set
            {
                if (_product != value)
                {
                    _product = value;
                    OnPropertyChanged("Product");

                    // Only a non-null product triggers loading. Setting null leaves
                    // QualificationDatas and the keyword lists as they were.
                    if (Product != null)
                    {
                        // The handler is attached only when KeywordChanged has no subscriber yet,
                        // so a product that was hooked before does not get a second OnKeyword
                        // handler.
                        if (Product.KeywordChanged == null)
                            Product.KeywordChanged += OnKeyword;
                        // Calls OnKeyword at once so the qualifications and keyword lists match
                        // the new product without waiting for a keyword change.
                        OnKeyword(null, EventArgs.Empty);
                    }
                }
            }
        }

        /// <summary>
        /// Starts three independent ThreadProxy jobs for the current product's category:
        /// qualifications (category 0 when Product is null), soaring words and trending words.
        /// Product is passed as the tag of the first job so QualificationsCallback can tell whether
        /// the product was replaced before the reply arrived. The two keyword jobs have no
        /// callback; they publish their results by setting SoaringWords and Trendingsearchs.
        /// </summary>
        public void OnKeyword(object sender, EventArgs e)
        {
            ThreadProxy.Execute(productCategoryBLL.CategoryQualificationsList, Product?.CategoryId ?? 0, QualificationsCallback, Product);
            ThreadProxy.Execute(GetKeywordsSoaringWords, null, null);
            ThreadProxy.Execute(GetKeywordsTrendingsearchs, null, null);
        }

        /// <summary>
        /// Applies a qualification reply. On error it only shows the message and keeps the previous
        /// QualificationDatas. Otherwise QualificationDatas becomes the returned array, or null
        /// when the array fails the IsEmptyAndGreaterThanZero check.
        /// </summary>
        private void QualificationsCallback(ThreadProxyCallbackResult result)
        {
            if (result.HasError)
            {
                MessageBoxHelper.ShowMessage(result.Error.Message);
            }
            else
            {
                var catQualification = result.Result as CategoryQualification[];
                if (catQualification.IsEmptyAndGreaterThanZero())
                {
                    QualificationDatas = catQualification;
                }
                else
                {
                    QualificationDatas = null;
                }
                // The data is merged into the product only when the reply belongs to the product
                // still being edited. A reply for a product that has since been replaced only
                // updates QualificationDatas.
                if (result.Tag == Product && QualificationDatas.IsEmptyAndGreaterThanZero())
                {
                    // If the product already holds at least one qualification with a non-blank
                    // value, those values are copied by Key onto the fresh definitions, and the
                    // product is switched to the fresh array. Keys the category no longer lists
                    // are dropped. For example, stored {A: x, B: y} and fetched [A, C] give [A =
                    // x, C], with C keeping its fetched Value.
                    if (Product.QualificationStruct?.Where(i => !string.IsNullOrWhiteSpace(i.Value)).IsEmptyAndGreaterThanZero() == true)
                    {
                        foreach (var item in QualificationDatas)
                        {
                            if (Product.QualificationStruct.FirstOrDefault(i => i.Key == item.Key) != null)
                            {
                                item.Value = Product.QualificationStruct.FirstOrDefault(i => i.Key == item.Key).Value;
                            }
                        }
                        Product.QualificationStruct = QualificationDatas;

                    }
                    else
                    {
                        // Otherwise each definition is hooked so that the first value change
                        // attaches QualificationDatas to the product through ValueChage.
                        foreach (var item in QualificationDatas)
                        {
                            item.ValueChage += ValueChage;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Attaches QualificationDatas only while the product has no qualification array. Once an
        /// array is attached, later calls do nothing.
        /// </summary>
        public void ValueChage()
        {
            if (Product.QualificationStruct == null)
            {
                Product.QualificationStruct = QualificationDatas;
            }
        }

        /// <summary>
        /// 是否正在等待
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

        /// <summary>
        /// 等待消息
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

        /// <summary>
        /// 本地编码
        /// </summary>
        public int LocalId
        {
            get { return _localId; }
            set
            {
                // There is no equality check. Assigning the same positive id reloads the product
                // from the local store and replaces the in-memory object, discarding its edits.
                this._localId = value;

                this.LoadData();
            }
        }

        /// <summary>
        /// Loads the product with id LocalId through ThreadProxy and assigns it in the callback,
        /// which in turn triggers OnKeyword. An id of 0 or below clears Product instead. On error
        /// the old product stays and the message is shown; the wait state is cleared before either
        /// outcome.
        /// </summary>
        private void LoadData()
        {
            if (LocalId > 0)
            {
                this.OnIsWaiting(isWaiting: true);
                ThreadProxy.Execute(_productBLL.QureyLocalProductById, LocalId, (result) =>
                {
                    this.OnIsWaiting(isWaiting: false);
                    if (result.HasError)
                    {
                        MessageBoxHelper.ShowMessage(result.Error.Message);
                    }
                    else
                    {
                        // A result that is not a ChoiceProductInfo becomes null through the as
                        // cast, which clears Product.
                        Product = result.Result as ChoiceProductInfo;
                    }
                }, null);
            }
            else
            {
                Product = null;
            }
        }

        #region  选词助手
        private bool _isDisplayKeywords = false;
        private bool _isLanguagesEn = false;
        private string _keywordsWaitMessage = null;
        /// <summary>
        /// 是否显示选词助手
        /// </summary>
        public bool IsDisplayKeywords
        {
            get { return _isDisplayKeywords; }
            set
            {
                if (_isDisplayKeywords != value)
                {
                    _isDisplayKeywords = value;
                    OnPropertyChanged("IsDisplayKeywords");
                    // The visibility is stored as the bool's text form, "True" or "False", each
                    // time it changes.
                    SettingBLL.CreateInstance().SaveSetting(SettingKeys.DisplayKeywords, IsDisplayKeywords.ToString());
                }
            }
        }
        /// <summary>
        ///只有英文关键词
        /// </summary>
        public bool IsLanguagesEn
        {
            get { return _isLanguagesEn; }
            set
            {
                if (_isLanguagesEn != value)
                {
                    _isLanguagesEn = value;
                    OnPropertyChanged("IsLanguagesEn");
                    SettingBLL.CreateInstance().SaveSetting(SettingKeys.IsLanguagesEn, IsLanguagesEn.ToString());
                    // After the setting is saved, both sampled lists are rebuilt so that the
                    // language filter takes effect at once on the words already loaded.
                    KeywordsSoaringWordsTake();
                    KeywordsTrendingsearchsTake();
                }
            }
        }

        /// <summary>
        /// 等待消息
        /// </summary>
        public string KeywordsWaitMessage
        {
            get { return _keywordsWaitMessage; }
            set
            {
                if (_keywordsWaitMessage != value)
                {
                    _keywordsWaitMessage = value;
                    OnPropertyChanged("KeywordsWaitMessage");
                }
            }
        }

        private bool _keywordsIsLoadingData = false;
        public bool KeywordsIsLoadingData
        {
            get { return _keywordsIsLoadingData; }
            set
            {
                if (_keywordsIsLoadingData != value)
                {
                    _keywordsIsLoadingData = value;
                    OnPropertyChanged("KeywordsIsLoadingData");
                }
            }
        }
        /// <summary>
        /// Full word lists as fetched for the category, and the samples shown from them. The Take
        /// lists are always rebuilt from the full lists rather than edited.
        /// </summary>
        private List<HotWords> _trendingsearch;
        private List<SoarWords> _soaringWord;
        private List<HotWords> _trendingsearchsTake;
        private List<SoarWords> _soaringWordsTake;
        /// <summary>
        /// 热搜词
        /// </summary>
        public List<HotWords> Trendingsearchs
        {
            get { return _trendingsearch; }
            set
            {
                if (_trendingsearch != value)
                {
                    _trendingsearch = value;
                    OnPropertyChanged("Trendingsearchs");
                    // Rebuilding here makes the sample follow every new fetch. It runs on
                    // whichever thread set the property, including the ThreadProxy job started by
                    // OnKeyword.
                    KeywordsTrendingsearchsTake();
                }
            }
        }

        /// <summary>
        /// 飙升词
        /// </summary>
        public List<SoarWords> SoaringWords
        {
            get { return _soaringWord; }
            set
            {
                if (_soaringWord != value)
                {
                    _soaringWord = value;
                    OnPropertyChanged("SoaringWords");
                    KeywordsSoaringWordsTake();
                }
            }
        }

        /// <summary>
        /// 随机选取的热搜词
        /// </summary>
        public List<HotWords> TrendingsearchsTake
        {
            get { return _trendingsearchsTake; }
            set
            {
                if (_trendingsearchsTake != value)
                {
                    _trendingsearchsTake = value;
                    OnPropertyChanged("TrendingsearchsTake");
                }
            }
        }

        /// <summary>
        /// 随机选取的飙升词
        /// </summary>
        public List<SoarWords> SoaringWordsTake
        {
            get { return _soaringWordsTake; }
            set
            {
                if (_soaringWordsTake != value)
                {
                    _soaringWordsTake = value;
                    OnPropertyChanged("SoaringWordsTake");
                }
            }
        }
        /// <summary>
        /// Maximum number of words in each sampled list. Lists with this many entries or fewer are
        /// shown in full.
        /// </summary>
        int WordIndex = 18;
        /// <summary>
        /// Builds SoaringWordsTake from SoaringWords. The colour scale uses the highest SearchCnt
        /// of the whole list, taken before the English-only filter, so the remaining words are
        /// graded against words that may be hidden. When more than WordIndex words remain,
        /// WordIndex distinct random indices are drawn; otherwise every remaining word is kept in
        /// list order. When the source fails the IsEmptyAndGreaterThanZero check, the result is an
        /// empty list, not null.
        /// </summary>
        public void KeywordsSoaringWordsTake()
        {
            List<SoarWords> words = SoaringWords;
            List<SoarWords> wordss = new List<SoarWords>();
            if (words.IsEmptyAndGreaterThanZero())
            {

                var max = words.Max<SoarWords>(o => o.SearchCnt);//取出最大值

                if (IsLanguagesEn)
                {
                    // Only entries whose Languages is exactly "EN" survive, because the string
                    // comparison is case-sensitive.
                    words = words.Where(o=> o.Languages=="EN").ToList();
                }

                if (words.Count() > WordIndex)
                {
                    // A new Random is created on each call, so each rebuild, including one caused
                    // by toggling IsLanguagesEn, can show a different sample.
                    Random rd = new Random();
                    var ArrayLit = new List<int>();
                    for (int i = 0; i < WordIndex; i++)
                    {
                        // With more than WordIndex entries there are at least WordIndex candidate
                        // indices in the drawn range, so the redraw loop for duplicates always
                        // finishes.
                        var index = rd.Next(0, words.Count() - 1);
                        while (ArrayLit.Contains(index))
                        {
                            index = rd.Next(0, words.Count() - 1);
                        }
                        ArrayLit.Add(index);
                    }
                    foreach (var i in ArrayLit)
                    {
                        // The colour is written onto the shared word object itself, so
                        // SoaringWords sees the same value. Worked case: SearchCnt 30 with max 100
                        // gives 240 / 100 = 2.4 in double arithmetic, which ColorCovert maps to 3.
                        words[i].Color = ColorCovert((double)(words[i].SearchCnt * 8) / max);
                        wordss.Add(words[i]);
                    }
                }
                else
                if (words.IsEmptyAndGreaterThanZero())
                {
                    foreach (var i in words)
                    {
                        i.Color = ColorCovert((double)(i.SearchCnt * 8) / max);
                        wordss.Add(i);
                    }
                }
            }
            SoaringWordsTake = wordss;
        }

        /// <summary>
        /// 取出的热搜词转换颜色
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public int ColorCovert(double index)
        {
            // Maps a score on the 0..8 scale to a bucket from 1 to 8 using half-open ranges (n-1,
            // n]. For example, 7.2 gives 8, 4.0 gives 4, and 1.0 or anything below it gives 1.
            // Values above 8 also fall through to 1.
            if ((index <= 8) && (index > 7))
            {
                return 8;
            }

            if ((index <= 7) && (index > 6))
            {
                return 7;
            }

            if ((index <= 6) && (index > 5))
            {
                return 6;
            }

            if ((index <= 5) && (index > 4))
            {
                return 5;
            }

            if ((index <= 4) && (index > 3))
            {
                return 4;
            }

            if ((index <= 3) && (index > 2))
            {
                return 3;
            }

            if ((index <= 2) && (index > 1))
            {
                return 2;
            }
            return 1;
        }
        /// <summary>
        /// 热搜词集合处理 
        /// </summary>
        public void KeywordsTrendingsearchsTake()
        {
            // Uses the same sampling as KeywordsSoaringWordsTake, applied to Trendingsearchs and
            // published as TrendingsearchsTake. The maximum is again taken before the English
            // filter.
            List<HotWords> words = Trendingsearchs;
            List<HotWords> wordss = new List<HotWords>();
            if (words.IsEmptyAndGreaterThanZero())
            {

                // max is a long here, so the colour score below is computed in integer arithmetic
                // before it reaches ColorCovert.
                long max = words.Max<HotWords>(o => o.SearchCnt);//取出最大值 

                if (IsLanguagesEn)
                {
                    words = words.Where(o => o.Languages == "EN").ToList();
                }

                if (words.Count() > WordIndex)
                {
                    Random rd = new Random();
                    var ArrayLit = new List<int>();
                    for (int i = 0; i < WordIndex; i++)
                    {
                        var index = rd.Next(0, words.Count() - 1);
                        while (ArrayLit.Contains(index))
                        {
                            index = rd.Next(0, words.Count() - 1);
                        }
                        ArrayLit.Add(index);
                    }
                    foreach (var i in ArrayLit)
                    {
                        // The fraction is dropped before ColorCovert sees the value: SearchCnt 30
                        // with max 100 gives 240 / 100 = 2, which maps to 2.
                        words[i].Color = ColorCovert(((words[i].SearchCnt * 8) / max));
                        wordss.Add(words[i]);
                    }
                }
                else
                if (words.IsEmptyAndGreaterThanZero())
                {
                    foreach (var i in words)
                    {
                        i.Color = ColorCovert(((i.SearchCnt * 8) / max));
                        wordss.Add(i);
                    }
                }
            }
            TrendingsearchsTake = wordss;
        }

        /// <summary>
        /// Fetches soaring words for the product's category and assigns SoaringWords, which
        /// rebuilds the sample. Nothing happens when there is no product or its CategoryId is not
        /// positive, so the previous lists stay.
        /// </summary>
        public void GetKeywordsSoaringWords()
        {
            if (Product?.CategoryId > 0)
            {
                SoaringWords = TrendingSearchBLL.CreateInstance().GetSoarWords(Product.CategoryId);
            }
        }

        /// <summary>
        /// Fetches trending words in the same way, with the same positive-category guard, and
        /// assigns Trendingsearchs, which rebuilds TrendingsearchsTake.
        /// </summary>
        public void GetKeywordsTrendingsearchs()
        {
            if (Product?.CategoryId > 0)
            {
                Trendingsearchs = TrendingSearchBLL.CreateInstance().GetHotWords(Product.CategoryId);
            }
        }
        #endregion
        private bool _isUpdate;
        public bool IsUpdate
        {
            get
            {
                return this._isUpdate;
            }
            set
            {
                if (_isUpdate != value)
                {
                    this._isUpdate = value;
                    this.OnPropertyChanged("IsUpdate");
                }
            }
        }
        private DateTime _updateTime;
        public DateTime UpdateTime
        {
            get
            {
                return this._updateTime;
            }
            set
            {
                if (_updateTime != value)
                {
                    this._updateTime = value;
                    this.OnPropertyChanged("UpdateTime");
                }
            }
        }

        /// <summary>
        /// Both services are bound to currentShop before anything else, because the Product setter
        /// below calls OnKeyword, which needs productCategoryBLL. For a new product an empty
        /// ChoiceProductInfo is assigned, which already starts the lookups with that product's
        /// CategoryId.
        /// </summary>
        public ProductViewModel(bool isNew, OnlineShop currentShop)
        {
            CurrentShop = currentShop;
            _productBLL = ProductBLL.CreateInstance(currentShop);
            productCategoryBLL = ProductCategoryBLL.CreateInstance(currentShop);
            if (isNew)
            {
                Product = new ChoiceProductInfo();
            }

            //详情配置
            this.DetailsConfiguration = SettingBLL.CreateInstance().GetSetting(SettingKeys.ProductConfiguration) ?? "1";
        }

        /// <summary>
        /// 产品视图
        /// </summary>
        /// <param name="product">产品</param>
        /// <param name="currentShop">当前店铺</param>
        public ProductViewModel(ChoiceProductInfo product, OnlineShop currentShop)
            : this(true, currentShop)
        {
            // This constructor always chains with isNew true, so a blank product is created and
            // its lookups start first. A non-null product then replaces it and triggers OnKeyword
            // again; with null, the blank product stays.
            if (product != null)
            {
                Product = product;
            }
        }
        internal void ResetProduct()
        {
            // Discards edits by reloading the stored copy by ProLocalId. A product never saved
            // locally (id 0 or below) is left unchanged, and no message is shown.
            if (Product.ProLocalId > 0)
            {
                this.OnIsWaiting(true);
                ThreadProxy.Execute(_productBLL.QureyLocalProductById, Product.ProLocalId, ResetProductCallback);
            }
        }
        /// <summary>
        /// Shared by ResetProduct and DownloadProduct. A null result leaves the product as it is
        /// and shows nothing. A non-null result replaces Product, which re-runs OnKeyword, and the
        /// reset success text is shown.
        /// </summary>
        private void ResetProductCallback(ThreadProxyCallbackResult result)
        {
            this.OnIsWaiting(false);

            if (result.HasError)
            {
                MessageBoxHelper.ShowMessage(Lang.ProductResetTitle, string.Format(Lang.ProductResetFailFormat, result.Error.Message), false);
            }
            else
            {
                if (result.Result != null)
                {
                    Product = result.Result as ChoiceProductInfo;
                    MessageBoxHelper.ShowMessage(Lang.ProductResetSuccessMessage);
                }
            }
        }

        /// <summary>
        /// Translates the product (Tag "High": the professional translation) in the background.
        /// </summary>
        internal void TranslateAll(string tag)
        {
            // Traslateec changes the product in place, so the callback only re-announces Product
            // for the view to refresh. The Product setter is not re-run, so no lookups restart.
            this.OnIsWaiting(true, "正在翻译...");
            ThreadProxy.Execute(Traslateec, Product, tag == "High", result =>
            {
                this.OnIsWaiting(false);
                if (result.HasError)
                    MessageBoxHelper.ShowMessage(result.Error.Message);
                else
                    OnPropertyChanged("Product");
            });
        }

        /// <summary>
        /// Reads the published product again from the platform in place of the edits.
        /// </summary>
        internal void DownloadProduct()
        {
            // A missing ProductId is treated as not yet published, and the method stops here with
            // a message.
            if (Product?.ProductId == null)
            {
                MessageBoxHelper.ShowMessage("产品未发布，无法同步");
                return;
            }
            this.OnIsWaiting(true, "正在同步产品...");
            // Replies go to ResetProductCallback, so a successful download replaces Product in the
            // same way a reset does.
            ThreadProxy.Execute(_productBLL.DownloadProduct, Product.ProductId.Value, ResetProductCallback);
        }

        /// <summary>
        /// 设置等待状态
        /// </summary>
        /// <param name="isWaiting">是否正在等待</param>
        /// <param name="waitMessage">等待消息</param>
        public void OnIsWaiting(bool isWaiting, string waitMessage = "")
        {
            // IsEditProduct chooses where the wait indicator lives: on this view model's own
            // IsWaiting and WaitMessage, or on the shared _productBLL. Callers that omit
            // waitMessage set the message to an empty string.
            if (IsEditProduct)
            {
                IsWaiting = isWaiting;
                WaitMessage = waitMessage;
            }
            else
            {
                _productBLL.IsWaiting = isWaiting;
                _productBLL.WaitMessage = waitMessage;
            }
        }

        /// <summary>
        /// A static command with one instance for the type; the view model arrives as the command
        /// parameter.
        /// </summary>
        public static RelayCommand<ProductViewModel> OpenImageFolder = new RelayCommand<ProductViewModel>(OpenImageFolderExecuted, OpenImageFolderCanExceute);

        /// <summary>
        /// The command is enabled only when the product's image folder already exists on disk.
        /// </summary>
        private static bool OpenImageFolderCanExceute(ProductViewModel viewModel)
        {
            string folder;

            return viewModel.TryGetProductImagePath(out folder);
        }
        private static void OpenImageFolderExecuted(ProductViewModel viewModel)
        {
            string folder;

            // The path is resolved again on execute, because the folder may have been removed
            // after the enabled state was computed.
            if (viewModel.TryGetProductImagePath(out folder))
            {
                ProcessHelper.OpenDirectory(folder);
            }
        }

        /// <summary>
        /// A non-blank ProductIdentity is required before _productBLL is asked for the path. The
        /// path is still returned when the directory is missing, but the result is false. Without
        /// an identity the out value is an empty string.
        /// </summary>
        private bool TryGetProductImagePath(out string folder)
        {
            if (this.Product != null && !string.IsNullOrWhiteSpace(this.Product.ProductIdentity))
            {
                folder = _productBLL.GetProductImagePath(Product);

                return Directory.Exists(folder);
            }

            folder = string.Empty;

            return false;
        }

        /// <summary>
        /// 验证产品是否完整
        /// </summary>
        private bool Verify()
        {
            // Verification stops at the first problem and shows only that one message. The order
            // is the product's Error, then basic attributes, then SKU attributes, then the detail
            // module counts.
            return VerifyFormat();
        }

        /// <summary>
        /// 验证格式是否正确
        /// </summary>
        /// <returns></returns>
        private bool VerifyFormat()
        {
            // An empty or null Error means product-level validation passed and the attribute
            // checks follow.
            string message = Product.Error;

            if (string.IsNullOrEmpty(message))
            {
                return this.VerifyBasicAttributes();
            }
            else
            {
                MessageBoxHelper.ShowMessage(message);
                return false;
            }
        }

        private bool VerifyBasicAttributes()
        {

            // Each attribute's Error is checked in order; the first non-empty one is shown and
            // ends verification.
            if (this.BasicAttributes.IsEmptyAndGreaterThanZero())
            {
                foreach (var item in this.BasicAttributes)
                {
                    var itemMsg = item.Error;

                    if (!string.IsNullOrEmpty(itemMsg))
                    {
                        MessageBoxHelper.ShowMessage(itemMsg);
                        return false;
                    }
                }
            }

            if (this.SkuAttributes.IsEmptyAndGreaterThanZero())
            {
                foreach (var item in this.SkuAttributes)
                {
                    var itemMsg = item.Error;

                    if (!string.IsNullOrEmpty(itemMsg))
                    {
                        // SKU messages reuse the attribute error text, so the system-attribute
                        // prefix in it is replaced so that the text names the specification
                        // attributes instead.
                        itemMsg = itemMsg.Replace("产品属性--系统属性", "规格属性-");

                        MessageBoxHelper.ShowMessage(itemMsg);
                        return false;
                    }
                }
            }

            // Module limits are checked only for the Chinese detail locale, and only over its
            // WebDetail entries; MobileDetail is not counted.
            if (Product.DetailSourceList.IsEmptyAndGreaterThanZero())
            {
                foreach (DeTailLocale locale in Product.DetailSourceList)
                {
                    if (locale.LocaleType == Locale.Chinese)
                    {
                        var relationCount = 0;//关联产品模块只能有一个不能大于1个
                        var customCount = 0;//自定义模块数量
                        if (locale.WebDetail.IsEmptyAndGreaterThanZero())
                        {
                            foreach (var item in locale.WebDetail)
                            {
                                if (item.Type == NewMobileDetailType.HtmlWidget)
                                {
                                    var widget = item as ProductDetailNewForHtml;
                                    if (!string.IsNullOrWhiteSpace(widget.Contents))
                                    {
                                        // Counts widget tags whose type attribute comes last,
                                        // written as <kse:widget ... type="x"></kse:widget> with
                                        // double quotes and an explicit close tag. The types
                                        // relation and custom are tallied and others are ignored.
                                        // For example, two relation tags in one block give
                                        // relationCount 2.
                                        Regex regex = new Regex(@"<kse:widget[^>]+type=""([^""]+)""></kse:widget>");
                                        if (regex.IsMatch(widget.Contents))
                                        {
                                            foreach (Match match in regex.Matches(widget.Contents))
                                            {
                                                switch (match.Groups[1].Value)
                                                {
                                                    case "relation":
                                                        relationCount++;
                                                        break;
                                                    case "custom":
                                                        customCount++;
                                                        break;
                                                    default:
                                                        break;
                                                }
                                            }
                                        }
                                    }
                                }

                                // Dynamic blocks are counted by MarketingType: Product counts as a
                                // relation module and Custom as a custom one.
                                if (item.Type == NewMobileDetailType.DynamicContents)
                                {
                                    switch ((item as ProductDetailNewForDynamic).MarketingType)
                                    {
                                        case ModuleType.Product:
                                            relationCount++;
                                            break;
                                        case ModuleType.Custom:
                                            customCount++;
                                            break;
                                        default:
                                            break;
                                    }
                                }
                            }
                        }
                        // Limits: at most 1 relation module, at most 3 custom modules, and at most
                        // 3 in total. For example, 1 relation plus 3 custom passes the first two
                        // checks but fails the total, since 4 is above 3.
                        if (relationCount > 1)
                        {
                            MessageBoxHelper.ShowMessage($"{locale.LocaleType.GetDisplayName()}的详情描述 关联产品模块不能大于1个");//不通过
                            return false;
                        }
                        if (customCount > 3)
                        {
                            MessageBoxHelper.ShowMessage($"{locale.LocaleType.GetDisplayName()}的详情描述 插入的自定义模块模块不能大于3个");//不通过
                            return false;
                        }
                        if ((customCount + relationCount) > 3)
                        {
                            MessageBoxHelper.ShowMessage($"{locale.LocaleType.GetDisplayName()}的详情描述 总模块不能超过3个");//不通过
                            return false;
                        }
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Rebuilds the capture mapping list from the current BasicAttributes, one entry per
        /// attribute that carries a source mapping. When Product.CaptureMappingInfo is null nothing
        /// changes. When it exists but BasicAttributes fail the IsEmptyAndGreaterThanZero check,
        /// the stored mappings are replaced by an empty list.
        /// </summary>
        private void getMappingInfo()
        {
            List<CaptureAttrMapping> CaptureAttrMapping = new List<CaptureAttrMapping>();
            if (Product.CaptureMappingInfo != null && this.BasicAttributes.IsEmptyAndGreaterThanZero())
            {
                foreach (var item in this.BasicAttributes)
                {
                    switch (item.AttributeShowTypeValue)
                    {
                        // Text attributes go through getListBoxItem, which also walks the child
                        // attributes of the selected option.
                        case AliProductAttributeShowTypes.Text:
                            if (item.CaptureMappingInfo?.CaptureAttrMapping != null)
                                getListBoxItem(CaptureAttrMapping, item);
                            break;
                        case AliProductAttributeShowTypes.CheckBox:
                        case AliProductAttributeShowTypes.ListBox:
                        case AliProductAttributeShowTypes.MultiSelect:
                        case AliProductAttributeShowTypes.SearchBox://搜索下拉框
                            // Choice-style attributes record one value mapping whose source name
                            // is all source value names, sorted and comma-joined; for source
                            // values Red and Blue that is "Blue,Red". With no source value
                            // mappings the joined text is empty.
                            if (item.CaptureMappingInfo?.CaptureAttrMapping != null)
                            {
                                CaptureAttrMapping.Add(new CaptureAttrMapping()
                                {
                                    SourceAttrId = item.CaptureMappingInfo.CaptureAttrMapping.SourceAttrId,
                                    SourceAttrName = item.CaptureMappingInfo.CaptureAttrMapping.SourceAttrName,
                                    TargeAttrId = item.Id,
                                    TargeAttrName = item.DisplayName,
                                    CaptureAttrValueMappings = new List<CaptureAttrValueMapping>()
                                    {   new CaptureAttrValueMapping(){
                                    SourceAttrValueName= string.Join(",", item.CaptureMappingInfo.CaptureAttrMapping.CaptureAttrValueMappings?.OrderBy(s=>s.SourceAttrValueName)?.Select(s=>s.SourceAttrValueName) ?? Enumerable.Empty<string>()),
                                    } }
                                });
                            }

                            break;
                        case AliProductAttributeShowTypes.Input:
                            // Input attributes copy every source value mapping field by field, one
                            // to one. With no value mappings the list is null.
                            if (item.CaptureMappingInfo?.CaptureAttrMapping != null)
                            {
                                CaptureAttrMapping.Add(new CaptureAttrMapping()
                                {
                                    SourceAttrId = item.CaptureMappingInfo.CaptureAttrMapping.SourceAttrId,
                                    SourceAttrName = item.CaptureMappingInfo.CaptureAttrMapping.SourceAttrName,
                                    TargeAttrId = item.Id,
                                    TargeAttrName = item.DisplayName,
                                    CaptureAttrValueMappings = item.CaptureMappingInfo.CaptureAttrMapping.CaptureAttrValueMappings?.Select(s =>
                                    new CaptureAttrValueMapping()
                                    {
                                        SourceAttrValueId = s.SourceAttrValueId,
                                        SourceAttrValueName = s.SourceAttrValueName,
                                        TargeAttrValueId = s.TargeAttrValueId,
                                        TargeAttrValueName = s.TargeAttrValueName,
                                    }).ToList()
                                });
                            }
                            break;
                        // The remaining show types add no mapping.
                        case AliProductAttributeShowTypes.Unknow:
                            break;
                        case AliProductAttributeShowTypes.DateInput:
                            break;
                        case AliProductAttributeShowTypes.NumberInput:
                            break;
                        case AliProductAttributeShowTypes.MultiLineInput:
                            break;
                    }
                }
            }
            if (Product.CaptureMappingInfo != null)
            {
                // The whole list is replaced rather than merged with the mappings the product
                // already held.
                Product.CaptureMappingInfo.CaptureAttrMappings = CaptureAttrMapping;
                //所有分类都归属到服务器端当前分类，既然是发布到当前分类
                Product.CaptureMappingInfo.TargeCategoryId = Product.CategoryId;
                Product.CaptureMappingInfo.TargeCategoryName = Product.CategoryName;
            }

        }

        /// <summary>
        /// Adds one mapping for item, then recurses into those child attributes of its selected
        /// option that have CaptureMappingInfo. A chain of dependent selections therefore yields
        /// one entry per level, in depth-first order. The target value comes from the selected
        /// option's Id and Names; source names are sorted and comma-joined, and are null when there
        /// are none.
        /// </summary>
        private static void getListBoxItem(List<CaptureAttrMapping> mappings, AliProductAttribute2 item)
        {
            AliProductAttribute2ForListBox attr = item as AliProductAttribute2ForListBox;
            List<string> list = item.CaptureMappingInfo.CaptureAttrMapping?.CaptureAttrValueMappings?.OrderBy(s => s.SourceAttrValueName)?.Select(s => s.SourceAttrValueName)?.ToList();
            mappings.Add(new CaptureAttrMapping()
            {
                SourceAttrId = item.CaptureMappingInfo.CaptureAttrMapping?.SourceAttrId,
                SourceAttrName = item.CaptureMappingInfo.CaptureAttrMapping?.SourceAttrName,
                TargeAttrId = item.Id,
                TargeAttrName = item.DisplayName,
                CaptureAttrValueMappings = new List<CaptureAttrValueMapping>()
                    {   new CaptureAttrValueMapping(){
                        TargeAttrValueId = attr?.SelectedItem?.Id,
                        TargeAttrValueName = attr?.SelectedItem?.Names?.ToString(),
                        SourceAttrValueName = list.IsEmptyAndGreaterThanZero()?string.Join(",",list): null,
                        } }
            });
            if (attr.SelectedItem != null && attr.SelectedItem.HasSubAttr && attr.SelectedItem.ChildAttributes.IsEmptyAndGreaterThanZero())
            {
                foreach (var s in attr.SelectedItem.ChildAttributes)
                {
                    if (s.CaptureMappingInfo != null)
                        getListBoxItem(mappings, s);
                }
            }
        }

        /// <summary>
        /// 产品保存
        /// </summary>
        internal void ProductSave()
        {
            // Validation runs on the calling thread before the wait state is set, so a failing
            // check shows its message and leaves nothing in progress.
            if (this.Verify())
            {
                this.OnIsWaiting(isWaiting: true, waitMessage: "正在保存产品...");

                // The mapping rebuild and the local save both run inside the background job, and
                // the job's bool result is what the callback reads.
                ThreadProxy.Execute(() =>
                {
                    this.getMappingInfo();
                    return _productBLL.EnsureLocalLatest(Product, true, true);
                }, ProductSaveCallback);
            }
        }

        private void ProductSaveCallback(ThreadProxyCallbackResult result)
        {
            this.OnIsWaiting(false);

            if (result.HasError)
            {
                MessageBoxHelper.ShowMessage(Lang.ProductSaveTitle, string.Format(Lang.ProductSaveFailFormat, result.Error.Message), false);
            }
            else
            {
                // The result is cast to bool, so the job must return a bool. Errors are shown
                // through the failure format with the error's message.
                if ((bool)result.Result)
                {
                    MessageBoxHelper.ShowMessage(Lang.ProductSaveTitle, Lang.ProductSaveSuccessMessage, false);
                }
                else
                {
                    MessageBoxHelper.ShowMessage(Lang.ProductSaveTitle, Lang.ProductSaveFailFormat, false);
                }
            }
        }

        /// <summary>
        /// 产品保存并发布
        /// </summary>
        internal void ProductSaveAndReleaseExecuted()
        {
            if (this.Verify())
            {
                this.OnIsWaiting(isWaiting: true, waitMessage: "正在保存并发布产品，请稍后...");

                // ProductSaveAndRelease runs through ThreadProxy, and its bool result or thrown
                // exception reaches ProductSaveAndReleaseCallback.
                ThreadProxy.Execute(ProductSaveAndRelease, ProductSaveAndReleaseCallback);
            }
        }

        /// <summary>
        /// 产品保存并发布
        /// </summary>
        private bool ProductSaveAndRelease()
        {
            // White words are loaded before the prohibited-goods check. After the check, only
            // Product.ErrorMessage is read to decide what happens next.
            _productBLL.GetWhiteWords();
            //执行产品禁限售检测
            _productBLL.CheckProhibitedProcess(new ChoiceProductInfo[] { Product }); //检测产品
            // isSkip stays true unless the reminder dialog is declined. An empty ErrorMessage, or
            // any action type other than Intercept and Remind, lets publishing continue.
            bool isSkip = true;
            if (!string.IsNullOrWhiteSpace(Product.ErrorMessage))
            {
                if (_productBLL.ShopSetting.SelectTortActionType == TortActionType.Intercept)
                {
                    // On a stop, the PublishFail state is saved locally before the exception. The
                    // stored listing therefore records why publishing was refused, and the
                    // exception becomes the error the callback shows.
                    Product.LocalState = ChoiceLocalState.PublishFail;
                    Product.ErrorMessage = Product.ErrorMessage;
                    _productBLL.EnsureLocalLatest(Product, true, true);
                    throw new Exception(Product.ErrorMessage);
                }

                if (_productBLL.ShopSetting.SelectTortActionType == TortActionType.Remind)
                {
                    // The WPF dialog is created and shown on the UI thread through the dispatcher.
                    // Invoke blocks this job until the dialog closes, and only a true dialog
                    // result keeps isSkip true.
                    Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        ProductProhibitedList prohibitedList = new ProductProhibitedList(CurrentShop, new ChoiceProductInfo[] { Product });
                        isSkip = prohibitedList.ShowDialog() == true;
                    }));
                }
            }
            getMappingInfo();
            // The order matters because of short-circuiting: a declined reminder skips both saving
            // and publishing, and a failed local save skips ReleaseProduct. Either case gives
            // false, which the callback reports as a save-and-publish failure.
            return isSkip && _productBLL.EnsureLocalLatest(Product, true, true) && _productBLL.ReleaseProduct(Product);
        }

        private void ProductSaveAndReleaseCallback(ThreadProxyCallbackResult result)
        {
            // Follows the same reporting pattern as the plain save, using the save-and-publish
            // texts.
            this.OnIsWaiting(false);

            if (result.HasError)
            {
                MessageBoxHelper.ShowMessage(Lang.ProductSaveTitle, string.Format(Lang.ProductSaveAndPublishFailFormat, result.Error.Message), false);
            }
            else
            {
                if ((bool)result.Result)
                {
                    MessageBoxHelper.ShowMessage(Lang.ProductSaveTitle, Lang.ProductSaveAndPublishSuccessMessage, false);
                }
                else
                {
                    MessageBoxHelper.ShowMessage(Lang.ProductSaveTitle, Lang.ProductSaveAndPublishFailMessage, false);
                }
            }
        }

        /// <summary>
        /// 产品另存为
        /// </summary>
        internal void SaveAsProduct()
        {
            // Save-as validates first like a normal save, but it does not rebuild capture mappings
            // before handing the product to _productBLL.SaveAsProduct.
            if (this.Verify())
            {
                this.OnIsWaiting(isWaiting: true);

                ThreadProxy.Execute(_productBLL.SaveAsProduct, Product, SaveAsProductCallback);
            }
        }

        private void SaveAsProductCallback(ThreadProxyCallbackResult result)
        {
            this.OnIsWaiting(false);

            if (result.HasError)
            {
                MessageBoxHelper.ShowMessage(Lang.ProductSaveAsTitle, string.Format(Lang.ProductSaveAsFailFormat, result.Error.Message), false);
            }
            else
            {
                // A false result without an error shows no message.
                if ((bool)result.Result)
                {
                    MessageBoxHelper.ShowMessage(Lang.ProductSaveAsTitle, Lang.ProductSaveAsSuccessMessage, false);
                }
            }
        }
        /// <summary>
        /// 保存草稿
        /// </summary>
        internal void SaveDrafts()
        {
            // Drafts skip Verify, so a product that fails validation can still be saved. The
            // mapping rebuild runs on the calling thread before the background save starts.
            this.OnIsWaiting(isWaiting: true);
            getMappingInfo();
            ThreadProxy.Execute(_productBLL.SaveDraft, Product, SaveDraftProductCallback);
        }

        /// <summary>
        /// 保存草稿回调
        /// </summary>
        /// <param name="result">线程代理回调结果</param>
        private void SaveDraftProductCallback(ThreadProxyCallbackResult result)
        {
            this.OnIsWaiting(false);

            if (result.HasError)
            {
                MessageBoxHelper.ShowMessage(Lang.ProductSaveDraftTitle, string.Format(Lang.ProductSaveDraftFailFormat, result.Error.Message), false);
            }
            else
            {
                // Like save-as, a false result without an error shows no message.
                if ((bool)result.Result)
                {
                    MessageBoxHelper.ShowMessage(Lang.ProductSaveDraftTitle, Lang.ProductSaveDraftSuccessMessage, false);
                }
            }
        }
        /// <summary>
        /// 翻译
        /// </summary>
        public static bool Traslateec(ChoiceProductInfo product, bool Isprofessional)
        {
            // Translates the product's own fields from Chinese to English first, then walks every
            // detail locale. Each locale's LocaleType is converted to a target language, and the
            // text, title and HTML blocks in both WebDetail and MobileDetail are translated into
            // it, with the source language given as unknown. Blocks of other types are left as
            // they are. The method changes product in place and returns true; any exception
            // propagates to the caller.
            new TranslatorBLL().Translate(product, LanguagesEnum.zh, LanguagesEnum.en, Isprofessional);

            if (product.DetailSourceList.IsEmptyAndGreaterThanZero())
            {
                // The copied list holds the same block objects, so the translations below change
                // the original blocks. The copy is wrapped in a new ReadOnlyCollection and
                // reassigned at the end.
                var det = product.DetailSourceList.ToList();
                foreach (var i in det)
                {
                    // Starts from the unknown value and lets LocaleTransitionMethod.Convert pick
                    // the language for this locale.
                    LanguagesEnum localeType = LanguagesEnum.未知;//区域站
                    localeType = LocaleTransitionMethod.Convert(localeType, i.LocaleType);

                    if (i.WebDetail.IsEmptyAndGreaterThanZero())//PC端

                    {
                        foreach (var detail in i.WebDetail)
                        {
                            if (detail is ProductDetailNewForHtml)
                            {
                                var htmlDetail = detail as ProductDetailNewForHtml;
                                // A new translator bound to the current shop and the product id is
                                // created for each block, and HTML content goes through
                                // TranslateForHtml.
                                htmlDetail.Contents = new TranslatorBLL(AppContext.CurrentShop, product.ProductId).TranslateForHtml(htmlDetail.Contents, LanguagesEnum.未知, localeType, Isprofessional);
                            }
                            else if (detail is ProductDetailNewForText)
                            {
                                var textDetail = detail as ProductDetailNewForText;
                                // Content and title are translated in one call and read back by
                                // position: index 0 for content and 1 for title.
                                var trams = new TranslatorBLL(AppContext.CurrentShop, product.ProductId).Translate(new[] { textDetail.Content, textDetail.ContentTitle }, LanguagesEnum.未知, localeType, Isprofessional);
                                textDetail.Content = trams[0];
                                textDetail.ContentTitle = trams[1];
                            }
                            else if (detail is ProductDetailNewFroTextImage)
                            {
                                var textImageDetail = detail as ProductDetailNewFroTextImage;
                                var trams = new TranslatorBLL(AppContext.CurrentShop, product.ProductId).Translate(new[] { textImageDetail.Content, textImageDetail.ContentTitle }, LanguagesEnum.未知, localeType, Isprofessional);
                                textImageDetail.Content = trams[0];
                                textImageDetail.ContentTitle = trams[1];
                            }
                        }
                    }

                    // Mobile blocks get the same treatment as the PC blocks above.
                    if (i.MobileDetail.IsEmptyAndGreaterThanZero())//手机端
                    {
                        foreach (var detail in i.MobileDetail)
                        {
                            if (detail is ProductDetailNewForHtml)
                            {
                                var htmlDetail = detail as ProductDetailNewForHtml;
                                htmlDetail.Contents = new TranslatorBLL(AppContext.CurrentShop, product.ProductId).TranslateForHtml(htmlDetail.Contents, LanguagesEnum.未知, localeType, Isprofessional);
                            }
                            else if (detail is ProductDetailNewForText)
                            {
                                var textDetail = detail as ProductDetailNewForText;
                                var trams = new TranslatorBLL(AppContext.CurrentShop, product.ProductId).Translate(new[] { textDetail.Content, textDetail.ContentTitle }, LanguagesEnum.未知, localeType, Isprofessional);
                                textDetail.Content = trams[0];
                                textDetail.ContentTitle = trams[1];
                            }
                            else if (detail is ProductDetailNewFroTextImage)
                            {
                                var textImageDetail = detail as ProductDetailNewFroTextImage;
                                var trams = new TranslatorBLL(AppContext.CurrentShop, product.ProductId).Translate(new[] { textImageDetail.Content, textImageDetail.ContentTitle }, LanguagesEnum.未知, localeType, Isprofessional);
                                textImageDetail.Content = trams[0];
                                textImageDetail.ContentTitle = trams[1];
                            }
                        }
                    }
                }
                product.DetailSourceList = new ReadOnlyCollection<DeTailLocale>(det);
            }
            return true;
        }

        /// <summary>
        /// 查询模块回调，打开高级翻译订购窗口
        /// </summary>
        /// <param name="result">线程代理回调结果</param>
        private void QueryCallback(ThreadProxyCallbackResult result)
        {
            // On success, finds the module whose Title equals the literal below and opens its
            // purchase dialog modally with that module's Id. Errors are shown in a dialog message
            // instead.
            if (result.HasError)
            {
                MessageBoxHelper.ShowDialogMessage(result.Error.Message, null);
            }
            else
            {
                var modules = new List<ModuleInfo>(result.Result as ModuleInfo[]);
                var module = modules.FirstOrDefault(x => x.Title == "高级翻译");
                new ModuleByPay(module.Id, false).ShowDialog();
            }
        }

        public bool showInput(string message, ref string val)
        {
            // Shows a modal input prompt. val supplies the initial text and, on return, holds
            // whatever the dialog leaves in it; the bool is the dialog's own result.
            return InputDialog.ShowInputDialog(message, ref val);
        }

        public void SaveAsProductBasisData(string FileName, Guid ID)
        {
            // Copies the reusable basic settings of the current product into a template record
            // under the given ID and FileName, validates the record through its Error text, and
            // saves it synchronously on the calling thread. Each outcome is reported with a
            // message box.
            if (Product != null)
            {
                ProductBasisData productBasis = new ProductBasisData();
                productBasis.ID = ID;
                productBasis.TemplateName = FileName;
                productBasis.UnitID = Product.UnitID;
                productBasis.ProductType = Product.ProductType;
                productBasis.SpecialProductTypeList = Product.SpecialProductTypeList;
                productBasis.PackageType = Product.PackageType;
                productBasis.LotNum = Product.LotNum;
                if (Product.CategoryId != productBasis.CategoryId)
                {
                    productBasis.CategoryId = Product.CategoryId;
                }
                productBasis.CarCascadeDatas = Product.CarCascadeDatas;
                productBasis.PropertyList = Product.PropertyList;

                // A non-empty Error blocks the save and is shown instead.
                if (string.IsNullOrWhiteSpace(productBasis.Error))
                {
                    if (_productBLL.productBasisDataBLL.SaveData(productBasis))
                    {
                        MessageBoxHelper.ShowMessage("操作成功");
                    }
                    else
                    {
                        MessageBoxHelper.ShowMessage("操作失败");
                    }
                }
                else
                {
                    MessageBoxHelper.ShowMessage(productBasis.Error);
                }
            }
            else
            {
                MessageBoxHelper.ShowMessage("请填写产品信息");
            }

        }
    }
}
