/*
 * Holds the variation attributes found on a captured product and the user's two picks, each an
 * array of attributes. Setting a pick rebuilds the matching Values array from the picked
 * attributes' values, with duplicates removed. Every property setter raises PropertyChanged on
 * each assignment, even an unchanged one, so bound views refresh whenever a pick is set.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using JSON.GTA.Shopee.Entity;

namespace JSON.GTA.Shopee.ViewModel
{
    /// <summary>
    /// The variation attributes gathered from a captured product, and the ones the user picks as the
    /// first and second Shopee variation; Values1 and Values2 are the picked attributes' values.
    /// </summary>
    public class GatherShopeeVariationAttr : INotifyPropertyChanged
    {
        private List<ShopeeVariationAttr> _shopeeVariationAttr;
        private ShopeeVariationAttr[] _selectItem1;
        private ShopeeVariationAttr[] _selectItem2;
        private VariationValue[] _values1;
        private VariationValue[] _values2;

        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public List<ShopeeVariationAttr> ShopeeVariationAttr
        {
            get { return _shopeeVariationAttr; }
            set { _shopeeVariationAttr = value; OnPropertyChanged("ShopeeVariationAttr"); }
        }

        public ShopeeVariationAttr[] SelectItem1
        {
            get { return _selectItem1; }
            // Order matters for listeners: the pick's own change is raised first, then Values1 is
            // rebuilt and raises its change.
            set { _selectItem1 = value; OnPropertyChanged("SelectItem1"); Values1 = ValuesOf(value); }
        }

        public ShopeeVariationAttr[] SelectItem2
        {
            get { return _selectItem2; }
            set { _selectItem2 = value; OnPropertyChanged("SelectItem2"); Values2 = ValuesOf(value); }
        }

        public VariationValue[] Values1
        {
            get { return _values1; }
            set { _values1 = value; OnPropertyChanged("Values1"); }
        }

        public VariationValue[] Values2
        {
            get { return _values2; }
            set { _values2 = value; OnPropertyChanged("Values2"); }
        }

        /// <summary>
        /// Merges the values of all picked attributes, skipping attributes with no Values list, and
        /// keeps the first VariationValue for each distinct Value. For example, attributes with
        /// values [Red, Blue] and [Blue, Green] give [Red, Blue, Green]. A null or empty pick gives
        /// null, not an empty array.
        /// </summary>
        private static VariationValue[] ValuesOf(ShopeeVariationAttr[] attrs)
        {
            if (attrs == null || attrs.Length == 0)
            {
                return null;
            }
            return attrs.Where(a => a.Values != null).SelectMany(a => a.Values).GroupBy(v => v.Value).Select(g => g.First()).ToArray();
        }
    }
}
