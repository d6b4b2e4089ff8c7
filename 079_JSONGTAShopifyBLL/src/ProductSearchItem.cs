/*
 * Base node for product search trees: Filter accepts a product only if this node's SelfFilter and
 * every ancestor's Filter accept it, and CountCalc adds or removes one at each matching node down
 * the tree. CreateRootSearchItem assembles the fixed three-group tree for a shop.
 */
using System.Collections.ObjectModel;
using JSON.GTA.Entity;
using JSON.GTA.Shopify.Entity;

namespace JSON.GTA.Shopify.BLL
{
    public enum ProductListView
    {
        Default,
        Offline,
        Changed,
        PublicFail
    }

    public class ProductSearchItem:SearchItem
    {
        protected ProductSearchItem()
        {
            View=ProductListView.Default;
        }

        public ProductListView View { get;protected set; }

        public override bool Filter(ShopifyProductSimply product)
        {
            return this.Parent != null ? (this.Parent.Filter(product) && this.SelfFilter(product)) : this.SelfFilter(product);
        }


        protected virtual bool SelfFilter(ShopifyProductSimply product)
        {
            return product != null;
        }

        public override void CountCalc(ShopifyProductSimply prduct, bool isAdd = true)
        {
            // Uses SelfFilter rather than Filter and descends only on a match, so a child is
            // counted only when its ancestors matched too; every child must be a ProductSearchItem
            // or the cast throws.
            if (SelfFilter(prduct))
            {
                SetCount(isAdd);
                if (this.ChildNodes != null)
                {
                    foreach (SearchItem item in this.ChildNodes)
                    {
                        ((ProductSearchItem)item).CountCalc(prduct,isAdd);
                    }
                }
            }
        }

        public  static ProductSearchItem CreateRootSearchItem(OnlineShop currentShop)
        {
            ProductSearchItem root=new ProductSearchItem();
            var localStates = new ObservableCollection<SearchItem>
            {
                new ProductLocalStateSearchItem(SearchLocalType.ToBeAnnounced),
                new ProductLocalStateSearchItem(SearchLocalType.Draft)
            };
            // Set before the groups are added, so ChildNodes_CollectionChanged copies the shop
            // into each group, whose CurrentShop setter then passes it on to the nodes built in
            // its initializer.
            root.CurrentShop = currentShop;
            root.ChildNodes.Add(new ProductSearchItem { Tag = "采集产品", ChildNodes = new ObservableCollection<SearchItem>{new ProductLocalStateSearchItem(SearchLocalType.Collect)}});
            root.ChildNodes.Add(new ProductSearchItem { Tag = "待发布产品", ChildNodes = localStates });
            root.ChildNodes.Add(new ProductSearchItem { Tag = "线上产品", ChildNodes = new ObservableCollection<SearchItem>{new ShopifyProOnlineStatuSearchItem{IsLoadDatas=false}}});
            return root;
        }


    }
}
