/*
 * Drives the window that edits the product list of one flexi combo discount. The constructor
 * renders the discount's criteria into DisplayText. It then hands SetProduct to
 * ThreadProxy.Execute, which rebuilds Discount.Products from the discount's stored SKU ids and the
 * shop's product and SKU lists, and IsWait and WaitMessage stay set until the callback runs.
 * DeleteProduct and DeleteNullProduct remove products from Discount.Products and call
 * MarketingBLL.DeletePro for SKUs of a saved discount. Upload passes the whole Discount to
 * AddAndDelPro.
 */
namespace JSON.GTA.Lazada.Views
{
    using JSON.GTA.ControlLibrary;
    using JSON.GTA.Lazada.BLL;
    using JSON.GTA.Lazada.Entity;
    using JSON.GTA.Lazada.Entity.Marketing;
    using JSON.GTA.Utilities;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Linq;

    public class EditDiscountProductViewModel : INotifyPropertyChanged
    {
        [NonSerialized]
        private PropertyChangedEventHandler _propertyChanged;
        private MarketingBLL _marketingBLL;
        private SelectProductBLL _selectProductBLL;
        private string _displayText;
        private bool _isWait;
        private SearchType _selectSearchType;
        private string _waitMessage;

        public event PropertyChangedEventHandler PropertyChanged
        {
            add
            {
                this._propertyChanged += value;
            }
            remove
            {
                this._propertyChanged -= value;
            }
        }

        public EditDiscountProductViewModel(MarketingBLL marketingBLL, FlexiComboInfo info, bool isLock)
        {
            this.IsLock = isLock;
            // The SelectProductBLL is created for the MarketingBLL's CurrentShop, so the product
            // and SKU lists that SetProduct searches belong to that shop.
            this._selectProductBLL = SelectProductBLL.CreateInstance(marketingBLL.CurrentShop);
            this._marketingBLL = marketingBLL;
            this.Discount = info;
            // The MarketingBLL's currency becomes the unit for cash amounts, and DisplayText is
            // built before loading starts.
            this.setDetail(info, marketingBLL.Currency);
            this.IsWait = true;
            this.WaitMessage = "正在加载产品数据，请稍后...";
            // The callback clears the wait state on both success and failure, and it reports an
            // error through a message box instead of throwing.
            ThreadProxy.Execute<FlexiComboInfo, SelectProductBLL>(new Action<FlexiComboInfo, SelectProductBLL>(EditDiscountProductViewModel.SetProduct), this.Discount, this._selectProductBLL, delegate (ThreadProxyCallbackResult result) {
                this.IsWait = false;
                this.WaitMessage = string.Empty;
                if (result.HasError)
                {
                    MessageBoxHelper.ShowMessage(result.Error);
                }
            }, null);
        }

        public void DeleteNullProduct()
        {
            if (this.Discount.Products.IsEmptyAndGreaterThanZero<FlexiComboProduct>())
            {
                // The matching products are copied into an array first, because the loop removes
                // items from the same collection it selects them from.
                foreach (FlexiComboProduct product in (from s in this.Discount.Products
                    where s.ProductId == 0L
                    select s).ToArray<FlexiComboProduct>())
                {
                    // A positive Id marks a saved discount, and only then is DeletePro called,
                    // once per SKU; in either case the product is then removed from the list.
                    if (this.Discount.Id > 0L)
                    {
                        foreach (FlexiComboProductSku sku in product.ProductSkus)
                        {
                            this._marketingBLL.DeletePro(this.Discount.Id, new FlexiComboProductSku[] { sku });
                        }
                    }
                    this.Discount.Products.RemoveForThread<FlexiComboProduct>(product);
                }
            }
        }

        /// <summary>
        /// Removes each given product from Discount.Products. Only SKUs whose ids appear in
        /// Discount.ProductSkuIds are passed to DeletePro, in one call per product; other SKUs are
        /// dropped locally only.
        /// </summary>
        public void DeleteProduct(params FlexiComboProduct[] products)
        {
            foreach (FlexiComboProduct product in products)
            {
                if (this.Discount.ProductSkuIds.IsEmptyAndGreaterThanZero<long>())
                {
                    List<FlexiComboProductSku> list = new List<FlexiComboProductSku>();
                    foreach (FlexiComboProductSku sku in product.ProductSkus)
                    {
                        if (this.Discount.ProductSkuIds.Contains(sku.SkuId))
                        {
                            list.Add(sku);
                        }
                    }
                    // When no SKU matches, the DeletePro call is skipped, but the product is still
                    // removed below.
                    if (list.Any<FlexiComboProductSku>())
                    {
                        this._marketingBLL.DeletePro(this.Discount.Id, list.ToArray());
                    }
                }
                this.Discount.Products.RemoveForThread<FlexiComboProduct>(product);
            }
        }

        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (this._propertyChanged != null)
            {
                this._propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Rebuilds info.Products from info.ProductSkuIds. Each id is looked up by OnlineSkuId in
        /// productBLL.Skus. The first id of a product builds that product through
        /// EditDiscountViewModel.setProduct with every other variant disabled, and later ids of the
        /// same product re-enable their variants. Ids with no match go into one extra product.
        /// Example: ids 11, 12 and 99, where 11 and 12 are variants of product 5 (variants 11, 12,
        /// 13) and 99 is unknown. Product 5 ends with 11 and 12 enabled and 13 disabled, plus one
        /// extra product holding SKU 99.
        /// </summary>
        public static void SetProduct(FlexiComboInfo info, SelectProductBLL productBLL)
        {
            // When the IsEmptyAndGreaterThanZero check on the id list fails, info.Products is left
            // as it was.
            if (info.ProductSkuIds.IsEmptyAndGreaterThanZero<long>())
            {
                List<FlexiComboProduct> infoProducts = new List<FlexiComboProduct>();
                List<FlexiComboProductSku> unmatchedSkus = new List<FlexiComboProductSku>();
                foreach (long productSkuId in info.ProductSkuIds)
                {
                    LazadaSkuPrice sku = productBLL.Skus.FirstOrDefault<LazadaSkuPrice>(s => s.OnlineSkuId == productSkuId);
                    if (sku != null)
                    {
                        FlexiComboProduct product = infoProducts.FirstOrDefault<FlexiComboProduct>(s => (s.ProductId == sku.ProductId));
                        if (product == null)
                        {
                            product = EditDiscountViewModel.setProduct(productBLL.Products.FirstOrDefault<LazadaProduct>(s => (s.ProductId == sku.ProductId)));
                            foreach (FlexiComboProductSku variantSku in product.ProductSkus)
                            {
                                if (variantSku.SkuId != productSkuId)
                                {
                                    variantSku.IsEnable = false;
                                }
                            }
                            infoProducts.Add(product);
                        }
                        else
                        {
                            foreach (FlexiComboProductSku variantSku in product.ProductSkus)
                            {
                                // Only the first variant with this id is enabled.
                                if (variantSku.SkuId == productSkuId)
                                {
                                    variantSku.IsEnable = true;
                                    break;
                                }
                            }
                        }
                    }
                    else
                    {
                        // The placeholder keeps only the id, so the stored SKU still appears in
                        // the list even though the shop's data has no matching SKU.
                        unmatchedSkus.Add(new FlexiComboProductSku {
                            SkuId = productSkuId
                        });
                    }
                }
                if (unmatchedSkus.IsEmptyAndGreaterThanZero<FlexiComboProductSku>())
                {
                    infoProducts.Add(new FlexiComboProduct { ProductSkus = new ObservableCollection<FlexiComboProductSku>(unmatchedSkus) });
                }
                // If the current list fails the check, it is replaced outright. Otherwise only
                // products whose ProductId is not already listed are added, so products already
                // present keep their SKU state.
                if (!info.Products.IsEmptyAndGreaterThanZero<FlexiComboProduct>())
                {
                    info.Products = new ObservableCollection<FlexiComboProduct>(infoProducts);
                }
                else
                {
                    foreach (FlexiComboProduct product in infoProducts)
                    {
                        if (!info.Products.Contains<FlexiComboProduct>(s => (s.ProductId == product.ProductId)))
                        {
                            info.Products.AddForThread<FlexiComboProduct>(product);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Builds DisplayText as an HTML-styled summary with one line per criteria entry, in list
        /// order. The threshold is shown in the currency, or in a piece unit when CriteriaType is
        /// Quantity, and the benefit text depends on DiscountType. Example: CashDiscount with
        /// currency "MYR", threshold 100 and discount 10 fills the format with "100MYR" and
        /// "10MYR". A DiscountType not handled in the switch leaves only the heading.
        /// </summary>
        private void setDetail(FlexiComboInfo info, string currency)
        {
            this.DisplayText = "<b>活动详情：</b>";
            string thresholdUnit = currency;
            if (info.CriteriaType == CriteriaType.Quantity)
            {
                thresholdUnit = "件";
            }
            // {0} receives the threshold with its unit and {1} receives the benefit text.
            string format = "<b>单笔订单满<font color='Red'>{0}</font>，优惠<font color='Red'>{1}</font>;</b>";
            FlexiComboType discountType = info.DiscountType;
            switch (discountType)
            {
                case FlexiComboType.CashDiscount:
                    foreach (CriteriaInfo criteria in info.Criterias)
                    {
                        this.DisplayText = this.DisplayText + string.Format(format, criteria.CriteriaValue + thresholdUnit, criteria.DiscountValue + currency);
                    }
                    break;

                // Percentage values get a "%" suffix instead of the currency.
                case FlexiComboType.PercentageDiscount:
                    foreach (CriteriaInfo criteria in info.Criterias)
                    {
                        this.DisplayText = this.DisplayText + string.Format(format, criteria.CriteriaValue + thresholdUnit, criteria.DiscountValue + "%");
                    }
                    break;

                // Gift and sample types ignore DiscountValue and show a fixed word as the benefit.
                case FlexiComboType.FreeGifts:
                    foreach (CriteriaInfo criteria in info.Criterias)
                    {
                        this.DisplayText = this.DisplayText + string.Format(format, criteria.CriteriaValue + thresholdUnit, "赠品");
                    }
                    break;

                case FlexiComboType.FreeSample:
                    foreach (CriteriaInfo criteria in info.Criterias)
                    {
                        this.DisplayText = this.DisplayText + string.Format(format, criteria.CriteriaValue + thresholdUnit, "样品");
                    }
                    break;

                // Combined types join the percentage or cash amount to the gift or sample word
                // with "+".
                case FlexiComboType.PercentageAndSample:
                    foreach (CriteriaInfo criteria in info.Criterias)
                    {
                        this.DisplayText = this.DisplayText + string.Format(format, criteria.CriteriaValue + thresholdUnit, criteria.DiscountValue + "%+样品");
                    }
                    break;

                case FlexiComboType.CashAndGift:
                    foreach (CriteriaInfo criteria in info.Criterias)
                    {
                        this.DisplayText = this.DisplayText + string.Format(format, criteria.CriteriaValue + thresholdUnit, criteria.DiscountValue + currency + "+赠品");
                    }
                    break;

                case FlexiComboType.PercentageAndGift:
                    foreach (CriteriaInfo criteria in info.Criterias)
                    {
                        this.DisplayText = this.DisplayText + string.Format(format, criteria.CriteriaValue + thresholdUnit, criteria.DiscountValue + "%+赠品");
                    }
                    break;

                case FlexiComboType.CashAndSample:
                    foreach (CriteriaInfo criteria in info.Criterias)
                    {
                        this.DisplayText = this.DisplayText + string.Format(format, criteria.CriteriaValue + thresholdUnit, criteria.DiscountValue + currency + "+样品");
                    }
                    break;
            }
        }

        /// <summary>
        /// Sends the whole Discount, including its rebuilt product list, and returns the result of
        /// AddAndDelPro unchanged.
        /// </summary>
        public bool Upload()
        {
            return this._marketingBLL.AddAndDelPro(this.Discount);
        }

        public string DisplayText
        {
            get
            {
                return this._displayText;
            }
            set
            {
                // Setters in this class compare values first, so assigning the same value raises
                // no PropertyChanged.
                if (this._displayText != value)
                {
                    this._displayText = value;
                    this.OnPropertyChanged("DisplayText");
                }
            }
        }

        /// <summary>
        /// This is the same object passed to the constructor, so SetProduct and the delete methods
        /// change the caller's FlexiComboInfo directly.
        /// </summary>
        public FlexiComboInfo Discount { get; private set; }

        /// <summary>
        /// Set once from the constructor and exposed read-only; nothing in this class checks it.
        /// </summary>
        public bool IsLock { get; private set; }

        public bool IsWait
        {
            get
            {
                return this._isWait;
            }
            set
            {
                if (this._isWait != value)
                {
                    this._isWait = value;
                    this.OnPropertyChanged("IsWait");
                }
            }
        }

        public SearchType SelectSearchType
        {
            get
            {
                return this._selectSearchType;
            }
            set
            {
                if (this._selectSearchType != value)
                {
                    this._selectSearchType = value;
                    this.OnPropertyChanged("SelectSearchType");
                }
            }
        }

        public string WaitMessage
        {
            get
            {
                return this._waitMessage;
            }
            set
            {
                if (this._waitMessage != value)
                {
                    this._waitMessage = value;
                    this.OnPropertyChanged("WaitMessage");
                }
            }
        }
    }
}
