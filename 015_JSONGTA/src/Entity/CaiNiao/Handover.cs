/*
 * Describes one handover record: its number, warehouse code, creation and cancellation times and
 * HandoverStatus. Each of these five properties raises PropertyChanged only when the assigned
 * value differs from the stored one, while ShopId is a plain property that never notifies.
 */
using System;
using System.ComponentModel;
using JSON.GTA.Utilities;

namespace JSON.GTA.Entity.CaiNiao
{
    public class Handover : INotifyPropertyChanged
    {

        /// <summary>
        /// NonSerialized keeps the handler list out of binary serialization of a handover.
        /// </summary>
        [field: NonSerialized()]
        private PropertyChangedEventHandler _propertyChanged;

        public event PropertyChangedEventHandler PropertyChanged
        {
            add { _propertyChanged += value; }
            remove { _propertyChanged -= value; }
        }

        /// <summary>
        /// Raises the event only when a handler is attached, with this handover as sender.
        /// </summary>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        private String _handoverNo;
        private String _whCode;
        /// <summary>
        /// Both times are nullable; the lifted != check treats null to null as unchanged and null
        /// to a date as a change.
        /// </summary>
        private DateTime? _handoverCreateTime;
        private DateTime? _handoverCancelTime;
        /// <summary>
        /// The setter compares with !=, so assigning the same status again raises nothing.
        /// </summary>
        private JSON.GTA.Entity.CaiNiao.HandoverStatus _handoverStatus;

        public String HandoverNo
        {
            get { return _handoverNo; }
            set
            {
                if (_handoverNo != value)
                {
                    _handoverNo = value;
                    OnPropertyChanged("HandoverNo");
                }
            }
        }

        public String WhCode
        {
            get { return _whCode; }
            set
            {
                if (_whCode != value)
                {
                    _whCode = value;
                    OnPropertyChanged("WhCode");
                }
            }
        }

        public DateTime? HandoverCreateTime
        {
            get { return _handoverCreateTime; }
            set
            {
                if (_handoverCreateTime != value)
                {
                    _handoverCreateTime = value;
                    OnPropertyChanged("HandoverCreateTime");
                }
            }
        }

        public DateTime? HandoverCancelTime
        {
            get { return _handoverCancelTime; }
            set
            {
                if (_handoverCancelTime != value)
                {
                    _handoverCancelTime = value;
                    OnPropertyChanged("HandoverCancelTime");
                }
            }
        }

        public JSON.GTA.Entity.CaiNiao.HandoverStatus HandoverStatus
        {
            get { return _handoverStatus; }
            set
            {
                if (_handoverStatus != value)
                {
                    _handoverStatus = value;
                    OnPropertyChanged("HandoverStatus");
                }
            }
        }

        /// <summary>
        /// Setting ShopId does not raise PropertyChanged, so views bound to it are not refreshed
        /// when it changes.
        /// </summary>
        public String ShopId { get; set; }
    }
}
