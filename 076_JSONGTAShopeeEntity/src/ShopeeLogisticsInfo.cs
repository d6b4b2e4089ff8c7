using System;
using System.Collections.Generic;

namespace JSON.GTA.Shopee.Entity
{
    /// <summary>
    /// 店铺的物流渠道
    /// </summary>
    public class ShopeeLogisticsInfo
    {
        public long LogisticsId { get; set; }

        public string LogisticName { get; set; }

        public bool IsEnabled { get; set; }

        public bool IsCod { get; set; }

        public FeeType FeeType { get; set; }

        public Dimension ItemMaxDimension { get; set; }

        public WeightInfo WeightLimits { get; set; }

        public List<SizeInfo> Sizes { get; set; }

        /// <summary>
        /// The product editor's choices for this channel; each change raises ValueChanged.
        /// </summary>
        public bool IsDisabledShipping
        {
            get { return _isDisabledShipping; }
            set { if (_isDisabledShipping != value) { _isDisabledShipping = value; OnValueChanged(); } }
        }

        public bool IsFree
        {
            get { return _isFree; }
            set { if (_isFree != value) { _isFree = value; OnValueChanged(); } }
        }

        public double? ShippingFee
        {
            get { return _shippingFee; }
            set { if (_shippingFee != value) { _shippingFee = value; OnValueChanged(); } }
        }

        public SizeInfo SelectSize
        {
            get { return _selectSize; }
            set { if (_selectSize != value) { _selectSize = value; OnValueChanged(); } }
        }

        public event EventHandler<ProductLogisticsChangedEventargs> ValueChanged;

        private void OnValueChanged()
        {
            ValueChanged?.Invoke(this, new ProductLogisticsChangedEventargs(this));
        }

        private bool _isDisabledShipping;
        private bool _isFree;
        private double? _shippingFee;
        private SizeInfo _selectSize;
    }

    public class ProductLogisticsChangedEventargs : EventArgs
    {
        public ProductLogisticsChangedEventargs(ShopeeLogisticsInfo originalSource)
        {
            OriginalSource = originalSource;
        }

        public ShopeeLogisticsInfo OriginalSource { get; private set; }
    }
}
