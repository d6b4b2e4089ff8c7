/*
 * Wraps one LogisticsOrder2 as an editable order for data binding. The constructor rejects a null
 * source, creates an empty receiver and calls Reset. Reset copies the receiver, remark, tax id,
 * tracking number and products from the source and applies fixed defaults. Every setter raises
 * PropertyChanged only when the value actually changes. The IDataErrorInfo indexer reports a
 * missing channel or receiver.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using Newtonsoft.Json;

namespace JSON.GTA.Logistics.YDQQ
{
    public class YwOrder : INotifyPropertyChanged, IDataErrorInfo
    {
        private string _cargoAttr;

        private string _taxId;
        /// <summary>
        /// The attribute sits on the handler field, which the explicit event accessors below use,
        /// so subscribers are kept out of binary serialization.
        /// </summary>
        [NonSerialized]
        private PropertyChangedEventHandler _propertyChanged;
        /// <summary>
        /// 邮递物品的种类
        /// MONEY=付现品 
        /// DOCUMENT=文件2 
        /// COMMON=普通物品2 
        /// SENSITIVE=普货物品 
        /// SENSITIVE=敏感物品（杂货化妆包）
        /// POWDER=粉末 
        /// LIQUID=液体 
        /// FLAMMABLE=易燃易爆
        /// MAGNETIC=带磁 
        /// FRAGILE=易碎品
        /// FOOD=食品 
        /// PAPERSPECIALQTY=贵重物品 
        /// BATTERY=纯电池 
        /// ELECTRIC=电子产品（手机、平板电脑，笔记本，SIM卡等）
        /// CONMETIC= 化妆品（化妆品）
        /// CUSTOMS_ITEM=海关指定物品
        /// </summary>
        public string CargoAttr
        {
            get
            {
                return _cargoAttr;
            }
            set
            {
                // Comparing first means that assigning the same value again raises no change
                // notification; the other setters in this class follow the same pattern.
                if (_cargoAttr != value)
                {
                    _cargoAttr = value;
                    this.OnPropertyChanged("CargoAttr");
                }
            }
        }

        public string TaxId
        {
            get
            {
                return _taxId;
            }
            set
            {
                if (_taxId != value)
                {
                    _taxId = value;
                    this.OnPropertyChanged("TaxId");
                }
            }
        }

        public event PropertyChangedEventHandler PropertyChanged
        {
            add
            {
                _propertyChanged += value;
            }
            remove
            {
                _propertyChanged -= value;
            }
        }

        protected virtual void OnPropertyChanged(string propertyName)
        {
            // With no subscribers the field is null and nothing is raised.
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        private string _channelT;
        /// <summary>
        /// 注所属渠道对应运输方式的字段属性
        /// </summary>
        public string ChannelT
        {
            get
            {
                return _channelT;
            }
            set
            {
                if (_channelT != value)
                {
                    _channelT = value;
                    this.OnPropertyChanged("ChannelT");
                }
            }
        }

        private string _isElectricity;
        /// <summary>
        /// 是否带电
        /// </summary>
        public string IsElectricity
        {
            get
            {
                return _isElectricity;
            }
            set
            {
                if (_isElectricity != value)
                {
                    _isElectricity = value;
                    this.OnPropertyChanged("IsElectricity");
                }
            }
        }

        /// <summary>
        /// Assigned only in the constructor, and Reset reads from it on every call.
        /// </summary>
        public LogisticsOrder2 Source { get; private set; }

        /// <summary>
        /// 参考号码
        /// </summary>
        public string Number
        {
            get
            {
                // Read through from the source on each access rather than stored, so it has no
                // setter and raises no notification.
                return this.Source.Number;
            }
        }

        private string _epcode;
        /// <summary>
        /// 运单号码
        /// </summary>
        public string Epcode
        {
            get
            {
                return _epcode;
            }
            set
            {
                if (_epcode != value)
                {
                    _epcode = value;
                    this.OnPropertyChanged("Epcode");
                }
            }
        }

        private YwChannel _channel;
        /// <summary>
        /// 物流渠道
        /// </summary>
        public YwChannel Channel
        {
            get
            {
                return _channel;
            }
            set
            {
                if (_channel != value)
                {
                    _channel = value;
                    this.OnPropertyChanged("Channel");
                }
            }
        }

        private string _memo;
        /// <summary>
        /// 备注
        /// </summary>
        public string Memo
        {
            get
            {
                return _memo;
            }
            set
            {
                if (_memo != value)
                {
                    _memo = value;
                    this.OnPropertyChanged("Memo");
                }
            }
        }

        public YwReceiver Receiver { get; private set; }

        private ObservableCollection<YwOrderProduct> _orderProduct;
        /// <summary>
        /// 订单申报项列表
        /// </summary>
        public ObservableCollection<YwOrderProduct> OrderProduct
        {
            get
            {
                return _orderProduct;
            }
            set
            {
                if (_orderProduct != value)
                {
                    _orderProduct = value;
                    this.OnPropertyChanged("OrderProduct");
                }
            }
        }

        private string _errorMessage;
        /// <summary>
        /// 订单问题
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
                    // HasErrorMessage is computed from ErrorMessage, so its change is announced
                    // here as well.
                    OnPropertyChanged("HasErrorMessage");
                }
            }
        }

        public bool HasErrorMessage
        {
            // A message made only of whitespace counts as no error.
            get { return !string.IsNullOrWhiteSpace(ErrorMessage); }
        }

        private bool _isSubmitted;
        /// <summary>
        /// 是否确定提交该订单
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

        public string Error
        {
            // Object-level error is always empty; validation is reported per property through the
            // indexer.
            get { return string.Empty; }
        }

        public string this[string columnName]
        {
            get
            {
                // Only "Channel" and "Receiver" are checked; every other column name returns an
                // empty string, meaning valid.
                switch (columnName)
                {
                    case "Channel":
                        if (this.Channel == null)
                        {
                            return "选择物流渠道";
                        }
                        break;
                    case "Receiver":
                        if (this.Receiver == null)
                        {
                            return "收件人不能为空";
                        };
                        break;
                    default:
                        break;
                }
                return String.Empty;

            }
        }

        /// <summary>
        /// A null source is rejected before any field is set. Receiver must exist before Reset
        /// runs, because Reset writes into its properties.
        /// </summary>
        public YwOrder(LogisticsOrder2 source)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }
            this.Source = source;

            this.Receiver = new YwReceiver();

            this.Reset();
        }

        /// <summary>
        /// Discards user edits by reloading values from Source. Channel is cleared every time, so
        /// the "Channel" validation message appears until a channel is chosen again.
        /// </summary>
        public void Reset()
        {
            // A non-blank earlier tracking number is carried over; otherwise Epcode is emptied.
            if (!string.IsNullOrWhiteSpace(Source.OldLogistics.TrackingNumber))
            {
              
                this.Epcode = Source.OldLogistics.TrackingNumber;
            }
            else
            {
                this.Epcode = string.Empty;
            }
            this.Channel = null;
            this.Memo = Source.Remark;

            this.Receiver.Name = Source.Receiver.Name;
            this.Receiver.Mobile = Source.Receiver.Mobile;
            // Tel is used only when it is longer than four characters. For example, "1234" falls
            // back to Mobile, while "12345" is kept.
            if (!string.IsNullOrWhiteSpace(Source.Receiver.Tel) && Source.Receiver.Tel.Length > 4)
            {
                this.Receiver.Phone = Source.Receiver.Tel;
            }
            else
            {
                this.Receiver.Phone = Source.Receiver.Mobile;
            }
            this.Receiver.Email = Source.Receiver.Email;
            // A source receiver without a country object leaves the country code null.
            this.Receiver.Country = Source.Receiver.Country == null ? null : Source.Receiver.Country.Code;
            this.Receiver.City = Source.Receiver.City;
            this.Receiver.Postcode = Source.Receiver.Postcode;
            this.Receiver.State = Source.Receiver.Province;
            this.Receiver.Street1 = Source.Receiver.Street1;
            this.Receiver.Street2 = Source.Receiver.Street2;
            // The tax id is taken from the source's DutyCpf value.
            TaxId = Source.DutyCpf;
            // Products are replaced only when the source has some. Otherwise OrderProduct keeps
            // its current collection, which is null on the first Reset.
            if (Source.Products != null && Source.Products.Count > 0)
            {
                this.OrderProduct = new ObservableCollection<YwOrderProduct>(
                    Source.Products.Select(
                        p => new YwOrderProduct(p)
                        )
                            .ToArray()
                        );
            }
            
            // These three defaults are reapplied on every Reset, overwriting any edited values.
            this.CargoAttr = "COMMON";
            this.ChannelT = "PACKET";
            this.IsElectricity = "N";

        }

        
    }
}
