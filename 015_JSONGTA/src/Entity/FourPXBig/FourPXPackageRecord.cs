/*
 * Bindable record for one package: record ID, sequence number, order number and ID, small-parcel
 * tracking number, package ID, weight, shop, logistics mode, status and an error reason.
 * Properties backed by private fields raise PropertyChanged through OnPropertyChanged only when
 * the assigned value differs from the stored one. LogisticsMode, State and Reason are plain
 * auto-properties and never notify. FourPXReceiptRecord holds arrays of these records.
 */
using JSON.GTA.API.Contract;
using System;
using System.ComponentModel;

namespace JSON.GTA.Entity.FourPXBig
{
    public class FourPXPackageRecord : INotifyPropertyChanged
    {
        /// <summary>
        /// Handlers live in this field, and the custom event accessors add and remove them here
        /// directly.
        /// </summary>
        [NonSerialized]
        private PropertyChangedEventHandler _propertyChanged;
        public event PropertyChangedEventHandler PropertyChanged
        {
            add { this._propertyChanged += value; }
            remove { this._propertyChanged -= value; }
        }

        /// <summary>
        /// Nothing is raised while there are no subscribers.
        /// </summary>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (this._propertyChanged != null)
                this._propertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        private int _packageRecordId;
        /// <summary>
        /// 记录旗下包件ID
        /// </summary>
        public int PackageRecordId
        {
            get { return this._packageRecordId; }
            set
            {
                if (this._packageRecordId != value)
                {
                    this._packageRecordId = value;
                    this.OnPropertyChanged("PackageRecordId");
                }
            }
        }

        private int _number;
        /// <summary>
        /// Raises change notification under the name "Number".
        /// </summary>
        public int Number
        {
            get { return this._number; }
            set
            {
                // Equal integers short-circuit the setter, so assigning the same number again
                // raises no event.
                if (this._number != value)
                {
                    this._number = value;
                    this.OnPropertyChanged("Number");
                }
            }
        }

        /// <summary>
        /// 物流方式
        /// </summary>
        public LogisticsMode LogisticsMode { get; set; }

        /// <summary>
        /// 状态
        /// </summary>
        public SubmitStatus State { get; set; }

        private string _orderNumber;
        /// <summary>
        /// 订单号
        /// </summary>
        public string OrderNumber
        {
            get { return this._orderNumber; }
            set
            {
                // Strings are compared by content, so assigning an equal but distinct string
                // instance stays silent.
                if (this._orderNumber != value)
                {
                    this._orderNumber = value;
                    this.OnPropertyChanged("OrderNumber");
                }
            }
        }

        private string _lPLNumber;
        /// <summary>
        /// 小包物流单号
        /// </summary>
        public string LPLNumber
        {
            get { return this._lPLNumber; }
            set
            {
                if (this._lPLNumber != value)
                {
                    this._lPLNumber = value;
                    this.OnPropertyChanged("LPLNumber");
                }
            }
        }

        private string _packagerID;

        /// <summary>
        /// 包件ID
        /// </summary>
        public string PackagerID
        {
            get { return this._packagerID; }
            set
            {
                // Like the other string setters, a null and an empty string count as different, so
                // switching between them raises PackagerID.
                if (this._packagerID != value)
                {
                    this._packagerID = value;
                    this.OnPropertyChanged("PackagerID");
                }
            }
        }

        private long _orderID;
        /// <summary>
        /// 订单ID
        /// </summary>
        public long OrderID
        {
            get { return this._orderID; }
            set
            {
                if (this._orderID != value)
                {
                    this._orderID = value;
                    this.OnPropertyChanged("OrderID");
                }
            }
        }

        private double _weight;
        /// <summary>
        /// 记录的重量
        /// </summary>
        public double Weight
        {
            get { return _weight; }
            set
            {
                // Uses double inequality: NaN never equals itself, so assigning NaN notifies every
                // time, while 0.0 and -0.0 compare equal and do not.
                if (_weight != value)
                {
                    _weight = value;
                    OnPropertyChanged("Weight");
                }
            }
        }

        private OnlineShop _currentShop;
        /// <summary>
        /// 记录所在店铺
        /// </summary>
        public OnlineShop CurrentShop
        {
            get { return this._currentShop; }
            set
            {
                if (this._currentShop != value)
                {
                    this._currentShop = value;
                    this.OnPropertyChanged("CurrentShop");
                }
            }
        }

        /// <summary>
        /// 记录错误记录
        /// </summary>
        public string Reason { get; set; }
    }
}
