/*
 * Builds the product-list search tree. Each node has a label in Tag and an optional predicate.
 * Filter ANDs the node's predicate with every ancestor's by recursing up through Parent. CountCalc
 * tests only the node's own predicate, but it goes down only into children of a node that accepted
 * the product. Calling CountCalc on the root therefore gives each node a count that matches its
 * Filter: a leaf under "所有" counts only online, non-draft products that have that status.
 */
using System;
using System.Linq;
using JSON.GTA.Entity;
using JSON.GTA.Jumia.Entity;
using JSON.GTA.Utilities;

namespace JSON.GTA.Jumia.BLL
{
    /// <summary>
    /// A product search node: a row passes when it passes the parent's filter and this node's own.
    /// </summary>
    public class ProductSearchItem : SearchItem
    {
        private readonly Func<JumiaProductSimply, bool> _selfFilter;

        /// <summary>
        /// Children are added through ChildNodes, whose handler in SearchItem sets each child's
        /// Parent and CurrentShop.
        /// </summary>
        private ProductSearchItem(object tag, Func<JumiaProductSimply, bool> selfFilter, params SearchItem[] children)
        {
            Tag = tag;
            _selfFilter = selfFilter;
            foreach (var item in children)
            {
                ChildNodes.Add(item);
            }
        }

        public override bool Filter(JumiaProductSimply product)
        {
            var parent = Parent;
            // Example: a product with a ProductId, a LocalStatus other than Draft and online
            // status S passes the S leaf. The root and "线上产品" have no predicate, "所有" accepts it,
            // and the leaf matches S.
            return (parent == null || parent.Filter(product)) && SelfFilter(product);
        }

        private bool SelfFilter(JumiaProductSimply product)
        {
            // A null product never passes; a null predicate lets any non-null product through.
            return product != null && (_selfFilter == null || _selfFilter(product));
        }

        public override void CountCalc(JumiaProductSimply product, bool isAdd = true)
        {
            if (SelfFilter(product))
            {
                // With isAdd false the same walk subtracts, removing a product from every count it
                // was added to.
                SetCount(isAdd);
                foreach (SearchItem item in ChildNodes)
                {
                    item.CountCalc(product, isAdd);
                }
            }
        }

        /// <summary>
        /// The tree: products to publish (changed, failed), the draft box, and the online products
        /// by status; its first child of the third node ("all online") is the default selection.
        /// </summary>
        public static ProductSearchItem CreateRootSearchItem(OnlineShop currentShop)
        {
            // One child per ProductOnlineStatus value except unknown and all, in enum order, each
            // labelled by DisplayHelper.GetDisplayName.
            var online = new ProductSearchItem("所有", p => !string.IsNullOrEmpty(p.ProductId) && p.LocalStatus != ProductLocalStatus.Draft,
                Enum.GetValues(typeof(ProductOnlineStatus)).Cast<ProductOnlineStatus>()
                    .Where(s => s != ProductOnlineStatus.unknown && s != ProductOnlineStatus.all)
                    .Select(s => (SearchItem)new ProductSearchItem(DisplayHelper.GetDisplayName(s), p => p.OnlineStatus == s)).ToArray());
            // "待发布产品" also takes products with no ProductId that are not drafts. Its two children
            // cover only Changed and PublishFail, so such products appear only in the parent's
            // count.
            var root = new ProductSearchItem(null, null,
                new ProductSearchItem("待发布产品", p => p.LocalStatus == ProductLocalStatus.Changed || p.LocalStatus == ProductLocalStatus.PublishFail || (string.IsNullOrEmpty(p.ProductId) && p.LocalStatus != ProductLocalStatus.Draft),
                    new ProductSearchItem(DisplayHelper.GetDisplayName(ProductLocalStatus.Changed), p => p.LocalStatus == ProductLocalStatus.Changed),
                    new ProductSearchItem(DisplayHelper.GetDisplayName(ProductLocalStatus.PublishFail), p => p.LocalStatus == ProductLocalStatus.PublishFail)),
                new ProductSearchItem(DisplayHelper.GetDisplayName(ProductLocalStatus.Draft), p => p.LocalStatus == ProductLocalStatus.Draft),
                new ProductSearchItem("线上产品", null, online));
            // Set after building, because the children were added while their parents had no shop;
            // the setter pushes the shop down to every descendant.
            root.CurrentShop = currentShop;
            return root;
        }
    }
}
