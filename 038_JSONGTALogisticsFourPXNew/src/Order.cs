/*
 * Wraps a LogisticsOrder2 as an editable, bindable shipping order. The constructor stores the
 * source and calls Reset, which copies the tracking number, order number, receiver, tax numbers
 * and products out of the source, then calls Configuration for insurance, currency and the saved
 * account options. Each setter raises PropertyChanged only on a real change. Validation goes
 * through IDataErrorInfo, where Error gathers the channel, receiver and per-product messages.
 * Calling Reset again rebuilds the copied fields from the unchanged Source and discards edits made
 * to them.
 */
using JSON.GTA.Entity;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;

namespace JSON.GTA.Logistics.FourPXNew
{
    /// <summary>
    /// 订单数据类
    /// </summary>
    public class Order : INotifyPropertyChanged, IDataErrorInfo
    {
        /// <summary>
        /// NonSerialized keeps the subscribed handlers out of formatter-based serialization.
        /// </summary>
        [NonSerialized]
        private PropertyChangedEventHandler _propertyChanged;

        private string _number;
        /// <summary>
        /// 源订单
        /// </summary>
        public LogisticsOrder2 Source
        {
            get;
            private set;
        }
        /// <summary>
        /// 构建数据类
        /// </summary>
        /// <param name="source"></param>
        public Order(LogisticsOrder2 source)
        {
            if (source == null)
            {
                // The guard comes first because Reset dereferences Source at once; without it, a
                // null source would surface later as a NullReferenceException.
                throw new ArgumentNullException("source");
            }
            this.Source = source;
            // Receiver must exist before Reset runs, because Reset assigns into its properties
            // rather than replacing the object.
            this.Receiver = new Receiver();
            Reset();
        }
        /// <summary>
        /// 重置订单数据
        /// </summary>
        public void Reset()
        {
            //
            // 订单号
            //
            if (!string.IsNullOrWhiteSpace(this.Source.OldLogistics.TrackingNumber))
            {
                // Epcode takes the old tracking number when it has any non-whitespace text;
                // otherwise it is set to empty rather than left at a previous value.
                this.Epcode = this.Source.OldLogistics.TrackingNumber;
            }
            else
            {
                this.Epcode = string.Empty;
            }
            this.Number = this.Source.Number;
            // Numbers longer than 20 characters unlock editing: a 21-character number sets
            // ReadOnly to false, while a 20-character one leaves it unchanged. Reset only ever
            // clears ReadOnly, so once unlocked it stays editable on later resets.
            if (this.Number.Length > 20)
            {
                this.ReadOnly = false;
            }

            //
            // 设置收件人信息
            //
            this.Receiver.Name = this.Source.Receiver.Name;
            this.Receiver.Mobile = this.Source.Receiver.Mobile;
            // Tel is used only when it has more than four characters: "1234" falls back to Mobile,
            // while "12345" is kept.
            if (string.IsNullOrWhiteSpace(this.Source.Receiver.Tel) || this.Source.Receiver.Tel.Length <= 4)
            {
                this.Receiver.Phone = this.Source.Receiver.Mobile;
            }
            else
            {
                this.Receiver.Phone = this.Source.Receiver.Tel;
            }
            this.Receiver.Email = this.Source.Receiver.Email;
            // Both country fields fall back to an empty string when the source has no Country.
            this.Receiver.Country = this.Source.Receiver.Country != null ? this.Source.Receiver.Country.Code : string.Empty;
            this.Receiver.SourceCountry = this.Source.Receiver.Country != null ? this.Source.Receiver.Country.NameCN : string.Empty;
            this.Receiver.City = this.Source.Receiver.City;
            this.Receiver.Postcode = this.Source.Receiver.Postcode;
            this.Receiver.State = this.Source.Receiver.Province;
            this.Receiver.Street1 = this.Source.Receiver.Street1;
            this.Receiver.Street2 = this.Source.Receiver.Street2;
            //
            // 设置抵扣税号
            //
            this.VatNo = this.Source.DutyCpf;
            //
            // 设置订单产品信息
            //
            if (this.Source.Products != null && this.Source.Products.Count > 0)
            {
                // Each source product becomes an OrderProduct. If Products is null or empty, the
                // existing collection is left as it is, which means it is still null after the
                // constructor's first Reset.
                this.OrderProduct = new ObservableCollection<OrderProduct>(this.Source.Products.Select(p => new OrderProduct(p)).ToArray());
            }
            // Configuration runs after the copied fields, so the insurance flag, currency and
            // account options are reloaded on every Reset.
            this.Configuration();
            // The shop's tax number is fetched on every Reset, but only the Switch and
            // AlreadyHoldTax cases use it.
            var tax = JSON.GTA.BLL.SettingBLL.CreateInstance().GetTax(this.Source.CurrentShop.ShopId);

            // IossNo depends on how the order is taxed: EUOrder keeps the order's own IOSS number,
            // Switch and AlreadyHoldTax take the shop's tax number, and NeedPayTax clears it. Any
            // other value leaves the previous IossNo untouched.
            switch (this.Source.AlreadyTaxedType)
            {
                case EUOrderType.EUOrder:
                    {
                        this.IossNo = this.Source.IossNum;
                    }
                    break;
                case EUOrderType.Switch:
                    {
                        this.IossNo = tax;
                    }
                    break;
                case EUOrderType.AlreadyHoldTax:
                    {
                        this.IossNo = tax;
                    }
                    break;
                case EUOrderType.NeedPayTax:
                    {
                        this.IossNo = "";
                    }
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// 参数配置
        /// </summary>
        public void Configuration()
        {
            //
            // 配置
            //
            this.IsInsure = "N";
            // Currency is the USD entry from Helper.Currencys; if that list has no USD entry,
            // FirstOrDefault leaves it null.
            this.Currency = Helper.Currencys.FirstOrDefault(o => o.Code == "USD");

            // The setting text from Helper.GetSettingClient is parsed into the account options;
            // null or empty text gives the defaults from ConfigurationData.
            this._ConfigurationData = ConfigurationData.JsonConvertData(Helper.GetSettingClient());
        }
        /// <summary>
        /// 当数据属性发生改变时触发的事件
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
        /// 引发属性发生改变的事件
        /// </summary>
        /// <param name="propertyName"></param>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (this._propertyChanged != null)
            {
                // The event argument carries the property name, so a bound view refreshes only
                // that property.
                this._propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }


        /// <summary>
        /// 物流单号
        /// </summary>
        public string Number
        {
            get
            {
                return this._number;
            }
            set
            {
                if (this._number != value)
                {
                    this._number = value;
                    this.OnPropertyChanged("Number");
                }
            }
        }
        /// <summary>
        /// 是否只读
        /// </summary>
        private bool _readOnly = true;
        public bool ReadOnly
        {
            get
            {
                return this._readOnly;
            }
            set
            {
                if (this._readOnly != value)
                {
                    this._readOnly = value;
                    this.OnPropertyChanged("ReadOnly");
                }
            }
        }
        /// <summary>
        /// 跨境物流国内段运单号
        /// </summary>
        private string _epcode;
        public string Epcode
        {
            get
            {
                return this._epcode;
            }
            set
            {
                if (this._epcode != value)
                {
                    this._epcode = value;
                    this.OnPropertyChanged("Epcode");
                }
            }
        }
        /// <summary>
        /// 货币类型
        /// </summary>
        private Channel _currency;
        public Channel Currency
        {
            get
            {
                return this._currency;
            }
            set
            {
                if (this._currency != value)
                {
                    this._currency = value;
                    this.OnPropertyChanged("Currency");
                }
            }
        }
        /// <summary>
        /// 是否投保
        /// </summary>
        private string _isInsure;
        public string IsInsure
        {
            get
            {
                return this._isInsure;
            }
            set
            {
                if (this._isInsure != value)
                {
                    this._isInsure = value;
                    this.OnPropertyChanged("IsInsure");
                }
            }
        }
        /// <summary>
        /// 配置信息
        /// </summary>
        private ConfigurationData _configurationData;
        /// <summary>
        /// The property name starts with an underscore, and the notification uses that exact name,
        /// so any binding must refer to "_ConfigurationData".
        /// </summary>
        public ConfigurationData _ConfigurationData
        {
            get
            {
                return this._configurationData;
            }
            set
            {
                if (this._configurationData != value)
                {
                    this._configurationData = value;
                    this.OnPropertyChanged("_ConfigurationData");
                }
            }
        }
        /// <summary>
        /// 国内税号
        /// </summary>
        private string _vatNo;
        public string VatNo
        {
            get
            {
                return this._vatNo;
            }
            set
            {
                if (this._vatNo != value)
                {
                    this._vatNo = value;
                    this.OnPropertyChanged("VatNo");
                }
            }
        }
        /// <summary>
        /// IOSS 税号
        /// </summary>
        private string _iossNo;
        public string IossNo
        {
            get
            {
                return this._iossNo;
            }
            set
            {
                if (this._iossNo != value)
                {
                    this._iossNo = value;
                    this.OnPropertyChanged("IossNo");
                }
            }
        }
        /// <summary>
        /// 渠道商
        /// </summary>
        private Channel _channel;
        public Channel Channel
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
        /// 收件人
        /// </summary>
        public Receiver Receiver
        {
            get;
            private set;
        }
        /// <summary>
        /// 订单产品
        /// </summary>
        private ObservableCollection<OrderProduct> _orderProduct;
        public ObservableCollection<OrderProduct> OrderProduct
        {
            get
            {
                return this._orderProduct;
            }
            set
            {
                if (this._orderProduct != value)
                {
                    this._orderProduct = value;
                    this.OnPropertyChanged("OrderProduct");
                }
            }
        }
        private string _errorMessage;
        /// <summary>
        /// 错误提示信息
        /// </summary>
        public string ErrorMessage
        {
            get
            {
                return _errorMessage;
            }
            set
            {
                if (this._errorMessage != value)
                {
                    this._errorMessage = value;
                    this.OnPropertyChanged("ErrorMessage");
                    // HasErrorMessage is computed from ErrorMessage, so its change has to be
                    // raised here; without this notification, bound views would keep showing the
                    // old flag.
                    this.OnPropertyChanged("HasErrorMessage");
                }
            }
        }
        /// <summary>
        /// 是否有错误提示信息
        /// </summary>
        public bool HasErrorMessage
        {
            get
            {
                // A message made only of whitespace counts as no error.
                return !string.IsNullOrWhiteSpace(this.ErrorMessage);
            }
        }

        private bool _isSubmitted = false;
        /// <summary>
        /// 是否完成了物流订单提交
        /// </summary>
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

        #region IDataErrorInfo 成员

        /// <summary>
        /// 获取数据的错误信息
        /// </summary>
        public string Error
        {
            get
            {
                // Only Channel, Receiver and OrderProduct are checked, and each message comes from
                // the indexer below.
                var errors = new[]
                {
                    this["Channel"],
                    this["Receiver"],
                    this["OrderProduct"]
                };
                // Blank messages are dropped and the rest are joined with Environment.NewLine, so
                // an order that passes all three checks yields an empty string.
                return string.Join(Environment.NewLine, errors.Where(e => !string.IsNullOrWhiteSpace(e)));
            }
        }
        /// <summary>
        /// 获取指定索引的错误信息
        /// </summary>
        /// <param name="columnName">索引</param>
        /// <returns></returns>
        public string this[string columnName]
        {
            get
            {
                switch (columnName)
                {
                    case "Channel":
                        {
                            if (this.Channel == null)
                            {
                                // A missing channel reports the ChannelNotNull resource text; a
                                // set channel falls through to the empty result.
                                return Properties.Resources.ChannelNotNull;
                            }
                        }
                        break;
                    case "Receiver":
                        {
                            if (this.Receiver == null)
                            {
                                return "收件人不能为空";
                            }
                            // A non-null receiver defers entirely to Receiver.Error, and an empty
                            // result from it counts as valid.
                            return this.Receiver.Error;
                        }
                    case "OrderProduct":
                        {
                            // Product errors are returned only when both the collection and the
                            // subset of products with errors pass IsEmptyAndGreaterThanZero. Their
                            // messages are joined with "\r\n", so two faulty products give at
                            // least two lines, since a single product's Error can itself span
                            // several lines.
                            if (this.OrderProduct.IsEmptyAndGreaterThanZero())
                            {
                                if (this.OrderProduct.Where(o => !string.IsNullOrWhiteSpace(o.Error)).IsEmptyAndGreaterThanZero())
                                {
                                    return string.Join("\r\n", this.OrderProduct.Where(o => !string.IsNullOrWhiteSpace(o.Error)).Select(i => i.Error));
                                }
                            }
                        }
                        break;
                    default:
                        break;
                }

                // Unknown column names, and checks that pass, yield an empty string, which
                // IDataErrorInfo treats as valid.
                return string.Empty;
            }
        }

        #endregion
    }
}
