using JSON.GTA.Entity;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace JSON.GTA.Lazada.Entity
{
    /// <summary>
    /// 商品属性，属性的结果数据见<see cref="GetProperties"/>
    /// </summary>
    public abstract class ProductAttr : NotifyPropertyBase
    {
        public ProductAttr(string name, string label, bool isCustom)
        {
            Name = name;
            Label = label;
            IsCustom = isCustom;
        }

        /// <summary>
        /// 输入类型
        /// </summary>
        public abstract InputTypeEnum InputType { get; }

        /// <summary>
        /// 属性名称
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 显示名称
        /// </summary>
        public string Label { get; set; }

        /// <summary>
        /// 是否允许自定义值
        /// </summary>
        public bool IsCustom { get; set; }

        /// <summary>
        /// 属性Id
        /// </summary>
        public long Id { get; set; }

        public AttributeTypeEnum AttributeType { get; set; }

        /// <summary>
        /// 是否销售属性
        /// </summary>
        public bool IsSaleProp { get; set; }

        /// <summary>
        /// 采集产品的属性映射（采集发布时）
        /// </summary>
        public CaptureMappingSingle CaptureMappingInfo { get; set; }

        private ReadOnlyCollection<ProductAttrValue> _children;
        /// <summary>
        /// 可选值
        /// </summary>
        public ReadOnlyCollection<ProductAttrValue> Children
        {
            get { return _children; }
            set
            {
                if (_children != value)
                {
                    _children = value;
                    OnPropertyChanged("Children");
                }
            }
        }

        public abstract IEnumerable<LazadaAttribute> GetProperties();

        public abstract void SetProperties(IEnumerable<LazadaAttribute> properties);

        /// <summary>
        /// 属性值改变时发生
        /// </summary>
        public event EventHandler<ProductAttrChangedEventArgs> ValueChanged;

        protected void OnValueChanged(ProductAttrChangedEventArgs e)
        {
            ValueChanged?.Invoke(this, e);
        }
    }

    public class ProductAttrChangedEventArgs : EventArgs
    {
        public ProductAttr OriginalSource { get; private set; }

        public ProductAttrChangedEventArgs(ProductAttr originalSource)
        {
            OriginalSource = originalSource;
        }
    }
}
