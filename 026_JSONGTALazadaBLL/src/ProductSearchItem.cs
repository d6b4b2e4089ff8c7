/*
 * Base node of the product search tree: adds a ProductListView, and ANDs each node's own test with
 * the tests of all its ancestors. CreateRootSearchItem builds the fixed tree: a collect group, a
 * to-be-published group holding the ToBeAnnounced and Draft nodes, and an online group holding the
 * online-status node with IsLoadDatas set to false.
 */
using System.Collections.ObjectModel;
using System.Windows;
using JSON.GTA.BasicLibrary;
using JSON.GTA.Commands;
using JSON.GTA.ControlLibrary;
using JSON.GTA.Entity;
using JSON.GTA.Lazada.API;
using JSON.GTA.Lazada.Entity;
using JSON.GTA.Tasks;

namespace JSON.GTA.Lazada.BLL
{
    public class ProductSearchItem : SearchItem
    {
        protected ProductSearchItem()
        {
            this.View = ProductListView.Default;
        }
        public ProductListView View { get; protected set; }
        public override bool Filter(LazadaProductSimply product)
        {
            if (Parent != null)
            {
                return Parent.Filter(product) && SelfFilter(product);
            }
            return SelfFilter(product);
        }
        protected virtual bool SelfFilter(LazadaProductSimply product)
        {
            return product != null;
        }
        public override void CountCalc(LazadaProductSimply prduct, bool isAdd = true)
        {
            // Counts use only this node's own test, but children are visited only when it passes,
            // which has the same effect as the ancestor chain. Every child must be a
            // ProductSearchItem, or the cast in the loop throws.
            if (SelfFilter(prduct))
            {
                SetCount(isAdd);
                if (ChildNodes != null)
                {
                    foreach (ProductSearchItem item in ChildNodes)
                    {
                        item.CountCalc(prduct, isAdd);
                    }
                }
            }
        }

        public static ProductSearchItem CreateRootSearchItem(OnlineShop currentShop)
        {
            ProductSearchItem rootItem = new ProductSearchItem();
            ObservableCollection<SearchItem> beAnnouncedItems = new ObservableCollection<SearchItem>();
            beAnnouncedItems.Add(new ProductLocalStateSearchItem(SearchLocalType.ToBeAnnounced));
            beAnnouncedItems.Add(new ProductLocalStateSearchItem(SearchLocalType.Draft));
            // The shop is set before the groups are added. The CollectionChanged handler then
            // passes it to each group, and each group's CurrentShop setter passes it on to that
            // group's children.
            rootItem.CurrentShop = currentShop;
            rootItem.ChildNodes.Add(new ProductSearchItem() { Tag = "采集产品", ChildNodes = new ObservableCollection<SearchItem>() { new ProductLocalStateSearchItem(SearchLocalType.Collect) } });
            rootItem.ChildNodes.Add(new ProductSearchItem()
            {
                Tag = "待发布产品",
                ChildNodes = beAnnouncedItems
            });
            rootItem.ChildNodes.Add(new ProductSearchItem() { Tag = "线上产品", ChildNodes = new ObservableCollection<SearchItem>() { new ProductOnlineStatusSearchItem() { IsLoadDatas = false } } });
            return rootItem;
        }
    }
}
