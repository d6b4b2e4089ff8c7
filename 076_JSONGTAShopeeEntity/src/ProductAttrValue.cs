/*
 * Describes one selectable attribute value: an Id, a name sent in ShopeeAttribute records, a
 * separate display name and a unit, with change notification and IDataErrorInfo support.
 */
using JSON.GTA.Utilities;
using System;
using System.ComponentModel;

namespace JSON.GTA.Shopee.Entity
{
    /// <summary>
    ///  商品属性名称Value
    /// </summary>
    public class ProductAttrValue : INotifyPropertyChanged, IDataErrorInfo
    {
        /// <summary>
        /// NonSerialized keeps event subscribers out of serialized copies of the object. The
        /// explicit add and remove accessors route subscriptions into this field.
        /// </summary>
        [NonSerialized]
        private PropertyChangedEventHandler _propertyChanged;

        public event PropertyChangedEventHandler PropertyChanged
        {
            add { _propertyChanged += value; }
            remove { _propertyChanged -= value; }
        }
        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (this._propertyChanged != null)
                this._propertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Id
        /// </summary>
        public Int64 Id { get; set; }

        /// <summary>
        /// Name
        /// </summary>
        public string ValueName { get; set; }

        /// <summary>
        ///显示名称
        /// </summary>
        public string DisplayValueName { get; set; }

        /// <summary>
        /// 属性值的单位
        /// </summary>
        public string ValueUnit { get; set; }

        /// <summary>
        /// Every column reports no error.
        /// </summary>
        public string this[string columnName] => string.Empty;

        public string Error => this.GetError();

        /// <summary>
        /// Anything that shows an item through ToString displays DisplayValueName rather than
        /// ValueName.
        /// </summary>
        public override string ToString()
        {
            return this.DisplayValueName;
        }
    }
}
