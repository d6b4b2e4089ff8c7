/*
 * Holds one row of SKU matching: the combined value text, its starting value and property names,
 * the platform attribute name and id, and an optional custom image. MatchSku fills every field
 * when it builds a row. Each setter raises PropertyChanged only when the new value differs from
 * the stored one. String fields compare by content, so assigning equal text is silent. Unlike the
 * settings class, nothing here calls a save callback; changes only reach PropertyChanged
 * subscribers.
 */
using System;
using System.ComponentModel;
using GTA.Collect.Model.CollectBox;
using JSON.GTA.Arise.Entity;

namespace JSON.GTA.Arise.ViewModel
{
    public class  MatchSkuValue : INotifyPropertyChanged
    {
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;
        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        private string _value;
        /// <summary>
        /// 匹配产品属性值
        /// </summary>
        public string Value
        {
            get
            {
                return _value;
            }
            set
            {
                // Value and OldValue hold the same text when the row is created, so any difference
                // between them comes from a later assignment to one of them.
                if (_value != value)
                {
                    _value = value;
                    OnPropertyChanged("Value");
                }
            }
        }

        private string _oldValue;
        /// <summary>
        /// 匹配产品属性值
        /// </summary>
        public string OldValue
        {
            get
            {
                return _oldValue;
            }
            set
            {
                if (_oldValue != value)
                {
                    _oldValue = value;
                    OnPropertyChanged("OldValue");
                }
            }
        }

        private string _oldName;
        /// <summary>
        /// 匹配产品属性名称
        /// </summary>
        public string OldName
        {
            get
            {
                return _oldName;
            }
            set
            {
                // Holds the source property names joined by commas in the same order as the parts
                // of Value, so each name lines up with the value in the same position.
                if (_oldName != value)
                {
                    _oldName = value;
                    OnPropertyChanged("OldName");
                }
            }
        }

        private string _attrName;
        /// <summary>
        /// 平台Sku属性名称
        /// </summary>
        public string AttrName
        {
            get
            {
                return _attrName;
            }
            set
            {
                if (_attrName != value)
                {
                    _attrName = value;
                    OnPropertyChanged("AttrName");
                }
            }
        }
        private long _attrId;
        /// <summary>
        /// 平台Sku属性Id
        /// </summary>
        public long AttrId
        {
            get
            {
                return _attrId;
            }
            set
            {
                // MatchSku sets -1 here when no platform attribute is chosen.
                if (_attrId != value)
                {
                    _attrId = value;
                    OnPropertyChanged("AttrId");
                }
            }
        }


        private AriseProductImage _customImage;
        /// <summary>
        /// 自定义图片
        /// </summary>
        public AriseProductImage CustomImage
        {
            get
            {
                return _customImage;
            }
            set
            {
                // Null when no matching SKU image was found or the platform attribute does not
                // allow customised pictures.
                if (_customImage != value)
                {
                    _customImage = value;
                    OnPropertyChanged("CustomImage");
                }
            }
        }
    }
}
