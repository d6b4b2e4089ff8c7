/*
 * Filters products by their local publishing state as nodes of the product search tree. The
 * constructor maps each SearchLocalType to a display tag, a ProductLocalStatus and, for some
 * types, a ProductListView. The ToBeAnnounced node also gets LocalAdd, Changed, Publishing and
 * PublishFail children. The base Filter ANDs each node's SelfFilter with its parent's, so a child
 * only matches products its parent accepts.
 */
using JSON.GTA.Lazada.Entity;

namespace JSON.GTA.Lazada.BLL
{
    internal class ProductLocalStateSearchItem : ProductSearchItem
    {
        private ProductLocalStatus? _localState;

        public ProductLocalStateSearchItem(SearchLocalType type)
        {
            ItemType = type;
            switch (type)
            {
                case SearchLocalType.ToBeAnnounced:
                    Tag = Lang.ToBeAnnouncedProductSearchItemTag;
                    _localState = ProductLocalStatus.NoPublish;
                    ChildNodes.Add(new ProductLocalStateSearchItem(SearchLocalType.LocalAdd));
                    ChildNodes.Add(new ProductLocalStateSearchItem(SearchLocalType.Changed));
                    ChildNodes.Add(new ProductLocalStateSearchItem(SearchLocalType.Publishing));
                    ChildNodes.Add(new ProductLocalStateSearchItem(SearchLocalType.PublishFail));
                    break;
                case SearchLocalType.LocalAdd:
                    Tag = Lang.LocalAddProductSearchItemTag;
                    _localState = ProductLocalStatus.NoPublish;
                    break;
                case SearchLocalType.Changed:
                    Tag = Lang.ModifiedProductSearchItemTag;
                    _localState = ProductLocalStatus.Changed;
                    View = ProductListView.Changed;
                    break;
                case SearchLocalType.Publishing:
                    Tag = "发布中";
                    _localState = ProductLocalStatus.Publishing;
                    View = ProductListView.Publishing;
                    break;
                case SearchLocalType.Draft:
                    Tag = Lang.DraftProductSearchItemTag;
                    _localState = ProductLocalStatus.Draft;
                    break;
                case SearchLocalType.PublishFail:
                    Tag = Lang.PublicFailProductSearchItemTag;
                    _localState = ProductLocalStatus.PublishFailure;
                    View = ProductListView.PublicFail;
                    break;
                case SearchLocalType.Collect:
                    Tag = "采集箱";
                    _localState = ProductLocalStatus.Collect;
                    break;
                default:
                    Tag = string.Empty;
                    _localState = ProductLocalStatus.NoPublish;
                    break;
            }
        }
        /// <summary>
        /// Local-state nodes never enable the shared Refresh command.
        /// </summary>
        public override bool CanRefreshDatas
        {
            get
            {
                return false;
            }
        }
        public SearchLocalType ItemType { get; private set; }

        protected override bool SelfFilter(LazadaProductSimply product)
        {
            // Nodes whose state is NoPublish (ToBeAnnounced, LocalAdd and any unlisted type) use
            // the rules below. Every other node matches products whose LocalStatus equals its
            // state. An unlisted type falls through to false and matches nothing.
            if (_localState == ProductLocalStatus.NoPublish)
            {
                switch (ItemType)
                {
                    case SearchLocalType.ToBeAnnounced:
                        // Accepts failed and changed products, plus never-published ones (no
                        // ProductId) that are neither drafts nor collected. Example: a product
                        // with a null ProductId and status Publishing passes here and under the
                        // Publishing child, but not under LocalAdd.
                        return (product.LocalStatus == ProductLocalStatus.PublishFailure) || (product.LocalStatus == ProductLocalStatus.Changed) ||
                            (product.ProductId == null && product.LocalStatus != ProductLocalStatus.Draft && product.LocalStatus != ProductLocalStatus.Collect);
                    case SearchLocalType.LocalAdd:
                        // Narrows the never-published set further by also leaving out failed and
                        // publishing products.
                        return product.ProductId == null && product.LocalStatus != ProductLocalStatus.Draft && product.LocalStatus != ProductLocalStatus.Collect && product.LocalStatus != ProductLocalStatus.PublishFailure && product.LocalStatus != ProductLocalStatus.Publishing;
                    default:
                        break;
                }
            }
            else
            {
                return product.LocalStatus == _localState;
            }
            return false;
        }
    }
}
