/*
 * Nodes of the product filter tree. One class sorts products by their local editing state and the
 * other by their online status on the platform, and each node's SelfFilter decides whether a
 * ChoiceProductSimply belongs to it. The constructors build the child nodes, so creating a
 * ToBeAnnounced node or the parameterless online-status node yields a ready two-level tree. Only
 * the top online-status node can refresh data, which it does by downloading products through
 * ProductBLL after asking the user.
 */
using JSON.GTA.Choice.API;
using JSON.GTA.Choice.Entity;
using JSON.GTA.Tasks;
using System.Linq;

namespace JSON.GTA.Choice.BLL
{
    internal class ProductLocalStateSearchItem : ProductSearchItem
    {
        /// <summary>
        /// Stays null for Collect, which sets no state. None means SelfFilter decides by ItemType
        /// instead of comparing states.
        /// </summary>
        private ChoiceLocalState? _localState;

        /// <summary>
        /// ToBeAnnounced builds its four sub-items in this order, and those sub-items build no
        /// children of their own. Changed and PublishFail also pick a list view.
        /// </summary>
        public ProductLocalStateSearchItem(SearchLocalType type)
        {
            ItemType = type;
            switch (type)
            {
                case SearchLocalType.ToBeAnnounced:
                    Tag = Lang.ToBeAnnouncedProductSearchItemTag;
                    _localState = ChoiceLocalState.None;
                    ChildNodes.Add(new ProductLocalStateSearchItem(SearchLocalType.LocalAdd));
                    ChildNodes.Add(new ProductLocalStateSearchItem(SearchLocalType.Changed));
                    ChildNodes.Add(new ProductLocalStateSearchItem(SearchLocalType.PublishFail));
                    ChildNodes.Add(new ProductLocalStateSearchItem(SearchLocalType.Draft));
                    break;
                case SearchLocalType.LocalAdd:
                    Tag = Lang.LocalAddProductSearchItemTag;
                    _localState = ChoiceLocalState.None;
                    break;
                case SearchLocalType.Changed:
                    Tag = Lang.ModifiedProductSearchItemTag;
                    _localState = ChoiceLocalState.Changed;
                    View = ProductListView.Changed;
                    break;
                case SearchLocalType.Draft:
                    Tag = Lang.DraftProductSearchItemTag;
                    _localState = ChoiceLocalState.Saved;
                    break;
                case SearchLocalType.PublishFail:
                    Tag = Lang.PublicFailProductSearchItemTag;
                    _localState = ChoiceLocalState.PublishFail;
                    View = ProductListView.PublicFail;
                    break;
                case SearchLocalType.Collect:
                    Tag = "采集箱";
                    break;
                case SearchLocalType.Delete:
                    Tag = "回收站";
                    _localState = ChoiceLocalState.Delete;
                    break;
                default:
                    Tag = string.Empty;
                    _localState = ChoiceLocalState.None;
                    break;
            }
        }

        public override bool CanRefreshDatas
        {
            get
            {
                return false;
            }
        }

        public SearchLocalType ItemType { get; private set; }


        /// <summary>
        /// Nodes with a concrete _localState, such as Changed, Draft (Saved) and PublishFail, match
        /// on equality. Types that use None are decided by the switch below.
        /// </summary>
        protected override bool SelfFilter(ChoiceProductSimply product)
        {
            if (_localState == ChoiceLocalState.None)
            {
                switch (ItemType)
                {
                    case SearchLocalType.ToBeAnnounced:
                        // && binds tighter than ||, so this accepts Changed, PublishFail, or any
                        // product without a ProductId that is not deleted. Example: an unpublished
                        // Saved draft passes here but fails LocalAdd, which also excludes Saved
                        // and PublishFail.
                        return product.LocalState == ChoiceLocalState.Changed ||
                               product.LocalState == ChoiceLocalState.PublishFail ||
                               !product.ProductId.HasValue && product.LocalState != ChoiceLocalState.Delete;
                    case SearchLocalType.LocalAdd:
                        return !product.ProductId.HasValue && product.LocalState != ChoiceLocalState.Saved && product.LocalState != ChoiceLocalState.Delete && product.LocalState != ChoiceLocalState.PublishFail;
                    case SearchLocalType.Delete:
                        return product.LocalState == ChoiceLocalState.Delete;
                    default:
                        return false;
                }
            }
            else return product.LocalState == _localState;
        }
    }

    internal class ProductOnlineStatusSearchItem : ProductSearchItem
    {
        /// <summary>
        /// null marks the all-products node.
        /// </summary>
        private readonly ChoiceOnlineState? _state;

        /// <summary>
        /// Builds the all-products node, then its five children, one per online state.
        /// </summary>
        public ProductOnlineStatusSearchItem()
            : this(null)
        {
            ChildNodes.Add(new ProductOnlineStatusSearchItem(ChoiceOnlineState.ONLINE));//在线
            ChildNodes.Add(new ProductOnlineStatusSearchItem(ChoiceOnlineState.OFFLINE));//下架
            ChildNodes.Add(new ProductOnlineStatusSearchItem(ChoiceOnlineState.VIOLATION_QC_FAILED));//审核失败
            ChildNodes.Add(new ProductOnlineStatusSearchItem(ChoiceOnlineState.ObtainonlineFail));//获取商品上下架状态出错
            ChildNodes.Add(new ProductOnlineStatusSearchItem(ChoiceOnlineState.UnPublish));//未发布产品，含有审核中状态商品
        }


        /// <summary>
        /// Every node here, the top one included, uses the Changed list view; the tag is the
        /// state's display name, or the all-products label when state is null.
        /// </summary>
        private ProductOnlineStatusSearchItem(ChoiceOnlineState? state)
        {
            _state = state;
            View = ProductListView.Changed;
            Tag = ConvertToTag(state);
        }

        /// <summary>
        /// Child nodes test flags: a product matches when all bits of _state are set in
        /// OnlineState, so a product carrying several flags appears under each of them. The top
        /// node instead takes every product that has a platform ProductId and is not locally
        /// deleted.
        /// </summary>
        protected override bool SelfFilter(ChoiceProductSimply product)
        {
            if (_state.HasValue)
                return (product.OnlineState & _state.Value) == _state.Value;
            else
                return product.ProductId.HasValue && product.LocalState != ChoiceLocalState.Delete;
        }

        public override bool CanRefreshDatas
        {
            get
            {
                return _state == null;//全部状态才可更新数据
            }
        }

        /// <summary>
        /// Acts only when isRefresh is true. The confirmation text names the node's state, or all
        /// states for the top node.
        /// </summary>
        protected override GTATask LoadDatas(bool isRefresh)
        {
            if (isRefresh)
            {
                //询问是否同时更新发布不成功数据
                var isContainPublishFail = UserInterfaceFactory.Message.ConfirmYesNoCancel(string.Format(Confirms.DownloadAssignStatusProduct, _state.HasValue ? _state.Value.GetDisplayName() : Keywords.All));
                // Cancel gives null and ends with nothing recorded or downloaded. Yes or No is
                // turned into a bool by parsing the answer's text, and that bool is passed to
                // DownloadProduct.
                if (isContainPublishFail != null)
                {
                    FunctionRecord.Current.Record(GtaFunctions.ProductAssignStatusRefreshButtonIndex);
                    return ProductBLL.CreateInstance(CurrentShop).DownloadProduct(bool.Parse(isContainPublishFail.ToString()));
                }
            }
            return null;
        }

        protected static string ConvertToTag(ChoiceOnlineState? state)
        {
            return state.HasValue ? state.Value.GetDisplayName() : Lang.OnlineProductSearchItemTag;
        }
    }
}
