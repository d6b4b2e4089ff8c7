/*
 * An editable, change-notifying declaration line built from a LogisticsProduct2. The constructor
 * copies names, quantity and SKU, multiplies the weight by 1000, and copies weight and declared
 * value only when they are present and positive. HsCode and BoxNo are not filled by the
 * constructor and stay null until set. Each setter notifies only on an actual change.
 */
using System;
using System.ComponentModel;

namespace JSON.GTA.Logistics.YDQQ
{
    public class YwOrderProduct : INotifyPropertyChanged
    {
        /// <summary>
        /// Keeps event subscribers out of binary serialization; the explicit event accessors below
        /// route through this field.
        /// </summary>
        [NonSerialized]
        private PropertyChangedEventHandler _propertyChanged;
        private string _nameCn;

        private string _nameEn;
        private double _weight;
        private double _declareValue;
        private string _hsCode;
        /// <summary>
        /// 订单物品数量
        /// </summary>
        private int _quantity;
        /// <summary>
        /// 商品代码 
        /// </summary>
        private string _sku;
        /// <summary>
        /// 箱子编号
        /// </summary>
        private string _boxNo;

        /// <summary>
        /// Explicit accessors are needed so that the event uses the attributed field above as its
        /// storage.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged
        {
            add
            {
                _propertyChanged += value;
            }
            remove
            {
                _propertyChanged -= value;
            }
        }

        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// A null product fails at the first member access, because no check is made.
        /// </summary>
        public YwOrderProduct(LogisticsProduct2 product)
        {
            NameCn = product.TradeNameCn;
            NameEn = product.TradeNameEn;
            // A missing, zero or negative weight leaves Weight at 0. For example, 0.25 becomes
            // 250.
            if (product.DeclareWeight.HasValue
                && product.DeclareWeight.Value > 0)
            {
                Weight = ((double)product.DeclareWeight.Value) * 1000;
            }
            // The declared value is copied unchanged when positive; otherwise DeclaredValue stays
            // 0.
            if (product.DeclareValue.HasValue
                && product.DeclareValue.Value > 0)
            {
                DeclaredValue = (double)product.DeclareValue.Value;
            }
            Quantity = product.Quantity;
            Sku = product.SkuCode;
        }

        public string NameCn
        {
            get
            {
                return _nameCn;
            }
            set
            {
                if (_nameCn != value)
                {
                    _nameCn = value;
                    this.OnPropertyChanged("NameCn");
                }
            }
        }

        public string NameEn
        {
            get
            {
                return _nameEn;
            }
            set
            {
                if (_nameEn != value)
                {
                    _nameEn = value;
                    this.OnPropertyChanged("NameEn");
                }
            }
        }

        public double Weight
        {
            get
            {
                return _weight;
            }
            set
            {
                // Exact double comparison: only a bitwise-different value raises the notification.
                if (_weight != value)
                {
                    _weight = value;
                    this.OnPropertyChanged("Weight");
                }
            }
        }

        public double DeclaredValue
        {
            get
            {
                return _declareValue;
            }
            set
            {
                if (_declareValue != value)
                {
                    _declareValue = value;
                    this.OnPropertyChanged("DeclaredValue");
                }
            }
        }

        public string HsCode
        {
            get
            {
                return _hsCode;
            }
            set
            {
                if (_hsCode != value)
                {
                    _hsCode = value;
                    this.OnPropertyChanged("HsCode");
                }
            }
        }

        public int Quantity
        {
            get
            {
                return _quantity;
            }
            set
            {
                if (_quantity != value)
                {
                    _quantity = value;
                    this.OnPropertyChanged("Quantity");
                }
            }
        }

        public string Sku
        {
            get
            {
                return _sku;
            }
            set
            {
                if (_sku != value)
                {
                    _sku = value;
                    this.OnPropertyChanged("Sku");
                }
            }
        }

        public string BoxNo
        {
            get
            {
                return _boxNo;
            }
            set
            {
                if (_boxNo != value)
                {
                    _boxNo = value;
                    this.OnPropertyChanged("BoxNo");
                }
            }
        }
    }
}
