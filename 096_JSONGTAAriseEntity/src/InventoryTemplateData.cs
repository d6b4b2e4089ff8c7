 /*
  * Holds the two values chosen for a product data export: the online status and a string of
  * product numbers. Both setters raise PropertyChanged only on a real change, through a
  * hand-written event whose delegate field is marked NonSerialized.
  */
 using System;
using System.ComponentModel;

namespace JSON.GTA.Arise.Entity
{
    /// <summary>
    /// 商品数据导出模板
    /// </summary>
    public class InventoryTemplateData:System.ComponentModel.INotifyPropertyChanged
    {
        #region 字段
        private ProductOnlineStatus _productOnlineStatus;
        /// <summary>
        /// 商品在线状态
        /// </summary>
        public ProductOnlineStatus ProductOnlineStatus
        {
            get { return _productOnlineStatus; }
            set
            {
                if (_productOnlineStatus != value)
                {
                    _productOnlineStatus = value;
                    this.OnPropertyChanged("ProductOnlineStatus");
                }
            }
        }
        /// <summary>
        /// ProductIds keeps all numbers in one string. This class neither splits nor checks it, so
        /// any format rules live with whoever reads it.
        /// </summary>
        private string _productIds;
        /// <summary>
        /// 货号
        /// </summary>
        public string ProductIds
        {
            get { return _productIds; }
            set
            {
                if (_productIds != value)
                {
                    _productIds = value;
                    this.OnPropertyChanged("ProductIds");
                }
            }
        }
        #endregion
        #region 事件
        [NonSerialized]
        private System.ComponentModel.PropertyChangedEventHandler _propertyChanged;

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
            // The null check turns the call into a no-op when nothing is subscribed.
            if (_propertyChanged != null)
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            
        }
        #endregion
       
    }
}
