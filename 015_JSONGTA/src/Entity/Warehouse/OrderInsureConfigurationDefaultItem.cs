/*
 * Holds one insurance option's settings: three risk tiers, each with a kickback flag, a price
 * range, a currency defaulting to USD, a limit and descriptive flags. Every setter raises
 * PropertyChanged only on a real change, and the risk and kickback setters call each other so a
 * kickback flag is never left true while its tier's risk flag is false. IDataErrorInfo reports one
 * rule, that MinRiskPrice must stay below MaxRiskPrice, through both the indexer and Error.
 */
using System;
using System.ComponentModel;
using System.Linq;

namespace JSON.GTA.Entity.Warehouse
{
    public class OrderInsureConfigurationDefaultItem : INotifyPropertyChanged, IDataErrorInfo
    {
        /// <summary>
        /// Backing fields for InsureName, IsCanInsure, IsTheReverse and IsEnabled, whose properties
        /// appear near the end of the class; IsEnabled starts false.
        /// </summary>
        private string _insureName;
        private bool _isCanInsure;
        private bool _isTheReverse;
        private bool _isEnabled = false;

        #region property changed
        /// <summary>
        /// NonSerialized keeps the handler list out of binary serialization.
        /// </summary>
        [field: NonSerialized()]
        private PropertyChangedEventHandler _propertyChanged;

        public event PropertyChangedEventHandler PropertyChanged
        {
            add { _propertyChanged += value; }
            remove { _propertyChanged -= value; }
        }

        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }



        /// <summary>
        /// Setting this true also sets IsHighRisk true, after the IsHighKickback notification has
        /// fired; setting it false leaves IsHighRisk unchanged.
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
        /// Turning this off also clears IsHighKickback. The two setters stop each other from
        /// looping through their change checks: IsHighRisk = false sets the field and notifies,
        /// then sets IsHighKickback = false, whose setter sees its new value is false and so does
        /// not touch IsHighRisk again. If the kickback flag was already false, its setter returns
        /// at once.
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
                    // Each risk tier toggle also raises MinRiskPrice, so anything bound to it
                    // re-reads the value even though MinRiskPrice itself did not change.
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
        /// Follows the same coupling as the high tier: clearing IsLowRisk clears IsLowRiskKickback,
        /// and setting IsLowRiskKickback true sets IsLowRisk.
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

        private bool _isCustom;
        public bool IsCustom
        {
            get
            {
                return _isCustom;
            }
            set
            {
                if (_isCustom != value)
                {
                    _isCustom = value;
                    OnPropertyChanged("IsCustom");
                }
            }
        }


        /// <summary>
        /// Starts as USD until a caller assigns another code.
        /// </summary>
        private string _currency = "USD";

        public string Currency
        {
            get { return _currency; }
            set
            {
                if (_currency != value)
                {
                    _currency = value;
                    OnPropertyChanged("Currency");
                }
            }
        }

        private decimal? _minRiskPrice;
        public decimal? MinRiskPrice
        {
            get { return _minRiskPrice; }
            set
            {
                if (_minRiskPrice != value)
                {
                    _minRiskPrice = value;
                    OnPropertyChanged("MinRiskPrice");
                }
            }
        }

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
                    // Notifying MinRiskPrice as well lets a binding on the minimum re-check the
                    // range rule after only the maximum moved, since the indexer reports the same
                    // message for both names.
                    OnPropertyChanged("MinRiskPrice");
                }
            }
        }




        /// <summary>
        /// Insurancelimit is not part of the range rule checked by the indexer.
        /// </summary>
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
        #endregion


        /// <summary>
        /// Asks the indexer for both price columns, drops blank results, removes duplicates and
        /// joins what is left with CRLF. Because both columns yield the same message, a broken
        /// range such as MinRiskPrice 10 and MaxRiskPrice 5 gives that message once. A valid range,
        /// or one with a value missing, gives an empty string.
        /// </summary>
        public string Error
        {
            get
            {
                return string.Join("\r\n", new[] {
                    this["MinRiskPrice"],
                    this["MaxRiskPrice"],
                }.Where(o => !string.IsNullOrWhiteSpace(o)).Distinct());
            }
        }

        /// <summary>
        /// Returns the range message for MinRiskPrice or MaxRiskPrice only when both values are set
        /// and the minimum is greater than or equal to the maximum, so 5 and 5 fails while 5 and 6
        /// passes. A null on either side, or any other column name, returns String.Empty, which
        /// IDataErrorInfo treats as no error.
        /// </summary>
        public string this[string columnName]
        {
            get
            {
                switch (columnName)
                {
                    case "MinRiskPrice":
                    case "MaxRiskPrice":
                        if (MinRiskPrice != null && MaxRiskPrice != null && MinRiskPrice >= MaxRiskPrice)
                        {
                            return "最高投保金额不能低于最低投保金额！";
                        }
                        break;
                }
                return String.Empty;
            }
        }


        private string _noteText;
        public string NoteText
        {
            get
            {
                return _noteText;
            }
            set
            {
                if (_noteText != value)
                {
                    _noteText = value;
                    OnPropertyChanged("NoteText");
                }
            }
        }

        public string InsureName
        {
            get
            {
                return _insureName;
            }
            set
            {
                if (_insureName != value)
                {
                    _insureName = value;
                    OnPropertyChanged("InsureName");
                }
            }
        }

        public bool IsCanInsure
        {
            get
            {
                return _isCanInsure;
            }
            set
            {
                if (_isCanInsure != value)
                {
                    _isCanInsure = value;
                    OnPropertyChanged("IsCanInsure");
                }
            }
        }

        public bool IsTheReverse
        {
            get
            {
                return _isTheReverse;
            }
            set
            {
                if (_isTheReverse != value)
                {
                    _isTheReverse = value;
                    OnPropertyChanged("IsTheReverse");
                }
            }
        }

        public bool IsEnabled
        {
            get
            {
                return _isEnabled;
            }
            set
            {
                if (_isEnabled != value)
                {
                    _isEnabled = value;
                    OnPropertyChanged("IsEnabled");
                }
            }
        }


    }
}
