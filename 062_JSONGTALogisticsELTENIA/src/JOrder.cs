/*
 * Wraps a LogisticsOrder2 as editable, bindable rows for the order window. JOrder copies the
 * receiver, reference and tracking fields into its own properties, and JOrderProduct does the same
 * for each product line. The constructor first merges product lines that share a SKU, then calls
 * Reset to fill the editable fields from Source, so Source stays unchanged while the user edits.
 * Setters store a value, and all except OrderType's raise PropertyChanged, only when the new value
 * differs. Both classes validate through the IDataErrorInfo indexer, and Error joins every
 * non-empty message into one text.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using JSON.GTA.API.Contract;
using JSON.GTA.Logistics.ELTENIA.Entity;

namespace JSON.GTA.Logistics.ELTENIA
{
    /// <summary>
    /// 订单类,从API当前订单，为UI提供绑定所需
    /// </summary>
    public class JOrder : INotifyPropertyChanged, IDataErrorInfo
    {
        /// <summary>
        /// Merged product lines built once by the constructor; this stays null when the source
        /// order has no products.
        /// </summary>
        private ObservableCollection<JOrderProduct> _orderProduct;
        private JType _orderType;
        private ShopType _type;
        private JType _depot;
        private JType _model;
        private JType _postType;
        private bool _isSubmitted;
        private string _referNo;
        private string _trackNum;
        private string _memo;
        /// <summary>
        /// Non-blank text here makes HasErrorMessage true.
        /// </summary>
        private string _errorMessage;
        private string _receiverName;
        private string _receiverAddr;
        private string _receiverCity;
        private string _receiverPostcode;
        private string _receiverProvince;
        private Country2 _receiverCountry;
        private string _receiverPhone;
        private string _receiverSms;
        /// <summary>
        /// Separate collection rebuilt by Reset from _orderProduct. It holds the same JOrderProduct
        /// objects, so editing a row changes both collections, while adding or removing rows here
        /// leaves _orderProduct as it is.
        /// </summary>
        private ObservableCollection<JOrderProduct> _productList;

        /// <summary>
        /// NonSerialized can only mark fields, so the event uses this explicit delegate field with
        /// custom accessors to keep subscribers out of binary serialization.
        /// </summary>
        [NonSerialized]
        private PropertyChangedEventHandler _propertyChanged;

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="order"></param>
        /// <param name="type"></param>
        public JOrder(LogisticsOrder2 order, ShopType type)
        {
            // The order must be non-null because Reset reads from it at the end of construction.
            if (order == null)
                throw new ArgumentNullException("data");

            // Kept as the unedited original; each call to Reset reads from it again.
            Source = order;

            // Set through the property, but no handler can be attached yet, so no notification
            // reaches anyone.
            Type = type;

            // With no products OrderProduct stays null, and Reset then gives ProductList an empty
            // collection.
            if (order.Products != null && order.Products.Count > 0)
            {
                List<JOrderProduct> products = new List<JOrderProduct>();

                foreach (var item in order.Products)
                {
                    JOrderProduct data;
                    // Lines with equal SkuCode merge into the first one seen. For example, A×2,
                    // B×1, A×3 becomes A×5, B×1, in order of first appearance, and the merged row
                    // keeps the names, weight and price of the first A. Matching uses string ==,
                    // so it is case-sensitive and two null SKUs merge as well.
                    if (TryGetValue(products, item.SkuCode, out data))
                    {
                        // Only the wrapper's Quantity grows; the source product items keep their
                        // own quantities.
                        data.Quantity += item.Quantity;
                    }
                    else
                    {
                        products.Add(new JOrderProduct(item));
                    }
                }

                OrderProduct = new ObservableCollection<JOrderProduct>(products);
            }

            // Runs last so that ProductList can be built from the merged OrderProduct.
            Reset();
        }

        /// <summary>
        /// Assigning a different collection raises a notification; additions and removals inside
        /// the collection are reported by the collection itself, not through this property.
        /// </summary>
        public ObservableCollection<JOrderProduct> OrderProduct
        {
            get { return _orderProduct; }
            set
            {
                if (this._orderProduct != value)
                {
                    this._orderProduct = value;

                    OnPropertyChanged("Order");
                }
            }
        }

        public JType OrderType
        {
            get { return _orderType; }
            set
            {
                // This is the only setter in the class that raises no PropertyChanged.
                if (this._orderType != value)
                {
                    this._orderType = value;
                }
            }
        }

        /// <summary>
        /// Linear scan returning the first row whose Sku equals name under string ==, so the merge
        /// above is quadratic in the number of product lines.
        /// </summary>
        private bool TryGetValue(List<JOrderProduct> datas, string name, out JOrderProduct data)
        {
            foreach (var item in datas)
            {
                if (item.Sku == name)
                {
                    data = item;
                    return true;
                }
            }
            data = null;
            return false;
        }

        /// <summary>
        /// 数据源
        /// </summary>
        public LogisticsOrder2 Source { get; private set; }

        /// <summary>
        /// 重置
        /// </summary>
        public void Reset()
        {
            // Overwrites every editable receiver and reference field from Source, so calling it
            // again discards edits to them. Source.Receiver and Source.OldLogistics must be
            // non-null or this throws a NullReferenceException.
            ReceiverName = Source.Receiver.Name;
            ReceiverAddr = Source.Receiver.Street;
            ReceiverCity = Source.Receiver.City;
            ReceiverProvince = Source.Receiver.Province;
            ReceiverCountry = Source.Receiver.Country;
            ReceiverPostcode = Source.Receiver.Postcode;
            // Tel is preferred unless it is blank or at most four characters long. For example,
            // Tel 12345 is kept, while Tel 123 falls back to Mobile, even if Mobile is blank too.
            ReceiverPhone = string.IsNullOrWhiteSpace(Source.Receiver.Tel) || Source.Receiver.Tel.Length <= 4 ? Source.Receiver.Mobile : Source.Receiver.Tel;
            // Mirror of the rule above with Mobile preferred, so when only one number is usable
            // both fields get the same value.
            ReceiverSms = string.IsNullOrWhiteSpace(Source.Receiver.Mobile) || Source.Receiver.Mobile.Length <= 4 ? Source.Receiver.Tel : Source.Receiver.Mobile;
            Memo = Source.Remark;
            // ReferNo starts as the order number and TrackNum as the tracking number already on
            // the order; both stay editable afterwards.
            ReferNo = Source.Number;
            TrackNum = Source.OldLogistics.TrackingNumber;
            // A fresh collection on each call drops rows added or removed in the grid. Product
            // rows are the same objects as in OrderProduct, though, so field edits made to them
            // survive a reset.
            ProductList = OrderProduct == null ? new ObservableCollection<JOrderProduct>() : new ObservableCollection<JOrderProduct>(OrderProduct);
        }

        /// <summary>
        /// 订单来源
        /// </summary>
        public ShopType Type
        {
            get { return _type; }
            set
            {
                if (_type != value)
                {
                    _type = value;

                    OnPropertyChanged("Type");
                }
            }
        }

        /// <summary>
        /// 交运物流公司网点
        /// </summary>
        public JType Depot
        {
            get { return _depot; }
            set
            {
                if (this._depot != value)
                {
                    this._depot = value;

                    OnPropertyChanged("_depot");
                }
            }
        }

        /// <summary>
        /// 物流运输渠道
        /// </summary>
        public JType Model
        {
            get { return _model; }
            set
            {
                if (this._model != value)
                {
                    this._model = value;

                    OnPropertyChanged("Model");
                }
            }
        }

        /// <summary>
        /// 邮件类型
        /// </summary>
        public JType PostType
        {
            get { return _postType; }
            set
            {
                if (this._postType != value)
                {
                    this._postType = value;

                    OnPropertyChanged("PostType");
                }
            }
        }

        /// <summary>
        /// 是否已经提交
        /// </summary>
        public bool IsSubmitted
        {
            get { return _isSubmitted; }
            set
            {
                if (_isSubmitted != value)
                {
                    _isSubmitted = value;

                    OnPropertyChanged("IsSubmitted");
                }
            }
        }

        /// <summary>
        /// 参考号
        /// </summary>
        public string ReferNo
        {
            get { return _referNo; }
            set
            {
                if (_referNo != value)
                {
                    _referNo = value;

                    OnPropertyChanged("ReferNo");
                }
            }
        }

        /// <summary>
        /// 跟踪号
        /// </summary>
        public string TrackNum
        {
            get { return _trackNum; }
            set
            {
                if (_trackNum != value)
                {
                    _trackNum = value;

                    OnPropertyChanged("TrackNum");
                }
            }
        }

        /// <summary>
        /// 备注
        /// </summary>
        public string Memo
        {
            get { return _memo; }
            set
            {
                if (_memo != value)
                {
                    _memo = value;

                    OnPropertyChanged("Memo");
                }
            }
        }


        /// <summary>
        /// 错误信息
        /// </summary>
        public string ErrorMessage
        {
            get { return _errorMessage; }
            set
            {
                // HasErrorMessage is computed from this field and has no setter of its own, so
                // both names are raised here for bindings on either to refresh.
                if (_errorMessage != value)
                {
                    _errorMessage = value;

                    OnPropertyChanged("ErrorMessage");
                    OnPropertyChanged("HasErrorMessage");
                }
            }
        }

        /// <summary>
        /// 是否包含错误，通过此属性可以控制此记录是否启用
        /// </summary>
        public bool HasErrorMessage
        {
            // Text made only of whitespace counts as no error.
            get { return !string.IsNullOrWhiteSpace(ErrorMessage); }
        }

        public String ReceiverName
        {
            get { return _receiverName; }
            set
            {
                // String setters compare by value, so assigning an equal string raises nothing.
                if (this._receiverName != value)
                {
                    this._receiverName = value;

                    OnPropertyChanged("ReceiverName");
                }
            }
        }

        public String ReceiverAddr
        {
            get { return _receiverAddr; }
            set
            {
                if (this._receiverAddr != value)
                {
                    this._receiverAddr = value;

                    OnPropertyChanged("ReceiverAddr");
                }
            }
        }

        public String ReceiverCity
        {
            get { return _receiverCity; }
            set
            {
                if (this._receiverCity != value)
                {
                    this._receiverCity = value;

                    OnPropertyChanged("ReceiverCity");
                }
            }
        }

        public String ReceiverPostcode
        {
            get { return _receiverPostcode; }
            set
            {
                if (this._receiverPostcode != value)
                {
                    this._receiverPostcode = value;

                    OnPropertyChanged("ReceiverPostcode");
                }
            }
        }

        public String ReceiverProvince
        {
            get { return _receiverProvince; }
            set
            {
                if (this._receiverProvince != value)
                {
                    this._receiverProvince = value;

                    OnPropertyChanged("ReceiverProvince");
                }
            }
        }

        public Country2 ReceiverCountry
        {
            get { return _receiverCountry; }
            set
            {
                if (this._receiverCountry != value)
                {
                    this._receiverCountry = value;

                    OnPropertyChanged("ReceiverCountry");
                }
            }
        }

        public String ReceiverPhone
        {
            get { return _receiverPhone; }
            set
            {
                if (this._receiverPhone != value)
                {
                    this._receiverPhone = value;

                    OnPropertyChanged("ReceiverPhone");
                }
            }
        }

        public String ReceiverSms
        {
            get { return _receiverSms; }
            set
            {
                if (this._receiverSms != value)
                {
                    this._receiverSms = value;

                    OnPropertyChanged("ReceiverSms");
                }
            }
        }

        public ObservableCollection<JOrderProduct> ProductList
        {
            get { return _productList; }
            set
            {
                // Reset assigns a new instance every time, so each reset raises this notification
                // when a handler is attached.
                if (this._productList != value)
                {
                    this._productList = value;

                    OnPropertyChanged("_productList");
                }
            }
        }

        public string Error
        {
            get
            {
                // Collects the indexer's messages in this fixed order and joins the non-blank ones
                // with newlines; when every check passes the result is an empty string. For
                // example, a blank ReceiverName and a null ReceiverCountry give two lines, the
                // name message first.
                return String.Join(Environment.NewLine, new[] { this["Model"], this["Depot"], this["ReferNo"],
                    this["ReceiverName"],
                    this["ReceiverAddr"],
                    this["ReceiverCity"],
                    this["ReceiverPostcode"],
                    this["ReceiverProvince"],
                    this["ReceiverCountry"],
                    this["ReceiverPhone"],
                    this["ReceiverSms"] }.Where(e => !String.IsNullOrWhiteSpace(e)));
            }
        }

        /// <summary>
        /// Called with one property name; each case returns one fixed message when its field is
        /// blank or missing.
        /// </summary>
        public String this[String columnName]
        {
            get
            {
                // Names without a case, including Depot, Memo and TrackNum, fall through to an
                // empty string, which means valid.
                switch (columnName)
                {
                    case "Model":
                        // The ?. operator makes a null Model fail the same way as a blank Value.
                        if (String.IsNullOrWhiteSpace(Model?.Value))
                            return "运输渠道名称不能为空";
                        break;
                    case "ReferNo":
                        if (String.IsNullOrWhiteSpace(ReferNo))
                            return "参考号不能为空";
                        break;
                    case "ReceiverName":
                        if (String.IsNullOrWhiteSpace(ReceiverName))
                            return "接收人姓名不能为空";
                        break;
                    case "ReceiverAddr":
                        if (String.IsNullOrWhiteSpace(ReceiverAddr))
                            return "收件人地址不能为空";
                        break;
                    case "ReceiverCity":
                        if (string.IsNullOrWhiteSpace(ReceiverCity))
                            return "收件城市不能为空";
                        break;
                    case "ReceiverPostcode":
                        if (string.IsNullOrWhiteSpace(ReceiverPostcode))
                            return "收件邮编不能为空";
                        break;
                    case "ReceiverProvince":
                        if (string.IsNullOrWhiteSpace(ReceiverProvince))
                            return "收件省州不能为空";
                        break;
                    case "ReceiverCountry":
                        // Only null is checked, so any Country2 instance passes.
                        if (ReceiverCountry == null)
                            return "收件国家不能为空";
                        break;
                    case "ReceiverPhone":
                        if (string.IsNullOrWhiteSpace(ReceiverPhone))
                            return "收件电话不能为空";
                        break;
                    case "ReceiverSms":
                        if (string.IsNullOrWhiteSpace(ReceiverSms))
                            return "收件手机不能为空";
                        break;
                }
                return string.Empty;
            }
        }

        #region Implementation of INotifyPropertyChanged
        /// <summary>
        /// These accessors add handlers to and remove them from the field above instead of a
        /// compiler-generated one.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged
        {
            add { _propertyChanged += value; }
            remove { _propertyChanged -= value; }
        }
        /// <summary>
        /// 通知属性更改
        /// </summary>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            // Raises on the calling thread; nothing happens when no handler is subscribed.
            if (_propertyChanged != null)
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion
    }

    /// <summary>
    /// 订单产品类,从API当前订单，为UI提供绑定所需
    /// </summary>
    public class JOrderProduct : INotifyPropertyChanged, IDataErrorInfo
    {
        private string _sku;
        private int _quantity;
        private string _prductCnName;
        private string _productEnName;
        private double? _productWeight;
        private double? _productPrice;

        /// <summary>
        /// Explicit delegate field for the same reason as in JOrder: NonSerialized applies only to
        /// fields.
        /// </summary>
        [NonSerialized]
        private PropertyChangedEventHandler _propertyChanged;

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="logisticsProduct"></param>
        public JOrderProduct(LogisticsProduct2 logisticsProduct)
        {
            // Copies each field as it is; merging of equal SKUs happens in JOrder's constructor
            // and checks happen in the indexer. A null argument throws on this first read.
            Sku = logisticsProduct.SkuCode;
            Quantity = logisticsProduct.Quantity;
            ProductCnName = logisticsProduct.TradeNameCn;
            ProductEnName = logisticsProduct.TradeNameEn;
            ProductWeight = logisticsProduct.DeclareWeight;
            ProductPrice = logisticsProduct.DeclareValue;
        }

        /// <summary>
        /// sku
        /// </summary>
        public string Sku
        {
            get { return _sku; }
            set
            {
                // Changing Sku after construction does not re-merge rows, because merging happens
                // only in JOrder's constructor.
                if (_sku != value)
                {
                    _sku = value;
                    OnPropertyChanged("Sku");
                }
            }
        }

        /// <summary>
        /// 数量
        /// </summary>
        public Int32 Quantity
        {
            get { return _quantity; }
            set
            {
                // JOrder's constructor also increments this when lines share a SKU, which goes
                // through this setter.
                if (_quantity != value)
                {
                    _quantity = value;
                    OnPropertyChanged("Quantity");
                }
            }
        }

        /// <summary>
        /// 申报品名
        /// </summary>
        public String ProductCnName
        {
            get { return _prductCnName; }
            set
            {
                if (_prductCnName != value)
                {
                    _prductCnName = value;
                    OnPropertyChanged("ProductCnName");
                }
            }
        }

        /// <summary>
        ///  申报英文名称
        /// </summary>
        public String ProductEnName
        {
            get { return _productEnName; }
            set
            {
                if (_productEnName != value)
                {
                    _productEnName = value;
                    OnPropertyChanged("ProductEnName");
                }
            }
        }

        /// <summary>
        /// 申报重量
        /// </summary>
        public double? ProductWeight
        {
            get { return _productWeight; }
            set
            {
                // Under nullable comparison null equals null but differs from any number, so
                // clearing a value still notifies.
                if (_productWeight != value)
                {
                    _productWeight = value;
                    OnPropertyChanged("ProductWeight");
                }
            }
        }

        /// <summary>
        /// 申报价值
        /// </summary>
        public double? ProductPrice
        {
            get { return _productPrice; }
            set
            {
                if (_productPrice != value)
                {
                    _productPrice = value;
                    OnPropertyChanged("ProductPrice");
                }
            }
        }
        #region Implementation of INotifyPropertyChanged
        public event PropertyChangedEventHandler PropertyChanged
        {
            add { _propertyChanged += value; }
            remove { _propertyChanged -= value; }
        }
        /// <summary>
        /// 通知属性更改
        /// </summary>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (_propertyChanged != null)
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion

        public string Error
        {
            get
            {
                // Same joining rule as JOrder.Error; ProductCnName has no check, so a missing
                // Chinese name never produces a line.
                return string.Join(Environment.NewLine, new[] { this["Sku"], this["Quantity"], this["ProductEnName"], this["ProductWeight"], this["ProductPrice"] }.Where(e => !string.IsNullOrWhiteSpace(e)));
            }
        }

        public String this[String columnName]
        {
            get
            {
                // Unknown names, including ProductCnName, return an empty string.
                switch (columnName)
                {
                    case "Sku":
                        if (String.IsNullOrWhiteSpace(Sku))
                            return "商品编码不能为空!";
                        break;
                    case "Quantity":
                        // Zero and negative counts both fail; 1 passes.
                        if (Quantity <= 0)
                            return "数量不能为空,并且应该大于0!";
                        break;
                    case "ProductEnName":
                        if (String.IsNullOrWhiteSpace(ProductEnName))
                            return "产品英文名不能为空!";
                        break;
                    case "ProductWeight":
                        // Comparing a nullable with 0 is false for null, so a missing weight
                        // passes and only exactly 0 fails; negative values also pass.
                        if (ProductWeight == 0)
                            return "产品重量不能为0!";
                        break;
                    case "ProductPrice":
                        // Same rule for price: null and negative values pass, and only 0 fails.
                        if (ProductPrice == 0)
                            return "产品价格不能为0!";
                        break;
                }
                return string.Empty;
            }
        }
    }
}
