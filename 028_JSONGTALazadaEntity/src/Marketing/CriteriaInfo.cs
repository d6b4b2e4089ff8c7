/*
 * Holds one promotion tier: a threshold and a discount entered as strings, with change
 * notification for binding and per-property validation through IDataErrorInfo. Each setter stores
 * a new value and raises PropertyChanged only when the value differs. HasDiscountValue switches
 * off validation of DiscountValue, and setting it also raises a change for DiscountValue so a
 * bound view re-reads that field's error. FlexiComboInfo sets HasDiscountValue on its tiers when
 * its DiscountType changes, subject to its collection check.
 */
using System;
using System.ComponentModel;

namespace JSON.GTA.Lazada.Entity.Marketing
{
    public class CriteriaInfo : INotifyPropertyChanged, IDataErrorInfo
    {
        /// <summary>
        /// The PropertyChanged event is backed by a field so that [NonSerialized], which applies
        /// only to fields, can keep subscribers out of serialized state.
        /// </summary>
        [NonSerialized]
        private System.ComponentModel.PropertyChangedEventHandler _propertyChanged;

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged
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
        /// Raises PropertyChanged with this object as sender, and does nothing when no handler is
        /// attached.
        /// </summary>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (this._propertyChanged != null)
            {
                this._propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }

        private string _criteriaValue;
        public string CriteriaValue
        {
            get
            {
                return _criteriaValue;
            }
            set
            {
                // The event is raised only on a real change, so assigning the same string again
                // does not make a view re-run validation.
                if (_criteriaValue != value)
                {
                    _criteriaValue = value;
                    OnPropertyChanged("CriteriaValue");
                }
            }
        }

        private string _discountValue;
        public string DiscountValue
        {
            get
            {
                return _discountValue;
            }
            set
            {
                if (_discountValue != value)
                {
                    _discountValue = value;
                    OnPropertyChanged("DiscountValue");
                }
            }
        }

        private bool _isEnabledAdd;
        public bool IsEnabledAdd
        {
            get
            {
                return _isEnabledAdd;
            }
            set
            {
                if (_isEnabledAdd != value)
                {
                    _isEnabledAdd = value;
                    OnPropertyChanged("IsEnabledAdd");
                }
            }
        }

        private bool _isEnabledDel;
        public bool IsEnabledDel
        {
            get
            {
                return _isEnabledDel;
            }
            set
            {
                if (_isEnabledDel != value)
                {
                    _isEnabledDel = value;
                    OnPropertyChanged("IsEnabledDel");
                }
            }
        }

        /// <summary>
        /// Starts true, so a new tier needs a discount value until FlexiComboInfo turns this off
        /// for gift or sample types.
        /// </summary>
        private bool _hasDiscountValue = true;
        public bool HasDiscountValue
        {
            get
            {
                return _hasDiscountValue;
            }
            set
            {
                if (_hasDiscountValue != value)
                {
                    _hasDiscountValue = value;
                    OnPropertyChanged("HasDiscountValue");
                    // Also notifies DiscountValue so its validation is queried again. Turning this
                    // off clears that field's error, and turning it on can bring the error back.
                    OnPropertyChanged("DiscountValue");
                }
            }
        }

        /// <summary>
        /// Gets an error message indicating what is wrong with this object.
        /// </summary>
        public string Error
        {
            get
            {
                return this.GetError();
            }
        }

        /// <summary>
        /// Gets the error message for the property with the given name.
        /// </summary>
        /// <param name="columnName"></param>
        /// <returns></returns>
        public string this[string columnName]
        {
            get
            {
                // Only CriteriaValue and DiscountValue have rules. Any other name, including null,
                // falls through to an empty string, which means no error.
                switch (columnName)
                {
                    case "CriteriaValue":
                        if (string.IsNullOrWhiteSpace(this.CriteriaValue))
                        {
                            return "请输入活动详情";
                        }
                        else
                        {
                            double tmpCriteriaValue;
                            // double.TryParse uses the current culture here, and the parsed number
                            // is thrown away because only the check matters. For example, "1.5"
                            // passes in a culture that uses a dot, while "abc" returns the digits
                            // message.
                            if (!double.TryParse(this.CriteriaValue, out tmpCriteriaValue))
                            {
                                return "活动详情请输入数字";
                            }
                        }
                        break;
                    case "DiscountValue":
                        // When the tier carries no discount value, DiscountValue is never an
                        // error, whatever text it holds.
                        if (!HasDiscountValue)
                        {
                        }
                        else
                        {
                            if (string.IsNullOrWhiteSpace(this.DiscountValue))
                            {
                                return "请输入活动详情";
                            }
                            else
                            {
                                double tmpDiscountValue;
                                if (!double.TryParse(this.DiscountValue, out tmpDiscountValue))
                                {
                                    return "活动详情请输入数字";
                                }
                            }
                        }
                        break;
                    default:
                        break;
                }

                return string.Empty;
            }
        }
    }
}
