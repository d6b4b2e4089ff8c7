/*
 * One SKU row, either under a FlexiComboProduct or in a promotion's gift list. It is mostly plain
 * auto-properties, with change notification only for IsEnable and ErrorMessage. IsEnable feeds the
 * enabled count that FlexiComboProduct.SkuQuantity reports.
 */
using System;

namespace JSON.GTA.Lazada.Entity.Marketing
{
    public class FlexiComboProductSku : System.ComponentModel.INotifyPropertyChanged
    {
        /// <summary>
        /// The event is backed by a field so [NonSerialized] can leave subscribers out of
        /// serialized state.
        /// </summary>
        [NonSerialized]
        private System.ComponentModel.PropertyChangedEventHandler _propertyChanged;

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged
        {
            add
            {
                this._propertyChanged += value;
            }
            remove
            {
                this._propertyChanged -= value;
            }
        }

        /// <summary>
        /// Raises PropertyChanged with this object as sender, and does nothing when there are no
        /// subscribers.
        /// </summary>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (this._propertyChanged != null)
            {
                this._propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// 商品主图片
        /// </summary>
        public string ImageUrl { get; set; }

        /// <summary>
        /// 产品名称
        /// </summary>
        public string ProName { get; set; }

        /// <summary>
        /// 阿里商品ID 含SKU的商品
        /// </summary>
        public long ProductId { get; set; }

        /// <summary>
        /// Lazada SKU ID
        /// </summary>
        public long SkuId { get; set; }

        /// <summary>
        /// 卖家自定义sku编码，Lazada上与原始商品同样的skuid格式
        /// </summary>
        public string Sku { get; set; }

        /// <summary>
        /// sku的描述，颜色描述键值对列表
        /// </summary>
        public string SkuName { get; set; }

        /// <summary>
        /// 价格
        /// </summary>
        public double Price { get; set; }

        /// <summary>
        /// 库存
        /// </summary>
        public long Stock { get; set; }

        /// <summary>
        /// 产品特价
        /// </summary>
        public double? SpecialPrice { get; set; }

        /// <summary>
        /// Starts true, so a new SKU counts as enabled. For example, a product with three fresh
        /// SKUs reports "3/3".
        /// </summary>
        private bool _isEnable = true;

        public bool IsEnable
        {
            get
            {
                return _isEnable;
            }
            set
            {
                // Raises IsEnable only. The parent's SkuQuantity stays stale until
                // UpdateSkuQuantity is called on that FlexiComboProduct.
                if (_isEnable != value)
                {
                    _isEnable = value;
                    OnPropertyChanged("IsEnable");
                }
            }
        }

        /// <summary>
        /// 错误信息
        /// </summary>
        private string _errorMessage;

        /// <summary>
        /// Notified on change so a per-SKU error set after binding appears.
        /// </summary>
        public string ErrorMessage
        {
            get
            {
                return _errorMessage;
            }
            set
            {
                // Setting the same message again raises nothing.
                if (_errorMessage != value)
                {
                    _errorMessage = value;
                    OnPropertyChanged("ErrorMessage");
                }
            }
        }
    }
}
