/*
 * Holds one variant row of a discounted product, linked to its owning DiscountItem, with change
 * notification and IDataErrorInfo rules for promotion stock and price. Its values feed the owner's
 * SetInterval ranges when the row sits in the owner's ModeList. Choosing NonPurchase zeroes the
 * promotion count, and the rules apply only while the row is enabled, except the check that the
 * price stays below the original price.
 */
using System;
using System.Linq.Expressions;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace JSON.GTA.Shopee.Entity.Marketing
{
    /// <summary>
    /// 变体
    /// </summary>
    public class DiscountVariant : INotifyPropertyChanged, IDataErrorInfo
    {
        /// <summary>
        /// NonSerialized keeps subscribers out of field serialization of the row.
        /// </summary>
        [NonSerialized]
        private PropertyChangedEventHandler _propertyChanged;
        public event PropertyChangedEventHandler PropertyChanged
        {
            add { _propertyChanged += value; }
            remove { _propertyChanged -= value; }
        }
        /// <summary>
        /// The setters pass literal property names here, so these strings must match the property
        /// names for bindings and validation to refresh.
        /// </summary>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// OwnerItem has a private setter, so only this class can set it, and this constructor is
        /// where it is set.
        /// </summary>
        public DiscountVariant(DiscountItem item)
        {
            this.OwnerItem = item;
        }

        /// <summary>
        /// 所属商品
        /// </summary>
        public DiscountItem OwnerItem { get; private set; }

        /// <summary>
        /// Backing field declared ahead of its property; starts as NonPurchase, so a zero
        /// PromotionStock passes at first.
        /// </summary>
        private StockType _selectStockType = StockType.NonPurchase;

        private double _promotionPrice;
        public double PromotionPrice
        {
            get { return _promotionPrice; }
            set
            {
                if (_promotionPrice != value)
                {
                    _promotionPrice = value;
                    this.OnPropertyChanged("PromotionPrice");
                }
            }
        }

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

        public bool IsNewAdd { get; set; }

        public StockType[] StockTypes
        {
            get
            {
                return new StockType[] { StockType.Purchase, StockType.NonPurchase };
            }
        }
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
                    // Unlike DiscountItem, this reset does not depend on any mode flag.
                    if (value == StockType.NonPurchase)
                    {                    
                            this.PromotionStock = 0;                     
                    }
                }
            }
        }

        private int _promotionStock;
        /// <summary>
        /// 促销数量
        /// </summary>
        public int PromotionStock
        {
            get { return _promotionStock; }
            set
            {
                if (_promotionStock != value)
                {
                    _promotionStock = value;
                    this.OnPropertyChanged("PromotionStock");
                }
            }
        }


        /// <summary>
        /// 商品编码
        /// </summary>
        public string Sku { get; set; }
        /// <summary>
        /// 规格Id
        /// </summary>
        public long ModelId { get; set; }

        /// <summary>
        /// 规格名称
        /// </summary>
        public string ModelName { get; set; }

        /// <summary>
        /// Caps PromotionStock in validation only when IsNewAdd is set.
        /// </summary>
        public int NormalStock { get; set; }

        public double OriginalPrice { get; set; }

        public int OriginalPromotionStock { get; set; }

        public double OriginalPromotionPrice { get; set; }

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
        /// Worked out on each read from the two prices, and empty unless both are above 0.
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

        public string this[string columnName]
        {
            get
            {
                switch (columnName)
                {
                    case "PromotionStock":
                        // All stock rules need IsEnable, so a disabled row reports no stock error;
                        // for an enabled new row with NormalStock 10, a count of 12 fails first.
                        if (IsEnable && IsNewAdd && PromotionStock > NormalStock)
                        {
                            return "促销库存不能超过产品库存！";
                        }
                        else if (IsEnable && PromotionStock < 0)
                        {
                            return "促销库存不能小于0";
                        }
                        else if (IsEnable && SelectStockType == StockType.Purchase && PromotionStock <= 0)
                        {
                            return "库存数量不能设为0";
                        }
                        break;
                    case "PromotionPrice":
                        if (IsEnable && PromotionPrice <= 0)
                        {
                            return "促销价必须大于0";
                        }
                        else if (PromotionPrice >= this.OriginalPrice)
                        {
                            // This check has no IsEnable condition, so even a disabled row with
                            // OriginalPrice 50 and PromotionPrice 50 reports it.
                            return "促销价必须小于原价";
                        }
                        break;
                }
                return string.Empty;
            }
        }
    }
}
