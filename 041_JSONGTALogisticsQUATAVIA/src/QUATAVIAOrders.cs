/*
 * Wraps one LogisticsOrder2 as an editable, bindable shipping form. The constructor keeps the
 * order as Source, and reset copies receiver, shop and product data into properties and fills a
 * few defaults. Every property setter stores the value and raises PropertyChanged only when it
 * differs. Some setters feed others: PostCode recomputes PostArea, and Shipping_method picks a
 * Goodstype. InitService fills the tariff and additional-service choice lists and selects the
 * first entry of each, while IDataErrorInfo checks the receiving city and the postcode and merges
 * their messages.
 */
using JSON.GTA.API.Contract;
using JSON.GTA.ControlLibrary;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace JSON.GTA.Logistics.QUATAVIA
{
    public class QUATAVIAOrders : INotifyPropertyChanged, IDataErrorInfo
    {
        public QUATAVIAOrders(LogisticsOrder2 order)
        {
            // reset dereferences Source and Source.Receiver at once, so a null order is rejected
            // before it can be stored.
            if (order == null)
                throw new ArgumentNullException("data");
            Source = order;
            // reset can also be called later, to overwrite edits with the source order's values
            // again.
            reset();
        }
        /// <summary>
        /// Copies the order's number, shop type, receiver contact, INN, address parts and products
        /// into the form properties through their setters, so each assignment notifies only if the
        /// value actually changes. Source.Receiver must be non-null, since its fields are read
        /// without a check.
        /// </summary>
        public void reset()
        {
            Number = Source.Number;
            // An order without its own shop takes the shop type of AppContext.CurrentShop instead.
            if (Source.CurrentShop == null)
            {
                ShopType = AppContext.CurrentShop.ShopType;
            }
            else
            {
                ShopType = Source.CurrentShop.ShopType;
            }
            // Assigning through the setter also derives PostArea from this postcode, so PostArea
            // is not set separately here.
            PostCode = Source.Receiver.Postcode;
            RecipientName = Source.Receiver.Name;
            RecipientEmail = Source.Receiver.Email;
            RecipientINN = Source.DutyCpf;
            // A blank Tel gives Mobile alone; otherwise both are joined with a slash. For example,
            // Tel "123" and Mobile "456" give "123/456", and a null Mobile gives "123/".
            Phone = string.IsNullOrWhiteSpace(Source.Receiver.Tel) ? Source.Receiver.Mobile : Source.Receiver.Tel + "/" + Source.Receiver.Mobile;
            // The seller name always comes from AppContext.CurrentShop, even when the order
            // carries its own shop.
            SellerName = AppContext.CurrentShop.Nickname;
            Street = Source.Receiver.Street;
            House = "-";
            Flat = "-";
            // Rebuilt on every reset. The Y option is the one Shipping_method selects for names
            // containing 到库, and the N option is used for all other names.
            GoodstypeList = new List<QUATAVIABusiness>()
            {
                 new QUATAVIABusiness("送货上门","N")
                 ,new QUATAVIABusiness("自提","Y")
               
            };
            RecProvince = Source.Receiver.Province;
            RecCity = Source.Receiver.City;

            // With no products, the existing ContainProduct is left as it was, which is null on
            // first construction.
            if (Source.Products != null && Source.Products.Count() > 0)
            {
                // Each source product is wrapped in a new OrderProduct, and ToArray materializes
                // them once before the collection is built.
                ContainProduct = new System.Collections.ObjectModel.ObservableCollection<OrderProduct>(Source.Products.Select(p => new OrderProduct(p)).ToArray());
            }
        }
        #region 持久化属性

        /// <summary>
        /// TariffType is set through its setter and so raises PropertyChanged. The
        /// additional-service list and its selection are written to their backing fields and raise
        /// nothing, so a bound view sees them only if it reads them after this runs.
        /// </summary>
        private void InitService()
        {
            MyTypes[] list = new MyTypes[]
              {
                   new MyTypes("246","Parcel warehouse-door"),
              };
            TariffTypes = new System.Collections.ObjectModel.ObservableCollection<MyTypes>(list);
            // First throws on an empty sequence, so each list here must keep at least one entry.
            TariffType = TariffTypes.First();
            List<MyTypes> services = new List<MyTypes>
            {
                //投保服务  
                new MyTypes("2", "Insurance"),
                //周末送货  
                new MyTypes("3", "Delivery in weekend"),
                //收件人城市自提  
                new MyTypes("17", "Delivery in the recipient's city"),
                //寄件人城市寄件  
                new MyTypes("16", "Pick up in the sender's city"),
                //Inspection attachments值为37  
                new MyTypes("37", "Inspection attachments"),
                //Partial delivery值为36  
                new MyTypes("36", "Partial delivery"),
                //30 Trying at home  
                new MyTypes("30", "Trying at home"),
            };
            _additionalServices = new System.Collections.ObjectModel.ObservableCollection<MyTypes>(services);
            _additionalService = _additionalServices.First();
        }
        #endregion

        #region 页面显示属性
        /// <summary>
        /// Replaced only inside this class, and without notification.
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<MyTypes> TariffTypes { get; private set; }
        private System.Collections.ObjectModel.ObservableCollection<MyTypes> _additionalServices;
        public System.Collections.ObjectModel.ObservableCollection<MyTypes> AdditionalServices
        {
            get { return _additionalServices; }
            set
            {
                // Reference comparison: assigning the same collection instance again raises
                // nothing, even if its content changed.
                if (_additionalServices != value)
                {
                    _additionalServices = value;
                    OnPropertyChanged("AdditionalServices");
                }
            }
        }
        #endregion

        #region INotifyPropertyChanged Members

        /// <summary>
        /// NonSerialized can only mark a field, so the event is declared with explicit accessors
        /// over this field to keep subscribers out of binary serialization.
        /// </summary>
        [NonSerialized]
        private PropertyChangedEventHandler _propertyChanged;
        public event PropertyChangedEventHandler PropertyChanged
        {
            add { _propertyChanged += value; }
            remove { _propertyChanged -= value; }
        }

        /// <summary>
        /// Virtual so a derived type can override how every change notification is raised.
        /// </summary>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion

        /// <summary>
        /// 获取源订单
        /// </summary>
        public LogisticsOrder2 Source { get; private set; }

        /// <summary>
        /// 货店类型
        /// </summary>
        private JSON.GTA.API.Contract.ShopType _shopType;
        public JSON.GTA.API.Contract.ShopType ShopType
        {
            get { return _shopType; }
            set
            {
                if (_shopType != value)
                {
                    _shopType = value;
                    OnPropertyChanged("ShopType");
                }
            }
        }
        /// <summary>
        /// 订单号
        /// </summary>
        private string _number;
        public string Number
        {
            get { return _number; }
            set
            {
                // String != compares content, so assigning equal text held in a different string
                // instance raises nothing.
                if (_number != value)
                {
                    _number = value;
                    OnPropertyChanged("Number");
                }
            }
        }

        /// <summary>
        ///  收件城市(市)
        /// </summary>
        private string _recCity;
        public string RecCity
        {
            get { return _recCity; }
            set
            {
                if (_recCity != value)
                {
                    _recCity = value;
                    OnPropertyChanged("RecCity");
                }
            }
        }

        /// <summary>
        /// 收件省份(省)
        /// </summary>
        private string _recProvince;
        public string RecProvince
        {
            get { return _recProvince; }
            set
            {
                if (_recProvince != value)
                {
                    _recProvince = value;
                    OnPropertyChanged("RecProvince");
                }
            }
        }

        private QUATAVIABusiness shipping_method;
        /// <summary>
        /// Setting a new value also chooses Goodstype from GoodstypeList: a name containing 到库
        /// selects the Y entry, and any other name selects the N entry. The value and its Name must
        /// not be null, and GoodstypeList must already be filled (as reset does), or the lookup
        /// throws. A missing entry leaves Goodstype null.
        /// </summary>
        public QUATAVIABusiness Shipping_method
        {
            get { return shipping_method; }
            set
            {
                if (shipping_method != value)
                {
                    shipping_method = value;
                    OnPropertyChanged("Shipping_method");
                    if (shipping_method.Name.Contains("到库"))
                    {
                        Goodstype = GoodstypeList.FirstOrDefault(s => s.Value == "Y");
                    }
                    else
                    {
                        Goodstype = GoodstypeList.FirstOrDefault(s => s.Value == "N");
                    }
                    OnPropertyChanged("Goodstype");
                }
            }
        }
        private QUATAVIABusiness _goodstype;
        public QUATAVIABusiness Goodstype
        {
            get { return _goodstype; }
            set
            {
                if (_goodstype != value)
                {
                    _goodstype = value;
                    OnPropertyChanged("Goodstype");
                }
            }
        }
        private List<QUATAVIABusiness> _goodstypeList;
        /// <summary>
        /// A plain List, not an observable collection, so bindings see only whole-list replacement,
        /// not edits to its items.
        /// </summary>
        public List<QUATAVIABusiness> GoodstypeList
        {
            get { return _goodstypeList; }
            set
            {
                if (_goodstypeList != value)
                {
                    _goodstypeList = value;
                    OnPropertyChanged("GoodstypeList");
                }
            }
        }


        /// <summary>
        /// 收货邮编
        /// </summary>
        private string _postCode;
        public string PostCode
        {
            get { return _postCode; }
            set
            {
                if (_postCode != value)
                {
                    _postCode = value;
                    OnPropertyChanged("PostCode");
                    //根據收貨郵編獲取郵區
                    double postcodeOfDouble = 0.0;
                    // The postcode is parsed as a double to look up its postal zone in
                    // Helper.PostAreaDic. A failed parse leaves 0.0, which is looked up like any
                    // other key, and leading zeros are lost, so "010000" is looked up as 10000. If
                    // the dictionary maps 100000 to 3, PostCode "100000" gives PostArea "3区"; a
                    // key that is not found gives "无分区".
                    double.TryParse(value, out postcodeOfDouble);
                    if (Helper.PostAreaDic.ContainsKey(postcodeOfDouble))
                    {
                        PostArea = string.Format("{0}区", Helper.PostAreaDic[postcodeOfDouble]);
                    }
                    else
                    {
                        PostArea = "无分区";
                    }
                }
            }
        }

        /// <summary>
        /// Normally derived by the PostCode setter, but still publicly settable; a later PostCode
        /// change overwrites any value set directly.
        /// </summary>
        private string _postArea;
        /// <summary>
        /// 邮区
        /// </summary>
        public string PostArea
        {
            get { return _postArea; }
            set
            {
                if (_postArea != value)
                {
                    _postArea = value;
                    OnPropertyChanged("PostArea");
                }
            }
        }

        /// <summary>
        /// 收件人姓名
        /// </summary>
        private string _recipientName;
        public string RecipientName
        {
            get { return _recipientName; }
            set
            {
                if (_recipientName != value)
                {
                    _recipientName = value;
                    OnPropertyChanged("RecipientName");
                }
            }
        }

        /// <summary>
        /// 收件人邮箱
        /// </summary>
        private string _recipientEmail;
        public string RecipientEmail
        {
            get { return _recipientEmail; }
            set
            {
                if (_recipientEmail != value)
                {
                    _recipientEmail = value;
                    OnPropertyChanged("RecipientEmail");
                }
            }
        }

        /// <summary>
        /// 收件人身份证号码
        /// </summary>
        private string _recipientINN;
        public string RecipientINN
        {
            get { return _recipientINN; }
            set
            {
                if (_recipientINN != value)
                {
                    _recipientINN = value;
                    OnPropertyChanged("RecipientINN");
                }
            }
        }


        /// <summary>
        /// 收件人手机
        /// </summary>
        private string _phone;
        public string Phone
        {
            get { return _phone; }
            set
            {
                if (_phone != value)
                {
                    _phone = value;
                    OnPropertyChanged("Phone");
                }
            }
        }
        private MyTypes _tariffType;
        /// <summary>
        /// 物流产品
        /// </summary> 
        public MyTypes TariffType
        {
            get { return _tariffType; }
            set
            {
                if (_tariffType != value)
                {
                    _tariffType = value;
                    OnPropertyChanged("TariffType");
                }
            }
        }


        private string _comment;
        /// <summary>
        /// 备注
        /// </summary>
        public string Comment
        {
            get { return _comment; }
            set
            {
                if (_comment != value)
                {
                    _comment = value;
                    OnPropertyChanged("Comment");
                }
            }
        }

        /// <summary>
        /// 卖家名称
        /// </summary>
        private string _sellerName;
        public string SellerName
        {
            get { return _sellerName; }
            set
            {
                if (_sellerName != value)
                {
                    _sellerName = value;
                    OnPropertyChanged("SellerName");
                }
            }
        }

        /// <summary>
        /// 发件人名称
        /// </summary>
        private string _shipperName;
        public string ShipperName
        {
            get { return _shipperName; }
            set
            {
                if (_shipperName != value)
                {
                    _shipperName = value;
                    OnPropertyChanged("ShipperName");
                }
            }
        }

        /// <summary>
        /// 发件人地址
        /// </summary>
        private string _shipperAddress;
        public string ShipperAddress
        {
            get { return _shipperAddress; }
            set
            {
                if (_shipperAddress != value)
                {
                    _shipperAddress = value;
                    OnPropertyChanged("ShipperAddress");
                }
            }
        }

        /// <summary>
        /// Link
        /// </summary>
        private string _link;
        public string Link
        {
            get { return _link; }
            set
            {
                if (_link != value)
                {
                    _link = value;
                    OnPropertyChanged("Link");
                }
            }
        }

        /// <summary>
        /// 街道
        /// </summary>
        private string _street;
        public string Street
        {
            get { return _street; }
            set
            {
                if (_street != value)
                {
                    _street = value;
                    OnPropertyChanged("Street");
                }
            }
        }

        /// <summary>
        /// 门牌号
        /// </summary>
        private string _house;
        public string House
        {
            get { return _house; }
            set
            {
                if (_house != value)
                {
                    _house = value;
                    OnPropertyChanged("House");
                }
            }
        }

        /// <summary>
        /// 房间号
        /// </summary>
        private string _flat;
        public string Flat
        {
            get { return _flat; }
            set
            {
                if (_flat != value)
                {
                    _flat = value;
                    OnPropertyChanged("Flat");
                }
            }
        }

        /// <summary>
        /// 包裹中的产品
        /// </summary>
        private System.Collections.ObjectModel.ObservableCollection<OrderProduct> _containProduct;
        /// <summary>
        /// Replacing the collection raises ContainProduct, but items added or removed are reported
        /// only by the ObservableCollection itself.
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<OrderProduct> ContainProduct
        {
            get { return _containProduct; }
            set
            {
                if (_containProduct != value)
                {
                    _containProduct = value;
                    OnPropertyChanged("ContainProduct");
                }
            }
        }

        /// <summary>
        /// 增值服务
        /// </summary>
        private MyTypes _additionalService;
        public MyTypes AdditionalService
        {
            get { return _additionalService; }
            set
            {
                if (_additionalService != value)
                {
                    _additionalService = value;
                    OnPropertyChanged("AdditionalService");
                }
            }
        }
        private QUATAVIABusiness _pvz;
        public QUATAVIABusiness Pvz
        {
            get { return _pvz; }
            set
            {
                if (_pvz != value)
                {
                    _pvz = value;
                    OnPropertyChanged("Pvz");
                }
            }
        }
        /// <summary>
        /// Like GoodstypeList, a plain List, so only replacing the whole list notifies bindings.
        /// </summary>
        private List<QUATAVIABusiness> _pvzList;
        public List<QUATAVIABusiness> PvzList
        {
            get { return _pvzList; }
            set
            {
                if (_pvzList != value)
                {
                    _pvzList = value;
                    OnPropertyChanged("PvzList");
                }
            }
        }
        private double _actualWeight;
        /// <summary>
        /// 重量
        /// </summary> 
        public double ActualWeight
        {
            get { return _actualWeight; }
            set
            {
                if (_actualWeight != value)
                {
                    _actualWeight = value;
                    OnPropertyChanged("ActualWeight");
                }
            }
        }
        /// <summary>
        /// LengthDu, WidthDu and HeightDu start at 0, because nothing in this class assigns them.
        /// </summary>
        private double _lengthDu;
        /// <summary>
        /// 包裹长
        /// </summary>
        public double LengthDu
        {
            get { return _lengthDu; }
            set
            {
                if (_lengthDu != value)
                {
                    _lengthDu = value;
                    OnPropertyChanged("LengthDu");
                }
            }
        }

        private double _widthDu;
        /// <summary>
        /// 包裹宽
        /// </summary>
        public double WidthDu
        {
            get { return _widthDu; }
            set
            {
                if (_widthDu != value)
                {
                    _widthDu = value;
                    OnPropertyChanged("WidthDu");
                }
            }
        }

        private double _heightDu;
        /// <summary>
        /// 包裹高
        /// </summary>
        public double HeightDu
        {
            get { return _heightDu; }
            set
            {
                if (_heightDu != value)
                {
                    _heightDu = value;
                    OnPropertyChanged("HeightDu");
                }
            }
        }
        private bool _isSubmitted;
        /// <summary>
        /// 是否已经提交成功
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
        /// 提交失败错误信息
        /// </summary> 
        private string _errorMessage;
        /// <summary>
        /// HasErrorMessage has no setter of its own, so it is announced here whenever the message
        /// it derives from changes.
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
                    OnPropertyChanged("HasErrorMessage");
                }
            }
        }

        /// <summary>
        /// 是否包含错误信息
        /// </summary> 
        public bool HasErrorMessage
        {
            // A message made only of whitespace counts as no error.
            get { return !string.IsNullOrWhiteSpace(ErrorMessage); }
        }

        #region IDataErrorInfo Members

        public string Error
        {
            get
            {
                // Runs the indexer for five names. Only RecCity and PostCode have cases there, so
                // the other three yield empty strings and are filtered out.
                string[] props = new string[] { this["RecCity"], this["PostCode"], this["RecipientCountry"], this["ZxType"], this["PostArea"] };
                // Example: a blank RecCity and PostCode "12a" join into two lines, the city
                // message first and then the six-digit message. With no problems the result is
                // empty.
                return string.Join(Environment.NewLine, props.Where(e => !string.IsNullOrWhiteSpace(e)).ToArray());
            }
        }

        /// <summary>
        /// Column names without a case, and columns that pass, return string.Empty, which
        /// IDataErrorInfo treats as valid.
        /// </summary>
        public string this[string columnName]
        {
            get
            {
                switch (columnName)
                {
                    case "RecCity":
                        if (string.IsNullOrWhiteSpace(RecCity))
                        {
                            return "此收件城市没有对应的城市代码，请换邻近城市！";
                        }
                        break;
                    case "PostCode":
                        {
                            // The blank case is reported before the format check, so the regex
                            // never sees null.
                            if (string.IsNullOrWhiteSpace(PostCode)) return "邮编不能为空!";
                            // Exactly six digits are required: "123456" passes, while "12345" and
                            // "12345a" fail. In .NET, \d also matches non-ASCII decimal digits.
                            if (!new System.Text.RegularExpressions.Regex(@"^\d{6}$").IsMatch(PostCode)) return "邮编只能是6位纯数字!";
                            break;
                        }
                }
                return string.Empty;
            }
        }

        #endregion
    }
}
