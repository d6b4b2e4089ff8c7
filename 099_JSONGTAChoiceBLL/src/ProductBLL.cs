/*
 * Keeps one product business object per shop that loads the shop's local product list, keeps
 * per-node counts for a search tree, filters the list for views, and flags products whose titles
 * repeat. The constructor wires up the APIs, the DAL and the search tree, then passes
 * InitLoadProductList to ThreadProxy.Execute. DefaultCallBack then fills in category names, may
 * queue a full sync task, and starts the duplicate-title marking. Views call Filter for each
 * product, using the state that Search and SelectedSearchItem set, and re-filter when Refresh is
 * raised. Changes to Datas keep the counts in SearchRoot current through its CollectionChanged
 * handler.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using JSON.GTA.Ali.Entity;
using JSON.GTA.API.Contract;
using JSON.GTA.Entity;
using JSON.GTA.Utilities;
using JSON.GTA.Choice.API;
using JSON.GTA.Choice.DAL.Impl;
using JSON.GTA.Choice.DAL;
using JSON.GTA.Choice.Entity;
using System.Collections.Specialized;
using JSON.GTA.Choice.BLL.ImageUpLoadHandle;
using JSON.GTA.BLL;
using JSON.GTA.Tasks;


namespace JSON.GTA.Choice.BLL
{
    public partial class ProductBLL : NotifyPropertyBase
    {
        /// <summary>
        /// Local-store access for this shop, used by the initial list load, the single-product
        /// queries and the custom cascade-data update.
        /// </summary>
        private readonly IProductDAL _productDAL;
       
        private ProductApi _productAPI;
        private ProductQmApi _productQmAPI;
        public OnlineShop CurrentShop;
        private readonly string _imageRootPath;
        private const int PageSize = 10;
        /// <summary>
        /// SeqId of the user-defined mark that flags a duplicate title. Both the marking and the
        /// clearing code match marks by this number alone.
        /// </summary>
        private const int RepeatMarkSeqId = 8;
        private const string DetailUploadFailClassName = "ImageUploadFail";

        private ObservableCollection<ExcelTemplateInfo> _exportSheet;

        public ProductCategoryBLL ProductCategoryBLL { get; private set; }

        public ProductBasisDataBLL productBasisDataBLL { get; private set; }

        private ImageUploadManager imageUploadManager;
        public ChoiceShopSetting ShopSetting;
        /// <summary>
        /// Private, so CreateInstance is the only way in and each shop id gets one instance.
        /// InitSearchRoot runs before the load starts because the Datas setter, used by
        /// InitLoadProductList, counts into SearchRoot. Until that load assigns Datas, it holds the
        /// empty collection from its field initializer.
        /// </summary>
        private ProductBLL(OnlineShop currentShop)
        {
            CurrentShop = currentShop;
            ShopSetting = CurrentShop.Setting as ChoiceShopSetting;
            imageUploadManager  = new ImageUploadManager(CurrentShop);

            _imageRootPath = currentShop.GetPlatformImagePath();
            _productAPI = ProductApi.EnsureInstance(currentShop);
            productBasisDataBLL = ProductBasisDataBLL.CreateInstances();
            _productQmAPI = ProductQmApi.EnsureInstance(currentShop);
            ProductCategoryBLL = ProductCategoryBLL.CreateInstance(currentShop);

            InitSearchRoot(CurrentShop);

            _productDAL = new ProductDAL(currentShop);

            // Waiting state is raised before the load is handed off. DefaultCallBack clears it
            // whether the load failed or not.
            IsWaiting = true;
            WaitMessage = "正在初始化产品数据，请稍后...";

            // InitLoadProductList does the loading, and DefaultCallBack receives its result,
            // including any error.
            ThreadProxy.Execute(InitLoadProductList, DefaultCallBack, null);

        }

        /// <summary>
        /// 修改定制信息
        /// </summary>
        /// <param name="productId"></param>
        /// <param name="CarCascadeDatas"></param>
        /// <returns></returns>
        public bool UpdateCarCascadeDatas(long productId, CarCascadeData[] CarCascadeDatas)
        {
            // Passes straight to the DAL and returns its success flag.
            return _productDAL.UpdateCarCascadeDatas(productId, CarCascadeDatas);
        }

        /// <summary>
        /// 获取抢币实际尺码表
        /// </summary>
        /// <param name="categoryId"></param>
        /// <returns></returns>
        public ProductSizeChart[] GetSizeChartList(Int64 categoryId)
        {
            // Looks up size charts by category through the Qm API. No local caching.
            return _productQmAPI.GetSizeChartInfoByCategoryId(categoryId);
        }

        /// <summary>
        /// Loading body given to ThreadProxy. The system category list is only reloaded when
        /// CheckIsExistCagetory reports it missing, and WaitMessage is updated so the waiting UI
        /// shows that step.
        /// </summary>
        private void InitLoadProductList()
        {
            //判断是否更新今天的系统类目列表
            if (!ProductCategoryBLL.CheckIsExistCagetory())
            {
                WaitMessage = "正在初始化加载系统类目，请稍后...";
                ProductCategoryBLL.GetLocalShopCategoryList(true);
            }

            // Products are read together with the current mark definitions so their Marks can be
            // resolved. Assigning Datas through its setter recounts the search tree and hooks
            // change tracking.
            var productItems = _productDAL.GetAllProductSimplys(MarkBLL.Instance.Items.ToArray());
            Datas = new ObservableCollection<ChoiceProductSimply>(productItems);

            WatermarkTemplateDefaultBLL.EnsureInstance(CurrentShop);

            //alibaba:颜色图谱维护
            ProductCategoryBLL.ColourAtla();

            //淘宝详情素材及配套数据初始化
            var it = OnlineServerDatas.EnsureInstance(CurrentShop);

            // Loads detail templates for the shop's online server data. This is the last step
            // before the callback runs.
            it.DetailsTemplateLoad();
        }

        /// <summary>
        /// The waiting state is cleared first, so it ends on both success and failure.
        /// </summary>
        private void DefaultCallBack(ThreadProxyCallbackResult result)
        {
            IsWaiting = false;
            WaitMessage = string.Empty;

            if (result.HasError)
            {
                // On error, Datas is replaced with an empty collection so bindings still have a
                // list, and the message is shown. The method returns before category lookup, sync
                // and repeat marking.
                Datas = new ObservableCollection<ChoiceProductSimply>();

                UserInterfaceFactory.Message.ShowMessage(result.Error.Message);
                return;
            }

            // Distinct category ids of the loaded products. For example, products in categories 5,
            // 5, 7 and 0 give [5, 7, 0], which then go through the IsEmptyAndGreaterThanZero check
            // before SelectCategory resolves them.
            var CategoryIds = Datas.Select(p => p.CategoryId).Distinct();
            var usedProductCategory = CategoryIds == null ? null : CategoryIds.ToArray();

            if (usedProductCategory.IsEmptyAndGreaterThanZero())
            {
                var categoryList = ProductCategoryBLL.SelectCategory(usedProductCategory.ToArray());
                UsedProductCategoryList = new ObservableCollection<AliProductCategory>(categoryList);
            }
            else
                UsedProductCategoryList = new ObservableCollection<AliProductCategory>();

            foreach (var item in Datas)
            {
                // Only positive category ids get a name. An id absent from UsedProductCategoryList
                // gives a null CategoryName through the ?. operator.
                if (item.CategoryId > 0)
                    item.CategoryName = UsedProductCategoryList.FirstOrDefault(c => c.ID == item.CategoryId)?.CnName;
            }

            //启动设置为自动同步产品
            var shopSetting = (CurrentShop.Setting as ChoiceShopSetting);
            // The full sync is queued only when the shop setting asks for it at startup.
            if (shopSetting.ProductSetting.IsSynchronousProduct)
            {
                SyncAllProducts();
            }

            //选中并更新重复的产品
            ThreadProxy.Execute(SelectRepeatProducts, (executRet) =>
            {
            }, null);
        }
        /// <summary>
        /// 选中并更新重复的产品
        /// </summary>
        public void SelectRepeatProducts()
        {
            // Takes a snapshot array so the grouping below works on a fixed set even if Datas
            // changes meanwhile.
            ChoiceProductSimply[] products =  Datas.ToArray();
            // When the title-repeat setting is off, the method returns before clearing, so
            // existing repeat marks are left as they are.
            if (!(CurrentShop.Setting as ChoiceShopSetting).ProductSetting.IsTitleRepeat)
                return;

            //按标题批量删除产品重复的标记
            BatchRemoveRepeatMark(products);

            // Repeat marks were cleared from every product just above, so a product that is no
            // longer duplicated ends up unmarked.
            if (products.IsEmptyAndGreaterThanZero())
            {

                // Blank titles and products in the OnSelling state are left out. Titles are
                // grouped after trimming and the comparison is case-sensitive, so "Shirt " and
                // "Shirt" match but "shirt" does not. Only groups with two or more members go on.
                var groupDatas = products.Where(m => !string.IsNullOrWhiteSpace(m.Subject) && m.LocalState != ChoiceLocalState.OnSelling)
                     .GroupBy(m => m.Subject.Trim())
                     .Where(m => m.Count() > 1);

                if (groupDatas != null && groupDatas.Count() > 0)
                {
                    foreach (var itemData in groupDatas)
                    {
                        // Sorting by ProLocalId makes the choice of which product keeps its title
                        // unmarked repeatable.
                        List<ChoiceProductSimply> tempLits = itemData.OrderBy(s => s.ProLocalId).ToList();
                        
                        //同类产品是否有同步过的
                        if (tempLits.Select(s => s.ProductId.HasValue).Distinct().Count() > 1)
                        {
                            var markDatas = tempLits.Where(s => s.ProductId.HasValue);
                            if (markDatas.Count() >= 1)
                            {
                                tempLits.Remove(markDatas.ElementAt(0));
                            }
                        }
                        else
                        {
                            tempLits.RemoveAt(0);
                        }

                        //标记重复的产品
                        foreach (var item in tempLits)
                        {
                            // The mark definition is looked up for each item. If there is no
                            // user-defined mark with this SeqId, nothing is marked.
                            var mark = MarkBLL.Instance.Items.ToArray().FirstOrDefault(m => m.MType == MarkType.UserDefine && m.SeqId == RepeatMarkSeqId);
                            var markCollection = new List<MemberMark>();
                            if (item.Marks != null)
                            {
                                markCollection = new List<MemberMark>(item.Marks);
                            }
                            // The mark is added only once and is put first. Marks is replaced with
                            // a new MarkCollection rather than changed in place.
                            if (!markCollection.Any(m => m.SeqId == RepeatMarkSeqId) && mark != null)
                            {
                                markCollection.Insert(0, mark);
                                item.Marks = new MarkCollection(markCollection);
                            }
                        }
                    }
                }
            }

        }
        /// <summary>
        /// 批量移除产品重复的标记
        /// </summary>
        /// <param name="aliProductItems"></param>
        private void BatchRemoveRepeatMark(ChoiceProductSimply[] aliProductItems)
        {
            // Only products that carry a mark with RepeatMarkSeqId are touched. Each gets a new
            // MarkCollection with every such mark removed. The items are the same objects held in
            // Datas, so the change shows in the list.
            if (aliProductItems != null && aliProductItems.Count() > 0)
            {
                ChoiceProductSimply[] products = aliProductItems.Where(m => m.Marks != null && m.Marks.Any(p => p.SeqId == RepeatMarkSeqId)).ToArray();

                if (products != null)
                {
                    foreach (var item in products)
                    {
                        var markCollection = new List<MemberMark>(item.Marks);
                        markCollection.RemoveAll(p => p.SeqId == RepeatMarkSeqId);
                        item.Marks = new MarkCollection(markCollection);
                    }
                }
            }

        }


        private void SyncAllProducts()
        {
            // Queues a task named from Lang.SyncAllProducts and the shop that runs DownloadAll,
            // with false and a null state as its first two arguments.
            TaskEngine.AddTask(new GTATask(string.Format(Lang.SyncAllProducts, CurrentShop.ToString()),
              new Action<bool, ChoiceOnlineState?, GTATask>(DownloadAll), true, true, new object[] {false, null }));
        }

        /// <summary>
        /// 上传产品视频
        /// </summary>
        /// <param name="VideoUrl">视频地址</param>
        /// <param name="ProductId">产品ID</param>
        /// <returns></returns>
        private string UploadVideo(string VideoUrl, long? ProductId)
        {
            // Retries only while the API answers "product in audit pending". count starts at 1,
            // and the pause-and-retry happens while count is 3 or less. Four pending answers in a
            // row give calls at count 1, 2, 3 and 4, with three one-second pauses on the calling
            // thread. The last response is returned, and it may still be the pending text.
            int retryMaxCount = 3;
            int count = 1;
            string ret;

            while (true)
            {
                ret = _productQmAPI.UgcProductVideoUpload(VideoUrl, ProductId);
                if (ret == "product in audit pending" && count <= retryMaxCount)
                {
                    System.Threading.Thread.Sleep(1000);
                    count += 1;
                }
                else break;
            }
            return ret;
        }

        #region 单例对象模式

        /// <summary>
        /// Instances keyed by ShopId. The dictionary itself is the lock object.
        /// </summary>
        private static readonly Dictionary<long, ProductBLL> _instance = new Dictionary<long, ProductBLL>();

        public static ProductBLL CreateInstance(OnlineShop currentShop)
        {
            lock (_instance)
            {
                // The first call for a shop runs the whole constructor inside the lock, including
                // starting the load. Later calls return the same instance whatever OnlineShop
                // object they pass.
                if (!_instance.TryGetValue(currentShop.ShopId, out var _buyerOrderBLL))
                {
                    _buyerOrderBLL = new ProductBLL(currentShop);
                    _instance[currentShop.ShopId] = _buyerOrderBLL;
                }
                return _buyerOrderBLL;
            }
        }

        #endregion

        private bool _isWaiting;

        /// <summary>
        /// Change notification is raised only when the value actually changes. WaitMessage below
        /// works the same way.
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

        private string _waitMessage;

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

        private ObservableCollection<ChoiceProductSimply> _datas = new ObservableCollection<ChoiceProductSimply>();

        /// <summary>
        /// A new collection reference is announced, the search-tree counts are rebuilt from it, and
        /// then its CollectionChanged is hooked so later adds and removes adjust the counts step by
        /// step.
        /// </summary>
        public ObservableCollection<ChoiceProductSimply> Datas
        {
            get { return this._datas; }
            set
            {
                if (this._datas != value)
                {
                    this._datas = value;
                    this.OnPropertyChanged("Datas");
                    this.IninCount();
                    this.Datas.CollectionChanged += SummaryProducts_CollectionChanged;
                }
            }
        }

        
        private ObservableCollection<AliProductCategory> _usedProductCategoryList;
        public ObservableCollection<AliProductCategory> UsedProductCategoryList
        {
            get { return this._usedProductCategoryList; }
            set
            {
                if (this._usedProductCategoryList != value)
                {
                    this._usedProductCategoryList = value;
                    this.OnPropertyChanged("UsedProductCategoryList");
                }
            }
        }

        /// <summary>
        /// If Datas exists, this rebuilds the counts from scratch and hooks the collection's change
        /// event.
        /// </summary>
        private void ProductBLL_LoadedProducts(object sender, EventArgs e)
        {
            if (this.Datas != null)
            {
                this.IninCount();
                this.Datas.CollectionChanged += SummaryProducts_CollectionChanged;
            }
        }

        #region 标签搜索功能, 以及建立标签树型结构
        /// <summary>
        /// 根据本地ID，商品ID，多个库存编码，商品标题，类目名称搜索商品
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public bool Filter(object value)
        {
            // Accepts a ChoiceProductSimply, or a ChoiceProductInfo converted through
            // ProductConverSimply. Any other value returns false.
            var proSimply = value as ChoiceProductSimply;
            if (proSimply == null)
            {
                var prodata = value as ChoiceProductInfo;
                if (prodata != null)
                {
                    proSimply = new ChoiceProductSimply();
                    proSimply = ChoiceProductSimply.ProductConverSimply(prodata);
                }
            }
            if (proSimply != null)
            {
                // A product must first pass the selected tree node's own filter. With no active
                // text search, that alone returns true.
                if (this.SelectedSearchItem == null || this.SelectedSearchItem.Filter(proSimply))
                {
                    #region 二次过滤
                    // Second filter. _isSingle picks the field: 0 any field, 1 local id, 2 product
                    // id, 3 title, 4 SKU codes, 5 category name. Any other value matches nothing.
                    if (this.HasSearch)
                    {
                        // Precise mode compares whole values, ignoring case through ToUpper. Keys
                        // are compared untrimmed, so a key typed after a comma and space keeps its
                        // leading space.
                        if (this._isPrecise)
                        {
                            //精确搜索
                            if (this._isSingle == 0)
                            {
                                // A numeric key is checked against both ProLocalId and ProductId,
                                // and is also compared as text against the fields below.
                                if ((this._searchIds != null && this._searchIds.Contains(proSimply.ProLocalId)) ||
                                (proSimply.ProductId != null && this._searchIds != null && this._searchIds.Contains(proSimply.ProductId.Value)))
                                {
                                    return true;
                                }

                                for (var i = 0; i < this._searchKeys.Length; i++)
                                {
                                    if (proSimply.Subject != null)
                                    {
                                        if (proSimply.Subject.ToUpper() == this._searchKeys[i].ToUpper())
                                        {
                                            return true;
                                        }
                                    }
                                    if (proSimply.SkuCodes != null)
                                    {
                                        if (proSimply.SkuCodes != null)
                                        {
                                            // SKU codes are split on ';' and each code must equal
                                            // a key. For example, "A1;B2" matches the key "b2" but
                                            // not "B".
                                            var arrArticleNumList = proSimply.SkuCodes.Split(';');
                                            for (var j = 0; j < arrArticleNumList.Length; j++)
                                            {
                                                if (arrArticleNumList[j].ToUpper() == this._searchKeys[i].ToUpper())
                                                {
                                                    return true;
                                                }
                                            }
                                        }
                                    }
                                    //续加
                                    if (proSimply.Model != null)
                                    {
                                        if (proSimply.Model.ToUpper() == this._searchKeys[i].ToUpper())
                                        {
                                            return true;
                                        }
                                    }
                                    if (proSimply.CategoryName != null)
                                    {
                                        if (proSimply.CategoryName.ToUpper() == this._searchKeys[i].ToUpper())
                                        {
                                            return true;
                                        }
                                    }
                                }

                                
                            }
                            else if (this._isSingle == 1)
                            {
                                //本地ID
                                if (this._searchIds != null && this._searchIds.Contains(proSimply.ProLocalId))
                                {
                                    return true;
                                }
                            }
                            else if (this._isSingle == 2)
                            {
                                //产品ID
                                if (this._searchIds != null && proSimply.ProductId != null && this._searchIds.Contains(proSimply.ProductId.Value))
                                {
                                    return true;
                                }
                            }
                            else if (this._isSingle == 3)
                            {
                                //商品标题
                                for (var i = 0; i < this._searchKeys.Length; i++)
                                {
                                    if (proSimply.Subject != null)
                                    {
                                        if (proSimply.Subject.ToUpper() == this._searchKeys[i].ToUpper())
                                        {
                                            return true;
                                        }
                                    }
                                }
                            }
                            else if (this._isSingle == 4)
                            {
                                //sku码
                                for (var i = 0; i < this._searchKeys.Length; i++)
                                {
                                    if (proSimply.SkuCodes != null)
                                    {
                                        var arrArticleNumList = proSimply.SkuCodes.Split(';');
                                        for (var j = 0; j < arrArticleNumList.Length; j++)
                                        {
                                            if (arrArticleNumList[j].ToUpper() == this._searchKeys[i].ToUpper())
                                            {
                                                return true;
                                            }
                                        }
                                    }
                                }
                            }
                            else if (this._isSingle == 5)//续加
                            {
                                //类目名称
                                for (var i = 0; i < this._searchKeys.Length; i++)
                                {
                                    if (proSimply.CategoryName != null)
                                    {
                                        if (proSimply.CategoryName.ToUpper() == this._searchKeys[i].ToUpper())
                                        {
                                            return true;
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            //模糊搜索
                            if (this._isSingle == 0)
                            {
                                if ((this._searchIds != null && this._searchIds.Contains(proSimply.ProLocalId)) ||
                                    (proSimply.ProductId != null && this._searchIds != null && this._searchIds.Contains(proSimply.ProductId.Value)))
                                {
                                    return true;
                                }


                                for (var i = 0; i < this._searchKeys.Length; i++)
                                {
                                    if (proSimply.Subject != null)
                                    {
                                        // Fuzzy mode uses case-insensitive substring search. For
                                        // example, the key "shi" matches the title "T-Shirt".
                                        if (proSimply.Subject.IndexOf(this._searchKeys[i], StringComparison.OrdinalIgnoreCase) >= 0)
                                        {
                                            return true;
                                        }
                                    }
                                    if (proSimply.SkuCodes != null)
                                    {
                                        // Here SKU codes are searched as one unsplit string, so a
                                        // key spanning the separator, such as "1;B" against
                                        // "A1;B2", also matches.
                                        if (proSimply.SkuCodes.IndexOf(this._searchKeys[i], StringComparison.OrdinalIgnoreCase) >= 0)
                                        {
                                            return true;
                                        }
                                    }
                                    //续加
                                    if (proSimply.CategoryName != null)
                                    {
                                        if (proSimply.CategoryName.IndexOf(this._searchKeys[i], StringComparison.OrdinalIgnoreCase) >= 0)
                                        {
                                            return true;
                                        }
                                    }
                                }
                            }
                            else if (this._isSingle == 1)
                            {
                                //本地ID
                                if (this._searchIds != null && this._searchIds.Contains(proSimply.ProLocalId))
                                {
                                    return true;
                                }
                            }
                            else if (this._isSingle == 2)
                            {
                                //产品ID
                                if (this._searchIds != null && proSimply.ProductId != null && this._searchIds.Contains(proSimply.ProductId.Value))
                                {
                                    return true;
                                }
                            }
                            else if (this._isSingle == 3)
                            {
                                //商品标题
                                for (var i = 0; i < this._searchKeys.Length; i++)
                                {
                                    if (proSimply.Subject != null)
                                    {
                                        if (proSimply.Subject.IndexOf(this._searchKeys[i], StringComparison.OrdinalIgnoreCase) >= 0)
                                        {
                                            return true;
                                        }
                                    }
                                }
                            }
                            else if (this._isSingle == 4)
                            {
                                //sku码
                                for (var i = 0; i < this._searchKeys.Length; i++)
                                {
                                    if (proSimply.SkuCodes != null)
                                    {
                                        if (proSimply.SkuCodes.IndexOf(this._searchKeys[i], StringComparison.OrdinalIgnoreCase) >= 0)
                                        {
                                            return true;
                                        }
                                    }
                                }
                            }
                            else if (this._isSingle == 5)//续加
                            {
                                //类目名称
                                for (var i = 0; i < this._searchKeys.Length; i++)
                                {
                                    if (proSimply.CategoryName != null)
                                    {
                                        if (proSimply.CategoryName.IndexOf(this._searchKeys[i], StringComparison.OrdinalIgnoreCase) >= 0)
                                        {
                                            return true;
                                        }
                                    }

                                }
                            }
                        }
                    }
                    else
                        return true;
                    #endregion
                }
            }
            return false;
        }
        
        /// <summary>
        /// Counts are updated step by step. Remove subtracts the old items, Add adds the new ones,
        /// Move and Replace do both, and anything else such as Reset triggers a full recount.
        /// </summary>
        private void SummaryProducts_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    this.CountBatchCalc(e.NewItems, true);
                    break;

                case NotifyCollectionChangedAction.Remove:
                    this.CountBatchCalc(e.OldItems, false);
                    break;

                case NotifyCollectionChangedAction.Move:
                    this.CountBatchCalc(e.OldItems, false);
                    this.CountBatchCalc(e.NewItems, true);
                    break;

                case NotifyCollectionChangedAction.Replace:
                    this.CountBatchCalc(e.OldItems, false);
                    this.CountBatchCalc(e.NewItems, true);
                    break;

                default:
                    this.IninCount();
                    break;
            }
            if (this.CollectionChanged != null)
            {
                // The same event args are passed on to outside listeners after the counts are up
                // to date.
                this.CollectionChanged(this, e);
            }
        }

        public event EventHandler<NotifyCollectionChangedEventArgs> CollectionChanged;
        
        /// <summary>
        /// Full recount. The tree counts are cleared, then every item in Datas is added back.
        /// </summary>
        private void IninCount()
        {
            this.SearchRoot.CountClear();
            this.CountBatchCalc(this.Datas, true);
        }

        private void CountBatchCalc(IEnumerable items, bool isAdd = true)
        {
            CountBatchCalc(this.SearchRoot, items, isAdd);
        }

        /// <summary>
        /// Each item is cast to ChoiceProductSimply. An item of another type reaches CountCalc as
        /// null.
        /// </summary>
        private void CountBatchCalc(SearchItem searchItem, IEnumerable items, bool isAdd = true)
        {
            if (items != null)
            {
                foreach (var item in items)
                {
                    searchItem.CountCalc(item as ChoiceProductSimply, isAdd);
                }
            }
        }

        /// <summary>
        /// Builds the tree for the shop. The default selection is the first child of the second
        /// top-level node, so the tree must have at least that shape.
        /// </summary>
        private void InitSearchRoot(OnlineShop currentShop)
        {
            this._searchRoot = ProductSearchItem.CreateRootSearchItem(currentShop);
            this.SelectedSearchItem = this._searchRoot.ChildNodes[1].ChildNodes[0];
        }

        private ProductSearchItem _searchRoot;

        public ProductSearchItem SearchRoot
        {
            get { return this._searchRoot; }
        }

        private SearchItem _selectedSearchItem;

        public SearchItem SelectedSearchItem
        {
            get { return this._selectedSearchItem; }
            set
            {
                // A null value keeps the previous selection, but the text search is still reset
                // and the change is still announced.
                if (value != null)
                {
                    this._selectedSearchItem = value;
                    if (!this._selectedSearchItem.IsSelected)
                    {
                        this._selectedSearchItem.IsSelected = true;
                    }
                }
                
                // Any change of selection clears the text search (_hasSearch false). The old keys
                // stay stored but Filter ignores them.
                this.Search(string.Empty, 0);
                this.OnPropertyChanged("SelectedSearchItem");
            }
        }

        private Int64[] _searchIds;
        private string[] _searchKeys;

        private Int32 _isSingle;
        private bool _isPrecise;

        private bool _hasSearch;

        public bool HasSearch
        {
            get { return this._hasSearch; }
        }

        /// <summary>
        /// Blank text only switches the second filter off and leaves the mode fields as they were.
        /// Otherwise the text is split on ASCII and full-width commas, and keys that parse as
        /// integers also become ids. For example, "123, abc，456" gives the keys "123", " abc" and
        /// "456" and the ids 123 and 456.
        /// </summary>
        public void Search(string searchText, Int32 isSingle, bool isPrecise = false)
        {
            if (!string.IsNullOrWhiteSpace(searchText))
            {
                this._isSingle = isSingle;
                this._isPrecise = isPrecise;
                this._searchKeys = searchText.Split(new[] { ',', '，' }, StringSplitOptions.RemoveEmptyEntries);

                var idList = new List<Int64>();
                Int64 proId;
                foreach (var item in this._searchKeys)
                {
                    if (Int64.TryParse(item.Trim(), out proId))
                    {
                        idList.Add(proId);
                    }
                }
                this._searchIds = idList.ToArray();
                this._hasSearch = true;
            }
            else
            {
                this._hasSearch = false;
            }

            // Refresh is raised in both cases so views re-apply Filter.
            this.OnRefresh();
        }

        public event EventHandler Refresh;

        protected void OnRefresh()
        {
            if (this.Refresh != null)
            {
                this.Refresh(this, EventArgs.Empty);
            }
        }
        #endregion

        #region 本地缓存数据库查询产品

        /// <summary>
        /// 本地服务器上通过本地productId查找商品
        /// </summary>
        /// <param name="localId"></param>
        /// <returns></returns>
        public ChoiceProductInfo QureyLocalProductById(Int32 localId)
        {
            // Loads one product with its marks resolved. CaptureMappingInfo is attached only when
            // a product is found.
            var product = _productDAL.GetOneProduct(localId, MarkBLL.Instance.Items.ToArray());

            if (product != null)
            {
                product.CaptureMappingInfo = CaptureMappingFileBLL.GetMappingModel(CurrentShop, localId);
            }


            return product;
        }

        /// <summary>
        /// 通过本地ids获取商品集合
        /// </summary>
        /// <param name="localIds"></param>
        /// <returns></returns>
        public ChoiceProductInfo[] QureyLocalProductByIds(Int32[] localIds)
        {
            // Makes one DAL call per id and keeps the input order. Whatever GetOneProduct returns
            // goes into the array at the same position, and unlike the single-id query no capture
            // mapping is attached.
            var lst = new List<ChoiceProductInfo>();
            foreach (var localId in localIds)
            {
                lst.Add(_productDAL.GetOneProduct(localId, MarkBLL.Instance.Items.ToArray()));
            }
            return lst.ToArray();
        }
        #endregion
    }
}
