 using JSON.GTA.Entity;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace JSON.GTA.Arise.Entity
{
    /// <summary>
    /// 商品属性，定义属性的结果数据见属性<see cref="ProductAttr.GetProperties"/>
    /// </summary>
    public abstract class ProductAttr : NotifyPropertyBase
    {
        /// <summary>
        /// 输入类型
        /// </summary>
        public abstract InputTypeEnum InputType { get; }

        /// <summary>
        /// 映射关系
        /// </summary>
        public CaptureMappingSingle CaptureMappingInfo { get; set; }
        /// <summary>
        /// 属性名称
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// 属性ID
        /// </summary>
        public long Id { get; set; }
        /// <summary>
        /// 是否销售属性
        /// </summary>
        public bool IsSaleProp { get; set; }
        /// <summary>
        /// 是否提醒他用户进行自定义图片设置
        /// </summary>
        public bool CustomizedPic { get; set; }
        /// <summary>
        /// 属性是否是品牌属性
        /// </summary>
        /// <remarks>
        /// 如果品牌属性输入可变方块将类型识别为枚举
        /// </remarks>
        public bool IsBrandProperty { get; set; }
        /// <summary>
        /// 子数据
        /// </summary>
        private ReadOnlyCollection<ProductAttrValue> _children;
        /// <summary>
        /// 子数据
        /// </summary>
        public ReadOnlyCollection<ProductAttrValue> Children
        {
            get { return this._children; }
            set
            {
                if (this._children != value)
                {
                    this._children = value;
                    OnPropertyChanged("Children");
                }
            }
        }

        /// <summary>
        /// 获取属性值数据
        /// </summary>
        /// <returns></returns>
        public abstract System.Collections.Generic.IEnumerable<AriseProductProperty> GetProperties();

        /// <summary>
        /// 克隆
        /// </summary>
        /// <returns></returns>
        public abstract ProductAttr Clone();
        /// <summary>
        /// 设置属性显示内容
        /// </summary>
        /// <param name="properties"></param>
        public abstract void SetProperties(IEnumerable<AriseProductProperty> properties);
        /// <summary>
        /// 获取错误信息
        /// </summary>
        /// <returns></returns>
        protected abstract string[] GetErrors();
        /// <summary>
        /// 当属性数据改变时发生
        /// </summary>
        /// <remarks>
        /// 该属性也仅是针对输入类型为枚举和可变方块才会产生
        /// </remarks>
        public event EventHandler<ProductAttrChangedEventArgs> ValueChanged;
        /// <summary>
        /// The event is only raised by subclasses when the chosen value changes.
        /// </summary>
        protected void OnValueChanged(ProductAttrChangedEventArgs e)
        {
            if (ValueChanged != null)
                ValueChanged(this, e);
        }

        /// <summary>
        /// 初始化实例
        /// </summary>
        /// <param name="name"></param>
        public ProductAttr(string name,long id)
        {
            // A blank name is rejected. The message text is passed as the parameter name argument.
            if (string.IsNullOrWhiteSpace(name))
                throw new ArgumentNullException("商品属性名称不能为空");
            Id = id;
            Name = name;
        }
        public event EventHandler AttributeChanged;
        /// <summary>
        /// This is internal, so only code in this assembly can raise AttributeChanged.
        /// </summary>
        internal void OnAttributeChanged()
        {
            if (AttributeChanged != null)
                AttributeChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// 获取错误信息
        /// </summary>
        public string Error
        {
            // Blank messages from subclasses are filtered out. No errors gives an empty string.
            get{ return string.Join(Environment.NewLine, GetErrors().Where(v=> !string.IsNullOrWhiteSpace(v)));}
        }
    }

    /// <summary>
    /// 商品属性事件参数
    /// </summary>
    public class ProductAttrChangedEventArgs : EventArgs
    {
        /// <summary>
        /// 原始引发源
        /// </summary>
        public ProductAttr OriginalSource { get; private set; }

        /// <summary>
        /// 初始化实例
        /// </summary>
        /// <param name="originalSource"></param>
        public ProductAttrChangedEventArgs(ProductAttr originalSource)
        {
            OriginalSource = originalSource;
        }
    }
}
