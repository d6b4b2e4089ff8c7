/*
 * Numeric attribute field holding an optional double, sent as one text attribute when set and read
 * back from the first saved attribute with the same name.
 */
using System.Collections.Generic;

using System.ComponentModel;
using System.Linq;

namespace JSON.GTA.Lazada.Entity
{
    /// <summary>
    /// 数字
    /// </summary>
    public class ProductAttrNameForNumeric : ProductAttrName, IDataErrorInfo
    {


        private double? _value;

        public ProductAttrNameForNumeric(string name, string label, bool isRequired) : base(name, label, isRequired)
        {

        }

        public override InputTypeEnum InputType
        {
            get { return InputTypeEnum.numeric; }
        }

        /// <summary>
        /// 值
        /// </summary>
        public double? Value
        {
            get { return _value; }
            set
            {
                // Nullable comparison: going from null to 0 counts as a change and fires both
                // notifications.
                if (_value != value)
                {
                    _value = value;
                    this.OnPropertyChanged("Value");
                    this.OnValueChanged(new ProductAttrChangedEventArgs(this));
                }
            }
        }

        public string this[string columnName]
        {
            get
            {
                return string.Empty;
            }
        }

        public string Error
        {
            get { return this.GetError(); }
        }

        public override IEnumerable<LazadaAttribute> GetProperties()
        {
            // No number: defer to the base, which emits a name-only entry only for required
            // fields.
            if (!Value.HasValue)
            {
                return base.GetProperties();
            }

            // The number is formatted by double.ToString under the current culture, so 2.5 may be
            // sent as "2,5" on some systems.
            return new LazadaAttribute[] { new LazadaAttribute { AttrName = this.Name, AttrValue = Value.HasValue ? Value.Value.ToString() : null, Label = this.Label, Error = string.IsNullOrEmpty(Error) ? null : Name + Error } };
        }

        public override void SetProperties(IEnumerable<LazadaAttribute> properties)
        {
            var attribute = properties.FirstOrDefault(p => p.AttrName == this.Name);
            if (attribute != null)
            {
                var attrValue = attribute.AttrValue;
                if (!string.IsNullOrEmpty(attrValue))
                {
                    this.Value = attrValue.ToDouble();
                }
            }
        }
    }

}
