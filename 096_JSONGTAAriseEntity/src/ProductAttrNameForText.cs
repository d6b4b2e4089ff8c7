/*
 * A plain text attribute holding a string Value. Setting Value raises change notices, and
 * GetProperties exports non-empty text as one row. SetProperties restores the text from the saved
 * row that has the same AttrNameId. Validation checks only the characters, not whether text is
 * present, so a required text attribute can be left empty without an error.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text.RegularExpressions;
using JSON.GTA.Entity;

namespace JSON.GTA.Arise.Entity
{
    /// <summary>
    /// 普通文本属性
    /// </summary>
    public class ProductAttrNameForText : ProductAttrName, IDataErrorInfo
    {
        public override ProductAttr Clone()
        {
            // The clone starts with no text, because only base-level fields are copied.
            return new ProductAttrNameForText(Name, Id, IsRequired)
            {
                Children = Children,
                CustomizedPic = CustomizedPic,
                IsBrandProperty = IsBrandProperty,
                IsSaleProp = IsSaleProp
            };
        }


        public ProductAttrNameForText(string name, long id, bool isRequired) : base(name, id, isRequired)
        {
        }

        public override InputTypeEnum InputType { get { return InputTypeEnum.text; } }
        private string _value;
        public string Value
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

        public override System.Collections.Generic.IEnumerable<AriseProductProperty> GetProperties()
        {
            // Null or empty text is not exported as its own row, and the base result is returned
            // instead.
            if (string.IsNullOrEmpty(Value))
            {
                return base.GetProperties();
            }
            return new[]
            {
                new AriseProductProperty()
                {
                    AttrName = this.Name,
                    AttrValue = Value,
                    AttrNameId = Id,
                    Error = string.IsNullOrEmpty(Error) ? null : Name + Error
                }
            };
        }

        public override void SetProperties(System.Collections.Generic.IEnumerable<AriseProductProperty> properties)
        {
            // The first saved row with this attribute's id is used, and any later duplicates are
            // ignored.
            var prop = properties.FirstOrDefault(p => p.AttrNameId == Id);
            if (prop != null)
            {
                string value = prop.AttrValue;
                // A saved row with empty text leaves the current Value unchanged.
                if (!(string.IsNullOrEmpty(value)))
                {
                    Value = value;
                }
            }
            else
            {
                // When there is no saved row, the text is cleared.
                Value = string.Empty;
            }
        }

        public string this[string columnName]
        {
            get
            {
                // Matches any run of ~, ^, <, >, | or double quote, so "A<B" fails and "A-B"
                // passes. The pattern is rebuilt on every lookup.
                Regex topStrReg = new Regex("[~^<>|\"]+");
                // A null Value is skipped, so an untouched field never reports this error.
                if (columnName == "Value" && Value != null && topStrReg.IsMatch(Value))
                {
                    return "商品属性不能带特殊字符!";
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
    }
}
