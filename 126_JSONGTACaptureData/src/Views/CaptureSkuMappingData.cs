/*
 * Builds the mapping rows for one target SKU attribute. Choosing a captured property splits its
 * comma-separated value names and pairs each with a target value of the same name, ignoring case.
 * Both properties raise change notices.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GTA.Collect.Model.CollectBox;
using JSON.GTA.Entity;
using JSON.GTA.Entity.CaptureMapping;

namespace JSON.GTA.CaptureData.Views
{
    /// <summary>
    /// One target SKU attribute with the captured property chosen for it; choosing the property lists its
    /// values, each taking the target value of the same name (else none).
    /// </summary>
    public class CaptureSkuMappingData : NotifyPropertyBase
    {
        private ProductProperty _selectProperty;
        private List<CaptureValues> _matchAttributeValue = new List<CaptureValues>();

        public CaptureSkuMappingData(CaptureSkuMapping captureSkuMapping, ProductProperty[] sourceProperties, string sourceAttrName)
        {
            CaptureSkuMapping = captureSkuMapping;
            SourceProperties = sourceProperties;
            // A given sourceAttrName is used before the target name. Names must match exactly;
            // with no match SelectProperty is null and the value list is empty.
            SelectProperty = sourceProperties.FirstOrDefault(p => p.PropertyName == (sourceAttrName ?? captureSkuMapping.TargeAttrName));
        }

        public CaptureSkuMapping CaptureSkuMapping { get; }

        public ProductProperty[] SourceProperties { get; }

        public ProductProperty SelectProperty
        {
            get { return _selectProperty; }
            set
            {
                _selectProperty = value;
                // A mapping without values still gives each row an empty array to choose from,
                // never null.
                var values = CaptureSkuMapping.Values ?? new CaptureSkuMappingValue[0];
                // Each choice rebuilds the list and drops earlier picks. For example, "Red,blue"
                // gives two rows, and "blue" takes a target value "Blue" because case is ignored;
                // empty entries from ",," are skipped.
                MatchAttributeValue = (value?.PropertyValueName ?? string.Empty).Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries)
                    .Select(v => new CaptureValues { Val = v, Values = values, Value = values.FirstOrDefault(t => string.Equals(t.TargeAttrValueName, v, StringComparison.OrdinalIgnoreCase)) }).ToList();
                OnPropertyChanged("SelectProperty");
            }
        }

        public List<CaptureValues> MatchAttributeValue
        {
            get { return _matchAttributeValue; }
            private set
            {
                _matchAttributeValue = value;
                OnPropertyChanged("MatchAttributeValue");
            }
        }
    }

    /// <summary>
    /// A captured value (Val) and the target value chosen for it.
    /// </summary>
    public class CaptureValues
    {
        public string Val { get; set; }

        public CaptureSkuMappingValue[] Values { get; set; }

        public CaptureSkuMappingValue Value { get; set; }
    }
}
