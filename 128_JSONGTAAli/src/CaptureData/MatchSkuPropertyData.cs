using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using GTA.Collect.Model.CollectBox;
using JSON.GTA.Ali.Entity;
using JSON.GTA.Entity;

namespace JSON.GTA.Ali.CaptureData
{
    /// <summary>
    /// One AliExpress SKU attribute of a captured product and the captured properties chosen to feed it.
    /// Choosing them lists the captured SKUs' values (joined by commas when several properties are chosen),
    /// each taking the attribute value of the same name and the SKU's picture.
    /// </summary>
    public class MatchSkuPropertyData : NotifyPropertyBase, JSON.GTA.ComponentModel.ITranslate
    {
        public const string CustomValueMessage = "自定义值只能输入[0-9]和英文半角字符";

        private ProductProperty[] _selectProperty;
        private List<CaptureValues> _matchAttributeValue = new List<CaptureValues>();

        public AliProductAttribute2ForSku SkuAttribute { get; set; }

        /// <summary>
        /// The captured product's SKU properties to choose from.
        /// </summary>
        public ProductProperty[] CapturePropertyList { get; set; }

        /// <summary>
        /// The captured product's SKUs with their properties.
        /// </summary>
        public SkuPriceProperty[] CaptureSkuPricePro { get; set; }

        public bool IsCustom { get; set; }

        public ProductProperty[] SelectProperty
        {
            get { return _selectProperty; }
            set
            {
                _selectProperty = value;
                MatchAttributeValue = CreateValues(value ?? new ProductProperty[0]);
                OnPropertyChanged("SelectProperty");
            }
        }

        /// <summary>The values; translating the attribute translates their custom names.</summary>
        [JSON.GTA.ComponentModel.TranslateAble]
        public List<CaptureValues> MatchAttributeValue
        {
            get { return _matchAttributeValue; }
            private set { _matchAttributeValue = value; OnPropertyChanged("MatchAttributeValue"); }
        }

        /// <summary>
        /// What keeps the attribute from being saved: a required attribute with no value chosen, or a custom
        /// name with other than ASCII letters, digits and signs.
        /// </summary>
        public string Error
        {
            get
            {
                if (SkuAttribute == null) return string.Empty;
                if (SkuAttribute.Required && !MatchAttributeValue.Any(v => v.SelectAliAttributeValue != null))
                    return string.Format("请为{0}选择属性值", SkuAttribute.DisplayName);
                if (MatchAttributeValue.Any(v => !string.IsNullOrEmpty(v.CustomAttrValName) && !Regex.IsMatch(v.CustomAttrValName, "^[\\x20-\\x7E]*$")))
                    return CustomValueMessage;
                return string.Empty;
            }
        }

        private List<CaptureValues> CreateValues(ProductProperty[] selected)
        {
            var names = selected.Select(p => p.PropertyName).ToList();
            var result = new List<CaptureValues>();
            if (names.Count == 0) return result;
            var skus = CaptureSkuPricePro ?? new SkuPriceProperty[0];
            foreach (var sku in skus)
            {
                var properties = (sku.SkuPropertyList ?? new ProductProperty[0]).Where(p => names.Contains(p.PropertyName)).ToList();
                if (properties.Count != names.Count) continue;
                var value = string.Join(",", names.Select(n => properties.First(p => p.PropertyName == n).PropertyValueName));
                if (result.Any(v => v.CaptureAttributeValue == value)) continue;
                var image = properties.Select(p => p.AttrValueImage).FirstOrDefault(i => !string.IsNullOrWhiteSpace(i));
                result.Add(CreateValue(value, image));
            }
            if (result.Count == 0)
            {
                // Without captured SKUs, the chosen properties' own values are listed.
                foreach (var value in selected.SelectMany(p => (p.PropertyValueName ?? string.Empty).Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries)).Distinct())
                    result.Add(CreateValue(value, null));
            }
            return result;
        }

        private CaptureValues CreateValue(string value, string image)
        {
            var values = SkuAttribute?.Values.ToList() ?? new List<AliProductAttributeValue2>();
            return new CaptureValues
            {
                CaptureAttributeValue = value,
                AliAttributeValue = values,
                SelectAliAttributeValue = values.FirstOrDefault(v => string.Equals(v.Names?.NameCn, value, StringComparison.OrdinalIgnoreCase) || string.Equals(v.Names?["en"], value, StringComparison.OrdinalIgnoreCase)),
                CustomImage = string.IsNullOrWhiteSpace(image) ? null : AliProductImage.Create(image)
            };
        }
    }
}
