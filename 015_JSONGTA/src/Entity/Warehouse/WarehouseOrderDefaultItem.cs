/*
 * Holds default settings for warehouse orders: a pick flag, a logistics id and name, a return
 * value and custom return price, three risk tiers each with a kickback flag, a risk price range,
 * an insurance limit and a list of OrderInsureConfigurationDefaultItem entries. Each setter raises
 * PropertyChanged only when the value actually changes. The risk and kickback setters call each
 * other, so turning on a kickback turns on its tier and turning off a tier turns off its kickback.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using JSON.GTA.Utilities;

namespace JSON.GTA.Entity.Warehouse
{
    public class WarehouseOrderDefaultItem : INotifyPropertyChanged
    {
        /// <summary>
        /// NonSerialized keeps subscribers out of binary serialization of these defaults.
        /// </summary>
        [field: NonSerialized()]
        private PropertyChangedEventHandler _propertyChanged;

        public event PropertyChangedEventHandler PropertyChanged
        {
            add { _propertyChanged += value; }
            remove { _propertyChanged -= value; }
        }

        /// <summary>
        /// Raises the event only when a handler is attached, with this object as sender.
        /// </summary>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }


        private bool _isPick;
        public bool IsPick
        {
            get
            {
                return _isPick;
            }
            set
            {
                if (_isPick != value)
                {
                    _isPick = value;
                    OnPropertyChanged("IsPick");
                }
            }
        }

        private string _otherLogisticsName;

        public string OtherLogisticsName
        {
            get { return _otherLogisticsName; }
            set
            {
                if (_otherLogisticsName != value)
                {
                    _otherLogisticsName = value;
                    OnPropertyChanged("OtherLogisticsName");
                }
            }
        }

        private string _returnValue;

        public string ReturnValue
        {
            get { return _returnValue; }
            set
            {
                if (_returnValue != value)
                {
                    _returnValue = value;
                    OnPropertyChanged("ReturnValue");
                }
            }
        }

        /// <summary>
        /// Null is a valid stored value, and the lifted != treats null to null as unchanged, so no
        /// notification is raised.
        /// </summary>
        private long? _logisticsId;

        public long? LogisticsId
        {
            get { return _logisticsId; }
            set
            {
                if (_logisticsId != value)
                {
                    _logisticsId = value;
                    OnPropertyChanged("LogisticsId");
                }
            }
        }

        /// <summary>
        /// Setting this true sets IsHighRisk true after the IsHighKickback notification; setting it
        /// false leaves IsHighRisk as it is.
        /// </summary>
        private bool _isHighKickback;
        public bool IsHighKickback
        {
            get
            {
                return _isHighKickback;
            }
            set
            {
                if (_isHighKickback != value)
                {
                    _isHighKickback = value;
                    OnPropertyChanged("IsHighKickback");
                    if (IsHighKickback)
                    {
                        IsHighRisk = true;
                    }
                }
            }
        }

        /// <summary>
        /// The middle tier follows the same rule: IsMiddleKickback true forces IsMiddleRisk true.
        /// </summary>
        private bool _isMiddleKickback;
        public bool IsMiddleKickback
        {
            get
            {
                return _isMiddleKickback;
            }
            set
            {
                if (_isMiddleKickback != value)
                {
                    _isMiddleKickback = value;
                    OnPropertyChanged("IsMiddleKickback");
                    if (IsMiddleKickback)
                    {
                        IsMiddleRisk = true;
                    }
                }
            }
        }

        private bool _isLowRiskKickback;
        public bool IsLowRiskKickback
        {
            get
            {
                return _isLowRiskKickback;
            }
            set
            {
                if (_isLowRiskKickback != value)
                {
                    _isLowRiskKickback = value;
                    OnPropertyChanged("IsLowRiskKickback");
                    if (IsLowRiskKickback)
                    {
                        IsLowRisk = true;
                    }
                }
            }
        }
        /// <summary>
        /// Clearing IsHighRisk clears IsHighKickback. The recursion ends through the change checks:
        /// IsHighRisk = false notifies, then sets IsHighKickback = false, and that setter stores
        /// false and, seeing it false, does not call back into IsHighRisk. Setting IsHighRisk true
        /// leaves the kickback flag alone.
        /// </summary>
        private bool _isHighRisk;
        public bool IsHighRisk
        {
            get
            {
                return _isHighRisk;
            }
            set
            {
                if (_isHighRisk != value)
                {
                    _isHighRisk = value;
                    OnPropertyChanged("IsHighRisk");
                    // Every risk tier toggle also announces MinRiskPrice, so a binding on it
                    // re-reads the value even though the price itself is unchanged.
                    OnPropertyChanged("MinRiskPrice");
                    if (!IsHighRisk)
                    {
                        IsHighKickback = false;
                    }
                }
            }
        }

        private bool _isMiddleRisk;
        public bool IsMiddleRisk
        {
            get
            {
                return _isMiddleRisk;
            }
            set
            {
                if (_isMiddleRisk != value)
                {
                    _isMiddleRisk = value;
                    OnPropertyChanged("IsMiddleRisk");
                    OnPropertyChanged("MinRiskPrice");
                    if (!IsMiddleRisk)
                    {
                        IsMiddleKickback = false;
                    }
                }
            }
        }


        /// <summary>
        /// Clearing IsLowRisk clears IsLowRiskKickback, in the same way as the high and middle
        /// tiers.
        /// </summary>
        private bool _isLowRisk;
        public bool IsLowRisk
        {
            get
            {
                return _isLowRisk;
            }
            set
            {
                if (_isLowRisk != value)
                {
                    _isLowRisk = value;
                    OnPropertyChanged("IsLowRisk");
                    OnPropertyChanged("MinRiskPrice");
                    if (!IsLowRisk)
                    {
                        IsLowRiskKickback = false;
                    }
                }
            }
        }
        private decimal? _minRiskPrice;
        public decimal? MinRiskPrice
        {
            get
            {
                return _minRiskPrice;
            }
            set
            {
                if (_minRiskPrice != value)
                {
                    _minRiskPrice = value;
                    OnPropertyChanged("MinRiskPrice");
                }
            }
        }

        /// <summary>
        /// MaxRiskPrice raises only its own notification; MinRiskPrice is not announced when the
        /// maximum changes.
        /// </summary>
        private decimal? _maxRiskPrice;
        public decimal? MaxRiskPrice
        {
            get
            {
                return _maxRiskPrice;
            }
            set
            {
                if (_maxRiskPrice != value)
                {
                    _maxRiskPrice = value;
                    OnPropertyChanged("MaxRiskPrice");
                }
            }
        }




        private decimal? _insurancelimit;
        public decimal? Insurancelimit
        {
            get
            {
                return _insurancelimit;
            }
            set
            {
                if (_insurancelimit != value)
                {
                    _insurancelimit = value;
                    OnPropertyChanged("Insurancelimit");
                }
            }
        }


        private decimal? _customReturnPrice;
        public decimal? CustomReturnPrice
        {
            get { return _customReturnPrice; }
            set
            {
                if (_customReturnPrice != value)
                {
                    _customReturnPrice = value;
                    OnPropertyChanged("CustomReturnPrice");
                }
            }
        }

        /// <summary>
        /// The setter compares list references, so assigning a different list raises DefaultItems
        /// even if its contents match, while adding to or removing from the current list raises
        /// nothing.
        /// </summary>
        private List<OrderInsureConfigurationDefaultItem> _defaultItems;

        public List<OrderInsureConfigurationDefaultItem> DefaultItems
        {
            get { return _defaultItems; }
            set
            {
                if (_defaultItems != value)
                {
                    _defaultItems = value;
                    OnPropertyChanged("DefaultItems");
                }
            }
        }
    }
}
