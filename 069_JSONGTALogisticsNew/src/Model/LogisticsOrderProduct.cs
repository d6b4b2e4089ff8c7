/*
 * Holds one declared product line of a logistics order: its descriptions, count, unit, declared
 * unit and total amounts, weight in kilograms and special-goods flags. Each property with a
 * backing field raises PropertyChanged when a different value is assigned. LogisticsOrderInfo
 * subscribes to these notifications to refresh its weight, count and amount totals. Setting
 * ProductDeclareTotalAmount derives ProductDeclareAmount from ProductNum, so the count has to be
 * set first. IDataErrorInfo reports no per-column errors, and Error returns this.GetError().
 */
using JSON.GTA.API.Contract;
using System;
using System.ComponentModel;

namespace JSON.GTA.LogisticsNew.Model
{
    public class LogisticsOrderProduct : INotifyPropertyChanged, IDataErrorInfo
    {
        /// <summary>
        /// 产品Id
        /// </summary>
        public long ProductId { get; set; }

        /// <summary>
        /// Nullable, so a product line may have no ChildId; nothing in this class reads it.
        /// </summary>
        public long? ChildId { get; set; }
        /// <summary>
        /// 是否是当前订单，批量操作时使用
        /// </summary>
        public bool IsCurrentOrder { get; set; }

        /// <summary>
        /// 产品所属单号
        /// </summary>
        public string OwerOrder { get; set; }

        /// <summary>
        /// 发生修改,通知
        /// </summary>
        [NonSerialized]
        private PropertyChangedEventHandler _propertyChanged;

        /// <summary>
        /// 属性变更事件
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged
        {
            // Handlers are kept in _propertyChanged. LogisticsOrderInfo attaches
            // Item_PropertyChanged here for the products present when it receives the collection.
            add { _propertyChanged += value; }
            remove { _propertyChanged -= value; }
        }

        private string _categoryCnDesc;
        /// <summary>
        /// 中文描述
        /// </summary>
        public string CategoryCnDesc
        {
            get
            {
                return _categoryCnDesc;
            }
            set
            {
                // String properties compare with ==, which for strings is by value, so assigning
                // an equal string raises nothing.
                if (_categoryCnDesc != value)
                {
                    _categoryCnDesc = value;
                    OnPropertyChanged("CategoryCnDesc");
                }
            }
        }

        private string _imageUrl;

        /// <summary>
        /// 图片链接地址
        /// </summary>
        public string ImageUrl
        {
            get
            {
                return _imageUrl;
            }
            set
            {
                if (_imageUrl != value)
                {
                    _imageUrl = value;
                    OnPropertyChanged("ImageUrl");
                }
            }
        }

        private string _categoryEnDesc;
        /// <summary>
        /// 英文描述
        /// </summary>
        public string CategoryEnDesc
        {
            get
            {
                return _categoryEnDesc;
            }
            set
            {
                if (_categoryEnDesc != value)
                {
                    _categoryEnDesc = value;
                    OnPropertyChanged("CategoryEnDesc");
                }
            }
        }

        private int _productNum;
        /// <summary>
        /// 产品数量
        /// </summary>
        public int ProductNum
        {
            get
            {
                return _productNum;
            }
            set
            {
                // Changing the count raises only ProductNum, and ProductDeclareAmount is not
                // re-derived. For example, a total of 25 with a count of 4 gives 6.25; changing
                // the count to 5 afterwards leaves 6.25 until a different total is set. The owning
                // order still refreshes its count total from this notification.
                if (_productNum != value)
                {
                    _productNum = value;
                    OnPropertyChanged("ProductNum");
                }
            }
        }

        private string _uint;
        /// <summary>
        /// 单位  
        /// </summary>
        public string Uint
        {
            get
            {
                return _uint;
            }
            set
            {
                if (_uint != value)
                {
                    _uint = value;
                    OnPropertyChanged("Uint");
                }
            }
        }

        private string _title;
        /// <summary>
        /// 品名标题
        /// </summary>
        public string Title
        {
            get
            {
                return _title;
            }
            set
            {
                if (_title != value)
                {
                    _title = value;
                    OnPropertyChanged("Title");
                }
            }
        }

        private string _properties;
        /// <summary>
        /// 属性值
        /// </summary>
        public string Properties
        {
            get
            {
                return _properties;
            }
            set
            {
                if (_properties != value)
                {
                    _properties = value;
                    OnPropertyChanged("Properties");
                }
            }
        }

        private string _linkUrl;

        /// <summary>
        /// 网址
        /// </summary>
        public string LinkUrl
        {
            get
            {
                return _linkUrl;
            }
            set
            {
                if (_linkUrl != value)
                {
                    _linkUrl = value;
                    OnPropertyChanged("LinkUrl");
                }
            }
        }

        private double _productDeclareAmount;

        /// <summary>
        /// 申报金额
        /// </summary>
        public double ProductDeclareAmount
        {
            get
            {
                return _productDeclareAmount;
            }
            set
            {
                // Can also be set directly; nothing here recomputes the total from it.
                if (_productDeclareAmount != value)
                {
                    _productDeclareAmount = value;
                    OnPropertyChanged("ProductDeclareAmount");
                }
            }
        }

        private double _productDeclareTotalAmount;

        /// <summary>
        /// 申报总金额
        /// </summary>
        public double ProductDeclareTotalAmount
        {
            get
            {
                return _productDeclareTotalAmount;
            }
            set
            {
                // The work below only runs on a change, so assigning the same total again does not
                // re-derive the unit price after ProductNum has changed; a different value is
                // needed.
                if (_productDeclareTotalAmount != value)
                {
                    _productDeclareTotalAmount = value;
                    // Setting the total also derives the unit price from ProductNum, so ProductNum
                    // must be set first. For example, 25 over 4 gives 6.25. A ProductNum of 0
                    // leaves the unit price at 0.
                    this.ProductDeclareAmount = ProductNum != 0 ? Math.Round((_productDeclareTotalAmount / ProductNum), 2) : 0d;
                    // ProductDeclareAmount is announced before ProductDeclareTotalAmount, so
                    // listeners see the unit price change first.
                    OnPropertyChanged("ProductDeclareTotalAmount");
                }
            }
        }


        private double _productWeight;

        /// <summary>
        /// 重量  KG
        /// </summary>
        public double ProductWeight
        {
            get
            {
                return _productWeight;
            }
            set
            {
                if (_productWeight != value)
                {
                    // NaN never equals the stored value, so a NaN always passes the check above,
                    // is stored as 0 and raises ProductWeight even when the weight was already 0.
                    // Keeping NaN out stops it from spreading into the order's summed weight,
                    // which multiplies weight by count.
                    if (Double.IsNaN(value))
                    {
                        _productWeight = 0d;
                    }
                    else
                    {
                        _productWeight = value;
                    }
                    OnPropertyChanged("ProductWeight");
                }
            }
        }
        private bool _isContainsBattery;
        /// <summary>
        /// 是否含电池
        /// </summary>
        public bool IsContainsBattery
        {
            get
            {
                return _isContainsBattery;
            }
            set
            {
                // The goods flags from here on are independent booleans; no setter in this class
                // changes one flag from another.
                if (_isContainsBattery != value)
                {
                    _isContainsBattery = value;
                    OnPropertyChanged("IsContainsBattery");
                }
            }
        }


        private bool _isBreakable;

        /// <summary>
        /// 是否易碎品
        /// </summary>
        public bool IsBreakable
        {
            get
            {
                return _isBreakable;
            }
            set
            {
                if (_isBreakable != value)
                {
                    _isBreakable = value;
                    OnPropertyChanged("IsBreakable");
                }
            }
        }

        private bool _containsSpecialGoods;

        /// <summary>
        /// 包裹含特货
        /// </summary>
        public bool ContainsSpecialGoods
        {
            get
            {
                return _containsSpecialGoods;
            }
            set
            {
                if (_containsSpecialGoods != value)
                {
                    _containsSpecialGoods = value;
                    OnPropertyChanged("ContainsSpecialGoods");
                }
            }
        }

        private bool _isAneroidMarkup;
        /// <summary>
        /// 是否为气压商品
        /// </summary>
        public bool IsAneroidMarkup
        {
            get
            {
                return _isAneroidMarkup;
            }
            set
            {
                if (_isAneroidMarkup != value)
                {
                    _isAneroidMarkup = value;
                    OnPropertyChanged("IsAneroidMarkup");
                }
            }
        }
        private bool _isOnlyBattery;
        /// <summary>
        /// 只带电池
        /// </summary>
        public bool IsOnlyBattery
        {
            get
            {
                return _isOnlyBattery;
            }
            set
            {
                if (_isOnlyBattery != value)
                {
                    _isOnlyBattery = value;
                    OnPropertyChanged("IsOnlyBattery");
                }
            }
        }

        private bool _isPowder;

        /// <summary>
        /// 粉末
        /// </summary>
        public bool IsPowder
        {
            get
            {
                return _isPowder;
            }
            set
            {
                if (_isPowder != value)
                {
                    _isPowder = value;
                    OnPropertyChanged("IsPowder");
                }
            }
        }
        private bool _isLiquid;
        /// <summary>
        /// 液体
        /// </summary>
        public bool IsLiquid
        {
            get
            {
                return _isLiquid;
            }
            set
            {
                if (_isLiquid != value)
                {
                    _isLiquid = value;
                    OnPropertyChanged("IsLiquid");
                }
            }
        }

        #region 产品拓展属性


        private string _hsCode;

        /// <summary>
        /// Stored and announced like the other text fields; nothing here checks its format.
        /// </summary>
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
                    OnPropertyChanged("HsCode");
                }
            }
        }
        private string _storeCode;
        /// <summary>
        /// 产品平台链接
        /// </summary>
        public string StoreCode
        {
            get
            {
                return _storeCode;
            }
            set
            {
                if (_storeCode != value)
                {
                    _storeCode = value;
                    OnPropertyChanged("StoreCode");
                }
            }
        }


        private string _remark;

        /// <summary>
        /// 产品备注
        /// </summary>
        public string Remark
        {
            get
            {
                return _remark;
            }
            set
            {
                if (_remark != value)
                {
                    _remark = value;
                    OnPropertyChanged("Remark");
                }
            }
        }
        #endregion
        #region 错误提示提示绑定
        public string Error
        {
            get
            {
                // Returns this.GetError(); the indexer below adds no column-level messages.
                return this.GetError();
            }
        }
        public string this[string columnName]
        {
            get
            {
                // Every column name gets an empty string, so bindings never show a per-field error
                // for a product.
                return string.Empty;
            }
        }
        #endregion

        /// <summary>
        /// 触发属性通知
        /// </summary>
        /// <param name="propertyName"></param>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            // Virtual so a subclass can change how notifications are raised. Handlers run
            // synchronously on the thread that set the property, and nothing is raised while no
            // handler is attached.
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        
    }
}
