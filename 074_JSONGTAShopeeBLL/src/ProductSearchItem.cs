/*
 * Builds the product page's tree of filter nodes and decides which nodes count each product.
 * CreateRootSearchItem assembles a root with three groups: collected, to-be-published and online.
 * The online group holds a ProductOnlineStatusSearchItem that creates one child per online status,
 * with fewer children for an AllBuy shop. In ProductSearchItem.CountCalc a product is counted from
 * the root downwards: each node tests only its own condition and goes on into its children only
 * when that test passes. Only the online-status nodes load data, and only on a refresh the user
 * confirms.
 */
using System.Collections.ObjectModel;
using JSON.GTA.Entity;
using JSON.GTA.Shopee.Entity;
using System.Linq;
using JSON.GTA.API.Contract;
using JSON.GTA.ControlLibrary;
using JSON.GTA.Tasks;


namespace JSON.GTA.Shopee.BLL
{
    /// <summary>
    /// 产品界面 根据在线状态进行过滤 的元素
    /// </summary>
    class ProductOnlineStatusSearchItem : ProductSearchItem
    {
        /// <summary>
        /// 指示该元素对应的在线状态
        /// </summary>
        readonly ProductOnlineStatus? _state;
        /// <summary>
        /// The public constructor builds the unfiltered online node. Chaining to the private
        /// constructor with null leaves _state empty and sets its Tag. It then adds the per-status
        /// children, which are made with the private constructor and so get no children of their
        /// own.
        /// </summary>
        public ProductOnlineStatusSearchItem() : this(null)
        {
            ChildNodes.Add(new ProductOnlineStatusSearchItem(ProductOnlineStatus.Normal));
            ChildNodes.Add(new ProductOnlineStatusSearchItem(ProductOnlineStatus.AuditFailed));

            // AllBuy shops get only the Normal and AuditFailed children, while other shop types
            // also get AuditSuccess and Audit. The check reads AppContext.CurrentShop, because
            // this node's own CurrentShop is still unset while the constructor runs.
            if (AppContext.CurrentShop.StoreType != StoreType.AllBuy)
            {
                ChildNodes.Add(new ProductOnlineStatusSearchItem(ProductOnlineStatus.AuditSuccess));
                ChildNodes.Add(new ProductOnlineStatusSearchItem(ProductOnlineStatus.Audit));
            }
        }

        /// <summary>
        /// 初始化状态
        /// </summary>
        /// <param name="state"></param>
        private ProductOnlineStatusSearchItem(ProductOnlineStatus? state)
        {
            this._state = state;
            this.Tag = ConvertToTag(state);
        }

        /// <summary>
        /// 判断该产品是否显示在这
        /// </summary>
        protected override bool SelfFilter(ShopeeProductSimply product)
        {
            // A status node matches on exact OnlineStatus. The null-state node instead matches any
            // product that has a ProductId and whose LocalStatus is not UnPulish, whatever its
            // OnlineStatus.
            return _state.HasValue ? product.OnlineStatus == _state.Value :
                product.ProductId != null && product.LocalStatus != ProductLocalStatus.UnPulish;
        }
        public override bool CanRefreshDatas
        {
            get
            {
                return !_state.HasValue || _state.Value != ProductOnlineStatus.AuditFailed || _state.Value != ProductOnlineStatus.Normal || _state.Value != ProductOnlineStatus.AuditSuccess || _state.Value != ProductOnlineStatus.Audit;
            }
        }
        /// <summary>
        /// Only a refresh (isRefresh true) asks the user anything. A non-refresh call, or a dialog
        /// answer with no value, returns null, and RefreshExecuted stores that null as the node's
        /// Task.
        /// </summary>
        protected override GTATask LoadDatas(bool isRefresh)
        {
            if (isRefresh)
            {
                var answer = MessageBoxHelper.ConfirmYesNoCancel(
                    string.Format(Confirms.DownloadAssignStatusProduct,
                    _state.HasValue ? DisplayHelper.GetDisplayName(_state.Value) : Keywords.All));
                if (answer.HasValue)
                {
                    //下载我的产品记录
                    FunctionRecord.Current.Record(GtaFunctions.GetMyProduct);
                    // answer.ToString() yields "True" or "False", which is parsed back into the flag
                    // passed to DownloadProduct.
                    return ProductBLL.CreateInstance(this.CurrentShop).DownloadProduct(bool.Parse(answer.ToString()), this._state);
                }
            }
            return null;
        }

        protected string ConvertToTag(ProductOnlineStatus? state)
        {
            // With no state the label is the online group's name, which differs for AllBuy shops;
            // otherwise it is the status's display name.
            return state.HasValue ? DisplayHelper.GetDisplayName(state.Value) : (AppContext.CurrentShop.StoreType == StoreType.AllBuy) ? "全球店铺线上产品" : Lang.OnlineProductSearchItemTag;
        }

    }
    /// <summary>
    /// 商品搜索项
    /// </summary>
    public class ProductSearchItem : SearchItem
    {
        /// <summary>
        /// 指示当前显示的商品类型
        /// </summary>
        public ProductListView View { get; protected set; }

        protected ProductSearchItem()
        {
            // View starts as Default, which is the same value as All; only derived classes can
            // change it.
            this.View = ProductListView.Default;
        }
        /// <summary>
        /// 用配置过滤商品
        /// </summary>
        /// <returns></returns>
        public override bool Filter(ShopeeProductSimply product)
        {
            // For a product to pass, every node from the root down to this one must accept it in
            // SelfFilter.
            return this.Parent != null ? this.Parent.Filter(product) && SelfFilter(product) : SelfFilter(product);
        }

        /// <summary>
        /// 用当前配置过滤商品,不包括父级配置
        /// </summary>
        /// <param name="product">要过滤的商品</param>
        /// <returns>返回false过滤成功，true过滤失败</returns>
        protected virtual bool SelfFilter(ShopeeProductSimply product)
        {
            return product != null;
        }

        /// <summary>
        /// Uses SelfFilter rather than Filter because reaching this node already means every
        /// ancestor matched. Every child must be a ProductSearchItem, since the foreach casts each
        /// one. Example: an online Normal product with a ProductId and LocalStatus other than
        /// UnPulish adds 1 to the root, to all three groups (their own test is only non-null), to
        /// the unfiltered online node and to its Normal child. If its LocalStatus is UnPulish, the
        /// walk stops before the Normal child. isAdd false walks the same path and subtracts.
        /// </summary>
        public override void CountCalc(ShopeeProductSimply prduct, bool isAdd = true)
        {
            if (SelfFilter(prduct))
            {
                SetCount(isAdd);

                if (this.ChildNodes != null)
                {
                    foreach (ProductSearchItem item in this.ChildNodes)
                    {
                        item.CountCalc(prduct, isAdd);
                    }
                }
            }
        }

        /// <summary>
        /// 创建搜索节点树
        /// </summary>
        /// <returns></returns>
        public static ProductSearchItem CreateRootSearchItem(OnlineShop currentShop)
        {
            var root = new ProductSearchItem();

            // Children of the to-be-published group; the OfflinePublish node is added only for
            // AllBuy shops.
            var unpulish = new ObservableCollection<SearchItem>();
            unpulish.Add(new ProductLocalStateSearchItem(SearchLocalType.ToBeAnnounced));    //待发布产品        
            unpulish.Add(new ProductLocalStateSearchItem(SearchLocalType.Draft));            //草稿产品

            if (currentShop.StoreType == StoreType.AllBuy)
                unpulish.Add(new ProductLocalStateSearchItem(SearchLocalType.OfflinePublish)); //已发布产品


            // The shop set on the root reaches every node. Group nodes whose ChildNodes were
            // assigned before attachment receive it when added to the root, and their CurrentShop
            // setter passes it down.
            root.CurrentShop = currentShop;

            root.ChildNodes.Add(new ProductSearchItem() { Tag = "采集产品", ChildNodes = new ObservableCollection<SearchItem> { new ProductLocalStateSearchItem(SearchLocalType.Collect) } });

            root.ChildNodes.Add(new ProductSearchItem() { Tag = "待发布产品", ChildNodes = unpulish });

            // The unfiltered online node is created with IsLoadDatas false, unlike the default of
            // true.
            root.ChildNodes.Add(new ProductSearchItem() { Tag = "线上产品", ChildNodes = new ObservableCollection<SearchItem> { new ProductOnlineStatusSearchItem() { IsLoadDatas = false } } });

            return root;
        }
    }

    /// <summary>
    /// All and Failure are aliases: All equals Default (0) and Failure equals PublicFail (3). Each
    /// pair compares equal, so one switch cannot use both names of a pair as case labels.
    /// </summary>
    public enum ProductListView
    {
        Default,
        Offline,
        Changed,
        PublicFail,
        // The names the product list uses.
        All = Default,
        Failure = PublicFail
    }
}
