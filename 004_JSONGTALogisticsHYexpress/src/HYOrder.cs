/*
 * Holds one order's editable shipment fields for a data-bound view, seeded from a LogisticsOrder2
 * that stays reachable as Source. The constructor calls Reset once, and Reset fills most fields
 * from Source or from fixed defaults. Each setter raises PropertyChanged only when the value
 * actually changes. The three static dictionaries supply the code/text pairs that the KeyValuePair
 * properties select from. Validation through IDataErrorInfo checks only that a consignee name is
 * present, while ErrorMessage and IsSubmitted carry per-order submission state for the view.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JSON.GTA.API.Contract;
using System.ComponentModel;
using System.Collections.ObjectModel;
using JSON.GTA.Entity;
using JSON.GTA.BLL;

namespace JSON.GTA.Logistics.HY_express
{
    public class HYOrder : INotifyPropertyChanged, IDataErrorInfo
    {
        /// <summary>
        /// Keys are the cargo-type codes for the order; Reset selects key 4 by default.
        /// </summary>
        public static Dictionary<int, string> Mail_cargo_types = new Dictionary<int, string>()
        {
            {1, "Gif礼品"},
            {2, "CommercialSample 商品货样"},
            {3, "Document 文件"},
            {4, "Other 其他"}
        };

        /// <summary>
        /// Reset selects "W" by default.
        /// </summary>
        public static Dictionary<string, string> Cargotypes = new Dictionary<string, string>()
        {
            {"W", "包裹"},
            {"D", "文件"},
            {"B", "袋子" },
        };

        /// <summary>
        /// Reset starts with "IO" and switches to "OT" only for ExceedThreshold orders.
        /// </summary>
        public static Dictionary<string, string> PrepaymentOfVats = new Dictionary<string, string>()
        {
            {"IO", "IOSS"},
            {"NI", "no-IOSS" },
            {"OT", "other" },
        };

        /// <summary>
        /// Backing delegate for the explicit event accessors. [NonSerialized] keeps subscribers out
        /// of any serialized form of the object.
        /// </summary>
        [NonSerialized]
        private PropertyChangedEventHandler _propertyChanged;

        public event PropertyChangedEventHandler PropertyChanged
        {
            add { _propertyChanged += value; }
            remove { _propertyChanged -= value; }
        }

        /// <summary>
        /// The null check makes raising the event a no-op when nothing is subscribed.
        /// </summary>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        public LogisticsOrder2 Source { get; private set; }

        /// <summary>
        /// Reset dereferences Source immediately, so a null order is rejected here.
        /// </summary>
        public HYOrder(LogisticsOrder2 order)
        {
            if (order == null)
            {
                throw new ArgumentNullException("data");
            }
            Source = order;
            // Reset must run after Source is assigned, because every value it reads comes from
            // Source.
            Reset();
        }

        /// <summary>
        /// Calling this again overwrites edits to the fields it sets. Fields it does not touch,
        /// such as Shipping_method, Consignee_company, Consignee_email, ErrorMessage and
        /// IsSubmitted, keep their current values.
        /// </summary>
        public void Reset()
        {
            Reference_no = Source.Number;
            TrackNum = Source.OldLogistics.TrackingNumber;
            // A zero declared weight falls back to 0.2. For example, DeclareWeight 0 gives 0.2f
            // and 1.5 gives 1.5f.
            Order_weight = Source.DeclareWeight == 0 ? 0.2f : (float)Source.DeclareWeight;
            // FirstOrDefault returns the matching pair; had the key been absent, it would yield a
            // default pair with key 0 and null text.
            Mail_cargo_type = Mail_cargo_types.FirstOrDefault(s => s.Key == 4);
            Cargotype = Cargotypes.FirstOrDefault(s => s.Key == "W");
            // Pieces always restart at 1, whatever the order's products are.
            Order_pieces = 1;
            Order_info = Source.Remark;
            Consignee_name = Source.Receiver.Name;
            Consignee_countrycode = Source.Receiver.Country.Code;
            Consignee_province = Source.Receiver.Province;
            Consignee_city = Source.Receiver.City;
            Consignee_street = Source.Receiver.Street;
            Consignee_postcode = Source.Receiver.Postcode;
            // A telephone that is blank or at most four characters long gives way to the mobile
            // number. For example, Tel "123" yields the mobile, while Tel "12345" is kept.
            if (string.IsNullOrWhiteSpace(Source.Receiver.Tel) || Source.Receiver.Tel.Length <= 4)
            {
                Consignee_telephone = Source.Receiver.Mobile;
            }
            else
            {
                Consignee_telephone = Source.Receiver.Tel;
            }
            Consignee_mobile = Source.Receiver.Mobile;
            // When Source has no products, ContainProduct keeps its current value: null on first
            // construction, or the previous list on a later Reset.
            if (Source.Products != null && Source.Products.Count() > 0)
            {
                ContainProduct = new ObservableCollection<OrderProduct>(Source.Products.Select(p => new OrderProduct(p)).ToArray());
            }
            PrepaymentOfVat = PrepaymentOfVats.FirstOrDefault(s => s.Key == "IO");
            // The shop's tax number is read once before the switch, because two branches use it.
            var tax = SettingBLL.CreateInstance().GetTax(Source.CurrentShop.ShopId);
            // The defaults assume an EU order. Only ExceedThreshold clears the number, selects
            // "OT" and sets IsEu to false.
            IsEu = true;
            // Any other AlreadyTaxedType keeps the "IO" and IsEu defaults and leaves IossNum
            // unchanged (null on first construction).
            switch (Source.AlreadyTaxedType)
            {
                case EUOrderType.EUNoThreshold:
                    // The order carries its own IOSS number, so the shop's number is not used
                    // here.
                    IossNum = Source.IossNum;
                    break;
                case EUOrderType.EUWithinThreshold:
                    IossNum = tax;
                    break;
                case EUOrderType.RUWithinThreshold:
                    IossNum = tax;
                    break;
                case EUOrderType.ExceedThreshold:
                    IossNum = "";
                    PrepaymentOfVat = PrepaymentOfVats.FirstOrDefault(s => s.Key == "OT");
                    IsEu = false;

                    break;
            }
        }
        #region 订单交运属性
        string reference_no;
        /// <summary>
        /// （交运单）物流订单号
        /// </summary>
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
        string _trackNum;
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
        /// Plain auto-property, so changing IsEu raises no PropertyChanged and bound views are not
        /// told.
        /// </summary>
        public bool IsEu { get; set; }

        MyType shipping_method;
        /// <summary>
        /// 邮寄方式
        /// </summary>
        public MyType Shipping_method
        {
            get { return shipping_method; }
            set
            {
                // MyType defines no equality of its own, so this compares references; assigning a
                // different instance with the same Name and Value still raises.
                if (shipping_method != value)
                {
                    shipping_method = value;
                    OnPropertyChanged("Shipping_method");
                }
            }
        }
        float order_weight;
        /// <summary>
        /// 订单重量
        /// </summary>
        public float Order_weight
        {
            get { return order_weight; }
            set
            {
                if (order_weight != value)
                {
                    order_weight = value;
                    OnPropertyChanged("Order_weight");
                }
            }
        }
        int order_pieces;
        /// <summary>
        /// 总件数
        /// </summary>
        public int Order_pieces
        {
            get { return order_pieces; }
            set
            {
                if (order_pieces != value)
                {
                    order_pieces = value;
                    OnPropertyChanged("Order_pieces");
                }
            }
        }
        KeyValuePair<int, string> mail_cargo_type;
        /// <summary>
        /// 物品类型
        /// </summary>
        public KeyValuePair<int, string> Mail_cargo_type
        {
            get { return mail_cargo_type; }
            set
            {
                // Pairs are compared by Key only, so a pair with the same key but different text
                // is neither stored nor announced.
                if (mail_cargo_type.Key != value.Key)
                {
                    mail_cargo_type = value;
                    OnPropertyChanged("Mail_cargo_type");
                }
            }
        }
        KeyValuePair<string,string> _cargotype;
        public KeyValuePair<string, string> Cargotype
        {
            get { return _cargotype; }
            set
            {
                // Compared by Key only, like Mail_cargo_type.
                if (_cargotype.Key != value.Key)
                {
                    _cargotype = value;
                    OnPropertyChanged("Cargotype");
                }
            }
        }
        KeyValuePair<string, string> _prepaymentOfVat;
        public KeyValuePair<string, string> PrepaymentOfVat
        {
            get { return _prepaymentOfVat; }
            set
            {
                // Compared by Key only; Reset moves this between "IO" and "OT".
                if (_prepaymentOfVat.Key != value.Key)
                {
                    _prepaymentOfVat = value;
                    OnPropertyChanged("PrepaymentOfVat");
                }
            }
        }
        string order_info;
        /// <summary>
        /// 订单备注
        /// </summary>
        public string Order_info
        {
            get { return order_info; }
            set
            {
                if (order_info != value)
                {
                    order_info = value;
                    OnPropertyChanged("Order_info");
                }
            }
        }
        string consignee_name;
        /// <summary>
        /// 收件人-姓名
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

        /// <summary>
        /// Reset never assigns Consignee_company or Consignee_email, so they hold whatever the user
        /// entered.
        /// </summary>
        string consignee_company;
        /// <summary>
        /// 收件人-公司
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

        string consignee_countrycode;
        /// <summary>
        /// 收件人-国家二字码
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

        string consignee_province;
        /// <summary>
        /// 收件人-省/州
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

        string consignee_city;
        /// <summary>
        /// 收件人-城市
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

        string consignee_street;
        /// <summary>
        /// 收件人-地址
        /// </summary>
        public string Consignee_street
        {
            get { return consignee_street; }
            set
            {
                if (consignee_street != value)
                {
                    consignee_street = value;
                    OnPropertyChanged("Consignee_street");
                }
            }
        }

        string consignee_postcode;
        /// <summary>
        /// 收件人-邮编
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

        string consignee_telephone;
        /// <summary>
        /// 收件人-电话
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

        string consignee_mobile;
        /// <summary>
        /// 收件人-手机号码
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

        string consignee_email;
        /// <summary>
        /// 收件人-电子邮箱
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

        /// <summary>
        /// IOSS税号
        /// </summary>
        string _iossNum;
        public string IossNum
        {
            get { return _iossNum; }
            set
            {
                if (_iossNum != value)
                {
                    _iossNum = value;
                    OnPropertyChanged("IossNum");
                }
            }
        }
        #endregion
        #region 产品清单属性
        /// <summary>
        /// Replacing the collection raises ContainProduct; adding or removing items raises only the
        /// collection's own events.
        /// </summary>
        ObservableCollection<OrderProduct> _containProduct;
        /// <summary>
        /// 订单中包含的产品信息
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
        #endregion
        #region 错误信息
        string _errorMessage;

        public string ErrorMessage
        {
            get { return _errorMessage; }
            set
            {
                if (_errorMessage != value)
                {
                    _errorMessage = value;
                    OnPropertyChanged("ErrorMessage");
                    // HasErrorMessage is computed from ErrorMessage, so its notification has to be
                    // raised here as well.
                    OnPropertyChanged("HasErrorMessage");
                }
            }
        }
        /// <summary>
        /// True only when ErrorMessage has visible text; null, empty and whitespace-only count as
        /// no error.
        /// </summary>
        public bool HasErrorMessage { get { return !string.IsNullOrWhiteSpace(ErrorMessage); } }

        /// <summary>
        /// Reset never clears this flag, so it survives a re-seed from Source.
        /// </summary>
        bool _isSubmitted;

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
        #endregion
        /// <summary>
        /// Joins the validated columns' messages with newlines and drops empty ones. With only
        /// Consignee_name checked, the result is either empty or that single message.
        /// </summary>
        public string Error
        {
            get
            {
                string[] items = new string[] { this["Consignee_name"] };
                return string.Join(Environment.NewLine, items.Where(e => !(string.IsNullOrWhiteSpace(e))).ToArray());
            }
        }

        /// <summary>
        /// Only Consignee_name is validated; every other column name yields an empty string,
        /// meaning no error.
        /// </summary>
        public string this[string columnName]
        {
            get
            {
                if (columnName == "Consignee_name")
                {
                    if (string.IsNullOrWhiteSpace(Consignee_name))
                    {
                        return Properties.Resources.NotNull;
                    }
                }
                return string.Empty;
            }
        }
    }
}
