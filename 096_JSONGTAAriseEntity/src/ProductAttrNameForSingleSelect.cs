/*
 * A single-choice attribute whose SelectedItem is one of its Children. Setting SelectedItem raises
 * change notices, and the indexer flags a required attribute with nothing chosen. GetProperties
 * lazily yields the chosen value, or yields the base rows tagged with the current error.
 * SetProperties restores the choice by looking up the saved value id among the children.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using JSON.GTA.Entity;

namespace JSON.GTA.Arise.Entity
{
    /// <summary>
    /// 单选属性类型
    /// </summary>
    public class ProductAttrNameForSingleSelect : ProductAttrName,IDataErrorInfo
    {
        /// <summary>
        /// Null means nothing is chosen. A clone starts with this null.
        /// </summary>
        private ProductAttrValue _selectedItem;
        public override ProductAttr Clone()
        {
            return new ProductAttrNameForSingleSelect(Name, Id, IsRequired)
            {
                Children = Children,
                CustomizedPic = CustomizedPic,
                IsBrandProperty = IsBrandProperty,
                IsSaleProp = IsSaleProp
            };
        }

        public ProductAttrNameForSingleSelect(string name, long id, bool isRequired) : base(name, id, isRequired)
        {
        }
        public override InputTypeEnum InputType { get { return InputTypeEnum.singleSelect; } }

        /// <summary>
        /// 选择的值
        /// </summary>
        public ProductAttrValue SelectedItem
        {
            get { return _selectedItem; }
            set
            {
                // The check compares references, so only a different object raises the
                // notifications.
                if (_selectedItem!=value)
                {
                    _selectedItem = value;
                    OnPropertyChanged("SelectedItem");
                    OnValueChanged(new ProductAttrChangedEventArgs(this));
                }
            }
        }


        public string this[string columnName]
        {
            get
            {
                if (columnName=="SelectedItem")
                {
                    if (IsRequired)
                    {
                        if (SelectedItem == null)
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
            return new[] { this["SelectedItem"] };
        }

        public string Error
        {
            get { return this.GetError(); }
        }

        /// <summary>
        /// This is an iterator, so nothing runs, including the Error lookup, until the caller
        /// enumerates the result.
        /// </summary>
        public override System.Collections.Generic.IEnumerable<AriseProductProperty> GetProperties()
        {
            if (SelectedItem != null)
            {
                yield return new AriseProductProperty
                {
                    AttrName = this.Name,
                    AttrValue = SelectedItem.Value,
                    AttrValueId = SelectedItem.Id,
                    AttrNameId = Id,
                    Error = string.IsNullOrEmpty(Error) ? null : Name + Error
                };
            }
            else
            {
                foreach (var prop in base.GetProperties())
                {
                    // Base rows are changed in place to carry this attribute's error, prefixed
                    // with its name, or null when there is no error.
                    prop.Error = string.IsNullOrEmpty(Error) ? null : Name + Error;
                    yield return prop;
                }
            }
        }

        public override void SetProperties(System.Collections.Generic.IEnumerable<AriseProductProperty> properties)
        {
            // The first saved row with this attribute's id decides the choice, and other rows are
            // ignored.
            var prop = properties.FirstOrDefault(p => p.AttrNameId == Id);
            if (prop != null)
            {
                // A saved value id with no matching child sets the choice to null, the same result
                // as having no saved row.
                var val = Children.FirstOrDefault(c => c.Id == prop.AttrValueId);
                SelectedItem = val;
            }
            else
            {
                SelectedItem = null;
            }

        }
    }
}
