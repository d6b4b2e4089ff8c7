/*
 * Manages a shop's flexi-combo discount campaigns for a UI. It keeps one cached instance per shop
 * id and loads a filtered, paged discount list through MarketingAPI. It also forwards create,
 * update, activate, deactivate and lookup calls for the current shop. Changing the filter, page
 * index or page size reloads the list, but only after the first GetList call has finished, which
 * the isFirst flag tracks. When a discount applies to product SKUs, create and update then sync
 * its SKUs: disabled ones are deleted and enabled ones are added in batches of at most 50, with
 * failures written back onto the SKU and product objects and raised as an exception.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using JSON.GTA.API.Contract;
using JSON.GTA.Entity;
using JSON.GTA.Lazada.Entity.Marketing;
using JSON.GTA.Lazada.API;
using JSON.GTA.Utilities;

namespace JSON.GTA.Lazada.BLL
{
    public class MarketingBLL : INotifyPropertyChanged
    {
        /// <summary>
        /// Cache of instances keyed by OnlineShop.ShopId. CreateInstance fills it and also uses it
        /// as its lock object.
        /// </summary>
        private readonly static Dictionary<long, MarketingBLL> _instance = new Dictionary<long, MarketingBLL>();

        private readonly MarketingAPI _marketingAPI = null;

        #region ---- 构造函数 ----

        /// <summary>
        /// Builds the per-shop state: the shop's SelectProductBLL, its currency code from the site,
        /// and the shared MarketingAPI.Current that every API call below goes through.
        /// </summary>
        public MarketingBLL(OnlineShop shop)
        {
            this.CurrentShop = shop;
            this.SelectProductBLL = SelectProductBLL.CreateInstance(shop);
            this.Currency = this.getCurrency(shop.ShopSite);
            this._marketingAPI = MarketingAPI.Current;
        }

        #endregion

        #region ---- 通知接口 ----

        [field: NonSerialized]
        private PropertyChangedEventHandler _propertyChanged;

        /// <summary>
        /// Explicit accessors add and remove handlers on the private delegate field, so that
        /// OnPropertyChanged can raise the event through that field.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged
        {
            add { this._propertyChanged += value; }
            remove { this._propertyChanged -= value; }
        }

        protected virtual void OnPropertyChanged(string propertyName)
        {
            // With no subscribers the delegate is null and no event is raised.
            if (this._propertyChanged != null)
            {
                this._propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Maps the shop site to its currency code, e.g. ShopSite.TH gives "THB". A site outside
        /// the six listed gives the empty string.
        /// </summary>
        private string getCurrency(ShopSite site)
        {
            string currency = "";

            if (site == ShopSite.MY)
            {
                return "MYR";
            }
            else if (site == ShopSite.TH)
            {
                return "THB";
            }
            else if (site == ShopSite.PH)
            {
                return "PHP";
            }
            else if (site == ShopSite.SG)
            {
                return "SGD";
            }
            else if (site == ShopSite.VN)
            {
                return "VND";
            }
            else if (site == ShopSite.ID)
            {
                return "IDR";
            }
            return currency;
        }

        #endregion
        
        public string Currency { get; set; }

        /// <summary>
        /// Returns the cached instance for the shop id, creating it on first request. The lock
        /// stops concurrent callers from building two instances for one shop. A later call with
        /// another OnlineShop object that has the same ShopId gets the first instance, and its
        /// CurrentShop is left unchanged.
        /// </summary>
        public static MarketingBLL CreateInstance(OnlineShop currentShop)
        {
            lock (_instance)
            {
                MarketingBLL bll;
                if (!_instance.TryGetValue(currentShop.ShopId, out bll))
                {
                    bll = new MarketingBLL(currentShop);
                    _instance[currentShop.ShopId] = bll;
                }
                return bll;
            }
        }

        #region ---- 属性 ----

        public SelectProductBLL SelectProductBLL { get; private set; }

        public OnlineShop CurrentShop { get; private set; }

        private bool _isWait;
        /// <summary>
        /// 等待
        /// </summary>
        public bool IsWait
        {
            get { return _isWait; }
            set
            {
                if (_isWait != value)
                {
                    _isWait = value;
                    this.OnPropertyChanged("IsWait");
                }
            }
        }

        private string _waitMessage;
        /// <summary>
        /// 等待中的提示信息
        /// </summary>
        public string WaitMessage
        {
            get { return this._waitMessage; }
            set
            {
                if (this._waitMessage != value)
                {
                    this._waitMessage = value;
                    this.OnPropertyChanged("WaitMessage");
                }
            }
        }

        private List<FlexiComboInfo> _discount;
        /// <summary>
        /// 折扣列表
        /// </summary>
        public List<FlexiComboInfo> Discounts
        {
            get { return this._discount; }
            set
            {
                // The check compares list references, so each new list that GetList assigns raises
                // a notification.
                if (this._discount != value)
                {
                    this._discount = value;
                    this.OnPropertyChanged("Discounts");
                }
            }
        }

        /// <summary>
        /// 折扣类型
        /// </summary>
        public DiscountStatus[] Categories
        {
            get
            {
                // A new array is built on each get, holding the four filter choices with All
                // first.
                return new DiscountStatus[] 
                {
                    DiscountStatus.All,
                    DiscountStatus.Active,
                    DiscountStatus.Inactive,
                    DiscountStatus.Expired  
                };
            }
        }

        private DiscountStatus _selectedCategory;
        /// <summary>
        /// 选中的折扣类型
        /// </summary>
        public DiscountStatus SelectedCategory
        {
            get { return this._selectedCategory; }
            set
            {
                if (this._selectedCategory != value)
                {
                    this._selectedCategory = value;
                    this.OnPropertyChanged("SelectedCategory");
                    // Until the first GetList has completed, a new category is only stored and
                    // notified. After that, it also reloads the list with the new filter.
                    if (!isFirst)
                    {
                        this.GetList();
                    }
                }
            }
        }

        private int _index;
        /// <summary>
        /// 页码
        /// </summary>
        public int Index
        {
            get { return this._index; }
            set
            {
                if (this._index != value)
                {
                    this._index = value;
                    this.OnPropertyChanged("Index");
                    // A new page index reloads the list, but only once the first load has
                    // finished.
                    if (!isFirst)
                    {
                        this.GetList();
                    }
                }
            }
        }

        /// <summary>
        /// Starts at 1 and is replaced by the count that GetList receives from the API.
        /// </summary>
        private int _total = 1;
        /// <summary>
        /// 总记录数
        /// </summary>
        public int Total
        {
            get { return this._total; }
            set
            {
                if (this._total != value)
                {
                    this._total = value;
                    this.OnPropertyChanged("Total");
                }
            }
        }

        /// <summary>
        /// Default page size. Together with Index and SelectedCategory it forms the query of every
        /// GetList call.
        /// </summary>
        private int _pageSize = 20;
        /// <summary>
        /// 每页显示个数
        /// </summary>
        public int PageSize
        {
            get { return this._pageSize; }
            set
            {
                if (this._pageSize != value)
                {
                    this._pageSize = value;
                    this.OnPropertyChanged("PageSize");
                    if (!isFirst)
                    {
                        this.GetList();
                    }
                }
            }
        }

        /// <summary>
        /// True until a GetList call completes, with or without an error. While true it suppresses
        /// the automatic reloads in the SelectedCategory, Index and PageSize setters, so these can
        /// all be set before the first load without each one starting a load.
        /// </summary>
        private bool isFirst = true;

        #endregion

        public void GetList()
        {
            // Sets the wait flag and message that a bound view shows while loading. The completion
            // callback clears both.
            this.IsWait = true;
            this.WaitMessage = "正在加载数据，请稍后...";
            // ThreadProxy.Execute takes a work delegate and a completion delegate that receives a
            // result. The work fetches one page for the current filter and stores both the list
            // and the total count.
            ThreadProxy.Execute((() =>
            {
                int total = 0;
                this.Discounts = this._marketingAPI.GetInfos(this.CurrentShop, this.Index, this.PageSize, this.SelectedCategory, out total);
                this.Total = total;
            }), (result) =>
            {
                // Runs whether or not the load failed, so even a failed first load turns on the
                // automatic reloads. An error is shown through UserInterfaceFactory.Message rather
                // than thrown.
                this.isFirst = false;
                this.IsWait = false; this.WaitMessage = string.Empty;
                if (result.HasError)
                {
                    UserInterfaceFactory.Message.ShowMessage(result.Error.Message);
                }
            }, null);
        }

        /// <summary>
        /// 获取
        /// </summary>
        /// <returns></returns>
        public FlexiComboInfo GetInfoById(long id)
        {
            // Fetches one discount from the API for the current shop, separately from the loaded
            // Discounts list.
            return this._marketingAPI.GetFlexiCombo(this.CurrentShop, id);
        }

        /// <summary>
        /// 删除产品
        /// </summary>
        /// <returns></returns>
        public bool DeletePro(long id, params FlexiComboProductSku[] skus)
        {
            // Sends the SKU ids to the API only when the guard on skus passes. Otherwise nothing
            // is sent and true is returned.
            if (skus.IsEmptyAndGreaterThanZero())
            {
                return this._marketingAPI.DeleteFlexiComboProducts(this.CurrentShop, id, skus.Select(s => s.SkuId).ToList());
            }
            return true;
        }

        /// <summary>
        /// 添加并且删除产品
        /// </summary>
        /// <returns></returns>
        public bool AddAndDelPro(FlexiComboInfo info)
        {
            // Syncs the discount's SKUs with the API against info.ProductSkuIds, the ids already
            // attached. An enabled SKU not yet in that list is added, a disabled SKU in it is
            // deleted, and the rest are left alone. Example: with ids {1,2}, SKU 2 disabled and
            // SKU 3 enabled, dels is [2] and adds is [3].
            if (info.Products.IsEmptyAndGreaterThanZero())
            {
                List<FlexiComboProductSku> adds = new List<FlexiComboProductSku>();
                List<FlexiComboProductSku> dels = new List<FlexiComboProductSku>();
                foreach (var item in info.Products)
                {
                    // Clears earlier error messages on products and SKUs, so only failures from
                    // this run remain.
                    item.ErrorMessage = string.Empty;
                    foreach (var sku in item.ProductSkus)
                    {
                        sku.ErrorMessage = string.Empty;
                        if (sku.IsEnable)
                        {
                            // When there is no id list to compare against, every enabled SKU
                            // counts as new.
                            if (info.ProductSkuIds.IsEmptyAndGreaterThanZero())
                            {
                                if (!info.ProductSkuIds.Contains(s => s == sku.SkuId))
                                {
                                    adds.Add(sku);
                                }
                            }
                            else
                            {
                                adds.Add(sku);
                            }
                        }
                        else
                        {
                            if (info.ProductSkuIds.IsEmptyAndGreaterThanZero() && info.ProductSkuIds.Contains(s => s == sku.SkuId))
                            {
                                dels.Add(sku);
                            }
                        }
                    }
                }
                if (dels.IsEmptyAndGreaterThanZero())
                {
                    // Deletions are sent before additions.
                    this.DeletePro(info.Id, dels.ToArray());
                }
                if (adds.IsEmptyAndGreaterThanZero())
                {
                    Dictionary<string, string> errorPro;
                    // errorPro maps SKU id text to the failure reason, merged across all batches.
                    this.addDiscountItem(info.Id, adds, out errorPro);
                    if (errorPro.IsEmptyAndGreaterThanZero())
                    {
                        // Each added SKU either gets its failure reason, matched by
                        // SkuId.ToString(), or has its id appended to ProductSkuIds. The list is
                        // created first if it is null.
                        foreach (var item in adds)
                        {
                            string reason;
                            if (errorPro.TryGetValue(item.SkuId.ToString(), out reason))
                            {
                                item.ErrorMessage = reason;
                            }
                            else
                            {
                                if (info.ProductSkuIds == null)
                                {
                                    info.ProductSkuIds = new List<long>();
                                }
                                info.ProductSkuIds.Add(item.SkuId);
                            }
                        }
                        // Each product gets a summary counting its SKUs that now carry an error,
                        // e.g. two failed SKUs give "有2个规格上传失败".
                        foreach (var item in info.Products)
                        {
                            var edSkus = item.ProductSkus.Where(s => !string.IsNullOrWhiteSpace(s.ErrorMessage));
                            if (edSkus.IsEmptyAndGreaterThanZero())
                            {
                                item.ErrorMessage = string.Format("有{0}个规格上传失败", edSkus.Count());
                            }
                        }
                        // Raised after the messages are set, so the caller can show the marked
                        // products. AddDiscount and UpdateDiscount pass it on to their own
                        // callers.
                        throw new Exception("有产品上传失败，请检查错误的错误！");
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// 添加折扣产品，当超过50个进行分批添加
        /// </summary>
        /// <param name="id"></param>
        /// <param name="skus"></param>
        /// <param name="errorPro"></param>
        /// <returns></returns>
        private bool addDiscountItem(long id, List<FlexiComboProductSku>skus,out Dictionary<string,string>errorPro)
        {
            // errorPro is assigned at the start, even when no batch fails.
            errorPro = new Dictionary<string, string>();
            Dictionary<string, string> errorData = new Dictionary<string, string>();
            int max = 50;
            bool isok = true;
            // More than max SKUs are split into batches. E.g. 120 SKUs are sent as 50, 50 and 20:
            // index goes 50, 100, 150, and the loop stops once it reaches the count. 50 or fewer
            // SKUs go in a single call.
            if (skus.Count() > max)
            {
                int index = 0;
                int page = 0;
                while (index < skus.Count())
                {
                    index = (page + 1) * max;
                    var datas = skus.Skip(page * max).Take(max).ToList();
                    page++;
                    // Each batch's error map is merged into errorPro. isok holds the result of the
                    // latest call, so the method returns the result of the last batch.
                    isok = this._marketingAPI.AddFlexiComboProducts(this.CurrentShop, id, datas.Select(s => s.SkuId).ToList(),out errorData);
                    if (errorData.Any())
                    {
                        errorPro.AddRange(errorData);
                    }
                }
            }
            else
            {
                isok = this._marketingAPI.AddFlexiComboProducts(this.CurrentShop, id, skus.Select(s => s.SkuId).ToList(), out errorData);
                if (errorData.Any())
                {
                    errorPro.AddRange(errorData);
                }
            }
            return isok;
        }

        /// <summary>
        /// 新建折扣
        /// </summary>
        /// <param name="info"></param>
        /// <returns></returns>
        public bool AddDiscount(FlexiComboInfo info)
        {
            // The SKU sync runs only after the discount is created and only when it applies to
            // product SKUs. If CreateFlexiCombo returns false, the method returns false without
            // touching any products.
            if (this._marketingAPI.CreateFlexiCombo(this.CurrentShop, info))
            {
                if (info.Apply == ApplyType.ProductSkus && info.Products.IsEmptyAndGreaterThanZero())
                {
                    return this.AddAndDelPro(info);
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// 激活
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public bool ActivateFlexiCombo(long id)
        {
            // Activation and deactivation act by id on the current shop and return the API's
            // result unchanged.
            return this._marketingAPI.ActivateFlexiCombo(this.CurrentShop, id);
        }

        /// <summary>
        /// 结束
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public bool DeactivateFlexiCombo(long id)
        {
            return this._marketingAPI.DeactivateFlexiCombo(this.CurrentShop, id);
        }

        /// <summary>
        /// 更新
        /// </summary>
        /// <param name="info"></param>
        /// <returns></returns>
        public bool UpdateDiscount(FlexiComboInfo info)
        {
            // Same order as AddDiscount: the discount is updated first, and its SKUs are synced
            // only when it applies to product SKUs.
            if (this._marketingAPI.UpdateFlexiCombo(this.CurrentShop, info))
            {
                if (info.Apply == ApplyType.ProductSkus && info.Products.IsEmptyAndGreaterThanZero())
                {
                    return this.AddAndDelPro(info);
                }
                return true;
            }
            return false;
        }
    }
}
