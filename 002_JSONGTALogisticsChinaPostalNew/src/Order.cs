/*
 * Wraps one LogisticsOrder2 as a bindable form model for a postal shipment. The constructor stores
 * the source order and calls Reset, which fills four option lists, picks default codes, copies
 * receiver and tax data, and builds an OrderProduct for each source product. Every editable value
 * sits in a private field behind a property whose setter raises PropertyChanged only when the
 * value really changes, so a data-bound view refreshes without redundant events. Validation goes
 * through IDataErrorInfo: the indexer checks the chosen channel against the recipient country, and
 * Error gathers the indexer's messages. Reset can be called again to reload the order data, but it
 * overwrites only the fields it assigns.
 */
using System.ComponentModel;
using JSON.GTA.BLL;
using System.Linq;
using JSON.GTA.Entity;
using JSON.GTA.Utilities;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Windows;
using JSON.GTA.BasicLibrary;
namespace JSON.GTA.Logistics.ChinaPostalNew
{
    /// <summary>
    /// 订单类
    /// </summary>
    public class Order : INotifyPropertyChanged, IDataErrorInfo
    {
        /// <summary>
        /// Handlers live in an explicit backing field so the field can carry NonSerialized;
        /// serializers that honour the attribute then leave the subscribed objects out of an
        /// Order's serialized form.
        /// </summary>
        [NonSerialized]
        private PropertyChangedEventHandler _propertyChanged = null;
        /// <summary>
        /// The custom accessors add and remove handlers on the single backing delegate, which is
        /// the one OnPropertyChanged reads.
        /// </summary>
        public event PropertyChangedEventHandler  PropertyChanged
        {
            add
            {
                this._propertyChanged += value;
            }
            remove
            {
                this._propertyChanged -= value;
            }
        }
        /// <summary>
        /// Every setter in this class calls this after storing a new value; a derived class can
        /// override it to react to any change by property name.
        /// </summary>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            // The delegate is copied to a local first, so a handler removed on another thread
            // between the null check and the call cannot leave a null delegate to invoke.
            PropertyChangedEventHandler propertyChanged = this._propertyChanged;
            if (propertyChanged != null)
            {
                propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        /// <summary>
        /// 订单数据
        /// </summary>
        /// <value>The source.</value>
        public LogisticsOrder2 Source { get; private set;}

        /// <param name="order">订单</param>
        public Order(LogisticsOrder2 order)
        {
            // A null order is rejected at once because Reset reads Source on nearly every line.
            if (order == null)
                throw new ArgumentNullException("data");

            // Source must be assigned before Reset runs, since Reset takes everything from it.
            this.Source = order;
            Reset();
        }

        /// <summary>
        /// 如果当前为重新生成的时候，重新加载订单数据
        /// </summary>
        public void Reset()
        {
            // The option lists are rebuilt on each Reset. Only BatteryFlags, Declways, Tariffs and
            // PrepaymentOfVats are filled here; the other option lists, such as Forecastshuts or
            // Mailflags, are not assigned anywhere in this class. Each Channel pairs a display
            // text with the code that the matching string property holds.
            BatteryFlags = new List<Channel>
            {
                new Channel("无电池","0"),
               new Channel("有电池","1")
            };
           
            Declways = new List<Channel>
            {
                new Channel("自申报","0"),
                new Channel("委托邮政申报","1")
            };

            Tariffs = new List<Channel>
            {
               new Channel("寄件人","1"),
               new Channel("收件人","2")
            };

            PrepaymentOfVats = new List<Channel>
            {
               new Channel("IOSS","0"),
               new Channel("other","2")
            };

            // Two values are restored from the saved address file when it exists. If the file is
            // absent, Forecastshut and BatteryFlag keep whatever they held before, which is null
            // on first construction.
            if (File.Exists(Helper.GetAddressFileName()))
            {
                // Only Forecastshut and BatteryFlag are taken from the deserialized Information;
                // the rest of its content is not used here.
                var savedAddress = JsonConvert.DeserializeObject<Information>(Helper.GetFileString(Helper.GetAddressFileName(), true));
                Forecastshut = savedAddress.Forecastshut;
                BatteryFlag = savedAddress.BatteryFlag;
            }
            
            // Values are copied through the property setters rather than the fields, so each copy
            // that changes a value raises PropertyChanged for a bound view.
            OrderNumber = Source.Number;
            
              
                // The tracking number comes from the order's earlier logistics record,
                // Source.OldLogistics, not from Source itself.
                TrackingNumber = Source.OldLogistics.TrackingNumber;
         

            // Only these receiver fields are copied; RecipientCompany and RecipientHouseNo are not
            // filled by Reset and stay null until set.
            RecipientName = Source.Receiver.Name;
            RecipientAddress = Source.Receiver.Street;
            RecipientCity = Source.Receiver.City;
            RecipientProvince = Source.Receiver.Province;
            RecipientPostCode = Source.Receiver.Postcode;
            // Only the country code is kept. The indexer later checks it against the chosen
            // channel, and the setter also notifies OrderChannel.
            RecipientCountryCode = Source.Receiver.Country.Code;
            RecipientTelephone = Source.Receiver.Tel;
            RecipientMobile = Source.Receiver.Mobile;
            RecipientEmail = Source.Receiver.Email;
            Remark = Source.Remark;

            // The duty number on the source order becomes the importer's tax id.
            TaxId = Source.DutyCpf;

            // Defaults are looked up by code in the lists built above. Tariff becomes "2" (the
            // recipient entry) and Declway becomes "1" (the entrust-postal-declaration entry).
            // Both codes exist in those lists, so FirstOrDefault always finds a match, and any
            // earlier user choice is overwritten on every Reset.
            Tariff = Tariffs.FirstOrDefault(o => o.ChannelCode == "2").ChannelCode;
            Declway = Declways.FirstOrDefault(o => o.ChannelCode == "1").ChannelCode;

            
            // Products are wrapped only when the source has at least one. With a null or empty
            // product list ContainProduct is not touched, so it stays null on first construction
            // and keeps its earlier collection on a later Reset.
            if (Source.Products != null && Source.Products.Count > 0)
            {
                // Each LogisticsProduct2 becomes an OrderProduct; the ObservableCollection lets a
                // bound view see rows that are added or removed later.
                ContainProduct = new ObservableCollection<OrderProduct>(
                    Source.Products.Select(p => new OrderProduct(p)).ToArray()
                    );

            }
            // PrepaymentOfVat defaults to code "0" (IOSS) and is changed below only for undeclared
            // orders.
            PrepaymentOfVat = PrepaymentOfVats.FirstOrDefault(o => o.ChannelCode == "0").ChannelCode;
            // The company tax number is fetched for the current shop before the switch, although
            // only the two supplier cases use it.
            string companyTaxNumber = BLL.SettingBLL.CreateInstance().GetTax(Source.CurrentShop.ShopId);
            // Chooses StaxId from how the order's tax was already handled. An IOSS order gets
            // StaxId = Source.IossNum and keeps PrepaymentOfVat "0". A NOT_DECLARE order gets an
            // empty StaxId and PrepaymentOfVat "2" (other). Any AlreadyTaxedType value not listed
            // leaves StaxId as it was.
            switch (Source.AlreadyTaxedType)
            {
                //2:ioss;
                case EUOrderType.IOSS:
                    StaxId = Source.IossNum;
                    break;
                //3:供应商代扣;
                case EUOrderType.SUPPLIER:
                    // Both supplier cases, withholding and declaration, use the shop's company tax
                    // number fetched above.
                    StaxId = companyTaxNumber;
                    break;
                //4:供应商申报;
                case EUOrderType.SUPPLIERDECLARATION:
                    StaxId = companyTaxNumber;
                    break;
                //1:未申报;
                case EUOrderType.NOT_DECLARE:
                    // Undeclared orders carry no platform number, and the VAT prepayment moves
                    // from the IOSS entry to the "other" entry.
                    StaxId = "";
                    PrepaymentOfVat = PrepaymentOfVats.FirstOrDefault(o => o.ChannelCode == "2").ChannelCode;
                    break;
            }

        }

        /// <summary>
        /// Like every property below, the setter compares with != (ordinal for strings) and
        /// notifies only on a real change. For example, assigning the same order number twice
        /// raises PropertyChanged once.
        /// </summary>
        private string _orderNumber;
        /// <summary>
        /// 平台订单号
        /// </summary>
        public string OrderNumber
        {
            get { return _orderNumber; }
            set
            {
                if (_orderNumber != value)
                {
                    _orderNumber = value;
                    OnPropertyChanged("OrderNumber");
                }
            }
        }

        private string _trackingNumber;
        /// <summary>
        /// 跟踪号
        /// </summary>
        public string TrackingNumber
        {
            get { return _trackingNumber; }
            set
            {
                if (_trackingNumber != value)
                {
                    _trackingNumber = value;
                    OnPropertyChanged("TrackingNumber");
                }
            }
        }

        /// <summary>
        /// OrderChannel is never set in this class; the indexer reports an error for as long as it
        /// stays null.
        /// </summary>
        private Channel _orderChannel;
        /// <summary>
        /// 物流渠道
        /// </summary>
        public Channel OrderChannel
        {
            get { return _orderChannel; }
            set
            {
                if (_orderChannel != value)
                {
                    _orderChannel = value;
                    OnPropertyChanged("OrderChannel");
                }
            }
        }

        /// <summary>
        /// The setter notifies only when a different collection instance is assigned. Rows added to
        /// or removed from the current collection are reported by ObservableCollection's own events
        /// instead.
        /// </summary>
        private ObservableCollection<OrderProduct> _containProduct;
        /// <summary>
        /// 申报产品集合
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

        private string _remark;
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
                    OnPropertyChanged("Remark");
                }
            }
        }


        private string _recipientName;
        /// <summary>
        /// 收件人姓名
        /// </summary>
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

        private string _recipientAddress;
        /// <summary>
        /// 收件人地址
        /// </summary>
        public string RecipientAddress
        {
            get { return _recipientAddress; }
            set
            {
                if (_recipientAddress != value)
                {
                    _recipientAddress = value;
                    OnPropertyChanged("RecipientAddress");
                }
            }
        }

        private string _recipientCity;
        /// <summary>
        /// 收件人城市
        /// </summary>
        public string RecipientCity
        {
            get { return _recipientCity; }
            set
            {
                if (_recipientCity != value)
                {
                    _recipientCity = value;
                    OnPropertyChanged("RecipientCity");
                }
            }
        }

        private string _recipientProvince;
        /// <summary>
        /// 收件人省份
        /// </summary>
        public string RecipientProvince
        {
            get { return _recipientProvince; }
            set
            {
                if (_recipientProvince != value)
                {
                    _recipientProvince = value;
                    OnPropertyChanged("RecipientProvince");
                }
            }
        }

        private string _recipientPostCode;
        /// <summary>
        /// 收件人邮编
        /// </summary>
        public string RecipientPostCode
        {
            get { return _recipientPostCode; }
            set
            {
                if (_recipientPostCode != value)
                {
                    _recipientPostCode = value;
                    OnPropertyChanged("RecipientPostCode");
                }
            }
        }

        /// <summary>
        /// Changing the country can change the OrderChannel check without the channel changing. For
        /// example, with channel "002" selected, moving to a country for which Helper.GetCountCode
        /// returns true makes this["OrderChannel"] start returning an error. The extra notification
        /// makes a bound view re-query it.
        /// </summary>
        private string _recipientCountryCode;
        /// <summary>
        /// 收件人国家码
        /// </summary>
        public string RecipientCountryCode
        {
            get { return _recipientCountryCode; }
            set
            {
                if (_recipientCountryCode != value)
                {
                    _recipientCountryCode = value;
                    OnPropertyChanged("RecipientCountryCode");
                    OnPropertyChanged("OrderChannel");//国家码变动进行valid验证
                }
            }
        }

        private string _recipientTelephone;
        /// <summary>
        /// 收件人电话
        /// </summary>
        public string RecipientTelephone
        {
            get { return _recipientTelephone; }
            set
            {
                if (_recipientTelephone != value)
                {
                    _recipientTelephone = value;
                    OnPropertyChanged("RecipientTelephone");
                }
            }
        }

        private string _recipientMobile;
        /// <summary>
        /// 收件人手机
        /// </summary>
        public string RecipientMobile
        {
            get { return _recipientMobile; }
            set
            {
                if (_recipientMobile != value)
                {
                    _recipientMobile = value;
                    OnPropertyChanged("RecipientMobile");
                }
            }
        }

        private string _recipientEmail;
        /// <summary>
        /// 收件人电子邮箱
        /// </summary>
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
        /// Company and house number for the recipient have no source in Reset and are filled only
        /// when set from outside.
        /// </summary>
        private string _recipientCompany;
        /// <summary>
        ///公司
        /// </summary>
        public string RecipientCompany
        {
            get { return _recipientCompany; }
            set
            {
                if (_recipientCompany != value)
                {
                    _recipientCompany = value;
                    OnPropertyChanged("RecipientCompany");
                }
            }
        }
        private string _recipientHouseNo;
        /// <summary>
        /// 门牌号
        /// </summary>
        public string RecipientHouseNo
        {
            get { return _recipientHouseNo; }
            set
            {
                if (_recipientHouseNo != value)
                {
                    _recipientHouseNo = value;
                    OnPropertyChanged("RecipientHouseNo");
                }
            }
        }
        /// <summary>
        /// Each shipper property raises PropertyChanged under its own name as written, ShippertName
        /// and so on, so bindings must use these exact names. None of the shipper fields are set by
        /// Reset.
        /// </summary>
        private string _shipperName;
        /// <summary>
        /// 发件人姓名
        /// </summary>
        public string ShippertName
        {
            get { return _shipperName; }
            set
            {
                if (_shipperName != value)
                {
                    _shipperName = value;
                    OnPropertyChanged("ShippertName");
                }
            }
        }

        private string _shipperCompany;
        /// <summary>
        /// 发件人公司名称
        /// </summary>
        public string ShippertCompany
        {
            get { return _shipperCompany; }
            set
            {
                if (_shipperCompany != value)
                {
                    _shipperCompany = value;
                    OnPropertyChanged("ShippertCompany");
                }
            }
        }

        private string _shipperHouseNo;
        /// <summary>
        /// 发件人门牌号
        /// </summary>
        public string ShippertHouseNo
        {
            get { return _shipperHouseNo; }
            set
            {
                if (_shipperHouseNo != value)
                {
                    _shipperHouseNo = value;
                    OnPropertyChanged("ShippertHouseNo");
                }
            }
        }


        private string _shipperAddress1;
        /// <summary>
        /// 发件人地址1
        /// </summary>
        public string ShippertAddress1
        {
            get { return _shipperAddress1; }
            set
            {
                if (_shipperAddress1 != value)
                {
                    _shipperAddress1 = value;
                    OnPropertyChanged("ShippertAddress1");
                }
            }
        }

        private string _shipperAddress2;
        /// <summary>
        /// 发件人地址2
        /// </summary>
        public string ShippertAddress2
        {
            get { return _shipperAddress2; }
            set
            {
                if (_shipperAddress2 != value)
                {
                    _shipperAddress2 = value;
                    OnPropertyChanged("ShippertAddress2");
                }
            }
        }

        private string _shipperCity;
        /// <summary>
        /// 发件人城市
        /// </summary>
        public string ShippertCity
        {
            get { return _shipperCity; }
            set
            {
                if (_shipperCity != value)
                {
                    _shipperCity = value;
                    OnPropertyChanged("ShippertCity");
                }
            }
        }

        private string _shipperProvince;
        /// <summary>
        /// 发件人省份
        /// </summary>
        public string ShippertProvince
        {
            get { return _shipperProvince; }
            set
            {
                if (_shipperProvince != value)
                {
                    _shipperProvince = value;
                    OnPropertyChanged("ShippertProvince");
                }
            }
        }

        private string _shipperPostCode;
        /// <summary>
        /// 发件人邮编
        /// </summary>
        public string ShippertPostCode
        {
            get { return _shipperPostCode; }
            set
            {
                if (_shipperPostCode != value)
                {
                    _shipperPostCode = value;
                    OnPropertyChanged("ShippertPostCode");
                }
            }
        }

        private string _shipperCountryCode;
        /// <summary>
        /// 发件人国家码
        /// </summary>
        public string ShippertCountryCode
        {
            get { return _shipperCountryCode; }
            set
            {
                if (_shipperCountryCode != value)
                {
                    _shipperCountryCode = value;
                    OnPropertyChanged("ShippertCountryCode");
                }
            }
        }

        private string _shipperTelephone;
        /// <summary>
        /// 发件人电话
        /// </summary>
        public string ShippertTelephone
        {
            get { return _shipperTelephone; }
            set
            {
                if (_shipperTelephone != value)
                {
                    _shipperTelephone = value;
                    OnPropertyChanged("ShippertTelephone");
                }
            }
        }

        private string _shipperMobile;
        /// <summary>
        /// 发件人手机
        /// </summary>
        public string ShippertMobile
        {
            get { return _shipperMobile; }
            set
            {
                if (_shipperMobile != value)
                {
                    _shipperMobile = value;
                    OnPropertyChanged("ShippertMobile");
                }
            }
        }

        private string _shipperEmail;
        /// <summary>
        /// 发件人电子邮箱
        /// </summary>
        public string ShippertEmail
        {
            get { return _shipperEmail; }
            set
            {
                if (_shipperEmail != value)
                {
                    _shipperEmail = value;
                    OnPropertyChanged("ShippertEmail");
                }
            }
        }

        /// <summary>
        /// 禁寄物品类型选项值
        /// </summary>
        public List<Channel> Forecastshuts { get; set; }

        /// <summary>
        /// Forecastshut is one of the two values that Reset may restore from the saved address
        /// file.
        /// </summary>
        private string _forecastshut;
        /// <summary>
        /// 禁寄物品类型
        /// </summary>
        public string Forecastshut
        {
            get { return _forecastshut; }
            set
            {
                if (_forecastshut != value)
                {
                    _forecastshut = value;
                    OnPropertyChanged("Forecastshut");
                }
            }
        }
        /// <summary>
        /// 保险类型选项值
        /// </summary>
        public List<Channel> Decltypes { get; set; }

        /// <summary>
        /// Decltype holds a code meant to come from Decltypes, but the setter accepts any string,
        /// and neither is set in this class.
        /// </summary>
        private string _decltype;
        /// <summary>
        /// 保险类型
        /// </summary>
        public string Decltype
        {
            get { return _decltype; }
            set
            {
                if (_decltype != value)
                {
                    _decltype = value;
                    OnPropertyChanged("Decltype");
                }
            }
        }

        /// <summary>
        /// 报关方式选项值
        /// </summary>
        public List<Channel> Declways { get; set; }

        /// <summary>
        /// Reset sets Declway to "1" each time it runs, replacing any choice made since the
        /// previous run.
        /// </summary>
        private string _declway;
        /// <summary>
        /// 报关方式
        /// </summary>
        public string Declway
        {
            get { return _declway; }
            set
            {
                if (_declway != value)
                {
                    _declway = value;
                    OnPropertyChanged("Declway");
                }
            }
        }

        /// <summary>
        /// 收派偏远地区选项值
        /// </summary>
        public List<Channel> Ishomeadds { get; set; }

        private string _ishomeadd;
        /// <summary>
        /// 收派偏远地区
        /// </summary>
        public string Ishomeadd
        {
            get { return _ishomeadd; }
            set
            {
                if (_ishomeadd != value)
                {
                    _ishomeadd = value;
                    OnPropertyChanged("Ishomeadd");
                }
            }
        }

        /// <summary>
        /// 物品形状选项值
        /// </summary>
        public List<Channel> Pkgshapes { get; set; }

        private string _pkgshape;
        /// <summary>
        /// 物品形状
        /// </summary>
        public string Pkgshape
        {
            get { return _pkgshape; }
            set
            {
                if (_pkgshape != value)
                {
                    _pkgshape = value;
                    OnPropertyChanged("Pkgshape");
                }
            }
        }

        /// <summary>
        /// 包装类型选项值
        /// </summary>
        public List<Channel> Packagingtypes { get; set; }
        

        private string _packagingtype;
        /// <summary>
        /// 包装类型
        /// </summary>
        public string Packagingtype
        {
            get { return _packagingtype; }
            set
            {
                if (_packagingtype != value)
                {
                    _packagingtype = value;
                    OnPropertyChanged("Packagingtype");
                }
            }
        }

        /// <summary>
        /// 关税支付方式选项值
        /// </summary>
        public List<Channel> Tariffs { get; set; }

        
        /// <summary>
        /// Reset sets Tariff to "2" on every call, so a user's choice lasts only until the next
        /// Reset.
        /// </summary>
        private string _tariff;
        /// <summary>
        /// 关税支付方式
        /// </summary>
        public string Tariff
        {
            get { return _tariff; }
            set
            {
                if (_tariff != value)
                {
                    _tariff = value;
                    OnPropertyChanged("Tariff");
                }
            }
        }

        /// <summary>
        /// 国际商业快件发票选项值
        /// </summary>
        public List<Channel> Invoiceflags { get; set; }

        private string _invoiceflag;
        /// <summary>
        /// 国际商业快件发票
        /// </summary>
        public string Invoiceflag
        {
            get { return _invoiceflag; }
            set
            {
                if (_invoiceflag != value)
                {
                    _invoiceflag = value;
                    OnPropertyChanged("Invoiceflag");
                }
            }
        }

        /// <summary>
        /// 物品性质选项值
        /// </summary>
        public List<Channel> Contentsattributes { get; set; }

        private string _contentsattribute;
        /// <summary>
        /// 物品性质
        /// </summary>
        public string Contentsattribute
        {
            get { return _contentsattribute; }
            set
            {
                if (_contentsattribute != value)
                {
                    _contentsattribute = value;
                    OnPropertyChanged("Contentsattribute");
                }
            }
        }

        /// <summary>
        /// 代理商标志选项值
        /// </summary>
        public List<Channel> Distributorflags { get; set; }

        private string _distributorflag;
        /// <summary>
        /// 代理商标志 
        /// </summary>
        public string Distributorflag
        {
            get { return _distributorflag; }
            set
            {
                if (_distributorflag != value)
                {
                    _distributorflag = value;
                    OnPropertyChanged("Distributorflag");
                }
            }
        }

        /// <summary>
        /// 机构类型(法人/自然人)选项值
        /// </summary>
        public List<Channel> Businesstypes { get; set; }

        private string _businesstype;
        /// <summary>
        /// 机构类型(法人/自然人)
        /// </summary>
        public string Businesstype
        {
            get { return _businesstype; }
            set
            {
                if (_businesstype != value)
                {
                    _businesstype = value;
                    OnPropertyChanged("Businesstype");
                }
            }
        }

        /// <summary>
        /// 不投递选择选项值
        /// </summary>
        public List<Channel> Undeliveryoptions { get; set; }

        private string _undeliveryoption;
        /// <summary>
        /// 不投递选择
        /// </summary>
        public string Undeliveryoption
        {
            get { return _undeliveryoption; }
            set
            {
                if (_undeliveryoption != value)
                {
                    _undeliveryoption = value;
                    OnPropertyChanged("Undeliveryoption");
                }
            }
        }

        /// <summary>
        /// 打印标签方式选项值
        /// </summary>
        public List<Channel> Printcodes { get; set; }

        private string _printcode;
        /// <summary>
        /// 打印标签方式
        /// </summary>
        public string Printcode
        {
            get { return _printcode; }
            set
            {
                if (_printcode != value)
                {
                    _printcode = value;
                    OnPropertyChanged("Printcode");
                }
            }
        }

        /// <summary>
        /// Distributorcode is free text with no matching option list.
        /// </summary>
        private string _distributorcode;
        /// <summary>
        /// 经销商代码
        /// </summary>
        public string Distributorcode
        {
            get { return _distributorcode; }
            set
            {
                if (_distributorcode != value)
                {
                    _distributorcode = value;
                    OnPropertyChanged("Distributorcode");
                }
            }
        }

        /// <summary>
        /// Volume is stored on its own; nothing in this class computes it from Length, Width and
        /// Height.
        /// </summary>
        private double _volume;
        /// <summary>
        /// 体积 (立方米)
        /// </summary>
        public double Volume
        {
            get { return _volume; }
            set
            {
                if (_volume != value)
                {
                    _volume = value;
                    OnPropertyChanged("Volume");
                }
            }
        }

        /// <summary>
        /// Length, Width and Height accept any double, including zero or negative values, since the
        /// setters check only for a change.
        /// </summary>
        private double _length;
        /// <summary>
        /// 长(厘米)
        /// </summary>
        public double Length
        {
            get { return _length; }
            set
            {
                if (_length != value)
                {
                    _length = value;
                    OnPropertyChanged("Length");
                }
            }
        }

        private double _width;
        /// <summary>
        /// (厘米)
        /// </summary>
        public double Width
        {
            get { return _width; }
            set
            {
                if (_width != value)
                {
                    _width = value;
                    OnPropertyChanged("Width");
                }
            }
        }

        private double _height;
        /// <summary>
        /// (厘米)
        /// </summary>
        public double Height
        {
            get { return _height; }
            set
            {
                if (_height != value)
                {
                    _height = value;
                    OnPropertyChanged("Height");
                }
            }
        }

        private string _shipnote;
        /// <summary>
        /// 邮局备注
        /// </summary>
        public string Shipnote
        {
            get { return _shipnote; }
            set
            {
                if (_shipnote != value)
                {
                    _shipnote = value;
                    OnPropertyChanged("Shipnote");
                }
            }
        }

        private string _description;
        /// <summary>
        /// 体积信息货物描述（选填）
        /// </summary>
        public string Description
        {
            get { return _description; }
            set
            {
                if (_description != value)
                {
                    _description = value;
                    OnPropertyChanged("Description");
                }
            }
        }

        /// <summary>
        /// 邮件类型选项值
        /// </summary>
        public List<Channel> Mailflags { get; set; }

        private string _mailflag;
        /// <summary>
        /// 邮件类型
        /// </summary>
        public string Mailflag
        {
            get { return _mailflag; }
            set
            {
                if (_mailflag != value)
                {
                    _mailflag = value;
                    OnPropertyChanged("Mailflag");
                }
            }
        }
        /// <summary>
        /// 电池选项值
        /// </summary>
        public List<Channel> BatteryFlags { get; set; }

        /// <summary>
        /// BatteryFlag is meant to hold a BatteryFlags code ("0" or "1"), but the setter accepts
        /// any string. Reset may overwrite it from the saved address file.
        /// </summary>
        private string _batteryFlag;
        /// <summary>
        /// 是否带电池
        /// </summary>
        public string BatteryFlag
        {
            get { return _batteryFlag; }
            set
            {
                if (_batteryFlag != value)
                {
                    _batteryFlag = value;
                    OnPropertyChanged("BatteryFlag");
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
                    OnPropertyChanged("ErrorMessage");
                    // HasErrorMessage is computed from ErrorMessage and has no setter, so it is
                    // notified here whenever the message changes.
                    OnPropertyChanged("HasErrorMessage");
                }
            }
        }
        private string _barcode;
        /// <summary>
        /// 条码标识
        /// </summary>
        public string Barcode
        {
            get { return _barcode; }
            set
            {
                if (_barcode != value)
                {
                    _barcode = value;
                    OnPropertyChanged("Barcode");
                }
            }
        }

        /// <summary>
        /// 增值税预付款网上支付方式
        /// </summary>
        public List<Channel> PrepaymentOfVats { get; set; }

        /// <summary>
        /// After Reset this holds "0", or "2" for orders whose AlreadyTaxedType is NOT_DECLARE.
        /// </summary>
        private string _prepaymentOfVat;
        /// <summary>
        /// 增值税预付款网上支付方式
        /// </summary>
        public string PrepaymentOfVat
        {
            get { return _prepaymentOfVat; }
            set
            {
                if (_prepaymentOfVat != value)
                {
                    _prepaymentOfVat = value;
                    OnPropertyChanged("PrepaymentOfVat");
                }
            }
        }

        /// <summary>
        /// Filled by Reset from Source.DutyCpf.
        /// </summary>
        private string _taxId;
        /// <summary>
        /// 进口商的增值税税号
        /// </summary>
        public string TaxId
        {
            get { return _taxId; }
            set
            {
                if (_taxId != value)
                {
                    _taxId = value;
                    OnPropertyChanged("TaxId");
                }
            }
        }

        /// <summary>
        /// Filled by Reset from the IOSS number, the shop's company tax number or an empty string,
        /// depending on AlreadyTaxedType.
        /// </summary>
        private string _staxid;
        /// <summary>
        /// 提供电商平台注册编号
        /// </summary>
        public string StaxId
        {
            get { return _staxid; }
            set
            {
                if (_staxid != value)
                {
                    _staxid = value;
                    OnPropertyChanged("StaxId");
                }
            }
        }

        /// <summary>
        /// 是否包含错误信息
        /// </summary>
        public bool HasErrorMessage
        {
            // A message of only spaces or line breaks counts as no error; for example,
            // ErrorMessage = " " gives false.
            get { return !string.IsNullOrWhiteSpace(ErrorMessage); ; }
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
        /// 错误信息
        /// </summary>
        public string Error
        {
            get
            {
                // Joins the indexer's results for four names with line breaks, dropping blank
                // ones. Only "OrderChannel" has a check in the indexer, so Error is either empty
                // or that single message, for example "物流方式不能为空" when no channel is chosen.
                return string.Join(Environment.NewLine
                    , new string[] { this["WhCode"], this["OrderChannel"], this["Forecastshut"], this["MailSign"] }.Where(e => !string.IsNullOrWhiteSpace(e)));
            }
        }

        /// <summary>
        /// IDataErrorInfo lets bindings validate one property by name. Any name other than
        /// "OrderChannel" gets an empty string, which means valid.
        /// </summary>
        public string this[string columnName]
        {
            get
            {
                if (columnName == "OrderChannel")
                {
                    // A missing channel is reported first, which also keeps
                    // OrderChannel.ChannelCode from being read on null.
                    if (OrderChannel == null)
                        return "物流方式不能为空";
                    // Codes "002" and "003" sit on opposite sides of Helper.GetCountCode for the
                    // recipient country: "002" fails when it returns true, and "003" fails when it
                    // returns false. For any country exactly one of the two passes, and every
                    // other channel code is accepted for all countries.
                    if (OrderChannel.ChannelCode == "002" && Helper.GetCountCode(RecipientCountryCode))
                    {
                        return "该国家不支持该渠道";
                    }
                    else if (OrderChannel.ChannelCode == "003" && !Helper.GetCountCode(RecipientCountryCode))
                    {
                        return "该国家不支持该渠道";
                    }
                       
                }
                return string.Empty;
            }
        }
    }
}
