/*
 * Defines the local-state nodes of the product search tree and the rule each uses to decide
 * whether a product belongs under it. The constructor maps a SearchLocalType to a tag, a
 * ProductLocalStatus to match and, for Changed and PublishFail, a list view; the ToBeAnnounced
 * node also builds its own LocalAdd, Changed and PublishFail children. SelfFilter applies custom
 * rules for the Normal-state grouping types and plain status equality for the rest, and the base
 * class ANDs it with every ancestor's filter.
 */
using JSON.GTA.Shopify.Entity;

namespace JSON.GTA.Shopify.BLL
{
    enum SearchLocalType
    {
        ToBeAnnounced,
        LocalAdd,
        Changed,
        Draft,
        Delete,
        PublishFail,
        /// <summary>
        /// 采集箱
        /// </summary>
        Collect
    }

    class ProductLocalStateSearchItem : ProductSearchItem
    {
        private ProductLocalStatus? _localState;

        public ProductLocalStateSearchItem(SearchLocalType type)
        {
            ItemType = type;
            switch (type)
            {
                case SearchLocalType.ToBeAnnounced:
                    Tag = Lang.ToBeAnnouncedProductSearchItemTag;
                    _localState = ProductLocalStatus.Normal;

                    // Adding these sets their Parent to this node, so each child's Filter also
                    // requires this node's broader ToBeAnnounced test.
                    ChildNodes.Add(new ProductLocalStateSearchItem(SearchLocalType.LocalAdd));
                    ChildNodes.Add(new ProductLocalStateSearchItem(SearchLocalType.Changed));
                    ChildNodes.Add(new ProductLocalStateSearchItem(SearchLocalType.PublishFail));
                    break;
                case SearchLocalType.LocalAdd:
                    Tag = Lang.LocalAddProductSearchItemTag;
                    _localState = ProductLocalStatus.Normal;
                    break;
                case SearchLocalType.Changed:
                    Tag = Lang.ModifiedProductSearchItemTag;
                    _localState = ProductLocalStatus.Changed;
                    View = ProductListView.Changed;
                    break;
                case SearchLocalType.Draft:
                    Tag = Lang.DraftProductSearchItemTag;
                    _localState = ProductLocalStatus.Draft;
                    break;
                case SearchLocalType.PublishFail:
                    Tag = Lang.PublicFailProductSearchItemTag;
                    _localState = ProductLocalStatus.PublicFail;
                    View = ProductListView.PublicFail;
                    break;
                // Collect only gets a literal tag; _localState stays null, so SelfFilter falls
                // through to comparing LocalStatus with null.
                case SearchLocalType.Collect:
                    Tag = "采集箱";
                    break;
                default:
                    Tag = string.Empty;
                    _localState = ProductLocalStatus.Normal;
                    break;
            }
        }

        /// <summary>
        /// Local-state nodes never reload from the shop, so the shared Refresh command is disabled
        /// for them.
        /// </summary>
        public override bool CanRefreshDatas
        {
            get { return false; }
        }

        public SearchLocalType ItemType { get; private set; }

        protected override bool SelfFilter(ShopifyProductSimply product)
        {
            if (_localState == ProductLocalStatus.Normal)
            {
                switch (ItemType)
                {
                    case SearchLocalType.ToBeAnnounced:
                        // A product is to be announced if its publish failed, it was changed
                        // locally, or it has no ProductId yet and is neither a draft nor deleted.
                        return product.LocalStatus == ProductLocalStatus.PublicFail ||
                               product.LocalStatus == ProductLocalStatus.Changed ||
                               (!product.ProductId.HasValue && product.LocalStatus != ProductLocalStatus.Draft &&
                                product.LocalStatus != ProductLocalStatus.Delete);
                    case SearchLocalType.LocalAdd:
                        // Same unpublished test as above but also excluding failed publishes, so a
                        // never-published product whose publish failed counts under PublishFail,
                        // not LocalAdd.
                        return !product.ProductId.HasValue && product.LocalStatus != ProductLocalStatus.Draft &&
                               product.LocalStatus != ProductLocalStatus.Delete &&
                               product.LocalStatus != ProductLocalStatus.PublicFail;
                    default:
                        return false;
                }
            }
            return product.LocalStatus == _localState;
        }

    }
}
