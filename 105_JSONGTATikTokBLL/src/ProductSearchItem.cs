/*
 * Adds product filtering, counting and a list view to the generic tree node, and builds the full
 * product-management tree for a shop. Filter combines a node's own test with the test of every
 * ancestor. CountCalc walks down from a node, increments each node whose own test passes, and
 * descends only into matching nodes. The root tree has three plain group nodes that hold the
 * to-be-published, online and deleted branches.
 */
using JSON.GTA.TikTok.Entity;
using System.Collections.ObjectModel;
using JSON.GTA.Entity;

namespace JSON.GTA.TikTok.BLL
{
    /// <summary>
    /// 搜索选项
    /// </summary>
    public class ProductSearchItem : SearchItem
    {
        protected ProductSearchItem()
        {
            this.View = ProductListView.Default;
        }

        /// <summary>
        /// 过滤当前列表
        /// </summary>
        public ProductListView View { get; protected set; }

        /// <summary>
        /// 筛选
        /// </summary>
        public override bool Filter(TikTokProductSimply product)
        {
            // Recurses up to the root, so a node matches only if each ancestor matches too. A
            // parent that is a plain SearchItem would just return true.
            if (this.Parent != null)
            {
                return this.Parent.Filter(product) && this.SelfFilter(product);
            }
            return SelfFilter(product);
        }

        /// <summary>
        /// 自我筛选
        /// </summary>
        protected virtual bool SelfFilter(TikTokProductSimply product)
        {
            return product != null;
        }

        /// <summary>
        /// 统计
        /// </summary>
        public override void CountCalc(TikTokProductSimply prduct, bool isAdd = true)
        {
            // Uses SelfFilter rather than Filter because the walk starts at a parent that already
            // matched. Every child must be a ProductSearchItem, or the cast in the loop throws.
            // Example: a Changed product with no online id raises the root, the to-be-published
            // group, ToBeAnnounced, LocalAdd and Changed. It also raises the online and deleted
            // group nodes, whose own test only checks for null.
            if (this.SelfFilter(prduct))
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
        /// 产品管理根节点
        /// </summary>
        public static ProductSearchItem CreateRootSearchItem(OnlineShop currentShop)
        {
            var searchItems = new ProductSearchItem();

            ObservableCollection<SearchItem> toPublishNodes = new ObservableCollection<SearchItem>();
            toPublishNodes.Add(new ProductLocalStateSearchItem(SearchLocalType.ToBeAnnounced));

            // The shop is set before the groups are added, so each added node inherits it through
            // the collection-changed handler and passes it on to its own children.
            searchItems.CurrentShop = currentShop;
            searchItems.ChildNodes.Add(new ProductSearchItem() { Tag = "待发布产品", ChildNodes = toPublishNodes });
            // IsLoadDatas is turned off on the online-status node.
            searchItems.ChildNodes.Add(new ProductSearchItem() { Tag = "线上产品", ChildNodes = new ObservableCollection<SearchItem> { new ProductOnlineStatusSearchItem() { IsLoadDatas = false } } });
            searchItems.ChildNodes.Add(new ProductSearchItem() { Tag = "已删除产品", ChildNodes = new ObservableCollection<SearchItem> { new ProductLocalStateSearchItem(SearchLocalType.Delete) } });


            return searchItems;
        }
    }
}
