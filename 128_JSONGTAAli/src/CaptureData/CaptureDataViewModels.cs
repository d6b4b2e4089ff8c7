using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using JSON.GTA.Ali.BLL;
using JSON.GTA.Ali.Entity;
using JSON.GTA.Utilities;

namespace JSON.GTA.Ali.CaptureData
{
    /// <summary>
    /// The matching page's choice, for each captured custom property, of what it becomes: one of the
    /// category's attributes (its values matched one by one), custom information, or nothing.
    /// </summary>
    public static class CaptureDataViewModels
    {
        public enum AttributeOptionType
        {
            [Display(Name = "请选择属性")]
            None = 0,

            [Display(Name = "自定义属性")]
            CustomerInformation = 1,

            [Display(Name = "忽略")]
            Ignored = 2,

            [Display(Name = "系统属性")]
            SelectedAttribute = 3
        }

        /// <summary>
        /// One entry of the list: the first three are the kinds without an attribute, in the order
        /// of the page's bulk menu; then one a category attribute (SKU attributes are matched in
        /// their own step).
        /// </summary>
        public class AttributeOption
        {
            private AttributeOption(AttributeOptionType type, AliProductAttribute2 productAttribute)
            {
                OptionType = type;
                ProductAttribute = productAttribute;
                IsSku = productAttribute is AliProductAttribute2ForSku;
            }

            public AttributeOptionType OptionType { get; }

            public AliProductAttribute2 ProductAttribute { get; }

            public bool IsSku { get; }

            public static List<AttributeOption> Create(AliProductAttribute2[] productAttributes)
            {
                var result = new List<AttributeOption>
                {
                    new AttributeOption(AttributeOptionType.None, null),
                    new AttributeOption(AttributeOptionType.CustomerInformation, null),
                    new AttributeOption(AttributeOptionType.Ignored, null)
                };
                result.AddRange((productAttributes ?? new AliProductAttribute2[0])
                    .Where(a => !(a is AliProductAttribute2ForSku))
                    .Select(a => new AttributeOption(AttributeOptionType.SelectedAttribute, a)));
                return result;
            }

            public override string ToString()
            {
                return ProductAttribute != null ? ProductAttribute.Names.ToString() : DisplayHelper.GetDisplayName(OptionType);
            }
        }

        /// <summary>
        /// A captured custom property (its name and values) and the option chosen for it; choosing
        /// an attribute gives each value its own copy of the attribute to match it with.
        /// </summary>
        public class PropertyOption : INotifyPropertyChanged
        {
            private AttributeOption _selectedAttributeOption;
            private List<PropertyValueOption> _valueOptions;

            public PropertyOption(long categoryID, string name, List<string> values)
            {
                CategoryID = categoryID;
                Name = name;
                Values = values;
            }

            public long CategoryID { get; }

            public string Name { get; }

            public List<string> Values { get; }

            public List<PropertyValueOption> ValueOptions
            {
                get { return _valueOptions; }
                private set { _valueOptions = value; OnPropertyChanged("ValueOptions"); }
            }

            public AttributeOption SelectedAttributeOption
            {
                get { return _selectedAttributeOption; }
                set
                {
                    if (_selectedAttributeOption == value) return;
                    _selectedAttributeOption = value;
                    OnPropertyChanged("SelectedAttributeOption");
                    ValueOptions = value?.OptionType == AttributeOptionType.SelectedAttribute
                        ? Values.Select(v => new PropertyValueOption(this, v, value.ProductAttribute.Clone())).ToList()
                        : null;
                }
            }

            public event PropertyChangedEventHandler PropertyChanged;

            private void OnPropertyChanged(string propertyName)
            {
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// A captured value and the attribute copy it is matched with: the match remembered for the
        /// category, else a typed-in attribute takes the captured value.
        /// </summary>
        public class PropertyValueOption
        {
            public PropertyValueOption(PropertyOption owner, string value, AliProductAttribute2 productAttribute)
            {
                Owner = owner;
                Value = value;
                ProductAttribute = productAttribute;
                var saved = string.IsNullOrWhiteSpace(value) ? null : new MappingBLL().ReadAttributeValue(owner.CategoryID, owner.Name, value);
                if (saved != null && saved.Count > 0)
                    productAttribute.Bind(saved);
                else if (productAttribute is AliProductAttribute2ForInput input)
                    input.Value = value;
            }

            public PropertyOption Owner { get; }

            public string Value { get; }

            public AliProductAttribute2 ProductAttribute { get; }
        }
    }
}
