/*
 * SKU attribute field that shares the multiSelect input type. Its selection is a set of
 * ProductAttrValue children, turned into one LazadaAttribute per item and restored from saved
 * attributes by trailing-trim matching. IsEnabled and IsThumbnail are display flags that raise
 * only property-change notifications and play no part in GetProperties. It is the base of the SKU
 * select and select-or-input fields.
 */
using System.Collections;
using System.Collections.Generic;

using System.ComponentModel;
using System.Linq;

namespace JSON.GTA.Lazada.Entity
{
    public class ProductAttrNameForSku : ProductAttrName, IDataErrorInfo
    {

        public ProductAttrNameForSku(string name, string label, bool isRequired, bool isCustom) : base(name, label, isRequired, isCustom)
        {
        }

        private IEnumerable _selectedItems;
        private bool _isThumbnail;
        /// <summary>
        /// Defaults to true, so a new field reports enabled until the setter changes it.
        /// </summary>
        private bool _isEnabled = true;

        /// <summary>
        /// 选择的项
        /// </summary>
        public IEnumerable SelecedItems
        {
            get { return _selectedItems; }
            set
            {
                // Reference comparison: any new list instance raises both notifications, even with
                // the same items.
                if (_selectedItems != value)
                {
                    _selectedItems = value;
                    this.OnPropertyChanged("SelecedItems");
                    this.OnValueChanged(new ProductAttrChangedEventArgs(this));
                }
            }
        }

        public bool IsEnabled
        {
            get { return this._isEnabled; }
            set
            {
                if (this._isEnabled != value)
                {
                    this._isEnabled = value;
                    this.OnPropertyChanged(nameof(this.IsEnabled));
                }
            }
        }

        public override InputTypeEnum InputType
        {
            // Reports multiSelect, the same input type as ProductAttrNameForMultiSelect.
            get { return InputTypeEnum.multiSelect; }
        }

        /// <summary>
        /// 展示商品图片
        /// </summary>
        public bool IsThumbnail
        {
            get { return _isThumbnail; }
            set
            {
                if (_isThumbnail != value)
                {
                    _isThumbnail = value;
                    this.OnPropertyChanged("IsThumbnail");
                }
            }
        }

        public override string ToString()
        {
            // Any text conversion of this object yields its Label rather than its Name.
            return this.Label;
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

        public override IEnumerable<LazadaAttribute> GetProperties()
        {
            if (this.SelecedItems != null)
            {
                var selectedItemList = new List<LazadaAttribute>();
                // Items must be ProductAttrValue; the typed foreach throws InvalidCastException on
                // anything else.
                foreach (ProductAttrValue checkeArrt in this.SelecedItems)
                {
                    selectedItemList.Add(new LazadaAttribute { AttrName = this.Name, AttrValue = checkeArrt.Value, Label = this.Label, Error = string.IsNullOrEmpty(Error) ? null : Name + Error });
                }
                if (selectedItemList.Count > 0)
                {

                    return selectedItemList;
                }

            }

            // A null or empty selection falls back to the base, which gives a name-only entry only
            // when required.
            return base.GetProperties();
        }



        public override void SetProperties(IEnumerable<LazadaAttribute> properties)
        {
            if (this.Children?.Count > 0)
            {
                var children = new List<ProductAttrValue>();
                foreach (var item in properties.Where(p => p.AttrName == this.Name))
                {
                    // Compares after TrimEnd on both sides, so "L " matches "L"; unmatched values
                    // are dropped.
                    var attr = this.Children.FirstOrDefault(c => c.Value?.TrimEnd() == item.AttrValue?.TrimEnd());
                    if (attr != null)
                    {
                        children.Add(attr);
                    }
                }
                // Assigned even when empty, which clears a previous selection; with no Children
                // the selection is not touched.
                this.SelecedItems = children;
            }
        }
    }
}
