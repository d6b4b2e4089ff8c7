/*
 * Rich-text attribute field holding one string value, which is checked for forbidden characters,
 * emitted as a single attribute when non-empty and restored from the first saved attribute of the
 * same name.
 */
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text.RegularExpressions;

namespace JSON.GTA.Lazada.Entity
{
    /// <summary>
    /// 富文本
    /// </summary>
    public class ProductAttrNameForRichText : ProductAttrName, IDataErrorInfo
    {
        private string _value;

        public ProductAttrNameForRichText(string name, string label, bool isRequired) : base(name, label, isRequired)
        {
        }

        public override InputTypeEnum InputType
        {
            get { return InputTypeEnum.richText; }
        }
        /// <summary>
        /// 富文本的值
        /// </summary>
        public string Value
        {
            get { return _value; }
            set
            {
                // Notifications fire only when the string actually differs.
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
                // A new Regex is built on each lookup; it flags any ~ ^ < > | or double quote, so
                // markup such as "<p>" fails this check.
                Regex regex = new Regex("[~^<>|\"]+");
                if (columnName == nameof(Value)
                    && Value != null && regex.IsMatch(Value))
                {
                    return "商品属性不能带特殊字符!";
                }

                return string.Empty;
            }
        }
        public string Error
        {
            // Unlike the text field, Error here does not gather the indexer results itself but
            // goes to the inherited GetError.
            get { return this.GetError(); }
        }

        public override IEnumerable<LazadaAttribute> GetProperties()
        {
            // Null or empty text falls back to the base: a name-only entry if required, otherwise
            // nothing.
            if (string.IsNullOrEmpty(this.Value))
            {
                return base.GetProperties();
            }

            return new LazadaAttribute[] { new LazadaAttribute { AttrName = this.Name, AttrValue = this.Value, Label = this.Label, Error = string.IsNullOrEmpty(Error) ? null : Name + Error } };
        }

        public override void SetProperties(IEnumerable<LazadaAttribute> properties)
        {
            var attribute = properties.FirstOrDefault(p => p.AttrName == this.Name);
            if (attribute != null)
            {
                var attrValue = attribute.AttrValue;
                // Empty saved text is ignored, so it never clears a value already entered.
                if (!string.IsNullOrEmpty(attrValue))
                {
                    this.Value = attrValue;
                }
            }
        }
    }

}
