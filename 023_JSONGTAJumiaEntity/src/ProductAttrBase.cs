/*
 * Holds the attributes a Jumia product form edits. Each subclass supplies its input type and turns
 * its value into and out of JumiaAttribute entries through GetProperties and SetProperties. A new
 * Children list raises a property-change notification, and a changed value is announced through
 * ValueChanged with the attribute itself as the source. ProductAttrName adds a required flag and a
 * default GetProperties that subclasses can build on.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using JSON.GTA.Entity;

namespace JSON.GTA.Jumia.Entity
{
    /// <summary>
    /// 商品属性，属性的结果数据见<see cref="GetProperties"/>
    /// </summary>
    public abstract class ProductAttr : NotifyPropertyBase
    {
        /// <summary>
        /// Name and Label are fixed here; FeedName, group, description and SKU flag are set
        /// afterwards through their setters.
        /// </summary>
        public ProductAttr(string name, string label)
        {
            Name = name;
            Label = label;
        }

        /// <summary>
        /// 输入类型
        /// </summary>
        public abstract AttributeInputType InputType { get; }

        /// <summary>
        /// 属性名称
        /// </summary>
        public string Name { get; }

        /// <summary>
        /// 显示名称
        /// </summary>
        public string Label { get; }

        /// <summary>
        /// 提交时使用的字段名
        /// </summary>
        public string FeedName { get; set; }

        public string GroupName { get; set; }

        public string Description { get; set; }

        public string ExampleValue { get; set; }

        /// <summary>
        /// 是否规格属性（取值用 Variation）
        /// </summary>
        public bool IsSku { get; set; }

        private ReadOnlyCollection<string> _children;
        /// <summary>
        /// 可选值
        /// </summary>
        public ReadOnlyCollection<string> Children
        {
            get { return _children; }
            set
            {
                // This compares references: assigning the same collection instance raises nothing,
                // while a new instance with equal contents still notifies.
                if (_children != value)
                {
                    _children = value;
                    OnPropertyChanged("Children");
                }
            }
        }

        public abstract IEnumerable<JumiaAttribute> GetProperties();

        public abstract void SetProperties(IEnumerable<JumiaAttribute> properties);

        /// <summary>
        /// 属性值改变时发生
        /// </summary>
        public event EventHandler<ProductAttrChangedEventArgs> ValueChanged;

        protected void OnValueChanged(ProductAttrChangedEventArgs e)
        {
            // With no subscribers nothing happens; subclasses call this themselves when their
            // value changes.
            ValueChanged?.Invoke(this, e);
        }
    }

    public abstract class ProductAttrName : ProductAttr
    {
        public bool IsRequired { get; }

        public ProductAttrName(string name, string label, bool isRequired) : base(name, label)
        {
            IsRequired = isRequired;
        }

        /// <summary>
        /// 必输项 特殊处理: a required attribute without a value still yields an entry with only
        /// its name, so the gap stays visible; an optional one yields nothing.
        /// </summary>
        public override IEnumerable<JumiaAttribute> GetProperties()
        {
            if (IsRequired)
            {
                // The entry is keyed by FeedName, not Name, so it carries a null name if FeedName
                // was never set.
                return new JumiaAttribute[] { new JumiaAttribute { Name = FeedName } };
            }
            // An empty array rather than null, so callers can enumerate or concatenate the result
            // without a check.
            return new JumiaAttribute[] { };
        }
    }

    public class ProductAttrChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Fixed at construction, so handlers always see the attribute that raised the event.
        /// </summary>
        public ProductAttr OriginalSource { get; private set; }

        public ProductAttrChangedEventArgs(ProductAttr originalSource)
        {
            OriginalSource = originalSource;
        }
    }
}
