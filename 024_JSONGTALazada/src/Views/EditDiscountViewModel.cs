/*
 * Backs the window that creates, edits or copies a flexi-combo discount. The constructor either
 * builds an empty discount with one tier or loads the full record by Id through
 * ThreadProxy.Execute. A loaded record has its gift SKUs rebuilt from
 * MarketingBLL.SelectProductBLL.Skus, and a copy has its identity and schedule fields cleared;
 * IsWait and WaitMessage are set while the load runs. The product, gift and tier helpers then edit
 * Discount in place, and SetTierEnabled recomputes which tiers may add or delete after each tier
 * change. UploadDiscount sends the result to MarketingBLL, choosing update or add by Id.
 */
using JSON.GTA.Entity;
using JSON.GTA.Lazada.BLL;
using JSON.GTA.Lazada.Entity;
using JSON.GTA.Lazada.Entity.Marketing;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;

namespace JSON.GTA.Lazada.Views
{
    public class EditDiscountViewModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged
        {
            add { _propertyChanged += value; }
            remove { _propertyChanged -= value; }
        }
        [NonSerialized]
        private PropertyChangedEventHandler _propertyChanged;
        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (this._propertyChanged != null)
            {
                this._propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #region Member

        private bool _hasGiftSkus = false;
        private bool _isWait = false;
        private string _waitMessage = null;

        #endregion

        #region Property

        public MarketingBLL MarketingBLL { get; private set; }

        #endregion

        public EditDiscountViewModel(MarketingBLL marketingBLL, FlexiComboInfo info, bool isCopy)
        {
            MarketingBLL = marketingBLL;
            CurrentShop = marketingBLL.CurrentShop;
            Currency = marketingBLL.Currency;
            // With no discount passed in, a blank one starts with a single tier whose flags match
            // what SetTierEnabled gives for one tier: add allowed, delete not.
            if (info == null)
            {
                Discount = new FlexiComboInfo();
                Discount.Criterias = new ObservableCollection<CriteriaInfo>();
                Discount.Criterias.AddForThread(new CriteriaInfo() { IsEnabledAdd = true, IsEnabledDel = false });
            }
            else
            {
                IsWait = true;
                WaitMessage = "正在加载数据，请稍后...";
                // The first delegate fetches the record and sets up its products, and the second
                // receives the outcome and applies it, so Discount is replaced only after a
                // successful load.
                JSON.GTA.Utilities.ThreadProxy.Execute(() =>
                {
                    var discountInfo = MarketingBLL.GetInfoById(info.Id);
                    EditDiscountProductViewModel.SetProduct(discountInfo, SelectProductBLL.CreateInstance(CurrentShop));
                    return discountInfo;
                }, result =>
                {
                    // The wait state is cleared before the error check, so it ends on both
                    // outcomes.
                    IsWait = false;
                    WaitMessage = string.Empty;
                    if (result.HasError)
                    {
                        JSON.GTA.ControlLibrary.MessageBoxHelper.ShowMessage(result.Error.Message);
                    }
                    else
                    {
                        // A null result, or one that is not a FlexiComboInfo, leaves Discount as
                        // it was and skips the rest of the setup.
                        var discountInfo = result.Result as FlexiComboInfo;
                        if (discountInfo != null)
                        {
                            Discount = discountInfo;
                            if (this.Discount.GiftSkus.IsEmptyAndGreaterThanZero())
                            {
                                HasGiftSkus = true;
                                // The loaded list is kept aside and replaced by a fresh
                                // collection, so each gift is re-added in its original order.
                                var giftSkus = Discount.GiftSkus;
                                Discount.GiftSkus = new ObservableCollection<FlexiComboProductSku>();
                                foreach (var giftSku in giftSkus)
                                {
                                    // Matches the gift's SkuId against OnlineSkuId. A match is
                                    // rebuilt from the current SKU price data through
                                    // SetProductSku; otherwise the loaded gift entry is kept
                                    // unchanged.
                                    var skuPrice = MarketingBLL.SelectProductBLL.Skus.FirstOrDefault(s => s.OnlineSkuId == giftSku.SkuId);
                                    if (skuPrice != null)
                                    {
                                        Discount.GiftSkus.AddForThread(SetProductSku(skuPrice));
                                    }
                                    else
                                    {
                                        Discount.GiftSkus.AddForThread(giftSku);
                                    }
                                }
                            }
                            // A copy must be saved as a new discount: Id 0 sends UploadDiscount to
                            // AddDiscount, the name gets a suffix ("Summer" becomes "Summer-1"),
                            // and the product SKU ids and start and end times are cleared.
                            if (isCopy)
                            {
                                Discount.Id = 0;
                                Discount.Name = Discount.Name + "-1";
                                Discount.ProductSkuIds = null;
                                Discount.StartTime = null;
                                Discount.EndTime = null;
                            }
                            // Runs after the copy changes, so the tier flags reflect the loaded
                            // Criterias and Stackable.
                            SetTierEnabled();
                        }
                    }
                }, null);
            }
        }

        #region Property

        public OnlineShop CurrentShop { get; private set; }

        public string Currency { get; private set; }

        public bool HasGiftSkus
        {
            get { return _hasGiftSkus; }
            set
            {
                if (_hasGiftSkus != value)
                {
                    _hasGiftSkus = value;
                    OnPropertyChanged("HasGiftSkus");
                }
            }
        }

        public bool IsWait
        {
            get { return _isWait; }
            set
            {
                if (_isWait != value)
                {
                    _isWait = value;
                    OnPropertyChanged("IsWait");
                }
            }
        }

        public string WaitMessage
        {
            get { return _waitMessage; }
            set
            {
                if (_waitMessage != value)
                {
                    _waitMessage = value;
                    OnPropertyChanged("WaitMessage");
                }
            }
        }

        #endregion

        /// <summary>
        /// Recomputes the add and delete flags of each tier in Discount.Criterias from Stackable,
        /// the tier's position and the total tier count.
        /// </summary>
        public void SetTierEnabled()
        {
            // A stackable discount locks every tier: no tier offers add or delete.
            if (Discount.Stackable)
            {
                foreach (var item in Discount.Criterias)
                {
                    item.IsEnabledDel = false;
                    item.IsEnabledAdd = false;
                }
                return;
            }
            // Flags depend on position and count. With 1 tier, tier 0 may add only. With 2, tier 0
            // gets nothing and tier 1 may add and delete. With 3, tiers 0 and 1 get nothing and
            // tier 2 may delete only. Indexes past 2 are not assigned here.
            var tierCount = Discount.Criterias.Count;
            for (var i = 0; i < tierCount; i++)
            {
                if (i == 0)
                {
                    if (tierCount > 1)
                    {
                        Discount.Criterias[i].IsEnabledAdd = false;
                        Discount.Criterias[i].IsEnabledDel = false;
                    }
                    else
                    {
                        Discount.Criterias[i].IsEnabledAdd = true;
                        Discount.Criterias[i].IsEnabledDel = false;
                    }
                }
                if (i == 1)
                {
                    if (tierCount > 2)
                    {
                        Discount.Criterias[i].IsEnabledAdd = false;
                        Discount.Criterias[i].IsEnabledDel = false;
                    }
                    else
                    {
                        Discount.Criterias[i].IsEnabledAdd = true;
                        Discount.Criterias[i].IsEnabledDel = true;
                    }
                }
                if (i == 2)
                {
                    Discount.Criterias[i].IsEnabledAdd = false;
                    Discount.Criterias[i].IsEnabledDel = true;
                }
            }
        }

        #region Property

        /// <summary>
        /// Only a different reference raises the change notification; edits to members of the
        /// existing object do not go through this setter.
        /// </summary>
        public FlexiComboInfo Discount
        {
            get { return _discount; }
            set
            {
                if (_discount != value)
                {
                    _discount = value;
                    OnPropertyChanged("Discount");
                }
            }
        }
        private FlexiComboInfo _discount;

        #endregion

        #region Function

        /// <summary>
        /// 添加已选的商品
        /// </summary>
        /// <param name="info"></param>
        /// <param name="products"></param>
        public static void AddProduct(FlexiComboInfo info, List<LazadaProduct> products)
        {
            // Products is created on first use, and a product whose ProductId already appears is
            // skipped, so passing the same selection twice adds nothing new. ProductId.Value
            // requires each incoming product to have an id.
            if (info.Products == null)
            {
                info.Products = new ObservableCollection<FlexiComboProduct>();
            }
            foreach (var item in products)
            {
                if (!info.Products.Contains(s => s.ProductId == item.ProductId.Value))
                {
                    var product = setProduct(item);
                    info.Products.AddForThread(product);
                }
            }
        }

        /// <summary>
        /// Builds one FlexiComboProduct plus one child SKU for each entry of SkuPrices, and the
        /// product-level Sku is the seller SKU of the first entry.
        /// </summary>
        public static FlexiComboProduct setProduct(LazadaProduct item)
        {
            var product = new FlexiComboProduct()
            {
                ImageUrl = item.Image,
                Price = item.Price,
                SpecialPrice = item.SpecialPrice,
                ProductId = item.ProductId.Value,
                ProductUrl = item.ProductUrl,
                ProName = item.Subject,
                Stock = item.TotalStock,
                Sku = item.SkuPrices?[0]?.SellerSku,
                ProductSkus = new ObservableCollection<FlexiComboProductSku>()
            };
            // Each child SKU starts enabled and copies price, special price, stock, image and
            // attributes from its SKU price entry, with the product id and name taken from the
            // parent.
            foreach (var sku in item.SkuPrices)
            {
                product.ProductSkus.AddForThread(new FlexiComboProductSku()
                {
                    ImageUrl = sku.Image,
                    IsEnable = true,
                    Price = sku.Price,
                    ProductId = item.ProductId.Value,
                    ProName = item.Subject,
                    Sku = sku.SellerSku,
                    SkuId = sku.OnlineSkuId,
                    SkuName = sku.SkuAttr,
                    SpecialPrice = sku.SpecialPrice,
                    Stock = sku.Quantity
                });
            }
            return product;
        }

        /// <summary>
        /// 添加已选赠品
        /// </summary>
        /// <param name="lazadaSkus"></param>
        public void AddGifts(List<LazadaSkuPrice> lazadaSkus)
        {
            if (Discount.GiftSkus == null)
            {
                Discount.GiftSkus = new ObservableCollection<FlexiComboProductSku>();
            }
            foreach (var item in lazadaSkus)
            {
                // Gifts are capped at six and de-duplicated by SkuId: with five present and three
                // new ones passed, only the first one not already present is added.
                if (Discount.GiftSkus.Count < 6 && !Discount.GiftSkus.Contains(s => s.SkuId == item.OnlineSkuId))
                {
                    var product = SetProductSku(item);
                    Discount.GiftSkus.AddForThread(product);
                }
            }
            // Set even when nothing was added, for example when the list was already full.
            HasGiftSkus = true;
        }


        /// <summary>
        /// 设置子商品信息
        /// </summary>
        /// <param name="item">子商品信息</param>
        /// <returns></returns>
        public FlexiComboProductSku SetProductSku(LazadaSkuPrice item)
        {
            // Maps one SKU price entry to a gift SKU. It is used both for newly chosen gifts and
            // for refreshing loaded gifts in the constructor.
            return new FlexiComboProductSku()
            {
                ImageUrl = item.Image,
                Price = item.Price,
                SkuId = item.OnlineSkuId,
                ProName = item.ProductName,
                Sku = item.SellerSku,
                SkuName = item.SkuAttr,
                Stock = item.Quantity,
                SpecialPrice = item.SpecialPrice,
                ProductId = item.ProductId
            };
        }

        /// <summary>
        /// 添加阶梯
        /// </summary>
        public void AddTier()
        {
            // At most four tiers: a new tier is added only while fewer than four exist, and the
            // flags are then recomputed.
            if (Discount.Criterias.Count < 4)
            {
                Discount.Criterias.AddForThread(new CriteriaInfo());
                SetTierEnabled();
            }
        }

        /// <summary>
        /// 上传折扣
        /// </summary>
        /// <returns></returns>
        public bool UploadDiscount()
        {
            // A positive Id marks a stored discount to update, while zero, as for new or copied
            // discounts, goes to AddDiscount. The BLL call's boolean is returned as is.
            if (Discount.Id > 0)
            {
                return MarketingBLL.UpdateDiscount(Discount);
            }
            return MarketingBLL.AddDiscount(Discount);
        }

        #endregion
    }
}
