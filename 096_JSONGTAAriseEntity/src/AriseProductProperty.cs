/*
 * Holds one product attribute as a name/value pair with numeric ids, a Chinese display name for
 * the value, attached images, a flag for attributes that came from the interface, and an error
 * text. Every setter compares the new value with the stored one and raises a change notice through
 * NotifyPropertyBase only when they differ. AttrName, AttrValue and PropertyValueDefinitionName
 * carry the TranslateAble attribute, alongside the class's ITranslate interface. ToString yields
 * only AttrValue, so a list of properties shows their values.
 */
using JSON.GTA.ComponentModel;
using JSON.GTA.Entity;
using System;

namespace JSON.GTA.Arise.Entity
{
    /// <summary>
    /// 产品属性
    /// </summary>
    [Serializable]
    public class AriseProductProperty : NotifyPropertyBase, ITranslate
    {
        /// <summary>
        /// 属性名Id
        /// </summary>
        private long _attrNameId;
        /// <summary>
        ///属性名
        /// </summary>
        private string _attrName;
        /// <summary>
        ///属性值Id
        /// </summary>
        private long _attrValueId;
        /// <summary>
        /// 属性
        /// </summary>
        private string _attrValue;
        /// <summary>
        /// 属性值中文名称
        /// </summary>
        private string _propertyValueDefinitionName;
        /// <summary>
        /// 产品属性图片
        /// </summary>
        private AriseProductImage[] _images = new AriseProductImage[1];
        /// <summary>
        /// 是否是从接口获取的属性
        /// </summary>
        private bool _isInterfaceCustom;
        /// <summary>
        /// 错误信息 此项不会显示在实体类里面
        /// </summary>
        private string _error;
        /// <summary>
        /// 属性名Id
        /// </summary>
        public long AttrNameId
        {
            get { return _attrNameId; }
            set
            {
                // Ids compare as plain longs, so assigning 0 to a fresh property raises nothing,
                // since 0 is already the default.
                if (_attrNameId != value)
                {
                    _attrNameId = value;
                    OnPropertyChanged("AttrNameId");
                }
            }
        }
        /// <summary>
        /// 属性名
        /// </summary>
         [TranslateAble]
        public string AttrName
        {
            get { return _attrName; }
            set
            {
                // Strings compare by value and ordinally. Re-setting "Red" is silent, while
                // changing "Red" to "red" raises AttrName.
                if (_attrName != value)
                {
                    _attrName = value;
                    OnPropertyChanged("AttrName");
                }
            }
        }
        /// <summary>
        /// 属性值Id
        /// </summary>
        public long AttrValueId
        {
            get { return _attrValueId; }
            set
            {
                if (_attrValueId != value)
                {
                    _attrValueId = value;
                    OnPropertyChanged("AttrValueId");
                }
            }
        }
        /// <summary>
        /// 属性
        /// </summary>
        [TranslateAble]
        public string AttrValue
        {
            get { return _attrValue; }
            set
            {
                // Same rule as AttrName. Null to an empty string counts as a change and raises
                // AttrValue.
                if (_attrValue != value)
                {
                    _attrValue = value;
                    OnPropertyChanged("AttrValue");
                }
            }
        }
        /// <summary>
        /// 属性值中文名称
        /// </summary>
        [TranslateAble]
        public string PropertyValueDefinitionName
        {
            get { return _propertyValueDefinitionName; }
            set
            {
                // A change to the Chinese display name notifies on its own and does not touch
                // AttrValue.
                if (_propertyValueDefinitionName != value)
                {
                    _propertyValueDefinitionName = value;
                    OnPropertyChanged("PropertyValueDefinitionName");
                }
            }
        }
        /// <summary>
        /// 产品属性图片
        /// </summary>
        public AriseProductImage[] Images {
            // A new property starts with a one-slot array whose single element is null until
            // filled, so readers must allow a null image inside a non-null array.
            get { return _images; }
            set
            {
                // The comparison is by reference. Replacing the array with a different one raises
                // Images, while changing an element in place raises nothing.
                if (_images != value)
                {
                    _images = value;
                    OnPropertyChanged("Images");
                }
            }
        }
        /// <summary>
        /// 是否是从接口获取的属性
        /// </summary>
        public bool IsInterfaceCustom
        {
            get { return _isInterfaceCustom; }
            set
            {
                // Reassigning the same flag is silent.
                if (_isInterfaceCustom != value)
                {
                    _isInterfaceCustom = value;
                    OnPropertyChanged("IsInterfaceCustom");
                }
            }
        }
        /// <summary>
        /// 错误信息 此项不会显示在实体类里面
        /// </summary>
        public string Error
        {
            get { return _error; }
            set
            {
                // The error text notifies like the other fields, so a view bound to Error
                // refreshes when it is set or cleared.
                if (_error != value)
                {
                    _error = value;
                    OnPropertyChanged("Error");
                }
            }
        }
        public override string ToString()
        {
            // Returns AttrValue alone, without the name or ids. A property with no value prints as
            // null.
            return AttrValue;
        }
    }
}
