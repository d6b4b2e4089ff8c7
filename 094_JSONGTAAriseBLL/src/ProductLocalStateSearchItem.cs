/*
 * Builds tree nodes that group products by local editing status, each with a display tag and a
 * status to match. The ToBeAnnounced node creates four child nodes in its own constructor. The
 * base constructor has already attached a ChildNodes collection, so each Add links the child to
 * this node as Parent. Filtering goes through the inherited Filter, so a child only matches
 * products that its parent also accepts. Nodes of this kind never enable refresh.
 */
using JSON.GTA.Arise.Entity;
using JSON.GTA.Commands;
using JSON.GTA.Entity;
using JSON.GTA.Tasks;

namespace JSON.GTA.Arise.BLL
{
    internal class ProductLocalStateSearchItem : ProductSearchItem
    {
        /// <summary>
        /// Local status compared against each product. ToBeAnnounced marks the nodes that use the
        /// rules by ItemType in SelfFilter, and Collect leaves it null.
        /// </summary>
        private ProductLocalStatus? _localState;
        public ProductLocalStateSearchItem(SearchLocalType type)
        {
            ItemType = type;
            switch (type)
            {
                case SearchLocalType.ToBeAnnounced:
                    Tag = Lang.ToBeAnnouncedProductSearchItemTag;
                    _localState = ProductLocalStatus.ToBeAnnounced;
                    ChildNodes.Add(new ProductLocalStateSearchItem(SearchLocalType.LocalAdd));
                    ChildNodes.Add(new ProductLocalStateSearchItem(SearchLocalType.Changed));
                    ChildNodes.Add(new ProductLocalStateSearchItem(SearchLocalType.PublishFail));
                    ChildNodes.Add(new ProductLocalStateSearchItem(SearchLocalType.Draft));
                    break;
                case SearchLocalType.LocalAdd:
                    Tag = Lang.LocalAddProductSearchItemTag;
                    _localState = ProductLocalStatus.ToBeAnnounced;
                    break;
                case SearchLocalType.Changed:
                    Tag = Lang.ModifiedProductSearchItemTag;
                    _localState = ProductLocalStatus.Changed;
                    // Changed and PublishFail nodes ask for their own list layouts. The others
                    // keep Default from the base constructor.
                    View = ProductListView.Changed;
                    break;
                case SearchLocalType.Draft:
                    Tag = Lang.DraftProductSearchItemTag;
                    _localState = ProductLocalStatus.Draft;
                    break;
                case SearchLocalType.PublishFail:
                    Tag = Lang.PublicFailProductSearchItemTag;
                    _localState = ProductLocalStatus.PublishFail;
                    View = ProductListView.PublicFail;
                    break;
                case SearchLocalType.Collect:
                    Tag = "采集箱";
                    break;
                case SearchLocalType.Delete:
                    Tag = "回收站";
                    _localState = ProductLocalStatus.Delete;
                    break;
                // Unlisted values fall back to an empty tag and the ToBeAnnounced status, so they
                // take the ItemType path in SelfFilter.
                default:
                    Tag = string.Empty;
                    _localState = ProductLocalStatus.ToBeAnnounced;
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

        protected override bool SelfFilter(AriseProductSimply product)
        {
            // The ToBeAnnounced status picks a rule by ItemType instead of a plain status match,
            // and an item type with no rule here matches nothing. Example: a product with no
            // ProductId and status Draft passes the ToBeAnnounced parent and the Draft child. It
            // fails LocalAdd, Changed and PublishFail, so it is counted under the parent and Draft
            // only.
            if (_localState != null && _localState == ProductLocalStatus.ToBeAnnounced)
            {
                switch (ItemType)
                {
                    case SearchLocalType.ToBeAnnounced:
                        // Pending covers changed and failed products whether or not they have a
                        // ProductId. It also covers any product without a ProductId unless that
                        // product is deleted.
                        return product.LocalStatu == ProductLocalStatus.Changed || product.LocalStatu == ProductLocalStatus.PublishFail || (!product.ProductId.HasValue && product.LocalStatu != ProductLocalStatus.Delete);
                    case SearchLocalType.LocalAdd:
                        return !product.ProductId.HasValue && product.LocalStatu != ProductLocalStatus.Draft && product.LocalStatu != ProductLocalStatus.Delete && product.LocalStatu != ProductLocalStatus.PublishFail;
                    case SearchLocalType.Delete:
                        return product.LocalStatu == ProductLocalStatus.Delete;
                    default:
                        return false;
                }
            }
            // Every other node matches products whose local status equals its own.
            return product.LocalStatu == _localState;
        }
    }
}
