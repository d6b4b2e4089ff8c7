/*
 * Holds one SKU's stock, pricing, codes, image, status and timestamps. It raises PropertyChanged
 * for each property whose value actually changes, so bound views can refresh. It also implements
 * IDataErrorInfo, but both of its members return an empty string, which binding treats as no
 * error.
 */
using System;
using System.ComponentModel;

namespace JSON.GTA.Shopyy.Entity
{
    /// <summary>
    /// Shopyy在线产品--SKU数据类实现类：。
    /// </summary>
    public class ShopyySkuProperty : INotifyPropertyChanged, IDataErrorInfo
    {
        /// <summary>
        /// Applies to the event's delegate field, so binary serialization omits subscribers.
        /// </summary>
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(String propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
        private String _skuName;

        /// SKU名称
        public String SkuName
        {
            get { return _skuName; }
            set { if (_skuName != value) { _skuName = value; OnPropertyChanged("SkuName"); } }
        }

        private String _skuValue;

        /// SKU值
        public String SkuValue
        {
            get { return _skuValue; }
            set { if (_skuValue != value) { _skuValue = value; OnPropertyChanged("SkuValue"); } }
        }

        /// <summary>
        /// Stock is a plain Int32 with no range check; IsInstock is set separately and is not
        /// derived from it.
        /// </summary>
        private Int32 _skuStock;

        /// SKU产品库存数
        public Int32 SkuStock
        {
            get { return _skuStock; }
            set { if (_skuStock != value) { _skuStock = value; OnPropertyChanged("SkuStock"); } }
        }

        /// <summary>
        /// SkuPrice, CostPrice and MarketPrice are independent doubles. Nothing here keeps any
        /// order between them, and assigning NaN raises the event every time.
        /// </summary>
        private double _skuPrice;

        /// SKU产品价格
        public double SkuPrice
        {
            get { return _skuPrice; }
            set { if (_skuPrice != value) { _skuPrice = value; OnPropertyChanged("SkuPrice"); } }
        }

        private double _skuWeight;

        ///SKU产品重量(单位：g)
        public double SkuWeight
        {
            get { return _skuWeight; }
            set { if (_skuWeight != value) { _skuWeight = value; OnPropertyChanged("SkuWeight"); } }
        }

        private String _skuCodeno;

        /// <summary>SKU货号</summary>
        public String SkuCodeno
        {
            get { return _skuCodeno; }
            set { if (_skuCodeno != value) { _skuCodeno = value; OnPropertyChanged("SkuCodeno"); } }
        }

        private String _skuBarcode;

        /// SKU条形码
        public String SkuBarcode
        {
            get { return _skuBarcode; }
            set { if (_skuBarcode != value) { _skuBarcode = value; OnPropertyChanged("SkuBarcode"); } }
        }

        /// <summary>
        /// Holds a single image object whose own upload and download flags notify through that
        /// object, not through this SKU.
        /// </summary>
        private ShopyyProImage _skuImages;

        /// SKU图片
        public ShopyyProImage SkuImages
        {
            get { return _skuImages; }
            // Casting to object forces a reference comparison: a different ShopyyProImage with the
            // same ImageUri still counts as a change and raises.
            set { if ((object)_skuImages != (object)value) { _skuImages = value; OnPropertyChanged("SkuImages"); } }
        }

        private Boolean _isInstock;

        /// 是否有库存
        public Boolean IsInstock
        {
            get { return _isInstock; }
            set { if (_isInstock != value) { _isInstock = value; OnPropertyChanged("IsInstock"); } }
        }

        /// <summary>
        /// Both timestamps are nullable, and two nulls compare equal, so clearing an already empty
        /// time raises nothing.
        /// </summary>
        private Nullable<DateTime> _createTime;

        /// 创建时间
        public Nullable<DateTime> CreateTime
        {
            get { return _createTime; }
            set { if (_createTime != value) { _createTime = value; OnPropertyChanged("CreateTime"); } }
        }

        private Nullable<DateTime> _updateTime;

        /// 最近更新时间
        public Nullable<DateTime> UpdateTime
        {
            get { return _updateTime; }
            set { if (_updateTime != value) { _updateTime = value; OnPropertyChanged("UpdateTime"); } }
        }

        private double _costPrice;

        /// 成本价
        public double CostPrice
        {
            get { return _costPrice; }
            set { if (_costPrice != value) { _costPrice = value; OnPropertyChanged("CostPrice"); } }
        }

        private double _marketPrice;

        /// 市场价
        public double MarketPrice
        {
            get { return _marketPrice; }
            set { if (_marketPrice != value) { _marketPrice = value; OnPropertyChanged("MarketPrice"); } }
        }

        private String _skuCode;

        /// SKU商品编码
        public String SkuCode
        {
            get { return _skuCode; }
            set { if (_skuCode != value) { _skuCode = value; OnPropertyChanged("SkuCode"); } }
        }

        /// <summary>
        /// Defaults to 0 until an ID is assigned.
        /// </summary>
        private Int64 _skuId;

        /// SkuId
        public Int64 SkuId
        {
            get { return _skuId; }
            set { if (_skuId != value) { _skuId = value; OnPropertyChanged("SkuId"); } }
        }

        /// <summary>
        /// A new SKU starts as Disable, the enum's zero value. Used, Usable and Unused are aliases,
        /// so assigning Used over Enable raises no event.
        /// </summary>
        private ProductSkuStatus _skuStatus;

        /// SKU状态
        public ProductSkuStatus SkuStatus
        {
            get { return _skuStatus; }
            set { if (_skuStatus != value) { _skuStatus = value; OnPropertyChanged("SkuStatus"); } }
        }
        /// <summary>
        /// columnName is not read, so SkuPrice or SkuStock get the same empty result as any other
        /// name.
        /// </summary>
        public string this[string columnName]
        {
            get { return string.Empty; }
        }
        /// <summary>
        /// The object-level error text is always empty, so bindings get no summary error from this
        /// class.
        /// </summary>
        public string Error
        {
            get { return string.Empty; }
        }
    }
}
