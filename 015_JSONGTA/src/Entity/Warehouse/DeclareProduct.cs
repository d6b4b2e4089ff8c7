/*
 * Holds one declared product line: its quantity, declared value, weight, descriptions, customs and
 * store codes, and cargo flags such as battery or breakable. A bound view can track and check it.
 * Each property setter stores a value only when it differs from the current one, then raises
 * PropertyChanged through the hand-written event accessors. Validation runs on demand: the column
 * indexer checks one property against its range, and Error gathers the results for five columns.
 * Two static helpers turn an array of these objects into a JSON string and back through
 * SerializeHelper, with null standing for an empty or blank side.
 */
using System;
using System.ComponentModel;
using System.Runtime.Serialization;

using JSON.GTA.Utilities;
using System.Linq;

namespace JSON.GTA.Entity.Warehouse
{
    /// <summary>
    /// With DataContract, only members marked DataMember are part of the data contract, so unmarked
    /// members such as ImageUrl, OldProductId and ContainsSpecialGoods are not carried by a
    /// data-contract serializer.
    /// </summary>
    [DataContract]
    public class DeclareProduct : INotifyPropertyChanged, IDataErrorInfo
    {
        #region Construction Methods

        /// <summary>
        /// Sets the two auto-properties directly; they have no notifying setters, so no
        /// PropertyChanged event fires here.
        /// </summary>
        public DeclareProduct(long  productId, bool isCurrentOrder)
        {
            ProductId = productId;
            IsCurrentOrder = isCurrentOrder;
        }

        /// <summary>
        /// Leaves every member at its default, so a fresh object fails validation: ProductNum 0 is
        /// below 1 and ProductWeight 0 is below 0.001.
        /// </summary>
        public DeclareProduct()
        {
        }

        #endregion Construction Methods

        #region Fields

        /// <summary>
        /// Has no DataMember, so the old number only lives in memory and is not part of the data
        /// contract.
        /// </summary>
        private long _oldProductId;

        /// <summary>
        /// The marker sits on the private backing field, so under the data contract the value is
        /// read and written through this field and bypasses the property setter and its
        /// notification.
        /// </summary>
        [DataMember]
        private string _categoryCnDesc;

        /// <summary>
        /// Has no DataMember, so the image link is not part of the data contract.
        /// </summary>
        private string _imageUrl;

        [DataMember]
        private string _categoryEnDesc;

        [DataMember]
        private int _productNum;

        private double _productDeclareAmount;

        private double _productWeight;

        private bool _isContainsBattery;

        private bool _isBreakable;

        private bool _containsSpecialGoods;

        private bool _isAneroidMarkup;

        private bool _isOnlyBattery;

        private string _hsCode;

        private string _storeCode;

        /// <summary>
        /// NonSerialized can only target a field, which is why the event below uses explicit
        /// accessors over this field; this keeps subscriber lists out of field-based serialization.
        /// </summary>
        [NonSerialized]
        private PropertyChangedEventHandler _propertyChanged;

        #endregion Fields

        #region Properties

        /// <summary>
        /// 产品编号
        /// </summary>
        [DataMember]
        public long  ProductId { get; set; }

        /// <summary>
        /// 旧编号（复制模拟单使用,并发下保留的列）
        /// </summary>
        public long  OldProductId
        {
            get { return _oldProductId; }
            set
            {
                // The same pattern holds in every notifying setter: assigning an equal value
                // changes nothing and raises no event.
                if (value != _oldProductId)
                {
                    _oldProductId = value;
                    OnPropertyChanged("OldProductId");
                }
            }
        }

        /// <summary>
        /// 是否当前订单
        /// </summary>
        [DataMember]
        public bool IsCurrentOrder { get; set; }

        /// <summary>
        /// 子订单编号
        /// </summary>
        [DataMember]
        public long? ChildId { get; set; }

        /// <summary>
        /// 产品中文描述
        /// </summary>
        public string CategoryCnDesc
        {
            get { return _categoryCnDesc; }
            set
            {
                if (_categoryCnDesc != value)
                {
                    _categoryCnDesc = value;
                    OnPropertyChanged("CategoryCnDesc");
                }
            }
        }

        /// <summary>
        /// 图片url
        /// </summary>
        public string ImageUrl
        {
            get { return _imageUrl; }
            set
            {
                if (_imageUrl != value)
                {
                    _imageUrl = value;
                    OnPropertyChanged("ImageUrl");
                }
            }
        }

        /// <summary>
        /// 产品英文描述
        /// </summary>
        public string CategoryEnDesc
        {
            get { return _categoryEnDesc; }
            set
            {
                if (_categoryEnDesc != value)
                {
                    _categoryEnDesc = value;
                    OnPropertyChanged("CategoryEnDesc");
                }
            }
        }

        /// <summary>
        /// 产品数量
        /// </summary>
        [DataMember]
        public int ProductNum
        {
            get { return _productNum; }
            set
            {
                if (_productNum != value)
                {
                    _productNum = value;
                    OnPropertyChanged("ProductNum");
                }
            }
        }

        /// <summary>
        /// 产品申报价值
        /// </summary>
        [DataMember]
        public double ProductDeclareAmount
        {
            get { return _productDeclareAmount; }
            set
            {
                if (_productDeclareAmount != value)
                {
                    _productDeclareAmount = value;
                    OnPropertyChanged("ProductDeclareAmount");
                }
            }
        }

        /// <summary>
        /// 产品申报重量
        /// </summary>
        [DataMember]
        public double ProductWeight
        {
            get { return _productWeight; }
            set
            {
                if (_productWeight != value)
                {
                    // NaN is stored as 0, which then fails the weight check. NaN is unequal even
                    // to itself, so assigning NaN again when the stored weight is already 0 still
                    // passes the comparison above and raises the event again.
                    if (double.IsNaN(value))
                    {
                        _productWeight = 0;
                    }
                    else
                    {
                        _productWeight = value;
                    }
                    OnPropertyChanged("ProductWeight");
                }
            }
        }

        /// <summary>
        /// 是否带电池
        /// </summary>
        [DataMember]
        public bool IsContainsBattery
        {
            get { return _isContainsBattery; }
            set
            {
                if (_isContainsBattery != value)
                {
                    _isContainsBattery = value;
                    OnPropertyChanged("IsContainsBattery");
                }
            }
        }

        /// <summary>
        /// 是否易碎
        /// </summary>
        [DataMember]
        public bool IsBreakable
        {
            get { return _isBreakable; }
            set
            {
                if (_isBreakable != value)
                {
                    _isBreakable = value;
                    OnPropertyChanged("IsBreakable");
                }
            }
        }

        /// <summary>
        /// 是否刀具、液体、粉末、靓丽等特殊货物
        /// </summary>
        public bool ContainsSpecialGoods
        {
            get { return _containsSpecialGoods; }
            set
            {
                if (_containsSpecialGoods != value)
                {
                    _containsSpecialGoods = value;
                    OnPropertyChanged("ContainsSpecialGoods");
                }
            }
        }

        /// <summary>
        /// 是否带磁
        /// </summary>
        [DataMember]
        public bool IsAneroidMarkup
        {
            get { return _isAneroidMarkup; }
            set
            {
                if (_isAneroidMarkup != value)
                {
                    _isAneroidMarkup = value;
                    OnPropertyChanged("IsAneroidMarkup");
                }
            }
        }

        /// <summary>
        /// 是否纯电池
        /// </summary>
        [DataMember]
        public bool IsOnlyBattery
        {
            get { return _isOnlyBattery; }
            set
            {
                if (_isOnlyBattery != value)
                {
                    _isOnlyBattery = value;
                    OnPropertyChanged("IsOnlyBattery");
                }
            }
        }

        /// <summary>
        /// HsCode
        /// </summary>
        [DataMember]
        public string HsCode
        {
            get { return _hsCode; }
            set
            {
                if (_hsCode != value)
                {
                    _hsCode = value;
                    OnPropertyChanged("HsCode");
                }
            }
        }

        /// <summary>
        /// 商品编码
        /// </summary>
        [DataMember]
        public string StoreCode {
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
        #endregion Properties

        #region Methods

        /// <summary>
        /// 序列化
        /// </summary>
        /// <param name="products"></param>
        /// <returns></returns>
        public static string Serialize(DeclareProduct[] products)
        {
            // A null or empty array gives null rather than a JSON empty array.
            if (products == null || products.Length == 0) return null;

            return SerializeHelper.Serialize(products, SerializeType.Json);
        }

        /// <summary>
        /// 反序列化
        /// </summary>
        /// <param name="jsonString"></param>
        /// <returns></returns>
        public static DeclareProduct[] Deserialize(string jsonString)
        {
            // A null, empty or whitespace-only string gives null instead of calling the
            // deserializer.
            if (!string.IsNullOrWhiteSpace(jsonString))
                return SerializeHelper.DeserializeString<DeclareProduct[]>(jsonString, SerializeType.Json);

            return null;
        }

        #endregion Methods

        /// <summary>
        /// Handlers are added to and removed from the non-serialized field, and OnPropertyChanged
        /// invokes that field directly.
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

        /// <summary>
        /// Virtual, so a derived class can add its own handling. Every setter reports its own
        /// property name here.
        /// </summary>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            // With no subscribers the field is null and nothing is raised.
            if (_propertyChanged != null)
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        #region IDataErrorInfo Members

        public string Error
        {
            get
            {
                // Only these five columns are checked; HsCode, StoreCode and the flags have no
                // rules. The array order sets the order of the messages.
                string[] errors = new string[]
                {
                    this["CategoryEnDesc"],
                    this["CategoryCnDesc"],
                    this["ProductNum"],
                    this["ProductDeclareAmount"],
                    this["ProductWeight"]
                };

                // Blank results are dropped, so Error is an empty string when all five checks
                // pass, and failures are joined one per line.
                return string.Join(System.Environment.NewLine, errors.Where(e => !string.IsNullOrWhiteSpace(e)));
            }
        }

        public string this[string columnName]
        {
            get
            {
                // Each case returns the first failing rule for that column; a valid value or a
                // column name with no case falls through to the empty string.
                switch (columnName)
                {
                    case "CategoryEnDesc":
                        // A null, empty or whitespace-only description is caught first, so the
                        // length check below never sees null.
                        if (string.IsNullOrWhiteSpace(CategoryEnDesc))
                        {
                            return RSEntity.WarehouseDeclareProductCategoryEnDescRequired;
                        }

                        // Length counts UTF-16 characters, so 60 is the highest valid count; 61
                        // characters fails.
                        if (CategoryEnDesc.Length > 60)
                        {
                            return RSEntity.WarehouseDeclareProductCategoryEnDescRange;
                        }
                        break;

                    case "CategoryCnDesc":
                        if (string.IsNullOrWhiteSpace(CategoryCnDesc))
                        {
                            return RSEntity.WarehouseDeclareProductCategoryCnDescRequired;
                        }

                        // The Chinese description allows at most 20 characters, a tighter limit
                        // than the 60 for the English one.
                        if (CategoryCnDesc.Length > 20)
                        {
                            return RSEntity.WarehouseDeclareProductCategoryCnDescRange;
                        }
                        break;

                    case "ProductNum":
                        // The valid range is 1 to 999 inclusive: 0 and 1000 fail, while 1 and 999
                        // pass.
                        if (ProductNum < 1 || ProductNum > 999)
                        {
                            return RSEntity.WarehouseDeclareProductProductNumRange;
                        }
                        break;
                    case "ProductDeclareAmount":
                        // The valid range is 0.01 to 10000 inclusive; for example, 0.005 fails and
                        // 10000 passes.
                        if (ProductDeclareAmount < 0.01 || ProductDeclareAmount > 10000)
                        {
                            return RSEntity.WarehouseDeclareProductDeclareAmountRange;
                        }
                        break;
                    case "ProductWeight":
                        // Only a lower bound applies: 0, a negative value or a weight coerced from
                        // NaN fails, and any weight of 0.001 or more passes.
                        if (ProductWeight < 0.001)
                        {
                            // With no format arguments, string.Format returns the literal
                            // unchanged. The message says the declared weight must be greater than
                            // or equal to 0.001.
                            return string.Format("产品申报重量必须大于或者等于0.001");
                        }
                        break;
                }
                return string.Empty;
            }
        }

        #endregion IDataErrorInfo Members
    }
}
