using System.Collections.Generic;
using System.Linq;
using GTA.Collect.Model.CollectBox;
using JSON.GTA.Entity;

namespace JSON.GTA.Lazada.Views
{
    /// <summary>
    /// One Lazada SKU attribute (Name, Lable, its options ListStr) matched to captured SKU properties:
    /// Filter holds the chosen source properties; each of their value combinations (Values, comma-joined) gets a Lazada option.
    /// </summary>
    public class MatchSkuPropertyData : NotifyPropertyBase
    {
        private ProductProperty[] _filter;
        private List<MatchSkuPropertyValue> _values = new List<MatchSkuPropertyValue>();

        public string Name { get; set; }

        public string Lable { get; set; }

        public string PropertyName
        {
            get { return Lable; }
        }

        /// <summary>The Lazada attribute's options.</summary>
        public List<string> ListStr { get; set; }

        /// <summary>The captured product's SKU properties to choose from.</summary>
        public ProductProperty[] Filters { get; set; }

        /// <summary>One entry per source property name, for the choice.</summary>
        public ProductProperty[] Properties
        {
            get { return Filters?.GroupBy(p => p.PropertyName).Select(g => g.First()).ToArray(); }
        }

        /// <summary>Every SKU's properties with their values.</summary>
        public List<ProductProperty> SkuPriceProperties { get; set; }

        public bool IsChoose
        {
            get { return Filter != null && Filter.Length > 0; }
        }

        /// <summary>
        /// The chosen source properties; choosing them lists their value combinations in Values.
        /// </summary>
        public ProductProperty[] Filter
        {
            get { return _filter; }
            set
            {
                _filter = value;
                var combinations = new List<string> { null };
                foreach (var name in (value ?? new ProductProperty[0]).Select(p => p.PropertyName).Distinct())
                {
                    var names = (SkuPriceProperties ?? new List<ProductProperty>()).Where(p => p.PropertyName == name && p.PropertyValueName != null)
                        .Select(p => p.PropertyValueName).Distinct().ToList();
                    combinations = combinations.SelectMany(c => names.Select(n => c == null ? n : c + "," + n)).ToList();
                }
                Values = combinations.Where(c => c != null).Select(c => new MatchSkuPropertyValue
                {
                    Value = c,
                    Values = ListStr,
                    Image = SkuPriceProperties?.FirstOrDefault(p => p.PropertyValueName == c && !string.IsNullOrWhiteSpace(p.AttrValueImage))?.AttrValueImage,
                }).ToList();
                OnPropertyChanged("Filter");
                OnPropertyChanged("IsChoose");
            }
        }

        /// <summary>The value rows that got a Lazada option.</summary>
        public List<MatchSkuPropertyValue> Choose
        {
            get { return Values.Where(v => !string.IsNullOrWhiteSpace(v.SelectedValue)).ToList(); }
        }

        public List<MatchSkuPropertyValue> Values
        {
            get { return _values; }
            private set
            {
                _values = value;
                OnPropertyChanged("Values");
            }
        }
    }

    /// <summary>
    /// One source value (combination) and the Lazada option chosen for it.
    /// </summary>
    public class MatchSkuPropertyValue : NotifyPropertyBase
    {
        private string _selectedValue;

        public string Value { get; set; }

        public string Image { get; set; }

        public List<string> Values { get; set; }

        public string SelectedValue
        {
            get { return _selectedValue; }
            set
            {
                _selectedValue = value;
                OnPropertyChanged("SelectedValue");
            }
        }
    }
}
