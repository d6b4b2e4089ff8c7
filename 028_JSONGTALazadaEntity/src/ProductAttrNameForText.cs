/*
 * Plain-text attribute field holding one string value. The indexer rejects a set of special
 * characters, Error gathers the indexer messages into one string, and the value is emitted as one
 * attribute and restored from the first saved attribute of the same name.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text.RegularExpressions;

namespace JSON.GTA.Lazada.Entity
{
    /// <summary>
    /// 文本
    /// </summary>
    public class ProductAttrNameForText : ProductAttrName, IDataErrorInfo
    {

        public ProductAttrNameForText(string name, string label, bool isRequired) : base(name, label, isRequired)
        {

        }

        public override InputTypeEnum InputType
        {
            get { return InputTypeEnum.text; }
        }

        private string _value;
        /// <summary>
        /// 值
        /// </summary>
        public string Value
        {
            get { return _value; }
            set
            {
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
                // Flags any ~ ^ < > | or double quote anywhere in the text; for example "a|b"
                // fails on the pipe.
                Regex regex = new Regex("[~^<>|\"]+");
                if (columnName == nameof(Value) && Value != null && regex.IsMatch(Value))
                {
                    return "商品属性不能带特殊字符!";
                }
                return string.Empty;
            }
        }

        public string Error
        {
            get
            {
                var info = string.Empty;
                // Only the Value column is collected, so Error is either empty or that single
                // message.
                foreach (var item in new string[] { this["Value"] }.Where(t => !string.IsNullOrWhiteSpace(t)))
                {
                    info += item + System.Environment.NewLine;
                }
                if (!string.IsNullOrEmpty(info))
                {
                    // Strips all trailing carriage-return and line-feed characters, not just the
                    // last separator.
                    info = info.TrimEnd(System.Environment.NewLine.ToCharArray());
                }
                return info;
            }
        }

        public override IEnumerable<LazadaAttribute> GetProperties()
        {
            // Null or empty text defers to the base: a name-only entry when required, otherwise
            // none.
            if (string.IsNullOrEmpty(this.Value))
            {
                return base.GetProperties();
            }

            // Error is read here, so a value with a forbidden character is still emitted but
            // carries Name followed by the message.
            return new LazadaAttribute[] { new LazadaAttribute { AttrName = this.Name, AttrValue = this.Value, Label = this.Label, Error = string.IsNullOrEmpty(Error) ? null : Name + Error } };
        }

        public override void SetProperties(IEnumerable<LazadaAttribute> properties)
        {
            var attribute = properties.FirstOrDefault(p => p.AttrName == this.Name);
            if (attribute != null)
            {
                var attrValue = attribute.AttrValue;
                // Empty saved text leaves the current Value as it is.
                if (!string.IsNullOrEmpty(attrValue))
                {
                    this.Value = attrValue;
                }
            }
        }
    }

}
