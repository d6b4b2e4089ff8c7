/*
 * An editable, bindable copy of one host order, used by the carrier's submit form. The constructor
 * keeps the LogisticsOrder2 as Source, and reset copies receiver data, order number, old tracking
 * number, products and the IOSS id into properties. Each setter raises PropertyChanged only when
 * the value changes. The indexer validates five fields for IDataErrorInfo, and Error joins their
 * messages; Helper.Submit checks Error before sending, then sets IsSubmitted and ErrorMessage.
 * MyTypes is a plain name/value pair that types Package, Battery, Powders and Food, which reset
 * never fills and Submit never sends.
 */
using JSON.GTA.API.Contract;
using JSON.GTA.BLL;
using JSON.GTA.Logistics;
using JSON.GTA.Logistics.ShunYouNew.Properties;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Xml.Serialization;

namespace JSON.GTA.Logistics.ShunYouNew
{
    public class ShunYouOrder : INotifyPropertyChanged, IDataErrorInfo
    {
        /// <summary>
        /// A null order throws here (with the parameter name "data") before reset would dereference
        /// Source.
        /// </summary>
        public ShunYouOrder(LogisticsOrder2 order)
        {
            if (order == null)
            {
                throw new ArgumentNullException("data");
            }
            this.Source = order;
            this.reset();
        }

        /// <summary>
        /// Can be called again to reload values from Source. It overwrites only the fields it
        /// copies and leaves Channelid, Reccorp, the four MyTypes fields, IsSubmitted and
        /// ErrorMessage as they are. ContainProduct and IossVatId also stay unchanged when Source
        /// has no products or no matching marks. It needs non-null Receiver, Receiver.Name, Street,
        /// Country and OldLogistics, or it throws NullReferenceException.
        /// </summary>
        public void reset()
        {
            this.Refernumb = Source.Number;//客户订单号
            // "&" becomes a space, so "A&B" gives "A B". The street is treated the same way below.
            this.ReName = Source.Receiver.Name.Replace("&", " ");//收件人姓名
            this.Billid = Source.OldLogistics.TrackingNumber;//运单号
            // Tel is used unless it is blank or at most 4 characters long, in which case Mobile is
            // used. For example, Tel "12" and Mobile "98765" give "98765". RecMobile mirrors this
            // rule, so both can end up holding the same number.
            this.Rectel = string.IsNullOrWhiteSpace(Source.Receiver.Tel) || Source.Receiver.Tel.Length <= 4 ? Source.Receiver.Mobile : Source.Receiver.Tel;//收件人电话
            this.RecMobile = (string.IsNullOrWhiteSpace(Source.Receiver.Mobile) || Source.Receiver.Mobile.Length <= 4) ? Source.Receiver.Tel : Source.Receiver.Mobile;//收件人手机
            this.RecEmail = Source.Receiver.Email;//收件人邮箱
            this.RecPost = Source.Receiver.Postcode;//收件人邮编
            this.Recaddr = Source.Receiver.Street.Replace("&", " ");//收件人地址
            this.ReProvince = Source.Receiver.Province;//省
            this.ReCity = Source.Receiver.City;//市
            this.RecipientTaxNumber = this.Source.DutyCpf;//买家身份证信息
            // Country is null if the receiver's country code is not in
            // Country2Collection.Current.
            this.Country = Country2Collection.Current.FirstOrDefault(p => p.Code == this.Source.Receiver.Country.Code)?.Code;//国家
            // The full address joins the raw street (with "&" still in it), city, province and the
            // country's English name with "、", for example "1 Main St、Paris、IDF、France". Null
            // parts join as empty text.
            List<string> lstr = new List<string>();
            lstr.Add(Source.Receiver.Street);
            lstr.Add(ReCity);
            lstr.Add(ReProvince);
            lstr.Add(Source.Receiver.Country.NameEN);
            this.Recfulladdr = String.Join("、", lstr);//完整地址
            // Products are wrapped in new OrderProduct objects only when Source has some.
            // Otherwise ContainProduct keeps its previous value, which is null on the first reset.
            if (this.Source.Products != null && this.Source.Products.Count() > 0)
            {
                this.ContainProduct = new ObservableCollection<OrderProduct>(this.Source.Products.Select(p => new OrderProduct(p)).ToArray());//申报信息
            }
            if (this.Source.Marks != null)
            {
                // A mark with SeqId 268363 takes the IOSS id from the shop's tax setting through
                // SettingBLL and returns at once. That skips the next check even if those marks
                // are present too.
                if ((this.Source.Marks.Contains(o => o.SeqId == 268363)))
                {
                    this.IossVatId = SettingBLL.CreateInstance().GetTax(this.Source.CurrentShop.ShopId);
                    return;
                }
            }
            if (this.Source.Marks != null)
            {
                // Failing that, either of these two mark ids takes the order's IossNum. With
                // neither mark, IossVatId stays unchanged.
                if ((this.Source.Marks.Contains(o => o.SeqId == 268362 || o.SeqId == 268364)))
                {
                    this.IossVatId = this.Source.IossNum;
                }
            }
        }

        /// <summary>
        /// The host order that Submit writes NewLogistics back to. The private setter keeps it
        /// fixed after construction.
        /// </summary>
        public LogisticsOrder2 Source { get; private set; }
        /// <summary>
        /// 申报信息
        /// </summary>
        private  ObservableCollection<OrderProduct> _containProduct;
        /// <summary>
        /// Every settable property below follows this pattern. The setter stores the value and
        /// raises PropertyChanged with the property's name only when the new value differs, so
        /// assigning an equal value raises nothing.
        /// </summary>
        public ObservableCollection<OrderProduct> ContainProduct
        {
            get { return this._containProduct; }
            set
            {
                if (this._containProduct != value)
                {
                    _containProduct = value;
                    this.OnPropertyChanged("ContainProduct");
                }
            }
        }

        /// <summary>
        /// 收件人手机
        /// </summary>
        private string recMobile;
        public string RecMobile
        {
            get { return this.recMobile; }
            set
            {
                if (this.recMobile != value)
                {
                    this.recMobile = value;
                    this.OnPropertyChanged("RecMobile");
                }
            }
        }
        /// <summary>
        /// 运单号
        /// </summary>
        private string _billid;
        /// <summary>
        /// Filled from OldLogistics.TrackingNumber, and sent by Submit as both syOrderNo and
        /// trackingNumber.
        /// </summary>
        public string Billid
        {
            get { return this._billid; }
            set
            {
                if (this._billid != value)
                {
                    this._billid = value;
                    this.OnPropertyChanged("Billid");
                }
            }
        }
        /// <summary>
        /// 客户订单号
        /// </summary>
        private string _refernumb;
        /// <summary>
        /// Sent as customerOrderNo. Validation rejects only null, so an empty string passes.
        /// </summary>
        public string Refernumb
        {
            get { return this._refernumb; }
            set
            {
                if (this._refernumb != value)
                {
                    this._refernumb = value;
                    this.OnPropertyChanged("Refernumb");
                }
            }
        }
        /// <summary>
        /// 运输方式ID
        /// </summary>
        private Channels _channelid;
        /// <summary>
        /// reset never sets this, so Error reports it until a channel is chosen. Submit sends its
        /// Code and passes its Name on in the result.
        /// </summary>
        public Channels Channelid
        {
            get { return this._channelid; }
            set
            {
                if (this._channelid != value)
                {
                    this._channelid = value;
                    this.OnPropertyChanged("Channelid");
                }
            }
        }
        /// <summary>
        /// 收件人姓名
        /// </summary>
        private string _reName;
        public string ReName
        {
            get { return this._reName; }
            set
            {
                if (this._reName != value)
                {
                    this._reName = value;
                    this.OnPropertyChanged("ReName");
                }
            }
        }
        /// <summary>
        /// 收件人地址
        /// </summary>
        private string _recaddr;
        /// <summary>
        /// Validation allows at most 499 characters. Submit strips "\r\n" before sending.
        /// </summary>
        public string Recaddr
        {
            get { return this._recaddr; }
            set
            {
                if (this._recaddr != value)
                {
                    this._recaddr = value;
                    this.OnPropertyChanged("Recaddr");
                }
            }
        }

        /// <summary>
        /// 完整地址
        /// </summary>
        private string _recfulladdr;
        /// <summary>
        /// Built by reset and never read by Submit.
        /// </summary>
        public string Recfulladdr
        {
            get { return this._recfulladdr; }
            set
            {
                if (this._recfulladdr != value)
                {
                    this._recfulladdr = value;
                    this.OnPropertyChanged("Recfulladdr");
                }
            }
        }
        /// <summary>
        /// 收件人电话
        /// </summary>
        private string _rectel;
        public string Rectel
        {
            get { return this._rectel; }
            set
            {
                if (this._rectel != value)
                {
                    this._rectel = value;
                    this.OnPropertyChanged("Rectel");
                }
            }
        }
        /// <summary>
        /// 收件人公司
        /// </summary>
        private string _reccorp;
        /// <summary>
        /// Neither set by reset nor sent by Submit.
        /// </summary>
        public string Reccorp
        {
            get { return this._reccorp; }
            set
            {
                if (this._reccorp != value)
                {
                    this._reccorp = value;
                    this.OnPropertyChanged("Reccorp");
                }
            }
        }
        /// <summary>
        /// 省
        /// </summary>
        private string _reProvince;
        public string ReProvince
        {
            get { return this._reProvince; }
            set
            {
                if (this._reProvince != value)
                {
                    this._reProvince = value;
                    this.OnPropertyChanged("ReProvince");
                }
            }
        }
        /// <summary>
        /// 市
        /// </summary>
        private string _reCity;
        public string ReCity
        {
            get { return this._reCity; }
            set
            {
                if (this._reCity != value)
                {
                    this._reCity = value;
                    this.OnPropertyChanged("ReCity");
                }
            }
        }

        /// <summary>
        /// 收件人邮政编码
        /// </summary>
        private string _recPost;
        public string RecPost
        {
            get { return this._recPost; }
            set
            {
                if (this._recPost != value)
                {
                    this._recPost = value;
                    this.OnPropertyChanged("RecPost");
                }
            }
        }
        /// <summary>
        /// 收件人邮箱
        /// </summary>
        private string _recEmail;
        public string RecEmail
        {
            get { return this._recEmail; }
            set
            {
                if (this._recEmail != value)
                {
                    this._recEmail = value;
                    this.OnPropertyChanged("RecEmail");
                }
            }
        }
        /// <summary>
        /// 国家二字代码
        /// </summary>
        private string _country;
        /// <summary>
        /// Null when the receiver's code is not found, and validation then rejects it.
        /// </summary>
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

        /// <summary>
        /// 物品是否属于敏感类
        /// </summary>
        private MyTypes _package;
        public MyTypes Package
        {
            get { return this._package; }
            set
            {
                if (this._package != value)
                {
                    this._package = value;
                    this.OnPropertyChanged("Package");
                }
            }
        }
        /// <summary>
        /// 申报是否为带制动型纯电池
        /// </summary>
        private MyTypes _battery;
        public MyTypes Battery
        {
            get { return this._battery; }
            set
            {
                if (this._battery != value)
                {
                    this._battery = value;
                    this.OnPropertyChanged("Battery");
                }
            }
        }
        /// <summary>
        /// 是否含粉末、液体材料
        /// </summary>
        private MyTypes _powders;
        public MyTypes Powders
        {
            get { return this._powders; }
            set
            {
                if (this._powders != value)
                {
                    this._powders = value;
                    this.OnPropertyChanged("Powders");
                }
            }
        }
        /// <summary>
        /// 物品是否为食品类
        /// </summary>
        private MyTypes _food;
        public MyTypes Food
        {
            get { return this._food; }
            set
            {
                if (this._food != value)
                {
                    this._food = value;
                    this.OnPropertyChanged("Food");
                }
            }
        }
        /// <summary>
        /// 收件人税号
        /// </summary>
        private string _recipientTaxNumber;
        /// <summary>
        /// Filled from Source.DutyCpf and sent as shipToCode.
        /// </summary>
        public string RecipientTaxNumber
        {
            get { return this._recipientTaxNumber; }
            set
            {
                if (this._recipientTaxNumber != value)
                {
                    this._recipientTaxNumber = value;
                    this.OnPropertyChanged("RecipientTaxNumber");
                }
            }
        }
        /// <summary>
        /// 入关信息
        /// </summary>
        private string _iossVatId;
        /// <summary>
        /// Sent as shipToIossCode.
        /// </summary>
        public string IossVatId
        {
            get { return this._iossVatId; }
            set
            {
                if (this._iossVatId != value)
                {
                    this._iossVatId = value;
                    this.OnPropertyChanged("IossVatId");
                }
            }
        }
        private bool _isSubmitted;
        /// <summary>
        /// Only a successful Submit sets this to true, and later Submit calls then return false
        /// straight away.
        /// </summary>
        public bool IsSubmitted
        {
            get { return this._isSubmitted; }
            set
            {
                if (this._isSubmitted != value)
                {
                    this._isSubmitted = value;
                    this.OnPropertyChanged("IsSubmitted");
                }
            }
        }
        private string _errorMessage;
        public string ErrorMessage
        {
            get { return this._errorMessage; }
            set
            {
                if (this._errorMessage != value)
                {
                    this._errorMessage = value;
                    this.OnPropertyChanged("ErrorMessage");
                    // HasErrorMessage has no setter and is derived from ErrorMessage. Without this
                    // second notification, bindings to it would not refresh.
                    this.OnPropertyChanged("HasErrorMessage");
                }
            }
        }
        /// <summary>
        /// 是否存在错误消息
        /// </summary>
        public bool HasErrorMessage
        {
            get { return !string.IsNullOrWhiteSpace(ErrorMessage); }
        }

        /// <summary>
        /// Rules: ReName must be non-blank and at most 60 characters; Country, Channelid and
        /// Refernumb must be non-null; Recaddr must be non-blank and at most 499 characters. Any
        /// other name returns "", which means valid. For example, a 61-character name returns
        /// Resources.ContactLength.
        /// </summary>
        public string this[string columnName]
        {
            get
            {
                switch (columnName)
                {
                    case nameof(ReName):
                        if (string.IsNullOrWhiteSpace(this.ReName))
                        {
                            return Resources.NotNull;
                        }
                        if (this.ReName.Length > 60)
                        {
                            return Resources.ContactLength;
                        }
                        break;
                    case nameof(Country):
                        if (this.Country == null)
                        {
                            return Resources.NotNull;
                        }
                        break;
                    case nameof(Channelid):
                        if (this.Channelid == null)
                        {
                            return Resources.NotNull;
                        }
                        break;
                    case nameof(Refernumb):
                        if (this.Refernumb == null)
                        {
                            return Resources.NotNull;
                        }
                        break;
                    case nameof(Recaddr):
                        if (string.IsNullOrWhiteSpace(this.Recaddr))
                        {
                            return Resources.NotNull;
                        }
                        if (this.Recaddr.Length > 499)
                        {
                            return Resources.RecipientAddressBeyond;
                        }
                        break;
                    default:
                        break;
                }
                return string.Empty;
            }
        }

        public string Error
        {
            get
            {
                string[] properties = new string[] {
                    nameof(ReName),
                    nameof(Country),
                    nameof(Channelid),
                    nameof(Refernumb),
                    nameof(Recaddr) };
                // Runs the indexer for the five names in a fixed order, drops empty results and
                // joins the rest with new lines. For example, a missing channel and a blank
                // address give two lines, and an order with no problems gives "".
                return string.Join(Environment.NewLine, properties.Select(e => this[e]).Where(e => !string.IsNullOrWhiteSpace(e)));
            }
        }
        /// <summary>
        /// The field target puts NonSerialized on the event's backing field, so subscribed handlers
        /// are left out of binary serialization.
        /// </summary>
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;
        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (this.PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }

    /// <summary>
    /// A plain name/value pair without change notification.
    /// </summary>
    public class MyTypes
    {
        public string Name { get; set; }
        public string Value { get; set; }
    }
}
