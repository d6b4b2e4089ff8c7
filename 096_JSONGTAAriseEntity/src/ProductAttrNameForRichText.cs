/*
 * A rich-text attribute holding a string Value. Setting Value raises change notices, and the
 * indexer reports an empty value on a required attribute. GetProperties exports the text as one
 * property. SetProperties restores it from the saved row that has the same AttrNameId.
 */
using System.ComponentModel;
using System.Linq;
using JSON.GTA.Entity;

namespace JSON.GTA.Arise.Entity
{
    /// <summary>
    /// 富文本框属性 ,如CAPS需要可透传img标签才是该类型
    /// </summary>
    public class ProductAttrNameForRichText : ProductAttrName, IDataErrorInfo
    {
        public override ProductAttr Clone()
        {
            // The clone starts with no text, because only base-level fields are copied.
            return new ProductAttrNameForRichText(Name, Id, IsRequired)
            {
                Children = Children,
                CustomizedPic = CustomizedPic,
                IsBrandProperty = IsBrandProperty,
                IsSaleProp = IsSaleProp
            };
        }

        public ProductAttrNameForRichText(string name, long id, bool isRequired) : base(name, id, isRequired)
        {
        }

        public override InputTypeEnum InputType { get { return InputTypeEnum.richText; } }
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
        public string this[string columnName]
        {
            get
            {
                if (columnName=="Value")
                {
                    if (IsRequired)
                    {
                        // Null and empty both count as missing, while whitespace-only text passes.
                        if (string.IsNullOrEmpty(Value))
                        {
                            return this.Name + "属性内容不能为空！";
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
            // Empty text is never exported as its own row, and the base result is used instead.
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
            // Only the first saved row with this attribute's id is read, and later duplicates are
            // ignored.
            var prop = properties.FirstOrDefault(p => p.AttrNameId == Id);
            if (prop != null)
            {
                string value = prop.AttrValue;
                // A saved row with empty text keeps whatever is already in Value.
                if (!(string.IsNullOrEmpty(value)))
                {
                    Value = value;
                }
            }
            else
            {
                // When there is no saved row, the text is reset to empty, which fails the required
                // check and skips export.
                Value = string.Empty;
            }
        }
    }
}
