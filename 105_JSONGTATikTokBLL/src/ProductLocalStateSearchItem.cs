/*
 * Defines the tree nodes that sort products by their local state. The constructor maps each
 * SearchLocalType to a display tag, a single state to match and, for some types, a list view. The
 * to-be-published node also builds its four sub-nodes. SelfFilter either compares a product's
 * local state with that single state or, when the stored state is None, applies a rule picked by
 * the item type that also checks for an online id. The base Filter ANDs each node's test with its
 * parent's, so a sub-node only matches products its parent also matches.
 */
using JSON.GTA.TikTok.Entity;
using JSON.GTA.TikTok.Entity.Enum;
using JSON.GTA.Tasks;
using JSON.GTA.Entity;
using JSON.GTA.API.Contract;

namespace JSON.GTA.TikTok.BLL
{
    /// <summary>
    /// 基于本地产品状态搜索选项
    /// </summary>
    public class ProductLocalStateSearchItem : ProductSearchItem
    {
        /// <summary>
        /// Null is used only by Collect, which then matches nothing in SelfFilter; None means
        /// the rule depends on ItemType instead of a single state.
        /// </summary>
        private TikTokLocalState? _localState;

        public ProductLocalStateSearchItem(SearchLocalType type)
        {
            this.ItemType = type;
            switch (type)
            {
                case SearchLocalType.ToBeAnnounced:
                    this.Tag = Lang.ToBeAnnouncedProductSearchItemTag;
                    this._localState = TikTokLocalState.None;
                    // Adding to ChildNodes sets each sub-node's Parent to this node, so their
                    // Filter results are also limited by this node's rule.
                    this.ChildNodes.Add(new ProductLocalStateSearchItem(SearchLocalType.LocalAdd));
                    this.ChildNodes.Add(new ProductLocalStateSearchItem(SearchLocalType.Changed));
                    this.ChildNodes.Add(new ProductLocalStateSearchItem(SearchLocalType.PublishFail));
                    this.ChildNodes.Add(new ProductLocalStateSearchItem(SearchLocalType.Draft));
                    break;
                case SearchLocalType.LocalAdd:
                    this.Tag = Lang.LocalAddProductSearchItemTag;
                    this._localState = TikTokLocalState.None;
                    break;
                case SearchLocalType.Changed:
                    this.Tag = Lang.ModifiedProductSearchItemTag;
                    this._localState = TikTokLocalState.Changed;
                    this.View = ProductListView.Changed;
                    break;
                case SearchLocalType.Draft:
                    this.Tag = Lang.DraftProductSearchItemTag;
                    this._localState = TikTokLocalState.Draft;
                    break;
                case SearchLocalType.PublishFail:
                    this.Tag = Lang.PublicFailProductSearchItemTag;
                    this._localState = TikTokLocalState.PublishFail;
                    this.View = ProductListView.PublicFail;
                    break;
                case SearchLocalType.Collect:
                    this.Tag = "采集箱";
                    break;
                case SearchLocalType.Delete:
                    this.Tag = "回收站";
                    this._localState = TikTokLocalState.Delete;
                    break;
                default:
                    this.Tag = string.Empty;
                    this._localState = TikTokLocalState.None;
                    break;
            }
        }

        /// <summary>
        /// False keeps the shared Refresh command disabled for local-state nodes, which do not
        /// override LoadDatas.
        /// </summary>
        public override bool CanRefreshDatas
        {
            get { return false; }
        }

        public SearchLocalType ItemType { get; private set; }

        protected override bool SelfFilter(TikTokProductSimply product)
        {
            // None marks the rule-based nodes (ToBeAnnounced, LocalAdd), not products whose state
            // is None. The Changed, Draft, PublishFail and Delete nodes use the plain comparison
            // below.
            if (_localState == TikTokLocalState.None)
            {
                switch (ItemType)
                {
                    case SearchLocalType.ToBeAnnounced:
                        // Matches failed publishes, changed products, and products never published
                        // online that are not in the recycle bin. Example: a Draft product with no
                        // online id matches here but not the LocalAdd sub-node.
                        return (product.LocalState == TikTokLocalState.PublishFail
                            || product.LocalState == TikTokLocalState.Changed
                            || (!product.GetOnlineIdHasValue()
                                && product.LocalState != TikTokLocalState.Delete));
                    case SearchLocalType.LocalAdd:
                        // Matches only unpublished products that are not drafts, deleted or failed
                        // publishes; a changed product without an online id still counts.
                        return !product.GetOnlineIdHasValue() &&
                            product.LocalState != TikTokLocalState.Draft &&
                            product.LocalState != TikTokLocalState.Delete &&
                            product.LocalState != TikTokLocalState.PublishFail;
                    case SearchLocalType.Delete:
                        return product.LocalState == TikTokLocalState.Delete;
                    default:
                        return false;
                }
            }
            else
            {
                // For the Changed node, a product in state Changed matches whether or not it has
                // an online id.
                return product.LocalState == _localState;
            }
        }
    }
}
