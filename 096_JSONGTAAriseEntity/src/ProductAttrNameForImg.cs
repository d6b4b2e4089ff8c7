/*
 * An image-type product attribute that reports InputTypeEnum.img and holds no value of its own.
 * Its validation indexer returns an empty string for every column, so GetErrors, which asks about
 * "SelectedItem", always yields a single empty entry. Import and export do nothing for it.
 */
using System.ComponentModel;
using JSON.GTA.Entity;

namespace JSON.GTA.Arise.Entity
{
    public class ProductAttrNameForImg : ProductAttrName, IDataErrorInfo
    {
        public override ProductAttr Clone()
        {
            // Only base-level fields are copied, because this type keeps no state of its own.
            return new ProductAttrNameForImg(Name, Id, IsRequired)
            {
                Children = Children,
                CustomizedPic = CustomizedPic,
                IsBrandProperty = IsBrandProperty,
                IsSaleProp = IsSaleProp
            };
        }

        public ProductAttrNameForImg(string name, long id, bool isRequired) : base(name, id, isRequired)
        {
        }

        public override InputTypeEnum InputType { get { return InputTypeEnum.img; } }

        protected override string[] GetErrors()
        {
            return new[] { this["SelectedItem"] };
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

        public override System.Collections.Generic.IEnumerable<AriseProductProperty> GetProperties()
        {
            // Always returns an empty array, so an image attribute never appears among exported
            // properties.
            return new AriseProductProperty[] { };
        }

        /// <summary>
        /// Incoming properties are ignored.
        /// </summary>
        public override void SetProperties(System.Collections.Generic.IEnumerable<AriseProductProperty> properties)
        {
        }
    }
}
