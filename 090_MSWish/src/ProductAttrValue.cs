/*
 * Holds one product attribute value with its alternate text, flags and sequence number, and raises
 * PropertyChanged whenever a notifying property actually changes value. Copy and Copys build fresh
 * instances for a given ProductAttribute, so handlers attached to the source are not attached to
 * the copy. A group of private regex checks tests whether a string reads as a plain number, an
 * area, a volume, a length, a weight or a voltage. Each check lowercases its input first, so the
 * case of a unit does not matter.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Text.RegularExpressions;
using System.ComponentModel;

namespace MS.Wish
{
    public class ProductAttrValue : INotifyPropertyChanged

    {
        /// <summary>
        /// The handler list lives in this field. NonSerialized keeps it out of serialized field
        /// data, and the explicit event accessors below only add to it and remove from it.
        /// </summary>
        [NonSerialized]
        private PropertyChangedEventHandler _propertyChanged;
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
        /// <summary>
        /// Raises PropertyChanged with this instance as sender and does nothing when no handler is
        /// attached. Every notifying setter calls it only after storing the new value, so handlers
        /// read the updated property.
        /// </summary>
        protected void OnPropertyChanged(string propertyName)
        {
            if (_propertyChanged != null)
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

     

        private string _value;
        public string Value
        {
            get { return _value; }
            set
            {
                // Assigning an equal value does nothing and raises no event. Strings are compared
                // by content, so the same text in a new string instance also raises nothing.
                if (_value != value)
                {

                    _value = value;
                    OnPropertyChanged("Value");
                }
            }
        }
        public int SeqID { get; set; }


        private string _valueCN;
        public string ValueCN
        {
            get { return _valueCN; }
            set
            {
                if (_valueCN != value)
                {

                    _valueCN = value;
                    OnPropertyChanged("ValueCN");
                }
            }
        }

        private bool _isCommon;
        public bool IsCommon
        {
            get { return _isCommon; }
            set
            {
                if (_isCommon != value)
                {

                    _isCommon = value;
                    OnPropertyChanged("IsCommon");
                }
            }
        }
        private bool _isUserIncrease;
        public bool IsUserIncrease
        {
            get { return _isUserIncrease; }
            set
            {
                if (_isUserIncrease != value)
                {

                    _isUserIncrease = value;
                    OnPropertyChanged("IsUserIncrease");
                }
            }
        }
        private bool _isCheck;
        public bool IsCheck
        {
            get { return _isCheck; }
            set
            {
                if (_isCheck != value)
                {

                    _isCheck = value;
                    OnPropertyChanged("IsCheck");
                }
            }
        }
        /// <summary>
        /// The IsDisable getter returns this field as stored, so the field and the property
        /// read the same value.
        /// </summary>
        private bool _isDisable;

        /// <summary>
        /// The setter stores the value as given and the getter returns it. Setting true
        /// therefore reads back true.
        /// </summary>
        public bool IsDisable
        {
            get { return _isDisable; }
            set
            {
                if (_isDisable != value)
                {

                    _isDisable = value;
                    OnPropertyChanged("IsDisable");
                }
            }
        }


        
        public ProductAttrValue(ProductAttribute attribute)
        {
       

        }


        /// <summary>
        /// Copies the elements in order into a new array tied to attr. An empty input gives an
        /// empty array, and a null array throws as soon as the foreach starts.
        /// </summary>
        public static ProductAttrValue[] Copys(ProductAttribute attr, ProductAttrValue[] values)
        {
            var all = new List<ProductAttrValue>();
            foreach (var item in values)
            {
                all.Add(Copy(attr, item));
            }
            return all.ToArray();
        }

        /// <summary>
        /// Assigns _isDisable directly rather than through IsDisable. The flag is copied exactly
        /// as stored. PropertyChanged handlers are not carried
        /// over to the copy.
        /// </summary>
        public static ProductAttrValue Copy(ProductAttribute attr, ProductAttrValue value)
        {
            // The setters run during initialization, but the new object has no subscribers yet, so
            // nothing fires. SeqID is not in the list, so the copy holds 0.
            return new ProductAttrValue(attr) { IsCheck = value. IsCheck, IsCommon = value.IsCommon, IsUserIncrease = value.IsUserIncrease, Value = value.Value, ValueCN = value.ValueCN, _isDisable = value._isDisable };
        }







        /// <summary>
        /// Accepts digits with at most one decimal part: 12 and 12.5 pass, while 12., .5 and -3
        /// fail. Like the other checks, it throws at ToLower when given null.
        /// </summary>
        static bool VerifyNumberical(string value)
        {
            return Regex.IsMatch(value.ToLower(), @"^(\d+\.\d+|\d+)$");
        }
        /// <summary>
        /// Needs at least two number groups, each with an optional unit and an optional *, x or by
        /// separator. 10 x 20 passes as "10 x" followed by " 20", and 10cm*20cm*5cm passes too, but
        /// a single 10cm fails.
        /// </summary>
        static bool VerifyAreaSize(string value)
        {
            return Regex.IsMatch(value.ToLower(), @"^(\s?(\d+\.\d+|\d+)\s*(""|m|cm|inches|in|feet|ft)?\s?(\*|x|by)?){2,}$");
        }
        static bool VerifyVolumeSize(string value)
        {
            // Accepts one number, a required unit and at most one trailing space. 500ml and 2 fl.
            // oz pass, but 500 alone fails.
            return Regex.IsMatch(value.ToLower(), @"^(\d+.\d+|\d+)\s*(ml|l|pt|gallons|quarts|cups|pints|fl\.\s?oz\.?)\s?$");
        }
        static bool VerifyLengthSize(string value)
        {
            // Besides a number with one unit, such as 30cm or 5', it accepts feet-plus-inches
            // forms: 5' 10", 5'10in and 6 ft 2in all pass. A space is allowed before the inch
            // number but not before "in".
            return Regex.IsMatch(value.ToLower(), @"^(\d+\.\d+|\d+)\s*('|""|('\s*(\d+\.\d+|\d+)"")|m|cm|mm|inches|ft|feet|((ft|feet)\s*(\d+\.\d+|\d+)in)|('\s*(\d+\.\d+|\d+)in)|((ft|feet)\s*(\d+\.\d+|\d+)""))$");
        }
        static bool VerifyWeight(string value)
        {
            // Takes one number and one unit from the list, e.g. 2.5 kg or 16oz. 2 lbs fails
            // because the pattern has to end right after lb.
            return Regex.IsMatch(value.ToLower(), @"^(\d+\.\d+|\d+)\s*(oz|lb|g|kg|pounds|ounces)$");
        }
        static bool VerifyVoltage(string value)
        {
            // Accepts forms such as 12v or 220 V, the latter because of the lowercasing. 12 volts
            // fails.
            return Regex.IsMatch(value.ToLower(), @"^(\d+\.\d+|\d+)\s*v$");
        }
    }
}
