/*
 * Base for selectable list items: it keeps selected, deleted and modified flags and raises
 * PropertyChanged only on real changes. SelectDatas<T> reuses the protected OnPropertyChanged for
 * its Data property. Update is a plain property and raises no notification.
 */
using System;
using System.ComponentModel;

namespace JSON.GTA.Entity
{
    /// <summary>
    /// 选中状态
    /// </summary>
    public class SelectEnabled : INotifyPropertyChanged
    {
        /// <summary>
        /// The explicit event accessors put this attribute on the handler field, so serialization
        /// leaves subscribers out.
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
            // With no subscribers the field is null and the call is skipped.
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        private bool _isEnabled;

        /// <summary>
        /// 是否选中
        /// </summary>
        public bool IsEnabled
        {
            get => _isEnabled;
            set
            {
                // Setters compare before assigning, so setting the same value again raises no
                // event.
                if (_isEnabled != value)
                {
                    _isEnabled = value;
                    OnPropertyChanged("IsEnabled");
                }
            }
        }

        private bool _isDelete;

        /// <summary>
        /// 是否已经删除
        /// </summary>
        public bool IsDelete
        {
            get => _isDelete;
            set
            {
                // Same guard as IsEnabled: only a real change of the deleted flag notifies.
                if(_isDelete != value)
                {
                    _isDelete = value;
                    OnPropertyChanged("IsDelete");
                }
            }
        }

        private bool _isUpdate;

        /// <summary>
        /// 是否已经修改
        /// </summary>
        public bool IsUpdate
        {
            get => _isUpdate;
            set
            {
                // Same guard: only a real change of the modified flag notifies.
                if (_isUpdate != value)
                {
                    _isUpdate = value;
                    OnPropertyChanged("IsUpdate");
                }
            }
        }

        /// <summary>
        /// 修改
        /// </summary>
        public object Update { get; set; }
    }
}
