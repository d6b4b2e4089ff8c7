/*
 * Holds one package order's identifiers, mail number, declared delivery time and consignment
 * status as change-notifying properties for data binding. Every setter compares the incoming value
 * with its backing field and raises PropertyChanged, named after the property, only when they
 * differ, so assigning the same value again raises nothing.
 */
using System;
using System.ComponentModel;
using Newtonsoft.Json;

namespace JSON.GTA.Entity.CaiNiao
{
    public class CaiNiaoPackageOrder : INotifyPropertyChanged
    {
        /// <summary>
        /// NonSerialized keeps the subscriber list in this field out of binary serialization, so
        /// serializing an order does not pull in the objects listening to it.
        /// </summary>
        [field: NonSerialized()]
        private PropertyChangedEventHandler _propertyChanged;

        /// <summary>
        /// Explicit add and remove accessors send every subscription into the single
        /// _propertyChanged field that OnPropertyChanged invokes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged
        {
            add { _propertyChanged += value; }
            remove { _propertyChanged -= value; }
        }

        /// <summary>
        /// Does nothing when no handler is attached; otherwise calls the handlers with this
        /// instance as sender and the given name, which must match the property name exactly for
        /// bindings to react.
        /// </summary>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        private string _tradeOrderId;
        public string TradeOrderId
        {
            get { return _tradeOrderId; }
            set
            {
                if (_tradeOrderId != value)
                {
                    _tradeOrderId = value;
                    OnPropertyChanged("TradeOrderId");
                }
            }
        }

        private string _orderCode;
        public string OrderCode
        {
            get { return _orderCode; }
            set
            {
                if (_orderCode != value)
                {
                    _orderCode = value;
                    OnPropertyChanged("OrderCode");
                }
            }
        }

        private string _mailNo;
        public string MailNo
        {
            get { return _mailNo; }
            set
            {
                if (_mailNo != value)
                {
                    _mailNo = value;
                    OnPropertyChanged("MailNo");
                }
            }
        }

        /// <summary>
        /// For this nullable DateTime the != check is lifted: null to null is no change, while null
        /// to a date or back is a change and raises DeclareDeliveryTime.
        /// </summary>
        private DateTime? _declareDeliveryTime;
        public DateTime? DeclareDeliveryTime
        {
            get { return _declareDeliveryTime; }
            set
            {
                if (_declareDeliveryTime != value)
                {
                    _declareDeliveryTime = value;
                    OnPropertyChanged("DeclareDeliveryTime");
                }
            }
        }

        private string _consignStatus;
        public string ConsignStatus
        {
            get { return _consignStatus; }
            set
            {
                if (_consignStatus != value)
                {
                    _consignStatus = value;
                    OnPropertyChanged("ConsignStatus");
                }
            }
        }

        private string _consignStatusDesc;
        public string ConsignStatusDesc
        {
            get { return _consignStatusDesc; }
            set
            {
                if (_consignStatusDesc != value)
                {
                    _consignStatusDesc = value;
                    OnPropertyChanged("ConsignStatusDesc");
                }
            }
        }
    }
}
