/*
 * Pairs an offline category with a product count for binding. Only changes to Count raise
 * PropertyChanged; assigning Category notifies no one.
 */
using System;
using System.ComponentModel;

namespace JSON.GTA.Entity
{
    /// <summary>
    /// 离线商品分类
    /// </summary>
    public class OfflineProductCategory : INotifyPropertyChanged
    {
        /// <summary>
        /// Because the event has explicit accessors, this attribute applies to the backing field,
        /// so serialization skips the subscribed handlers.
        /// </summary>
        [NonSerialized]
        private PropertyChangedEventHandler _propertyChanged;

        public event PropertyChangedEventHandler PropertyChanged
        {
            add { _propertyChanged += value; }
            remove { _propertyChanged -= value; }
        }

        /// <summary>
        /// 通知属性已经改变
        /// </summary>
        /// <param name="propertyName"></param>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            // With no subscribers the field is null and nothing is raised.
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// 商品分类
        /// </summary>
        public OfflineCategory Category { get; set; }

        private int _count;

        /// <summary>
        /// 商品数量
        /// </summary>
        public int Count
        {
            get => _count;
            set
            {
                // Assigning the current count again raises no event.
                if (_count != value)
                {
                    _count = value;
                    OnPropertyChanged("Count");
                }
            }
        }
    }
}
