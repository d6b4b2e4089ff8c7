/*
 * Adds product filtering, counting and a preferred list layout to the generic search tree, and
 * builds the fixed product tree. A product passes a node only if it passes every ancestor and the
 * node's own SelfFilter. Counting walks downward and stops at the first node whose own filter
 * rejects the product, so the whole subtree under that node is skipped.
 */
using JSON.GTA.Entity;
using System.Collections.ObjectModel;
using JSON.GTA.Arise.Entity;
using JSON.GTA.Commands;
using JSON.GTA.Tasks;

namespace JSON.GTA.Arise.BLL
{
    public class ProductSearchItem : SearchItem
    {
        protected ProductSearchItem()
        {
            View = ProductListView.Default;
        }

        public ProductListView View { get; protected set; }

        public override bool Filter(AriseProductSimply product)
        {
            // Recursing up through Parent makes a node's result the AND of its own filter and the
            // filter of every ancestor.
            if (Parent != null) return Parent.Filter(product) && SelfFilter(product);
            return SelfFilter(product);
        }

        protected virtual bool SelfFilter(AriseProductSimply product)
        {
            return product != null;
        }

        /// <summary>
        /// Uses SelfFilter rather than Filter because the walk starts higher up and only goes down
        /// past matching nodes, so the ancestor checks have already passed. Passing isAdd false
        /// undoes an earlier add.
        /// </summary>
        public override void CountCalc(AriseProductSimply prduct, bool isAdd = true)
        {
            if (SelfFilter(prduct))
            {
                SetCount(isAdd);
                if (ChildNodes != null)
                {
                    foreach (ProductSearchItem child in ChildNodes)
                        child.CountCalc(prduct, isAdd);
                }
            }
        }

        /// <summary>
        /// CurrentShop is set on the root before the children are added. Each Add then copies the
        /// shop down through ChildNodes_CollectionChanged, and the CurrentShop setter pushes it on
        /// into nested children.
        /// </summary>
        public static ProductSearchItem CreateRootSearchItem(OnlineShop currentShop)
        {
            var root = new ProductSearchItem();
            var toBeAnnouncedItems = new ObservableCollection<SearchItem>();
            toBeAnnouncedItems.Add(new ProductLocalStateSearchItem(SearchLocalType.ToBeAnnounced));
            root.CurrentShop = currentShop;
            root.ChildNodes.Add(new ProductSearchItem { Tag = "采集产品", ChildNodes = new ObservableCollection<SearchItem>{ new ProductLocalStateSearchItem(SearchLocalType.Collect)} });
            root.ChildNodes.Add(new ProductSearchItem { Tag = "待发布产品", ChildNodes = toBeAnnouncedItems });
            root.ChildNodes.Add(new ProductSearchItem { Tag = "线上产品", ChildNodes = new ObservableCollection<SearchItem>{ new ProductOnlineStatusSearchItem{IsLoadDatas = false} } });
            root.ChildNodes.Add(new ProductSearchItem { Tag = "已删除产品", ChildNodes = new ObservableCollection<SearchItem> { new ProductLocalStateSearchItem(SearchLocalType.Delete) } });
            return root;

        }
    }
}
