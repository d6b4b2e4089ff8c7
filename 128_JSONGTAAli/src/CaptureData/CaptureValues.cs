using System.Collections.Generic;
using JSON.GTA.Ali.Entity;
using JSON.GTA.Entity;

namespace JSON.GTA.Ali.CaptureData
{
    /// <summary>
    /// One captured SKU value (several joined by commas when several captured properties feed one
    /// attribute) and the AliExpress value, custom name and picture chosen for it.
    /// </summary>
    public class CaptureValues : NotifyPropertyBase, JSON.GTA.ComponentModel.ITranslate
    {
        private AliProductAttributeValue2 _selectAliAttributeValue;
        private string _customAttrValName;
        private AliProductImage _customImage;

        public string CaptureAttributeValue { get; set; }

        /// <summary>
        /// The values of the attribute to choose from.
        /// </summary>
        public List<AliProductAttributeValue2> AliAttributeValue { get; set; }

        public AliProductAttributeValue2 SelectAliAttributeValue
        {
            get { return _selectAliAttributeValue; }
            set { _selectAliAttributeValue = value; OnPropertyChanged("SelectAliAttributeValue"); }
        }

        [JSON.GTA.ComponentModel.TranslateAble]
        public string CustomAttrValName
        {
            get { return _customAttrValName; }
            set { _customAttrValName = value; OnPropertyChanged("CustomAttrValName"); }
        }

        public AliProductImage CustomImage
        {
            get { return _customImage; }
            set { _customImage = value; OnPropertyChanged("CustomImage"); }
        }
    }
}
