/*
 * A product row in a promotion's product list, holding display data and its SKUs as
 * FlexiComboProductSku items. SkuQuantity is not stored: its getter counts enabled SKUs against
 * all SKUs, and its setter only raises a change. The class does not subscribe to its SKUs' change
 * events. So after a SKU's IsEnable flips, a caller refreshes the count with UpdateSkuQuantity.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;

namespace JSON.GTA.Lazada.Entity.Marketing
{
    public class FlexiComboProduct : System.ComponentModel.INotifyPropertyChanged
    {
        /// <summary>
        /// The event is backed by a field so [NonSerialized] can leave the delegate out of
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

        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (this._propertyChanged != null)
            {
                this._propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// 产品ID
        /// </summary>
        public long ProductId { get; set; }

        /// <summary>
        /// 产品名称
        /// </summary>
        public string ProName { get; set; }

        /// <summary>
        /// 图片地址
        /// </summary>
        public string ImageUrl { get; set; }

        /// <summary>
        /// 产品最低价格
        /// </summary>
        public string Price { get; set; }

        /// <summary>
        /// 特别优惠价格
        /// </summary>
        public string SpecialPrice { get; set; }

        public long Stock { get; set; }

        /// <summary>
        /// 产品SKU
        /// </summary>
        public string Sku { get; set; }

        /// <summary>
        /// 产品对应的网址
        /// </summary>
        public string ProductUrl { get; set; }

        private ObservableCollection<FlexiComboProductSku> _productSkus;

        public ObservableCollection<FlexiComboProductSku> ProductSkus
        {
            get
            {
                return _productSkus;
            }
            set
            {
                if (_productSkus != value)
                {
                    _productSkus = value;
                    OnPropertyChanged("ProductSkus");
                }
            }
        }

        /// <summary>
        /// Compared only in the SkuQuantity setter to decide whether to notify; the getter never
        /// reads it.
        /// </summary>
        private string _skuQuantity;

        public string SkuQuantity
        {
            get
            {
                // Counts only when ProductSkus.IsEmptyAndGreaterThanZero() returns true; otherwise
                // the text is empty. For example, three SKUs with two enabled give "2/3".
                if (ProductSkus.IsEmptyAndGreaterThanZero())
                {
                    return string.Format("{0}/{1}", ProductSkus.Where(s => s.IsEnable).Count(), ProductSkus.Count);
                }
                else
                {
                    return "";
                }
            }
            // Assigning a different value raises a change but does not alter what the getter
            // returns.
            set
            {
                if (_skuQuantity != value)
                {
                    _skuQuantity = value;
                    UpdateSkuQuantity();
                }
            }
        }

        /// <summary>
        /// Raises the SkuQuantity change without touching any data, so a bound view runs the getter
        /// again and recounts.
        /// </summary>
        public void UpdateSkuQuantity()
        {
            OnPropertyChanged("SkuQuantity");
        }

        /// <summary>
        /// 错误信息
        /// </summary>
        private string _errorMessage;

        /// <summary>
        /// ErrorMessage notifies on change, unlike the auto-properties above it, so a row can show
        /// an error that is set after it is bound.
        /// </summary>
        public string ErrorMessage
        {
            get
            {
                return _errorMessage;
            }
            set
            {
                if (_errorMessage != value)
                {
                    _errorMessage = value;
                    OnPropertyChanged("ErrorMessage");
                }
            }
        }
    }
}
