/*
 * Single-choice attribute field storing the chosen value as a plain string. GetProperties is an
 * iterator yielding at most one entry, and SetProperties restores the choice from the first saved
 * attribute with this field's name.
 */
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace JSON.GTA.Lazada.Entity
{
    /// <summary>
    /// 单选
    /// </summary>
    public class ProductAttrNameForSingleSelect : ProductAttrName, IDataErrorInfo
    {
        private string _selectedItem;

        public ProductAttrNameForSingleSelect(string name, string label, bool isRequired) : base(name, label, isRequired)
        {
        }

        public override InputTypeEnum InputType
        {
            get { return InputTypeEnum.singleSelect; }
        }

        /// <summary>
        /// 选择的项
        /// </summary>
        public string SelectedItem
        {
            get { return _selectedItem; }
            set
            {
                // Reselecting the same string raises no notification.
                if (_selectedItem != value)
                {
                    _selectedItem = value;
                    this.OnPropertyChanged("SelectedItem");
                    this.OnValueChanged(new ProductAttrChangedEventArgs(this));
                }
            }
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

        /// <summary>
        /// Because of yield, nothing runs until the result is enumerated, so SelectedItem and Error
        /// are read at enumeration time, not at call time.
        /// </summary>
        public override IEnumerable<LazadaAttribute> GetProperties()
        {
            if (string.IsNullOrEmpty(this.SelectedItem))
            {
                foreach (var checkeArrt in base.GetProperties())
                {
                    // The base builds new entries on every call, so setting Error on them here
                    // changes no shared object.
                    checkeArrt.Error = string.IsNullOrEmpty(Error) ? null : Name + Error;
                    yield return checkeArrt;
                }

                // Stops here so the no-selection path never also yields the selected-item entry.
                yield break;
            }

            yield return new LazadaAttribute { AttrName = this.Name, AttrValue = SelectedItem, Label = this.Label, Error = string.IsNullOrEmpty(Error) ? null : Name + Error };
        }

        public override void SetProperties(IEnumerable<LazadaAttribute> properties)
        {
            var attribute = properties.FirstOrDefault(p => p.AttrName == this.Name);
            if (attribute != null)
            {
                var attrValue = attribute.AttrValue;
                // A null or empty saved value keeps the existing selection rather than clearing
                // it.
                if (!string.IsNullOrEmpty(attrValue))
                {
                    this.SelectedItem = attrValue;
                }
            }
        }
    }

}
