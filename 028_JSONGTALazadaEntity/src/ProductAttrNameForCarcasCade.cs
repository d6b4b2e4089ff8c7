/*
 * Holds a free string value for the carcascade input type, checks it for forbidden characters
 * through IDataErrorInfo, and reads it back from saved attributes. GetProperties returns an empty
 * list in every case, so this field never emits an entry, not even the name-only one that required
 * fields get from the base.
 */
using System.Collections.Generic;

using System.ComponentModel;
using System.Linq;
using System.Text.RegularExpressions;

namespace JSON.GTA.Lazada.Entity
{
    public class ProductAttrNameForCarcasCade : ProductAttrName, IDataErrorInfo
    {

        private string _value;

        public ProductAttrNameForCarcasCade(string name, string label, bool isRequired) : base(name, label, isRequired)
        {

        }

        public override InputTypeEnum InputType
        {
            get { return InputTypeEnum.carcascade; }
        }

        /// <summary>
        /// 值
        /// </summary>
        public string Value
        {
            get { return _value; }
            set
            {
                // Notifications fire only on a real change; setting the same string again raises
                // neither of them.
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
                // Matches any one of ~ ^ < > | or a double quote, so for example "a<b" yields the
                // message below.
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
                // Only the Value column is checked, and blank results are filtered out, so Error
                // is empty whenever Value passes.
                foreach (var item in new string[] { this["Value"] }.Where(t => !string.IsNullOrWhiteSpace(t)))
                {
                    info += item + System.Environment.NewLine;
                }
                if (!string.IsNullOrEmpty(info))
                {
                    // TrimEnd with the newline characters strips every trailing carriage return
                    // and line feed, leaving the single message bare.
                    info = info.TrimEnd(System.Environment.NewLine.ToCharArray());
                }
                return info;
            }
        }



        public override IEnumerable<LazadaAttribute> GetProperties()
        {
            return new List<LazadaAttribute>();
        }

        public override void SetProperties(IEnumerable<LazadaAttribute> properties)
        {
            var attribute = properties.FirstOrDefault(p => p.AttrName == this.Name);
            if (attribute != null)
            {
                var attrValue = attribute.AttrValue;
                // A null or empty saved value leaves the current Value untouched rather than
                // clearing it.
                if (!string.IsNullOrEmpty(attrValue))
                {
                    this.Value = attrValue;
                }
            }
        }
    }


}
