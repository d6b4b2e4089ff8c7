/*
 * Builds and evaluates the product part of the search tree. A node accepts a product only if every
 * ancestor's Filter and its own SelfFilter pass. CountCalc walks down from a node, counting at
 * each node whose SelfFilter passes and stopping at the first that fails. CreateRootSearchItem
 * assembles a fixed root with three tagged branches, each wrapping one state or status condition.
 */
using JSON.GTA.Choice.Entity;
using JSON.GTA.Entity;
using System.Collections.ObjectModel;

namespace JSON.GTA.Choice.BLL
{
    /// <summary>
    /// 产品搜索条件类
    /// </summary>
    public class ProductSearchItem : SearchItem
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        protected ProductSearchItem()
        {
            View = ProductListView.Default;
        }
        /// <summary>
        /// 表示搜索条件涉及的产品视图部分
        /// </summary>
        public ProductListView View { get; protected set; }
        /// <summary>
        /// 判定产品是否满足条件
        /// </summary>
        /// <param name="product">产品</param>
        /// <returns>true 产品满足条件，false 产品不满足条件</returns>
        public override bool Filter(ChoiceProductSimply product)
        {
            if (Parent != null)
            {
                // The parent is asked first, so the test climbs to the root; a plain SearchItem
                // parent answers true and ends the climb.
                return Parent.Filter(product) && SelfFilter(product);
            }
            return SelfFilter(product);
        }
        /// <summary>
        /// 判定产品是否满足条件
        /// </summary>
        /// <param name="product">产品</param>
        /// <returns>true 产品满足条件，false 产品不满足条件</returns>
        protected virtual bool SelfFilter(ChoiceProductSimply product)
        {
            // The base condition rejects only null, so grouping nodes such as the three branches
            // below pass every real product.
            return product != null;
        }
        /// <summary>
        /// 计算产品满足条件的个数
        /// </summary>
        /// <param name="prduct">产品</param>
        public override void CountCalc(ChoiceProductSimply prduct, bool isAdd = true)
        {
            // Only SelfFilter is tested here, because when the call comes down from a parent that
            // passed, the ancestors' conditions already hold.
            if (SelfFilter(prduct))
            {
                SetCount(isAdd);
                if (ChildNodes != null)
                {
                    foreach (var item in ChildNodes)
                    {
                        ((ProductSearchItem)item).CountCalc(prduct, isAdd);
                    }
                }
            }
        }
        /// <summary>
        /// 创建根节点搜索条件
        /// </summary>
        public static ProductSearchItem CreateRootSearchItem(OnlineShop currentShop)
        {
            ProductSearchItem root = new ProductSearchItem();

            var toBeAnnouncedNode = new ObservableCollection<SearchItem>();
            toBeAnnouncedNode.Add(new ProductLocalStateSearchItem(SearchLocalType.ToBeAnnounced));

            // The shop is set before the branches are added so the collection handler copies it
            // onto each branch, whose CurrentShop setter then pushes it to that branch's own
            // children.
            root.CurrentShop = currentShop;
            root.ChildNodes.Add(new ProductSearchItem()
            {
                Tag = "待发布产品",
                ChildNodes = toBeAnnouncedNode,
            });
            // The online-status condition starts with IsLoadDatas false, while the other
            // conditions keep the default true.
            root.ChildNodes.Add(new ProductSearchItem()
            {
                Tag = "线上产品",
                ChildNodes = new ObservableCollection<SearchItem>()
                {
                    new ProductOnlineStatusSearchItem(){IsLoadDatas=false},
                }
            });
            root.ChildNodes.Add(new ProductSearchItem()
            {
                Tag = "已删除产品",
                ChildNodes = new ObservableCollection<SearchItem>()
                {
                    new ProductLocalStateSearchItem(SearchLocalType.Delete),
                }
            });
            return root;
        }
    }
}
