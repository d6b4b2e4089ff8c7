/*
 * Wraps one LogisticsOrder2 as an editable, bindable order for submission. reset copies receiver,
 * declaration, product and tax data from Source into properties that raise change notifications.
 * Helper.GetRequestString later reads those properties to build the payload. The setters raise
 * PropertyChanged only on a real change, and InvoiceTitle and Skus also push their value into
 * every product row. IDataErrorInfo reports only a missing Channel.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using JSON.GTA.Entity;
using JSON.GTA.BLL;
using JSON.GTA.Model;

namespace JSON.GTA.Logistics.HualeiSystem
{
    public class HualeiSystemOrder : INotifyPropertyChanged, IDataErrorInfo
    {
        /// <summary>
        /// ShopType is stored before the null check because reset branches on it. A null order
        /// throws ArgumentNullException with parameter name "data", before reset runs.
        /// </summary>
        public HualeiSystemOrder(LogisticsOrder2 order, JSON.GTA.API.Contract.ShopType shopType)
        {
            this.ShopType = shopType;
            if (order == null)
            {
                throw new ArgumentNullException("data");
            }
            this.Source = order;
            this.reset();
        }

        /// <summary>
        /// Fixed at construction; reset uses it to decide whether BuyerID is built from product
        /// order ids.
        /// </summary>
        public JSON.GTA.API.Contract.ShopType ShopType
        {
            get;
            private set;
        }

        /// <summary>
        /// Re-derives the receiver, declaration, product, tax and display fields from Source,
        /// replacing any edits made to them. Channel, insurance and Order_ID are left alone. It
        /// requires non-null Source.Receiver, Source.OldLogistics, Source.CurrentShop and
        /// Source.Products.
        /// </summary>
        public void reset()
        {
          

            this.BuyerAddress = this.Source.Receiver.Street;
            this.BuyerCity = this.Source.Receiver.City;
            this.BuyerState = this.Source.Receiver.Province;
            this.BuyerPostCode = this.Source.Receiver.Postcode;
            this.BuyerPhone = this.Source.Receiver.Mobile;
            this.BuyerTelePhone = this.Source.Receiver.Tel;
            this.BuyerName = this.Source.Receiver.Name;
            // BuyerCountry is null when the receiver has no country or its code is not in
            // Country2Collection.
            this.BuyerCountry = Country2Collection.Current.FirstOrDefault(p => this.Source.Receiver.Country != null && p.Code == this.Source.Receiver.Country.Code);
            this.Weight = this.Source.DeclareWeight;
            this.InvoiceAmount = this.Source.DeclareValue;
            this.InvoicePcs = this.Source.Quantity;
            this.InvoiceTitle = this.Source.TradeName;
            // InvoiceWeight starts equal to Weight, since both come from DeclareWeight.
            // GetRequestString uses InvoiceWeight only when there are no product rows.
            this.InvoiceWeight = this.Source.DeclareWeight;
            this.Skus = this.Source.TradeNameCN;

            // The previous tracking number becomes Epcode, which is sent as
            // order_serveinvoicecode.
            this.Epcode = this.Source.OldLogistics.TrackingNumber;

            this.Remark = Source.Remark;
            ConsigneeTaxno = Source.DutyCpf;

        
            // Only DXW shops get a BuyerID here: the distinct product OrderIds joined by commas,
            // so A, A, B gives "A,B". Other shop types keep their current BuyerID, which is null
            // for a new order.
            if (ShopType == JSON.GTA.API.Contract.ShopType.DXW)
            {
                var ces = new List<string>();
                foreach (var p in Source.Products)
                {
                    ces.Add(p.OrderId);

                }

                this.BuyerID = string.Join(",", ces.Distinct());
            }
            DisplayText = null;
            // For example, products (S1, red) and (S2, blue) give "S1 red/S2 blue/". With no
            // products, DisplayText stays null.
            foreach (var item in Source.Products)
            {
                // DisplayText is cleared above and rebuilt on each reset.
                // Each entry is "code props/".
                DisplayText = DisplayText + item.SkuCode + " " + item.SkuProperties + "/";
            }
            // With no products, OrderProduct keeps its previous value, which is null for a new
            // order. GetRequestString then falls back to the order-level invoice fields.
            if (Source.Products != null && Source.Products.Count() > 0)
            {
                // Each source product is wrapped in a new OrderProduct, and these rows are what
                // the customs editor shows and removes.
                this.OrderProduct = new ObservableCollection<OrderProduct>(Source.Products.Select(p => new OrderProduct(p)).ToArray());
            }
            // Every reset clears Mailbox and sets the no-return choice.
            Mailbox = string.Empty;
            Untread = UntreadType.不退回;
            // IOSS is the default tax type, and only the OTHER case below changes it.
            ShipperTaxnotype = "IOSS";

            //获取shipper_taxnotype shipper_taxno
            var tax = BLL.SettingBLL.CreateInstance().GetTax(Source.CurrentShop.ShopId);
            // IOSS orders use their own IossNum, while BOSS and NOIOSS use the shop's number.
            // OTHER clears the number and switches the type to OTHER. Any other value leaves
            // ShipperTaxno unchanged.
            switch (Source.AlreadyTaxedType)
            {
                case EUOrderType.IOSS:
                    ShipperTaxno = Source.IossNum;
                    break;
                case EUOrderType.BOSS:
                    ShipperTaxno = tax;
                    break;
                case EUOrderType.NOIOSS:
                    ShipperTaxno = tax;
                    break;
                case EUOrderType.OTHER:

                    ShipperTaxno = "";
                    ShipperTaxnotype = "OTHER";
                    break;
            }
           
        }

        #region INotifyModel 成员

        /// <summary>
        /// NonSerialized keeps subscribers out of binary serialization. The explicit event
        /// accessors below route subscriptions into this field.
        /// </summary>
        [NonSerialized]
        private PropertyChangedEventHandler _propertyChanged;
        private string _remark;
        private string _buyerID;
        private string _buyerAddress;
        private string _buyerPhone;
        private string _buyerCity;
        private string _buyerName;
        private string _buyerPostCode;
        private string _buyerState;
        private string _buyerTelePhone;
        private Country2 _buyerCountry;
        private string _mailbox;
        private string _customerID;
        private string _customerUserID;
        private double? _invoiceAmount;
        private int _invoicePcs;
        private string _invoiceTitle;
        private double? _invoiceWeight;
        private string _sku;
        private ObservableCollection<OrderProduct> _orderProduct;
        private UntreadType _untread;
        private string _order_ID;
        private double _orderInsurance;
        private string _serveInvoiceCode;
        private HualeiSystemChannel _channel;
        private string _epcode;
        private double _weight;
        private string _errorMessage;
        private bool _isSubmitted;

        /// <summary>
        /// Filled from Source.DutyCpf in reset and sent as consignee_taxno.
        /// </summary>
        public string ConsigneeTaxno
        {
            get { return _consigneeTaxno; }
            set
            {
                if (_consigneeTaxno != value)
                {
                    _consigneeTaxno = value;
                    this.OnPropertyChanged("ConsigneeTaxno");
                }
            }
        }

        private string displayText;

        public string DisplayText
        {
            get { return displayText; }
            set
            {
                if (displayText != value)
                {
                    displayText = value;
                    this.OnPropertyChanged("DisplayText");
                }
            }
        }

        private string _consigneeTaxno;

        public string ShipperTaxnotype
        {
            get
            {
                return _shipperTaxnotype;
            }
            set
            {
                if (_shipperTaxnotype != value)
                {
                    _shipperTaxnotype = value;
                    this.OnPropertyChanged("ShipperTaxnotype");

                }
            }
        }
        string _shipperTaxnotype;


        /// <summary>
        /// reset fills this from IossNum, the shop's tax number, or an empty string, depending on
        /// the order's tax type.
        /// </summary>
        public string ShipperTaxno
        {
            get
            {
                return _shipperTaxno;
            }
            set
            {
                if (_shipperTaxno != value)
                {
                    _shipperTaxno = value;
                    this.OnPropertyChanged("ShipperTaxno");

                }
            }
        }
        string _shipperTaxno;


        public event PropertyChangedEventHandler PropertyChanged
        {
            add { this._propertyChanged += value; }
            remove { this._propertyChanged -= value; }
        }
        /// <summary>
        /// 引发PropertyChanged事件
        /// </summary>
        /// <param name="propertyName"></param>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            // When nobody is subscribed the field is null, and nothing is raised.
            if (this._propertyChanged != null)
                this._propertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }


        /// <summary>
        /// 备注
        /// </summary>
        public string Remark
        {
            get { return _remark; }

            set
            {
                if (_remark != value)
                {
                    _remark = value;
                    this.OnPropertyChanged("Remark");
                }
            }
        }


        /// <summary>
        /// 买家ID
        /// </summary>
        public string BuyerID
        {
            get { return _buyerID; }

            set
            {
                if (_buyerID != value)
                {
                    _buyerID = value;
                    this.OnPropertyChanged("BuyerID");
                }
            }
        }

        /// <summary>
        /// 买家地址
        /// </summary>
        public string BuyerAddress
        {
            get { return _buyerAddress; }
            set
            {
                if (_buyerAddress != value)
                {
                    _buyerAddress = value;
                    this.OnPropertyChanged("BuyerAddress");
                }
            }
        }
        /// <summary>
        /// 买家电话
        /// </summary>
        public string BuyerPhone
        {
            get { return _buyerPhone; }
            set
            {
                if (_buyerPhone != value)
                {
                    _buyerPhone = value;
                    this.OnPropertyChanged("BuyerPhone");
                }
            }
        }
        /// <summary>
        /// 城市
        /// </summary>
        public string BuyerCity
        {
            get { return _buyerCity; }
            set
            {
                if (_buyerCity != value)
                {
                    _buyerCity = value;
                    this.OnPropertyChanged("BuyerCity");
                }
            }
        }
        /// <summary>
        /// 买家姓名
        /// </summary>
        public string BuyerName
        {
            get { return _buyerName; }
            set
            {
                if (_buyerName != value)
                {
                    _buyerName = value;
                    this.OnPropertyChanged("BuyerName");
                }
            }
        }
        /// <summary>
        /// 邮编
        /// </summary>
        public string BuyerPostCode
        {
            get { return _buyerPostCode; }
            set
            {
                if (_buyerPostCode != value)
                {
                    _buyerPostCode = value;
                    this.OnPropertyChanged("BuyerPostCode");
                }
            }
        }
        /// <summary>
        /// 州
        /// </summary>
        public string BuyerState
        {
            get { return _buyerState; }
            set
            {
                if (_buyerState != value)
                {
                    _buyerState = value;
                    this.OnPropertyChanged("BuyerState");
                }
            }
        }
        /// <summary>
        /// 买家固定电话
        /// </summary>
        public string BuyerTelePhone
        {
            get { return _buyerTelePhone; }
            set
            {
                if (_buyerTelePhone != value)
                {
                    _buyerTelePhone = value;
                    this.OnPropertyChanged("BuyerTelePhone");
                }
            }
        }
        /// <summary>
        /// 国家
        /// </summary>
        public Country2 BuyerCountry
        {
            get { return _buyerCountry; }
            set
            {
                if (_buyerCountry != value)
                {
                    _buyerCountry = value;
                    this.OnPropertyChanged("BuyerCountry");
                }
            }
        }
        /// <summary>
        /// 买家邮箱
        /// </summary>
        public string Mailbox
        {
            get { return _mailbox; }
            set
            {
                if (_mailbox != value)
                {
                    _mailbox = value;
                    this.OnPropertyChanged("Mailbox");
                }
            }
        }

        /// <summary>
        /// 个人id 如果在物流方授权了公司账号使用，那这个值为空字符串，否则为授权公司客户ID 
        /// </summary>
        public string CustomerID
        {
            get { return _customerID; }
            set
            {
                if (_customerID != value)
                {
                    _customerID = value;
                    this.OnPropertyChanged("CustomerID");
                }
            }
        }
        /// <summary>
        /// 授权公司客户登录名 不参与签名 可空
        /// </summary>
        public string CustomerUserID
        {
            get { return _customerUserID; }
            set
            {
                if (_customerUserID != value)
                {
                    _customerUserID = value;
                    this.OnPropertyChanged("CustomerUserID");
                }
            }
        }
        /// <summary>
        /// 原始订单
        /// </summary>
        public LogisticsOrder2 Source
        {
            // Set once in the constructor. reset reads from it, and submit writes the result,
            // message and submitted flag back to it.
            get;
            private set;
        }


        /// <summary>
        /// 发票总价
        /// </summary>
        public double? InvoiceAmount
        {
            // The order-level declared value. It goes into submit's result, and into the single
            // invoice line when there are no product rows.
            get { return _invoiceAmount; }
            set
            {
                if (_invoiceAmount != value)
                {
                    _invoiceAmount = value;
                    this.OnPropertyChanged("InvoiceAmount");
                }
            }
        }
        /// <summary>
        /// 发票数量
        /// </summary>
        public int InvoicePcs
        {
            // Starts from Source.Quantity and is used only for the single invoice line built when
            // there are no product rows.
            get { return _invoicePcs; }
            set
            {
                if (_invoicePcs != value)
                {
                    _invoicePcs = value;
                    this.OnPropertyChanged("InvoicePcs");
                }
            }
        }
        /// <summary>
        /// 发票标题
        /// </summary>
        public string InvoiceTitle
        {
            get { return _invoiceTitle; }
            set
            {
                if (_invoiceTitle != value)
                {
                    _invoiceTitle = value;
                    this.OnPropertyChanged("InvoiceTitle");
                    // A new title overwrites the title of every product row. During reset this
                    // runs before OrderProduct is rebuilt, so it touches the old rows and the
                    // freshly created rows keep their own titles.
                    if (this.OrderProduct != null && this.OrderProduct.Count > 0)
                    {
                        foreach (var item in this.OrderProduct)
                        {
                            item.InvoiceTitle = value;
                        }
                    }
                }
            }
        }


        /// <summary>
        /// 发票重量
        /// </summary>
        public double? InvoiceWeight
        {
            get { return _invoiceWeight; }
            set
            {
                if (_invoiceWeight != value)
                {
                    _invoiceWeight = value;
                    this.OnPropertyChanged("InvoiceWeight");
                }
            }
        }
        /// <summary>
        /// SKU
        /// </summary>
        public string Skus
        {
            get { return _sku; }
            set
            {
                if (_sku != value)
                {
                    _sku = value;
                    this.OnPropertyChanged("Skus");
                    // Propagates the same way as InvoiceTitle, writing the value into each row's
                    // Sku, with the same ordering within reset.
                    if (this.OrderProduct != null && this.OrderProduct.Count > 0)
                    {
                        foreach (var item in this.OrderProduct)
                        {
                            item.Sku = value;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// 产品列表；
        /// </summary>
        public ObservableCollection<OrderProduct> OrderProduct
        {
            get { return _orderProduct; }
            set
            {
                if (_orderProduct != value)
                {
                    _orderProduct = value;
                    // Raises "OrderProduct" so bindings to OrderProduct refresh.
                    this.OnPropertyChanged("OrderProduct");
                }
            }
        }
        /// <summary>
        /// 是否退回
        /// </summary>
        public UntreadType Untread
        {
            // GetRequestString compares this value's text to decide whether to send
            // order_returnsign.
            get { return _untread; }
            set
            {
                if (_untread != value)
                {
                    _untread = value;
                    this.OnPropertyChanged("Untread");
                }
            }
        }
        /// <summary>
        /// 本地订单
        /// </summary>
        public string CustomerInvoiceCode
        {
            // Read-only, always Source.Number; it is sent as order_customerinvoicecode.
            get { return this.Source.Number; }
        }
        /// <summary>
        /// 海外仓订单号
        /// </summary>
        public string Order_ID
        {
            get { return _order_ID; }
            set
            {
                if (_order_ID != value)
                {
                    _order_ID = value;
                    this.OnPropertyChanged("Order_ID");
                }
            }
        }
        /// <summary>
        /// 保险费
        /// </summary>
        public double OrderInsurance
        {
            // 0 means no insurance, and GetRequestString then sends an empty string.
            get { return _orderInsurance; }
            set
            {
                if (_orderInsurance != value)
                {
                    _orderInsurance = value;
                    this.OnPropertyChanged("OrderInsurance");
                }
            }
        }
        /// <summary>
        /// 运单号
        /// </summary>
        public string ServeInvoiceCode
        {
            get { return _serveInvoiceCode; }
            set
            {
                if (_serveInvoiceCode != value)
                {
                    _serveInvoiceCode = value;
                    this.OnPropertyChanged("ServeInvoiceCode");
                }
            }
        }

        #endregion
        /// <summary>
        /// 运输方式;
        /// </summary>
        public HualeiSystemChannel Channel
        {
            // While this is null, GetRequestString uses Source.ThirdChannel.ChannelCode and the
            // indexer reports a Channel validation error.
            get { return _channel; }
            set
            {
                if (_channel != value)
                {
                    _channel = value;
                    this.OnPropertyChanged("Channel");
                }
            }
        }
        /// <summary>
        /// 原包裹单号
        /// </summary>
        public string Epcode
        {
            get { return _epcode; }
            set
            {
                if (_epcode != value)
                {
                    _epcode = value;
                    this.OnPropertyChanged("Epcode");
                }
            }
        }
        /// <summary>
        /// 称重
        /// </summary>
        public double Weight
        {
            // Sent as the order weight only when the product-row weights sum to 0.
            get { return _weight; }
            set
            {
                if (_weight != value)
                {
                    _weight = value;
                    this.OnPropertyChanged("Weight");
                }
            }
        }
        /// <summary>
        /// 提交时出错信息
        /// </summary>
        public string ErrorMessage
        {
            get
            {
                return _errorMessage;
            }
            set
            {
                // HasErrorMessage is computed from this value and has no setter, so it is raised
                // here alongside ErrorMessage.
                if (_errorMessage != value)
                {
                    _errorMessage = value;
                    this.OnPropertyChanged("ErrorMessage");
                    this.OnPropertyChanged("HasErrorMessage");
                }
            }
        }

        /// <summary>
        /// 是否有错误信息;
        /// </summary>
        public bool HasErrorMessage
        {
            // A message made only of whitespace counts as no message.
            get
            {
                return !string.IsNullOrWhiteSpace(this.ErrorMessage);
            }
        }
        /// <summary>
        /// 是否成功提交
        /// </summary>
        public bool IsSubmitted
        {
            // This flag is separate from Source.IsSubmited, and submit checks and sets only the
            // latter.
            get
            {
                return _isSubmitted;
            }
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
        /// Always empty, so no object-level error is ever reported.
        /// </summary>
        public string Error
        {
            get { return string.Empty; }
        }

        /// <summary>
        /// Binding validation per property. Only "Channel" can fail, returning the InvoiceChannel
        /// resource text while no channel is chosen; every other name returns an empty string.
        /// </summary>
        public string this[string columnName]
        {
            get
            {
                if (columnName == "Channel" && Channel == null)
                    return Properties.Resources.InvoiceChannel;
                return string.Empty;
            }
        }
    }
}
