 /*
  * A choose-from-list product attribute: SelectedItem holds the chosen value text, and the choices
  * come from the inherited Children. GetProperties turns the selection into an
  * AriseProductProperty carrying the matching child id. SetProperties does the reverse, using the
  * first entry whose AttrNameId equals this attribute's Id. The indexer flags a required attribute
  * with a blank selection, and GetErrors passes that same check to the base class. The Error
  * declared here comes from GetError and is attached, prefixed with Name, to emitted properties.
  */
 using JSON.GTA.Entity;
using JSON.GTA.Verification;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace JSON.GTA.Arise.Entity
{
    /// <summary>
    /// 枚举输入类型的属性名称
    /// </summary>
    public class ProductAttrNameForEnumInput:ProductAttrName,IDataErrorInfo
    {
        /// <summary>
        /// The clone shares Children and copies the flags, but not SelectedItem, CaptureMappingInfo
        /// or subscribers, so it starts with no selection.
        /// </summary>
        public override ProductAttr Clone()
                {
            return new ProductAttrNameForEnumInput(this.Name, this.Id, this.IsRequired)
            {
                Children = this.Children,
                CustomizedPic = this.CustomizedPic,
                IsBrandProperty = this.IsBrandProperty,
                IsSaleProp = this.IsSaleProp
            };
        }

        /// <summary>
        /// 输入类型
        /// </summary>
        public override InputTypeEnum InputType
        {
            get { return InputTypeEnum.enumInput; }
        }

        /// <summary>
        /// 初始化实例
        /// </summary>
        /// <param name="name"></param>
        /// <param name="isRequired"></param>
        public ProductAttrNameForEnumInput(string name, long id, bool isRequired):base(name,id,isRequired)
        {
        }

        /// <summary>
        /// 当前选中的Value
        /// </summary>
        private string _selectedItem;
        /// <summary>
        /// 当前选择的Value
        /// </summary>
        public string SelectedItem
        {
            get { return this._selectedItem; }
            set
            {
                if (this._selectedItem != value)
                {
                    this._selectedItem = value;
                    OnPropertyChanged("SelectedItem");
                    // ValueChanged fires after PropertyChanged and only on a real change, so
                    // reassigning the same text raises neither event.
                    OnValueChanged(new ProductAttrChangedEventArgs(this));
                }
            }
        }

        protected override string[] GetErrors()
        {
            return new string[] { this["SelectedItem"] };
        }

        #region IDataErrorInfo 成员

        public string this[string columnName]
        {
            get 
            {
                if (columnName == "SelectedItem" )
                {
                    // An attribute that is not required never reports an error here. A required
                    // one with a null, empty or whitespace selection returns Name followed by
                    // 不能为空.
                    if (IsRequired && string.IsNullOrWhiteSpace(SelectedItem))
                        return this.Name + "不能为空";
                }
                return string.Empty;
            }
        }

        public string Error
        {
            get { return this.GetError();}
        }

        #endregion


        /// <summary>
        /// 获取属性值数据
        /// </summary>
        /// <returns></returns>
        public override IEnumerable<AriseProductProperty> GetProperties()
        {
            // This is an iterator, so it runs only when enumerated. An empty string counts as a
            // selection here, unlike the blank check in the indexer, so after SetProperties clears
            // the value a property with AttrValue "" is still produced.
            if (this.SelectedItem != null)
            {
                // -1 is kept when the text matches no child's Value. Otherwise the first child
                // with an equal Value supplies its Id.
                long valueId = -1;
                if (this.Children.Contains((i) => { return i.Value == this.SelectedItem; }))
                    valueId = this.Children.FirstOrDefault((i) => { return i.Value == this.SelectedItem; }).Id;
                yield return new AriseProductProperty() { AttrName = this.Name, AttrValue = this.SelectedItem, AttrValueId = valueId, AttrNameId = this.Id, Error = (!string.IsNullOrEmpty(this.Error)) ? this.Name + this.Error : null, };
            }
            else
                foreach (var item in base.GetProperties())
                {
                    // With no selection, the base yields a bare name entry only when IsRequired is
                    // true. That entry gets the name-prefixed error text, or null when Error is
                    // empty.
                    item.Error = (!string.IsNullOrEmpty(this.Error)) ? this.Name + this.Error : null;
                    yield return item;
                }
        }
        /// <summary>
        /// 设置属性显示内容
        /// </summary>
        /// <param name="properties"></param>
        public override void SetProperties(IEnumerable<AriseProductProperty> properties)
        {
            // Only the first entry with this attribute's Id is used, and later duplicates are
            // ignored.
            var prop = properties.FirstOrDefault(p=> p.AttrNameId == this.Id);
            if (prop != null)
            {
                // A known value id takes precedence, so the child's own Value text is shown. An
                // unknown id falls back to the entry's AttrValue text.
                var valueItem = this.Children.FirstOrDefault(c => c.Id == prop.AttrValueId);
                if (valueItem != null)
                    this.SelectedItem = valueItem.Value;
                else
                    this.SelectedItem = prop.AttrValue;
            }
            else
            {
                // With no matching entry the selection becomes an empty string rather than null.
                // This raises ValueChanged when a value was selected before.
                this.SelectedItem = string.Empty;
            }
        }
    }
}
