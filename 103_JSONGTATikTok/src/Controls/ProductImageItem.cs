/*
 * Holds one product image slot for binding: a TikTokImageInfo value plus an error flag, each
 * raising PropertyChanged when it changes. Assigning a different image object, by reference,
 * notifies PropertyChanged for "Value", then calls GetSize on the new image when it is not null,
 * then raises ValueChanged. Listeners on ValueChanged therefore run after GetSize has run. Clear
 * empties the slot through the same path.
 */
using JSON.GTA.TikTok.Entity;
using System;
using System.ComponentModel;
namespace JSON.GTA.TikTok.Controls
{
    public class ProductImageItem : System.ComponentModel.INotifyPropertyChanged
    {

        #region 事件

        /// 
        /// Value属性发生改变时触发此事件
        /// 
        public event System.EventHandler ValueChanged;
        public event PropertyChangedEventHandler PropertyChanged;

        /// 
        /// 触发属性发生改变的事件
        /// 
        protected void OnPropertyChanged(string propertyName)
        {
            if (this.PropertyChanged != null)
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
        /// 
        /// 触发Value属性发生改变的事件
        /// 
        private void OnValueChanged()
        {
            if (this.ValueChanged != null)
                this.ValueChanged(this, EventArgs.Empty);
        }

        #endregion

        JSON.GTA.TikTok.Entity.TikTokImageInfo _value;
        public JSON.GTA.TikTok.Entity.TikTokImageInfo Value
        {
            get { return _value; }
            set
            {
                // The comparison is by reference, so assigning the same instance again raises
                // nothing, while an equal but distinct object counts as a change.
                if (!object.ReferenceEquals(_value, value))
                {
                    this._value = value;
                    this.OnPropertyChanged("Value");
                    if (this.Value != null)
                    {
                        this.Value.GetSize();
                    }
                    this.OnValueChanged();
                }
            }
        }

        bool _hasError;
        public bool HasError
        {
            get { return this._hasError; }
            set
            {
                if (this._hasError != value)
                {
                    this._hasError = value;
                    this.OnPropertyChanged("HasError");
                }
            }
        }

        public ProductImageItem()
        {
            // The field already defaults to false, so this assignment raises no PropertyChanged.
            this.HasError = false;
        }
        /// <summary>
        /// Computed from Value on each read.
        /// </summary>
        public bool HasEmpty
        {
            get { return this.Value == null; }
        }

        internal void Clear()
        {
            // Going through the setter means clearing a filled slot raises PropertyChanged and
            // ValueChanged, and clearing an empty slot raises neither.
            this.Value = null;
        }
    }
}
