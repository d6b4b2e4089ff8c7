 /*
  * Records one failed item: its ID, the error text and the OnlineShop it belongs to, all passed to
  * the constructor. ID and Error raise PropertyChanged on change through a hand-written event
  * whose delegate field is marked NonSerialized. Shop is stored without any notification.
  */
 using JSON.GTA.Entity;
using System;
using System.ComponentModel;

namespace JSON.GTA.Arise.Entity
{
    /// <summary>
    /// 失败明细实体
    /// </summary>
    public class FailureDetailsEntity:System.ComponentModel.INotifyPropertyChanged
    {
        public FailureDetailsEntity(long id, string error, OnlineShop shop)
        {
            ID = id;
            Error = error;
            Shop = shop;
        }
        #region 属性
        private long _id;
        /// <summary>
        /// ID
        /// </summary>
        public long ID
        {
            get { return _id; }
            set
            {
                if (_id != value)
                {
                    _id = value;
                    OnPropertyChanged("ID");
                }
            }
        }
        private string _error;
        /// <summary>
        /// 错误
        /// </summary>
        public string Error
        {
            get { return _error; }
            set
            {
                if (_error != value)
                {
                    _error = value;
                    OnPropertyChanged("Error");
                }
            }
        }
        /// <summary>
        /// NonSerialized keeps the subscriber delegate out of serializers that honour the
        /// attribute, so handlers are not carried along with the data.
        /// </summary>
        [NonSerialized]
        private PropertyChangedEventHandler _propertyChanged;

        /// <summary>
        /// 属性改变事件处理
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged
        {
            add
            {
                _propertyChanged += value;
            }
            remove
            {
                _propertyChanged -= value;
            }
        }

        /// <summary>
        /// 属性已改变
        /// </summary>
        /// <param name="propertyName"></param>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            // The null check lets the setters run with no subscribers, as happens when the
            // constructor assigns ID and Error.
            if (_propertyChanged != null)
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
        OnlineShop shop;
        public OnlineShop Shop
        {
            get
            {
                return shop;
            }
            set
            {
                // Assigning Shop raises no PropertyChanged, so a view bound to it does not refresh
                // after construction.
                shop = value;
            }
        }
        #endregion
    }
}
