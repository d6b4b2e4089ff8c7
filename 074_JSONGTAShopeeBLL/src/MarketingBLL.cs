/*
 * Keeps one marketing model per shop, shared through CreateInstance, and turns the shop's
 * discount, boosted-product and top-picks requests into MarketingAPI calls while keeping three
 * bindable lists in step. Loading a list replaces the whole collection. Discount and top-pick adds
 * and deletes change the existing collections in place, while boosted additions and reordering
 * reload the queue from the API. The selected Category drives Filter, which shows the discounts of
 * one status.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using JSON.GTA.ComponentModel;
using JSON.GTA.Entity;
using JSON.GTA.Shopee.API;
using JSON.GTA.Shopee.Entity;
using JSON.GTA.Shopee.Entity.Marketing;

namespace JSON.GTA.Shopee.BLL
{
    /// <summary>
    /// 营销：折扣活动（按状态分类）、置顶推广队列、热门精选，一个店铺一个实例
    /// </summary>
    public class MarketingBLL : INotifyPropertyChanged
    {
        /// <summary>
        /// Cache keyed by ShopId. CreateInstance locks it so that concurrent callers for one shop
        /// get the same object, and entries are never removed.
        /// </summary>
        private static readonly Dictionary<long, MarketingBLL> Instances = new Dictionary<long, MarketingBLL>();
        private readonly MarketingAPI _api = MarketingAPI.Current;

        /// <summary>
        /// 折扣活动的分类（一个状态一类）
        /// </summary>
        public class Category
        {
            public Category(DiscountStatus localState)
            {
                LocalState = localState;
            }

            public DiscountStatus LocalState { get; }

            public string Name
            {
                get { return DisplayHelper.GetDisplayName(LocalState); }
            }
        }

        private MarketingBLL(OnlineShop shop)
        {
            CurrentShop = shop;
            // Fixed order: all, ongoing, upcoming, expired. The first entry, all, is selected by
            // default, so Filter initially passes every discount.
            Categories = new[] { DiscountStatus.all, DiscountStatus.ongoing, DiscountStatus.upcoming, DiscountStatus.expired }.Select(s => new Category(s)).ToArray();
            _selectedCategory = Categories[0];
        }

        public static MarketingBLL CreateInstance(OnlineShop shop)
        {
            lock (Instances)
            {
                if (!Instances.TryGetValue(shop.ShopId, out MarketingBLL bll))
                    Instances[shop.ShopId] = bll = new MarketingBLL(shop);
                return bll;
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public OnlineShop CurrentShop { get; }

        /// <summary>
        /// A product of the shop as Shopee has it now, by its item id (a discount's product whose models are added).
        /// </summary>
        public ShopeeProduct GetShopeeProduct(long itemId, bool isVariationId)
        {
            return ProductAPI.Current.GetProudctInfo(itemId, CurrentShop);
        }

        private bool _isWait;
        public bool IsWait
        {
            get { return _isWait; }
            // Raises a change on every assignment, even when the value is unchanged.
            set { _isWait = value; OnPropertyChanged("IsWait"); }
        }

        private string _waitMessage;
        public string WaitMessage
        {
            get { return _waitMessage; }
            set { _waitMessage = value; OnPropertyChanged("WaitMessage"); }
        }

        #region 折扣

        public Category[] Categories { get; }

        public event EventHandler<ChangedEventArgs<Category>> SelectedCategoryChanged;

        /// <summary>
        /// 折扣列表同步完成
        /// </summary>
        public event EventHandler InitEndChanged;

        private Category _selectedCategory;
        public Category SelectedCategory
        {
            get { return _selectedCategory; }
            set
            {
                // Null and the current category are ignored, so SelectedCategoryChanged fires only
                // on a real change, with the new value first and the old one second.
                if (value == null || value == _selectedCategory)
                    return;
                var old = _selectedCategory;
                _selectedCategory = value;
                OnPropertyChanged("SelectedCategory");
                SelectedCategoryChanged?.Invoke(this, new ChangedEventArgs<Category>(value, old));
            }
        }

        private ObservableCollection<DiscountInfo> _discountInfos = new ObservableCollection<DiscountInfo>();
        public ObservableCollection<DiscountInfo> DiscountInfos
        {
            get { return _discountInfos; }
            private set { _discountInfos = value; OnPropertyChanged("DiscountInfos"); }
        }

        /// <summary>
        /// 列表筛选：所选分类的状态（全部时都显示）
        /// </summary>
        public bool Filter(object item)
        {
            // Anything that is not a DiscountInfo is rejected. Under the all category every
            // discount passes; otherwise only discounts whose Status equals the category's state
            // pass.
            var info = item as DiscountInfo;
            return info != null && (SelectedCategory.LocalState == DiscountStatus.all || info.Status == SelectedCategory.LocalState);
        }

        /// <summary>
        /// 同步店铺的全部折扣活动
        /// </summary>
        public void InitDiscount()
        {
            // Replaces the collection instead of refilling it, so bindings pick up the change
            // through the DiscountInfos notice. InitEndChanged is raised once the list is set.
            DiscountInfos = new ObservableCollection<DiscountInfo>(_api.GetDiscountList(CurrentShop, DiscountStatus.all));
            InitEndChanged?.Invoke(this, EventArgs.Empty);
        }

        public DiscountInfo GetDiscount(long discountId)
        {
            return _api.GetDiscount(CurrentShop, discountId);
        }

        public long AddDiscount(DiscountInfo info)
        {
            // The id returned by the API is written back to info before info is placed first in
            // the list, and the same id is returned.
            info.DiscountId = _api.AddDiscount(CurrentShop, info);
            DiscountInfos.Insert(0, info);
            return info.DiscountId;
        }

        public bool UpdateDiscount(DiscountInfo info)
        {
            return _api.UpdateDiscount(CurrentShop, info);
        }

        public bool AddDiscountItem(long discountId, List<DiscountItem> items)
        {
            return _api.AddDiscountItem(CurrentShop, discountId, items);
        }

        public bool UpdateDiscountItem(long discountId, List<DiscountItem> items)
        {
            return _api.UpdateDiscountItem(CurrentShop, discountId, items);
        }

        /// <summary>
        /// 从活动中移除产品（有变种时逐个变种移除）
        /// </summary>
        public bool DeleteDiscountItem(long discountId, DiscountItem item)
        {
            // An item with models is removed model by model. All stops at the first failed call,
            // so later models are not tried and the result is false. Otherwise a single call with
            // model id 0 removes the whole item.
            if (item.HasMode && item.ModeList.IsEmptyAndGreaterThanZero())
                return item.ModeList.All(m => _api.DeleteDiscountItem(CurrentShop, discountId, item.ItemId, m.ModelId));
            return _api.DeleteDiscountItem(CurrentShop, discountId, item.ItemId, 0);
        }

        /// <summary>
        /// 删除活动（未开始的活动），删除成功的移出列表
        /// </summary>
        public bool DeleteDiscount(List<DiscountInfo> infos)
        {
            // Works on a copy of infos. Each discount the API reports as deleted leaves the list,
            // one that fails stays in it, and the method returns true in either case.
            foreach (var info in infos.ToArray())
            {
                if (_api.DeleteDiscount(CurrentShop, info.DiscountId))
                    DiscountInfos.RemoveForThread(info);
            }
            return true;
        }

        /// <summary>
        /// 结束进行中的活动
        /// </summary>
        public bool EndDiscount(DiscountInfo info)
        {
            if (!_api.EndDiscount(CurrentShop, info.DiscountId))
                return false;
            // The local status is set to expired only after the API confirms, which moves the
            // discount under the expired category's filter.
            info.Status = DiscountStatus.expired;
            return true;
        }

        #endregion

        #region 置顶推广

        private SearchType _selectSearchType;
        public SearchType SelectSearchType
        {
            get { return _selectSearchType; }
            set { _selectSearchType = value; OnPropertyChanged("SelectSearchType"); }
        }

        private ObservableCollection<BoostedInfo> _boostedInfos = new ObservableCollection<BoostedInfo>();
        public ObservableCollection<BoostedInfo> BoostedInfos
        {
            get { return _boostedInfos; }
            private set { _boostedInfos = value; OnPropertyChanged("BoostedInfos"); }
        }

        /// <summary>
        /// 取店铺的置顶队列
        /// </summary>
        public void InitBoostedPros()
        {
            BoostedInfos = new ObservableCollection<BoostedInfo>(_api.GetList(CurrentShop));
        }

        /// <summary>
        /// 把选中的产品加入置顶队列，再取回队列
        /// </summary>
        public bool AddProduct(IEnumerable<ShopeeProduct> products)
        {
            foreach (var product in products)
            {
                // Each product is sent as a BoostedInfo. A missing ProductId becomes 0, and a
                // product without images gets a null ImageUrl. The queue is then reloaded from the
                // API, so it shows the server's order and ids.
                _api.AddBoostedProduct(CurrentShop, new BoostedInfo
                {
                    ItemId = product.ProductId.GetValueOrDefault(),
                    ItemName = product.Subject,
                    SKU = product.Sku,
                    Price = product.Price,
                    ImageUrl = product.Images?.FirstOrDefault()?.ImageUri
                });
            }
            InitBoostedPros();
            return true;
        }

        public bool DeletePro(List<BoostedInfo> infos)
        {
            foreach (var info in infos.ToArray())
            {
                if (_api.DeleteProduct(info.Id))
                    BoostedInfos.RemoveForThread(info);
            }
            return true;
        }

        /// <summary>
        /// 提前置顶：移到队列最前，再取回队列
        /// </summary>
        public bool UpdateSort(BoostedInfo info)
        {
            // The queue is reloaded whatever the result, and the API's result is returned.
            var moved = _api.UpdateSort(CurrentShop, info.Id);
            InitBoostedPros();
            return moved;
        }

        #endregion

        #region 热门精选

        private ObservableCollection<TopPicksInfo> _topPicksInfos = new ObservableCollection<TopPicksInfo>();
        public ObservableCollection<TopPicksInfo> TopPicksInfos
        {
            get { return _topPicksInfos; }
            private set { _topPicksInfos = value; OnPropertyChanged("TopPicksInfos"); }
        }

        public void InitTopPicks()
        {
            TopPicksInfos = new ObservableCollection<TopPicksInfo>(_api.GetTopPicksList(CurrentShop));
        }

        /// <summary>
        /// 新建（没有 ID 时）或更新一个精选
        /// </summary>
        public bool UploadTop(TopPicksInfo info)
        {
            // A positive TopPickId means an existing pick, which is updated. Otherwise the pick is
            // created, its new id is stored, and the pick is added to the list; the result is
            // whether that id is positive.
            if (info.TopPickId > 0)
                return _api.UpdateTopPicks(CurrentShop, info);
            info.TopPickId = _api.AddTopPicks(CurrentShop, info);
            TopPicksInfos.Add(info);
            return info.TopPickId > 0;
        }

        public bool DeleteTop(List<TopPicksInfo> infos)
        {
            // Same pattern as DeleteDiscount: a copy of infos is walked, deleted picks leave the
            // list, and true is returned.
            foreach (var info in infos.ToArray())
            {
                if (_api.DeleteTopPicks(CurrentShop, info.TopPickId))
                    TopPicksInfos.RemoveForThread(info);
            }
            return true;
        }

        #endregion
    }
}
