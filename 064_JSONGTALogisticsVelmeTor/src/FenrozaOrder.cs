/*
 * Wraps one LogisticsOrder2 as an editable, bindable order: the constructor stores the source and
 * calls Reset, which copies the tracking number, weight, receiver contact and address, VAT
 * settings and one FenrozaOrderProduct per source product into observable properties. Each setter
 * raises PropertyChanged only when the value really changes, so bound views are not refreshed for
 * no reason. Validation goes through IDataErrorInfo: the order checks Channel and hands off to
 * Receiver.Error, while each product checks its own English name, declared value, quantity, unit
 * price and remark. Reset is public, so the mapped fields can be reloaded from the same source
 * after edits.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel;
using JSON.GTA.Entity;
using JSON.GTA.API.Contract;
using JSON.GTA.BLL;
using JSON.GTA.ControlLibrary;

namespace JSON.GTA.Logistics.VelmeTor
{
    /// <summary>
    /// Currencies offered for declaration. Each Display attribute holds the Chinese label shown for
    /// its code. Reset starts every order at USD.
    /// </summary>
    public enum CurrencyCode
    {
        [Display(Name = "人民币")]
        CNY,
        [Display(Name = "港币")]
        HKD,
        [Display(Name = "美元")]
        USD,
        [Display(Name = "新台币")]
        NTD,
        [Display(Name = "卢布")]
        RUB,
        [Display(Name = "欧元")]
        EUR,
        [Display(Name = "澳门元")]
        MOP,
        [Display(Name = "新元")]
        SGD,
        [Display(Name = "日元")]
        JPY,
        [Display(Name = "韩元")]
        KRW,
        [Display(Name = "马币")]
        MYR,
        [Display(Name = "越南盾")]
        VND,
        [Display(Name = "泰铢")]
        THB,
        [Display(Name = "澳大利亚元")]
        AUD,
        [Display(Name = "图格里克")]
        MNT
    }
    /// <summary>
    /// Order data entry for VelmeTor.
    /// </summary>
    public class FenrozaOrder : INotifyPropertyChanged, IDataErrorInfo
    {
        /// <summary>
        /// Marked NonSerialized so that event subscribers are left out if the object is serialized.
        /// The explicit event accessors below read and write this field.
        /// </summary>
        [NonSerialized]
        private PropertyChangedEventHandler _propertyChanged;

        /// <summary>
        /// The weight of goods.
        /// </summary>
        private double? _weight;
        /// <summary>
        /// The type of product.
        /// </summary>
        private FenrozaType _itemsType;
        /// <summary>
        /// The product list.
        /// </summary>
        private ObservableCollection<FenrozaOrderProduct> _containProduct;
        /// <summary>
        /// The tracking number of current logistics.
        /// </summary>
        private string _trackNumber;
        /// <summary>
        /// The channel of output.
        /// </summary>
        private FenrozaChannel _channel;

        /// <summary>
        /// Backing field for ErrorMessage. HasErrorMessage is computed from it, so the setter
        /// raises change events for both properties.
        /// </summary>
        private string _errorMessage;

        private bool _isSubmitted;

        /// <summary>
        /// OrderData constructor.
        /// </summary>
        /// <param name="source">The current order data.</param>
        public FenrozaOrder(LogisticsOrder2 source)
        {
            // The check runs before Reset, which reads Source right away and would otherwise fail
            // with a NullReferenceException instead of a named argument error.
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }
            Source = source;
            // Receiver must exist before Reset runs, because Reset writes into its properties
            // rather than replacing it.
            Receiver = new FenrozaReceiver();

            // Reset does the actual mapping, so construction and a later reload follow the same
            // path.
            this.Reset();
        }

        /// <summary>
        /// Resets the effected settings of order data.
        /// </summary>
        public void Reset()
        {
            // Reset expects Source.OldLogistics, Source.Receiver and Source.CurrentShop to be
            // non-null, since it reads them without checks. A tracking number that is only
            // whitespace becomes an empty string instead of being copied.
            if (!String.IsNullOrWhiteSpace(this.Source.OldLogistics.TrackingNumber))
            {
                this.TrackNumber = this.Source.OldLogistics.TrackingNumber;
            }
            else
            {
                this.TrackNumber = String.Empty;
            }
            // Channel goes back to null, so the Channel entry of Error reports the ChannelNotNull
            // resource until a channel is chosen again.
            this.CcyCode = CurrencyCode.USD;
            this.Channel = null;
            this.Weight = this.Source.DeclareWeight;
            this.Receiver.Name = this.Source.Receiver.Name;
            // Phone prefers Tel and falls back to Mobile, while Mobile prefers Mobile and falls
            // back to Tel. For example, with Tel blank and Mobile "138", both fields become "138";
            // with both filled, each keeps its own number.
            this.Receiver.Phone = String.IsNullOrWhiteSpace(this.Source.Receiver.Tel)
                                ? this.Source.Receiver.Mobile
                                : this.Source.Receiver.Tel;
            this.Receiver.Mobile = String.IsNullOrWhiteSpace(this.Source.Receiver.Mobile)
                                 ? this.Source.Receiver.Tel
                                 : this.Source.Receiver.Mobile;
            this.Receiver.Email = this.Source.Receiver.Email;
            this.Receiver.Country = this.Source.Receiver.Country;
            // SourceCountry keeps the source country's NameCN as plain text and falls back to an
            // empty string when the source has no country.
            this.Receiver.SourceCountry = this.Source.Receiver.Country != null ? this.Source.Receiver.Country.NameCN : string.Empty;
            this.Receiver.City = this.Source.Receiver.City;
            this.Receiver.Postcode = this.Source.Receiver.Postcode;
            this.Receiver.State = this.Source.Receiver.Province;
            this.Receiver.Street = this.Source.Receiver.Street;
            this.Receiver.Street1 = this.Source.Receiver.Street1;
            this.Receiver.Street2 = this.Source.Receiver.Street2;
            this.Receiver.Taxnumber = this.Source.DutyCpf;
            // Looks up the "1300" entry (IOSS) of the static list as the default. The static
            // initializer has already run before any instance exists, so the list is filled here.
            // FirstOrDefault gives null if that value were ever missing from the list.
            this.Receiver.PrePaymentOfVat = PrePaymentOfVats.FirstOrDefault(o => o.Value == "1300");
            // The shop's tax number is read before the switch because two of its cases use it. It
            // is fetched even for cases that do not use it.
            string tax = SettingBLL.CreateInstance().GetTax(this.Source.CurrentShop.ShopId);
            // How the VAT number is set depends on the order's EU tax type. An IOSS order uses its
            // own IOSS number, the two shop-level cases use the shop tax number, and a non-EU
            // order clears the number and switches the prepayment to the "1302" (OTHER) entry. Any
            // value not listed here leaves Vatnumber and the default prepayment as they were.
            switch (this.Source.AlreadyTaxedType)
            {
                case EUOrderType.Ioss:
                    this.Receiver.Vatnumber = this.Source.IossNum;
                    break;
                case EUOrderType.DeDutyBcrossBorderCommodity:
                    this.Receiver.Vatnumber = tax;
                    break;
                case EUOrderType.Others:
                    this.Receiver.Vatnumber = tax;
                    break;
                case EUOrderType.NoneEU:
                    this.Receiver.Vatnumber = "";
                    this.Receiver.PrePaymentOfVat = PrePaymentOfVats.FirstOrDefault(o => o.Value == "1302");
                    break;
            }
            // When the source has no products, ContainProduct is not touched: it stays null after
            // construction, and after a later Reset it keeps the earlier collection.
            if (this.Source.Products != null && this.Source.Products.Count() > 0)
            {
                // Each source product is wrapped in its own FenrozaOrderProduct. ToArray takes a
                // snapshot, so later changes to Source.Products are not reflected here.
                this.ContainProduct = new ObservableCollection<FenrozaOrderProduct>(this.Source.Products.Select(p => new FenrozaOrderProduct(p)).ToArray());
            }
        }

        private bool ConfigAddress()
        {

            (new EUVTATaxManager()).ShowDialog();
            return GetAddress();


        }


        /// <summary>
        /// Returns true once the current shop has a non-blank tax number. If it is blank, the user
        /// is asked whether to edit it. Yes opens the tax dialog and checks again through
        /// ConfigAddress, so the prompt repeats until a number exists or the user answers No, which
        /// returns false.
        /// </summary>
        private bool GetAddress()
        {
            string taxNumber = SettingBLL.CreateInstance().GetTax(this.Source.CurrentShop.ShopId);
            if (string.IsNullOrWhiteSpace(taxNumber))
            {

                if (MessageBoxHelper.ConfirmYesNo("欧盟税号为空，是否编辑"))
                {
                    return ConfigAddress();

                }
                else
                {
                    return false;
                }
            }
            return true;
        }
        #region INotifyPropertyChanged Members

        /// <summary>
        /// PropertyChanged event handler.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged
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
        /// Reads the handler field once for the null check and again for the call, and raises
        /// nothing when no one has subscribed.
        /// </summary>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (this._propertyChanged != null)
            {
                this._propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion

        /// <summary>
        /// Static choices for VAT prepayment, shared by all orders. Reset picks entries by their
        /// Value string ("1300" or "1302"), so changing those values changes which entry Reset
        /// selects.
        /// </summary>
        public static List<FenrozaType> PrePaymentOfVats = new List<FenrozaType>() { 
            new FenrozaType("IOSS","1300"),
new FenrozaType("NO-IOSS","1301"),
new FenrozaType("OTHER","1302")

        };
        #region Order binding properties.

        /// <summary>
        /// Gets or sets the weigt of goods.
        /// </summary>
        public double? Weight
        {
            get
            {
                return this._weight;
            }
            set
            {
                // Comparing nullable doubles treats null as different from any number, so going
                // from null to 0 still raises the event.
                if (this._weight != value)
                {
                    this._weight = value;
                    this.OnPropertyChanged("Weight");
                }
            }
        }
        /// <summary>
        /// Gets or sets the type of products.
        /// </summary>
        public FenrozaType ItemsType
        {
            get
            {
                return this._itemsType;
            }
            set
            {
                if (this._itemsType != value)
                {
                    this._itemsType = value;
                    this.OnPropertyChanged("ItemsType");
                }
            }
        }

        #endregion

        #region DisplayBindings.


        /// <summary>
        /// Gets the source order.
        /// </summary>
        public LogisticsOrder2 Source
        {
            // Set only in the constructor. Every mapped field and Number read through it.
            get;
            private set;
        }

        /// <summary>
        /// The order number of goods.
        /// </summary>
        public string Number
        {
            get
            {
                return this.Source.Number;
            }
        }

        /// <summary>
        /// A private auto-property that acts as the backing store for CcyCode. It starts at CNY,
        /// the enum's first member, until Reset sets USD.
        /// </summary>
        private CurrencyCode _ccyCode
        {
            get;
            set;
        }
        /// <summary>
        /// Gets or sets the currency of declare.
        /// </summary>
        public CurrencyCode CcyCode
        {
            get
            {
                return this._ccyCode;
            }
            set
            {
                if (this._ccyCode != value)
                {
                    this._ccyCode = value;
                    this.OnPropertyChanged("CcyCode");
                }
            }
        }
        /// <summary>
        /// Gets or sets the tracking number of logistics.
        /// </summary>
        public string TrackNumber
        {
            get
            {
                return this._trackNumber;
            }
            set
            {
                if (this._trackNumber != value)
                {
                    this._trackNumber = value;
                    this.OnPropertyChanged("TrackNumber");
                }
            }
        }
        /// <summary>
        /// Gets or sets the officical channel of output.
        /// </summary>
        public FenrozaChannel Channel
        {
            get
            {
                return this._channel;
            }
            set
            {
                if (this._channel != value)
                {
                    this._channel = value;
                    this.OnPropertyChanged("Channel");
                }
            }
        }
        /// <summary>
        /// The receiver info.
        /// </summary>
        public FenrozaReceiver Receiver
        {
            get;
            private set;
        }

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
                    // HasErrorMessage has no setter of its own, so a change is announced here
                    // whenever the text it depends on changes.
                    this.OnPropertyChanged("HasErrorMessage");
                }
            }
        }
        public bool HasErrorMessage
        {
            get
            {
                // Whitespace-only text counts as having no error message.
                return !string.IsNullOrWhiteSpace(this.ErrorMessage);
            }
        }

        public bool IsSubmitted
        {
            get
            {
                return this._isSubmitted;
            }
            set
            {
                if (this._isSubmitted != value)
                {
                    this._isSubmitted = value;
                    this.OnPropertyChanged("IsSubmitted");
                }
            }
        }

        #endregion

        #region IDataErrorInfo Members

        /// <summary>
        /// Combines the Channel and Receiver checks with a newline between them and skips empty
        /// results. It returns an empty string when both pass. Product errors are not part of this
        /// check.
        /// </summary>
        public string Error
        {
            get
            {
                List<string> invalidProperties = new List<string>() { this["Channel"], this["Receiver"] };
                return String.Join(Environment.NewLine, invalidProperties.Where(item => !String.IsNullOrEmpty(item)));
            }
        }

        /// <summary>
        /// Only "Channel" and "Receiver" are validated here. Any other column name returns an empty
        /// string, so bound fields such as Weight or TrackNumber never show an error from this
        /// class.
        /// </summary>
        public string this[string columnName]
        {
            get
            {
                switch (columnName)
                {
                    case "Channel":
                        if (this.Channel == null)
                        {
                            return Properties.Resources.ChannelNotNull;
                        }
                        break;
                    case "Receiver":
                        if (this.Receiver == null)
                        {
                            return "收件人不能为空";
                        }
                        // Passes on whatever Receiver.Error returns, which may be null or empty
                        // when the receiver is valid.
                        return this.Receiver.Error;
                    default:
                        break;
                }
                return string.Empty;
            }
        }

        #endregion

        public ObservableCollection<FenrozaOrderProduct> ContainProduct
        {
            get
            {
                return this._containProduct;
            }
            set
            {
                if (this._containProduct != value)
                {
                    this._containProduct = value;
                    this.OnPropertyChanged("ContainProduct");
                }
            }
        }
    }
    /// <summary>
    /// One declared line item, built from a LogisticsProduct2. It keeps its own change notification
    /// and IDataErrorInfo validation, separate from the order that holds it.
    /// </summary>
    public class FenrozaOrderProduct : INotifyPropertyChanged, IDataErrorInfo
    {
        private string _sku;
        [NonSerialized]
        private PropertyChangedEventHandler _propertyChanged;

        private string _nameCn;
        /// <summary>
        /// Gets or sets the product name.
        /// </summary>
        public string NameCn
        {
            get
            {
                return this._nameCn;
            }
            set
            {
                if (this._nameCn != value)
                {
                    this._nameCn = value;
                    this.OnPropertyChanged("NameCn");
                }
            }
        }

        private string _nameEn;
        public string NameEn
        {
            get
            {
                return this._nameEn;
            }
            set
            {
                if (this._nameEn != value)
                {
                    this._nameEn = value;
                    this.OnPropertyChanged("NameEn");
                }
            }
        }

        /// <summary>
        /// Packing text built in the constructor from the SKU properties, SKU code and quantity.
        /// Later edits to those properties do not rebuild it.
        /// </summary>
        private string _peihuoInfo;
        public string PeihuoInfo
        {
            get
            {
                return this._peihuoInfo;
            }
            set
            {
                if (this._peihuoInfo != value)
                {
                    this._peihuoInfo = value;
                    this.OnPropertyChanged("PeihuoInfo");
                }
            }
        }
        /// <summary>
        /// 产品属性值
        /// </summary>
        private string _skuproperties;
        /// <summary>
        /// Gets or sets the SKU properties of product.
        /// </summary>
        public string SkuProperties
        {
            get
            {
                return this._skuproperties;
            }
            set
            {
                if (this._skuproperties != value)
                {
                    this._skuproperties = value;
                    this.OnPropertyChanged("SkuProperties");
                }
            }
        }

        private int _count;
        /// <summary>
        /// Gets or sets the quantity of product.
        /// </summary>
        public int Count
        {
            get
            {
                return this._count;
            }
            set
            {
                if (this._count != value)
                {
                    this._count = value;
                    this.OnPropertyChanged("Count");
                }
            }
        }

        private double? _declareValue;
        /// <summary>
        /// Gets or sets the declared value(decimal).
        /// </summary>
        public double? DeclaredValue
        {
            get
            {
                return this._declareValue;
            }
            set
            {
                if (this._declareValue != value)
                {
                    this._declareValue = value;
                    this.OnPropertyChanged("DeclaredValue");
                }
            }
        }
        private string _hsCode;
        /// <summary>
        /// Gets or sets Product HS code.
        /// </summary>
        public string HsCode
        {
            get
            {
                return this._hsCode;
            }
            set
            {
                if (this._hsCode != value)
                {
                    this._hsCode = value;
                    this.OnPropertyChanged("HsCode");
                }
            }
        }
        private string _remark;
        /// <summary>
        /// Gets or sets the remark for current product.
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
                    this.OnPropertyChanged("Remark");
                }
            }
        }
        private string _unit;
        /// <summary>
        /// Gets or sets the unit for current product.
        /// </summary>
        public string Unit
        {
            get
            {
                return this._unit;
            }
            set
            {
                if (this._unit != value)
                {
                    this._unit = value;
                    this.OnPropertyChanged("Unit");
                }
            }
        }
        private double _unitPrice;
        /// <summary>
        /// Gets or sets the unit price for current product.
        /// </summary>
        public double UnitPrice
        {
            get
            {
                return this._unitPrice;
            }
            set
            {
                if (this._unitPrice != value)
                {
                    this._unitPrice = value;
                    this.OnPropertyChanged("UnitPrice");
                }
            }
        }


        private double? _weight;
        public double? Weight
        {
            get
            {
                return this._weight;
            }
            set
            {
                if (this._weight != value)
                {
                    this._weight = value;
                    this.OnPropertyChanged("Weight");
                }
            }
        }
        /// <summary>
        /// 报关产品主键，用于唯一确定该报关产品
        /// </summary>
        public string Sku
        {
            get { return this._sku; }
            set
            {
                if (this._sku != value)
                {
                    this._sku = value;
                    this.OnPropertyChanged("Sku");
                }

            }

        }

        private string _imageUrl;
        /// <summary>
        /// Gets or sets URL of the product image.
        /// </summary>
        public string ImageUrl
        {
            get
            {
                return this._imageUrl;
            }
            set
            {
                if (this._imageUrl != value)
                {
                    this._imageUrl = value;
                    this.OnPropertyChanged("ImageUrl");
                }
            }
        }

        /// <summary>
        /// Every property goes through its setter, but no one can have subscribed yet, so no change
        /// events are raised during construction. A null data argument fails on the first line.
        /// </summary>
        public FenrozaOrderProduct(LogisticsProduct2 data)
        {
            this.DeclaredValue = data.DeclareValue;
            this.NameCn = data.TradeNameCn;
            this.NameEn = data.TradeNameEn;
            this.UnitPrice = data.UnitPrice;
            this.Unit = data.Unit;
            this.SkuProperties = data.SkuProperties;
            this.ImageUrl = data.ImageUri;
            this.Count = data.Quantity;
            // A missing declared weight defaults to 0.01 instead of staying null.
            this.Weight = data.DeclareWeight.HasValue ? data.DeclareWeight : 0.01;
            if (!String.IsNullOrWhiteSpace(data.Remark))
            {
                // Remarks longer than 100 characters are cut to their first 99, so the Remark
                // check in the indexer does not fire for imported text. A remark that is blank or
                // whitespace is not copied at all and stays null.
                if (data.Remark.Length > 100)
                {
                    this.Remark = data.Remark.Substring(0, 99);
                }
                else
                {
                    this.Remark = data.Remark;
                }
            }
            // For example, with SkuProperties "Red", SkuCode "A1" and Quantity 2 the result is
            // "Red、A1*2". With blank properties it is just "A1*2".
            if (String.IsNullOrWhiteSpace(data.SkuProperties))
            {
                this.PeihuoInfo = data.SkuCode + "*" + data.Quantity.ToString();
            }
            else
            {
                this.PeihuoInfo = data.SkuProperties + "、" + data.SkuCode + "*" + data.Quantity.ToString();
            }
            this.Sku = data.SkuCode;
        }

        #region INotifyPropertyChanged Members

        /// <summary>
        /// PropertyChanged event handler.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged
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
        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (this._propertyChanged != null)
            {
                this._propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion

        #region IDataErrorInfo Members

        /// <summary>
        /// Runs the five column checks in a fixed order and drops the empty results. It joins the
        /// remaining messages with "、", or returns null (not an empty string) when everything
        /// passes.
        /// </summary>
        public string Error
        {
            get
            {
                List<string> errors = new List<string>();

                errors.Add(this["NameEn"]);
                errors.Add(this["DeclaredValue"]);
                errors.Add(this["Count"]);
                errors.Add(this["UnitPrice"]);
                errors.Add(this["Remark"]);
                errors.RemoveAll(delegate (string e) { return String.IsNullOrEmpty(e); });
                if (errors.Count > 0)
                {
                    return string.Join("、", errors);
                }
                return null;
            }
        }

        /// <summary>
        /// Only NameEn, DeclaredValue, Count, UnitPrice and Remark are checked. Any other column
        /// name, including HsCode, Weight and Sku, returns an empty string.
        /// </summary>
        public string this[string columnName]
        {
            get
            {
                switch (columnName)
                {
                    case "NameEn":
                        if (String.IsNullOrWhiteSpace(this.NameEn))
                        {
                            return "申报英文品名不能为空";
                        }
                        break;
                    case "DeclaredValue":
                        // When DeclaredValue is null, the comparison with 0 is false, so a missing
                        // declared value passes this check. Zero or a negative value fails it.
                        if (this.DeclaredValue <= 0)
                        {
                            return "申报价值必须大于0";
                        }
                        break;

                    case "Count":
                        // A quantity of 0 or less fails. The smallest valid quantity is 1.
                        if (this.Count < 1)
                        {
                            return "申报数量必须大于0";
                        }
                        break;
                    case "UnitPrice":
                        // Only a negative unit price fails. A unit price of exactly 0 passes.
                        if (this.UnitPrice < 0)
                        {
                            return "申报价值必须大于0";
                        }
                        break;
                    case "Remark":
                        if (!String.IsNullOrWhiteSpace(this.Remark))
                        {
                            // Text set directly through the Remark property can be longer than the
                            // constructor's limit, and this check catches it once it passes 100
                            // characters.
                            if (this.Remark.Length > 100)
                            {
                                return "配货备注内容长度不能超过100个字符";
                            }
                        }
                        break;


                    default:
                        break;
                }
                return string.Empty;
            }
        }

        #endregion
    }
}
