/*
 * A numeric attribute holding an optional double. The Value setter raises change notices, and the
 * indexer flags a required attribute that has no value. GetProperties writes the number as text.
 * SetProperties reads it back, matching the saved property by attribute name rather than by id.
 */
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using JSON.GTA.Entity;

namespace JSON.GTA.Arise.Entity
{
    public class ProductAttrNameForNumeric : ProductAttrName, IDataErrorInfo
    {
        public override ProductAttr Clone()
        {
            return new ProductAttrNameForNumeric(Name, Id, IsRequired)
            {
                Children = Children,
                CustomizedPic = CustomizedPic,
                IsBrandProperty = IsBrandProperty,
                IsSaleProp = IsSaleProp
            };
        }

        public ProductAttrNameForNumeric(string name, long id, bool isRequired) : base(name, id, isRequired)
        {
        }

        public override InputTypeEnum InputType { get { return InputTypeEnum.numeric; } }
        /// <summary>
        /// Null means no number has been entered. Zero is a real value and passes the required
        /// check.
        /// </summary>
        private double? _value;
        public double? Value
        {
            get { return _value; }
            set
            {
                if (_value != value)
                {
                    _value = value;
                    OnPropertyChanged("Value");
                    OnValueChanged(new ProductAttrChangedEventArgs(this));
                }
            }
        }
        public string this[string columnName]
        {
            get
            {
                if (columnName=="Value")
                {
                    if (IsRequired)
                    {
                        if (!Value.HasValue)
                        {
                            return this.Name + "不能为空";
                        }
                    }
                }
                return string.Empty;
            }
        }

        protected override string[] GetErrors()
        {
            return new[] { this["Value"] };
        }

        public string Error
        {
            get { return this.GetError(); }
        }

        public override System.Collections.Generic.IEnumerable<AriseProductProperty> GetProperties()
        {
            // When there is no number, the base result is used instead of a property row.
            if (!Value.HasValue)
            {
                return base.GetProperties();
            }
            return new[]
            {
                new AriseProductProperty()
                {
                    // The number is turned into text with double.ToString, which formats it under
                    // the current culture.
                    AttrName = this.Name,
                    AttrValue = Value.HasValue ? Value.Value.ToString() : null,
                    AttrNameId = Id,
                    Error = string.IsNullOrEmpty(Error) ? null : Name + Error
                }
            };
        }

        public override void SetProperties(System.Collections.Generic.IEnumerable<AriseProductProperty> properties)
        {
            // This type matches on AttrName, while the other attribute types here match on
            // AttrNameId. Two attributes with the same name would therefore read the same saved
            // row.
            var prop = properties.FirstOrDefault(p => p.AttrName == this.Name);
            if (prop != null)
            {
                var value = prop.AttrValue;
                // A matching row with an empty value leaves the current number in place.
                if (!(string.IsNullOrEmpty(value)))
                {
                    Value =value.ToDouble();
                }
            }
            else
            {
                // When no row matches, the number is cleared, which makes a required attribute
                // fail validation.
                Value = null;
            }
        }

    }
}
