/*
 * Holds one product's editable entry in a discount campaign, raising PropertyChanged and answering
 * per-property IDataErrorInfo rules for stock, price and purchase limit. ModeList holds
 * DiscountVariant rows, and SetInterval folds them into Min/Max ranges and a purchase-limit
 * summary text. The two stock-type selectors zero the related count when set to NonPurchase, and
 * HasMode decides whether the item-level stock and price rules and the stock reset apply. The
 * indexer returns the first failing rule's message for a property, or an empty string.
 */
using System;
using System.Linq;
using System.Linq.Expressions;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace JSON.GTA.Shopee.Entity.Marketing
{
    /// <summary>
    /// 产品
    /// </summary>
    public class DiscountItem : INotifyPropertyChanged, IDataErrorInfo
    {
        /// <summary>
        /// Backs the explicit PropertyChanged event, and NonSerialized keeps the delegate list out
        /// of field serialization, so handlers are not written out with the entity.
        /// </summary>
        [NonSerialized]
        private PropertyChangedEventHandler _propertyChanged;
        public event PropertyChangedEventHandler PropertyChanged
        {
            add { _propertyChanged += value; }
            remove { _propertyChanged -= value; }
        }
        /// <summary>
        /// Every notifying setter routes through here with a literal property name, so a renamed
        /// property needs its string updated too or bound views stop refreshing; nothing happens
        /// when no handler is attached.
        /// </summary>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        private long _itemId;
        public long ItemId
        {
            get { return _itemId; }
            set
            {
                // The equality guard means assigning the current value raises no event, and the
                // same pattern repeats in each notifying setter below.
                if (_itemId != value)
                {
                    _itemId = value;
                    this.OnPropertyChanged("ItemId");
                }
            }
        }

        /// <summary>
        /// When true, the item-level stock and price rules in the indexer are skipped and
        /// SelectStockType no longer zeroes PromotionStock.
        /// </summary>
        private bool _hasMode;
        public bool HasMode
        {
            get { return _hasMode; }
            set
            {
                if (_hasMode != value)
                {
                    _hasMode = value;
                    this.OnPropertyChanged("HasMode");
                }
            }
        }

        public string ImageUrl { get; set; }

        /// <summary>
        /// A new two-element array, Purchase then NonPurchase, is built on every read as the fixed
        /// choice list for SelectPurchaseType.
        /// </summary>
        public StockType[] PurchaseTypes
        {
            get
            {
                return new StockType[] { StockType.Purchase, StockType.NonPurchase };
            }
        }

        /// <summary>
        /// Starts as NonPurchase, so a fresh item with PurchaseLimit 0 passes the PurchaseLimit
        /// rule.
        /// </summary>
        private StockType _selectPurchaseType = StockType.NonPurchase;
        public StockType SelectPurchaseType
        {
            get { return _selectPurchaseType; }
            set
            {
                if (_selectPurchaseType != value)
                {
                    _selectPurchaseType = value;
                    this.OnPropertyChanged("SelectPurchaseType");
                    // PurchaseLimit is announced so its rule is re-read under the new type;
                    // switching to Purchase while the limit is 0 shows the
                    // must-be-greater-than-zero message at once.
                    this.OnPropertyChanged("PurchaseLimit");
                    // Leaving purchase limiting clears the count, and if it was already 0 the
                    // PurchaseLimit setter raises nothing more.
                    if (value == StockType.NonPurchase)
                    {
                        this.PurchaseLimit = 0;
                    }
                }
            }
        }

        public StockType[] StockTypes
        {
            get
            {
                return new StockType[] { StockType.Purchase, StockType.NonPurchase };
            }
        }
        /// <summary>
        /// Default NonPurchase; the rule that rejects a zero PromotionStock only applies once this
        /// is Purchase.
        /// </summary>
        private StockType _selectStockType = StockType.NonPurchase;
        public StockType SelectStockType
        {
            get { return _selectStockType; }
            set
            {
                if (_selectStockType != value)
                {
                    _selectStockType = value;
                    this.OnPropertyChanged("SelectStockType");
                    // Announced so the PromotionStock rule, which reads SelectStockType, is
                    // evaluated again.
                    this.OnPropertyChanged("PromotionStock");
                    // The stock is zeroed only when HasMode is false; with HasMode set the
                    // item-level count is kept, and each DiscountVariant zeroes its own count in
                    // its own setter.
                    if (value == StockType.NonPurchase && !this.HasMode)
                    {
                        this.PromotionStock = 0;
                    }
                }
            }
        }

        private int _purchaseLimit;
        /// <summary>
        /// 限购 数量
        /// </summary>
        public int PurchaseLimit
        {
            get { return _purchaseLimit; }
            set
            {
                if (_purchaseLimit != value)
                {
                    _purchaseLimit = value;
                    this.OnPropertyChanged("PurchaseLimit");
                }
            }
        }

        private double _itemPromotionPrice;
        public double PromotionPrice
        {
            get { return _itemPromotionPrice; }
            set
            {
                if (_itemPromotionPrice != value)
                {
                    _itemPromotionPrice = value;
                    this.OnPropertyChanged("PromotionPrice");
                }
            }
        }

        /// <summary>
        /// Stored as an int while the prices are double; SetInterval copies the rows' range of this
        /// value into MinDiscount and MaxDiscount.
        /// </summary>
        private int _discount;
        public int DiscountPrice
        {
            get { return _discount; }
            set
            {
                if (_discount != value)
                {
                    _discount = value;
                    this.OnPropertyChanged("DiscountPrice");
                }
            }
        }

        private int _itemPromotionStock;
        public int PromotionStock
        {
            get { return _itemPromotionStock; }
            set
            {
                if (_itemPromotionStock != value)
                {
                    _itemPromotionStock = value;
                    this.OnPropertyChanged("PromotionStock");
                }
            }
        }

        /// <summary>
        /// Rows read by SetInterval; replacing the collection raises ModeList, but the Min/Max
        /// values change only when SetInterval is called.
        /// </summary>
        private ObservableCollection<DiscountVariant> _modeList;
        public ObservableCollection<DiscountVariant> ModeList
        {
            get { return _modeList; }
            set
            {
                if (_modeList != value)
                {
                    _modeList = value;
                    this.OnPropertyChanged("ModeList");
                }
            }
        }

        private bool _isEnable = true;
        public bool IsEnable
        {
            get { return _isEnable; }
            set
            {
                if (_isEnable != value)
                {
                    _isEnable = value;
                    this.OnPropertyChanged("IsEnable");
                }
            }
        }

        /// <summary>
        /// Gates only the check against NormalStock in the PromotionStock rule.
        /// </summary>
        public bool IsNewAdd { get; set; }

        public string Sku { get; set; }

        public string ItemName { get; set; }

        /// <summary>
        /// Upper bound in the PromotionPrice rule and one of the two inputs to Discount; like the
        /// other auto-properties here it raises no change event.
        /// </summary>
        public double OriginalPrice { get; set; }

        public int OriginalPromotionStock { get; set; }

        public double OriginalPromotionPrice { get; set; }

        public int OriginalLimitStock { get; set; }

        /// <summary>
        /// This and the Min/Max pairs below are filled by SetInterval from ModeList and keep their
        /// last values when SetInterval skips its work.
        /// </summary>
        private int _minDiscount;
        public int MinDiscount
        {
            get { return _minDiscount; }
            set
            {
                if (_minDiscount != value)
                {
                    _minDiscount = value;
                    this.OnPropertyChanged("MinDiscount");
                }
            }
        }
        private int _maxDiscount;
        public int MaxDiscount
        {
            get { return _maxDiscount; }
            set
            {
                if (_maxDiscount != value)
                {
                    _maxDiscount = value;
                    this.OnPropertyChanged("MaxDiscount");
                }
            }
        }
        private int _minPromotionStock;
        public int MinPromotionStock
        {
            get { return _minPromotionStock; }
            set
            {
                if (_minPromotionStock != value)
                {
                    _minPromotionStock = value;
                    this.OnPropertyChanged("MinPromotionStock");
                }
            }
        }
        private int _maxPromotionStock;
        public int MaxPromotionStock
        {
            get { return _maxPromotionStock; }
            set
            {
                if (_maxPromotionStock != value)
                {
                    _maxPromotionStock = value;
                    this.OnPropertyChanged("MaxPromotionStock");
                }
            }
        }
        /// <summary>
        /// Upper bound for PromotionStock in validation when IsNewAdd is set; it has no change
        /// event.
        /// </summary>
        public int NormalStock { get; set; }
        private int _minNormalStock;
        public int MinNormalStock
        {
            get { return _minNormalStock; }
            set
            {
                if (_minNormalStock != value)
                {
                    _minNormalStock = value;
                    this.OnPropertyChanged("MinNormalStock");
                }
            }
        }
        private int _maxNormalStock;
        public int MaxNormalStock
        {
            get { return _maxNormalStock; }
            set
            {
                if (_maxNormalStock != value)
                {
                    _maxNormalStock = value;
                    this.OnPropertyChanged("MaxNormalStock");
                }
            }
        }
        private double _minOriginalPrice;
        public double MinOriginalPrice
        {
            get { return _minOriginalPrice; }
            set
            {
                if (_minOriginalPrice != value)
                {
                    _minOriginalPrice = value;
                    this.OnPropertyChanged("MinOriginalPrice");
                }
            }
        }
        private double _maxOriginalPrice;
        public double MaxOriginalPrice
        {
            get { return _maxOriginalPrice; }
            set
            {
                if (_maxOriginalPrice != value)
                {
                    _maxOriginalPrice = value;
                    this.OnPropertyChanged("MaxOriginalPrice");
                }
            }
        }
        private double _minPromotionPrice;
        public double MinPromotionPrice
        {
            get { return _minPromotionPrice; }
            set
            {
                if (_minPromotionPrice != value)
                {
                    _minPromotionPrice = value;
                    this.OnPropertyChanged("MinPromotionPrice");
                }
            }
        }
        private double _maxPromotionPrice;
        public double MaxPromotionPrice
        {
            get { return _maxPromotionPrice; }
            set
            {
                if (_maxPromotionPrice != value)
                {
                    _maxPromotionPrice = value;
                    this.OnPropertyChanged("MaxPromotionPrice");
                }
            }
        }
        /// <summary>
        /// Two-line summary built by SetInterval from the rows' PromotionStock range.
        /// </summary>
        private string _promotionStockText;
        public string PromotionStockText
        {
            get { return _promotionStockText; }
            set
            {
                if (_promotionStockText != value)
                {
                    _promotionStockText = value;
                    this.OnPropertyChanged("PromotionStockText");
                }
            }
        }

        /// <summary>
        /// Each Min and Max is a separate pass over ModeList, and the summary text is chosen from
        /// the resulting PromotionStock extremes; when the guard call on ModeList returns false
        /// nothing is assigned and earlier values remain.
        /// </summary>
        public void SetInterval()
        {
            if (ModeList.IsEmptyAndGreaterThanZero())
            { 
                MinNormalStock=ModeList.Min(s => s.NormalStock);
                MaxNormalStock = ModeList.Max(s=>s.NormalStock);
                MinOriginalPrice = ModeList.Min(s => s.OriginalPrice);
                MaxOriginalPrice = ModeList.Max(s => s.OriginalPrice);
                MinDiscount = ModeList.Min(s => s.DiscountPrice);
                MaxDiscount = ModeList.Max(s => s.DiscountPrice);
                MinPromotionStock = ModeList.Min(s => s.PromotionStock);
                MaxPromotionStock = ModeList.Max(s => s.PromotionStock);
                MinPromotionPrice =ModeList.Min(s=>s.PromotionPrice);
                MaxPromotionPrice = ModeList.Max(s => s.PromotionPrice);
                // With integer counts, a minimum and maximum of 0 mean every row is 0, which is
                // reported as no purchase limit.
                if (MinPromotionStock == 0 && MaxPromotionStock == 0)
                {
                    PromotionStockText = "不限购";
                }
                else if (MinPromotionStock > 0 && MaxPromotionStock > 0)
                {
                    // Both extremes positive means every row is positive, e.g. rows 3, 5, 8 give
                    // minimum 3 and maximum 8 on separate lines.
                    PromotionStockText = string.Format("最小限购：{0}个{1}最大限购：{2}个", MinPromotionStock, Environment.NewLine,MaxPromotionStock);
                }
                else
                {
                    // Remaining case, e.g. rows 0, 5, 10: min 0 and max 10, so the zeros are
                    // dropped, the smallest nonzero value 5 becomes the minimum and the maximum is
                    // shown as no limit.
                    var totalStock = ModeList.Where(s => s.PromotionStock != 0).Min(m => m.PromotionStock);
                    PromotionStockText = string.Format("最小限购：{0}个{1}最大限购：不限购", totalStock, Environment.NewLine);
                }
            }
        }

        private string _uploadFailMessage;
        public string UploadFailMessage
        {
            get { return _uploadFailMessage; }
            set
            {
                if (_uploadFailMessage != value)
                {
                    _uploadFailMessage = value;
                    this.OnPropertyChanged("UploadFailMessage");
                }
            }
        }
        /// <summary>
        /// Worked out on every read through DiscountInfo.GetDiscount and suffixed with a
        /// percent-discount label; either price at 0 or below gives an empty string.
        /// </summary>
        public string Discount
        {
            get
            {
                if (OriginalPrice > 0 && PromotionPrice > 0)
                {
                    return String.Format("{0}%折扣", DiscountInfo.GetDiscount(PromotionPrice, OriginalPrice));
                }
                return String.Empty;

            }
        }
        public string Error
        {
            get { return this.GetError(); }
        }

        /// <summary>
        /// Returns the first failing message for the named property, and an empty string when its
        /// rules pass or for any other name.
        /// </summary>
        public string this[string columnName]
        {
            get
            {
                switch (columnName)
                {
                    case "PromotionStock":
                        // Checks run in order and the first hit wins, e.g. with IsNewAdd,
                        // NormalStock 10 and PromotionStock 12 the exceeding-stock message comes
                        // before any other.
                        if (!HasMode && IsNewAdd && PromotionStock > NormalStock)
                        {
                            return "促销库存不能超过产品库存！";
                        }
                        else if (!HasMode && PromotionStock < 0)
                        {
                            return "促销库存不能小于0";
                        }
                        else if (!HasMode && this.SelectStockType == StockType.Purchase && PromotionStock <= 0)
                        {
                            // Under Purchase a count of 0 is rejected, while under NonPurchase 0
                            // is accepted.
                            return "库存数量不能设为0";
                        }
                        break;
                    case "PromotionPrice":
                        // The price must be above 0 and below OriginalPrice, e.g. OriginalPrice
                        // 100 rejects 0 and 100 but accepts 99.9; both checks are skipped when
                        // HasMode is set.
                        if (!HasMode && PromotionPrice <= 0)
                        {
                            return "促销价必须大于0";
                        }
                        else if (!HasMode && PromotionPrice >= this.OriginalPrice)
                        {
                            return "促销价必须小于原价";
                        }
                        break;
                    case "PurchaseLimit":
                        // Checked whatever HasMode is: a negative limit always fails, and under
                        // Purchase 0 fails too, so a zero limit is valid only with NonPurchase.
                        if (PurchaseLimit < 0 || (SelectPurchaseType == StockType.Purchase && PurchaseLimit <= 0))
                        {
                            return "限购数量必须大于0";
                        }
                        break;
                }
                return string.Empty;
            }
        }
    }
}
