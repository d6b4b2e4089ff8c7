/*
 * Holds one editable order for the WangJi overseas channel. It is built from a LogisticsOrder2 and
 * exposes receiver, reference, channel, insurance and product fields as change-notifying
 * properties for data binding. The constructor stores the source and then calls reset, which
 * copies the source values into the properties; calling reset again discards edits to those
 * fields. Each setter raises PropertyChanged only when the stored value actually changes, and
 * ErrorMessage also notifies the computed HasErrorMessage. Validation through IDataErrorInfo
 * checks only that the receiver name is filled, and MyTypes is a plain name and value pair used
 * for the insurance choices.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;

namespace JSON.GTA.Logistics.WangJiOverseas
{
    /// <summary>
    /// 订单集合
    /// </summary>
    public class WangJiOverseasOrder : INotifyPropertyChanged, IDataErrorInfo
    {
        #region 属性实现
        /// <summary>
        /// 属性发生更改时触发的事件
        /// </summary>
        [NonSerialized]
        private PropertyChangedEventHandler _propertyChanged;
        
        /// <summary>
        /// 产品名录
        /// </summary>
        private ObservableCollection<OrderProduct> _containProduct = null;

        /// <summary>
        /// 保险类型
        /// </summary>
        private MyTypes _insureType = null;

        /// <summary>
        /// 物流渠道
        /// </summary>
        private WangjiChannel channel = null;

        #endregion

        #region 事件声明及实现

        /// <summary>
        /// Subscribers are kept in the private delegate field, which is marked NonSerialized so
        /// that handlers are left out when the object is serialized.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged
        {
            add { _propertyChanged += value; }
            remove { _propertyChanged -= value; }
        }

        protected virtual void OnPropertyChanged(string propertyName)
        {
            // The delegate is null while nobody is subscribed, so calling it without this check
            // would throw.
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion

        /// <summary>
        /// 订单产品名录
        /// </summary>
        public ObservableCollection<OrderProduct> ContainProduct
        {
            get { return _containProduct; }
            set
            {
                // This compares references, so assigning the same collection instance raises
                // nothing, and adding or removing items only raises the collection's own change
                // events, not ContainProduct.
                if (_containProduct != value)
                {
                    _containProduct = value;
                    this.OnPropertyChanged("ContainProduct");
                }
            }
        }

        /// <summary>
        /// 获取原始数据
        /// </summary>
        public LogisticsOrder2 Source { get; private set; }

        /// <summary>
        /// 初始化一订单
        /// </summary>
        /// <param name="order">订单</param>
        public WangJiOverseasOrder(LogisticsOrder2 order)
        {
            if (order == null)
            {
                throw new ArgumentNullException("data");
            }

            // Source must be set before reset runs, because reset reads every value from it.
            this.Source = order;

            this.reset();
        }

        /// <summary>
        /// 重置
        /// </summary>
        public void reset()
        {
            // Overwrites all edits with the source values. Source.OldLogistics and Source.Receiver
            // must be non-null or this throws.
            this.RefNo = this.Source.Number;//参考号
            this.TrNum = this.Source.OldLogistics.TrackingNumber;//运单号
            this.FullName = this.Source.Receiver.Name;
            var tels = new[] { this.Source.Receiver.Tel, this.Source.Receiver.Mobile };
            // Blank numbers are dropped before joining. For example, Tel "123" and Mobile "456"
            // give "123,456", a blank Tel gives "456", and two blanks give an empty string.
            this.Tel = string.Join(",", tels.Where(t => !string.IsNullOrWhiteSpace(t)));
            this.Addr = this.Source.Receiver.Street;
            // Matches by country code against the shared country list. If the receiver has no
            // country or the code is not listed, Country becomes null and the user must pick one.
            this.Country = Country2Collection.Current.FirstOrDefault(s => this.Source.Receiver.Country != null && s.Code == this.Source.Receiver.Country.Code);
            this.State = this.Source.Receiver.Province;
            this.City = this.Source.Receiver.City;
            this.Zip = this.Source.Receiver.Postcode;
            this.Memo = this.Source.Remark;
            this.Email = this.Source.Receiver.Email;
            // Each reset puts the insurance choice back to the first entry, so the shared list
            // must hold at least one item or the index throws.
            this.InsureType = ViewModels._insureTypes[0];
            
            // With no source products, ContainProduct is left as it was: null after construction,
            // or the earlier list on a later reset. Channel, PartitionTemplate, ErrorMessage and
            // IsSubmitted are never touched by reset, so they keep their values.
            if (this.Source.Products != null && this.Source.Products.Count() > 0)
            {
                // Each source product is wrapped in a new OrderProduct inside a new collection, so
                // the reference check in the setter always passes and ContainProduct is notified.
                this.ContainProduct = new ObservableCollection<OrderProduct>(this.Source.Products.Select(p => new OrderProduct(p)).ToArray());
            }
        }

        /// <summary>
        /// 订单保险类型
        /// </summary>
        public MyTypes InsureType
        {
            get { return _insureType; }
            set
            {
                // MyTypes defines no equality of its own, so two instances with the same Name and
                // Value still count as a change here.
                if (_insureType != value)
                {
                    _insureType = value;
                    OnPropertyChanged("InsureType");
                }
            }
        }

        /// <summary>
        /// 渠道
        /// </summary>
        public WangjiChannel Channel
        {
            get { return channel; }
            set
            {
                if (channel != value)
                {
                    channel = value;
                    OnPropertyChanged("Channel");
                }
            }
        }

        /// <summary>
        /// 订单参考号
        /// </summary>
        private string _refNo;
        /// <summary>
        /// 订单参考号
        /// </summary>
        public string RefNo
        {
            get { return _refNo; }
            set
            {
                // String inequality compares contents, so setting an equal string raises no event.
                if (_refNo != value)
                {
                    _refNo = value;
                    this.OnPropertyChanged("RefNo");
                }
            }
        }

        /// <summary>
        /// 运单号
        /// </summary>
        private string trNum;
        /// <summary>
        /// 运单号
        /// </summary>
        public string TrNum
        {
            get { return this.trNum; }

            set
            {
                if (this.trNum != value)
                {
                    this.trNum = value;
                    this.OnPropertyChanged("TrNum");
                }
            }
        }

        /// <summary>
        /// 录入模板
        /// </summary>
        private PartitionTemplate _partitionTemplate;
        /// <summary>
        /// 录入模板
        /// </summary>
        public PartitionTemplate PartitionTemplate
        {
            get { return _partitionTemplate; }

            set
            {
                if (_partitionTemplate != value)
                {
                    _partitionTemplate = value;
                    this.OnPropertyChanged("PartitionTemplate");
                }
            }
        }

        /// <summary>
        /// 收件人姓名
        /// </summary>
        private string fullName;
        /// <summary>
        /// 收件人姓名
        /// </summary>
        public string FullName
        {
            get
            {
                return this.fullName;
            }

            set
            {
                if (this.fullName != value)
                {
                    this.fullName = value;
                    this.OnPropertyChanged("FullName");
                }
            }
        }

        /// <summary>
        /// 联系方式
        /// </summary>
        private string tel;
        /// <summary>
        /// 联系方式
        /// </summary>
        public string Tel
        {
            get
            {
                return this.tel;
            }

            set
            {
                if (this.tel != value)
                {
                    this.tel = value;
                    this.OnPropertyChanged("Tel");
                }
            }
        }

        /// <summary>
        /// 邮箱
        /// </summary>
        private string email;
        /// <summary>
        /// 邮箱
        /// </summary>
        public string Email
        {
            get
            {
                return this.email;
            }

            set
            {
                if (this.email != value)
                {
                    this.email = value;
                    this.OnPropertyChanged("Email");
                }
            }
        }

        /// <summary>
        /// 地址
        /// </summary>
        private string addr;
        /// <summary>
        /// 地址
        /// </summary>
        public string Addr
        {
            get
            {
                return this.addr;
            }

            set
            {
                if (this.addr != value)
                {
                    this.addr = value;
                    this.OnPropertyChanged("Addr");
                }
            }
        }

        /// <summary>
        /// 国家
        /// </summary>
        private Country2 country;
        /// <summary>
        /// 国家
        /// </summary>
        public Country2 Country
        {
            get
            {
                return this.country;
            }

            set
            {
                if (this.country != value)
                {
                    this.country = value;
                    this.OnPropertyChanged("Country");
                }
            }
        }
        /// <summary>
        /// 州／省
        /// </summary>
        private string state;
        /// <summary>
        /// 州／省 
        /// </summary>
        public string State
        {
            get
            {
                return this.state;
            }

            set
            {
                if (this.state != value)
                {
                    this.state = value;
                    this.OnPropertyChanged("State");
                }
            }
        }

        /// <summary>
        /// 城市
        /// </summary>
        private string city;
        /// <summary>
        /// 城市
        /// </summary>
        public string City
        {
            get
            {
                return this.city;
            }

            set
            {
                if (this.city != value)
                {
                    this.city = value;
                    this.OnPropertyChanged("City");
                }
            }
        }
        
        /// <summary>
        /// 邮政编码
        /// </summary>
        private string zip;
        /// <summary>
        /// 邮政编码
        /// </summary>
        public string Zip
        {
            get
            {
                return this.zip;
            }

            set
            {
                if (this.zip != value)
                {
                    this.zip = value;
                    this.OnPropertyChanged("Zip");
                }
            }
        }
        
        /// <summary>
        /// 备注
        /// </summary>
        private string memo;
        /// <summary>
        /// 备注
        /// </summary>
        public string Memo
        {
            get { return this.memo; }
            set
            {
                if (this.memo != value)
                {
                    this.memo = value;
                    this.OnPropertyChanged("Memo");
                }
            }
        }

        #region 异常信息声明及实现


        #region 异常信息
        /// <summary>
        /// 异常信息
        /// </summary>
        private string _errorMessage;
        /// <summary>
        /// 异常信息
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
                    // HasErrorMessage has no field or setter, so this extra notification is the
                    // only way bound views learn that its computed value may have changed.
                    OnPropertyChanged("HasErrorMessage");
                }
            }
        }
        /// <summary>
        /// 判断是否有异常
        /// </summary>
        public bool HasErrorMessage
        {
            // A message that is only whitespace counts as no error.
            get { return !string.IsNullOrWhiteSpace(ErrorMessage); }
        }
        #endregion

        /// <summary>
        /// 是否已提交
        /// </summary>
        private bool _isSubmitted;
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
                // Setting the same value again stays silent, so listeners see only real
                // transitions between submitted and not submitted.
                if (_isSubmitted != value)
                {
                    _isSubmitted = value;
                    OnPropertyChanged("IsSubmitted");
                }
            }
        }
        #endregion
        #region 错误检测
        public string Error
        {
            get
            {
                // Only FullName is checked, so Error is either empty or the NotNull resource text.
                var errors = new[]
                {
                    this["FullName"]
                };

                // Blank per-column results are skipped and the rest are joined with newlines,
                // giving one message per failing column.
                return string.Join(Environment.NewLine, errors.Where(e => !string.IsNullOrWhiteSpace(e)));
            }
        }

        public string this[string columnName]
        {
            get
            {
                // A name made only of spaces fails the same way as a missing one. Any other column
                // name falls through and is reported as valid.
                if (columnName == "FullName" && string.IsNullOrWhiteSpace(this.FullName))
                {
                    return Properties.Resources.NotNull;
                }

                // An empty string, not null, tells the binding engine that the column has no
                // error.
                return string.Empty; ;
            }
        }
        #endregion
    }
    /// <summary>
    /// 保险类型类
    /// </summary>
    public class MyTypes
    {
        /// <summary>
        /// 保险名字
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// 保险类型
        /// </summary>
        public string Value { get; set; }

        /// <summary>
        /// 构造
        /// </summary>
        /// <param name="name"></param>
        /// <param name="value"></param>
        public MyTypes(string name, string value)
        {
            // Both values are stored as given, with no checks, so null is accepted for either.
            this.Name = name;
            this.Value = value;
        }
    }
}
