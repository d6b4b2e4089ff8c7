/*
 * Describes one selectable attribute option for a view and raises change notices through a
 * privately held handler. Mapping builds the option list from product attributes: it starts with a
 * fixed placeholder option whose Id is -1, then adds one option per product attribute, each
 * wrapping its source attribute, with Ids counting up from 100.
 */
using JSON.GTA.Lazada.Entity;
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace JSON.GTA.Lazada.Views
{
    public class AttributeOption : INotifyPropertyChanged
    {
        /// <summary>
        /// The handler field is marked NonSerialized so subscribers are left out when the object is
        /// serialized; the event accessors below add to and remove from it.
        /// </summary>
        [NonSerialized]
        private PropertyChangedEventHandler _propertyChanged;

        public AttributeOption()
        {

        }

        public AttributeOption(string name, long id, InputTypeEnum inputType, bool isRequired, ProductAttr productAttr = null)
        {
            Name = name;
            Id = id;
            InputType = inputType;
            IsRequired = isRequired;
            if (productAttr != null)
            {
                // A single attribute is wrapped in a one-element array; without one, ProductAttr
                // stays null.
                ProductAttr = new ProductAttr[] { productAttr };
            }
        }

        public event PropertyChangedEventHandler PropertyChanged
        {
            add { _propertyChanged += value; }
            remove { _propertyChanged -= value; }
        }

        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (_propertyChanged != null)
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// 需要根据属性ID和产品属性值绑定属性，一个属性可以绑定多个值
        /// </summary>
        public ProductAttr[] ProductAttr { get; set; }

        /// <summary>
        /// 是否必填
        /// </summary>
        public bool IsRequired { get; set; }

        public Int64 Id { get; private set; } // 用于给Lazada平台属性绑定ID

        public string Name { get; private set; } //属性名称

        public InputTypeEnum InputType { get; private set; } //属性选项输入类型

        public List<AttributeOption> Mapping(ProductAttr[] productAttr)
        {
            List<AttributeOption> attrOptionNames = new List<AttributeOption>();
            attrOptionNames.Add(new AttributeOption("无效属性", -1, InputTypeEnum.SingleLineText, false));
            // Ids start at 100, so three attributes get 100, 101 and 102, clear of the
            // placeholder's -1.
            int newid = 100;
            foreach (var item in productAttr)
            {
                attrOptionNames.Add(new AttributeOption(item.Label, newid, item.InputType, false, item));
                newid++;
            }
            return attrOptionNames;
        }
    }
}
