/*
 * Backs a product picker for one shop: it loads the shop's categories and its normal online
 * products and exposes them, with a busy flag and message, for binding. CreateInstance returns one
 * instance per shop, cached for the life of the process. Every caller for the same ShopId
 * therefore shares Products, Categories and the wait state. Get runs the load through ThreadProxy,
 * fetching categories before products, then clears the busy flag and shows the error message if
 * the work failed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using JSON.GTA.Shopee.Entity;
using JSON.GTA.Utilities;
using JSON.GTA.Shopee.API;
using JSON.GTA.Entity;
using JSON.GTA.ControlLibrary;
using System.Collections.ObjectModel;
using JSON.GTA.Shopee.Entity.Marketing;
namespace JSON.GTA.Shopee.BLL
{
    /// <summary>
    /// 商品选择器的业务逻辑类
    /// </summary>
    public partial class SelectProductBLL : INotifyPropertyChanged
    {
        /// <summary>
        /// Keyed by ShopId and never pruned; access is locked on the dictionary itself.
        /// </summary>
        private static readonly Dictionary<long, SelectProductBLL> _instance = new Dictionary<long, SelectProductBLL>();
        /// <summary>
        /// The event has explicit add and remove accessors so that NonSerialized, which applies
        /// only to fields, can mark this delegate field.
        /// </summary>
        [NonSerialized]
        private PropertyChangedEventHandler _propertyChanged;
        private readonly ProductAPI _productAPI;

        public event PropertyChangedEventHandler PropertyChanged
        {
            add { _propertyChanged += value; }
            remove { _propertyChanged -= value; }
        }

        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (_propertyChanged != null)
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
        private SelectProductBLL(OnlineShop shop)
        {
            this._productAPI = ProductAPI.Current;
            this.CurrentShop = shop;

            // Products starts empty so bindings have a collection before Get runs.
            Products = new ObservableCollection<ShopeeProduct>();
        }

        /// <summary>
        /// 返回一个实例
        /// </summary>
        /// <param name="currentShop"></param>
        /// <returns></returns>
        public static SelectProductBLL CreateInstance(OnlineShop currentShop)
        {
            lock (_instance)
            {
                SelectProductBLL bll;
                // The first OnlineShop passed for a ShopId is kept. A later call with another
                // object carrying the same ShopId gets the cached instance with its original
                // CurrentShop.
                if (!_instance.TryGetValue(currentShop.ShopId, out bll))
                {
                    bll = new SelectProductBLL(currentShop);
                    _instance[currentShop.ShopId] = bll;
                }
                return bll;
            }
        }


        public OnlineShop CurrentShop { get; private set; }
        private bool _isWait;
        public bool IsWait
        {
            get { return this._isWait; }
            set
            {
                if (this._isWait != value)
                {
                    this._isWait = value;
                    OnPropertyChanged("IsWait");
                }
            }
        }
        private string _waitMessage;
        public string WaitMessage
        {
            get { return this._waitMessage; }
            set
            {
                if (this._waitMessage != value)
                {
                    this._waitMessage = value;
                    OnPropertyChanged("WaitMessage");
                }
            }
        }

        private ObservableCollection<ShopeeProduct> _products;
        public ObservableCollection<ShopeeProduct> Products
        {
            get { return this._products; }
            set
            {
                if (this._products != value)
                {
                    this._products = value;
                    OnPropertyChanged("Products");
                }
            }
        }

        private SearchType _selectSearchType;
        /// <summary>
        /// 选择的搜索条件类型
        /// </summary>
        public SearchType SelectSearchType
        {
            get { return this._selectSearchType; }
            set
            {
                if (this._selectSearchType != value)
                {
                    this._selectSearchType = value;
                    OnPropertyChanged("SelectSearchType");
                }
            }
        }

        public void Get()
        {
            IsWait = true;
            WaitMessage = "正在同步产品，请稍后...";
            // Categories and products load inside one delegate, so an exception in InitCategory
            // skips the product load.
            ThreadProxy.Execute(() =>
            {
                //获取分类
                this.InitCategory();
                //获取产品
                Init();
            }, result =>
            {
                // This runs even when the work failed, so IsWait is cleared and the done message
                // is set before any error is shown.
                IsWait = false;
                WaitMessage = "产品同步完成！";
                if (result.HasError)
                    MessageBoxHelper.ShowMessage(result.Error.Message);
            });
        }
        /// <summary>
        /// 取店铺的线上产品（按页取 ID，再逐个取详情）
        /// </summary>
        private void Init()
        {
            var products = new List<ShopeeProduct>();
            bool isMore = true;
            // Requests pages of 50 IDs and advances the offset by the number actually returned.
            // Example: with 120 products the calls use offsets 0, 50 and 100 and get 50, 50 and 20
            // IDs. The loop ends when isMore comes back false or a page is empty.
            for (int offset = 0; isMore;)
            {
                var ids = _productAPI.GetProductList(CurrentShop, offset, 50, null, null, out isMore, ProductOnlineStatus.NORMAL);
                if (ids.Count == 0)
                    break;
                offset += ids.Count;
                // Makes one detail request per ID, so 120 products cost 120 further calls after
                // the three list calls.
                foreach (var id in ids)
                    products.Add(_productAPI.GetProudctInfo(id, CurrentShop));
            }
            // The list is built first and swapped in once, so bindings see a single Products
            // change; earlier contents are replaced, not merged.
            Products = new ObservableCollection<ShopeeProduct>(products);
        }

        public List<ProductCategory> Categories { get; set; }
        private void InitCategory()
        {
            // The country argument is the shop's ShopSite converted with ToString.
            Categories = _productAPI.GetCategoriesCountry(CurrentShop, CurrentShop.ShopSite.ToString());
        }
    }
}
