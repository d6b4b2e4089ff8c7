/*
 * Represents one collected property, with its category, name and raw values, that the user maps to
 * an AttributeOption. CategoryID, Name and Values are fixed at construction. Setting
 * SelectedAttributeOption raises its own change and then rebuilds ValueOptions through
 * PropertyValueOption.Create, which raises a second change. Create returns a list only for
 * System-type options, so choosing any other option leaves ValueOptions null.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace JSON.GTA.Arise.ViewModel
{
    /// <summary>
    /// 属性选项
    /// </summary>
    public class PropertyOption : INotifyPropertyChanged
    {
        /// <summary>
        /// 构造
        /// </summary>
        /// <param name="categoryID">分类编号</param>
        /// <param name="name">属性名称</param>
        /// <param name="values">属性值</param>
        public PropertyOption(Int64 categoryID, string name, List<string> values)
        {
            CategoryID = categoryID;
            Name = name;
            // The list reference is stored as given, so later edits to the caller's list show up
            // in the next ValueOptions rebuild.
            Values = values;
        }

        /// <summary>
        /// 分类编号
        /// </summary>
        public Int64 CategoryID { get; private set; }
        /// <summary>
        /// 属性名称
        /// </summary>
        public string Name { get; private set; }
        /// <summary>
        /// 属性值
        /// </summary>
        public List<string> Values { get; private set; }

        private List<PropertyValueOption> _valueOptions;
        /// <summary>
        /// 属性值选项
        /// </summary>
        public List<PropertyValueOption> ValueOptions
        {
            get
            {
                return _valueOptions;
            }
            set
            {
                if (_valueOptions != value)
                {
                    _valueOptions = value;
                    OnPropertyChanged("ValueOptions");
                }
            }
        }

        private AttributeOption _selectedAttributeOption;
        /// <summary>
        /// 选择的属性选项
        /// </summary>
        public AttributeOption SelectedAttributeOption
        {
            get { return _selectedAttributeOption; }
            set
            {
                if (_selectedAttributeOption != value)
                {
                    _selectedAttributeOption = value;
                    OnPropertyChanged("SelectedAttributeOption");
                    // This runs only on a real change. Each rebuilt entry does its own mapping
                    // lookup in its constructor, so one selection costs one lookup per value.
                    ValueOptions = PropertyValueOption.Create(this, SelectedAttributeOption, Values);
                }
            }
        }

        /// <summary>
        /// 属性变更事件
        /// </summary>
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// 触发属性变更事件
        /// </summary>
        /// <param name="propertyName">属性名</param>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
