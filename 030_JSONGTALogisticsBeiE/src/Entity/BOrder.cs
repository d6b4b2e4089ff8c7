/*
 * Wraps a LogisticsOrder2 as an editable, data-bindable shipping form and checks its fields before
 * the order is sent. The BOrder constructor first builds the OrderProduct list from the source
 * products, merging them by English trade name when asked. It then calls Reset, which copies
 * receiver, tracking and VAT data from the source, totals weight and price, and rebuilds
 * ProductList from OrderProduct. Each property setter raises PropertyChanged only when the value
 * actually changes. IDataErrorInfo is implemented on both BOrder and BOrderProduct, so order-level
 * validation also pulls in every product's messages. BPostType is the shared name/value pair used
 * for every drop-down choice, such as VAT prepayment, order type and currency.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using JSON.GTA.Entity;
using JSON.GTA.BLL;
using JSON.GTA.Utilities;
using System.Linq;

namespace JSON.GTA.Logistics.BeiE.Entity
{
    /// <summary>
    /// Form model for one order. Source holds the untouched original, and the settable properties
    /// hold the user's edits. Reset can copy the original back over those edits at any time.
    /// </summary>
    class BOrder : INotifyPropertyChanged, IDataErrorInfo
    {
        /// <summary>
        /// Shared by every BOrder instance. Reset picks entries out of this list rather than
        /// creating new ones, so PrePaymentOfVat can be compared by reference against the items a
        /// view offers from the same list.
        /// </summary>
        public static List<BPostType> PrePaymentOfVats = new List<BPostType>()
        {
            new BPostType("IOSS","1300"),
            new BPostType("NO-IOSS","1301"),
            new BPostType("OTHER","1302")
        };

        /// <summary>
        /// With opinion set to true, products that share an English trade name are merged into one
        /// line. Otherwise each source product becomes its own line. Reset runs last, so every
        /// field is filled before the object is returned.
        /// </summary>
        public BOrder(LogisticsOrder2 order, bool opinion = false)
        {
            if (order == null)
            {
                throw new ArgumentNullException("data");
            }
            this.Source = order;

            // An order with no products leaves OrderProduct null, and Reset then starts
            // ProductList as an empty collection.
            if (order.Products != null && order.Products.Count > 0)
            {

                // A plain List is filled first and wrapped once at the end, so the
                // ObservableCollection is built in one step rather than raising a change for each
                // product.
                var products = new List<BOrderProduct>();
                BOrderProduct sameNameProduct;
                foreach (var item in order.Products)
                {
                    if (opinion)
                    {
                        // The lookup compares the incoming TradeNameEn with the PkgEnName of lines
                        // already built, which the BOrderProduct constructor copies from
                        // TradeNameEn. For example, items "Shirt" ×2 and "Shirt" ×3 become one
                        // line with Num 5. That line keeps the price, weight and SKU of the first
                        // item.
                        if (this.TryGetValue(products, item.TradeNameEn, out sameNameProduct))
                        {
                            sameNameProduct.Num += item.Quantity;
                        }
                        else
                        {
                            products.Add(new BOrderProduct(item));
                        }
                    }
                    else
                    {
                        products.Add(new BOrderProduct(item));
                    }
                }

                // Assigned through the property setter, which raises a change notification.
                this.OrderProduct = new ObservableCollection<BOrderProduct>(products);
            }

            // Reset reads OrderProduct to build ProductList, so it has to run after the product
            // list above is set.
            Reset();

        }

        private ObservableCollection<BOrderProduct> _orderProduct;
        /// <summary>
        /// Holds the product lines as built by the constructor, merged or not. ProductList is a
        /// separate collection copied from this one in Reset.
        /// </summary>
        public ObservableCollection<BOrderProduct> OrderProduct
        {
            get { return _orderProduct; }
            set
            {
                if (this._orderProduct != value)
                {
                    this._orderProduct = value;
                    this.OnPropertyChanged("Order");
                }
            }
        }

        /// <summary>
        /// Linear search that returns the first product whose PkgEnName equals name. The comparison
        /// is ordinal and case-sensitive, so "shirt" and "Shirt" stay as separate lines. On a miss,
        /// data is null and the result is false.
        /// </summary>
        private bool TryGetValue(List<BOrderProduct> datas, string name, out BOrderProduct data)
        {
            foreach (var d in datas)
            {
                if (d.PkgEnName == name)
                {
                    data = d;
                    return true;
                }
            }
            data = null;
            return false;
        }

        /// <summary>
        /// Overwrites the receiver fields, tracking number, remark, tax fields, totals,
        /// PrePaymentOfVat and ProductList with values taken from Source, discarding any edits to
        /// them. Fields that Source does not supply, such as OrderType, PostType, ActualWeight and
        /// the dimensions, keep their current values.
        /// </summary>
        public void Reset()
        {
            this.ReceiverName = Source.Receiver.Name;
            // A blank Street1 makes Address1 fall back to Street2. Address2 is Street2 in every
            // case, so in that fallback both address lines hold the same text.
            this.Address1 = string.IsNullOrWhiteSpace(Source.Receiver.Street1) ? Source.Receiver.Street2 : Source.Receiver.Street1;
            this.Address2 = Source.Receiver.Street2;
            this.City = Source.Receiver.City;
            this.State = Source.Receiver.Province;
            this.Country = Source.Receiver.Country.Code;
            this.Zip = Source.Receiver.Postcode;
            this.Email = Source.Receiver.Email;
            // Phone prefers Tel and only uses Mobile when Tel is blank or has 4 or fewer
            // characters. For example, Tel "123" with Mobile "5551234567" gives Phone
            // "5551234567".
            this.Phone = string.IsNullOrWhiteSpace(Source.Receiver.Tel) || Source.Receiver.Tel.Length <= 4? Source.Receiver.Mobile : Source.Receiver.Tel;
            // Tel has the opposite preference: it uses Mobile unless Mobile is blank or 4
            // characters or shorter, and then falls back to Tel.
            this.Tel = string.IsNullOrWhiteSpace(Source.Receiver.Mobile) || Source.Receiver.Mobile.Length <= 4 ? Source.Receiver.Tel : Source.Receiver.Mobile;
            this.CustomerOrderNo = Source.Number;
            this.TrackNum = Source.OldLogistics.TrackingNumber;
            this.Remark = Source.Remark;
            this.Contaxno = Source.DutyCpf;
            // Totals come from Source.Products, one line per source item, rather than from the
            // possibly merged OrderProduct. This gives the same sums either way, because merging
            // only adds up Num.
            var products = new BOrderProduct[Source.Products.Count];
            this.TotalWeight = 0;
            this.TotalPrice = 0;
            for (int i = 0; i < Source.Products.Count; i++)
            {
                products[i] = new BOrderProduct(Source.Products[i]);
                // Weight and UnitPrice are never null here, because the BOrderProduct constructor
                // replaces missing values with 0. Lines with weight 0.2 ×3 and 0.5 ×1 give
                // TotalWeight 1.1.
                this.TotalWeight += products[i].Weight * products[i].Num;
                this.TotalPrice += products[i].UnitPrice * products[i].Num;
            }
            // Defaults to the entry named "IOSS". The Unknown case below replaces it with the
            // entry named "OTHER".
            PrePaymentOfVat = PrePaymentOfVats.FirstOrDefault(o => o.Value == "1300");
            // The shop's tax number is looked up on every Reset, whichever case below is taken. It
            // is used only for the Seller and Seller_Buyer cases.
            var vat = SettingBLL.CreateInstance().GetTax(Source.CurrentShop.ShopId);
            // An AlreadyTaxedType not listed here leaves Vatnumber as it was before Reset and
            // keeps the default PrePaymentOfVat.
            switch (Source.AlreadyTaxedType)
            {
                case EUOrderType.Iossnumber://已经处理了
                    this.Vatnumber = Source.IossNum;
                    break;
                case EUOrderType.Seller://EU卖家
                    this.Vatnumber = vat;
                    break;
                case EUOrderType.Seller_Buyer://两者都是
                    this.Vatnumber = vat;
                    break;
                case EUOrderType.Unknown://未知
                    this.Vatnumber = "";
                    PrePaymentOfVat = PrePaymentOfVats.FirstOrDefault(o => o.Value == "1302");
                    break;
            }
            // Makes a new collection holding the same BOrderProduct objects as OrderProduct.
            // Adding or removing rows in ProductList does not change OrderProduct, but edits to a
            // shared row show in both. A null OrderProduct gives an empty list, which the
            // ProductList validation relies on.
            this.ProductList = new ObservableCollection<global::JSON.GTA.Logistics.BeiE.Entity.BOrderProduct>(this.OrderProduct ?? Enumerable.Empty<global::JSON.GTA.Logistics.BeiE.Entity.BOrderProduct>());
            
        }

        /// <summary>
        /// Only the constructor assigns this, so Reset always reads the same source order.
        /// </summary>
        public LogisticsOrder2 Source { get; private set; }


        /// <summary>
        /// The subscriber delegate sits in an explicit backing field so this attribute can reach it
        /// and keep event handlers out of field-based serialization.
        /// </summary>
        [NonSerialized]
        private PropertyChangedEventHandler _propertyChanged;
        public event PropertyChangedEventHandler PropertyChanged
        {
            add { this._propertyChanged += value; }
            remove { this._propertyChanged -= value; }
        }

        /// <summary>
        /// Raises PropertyChanged with the given name. Every setter in this class calls it only
        /// after the stored value has really changed.
        /// </summary>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            // Copying the delegate to a local first means a handler removed on another thread
            // between the null check and the call cannot cause a null invocation.
            var handler = this._propertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Nullable because it is the sum of nullable products. Reset always writes a number,
        /// starting from 0.
        /// </summary>
        private double? _totalWeight;
        public double? TotalWeight
        {
            get { return this._totalWeight; }
            set
            {
                if (this._totalWeight != value)
                {
                    this._totalWeight = value;
                    this.OnPropertyChanged("TotalWeight");
                }
            }
        }
        /// <summary>
        /// Reset never sets this, so it stays 0 until edited. That fails the ActualWeight check
        /// whenever OrderType's Value is "2".
        /// </summary>
        private double _actualWeight;
        public double ActualWeight
        {
            get { return this._actualWeight; }
            set
            {
                if (this._actualWeight != value)
                {
                    this._actualWeight = value;
                    this.OnPropertyChanged("ActualWeight");
                }
            }
        }
        private double? _totalPrice;
        public double? TotalPrice
        {
            get { return this._totalPrice; }
            set
            {
                if (this._totalPrice != value)
                {
                    this._totalPrice = value;
                    this.OnPropertyChanged("TotalPrice");
                }
            }
        }

        private string _texture;
        public string Texture
        {
            get { return this._texture; }
            set
            {
                if (this._texture != value)
                {
                    this._texture = value;
                    this.OnPropertyChanged("Texture");
                }
            }
        }

        private string _buyerId;
        public string BuyerId
        {
            get { return this._buyerId; }
            set
            {
                if (this._buyerId != value)
                {
                    this._buyerId = value;
                    this.OnPropertyChanged("BuyerId");
                }
            }
        }

        private string _email;
        public string Email
        {
            get { return this._email; }
            set
            {
                if (this._email != value)
                {
                    this._email = value;
                    this.OnPropertyChanged("Email");
                }
            }
        }

        private string _companyName;
        public string CompanyName
        {
            get { return this._companyName; }
            set
            {
                if (this._companyName != value)
                {
                    this._companyName = value;
                    this.OnPropertyChanged("CompanyName");
                }
            }
        }

        private BPostType _flypost;
        public BPostType FlyPost
        {
            get { return _flypost; }
            set
            {
                // BPostType does not override equality, so this compares references. Assigning a
                // different instance with the same Name and Value still counts as a change and
                // raises the event.
                if (_flypost != value)
                {
                    _flypost = value;
                    OnPropertyChanged("FlyPost");
                }
            }
        }

        private string _trackNum;
        public string TrackNum
        {
            get { return this._trackNum; }
            set
            {
                if (this._trackNum != value)
                {
                    this._trackNum = value;
                    this.OnPropertyChanged("TrackNum");
                }
            }
        }
        private BPostType _goodsType;
        public BPostType GoodsType
        {
            get { return this._goodsType; }
            set
            {
                if (this._goodsType != value)
                {
                    this._goodsType = value;
                    this.OnPropertyChanged("GoodsType");
                }
            }
        }
        /// <summary>
        /// The weight and dimension checks in the indexer depend on OrderType. Raising their names
        /// here makes a bound view ask for their validation again when the type changes.
        /// </summary>
        private BPostType _orderType;
        public BPostType OrderType
        {
            get { return this._orderType; }
            set
            {
                if (this._orderType != value)
                {
                    this._orderType = value;
                    this.OnPropertyChanged("OrderType");
                    this.OnPropertyChanged("LengthDu");
                    this.OnPropertyChanged("WidthDu");
                    this.OnPropertyChanged("HeightDu");
                    this.OnPropertyChanged("ActualWeight");
                }
            }
        }
        /// <summary>
        /// Filled only by Reset, from Source.Number.
        /// </summary>
        public string CustomerOrderNo { get; private set; }
        private BPostType _postType;
        public BPostType PostType
        {
            get { return this._postType; }
            set
            {
                if (this._postType != value)
                {
                    this._postType = value;
                    this.OnPropertyChanged("PostType");
                }
            }
        }
        private string _country;
        public string Country
        {
            get { return this._country; }
            set
            {
                if (this._country != value)
                {
                    this._country = value;
                    this.OnPropertyChanged("Country");
                }
            }
        }
        private string _receiverName;
        public string ReceiverName
        {
            get { return this._receiverName; }
            set
            {
                if (this._receiverName != value)
                {
                    this._receiverName = value;
                    this.OnPropertyChanged("ReceiverName");
                }
            }
        }
        private string _address1;
        public string Address1
        {
            get { return this._address1; }
            set
            {
                if (this._address1 != value)
                {
                    this._address1 = value;
                    this.OnPropertyChanged("Address1");
                }
            }
        }
        private string _address2;
        public string Address2
        {
            get { return this._address2; }
            set
            {
                if (this._address2 != value)
                {
                    this._address2 = value;
                    this.OnPropertyChanged("Address2");
                }
            }
        }
        private string _state;
        public string State
        {
            get { return this._state; }
            set
            {
                if (this._state != value)
                {
                    this._state = value;
                    this.OnPropertyChanged("State");
                }
            }
        }
        private string _city;
        public string City
        {
            get { return this._city; }
            set
            {
                if (this._city != value)
                {
                    this._city = value;
                    this.OnPropertyChanged("City");
                }
            }
        }
        private string _zip;
        public string Zip
        {
            get { return this._zip; }
            set
            {
                if (this._zip != value)
                {
                    this._zip = value;
                    this.OnPropertyChanged("Zip");
                }
            }
        }
        private string _contaxno;
        public string Contaxno
        {
            get { return this._contaxno; }
            set
            {
                if (this._contaxno != value)
                {
                    this._contaxno = value;
                    this.OnPropertyChanged("Contaxno");
                }
            }
        }
        /// <summary>
        /// Set by Reset from the shared PrePaymentOfVats list, normally to the "1300" entry, or to
        /// "1302" when AlreadyTaxedType is Unknown.
        /// </summary>
        private BPostType _prePaymentOfVat;
        public BPostType PrePaymentOfVat
        {
            get { return this._prePaymentOfVat; }
            set
            {
                if (this._prePaymentOfVat != value)
                {
                    this._prePaymentOfVat = value;
                    this.OnPropertyChanged("PrePaymentOfVat");
                }
            }
        }
        private string _vatnumber;
        public string Vatnumber
        {
            get { return this._vatnumber; }
            set
            {
                if (this._vatnumber != value)
                {
                    this._vatnumber = value;
                    this.OnPropertyChanged("Vatnumber");
                }
            }
        }
        private string _phone;
        public string Phone
        {
            get { return this._phone; }
            set
            {
                if (this._phone != value)
                {
                    this._phone = value;
                    this.OnPropertyChanged("Phone");
                }
            }
        }
        private string _tel;
        public string Tel
        {
            get { return this._tel; }
            set
            {
                if (this._tel != value)
                {
                    this._tel = value;
                    this.OnPropertyChanged("Tel");
                }
            }
        }
        /// <summary>
        /// Length, width and height default to 0, and Reset does not touch them. They only have to
        /// be above 0 when OrderType's Value is "2".
        /// </summary>
        private double _lengthDu;
        public double LengthDu
        {
            get { return this._lengthDu; }
            set
            {
                if (this._lengthDu != value)
                {
                    this._lengthDu = value;
                    this.OnPropertyChanged("LengthDu");
                }
            }
        }
        private double _widthDu;
        public double WidthDu
        {
            get { return this._widthDu; }
            set
            {
                if (this._widthDu != value)
                {
                    this._widthDu = value;
                    this.OnPropertyChanged("WidthDu");
                }
            }
        }
        private double _heightDu;
        public double HeightDu
        {
            get { return this._heightDu; }
            set
            {
                if (this._heightDu != value)
                {
                    this._heightDu = value;
                    this.OnPropertyChanged("HeightDu");
                }
            }
        }
        private string _remark;
        public string Remark
        {
            get { return this._remark; }
            set
            {
                if (this._remark != value)
                {
                    this._remark = value;
                    this.OnPropertyChanged("Remark");
                }
            }
        }

        private ObservableCollection<BOrderProduct> _productList;
        public ObservableCollection<BOrderProduct> ProductList
        {
            get { return this._productList; }
            set
            {
                if (this._productList != value)
                {
                    this._productList = value;
                    this.OnPropertyChanged("ProductList");
                }
            }
        }

        private bool _isSubmitted;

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
        /// Changing this also raises HasErrorMessage, because that property is computed from this
        /// one and has no setter of its own.
        /// </summary>
        private string _errorMessage;

        public string ErrorMessage
        {
            get { return _errorMessage; }
            set
            {
                if (_errorMessage != value)
                {
                    _errorMessage = value;
                    this.OnPropertyChanged("ErrorMessage");
                    this.OnPropertyChanged("HasErrorMessage");
                }
            }
        }

        /// <summary>
        /// A message made only of whitespace counts as no error.
        /// </summary>
        public bool HasErrorMessage
        {
            get
            {
                return !string.IsNullOrWhiteSpace(this.ErrorMessage);
            }
        }

        /// <summary>
        /// Gathers the indexer result for each listed property, drops blank ones and joins the rest
        /// with newlines in the order listed. An empty string means no check failed, and the
        /// ProductList entry brings in every product's messages.
        /// </summary>
        public string Error
        {
            get
            {
                return string.Join(Environment.NewLine, new string[]
                {
                    this["Country"],
                    this["PostType"],
                    this["ReceiverName"],                    
                    this["Address1"],
 					this["Address2"],                   
                    this["City"],
                    this["State"],
                    this["Zip"],
                    this["Remark"],
                    this["ProductList"],
                    this["Address2"],
                    this["Phone"],
                    this["ActualWeight"],
                    this["LengthDu"],
                    this["WidthDu"],
                    this["HeightDu"],
                    this["OrderType"]
                }.Where(e => !string.IsNullOrWhiteSpace(e)));
            }
        }

        /// <summary>
        /// Returns a message for a failed check on the named property, or an empty string. Property
        /// names that have no case here always pass.
        /// </summary>
        public string this[string columnName]
        {
            get
            {
                switch (columnName)
                {
                    case "OrderType":
                        if (this.OrderType == null)
                        {
                            return "请选择订单类型";
                        }
                        break;
                    case "Country":
                        if (string.IsNullOrWhiteSpace(this.Country))
                        {
                            return "国家不能为空";
                        }
                        break;
                    case "PostType":
                        if (this.PostType == null)
                        {
                            return "运输方式不能为空";
                        }
                        break;
                    case "ReceiverName":
                        if (string.IsNullOrWhiteSpace(this.ReceiverName))
                        {
                            return "收件人姓名不能为空";
                        }
                        break;
                    case "Address1":
                        if (string.IsNullOrWhiteSpace(this.Address1))
                        {
                            return "地址1不能为空";
                        }
                        break;
                    case "City":
                        if (string.IsNullOrWhiteSpace(this.City))
                        {
                            return "城市不能为空";
                        }
                        break;
                    case "State":
                        if (string.IsNullOrWhiteSpace(this.State))
                        {
                            return "州/省不能为空";
                        }
                        break;
                    case "Zip":
                        // Only the byte length is limited, as counted by
                        // StringUtility.CountByteNumber. There is no check for an empty zip.
                        if (StringUtility.CountByteNumber(this.Zip) > 50)
                        {
                            return "邮编不能超过50个字节";
                        }
                        break;
                    // The blank check runs first, so a missing phone reports that message and the
                    // length check is not reached.
                    case "Phone":
                        if (string.IsNullOrWhiteSpace(this.Phone))
                        {
                            return "电话不能为空";
                        }
                        if (StringUtility.CountByteNumber(this.Phone) > 50)
                        {
                            return "电话不能超过50个字节";
                        }
                        break;
                    case "ActualWeight":
                        // Required only when an order type is chosen and its Value is "2". With no
                        // order type, this check passes and OrderType reports its own message
                        // instead.
                        if (this.OrderType != null && this.OrderType.Value == "2" && ActualWeight <= 0)
                        {
                            return "订单类型为‘快递制单’时【实重】不能为空!";
                        }
                        break;
                    case "LengthDu":
                        if (this.OrderType != null && this.OrderType.Value == "2" && this.LengthDu <= 0)
                        {
                            return "订单类型为‘快递制单’时【长度】不能为空!";
                        }
                        break;
                    case "WidthDu":
                        if (this.OrderType != null && this.OrderType.Value == "2" && this.WidthDu <= 0)
                        {
                            return "订单类型为‘快递制单’时【宽度】不能为空!";
                        }
                        break;
                    case "HeightDu":
                        if (this.OrderType != null && this.OrderType.Value == "2" && this.HeightDu <= 0)
                        {
                            return "订单类型为‘快递制单’时【高度】不能为空!";
                        }
                        break;
                    case "ProductList":
                        // Product errors are joined into one entry. Reset always sets ProductList,
                        // so it is not null here.
                        return string.Join(Environment.NewLine, ProductList.Select(p => p.Error).Where(e => !string.IsNullOrWhiteSpace(e)));
                }

                return string.Empty;
            }
        }
    }

    /// <summary>
    /// One declared product line. Its validation messages feed into BOrder through the ProductList
    /// case of the order's indexer.
    /// </summary>
    public class BOrderProduct : INotifyPropertyChanged, IDataErrorInfo
    {
        /// <summary>
        /// Copies the declaration fields from the logistics product. Missing DeclareWeight and
        /// DeclareValue both become 0. Every line starts with USD as its currency, the first entry
        /// of GetCurrency.
        /// </summary>
        public BOrderProduct(LogisticsProduct2 logisticsProduct)
        {

            this.ProductID = logisticsProduct.ProductId;
            this.ProductName = logisticsProduct.Title;
            this.PkgCnName = logisticsProduct.TradeNameCn;
            this.PkgEnName = logisticsProduct.TradeNameEn;
            this.Num = logisticsProduct.Quantity;
            this.ItemCode = logisticsProduct.SkuCode;
            // Joins properties and SKU with a semicolon. For example, SkuProperties "Red;XL" and
            // SkuCode "A1" give "Red;XL;A1", and null properties give ";A1" because string
            // concatenation treats null as empty. The result is limited to 100 bytes by
            // validation.
            this.Distribution = logisticsProduct.SkuProperties + ";" + logisticsProduct.SkuCode;
            this.Property = logisticsProduct.SkuProperties;
            // Weight is never null after construction, and Reset relies on that when it multiplies
            // weight by Num.
            this.Weight = logisticsProduct.DeclareWeight.HasValue ? logisticsProduct.DeclareWeight : 0;
            this.ProductUrl = logisticsProduct.ImageUri;
            if (logisticsProduct.DeclareValue.HasValue)
            {
                this.UnitPrice = logisticsProduct.DeclareValue.Value;
            }
            else
            {
                this.UnitPrice = 0;
            }
            // Uints is always null at this point in a new object, so every product gets its own
            // new currency list.
            if (this.Uints == null)
            {
                this.Uints = this.GetCurrency();
            }
            // Index 0 is the "USD" entry. Reordering GetCurrency changes the default currency of
            // every product.
            this.Unit = this.Uints[0];
        }

        /// <summary>
        /// Builds a new list on each call, so selecting a Unit from one product's Uints is compared
        /// by reference against that product's own entries only.
        /// </summary>
        private List<BPostType> GetCurrency()
        {

            return new List<BPostType>()
            {
                new BPostType("美元","USD"),
                new BPostType("法郎","FRF"),
                new BPostType("英镑","GBP"),
                new BPostType("人民币","RMB"),
                new BPostType("港币","HKD"),
                new BPostType("日币","JPY"),
                new BPostType("欧元","EUR"),
                new BPostType("澳元","AUD")
            };
        }

        /// <summary>
        /// Publicly settable, but Unit is not updated when the list is replaced, so Unit may then
        /// point to an entry that is not in the new list.
        /// </summary>
        public List<BPostType> Uints { get; set; }

        private BPostType _uint;
        public BPostType Unit
        {
            get { return _uint; }
            set
            {
                if (_uint != value)
                {
                    _uint = value;
                    OnPropertyChanged("Unit");
                }
            }
        }

        private string _distribution;
        public string Distribution
        {
            get { return _distribution; }
            set
            {
                if (_distribution != value)
                {
                    _distribution = value;
                    OnPropertyChanged("Distribution");
                }
            }
        }

        private string _property;
        public string Property
        {
            get { return _property; }
            set
            {
                if (_property != value)
                {
                    _property = value;
                    OnPropertyChanged("Property");
                }
            }
        }

        private string _texture;
        public string Texture
        {
            get { return _texture; }
            set
            {
                if (_texture != value)
                {
                    _texture = value;
                    OnPropertyChanged("Texture");
                }
            }
        }

        private string _application;
        public string Application
        {
            get { return _application; }
            set
            {
                if (_application != value)
                {
                    _application = value;
                    OnPropertyChanged("Application");
                }
            }
        }

        private double? _weight;
        public double? Weight
        {
            get { return _weight; }
            set
            {
                if (_weight != value)
                {
                    _weight = value;
                    OnPropertyChanged("Weight");
                }
            }
        }

        private string _productID;
        public string ProductID
        {
            get { return _productID; }
            set
            {
                if (_productID != value)
                {
                    _productID = value;
                    OnPropertyChanged("ProductID");
                }
            }
        }

        private string _productName;
        public string ProductName
        {
            get { return _productName; }
            set
            {
                if (_productName != value)
                {
                    _productName = value;
                    OnPropertyChanged("ProductName");
                }
            }
        }

        private string _productUrl;
        public string ProductUrl
        {
            get { return _productUrl; }
            set
            {
                if (_productUrl != value)
                {
                    _productUrl = value;
                    OnPropertyChanged("ProductUrl");
                }
            }
        }

        private string _itemCode;
        public string ItemCode
        {
            get { return _itemCode; }
            set
            {
                if (_itemCode != value)
                {
                    _itemCode = value;
                    OnPropertyChanged("ItemCode");
                }
            }
        }



        [NonSerialized]
        private PropertyChangedEventHandler _propertyChanged;
        public event PropertyChangedEventHandler PropertyChanged
        {
            add { this._propertyChanged += value; }
            remove { this._propertyChanged -= value; }
        }

        protected virtual void OnPropertyChanged(string propertyName)
        {
            var handler = this._propertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }


        private string _pkgEnName;
        public string PkgEnName
        {
            get { return _pkgEnName; }
            set
            {
                if (_pkgEnName != value)
                {
                    _pkgEnName = value;
                    OnPropertyChanged("PkgEnName");
                }
            }
        }

        private string _pkgCnName;
        public string PkgCnName
        {
            get { return _pkgCnName; }
            set
            {
                if (_pkgCnName != value)
                {
                    _pkgCnName = value;
                    OnPropertyChanged("PkgCnName");
                }
            }
        }

        /// <summary>
        /// The merge in the BOrder constructor adds quantities here, and the sum must stay below
        /// 1000000 to pass validation.
        /// </summary>
        private int _num;
        public int Num
        {
            get { return _num; }
            set
            {
                if (_num != value)
                {
                    _num = value;
                    OnPropertyChanged("Num");
                }
            }
        }

        private double? unitPrice;
        public double? UnitPrice
        {
            get { return unitPrice; }
            set
            {
                if (unitPrice != value)
                {
                    unitPrice = value;
                    OnPropertyChanged("UnitPrice");
                }
            }
        }

        private string _haikwanCode;
        public string HaikwanCode
        {
            get { return _haikwanCode; }
            set
            {
                if (_haikwanCode != value)
                {
                    _haikwanCode = value;
                    OnPropertyChanged("HaikwanCode");
                }
            }
        }

        /// <summary>
        /// Joins this line's failed checks with newlines, skipping empty results. BOrder joins
        /// these strings again for all products.
        /// </summary>
        public string Error
        {
            get
            {
                return string.Join(Environment.NewLine, new string[] 
                {
                    this["PkgEnName"],
                    this["PkgCnName"],
                    this["Num"],
                    this["UnitPrice"],
                    this["HaikwanCode"],
                    this["Distribution"],
                    this["ItemCode"]
                }.Where(e => !string.IsNullOrWhiteSpace(e)));
            }
        }

        /// <summary>
        /// Byte limits are checked with StringUtility.CountByteNumber, not with character counts.
        /// Property names without a case here return an empty string.
        /// </summary>
        public string this[string columnName]
        {
            get
            {
                switch (columnName)
                {
                    case "PkgEnName":
                        if (string.IsNullOrWhiteSpace(this.PkgEnName))
                        {
                            return "英文品名不能为空";
                        }
                        if (StringUtility.CountByteNumber(this.PkgEnName) > 200)
                        {
                            return "英文品名不能超过200个字节";
                        }
                        break;
                    case "PkgCnName":
                        if (string.IsNullOrWhiteSpace(this.PkgCnName))
                        {
                            return "中文品名不能为空";
                        }
                        if (StringUtility.CountByteNumber(this.PkgCnName) > 200)
                        {
                            return "中文品名不能超过200个字节";
                        }
                        break;
                    case "Num":
                        // Valid range is 1 to 999999 inclusive. Both 0 and 1000000 fail.
                        if (this.Num <= 0 || this.Num >= 1000000)
                        {
                            return "数量必须大于0并且小于1000000";
                        }
                        break;
                    case "UnitPrice":
                        // A lifted comparison is false when UnitPrice is null, so a null price
                        // produces no message. A price of 0, which is what the constructor sets
                        // when the declared value is missing, does fail.
                        if (this.UnitPrice <= 0)
                        {
                            return "单价必须大于零";
                        }
                        break;
                    case "HaikwanCode":
                        if (StringUtility.CountByteNumber(this.HaikwanCode) > 20)
                        {
                            return "海关编号不能超过20个字节";
                        }
                        break;
                    case "Distribution":
                        if (StringUtility.CountByteNumber(this.Distribution) > 100)
                        {
                            return "配货信息不能超过100个字节!";
                        }
                        break;
                    case "ItemCode":
                        if (StringUtility.CountByteNumber(this.ItemCode) > 50)
                        {
                            return "SKU不能超过50个字节";
                        }
                        break;
                }


                return String.Empty;
            }
        }
    }

    
    /// <summary>
    /// Name/value pair used for every selection list. It orders by Value only, and equality stays
    /// by reference.
    /// </summary>
    public class BPostType : IComparable, IComparable<BPostType>
    {
        public BPostType(string name, string value)
        {
            this.Name = name;
            this.Value = value;
        }
        /// <summary>
        /// Only this constructor sets Id. Pairs made with the two-argument constructor keep a null
        /// Id.
        /// </summary>
        public BPostType(string name, string value, string id)
        {
            this.Name = name;
            this.Value = value;
            this.Id = id;
        }
        
        public string Id { get; private set; }
        public string Name { get; private set; }
        public string Value { get; private set; }
        
        /// <summary>
        /// Anything that is not a BPostType becomes null through the as cast and so compares as -1.
        /// </summary>
        public int CompareTo(object obj)
        {
            return this.CompareTo(obj as BPostType);
        }

        /// <summary>
        /// A null other gives -1, which places this instance before null. Otherwise the result is
        /// the string comparison of the two Values.
        /// </summary>
        public int CompareTo(BPostType other)
        {
            if (other == null)
            {
                return -1;
            }
            // String.CompareTo uses the current culture's ordering, not ordinal order, so sorting
            // by Value can differ between machines with different cultures.
            return this.Value.CompareTo(other.Value);
        }
    }
}
