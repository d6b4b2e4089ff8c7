/*
 * Order is the editable, bindable copy of one LogisticsOrder2 used by the submit window. Reset
 * copies the receiver, tracking number, tax and product data from the source into properties whose
 * setters raise PropertyChanged only when a value really changes, and picks defaults for
 * insurance, battery and currency. Validation goes through IDataErrorInfo: the indexer reports a
 * missing logistics channel or the joined product errors, and Error gathers those messages. The
 * static Isinsurances and Batterys lists hold the choices for the two Channel-typed options and
 * are shared by every order.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Runtime.Serialization.Json;
using System.Xml.Serialization;
using JSON.GTA.API.Contract;
using JSON.GTA.BLL;

namespace JSON.GTA.Logistics.SYBERIX
{
    public class Order : INotifyPropertyChanged, IDataErrorInfo
    {
        #region 属性

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises PropertyChanged with the given name when a handler is attached. The setters pass
        /// their own property names, which must match exactly for bindings to refresh.
        /// </summary>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (this.PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Only the constructor assigns it, so Reset always reloads from the same source object.
        /// </summary>
        public LogisticsOrder2 Source { get; private set; }

        /// <summary>
        /// A null order throws ArgumentNullException; otherwise Reset fills the copied properties
        /// at once.
        /// </summary>
        public Order(LogisticsOrder2 order)
        {
            if (order == null)
            {
                throw new ArgumentNullException("data");
            }
            Source = order;
            Reset();
        }

        /// <summary>
        /// Overwrites only the fields it assigns. Length, Width, Height, OrderChannel,
        /// InsuranceValue, Remarks, RecipientCompany, RecipientHouseNo, ErrorMessage and
        /// IsSubmitted keep their current values, so resetting a submitted order leaves it marked
        /// as submitted.
        /// </summary>
        public void Reset()
        {
            OrderNumber = Source.Number;
            // Source.OldLogistics and Source.Receiver must be non-null, or Reset throws; with no
            // Country the country code stays null.
            TrackingNumber = Source.OldLogistics.TrackingNumber;
            RecipientName = Source.Receiver.Name;
            RecipientAddress = Source.Receiver.Street;
            RecipientAddress1 = Source.Receiver.Street1;
            RecipientAddress2 = Source.Receiver.Street2;
            RecipientCity = Source.Receiver.City;
            RecipientProvince = Source.Receiver.Province;
            RecipientPostCode = Source.Receiver.Postcode;
            RecipientCountryCode = Source.Receiver.Country == null ? null : Source.Receiver.Country.Code;
            RecipientTelephone = Source.Receiver.Tel;
            RecipientMobile = Source.Receiver.Mobile;
            RecipientEmail = Source.Receiver.Email;
            Taxno = Source.DutyCpf;
            // The first entries of the static lists become the defaults, so reordering those lists
            // changes the default for every order.
            Isinsurance = Isinsurances.FirstOrDefault();
            Battery = Batterys.FirstOrDefault();
            // Currency is fixed to USD on every reset.
            Currency = "USD";
            // ContainProduct is replaced only when the source has products. With none, it keeps
            // its previous collection, which is null for a newly built order.
            if (Source.Products != null && Source.Products.Count > 0)
            {
                ContainProduct = new ObservableCollection<OrderProduct>(Source.Products.Select(p => new OrderProduct(p)).ToArray());
            }

            // The weight is the sum of weight times quantity over the products; for example,
            // weights 2 and 3 with quantities 2 and 1 give 7.
            TotalWeight = 0;
            // A null Source.Products, which the check above allows, skips the loop; the
            // loop also replaces each item built above with a fresh OrderProduct.
            for (int i = 0; Source.Products != null && i < Source.Products.Count; i++)
            {
                // Replacing an item in place raises the collection's own change notification, not
                // ContainProduct's PropertyChanged.
                ContainProduct[i] = new OrderProduct(Source.Products[i]);
                TotalWeight += ContainProduct[i].ProductWeight * ContainProduct[i].ProductQuantity;
            }
            // Looked up for the source's shop before the switch, so CurrentShop must be non-null
            // even when the tax number goes unused.
            string taxnum = SettingBLL.CreateInstance().GetTax(Source.CurrentShop.ShopId);
            // ENoding takes the order's own IOSS number, UnEu and Tax take the shop's tax number,
            // and Normal clears it. Any other value leaves IossCode as it was before the reset.
            switch (Source.AlreadyTaxedType)
            {
                case JSON.GTA.Entity.EUOrderType.ENoding:
                    IossCode = Source.IossNum;
                    break;
                case JSON.GTA.Entity.EUOrderType.UnEu:
                    IossCode = taxnum;
                    break;
                case JSON.GTA.Entity.EUOrderType.Tax:
                    IossCode = taxnum;
                    break;
                case JSON.GTA.Entity.EUOrderType.Normal:
                    IossCode = "";
                    break;
                default:
                    break;
            }

        }

        /// <summary>
        /// 客户订单号
        /// </summary>
        public string OrderNumber
        {
            get
            {
                return _orderNumber;
            }
            // Like every setter in this class, it stores the value and raises PropertyChanged only
            // when the new value differs from the old one, so assigning the same value twice
            // notifies once.
            set
            {
                if (this._orderNumber != value)
                {
                    this._orderNumber = value;
                    OnPropertyChanged("OrderNumber");
                }
            }
        }
        private string _orderNumber;        //客户订单号

        /// <summary>
        /// 包裹重量
        /// </summary>
        public double TotalWeight
        {
            // Reset computes this from the products. Order does not recompute it when a product's
            // weight or quantity changes afterwards.
            get
            {
                return _totalWeight;
            }
            set
            {
                if (this._totalWeight != value)
                {
                    this._totalWeight = value;
                    OnPropertyChanged("TotalWeight");
                }
            }
        }
        private double _totalWeight; //包裹重量

        /// <summary>
        /// 长
        /// </summary>
        public double Length
        {
            get
            {
                // The package dimensions are never set by Reset; the Length, Width and Height menu
                // items of the submit window write them for all orders at once.
                return _length;
            }
            set
            {
                if (this._length != value)
                {
                    this._length = value;
                    OnPropertyChanged("Length");
                }
            }
        }
        private double _length;     //长

        /// <summary>
        /// 宽
        /// </summary>
        public double Width
        {
            get
            {
                return _width;
            }
            set
            {
                if (this._width != value)
                {
                    this._width = value;
                    OnPropertyChanged("Width");
                }
            }
        }
        private double _width; //宽

        /// <summary>
        /// 高
        /// </summary>
        public double Height
        {
            get
            {
                return _height;
            }
            set
            {
                if (this._height != value)
                {
                    this._height = value;
                    OnPropertyChanged("Height");
                }
            }
        }
        private double _height;//高

        /// <summary>
        /// 是否购买保险
        /// </summary>
        public Channel Isinsurance
        {
            get
            {
                return isinsurance;
            }
            set
            {
                // For the Channel-typed properties the comparison is by reference, since Channel
                // defines no equality of its own. A different Channel object with equal values
                // therefore still raises a notification.
                if (this.isinsurance != value)
                {
                    this.isinsurance = value;
                    OnPropertyChanged("Isinsurance");
                }
            }
        }
        private Channel isinsurance;

        /// <summary>
        /// 电池类型
        /// </summary>
        public Channel Battery
        {
            get
            {
                return battery;
            }
            set
            {
                if (this.battery != value)
                {
                    this.battery = value;
                    OnPropertyChanged("Battery");
                }
            }
        }
        private Channel battery;

        /// <summary>
        /// 币种
        /// </summary>
        public string Currency
        {
            get
            {
                return _currency;
            }
            set
            {
                if (this._currency != value)
                {
                    this._currency = value;
                    OnPropertyChanged("Currency");
                }
            }
        }
        private string _currency;

        /// <summary>
        /// 保险价值(币种美元）
        /// </summary>
        public string InsuranceValue
        {
            get
            {
                // Kept as free text and left alone by Reset; nothing here checks that it holds a
                // number.
                return _insuranceValue;
            }
            set
            {
                if (this._insuranceValue != value)
                {
                    this._insuranceValue = value;
                    OnPropertyChanged("InsuranceValue");
                }
            }
        }
        private string _insuranceValue;

        /// <summary>
        /// 备注
        /// </summary>
        public string Remarks
        {
            get
            {
                // Left alone by Reset and not checked by the indexer.
                return remarks;

            }
            set
            {
                if (this.remarks != value)
                {
                    this.remarks = value;
                    OnPropertyChanged("Remarks");
                }
            }
        }
        private string remarks;

        /// <summary>
        /// 跟踪号
        /// </summary>
        public string TrackingNumber
        {
            get
            {
                return _trackingNumber;
            }
            set
            {
                // Reset copies it from the source's previous logistics record, so a reset restores
                // the earlier tracking number.
                if (this._trackingNumber != value)
                {
                    this._trackingNumber = value;
                    OnPropertyChanged("TrackingNumber");
                }
            }
        }
        private string _trackingNumber;

        /// <summary>
        /// 物流方式
        /// </summary>
        public Channel OrderChannel
        {
            get
            {
                return _orderChannel;
            }
            set
            {
                // A null value makes the indexer return the missing-channel message, so an order
                // without a channel always has a non-empty Error.
                if (this._orderChannel != value)
                {
                    this._orderChannel = value;
                    OnPropertyChanged("OrderChannel");
                }
            }
        }
        private Channel _orderChannel;

        /// <summary>
        /// 订单产品
        /// </summary>
        public ObservableCollection<OrderProduct> ContainProduct
        {
            get
            {
                return _containProduct;
            }
            set
            {
                // Assigning a new collection notifies; changes inside the collection raise only
                // its CollectionChanged event.
                if (this._containProduct != value)
                {
                    this._containProduct = value;
                    OnPropertyChanged("ContainProduct");
                }
            }
        }
        private ObservableCollection<OrderProduct> _containProduct;//订单产品


        /// <summary>
        /// 地址
        /// </summary>
        public string RecipientAddress
        {
            get
            {
                return _recipientAddress;
            }
            set
            {
                if (this._recipientAddress != value)
                {
                    this._recipientAddress = value;
                    OnPropertyChanged("RecipientAddress");
                }
            }
        }
        private string _recipientAddress;//地址


        /// <summary>
        /// 收件人姓名
        /// </summary>
        public string RecipientName
        {
            get
            {
                return _recipientName;
            }
            set
            {
                if (this._recipientName != value)
                {
                    this._recipientName = value;
                    OnPropertyChanged("RecipientName");
                }
            }
        }
        private string _recipientName;//收件人姓名

        /// <summary>
        /// 备用地址
        /// </summary>
        public string RecipientAddress1
        {
            get
            {
                return _recipientAddress1;
            }
            set
            {
                if (this._recipientAddress1 != value)
                {
                    this._recipientAddress1 = value;
                    OnPropertyChanged("RecipientAddress1");
                }
            }
        }
        private string _recipientAddress1;//备用地址

        /// <summary>
        /// 备用地址
        /// </summary>
        public string RecipientAddress2
        {
            get
            {
                return _recipientAddress2;
            }
            set
            {
                if (this._recipientAddress2 != value)
                {
                    this._recipientAddress2 = value;
                    OnPropertyChanged("RecipientAddress2");
                }
            }
        }
        private string _recipientAddress2;//备用地址

        /// <summary>
        /// 城市
        /// </summary>
        public string RecipientCity
        {
            get
            {
                return _recipientCity;
            }
            set
            {
                if (this._recipientCity != value)
                {
                    this._recipientCity = value;
                    OnPropertyChanged("RecipientCity");
                }
            }
        }
        private string _recipientCity;//城市

        /// <summary>
        /// 州/省
        /// </summary>
        public string RecipientProvince
        {
            get
            {
                return _recipientProvince;
            }
            set
            {
                if (this._recipientProvince != value)
                {
                    this._recipientProvince = value;
                    OnPropertyChanged("RecipientProvince");
                }
            }
        }
        private string _recipientProvince;//州省

        /// <summary>
        /// 邮编
        /// </summary>
        public string RecipientPostCode
        {
            get
            {
                return _recipientPostCode;
            }
            set
            {
                if (this._recipientPostCode != value)
                {
                    this._recipientPostCode = value;
                    OnPropertyChanged("RecipientPostCode");
                }
            }
        }
        private string _recipientPostCode;//邮编

        /// <summary>
        /// 收件人税号
        /// </summary>
        public string Taxno
        {
            get
            {
                return _taxno;
            }
            // Reset fills it from the source's DutyCpf value.
            set
            {
                if (this._taxno != value)
                {
                    this._taxno = value;
                    OnPropertyChanged("Taxno");
                }
            }
        }
        private string _taxno;//收件人税号

        /// <summary>
        /// ioss号
        /// </summary>
        public string IossCode
        {
            get
            {
                return _iossCode;
            }
            set
            {
                if (this._iossCode != value)
                {
                    this._iossCode = value;
                    OnPropertyChanged("IossCode");
                }
            }
        }
        private string _iossCode;//IOSS

        /// <summary>
        /// 国家
        /// </summary>
        public string RecipientCountryCode
        {
            get
            {
                return _recipientCountryCode;
            }
            set
            {
                if (this._recipientCountryCode != value)
                {
                    this._recipientCountryCode = value;
                    OnPropertyChanged("RecipientCountryCode");
                }
            }
        }
        private string _recipientCountryCode;

        /// <summary>
        /// 电话
        /// </summary>
        public string RecipientTelephone
        {
            get
            {
                return _recipientTelephone;
            }
            set
            {
                if (this._recipientTelephone != value)
                {
                    this._recipientTelephone = value;
                    OnPropertyChanged("RecipientTelephone");
                }
            }
        }
        private string _recipientTelephone;

        /// <summary>
        /// 移动电话
        /// </summary>
        public string RecipientMobile
        {
            get
            {
                return _recipientMobile;
            }
            set
            {
                if (this._recipientMobile != value)
                {
                    this._recipientMobile = value;
                    OnPropertyChanged("RecipientMobile");
                }
            }
        }
        private string _recipientMobile;

        /// <summary>
        /// 邮箱
        /// </summary>
        public string RecipientEmail
        {
            get
            {
                return _recipientEmail;
            }
            set
            {
                if (this._recipientEmail != value)
                {
                    this._recipientEmail = value;
                    OnPropertyChanged("RecipientEmail");
                }
            }
        }
        private string _recipientEmail;

        /// <summary>
        /// 公司
        /// </summary>
        public string RecipientCompany
        {
            // Unlike the other recipient fields, this one and RecipientHouseNo are not copied by
            // Reset, so they start null.
            get
            {
                return _recipientCompany;
            }
            set
            {
                if (this._recipientCompany != value)
                {
                    this._recipientCompany = value;
                    OnPropertyChanged("RecipientCompany");
                }
            }
        }
        private string _recipientCompany;

        /// <summary>
        /// 门牌
        /// </summary>
        public string RecipientHouseNo
        {
            get
            {
                return _recipientHouseNo;
            }
            set
            {
                if (this._recipientHouseNo != value)
                {
                    this._recipientHouseNo = value;
                    OnPropertyChanged("RecipientHouseNo");
                }
            }
        }
        private string _recipientHouseNo;

        public string ErrorMessage
        {
            get
            {
                return this._errorMessage;
            }
            set
            {
                if (this._errorMessage != value)
                {
                    this._errorMessage = value;
                    this.OnPropertyChanged("ErrorMessage");
                    // HasErrorMessage is computed from ErrorMessage and has no setter, so its
                    // notification is raised here whenever ErrorMessage changes.
                    this.OnPropertyChanged("HasErrorMessage");
                }
            }
        }
        private string _errorMessage;

        public bool HasErrorMessage
        {
            get
            {
                // Blank or whitespace-only text counts as no error.
                return !string.IsNullOrWhiteSpace(this.ErrorMessage);
            }
        }

        /// <summary>
        /// 是否已提交
        /// </summary>
        public bool IsSubmitted
        {
            get
            {
                return _isSubmitted;
            }
            set
            {
                // The submit window removes orders with this flag set, either after a submit or
                // from its menu; Reset never clears it.
                if (this._isSubmitted != value)
                {
                    this._isSubmitted = value;
                    OnPropertyChanged("IsSubmitted");
                }
            }
        }
        private bool _isSubmitted;

        #endregion



        #region IDataErrorInfo 成员

        /// <summary>
        /// Joins the non-blank messages with Environment.NewLine. A missing channel plus one
        /// product error gives the channel message, a newline, then that error. With no problems
        /// the result is empty, never null.
        /// </summary>
        public string Error
        {
            get
            {
                string[] errorInfo = new[] 
                { 
                    this["OrderChannel"],  
                    this["Remark"]  ,
                    this["ContainProduct"]  
                };
                return string.Join(Environment.NewLine, errorInfo.Where(e => !string.IsNullOrWhiteSpace(e)));
            }
        }

        /// <summary>
        /// Returns an empty string, never null, for a valid field or any name it does not handle.
        /// Product errors are joined with \r\n, so several products with errors appear on separate
        /// lines.
        /// </summary>
        public string this[string columnName]
        {
            get
            {
                switch (columnName)
                {
                    case "OrderChannel":
                        return OrderChannel == null ? "物流方式不能为空" : string.Empty;
                    case "ContainProduct":


                        // A null ContainProduct yields no error; the product errors are joined
                        // twice, once to test and once to return.
                        if (ContainProduct != null && !string.IsNullOrWhiteSpace(string.Join("\r\n", ContainProduct.Select(o => o.Error).ToArray())))
                        {
                            return string.Join("\r\n", ContainProduct.Select(o => o.Error).ToArray());
                        }
                        break;
                    default:
                        break;
                }

                return string.Empty;
            }
        }

        /// <summary>
        /// A shared, mutable list used by every order: Reset assigns each order the first entry,
        /// and a combo box bound to it shows each entry's Name through Channel.ToString.
        /// </summary>
        public static List<Channel> Isinsurances = new List<Channel>
        { 
        new Channel("0","不参保",""),
        new Channel("1","按件","") ,
        new Channel("2","按比","") ,
        };

        /// <summary>
        /// Plays the same role for the battery option; its first entry is the default that Reset
        /// assigns.
        /// </summary>
        public static List<Channel> Batterys = new List<Channel>
        {
        new Channel("NOBattery","普货",""),
        new Channel("WithBattery","特货",""),
        };

        #endregion
    }
}
