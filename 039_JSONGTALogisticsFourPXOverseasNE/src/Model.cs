/*
 * Provides the editable, bindable order model used when submitting orders. FourPXOverseasNEWOrder
 * copies receiver, tracking, remark and product data out of a LogisticsOrder2 into
 * change-notifying properties. It wraps each product in an OrderProduct and validates the result
 * through IDataErrorInfo. Each setter stores a value and raises PropertyChanged only when the
 * value differs, so bound controls refresh once per real edit. FourPXOverseasNEWChannel and
 * FourPXOverseasNEWWareHouse hold a channel choice and a warehouse choice, set through their
 * constructors. Reset can be called again at any time to replace the copied fields with the source
 * order's values.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;

namespace JSON.GTA.Logistics.FourPXOverseasNEW
{
    public class FourPXOverseasNEWOrder : INotifyPropertyChanged, IDataErrorInfo
    {
        /// <summary>
        /// The handler is kept in an explicit field so [NonSerialized] can apply to it. This keeps
        /// subscribers out of any binary serialization of the order; the add and remove accessors
        /// below route through this field.
        /// </summary>
        [NonSerialized]
        private PropertyChangedEventHandler _propertyChanged;

        private string _consignmentType;
        private string _stockQuality;
        private ObservableCollection<OrderProduct> _containProduct;
        private string reference_no;
        private FourPXOverseasNEWChannel shipping_method;
        private string consignee_name;
        private string consignee_company;
        private string consignee_countrycode;
        private string consignee_province;
        private string consignee_city;
        private string consignee_street1;
        private string consignee_street2;
        private string consignee_postcode;
        private string consignee_telephone;
        private string consignee_mobile;
        private string consignee_email;

        public event PropertyChangedEventHandler PropertyChanged
        {
            add { _propertyChanged += value; }
            remove { _propertyChanged -= value; }
        }
        /// <summary>
        /// The name passed must match a property name exactly, or bound controls will not refresh;
        /// nothing is raised when no handler is attached.
        /// </summary>
        protected virtual void OnPropertyChanged(String propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        /// <summary>
        /// Keeps the order this model was built from so Reset can re-read it. It is assigned only
        /// in the constructor.
        /// </summary>
        public LogisticsOrder2 Source { get; private set; }

        /// <summary>
        /// 订单类型 B:B类订单O:寄给海外S:退回处理
        /// </summary>
        public string ConsignmentType
        {
            get { return this._consignmentType; }
            set
            {
                // String != compares text, so assigning equal text raises no notification. Every
                // setter in this file follows the same compare, store, notify pattern.
                if (this._consignmentType != value)
                {
                    this._consignmentType = value;
                    OnPropertyChanged("ConsignmentType");
                }
            }
        }

        /// <summary>
        /// 入库质量 G:良品B:不良品
        /// </summary>
        public string StockQuality
        {
            get { return this._stockQuality; }
            set
            {
                if (this._stockQuality != value)
                {
                    this._stockQuality = value;
                    OnPropertyChanged("StockQuality");
                }
            }
        }
        public ObservableCollection<OrderProduct> ContainProduct
        {
            get
            {
                return this._containProduct;
            }
            set
            {
                // The collection is compared by reference. Assigning a new collection notifies
                // even with identical items, while adding to or removing from the current
                // collection raises only that collection's own CollectionChanged.
                if (this._containProduct != value)
                {
                    this._containProduct = value;
                    OnPropertyChanged("ContainProduct");
                }
            }
        }
        /// <summary>
        /// Copies every field from the order immediately, so Source must already carry Receiver
        /// and OldLogistics.
        /// </summary>
        public FourPXOverseasNEWOrder(LogisticsOrder2 order)
        {
            if (order == null)
            {
                throw new ArgumentNullException("data");
            }
            // Source has to be set before Reset, because Reset reads every value from it.
            Source = order;
            this.Reset();
        }

        /// <summary>
        /// Overwrites the copied fields from Source and raises a notification for each value that
        /// actually changes. Shipping_method, Consignee_company, Consignee_email, DoorNo,
        /// ErrorMessage, IsSubmitted and Warehouse are not touched, so their current values survive
        /// a reset.
        /// </summary>
        public void Reset()
        {
            this.Reference_no = this.Source.Number;
            this.Consignee_name = this.Source.Receiver.Name;
            // A receiver without a country yields a null country code rather than an exception.
            this.Consignee_countrycode = this.Source.Receiver.Country?.Code;
            this.Consignee_province = this.Source.Receiver.Province;
            this.Consignee_city = this.Source.Receiver.City;
            this.Consignee_street1 = this.Source.Receiver.Street1;
            this.Consignee_street2 = this.Source.Receiver.Street2;
            this.Consignee_postcode = this.Source.Receiver.Postcode;
            this.Consignee_telephone = this.Source.Receiver.Tel;
            this.Consignee_mobile = this.Source.Receiver.Mobile;
            this.TrackNum = this.Source.OldLogistics.TrackingNumber;
            this.Remark = this.Source.Remark;
            // When Source has no products (null or empty), ContainProduct keeps whatever it held
            // before, which is null right after construction.
            if (this.Source.Products != null && this.Source.Products.Count() > 0)
            {
                // Each product becomes a new OrderProduct holding its own copies of the values, so
                // edits to those rows do not write back into Source.Products.
                this.ContainProduct = new ObservableCollection<OrderProduct>(this.Source.Products.Select<LogisticsProduct2, OrderProduct>(p => new OrderProduct(p)).ToArray());
            }
            // Reset always ends with these fixed defaults, regardless of the source order, so any
            // user choice for these two fields is discarded.
            this.ConsignmentType = "S";
            this.StockQuality = "G";
        }

        /// <summary>
        /// 客户单号
        /// </summary>
        public string Reference_no
        {
            get { return this.reference_no; }
            set
            {
                if (this.reference_no != value)
                {
                    this.reference_no = value;
                    OnPropertyChanged("Reference_no");
                }
            }
        }
        /// <summary>
        /// 物流方式
        /// </summary>
        public FourPXOverseasNEWChannel Shipping_method
        {
            get { return this.shipping_method; }
            set
            {
                // FourPXOverseasNEWChannel does not override equality, so this is a reference
                // comparison. Two channel objects with the same Code count as different and will
                // notify.
                if (this.shipping_method != value)
                {
                    this.shipping_method = value;
                    OnPropertyChanged("Shipping_method");
                }
            }
        }
        /// <summary>
        /// Backing field for TrackNum; Reset fills it from Source.OldLogistics.TrackingNumber.
        /// </summary>
        private string _trackNum;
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
                    this._trackNum = value;
                    OnPropertyChanged("TrackNum");
                }
            }
        }
        /// <summary>
        /// 收件人
        /// </summary>
        public string Consignee_name
        {
            get { return this.consignee_name; }
            set
            {
                if (this.consignee_name != value)
                {
                    consignee_name = value;
                    OnPropertyChanged("Consignee_name");
                }
            }
        }
        public string Consignee_company
        {
            get { return this.consignee_company; }
            set
            {
                if (this.consignee_company != value)
                {
                    consignee_company = value;
                    OnPropertyChanged("Consignee_company");
                }
            }
        }
        /// <summary>  
        /// 收件人所在国家，一般要求用国家两字码表示，CN表示中国，UK表示英国
        /// </summary>
        public string Consignee_countrycode
        {
            get { return this.consignee_countrycode; }
            set
            {
                if (this.consignee_countrycode != value)
                {
                    consignee_countrycode = value;
                    OnPropertyChanged("Consignee_countrycode");
                }
            }
        }
        /// <summary> 
        /// 收件人省
        /// </summary>
        public string Consignee_province
        {
            get { return this.consignee_province; }
            set
            {
                if (this.consignee_province != value)
                {
                    consignee_province = value;
                    OnPropertyChanged("Consignee_province");
                }
            }
        }
        /// <summary> 
        /// 收件人市
        /// </summary>
        public string Consignee_city
        {
            get { return this.consignee_city; }
            set
            {
                if (this.consignee_city != value)
                {
                    consignee_city = value;
                    OnPropertyChanged("Consignee_city");
                }
            }
        }
        /// <summary> 
        /// 收件人地址1
        /// </summary>
        public string Consignee_street1
        {
            get { return this.consignee_street1; }
            set
            {
                if (this.consignee_street1 != value)
                {
                    consignee_street1 = value;
                    OnPropertyChanged("Consignee_street1");
                }
            }
        }
        /// <summary>  
        /// 收件人详细地址2
        /// </summary>
        public string Consignee_street2
        {
            get { return this.consignee_street2; }
            set
            {
                if (this.consignee_street2 != value)
                {
                    consignee_street2 = value;
                    OnPropertyChanged("Consignee_street2");
                }
            }
        }
        /// <summary>
        /// DoorNo is never filled by Reset and is left for the user to enter.
        /// </summary>
        private string _doorNo;
        /// <summary>  
        /// 收件人门牌号
        /// </summary>
        public string DoorNo
        {
            get
            {
                return this._doorNo;
            }
            set
            {
                if (this._doorNo != value)
                {
                    this._doorNo = value;
                    OnPropertyChanged("DoorNo");
                }
            }
        }
        private string _remark;
        /// <summary>  
        /// 备注
        /// </summary>
        public string Remark
        {
            get
            {
                return this._remark;
            }
            set
            {
                if (this._remark != value)
                {
                    this._remark = value;
                    OnPropertyChanged("Remark");
                }
            }
        }
        /// <summary> 
        /// 收件人邮编
        /// </summary>
        public string Consignee_postcode
        {
            get { return this.consignee_postcode; }
            set
            {
                if (this.consignee_postcode != value)
                {
                    this.consignee_postcode = value;
                    OnPropertyChanged("Consignee_postcode");
                }
            }
        }
        /// <summary>
        /// 收件人电话
        /// </summary>
        public string Consignee_telephone
        {
            get
            {
                return this.consignee_telephone;
            }
            set
            {
                if (this.consignee_telephone != value)
                {
                    consignee_telephone = value;
                    OnPropertyChanged("Consignee_telephone");
                }
            }
        }
        /// <summary>  
        /// 收件人手机Tel和手机Mobile必填写一个 
        /// </summary>
        public string Consignee_mobile
        {
            get { return this.consignee_mobile; }
            set
            {
                if (this.consignee_mobile != value)
                {
                    this.consignee_mobile = value;
                    OnPropertyChanged("Consignee_mobile");
                }
            }
        }
        /// <summary> 
        /// 收件人邮箱 
        /// </summary>
        public string Consignee_email
        {
            get { return this.consignee_email; }
            set
            {
                if (this.consignee_email != value)
                {
                    this.consignee_email = value;
                    OnPropertyChanged("Consignee_email");
                }
            }
        }
        private string _errorMessage;
        /// <summary>
        /// Holds the message shown for this order. It stays separate from IDataErrorInfo
        /// validation, which never reads it.
        /// </summary>
        public string ErrorMessage
        {
            get { return _errorMessage; }
            set
            {
                if (_errorMessage != value)
                {
                    _errorMessage = value;
                    OnPropertyChanged("ErrorMessage");
                    // HasErrorMessage is computed and has no setter, so its change is raised here.
                    // For example, going from null to "timeout" flips it from false to true.
                    OnPropertyChanged("HasErrorMessage");
                }
            }
        }
        public bool HasErrorMessage
        {
            get
            {
                // Whitespace-only text counts as no error message.
                return !String.IsNullOrWhiteSpace(ErrorMessage);
            }
        }
        private bool _isSubmitted = false;
        /// <summary>
        /// Starts false and is never set inside this class; only outside code marks the order as
        /// submitted.
        /// </summary>
        public bool IsSubmitted
        {
            get { return _isSubmitted; }
            set
            {
                if (_isSubmitted != value)
                {
                    _isSubmitted = value;
                    this.OnPropertyChanged("IsSubmitted");
                }
            }
        }
        /// <summary>
        /// Combines the messages for only these two columns, one per line. Both invalid gives two
        /// lines, and both valid gives an empty string; other properties are never validated.
        /// </summary>
        public string Error
        {
            get
            {
                return String.Join(Environment.NewLine, new String[] {
                    this["Consignee_name"],
                    this["Shipping_method"]
                    }.Where(e => !String.IsNullOrWhiteSpace(e)));
            }
        }
        public String this[string columnName]
        {
            get
            {
                // Any column name not listed falls through to String.Empty, which bindings treat
                // as valid.
                switch (columnName)
                {
                    case "Consignee_name":
                        if (String.IsNullOrWhiteSpace(this.Consignee_name))
                        {
                            // Whitespace-only names fail the same way as null or empty ones.
                            return Properties.Resources.NotNull;
                        }
                        break;
                    case "Shipping_method":
                        // A channel object with a blank Code counts as no channel selected.
                        if (this.Shipping_method == null || String.IsNullOrWhiteSpace(this.Shipping_method.Code))
                        {
                            return "所选物流渠道不能为空";
                        }
                        break;
                }
                return String.Empty;
            }
        }
        /// <summary>
        /// Typed as object with an internal setter, so only code in this assembly can assign it;
        /// Reset leaves it unchanged.
        /// </summary>
        public object Warehouse { get; internal set; }
    }
    /// <summary>
    /// One shipping channel: a code plus Chinese and English names. The constructor's cn_name goes
    /// to Name and en_name to Name_en, and all three are fixed after construction.
    /// </summary>
    public class FourPXOverseasNEWChannel
    {
        /// <summary>
        /// 物流渠道
        /// </summary>
        /// <param name="code"></param>
        /// <param name="cn_name"></param>
        /// <param name="en_name"></param>
        public FourPXOverseasNEWChannel(string code, string cn_name, string en_name)
        {
            this.Code = code;
            this.Name = cn_name;
            this.Name_en = en_name;
        }

        public string Code { get; private set; }
        public string Name { get; private set; }
        public string Name_en { get; private set; }

    }

    /// <summary>
    /// One warehouse option. Country and code are fixed after construction, while the description
    /// has a public setter and can be changed later.
    /// </summary>
    public class FourPXOverseasNEWWareHouse
    {
        public FourPXOverseasNEWWareHouse(string country, string code, string desc)
        {
            this.Warehouse_country = country;
            this.Warehouse_code = code;
            this.Warehouse_desc = desc;
        }

        /// <summary>
        /// 仓库国家
        /// </summary>
        public string Warehouse_country { get; private set; }

        /// <summary>
        /// 仓库代码
        /// </summary>
        public string Warehouse_code { get; private set; }

        /// <summary>
        /// 仓库描述
        /// </summary>
        public string Warehouse_desc { get; set; }

        /// <summary>
        /// Builds the display text as description followed by country in parentheses. For example,
        /// "East" with "US" gives "East(US)", and a null description gives "(US)".
        /// </summary>
        public override string ToString()
        {
            return this.Warehouse_desc + "(" + this.Warehouse_country + ")";
        }


    }
    /// <summary>
    /// One product row of an order, using the same compare-then-notify setters and the same
    /// IDataErrorInfo pattern as the order.
    /// </summary>
    public class OrderProduct : INotifyPropertyChanged, IDataErrorInfo
    {
        [NonSerialized]
        private PropertyChangedEventHandler _propertyChanged;

        private string skuProperties;
        private string sku;
        private double declareValue;
        private int quantity;

        public event PropertyChangedEventHandler PropertyChanged
        {
            add { _propertyChanged += value; }
            remove { _propertyChanged -= value; }
        }
        protected virtual void OnPropertyChanged(String propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        public OrderProduct(LogisticsProduct2 product)
        {
            Sku = product.SkuCode;
            // A missing declared value becomes 0.0, and a present value is cast to double before
            // it is stored.
            DeclareValue = (product.DeclareValue.HasValue ? ((double)product.DeclareValue.Value) : 0.0d);
            // Quantity is copied unchanged; zero or a negative value is kept and reported by the
            // indexer below.
            Quantity = product.Quantity;
            SkuProperties = product.SkuProperties;
        }
        public string SkuProperties
        {
            get
            {
                return this.skuProperties;
            }
            set
            {
                if (this.skuProperties != value)
                {
                    this.skuProperties = value;
                    OnPropertyChanged("SkuProperties");
                }
            }
        }
        public string Sku
        {
            get
            {
                return this.sku;
            }
            set
            {
                if (this.sku != value)
                {
                    this.sku = value;
                    OnPropertyChanged("Sku");
                }
            }
        }
        public double DeclareValue
        {
            get
            {
                return this.declareValue;
            }
            set
            {
                // Doubles are compared exactly, so even a tiny difference counts as a change and
                // notifies.
                if (this.declareValue != value)
                {
                    this.declareValue = value;
                    OnPropertyChanged("DeclareValue");
                }
            }
        }
        public int Quantity
        {
            get
            {
                return this.quantity;
            }
            set
            {
                if (this.quantity != value)
                {
                    this.quantity = value;
                    OnPropertyChanged("Quantity");
                }
            }
        }
        /// <summary>
        /// Lists the Quantity message before the Sku message and skips whichever is empty.
        /// </summary>
        public string Error
        {
            get
            {
                return String.Join(Environment.NewLine, new String[]{
                    this["Quantity"],
                    this["Sku"]
                    }.Where(e => !String.IsNullOrWhiteSpace(e)));
            }
        }
        public String this[string columnName]
        {
            get
            {
                switch (columnName)
                {
                    case "Quantity":
                        // Quantity 0 fails and 1 passes; there is no upper limit.
                        if (Quantity < 1)
                        {
                            return "申报数量不能小于1";
                        }
                        break;

                    case "Sku":
                        if (String.IsNullOrWhiteSpace(Sku))
                        {
                            return "商品编码不能为空……";
                        }
                        break;
                }
                return String.Empty;
            }
        }
    }
}
