 /*
  * Carries one product row for building marketing links. Identity, minimum price, sequence id and
  * subject are fixed at construction. The selection flag, image and two pairs of selling-point
  * images can change later and announce each change. PropertyChanged is implemented by hand over a
  * delegate field marked NonSerialized, and OnPropertyChanged raises it only when subscribers
  * exist. The constructor assigns Image through its notifying setter, but no handler can be
  * attached at that point, so nothing is delivered.
  */
 using System;
using System.ComponentModel;

namespace JSON.GTA.Arise.Entity
{
    /// <summary>
    /// 生成营销链接实体类
    /// </summary>
    public class GenerateMarketingModel:System.ComponentModel.INotifyPropertyChanged
    {
        /// <summary>
        /// The fixed values have private setters, so they cannot be changed from outside after this
        /// constructor. Null for subject or image is stored as null.
        /// </summary>
        public GenerateMarketingModel(int seqId, string productIdentity, double minPrice, string subject, string image)
        {
            ProSeqId = seqId;
            Subject = subject;
            Image = image;
            ProductIdentity = productIdentity;
            MinPrice = minPrice;
        }
        /// <summary>
        /// 商品号
        /// </summary>
        public string ProductIdentity { get; private set; }
        /// <summary>
        /// 最低价
        /// </summary>
        public double MinPrice { get; private set; }
        /// <summary>
        /// 商品ID
        /// </summary>
        public int ProSeqId { get; private set; }
        /// <summary>
        /// 标题
        /// </summary>
        public string Subject { get; private set; }
        /// <summary>
        /// Starts false, so every row is unselected for export until a caller sets it.
        /// </summary>
        private bool _isSelect = false;
        /// <summary>
        /// 是否选择导出
        /// </summary>
        public bool IsSelect
        {
            get { return _isSelect; }
            set
            {
                if (_isSelect != value)
                {
                    _isSelect = value;
                    this.OnPropertyChanged("IsSelect");
                }
            }
        }

        private string _image;
        /// <summary>
        /// 图片
        /// </summary>
        public string Image
        {
            get { return _image; }
            set
            {
                if (_image != value)
                {
                    _image = value;
                    this.OnPropertyChanged("Image");
                }
            }
        }
        #region 生成营销连接用到的字段
        /// <summary>
        /// Each selling-point slot keeps two independent strings, a source image and a second
        /// image. Each is set and announced on its own, and nothing here links one to the other.
        /// </summary>
        private string _marketSourceImage1;
        /// <summary>
        /// 卖点文件1原图
        /// </summary>
        public string MarketSourceImage1
        {
            get { return _marketSourceImage1; }
            set
            {
                if (_marketSourceImage1 != value)
                {
                    _marketSourceImage1 = value;
                    this.OnPropertyChanged("MarketSourceImage1");
                }
            } 
        }
        private string _marketImage1;
        /// <summary>
        /// 卖点文件1
        /// </summary>
        public string MarketImage1
        {
            get { return _marketImage1; }
            set
            {
                if (_marketImage1 != value)
                {
                    _marketImage1 = value;
                    this.OnPropertyChanged("MarketImage1");
                }
            }
        }
        private string _marketSourceImage2;
        /// <summary>
        /// 卖点文件2原图
        /// </summary>
        public string MarketSourceimage2
        {
            get { return _marketSourceImage2; }
            set
            {
                if (_marketSourceImage2 != value)
                {
                    _marketSourceImage2 = value;
                    // The event name uses the property's own spelling, MarketSourceimage2 with a
                    // lower-case i. Listeners must match that exact string.
                    this.OnPropertyChanged("MarketSourceimage2");
                }
            }
        }
        private string _marketImage2;
        /// <summary>
        /// 卖点文件2
        /// </summary>
        public string MarketImage2
        {
            get { return _marketImage2; }
            set
            {
                if (_marketImage2 != value)
                {
                    _marketImage2 = value;
                    this.OnPropertyChanged("MarketImage2");
                }
            }
        }
        #endregion
        /// <summary>
        /// Marked NonSerialized so the subscriber list stays out of serializers that honour the
        /// attribute.
        /// </summary>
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
            // Without subscribers this does nothing, so setters can run before any binding exists.
            if (_propertyChanged != null)
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
