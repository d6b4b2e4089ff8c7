/*
 * Editable view of a LogisticsOrder2 for order entry. Reset copies the receiver, reference,
 * tracking and remark fields from the source order into change-notifying properties, wraps each
 * product in an OrderProduct and picks a shop type. IDataErrorInfo reports a blank consignee name
 * or a missing shipping channel to bound controls. Verify, ForceVerify and Insurance hold entries
 * from the static option dictionaries, so selectors can bind to them. Imlb2cChannel and
 * Imlb2cWareHouse are plain holders for a shipping channel and a warehouse.
 */
using JSON.GTA.API.Contract;
using JSON.GTA.Logistics;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;

namespace JSON.GTA.Logistics.Imlb2c
{
    public class Imlb2cOrder : INotifyPropertyChanged, IDataErrorInfo
    {
        /// <summary>
        /// Handlers are kept out of binary serialization of the order; the event routes to this
        /// explicit field so the attribute has a field to apply to.
        /// </summary>
        [NonSerialized]
        private PropertyChangedEventHandler _propertyChanged;

        public event PropertyChangedEventHandler PropertyChanged
        {
            add { _propertyChanged += value; }
            remove { _propertyChanged -= value; }
        }

        /// <summary>
        /// Every setter below calls this only when its stored value actually changes.
        /// </summary>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (_propertyChanged != null)
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        public Imlb2cOrder(LogisticsOrder2 order)
        {
            // A null order is rejected before Reset runs, because Reset dereferences Source and
            // several of its nested members.
            if (order == null)
                throw new ArgumentNullException("data");
            Source = order;
            // Reset fills the editable fields, so a new instance starts as a copy of the source
            // order.
            Reset();
        }

        #region 物流信息

        /// <summary>
        /// 审核方式
        /// </summary>
        public static Dictionary<int, string> Verifys = new Dictionary<int, string> {
            { 0,"新建不审核"},
            { 1,"新建并审核" }
        };
        /// <summary>
        /// 强制标记
        /// </summary>
        public static Dictionary<int, string> ForceVerifys = new Dictionary<int, string> {
            { 0,"不强制"},
            { 1,"强制" }
        };

        /// <summary>
        /// 保价标识
        /// </summary>
        public static Dictionary<int, string> Insurances = new Dictionary<int, string> {
            { 0,"否"},
            { 1,"是"}
        };
        /// <summary>
        /// The order this view was built from; calling Reset again re-reads it and discards edits
        /// to the copied fields.
        /// </summary>
        public LogisticsOrder2 Source { get; private set; }

        private ObservableCollection<OrderProduct> _containProduct;
        /// <summary>
        /// Notification fires only when a different collection instance is assigned; changes inside
        /// the collection are reported by the ObservableCollection itself.
        /// </summary>
        public ObservableCollection<OrderProduct> ContainProduct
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

        private ShopType _shopType;
        public ShopType ShopType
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
        /// Overwrites the editable fields with values from Source. Shipping_method, Insurance,
        /// InsuranceValue, Consignee_company, Consignee_email, DoorNo, ErrorMessage and IsSubmitted
        /// are not touched and keep their current values.
        /// </summary>
        public void Reset()
        {
            Reference_no = Source.Number;
            Consignee_name = Source.Receiver.Name;
            // Receiver, its Country and OldLogistics are dereferenced without null checks, so the
            // source order must carry all of them.
            Consignee_countrycode = Source.Receiver.Country.Code;
            Consignee_province = Source.Receiver.Province;
            Consignee_city = Source.Receiver.City;
            Consignee_street1 = Source.Receiver.Street1;
            Consignee_street2 = Source.Receiver.Street2;
            Consignee_postcode = Source.Receiver.Postcode;
            Consignee_telephone = Source.Receiver.Tel;
            Consignee_mobile = Source.Receiver.Mobile;
            Consignee_certificate = Source.DutyCpf;
            TrackNum = Source.OldLogistics.TrackingNumber;
            // Both selectors default to their key-1 entries. If no entry has that key,
            // FirstOrDefault returns a pair with key 0 and a null value.
            Verify = Verifys.FirstOrDefault(s => s.Key == 1);
            ForceVerify = ForceVerifys.FirstOrDefault(s => s.Key == 1);

            Remark = Source.Remark;
            // When the source has no products, ContainProduct keeps its previous value, which is
            // null for a new instance.
            if ((Source.Products != null) && (Source.Products.Count() > 0))
            {
                ContainProduct = new ObservableCollection<OrderProduct>(
                    Source.Products
                    .Select(p => new OrderProduct(p))
                    .ToArray());
            }
            // An order without its own shop falls back to the shop type of the application's
            // current shop.
            if (Source.CurrentShop == null)
            {
                ShopType = AppContext.CurrentShop.ShopType;
            }
            else
            {
                ShopType = Source.CurrentShop.ShopType;
            }
        }

        private string reference_no;
        public string Reference_no
        {
            get { return reference_no; }
            set
            {
                if (reference_no != value)
                {
                    reference_no = value;
                    OnPropertyChanged("Reference_no");
                }
            }
        }

        private Imlb2cChannel shipping_method;
        public Imlb2cChannel Shipping_method
        {
            get { return shipping_method; }
            set
            {
                // Channels are compared by reference, so selecting a distinct object with the same
                // code still raises a change.
                if (shipping_method != value)
                {
                    shipping_method = value;
                    OnPropertyChanged("Shipping_method");
                }
            }
        }

        private string _trackNum;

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

        private KeyValuePair<int, string> _verify;

        ///<summary>
        ///审核 1|新建并审 0|新建不审  默认新建并审
        ///</summary>
        public KeyValuePair<int, string> Verify
        {
            get { return _verify; }
            set
            {
                // Only the key decides whether a change is raised; a pair with the same key but
                // different text is ignored.
                if (_verify.Key != value.Key)
                {
                    _verify = value;
                    OnPropertyChanged("Verify");
                }
            }
        }

        private KeyValuePair<int, string> _forceVerify;

        /// <summary>
        /// 强制审核
        /// </summary>
        public KeyValuePair<int, string> ForceVerify
        {
            get { return _forceVerify; }
            set
            {
                // As with Verify, only the key is compared before the value is stored.
                if (_forceVerify.Key != value.Key)
                {
                    _forceVerify = value;
                    OnPropertyChanged("ForceVerify");
                }
            }
        }

        private KeyValuePair<int, string> _insurance;

        /// <summary>
        /// 保险
        /// </summary>
        public KeyValuePair<int, string> Insurance
        {
            get { return _insurance; }
            set
            {
                // Unlike Verify and ForceVerify, a change here is detected by the display text
                // rather than by the key.
                if (_insurance.Value != value.Value)
                {
                    _insurance = value;
                    OnPropertyChanged("Insurance");
                }
            }
        }

        private int insuranceValue;

        /// <summary>
        /// 保险价值
        /// </summary>
        public int InsuranceValue
        {
            get { return insuranceValue; }
            set
            {
                if (insuranceValue != value)
                {
                    insuranceValue = value;
                    OnPropertyChanged("InsuranceValue");
                }
            }
        }

        private string consignee_name;

        /// <summary>
        /// 收货人姓名
        /// </summary>
        public string Consignee_name
        {
            get { return consignee_name; }
            set
            {
                if (consignee_name != value)
                {
                    consignee_name = value;
                    OnPropertyChanged("Consignee_name");
                }
            }
        }
        private string consignee_company;

        /// <summary>
        /// 买家公司名
        /// </summary>
        public string Consignee_company
        {
            get { return consignee_company; }
            set
            {
                if (consignee_company != value)
                {
                    consignee_company = value;
                    OnPropertyChanged("Consignee_company");
                }
            }
        }
        private string consignee_countrycode;

        /// <summary>
        /// 买家国家代码
        /// </summary>
        public string Consignee_countrycode
        {
            get { return consignee_countrycode; }
            set
            {
                if (consignee_countrycode != value)
                {
                    consignee_countrycode = value;
                    OnPropertyChanged("Consignee_countrycode");
                }
            }
        }
        private string consignee_province;

        /// <summary>
        /// 省州
        /// </summary>
        public string Consignee_province
        {
            get { return consignee_province; }
            set
            {
                if (consignee_province != value)
                {
                    consignee_province = value;
                    OnPropertyChanged("Consignee_province");
                }
            }
        }
        private string consignee_city;

        /// <summary>
        /// 市
        /// </summary>
        public string Consignee_city
        {
            get { return consignee_city; }
            set
            {
                if (consignee_city != value)
                {
                    consignee_city = value;
                    OnPropertyChanged("Consignee_city");
                }
            }
        }
        private string consignee_street1;

        /// <summary>
        /// 地址1
        /// </summary>
        public string Consignee_street1
        {
            get { return consignee_street1; }
            set
            {
                if (consignee_street1 != value)
                {
                    consignee_street1 = value;
                    OnPropertyChanged("Consignee_street1");
                }
            }
        }
        private string consignee_street2;

        /// <summary>
        /// 地址2
        /// </summary>
        public string Consignee_street2
        {
            get { return consignee_street2; }
            set
            {
                if (consignee_street2 != value)
                {
                    consignee_street2 = value;
                    OnPropertyChanged("Consignee_street2");
                }
            }
        }

        private string _doorNo;

        /// <summary>
        /// 门牌号信息/barcode
        /// </summary>
        public string DoorNo
        {
            get { return _doorNo; }
            set
            {
                if (_doorNo != value)
                {
                    _doorNo = value;
                    OnPropertyChanged("DoorNo");
                }
            }
        }

        private string _remark;

        /// <summary>
        /// 订单备注
        /// </summary>
        public string Remark
        {
            get { return _remark; }
            set
            {
                if (_remark != value)
                {
                    _remark = value;
                    OnPropertyChanged("Remark");
                }
            }
        }

        private string consignee_postcode;

        /// <summary>
        /// 邮编
        /// </summary>
        public string Consignee_postcode
        {
            get { return consignee_postcode; }
            set
            {
                if (consignee_postcode != value)
                {
                    consignee_postcode = value;
                    OnPropertyChanged("Consignee_postcode");
                }
            }
        }
        private string consignee_certificate;

        /// <summary>
        /// 买家证件号
        /// </summary>
        public string Consignee_certificate
        {
            get { return consignee_certificate; }
            set
            {
                if (consignee_certificate != value)
                {
                    consignee_certificate = value;
                    OnPropertyChanged("Consignee_certificate");
                }
            }
        }
        private string consignee_telephone;

        /// <summary>
        /// 电话
        /// </summary>
        public string Consignee_telephone
        {
            get { return consignee_telephone; }
            set
            {
                if (consignee_telephone != value)
                {
                    consignee_telephone = value;
                    OnPropertyChanged("Consignee_telephone");
                }
            }
        }
        private string consignee_mobile;

        /// <summary>
        /// 手机
        /// </summary>
        public string Consignee_mobile
        {
            get { return consignee_mobile; }
            set
            {
                if (consignee_mobile != value)
                {
                    consignee_mobile = value;
                    OnPropertyChanged("Consignee_mobile");
                }
            }
        }
        private string consignee_email;

        /// <summary>
        /// 邮箱
        /// </summary>
        public string Consignee_email
        {
            get { return consignee_email; }
            set
            {
                if (consignee_email != value)
                {
                    consignee_email = value;
                    OnPropertyChanged("Consignee_email");
                }
            }
        }

        private string _errorMessage;

        /// <summary>
        /// 错误消息
        /// </summary>
        public string ErrorMessage
        {
            get { return _errorMessage; }
            set
            {
                if (_errorMessage != value)
                {
                    _errorMessage = value;
                    // HasErrorMessage is computed from ErrorMessage, so its change is announced
                    // here for bound controls.
                    OnPropertyChanged("ErrorMessage");
                    OnPropertyChanged("HasErrorMessage");
                }
            }
        }

        public bool HasErrorMessage
        {
            // Any non-blank message counts as an error; a message of only whitespace counts as
            // none.
            get { return !string.IsNullOrWhiteSpace(ErrorMessage); }
        }

        private bool _isSubmitted;

        /// <summary>
        /// 是否已提交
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
        /// Summary for IDataErrorInfo: runs the two column checks and joins the non-blank messages
        /// with newlines. A missing name and a missing channel give two lines; a valid order gives
        /// an empty string.
        /// </summary>
        public string Error
        {
            get
            {
                string[] attrs = new string[] 
                {
                    this["Consignee_name"],
                    this["Shipping_method"],
                };
                return string.Join(Environment.NewLine, attrs.Where(e => !string.IsNullOrWhiteSpace(e)));
            }
        }

        /// <summary>
        /// Untyped, and settable only from inside this assembly.
        /// </summary>
        public object Warehouse { get; internal set; }
        #endregion

        /// <summary>
        /// Per-property validation. Only Consignee_name and Shipping_method are checked; every
        /// other column, and every valid value, returns an empty string, which binding treats as no
        /// error.
        /// </summary>
        public string this[string columnName]
        {
            get
            {
                switch (columnName)
                {
                    case "Consignee_name":
                        if (string.IsNullOrWhiteSpace(Consignee_name))
                            return Properties.Resources.NotNull;
                        break;
                    case "Shipping_method":
                        // A channel object whose Code is blank counts as no channel selected.
                        if (Shipping_method == null || string.IsNullOrWhiteSpace(Shipping_method.Code))
                            return "所选物流渠道不能为空";
                        break;
                }
                return string.Empty;
            }
        }
    }

    /// <summary>
    /// 物流渠道
    /// </summary>
    public class Imlb2cChannel
    {
        /// <summary>
        /// cn_name is stored as Name and en_name as Name_en; none of the values is checked.
        /// </summary>
        public Imlb2cChannel(string code, string cn_name, string en_name, string warehouse_code)
        {
            Code = code;
            Name = cn_name;
            Name_en = en_name;
            Warehouse_code = warehouse_code;
        }
        public string Code { get; private set; }
        public string Name { get; private set; }
        public string Name_en { get; private set; }
        public string Warehouse_code { get; private set; }
    }

    public class Imlb2cWareHouse
    {
        public Imlb2cWareHouse(long id, string code, string desc)
        {
            Warehouse_id = id;
            Warehouse_code = code;
            Warehouse_desc = desc;
        }
        public long Warehouse_id { get; private set; }
        public string Warehouse_code { get; private set; }
        public string Warehouse_desc { get; set; }
        /// <summary>
        /// Display text for lists; for example, description "Main" with code "W1" shows as
        /// Main(W1).
        /// </summary>
        public override string ToString()
        {
            return Warehouse_desc + "(" + Warehouse_code + ")";
        }
    }
}
