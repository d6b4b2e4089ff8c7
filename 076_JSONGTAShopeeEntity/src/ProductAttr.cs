using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace JSON.GTA.Shopee.Entity
{
    /// <summary>
    /// 类目的一个商品属性，结果数据见 <see cref="GetProperties"/>
    /// </summary>
    public abstract class ProductAttr : INotifyPropertyChanged
    {
        private ReadOnlyCollection<ProductAttrValue> _children;

        protected ProductAttr(long id, string name)
        {
            Id = id;
            Name = name;
        }

        public long Id { get; set; }

        public string Name { get; set; }

        /// <summary>
        /// 输入类型
        /// </summary>
        public abstract AttributeInputType InputType { get; }

        /// <summary>
        /// 可选的单位
        /// </summary>
        public string[] AttributeUnit { get; set; }

        /// <summary>
        /// 采集产品的属性映射（采集发布时）
        /// </summary>
        public JSON.GTA.Entity.CaptureMappingSingle CaptureMappingInfo { get; set; }

        /// <summary>
        /// 可选的值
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

        public abstract IEnumerable<ShopeeAttribute> GetProperties();

        public abstract void SetProperties(IEnumerable<ShopeeAttribute> properties);

        /// <summary>
        /// 当属性值改变时发生
        /// </summary>
        public event EventHandler<ProductAttrChangedEventArgs> ValueChanged;

        protected void OnValueChanged(ProductAttrChangedEventArgs e)
        {
            ValueChanged?.Invoke(this, e);
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }

    /// <summary>
    /// 商品属性事件参数
    /// </summary>
    public class ProductAttrChangedEventArgs : EventArgs
    {
        public ProductAttr OriginalSource { get; private set; }

        public ProductAttrChangedEventArgs(ProductAttr originalSource)
        {
            OriginalSource = originalSource;
        }
    }
}
