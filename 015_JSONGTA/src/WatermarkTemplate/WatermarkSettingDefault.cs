/*
 * Keeps a shop's default watermark settings as bindable properties. Each setter stores a new value
 * only when it differs, then raises PropertyChanged with the property name, so a bound view or
 * owner sees each edit. Clone produces a separate object with the same values.
 */
using System;
using System.Web;
using System.ComponentModel;
namespace JSON.GTA.WatermarkTemplate
{
    /// <summary>
    ///  商品水印设置
    /// 其中SKU水印，主图水印，描述水印默认都是false
    /// </summary>
    public class WatermarkSettingDefault : INotifyPropertyChanged
    {

        /// <summary>
        /// Backing store for PropertyChanged through the explicit add and remove below;
        /// [NonSerialized] keeps the handlers out of binary serialization.
        /// </summary>
        [NonSerialized]
        private PropertyChangedEventHandler _propertyChanged;

        public event PropertyChangedEventHandler PropertyChanged
        {
            add { _propertyChanged += value; }
            remove { _propertyChanged -= value; }
        }

        /// <summary>
        /// Does nothing when no handler is attached. Handlers run synchronously on the thread that
        /// set the property.
        /// </summary>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }


        #region "变量"

        /// <summary>
        /// 是否自动发布时添加水印
        /// </summary>
        public bool AutoWatermark
        {
            get { return _autoWatermark; }
            set
            {
                if (_autoWatermark != value)
                {
                    _autoWatermark = value;
                    OnPropertyChanged("AutoWatermark");
                }
            }
        }

        /// <summary>
        /// 水印模板Id
        /// </summary>
        public int WatermarkTemplateId
        {
            get { return _watermarkTemplateId; }
            set
            {
                if (_watermarkTemplateId != value)
                {
                    _watermarkTemplateId = value;
                    OnPropertyChanged("WatermarkTemplateId");
                }
            }
        }

        /// <summary>
        /// 水印类型
        /// </summary>

        public WatermarkType WatermarkType
        {
            get { return _watermarkType; }
            set
            {
                // The enum is compared by value. It starts at the enum's zero value, because
                // _watermarkType has no initializer.
                if (_watermarkType != value)
                {
                    _watermarkType = value;
                    OnPropertyChanged("WatermarkType");
                }
            }
        }

        /// <summary>
        /// 授权平台店铺id
        /// </summary>
        public int ShopId
        {
            get { return _shopId; }
            set
            {
                if (_shopId != value)
                {
                    _shopId = value;
                    OnPropertyChanged("ShopId");
                }
            }
        }
        
        /// <summary>
        /// SKU价格添加水印
        /// </summary>
        public bool SKUWatermark
        {
            get { return _sKUWatermark; }
            set
            {
                if (_sKUWatermark != value)
                {
                    _sKUWatermark = value;
                    OnPropertyChanged("SKUWatermark");
                }
            }
        }

        /// <summary>
        /// 主图添加水印
        /// </summary>
        public bool MainFigureWatermark
        {
            get { return _mainFigureWatermark; }
            set
            {
                if (_mainFigureWatermark != value)
                {
                    _mainFigureWatermark = value;
                    OnPropertyChanged("MainFigureWatermark");
                }
            }
        }

        /// <summary>
        /// 描述添加水印
        /// </summary>
        public bool DescribeWatermark
        {
            get { return _describeWatermark; }
            set
            {
                if (_describeWatermark != value)
                {
                    _describeWatermark = value;
                    OnPropertyChanged("DescribeWatermark");
                }
            }
        }

        /// <summary>
        /// 修改时间
        /// </summary>
        public DateTime UpdateTime
        {
            get { return _updateTime; }
            set
            {
                // DateTime equality compares ticks only, so a value that differs only in Kind
                // counts as unchanged and raises nothing.
                if (_updateTime != value)
                {
                    _updateTime = value;
                    OnPropertyChanged("UpdateTime");
                }
            }
        }

        /// <summary>
        /// 需添加水印图片相关标识集合
        /// </summary>
        public string[] ImagePeciess 
        {
            get { return _imagePeciess; }
            set
            {
                // Arrays compare by reference. Changing an element in place raises nothing; only
                // assigning another array notifies.
                if (_imagePeciess != value)
                {
                    _imagePeciess = value;
                    OnPropertyChanged("ImagePeciess");
                }
            }
        }

        #endregion

        #region Member

        /// <summary>
        /// The explicit false and 0 initializers equal the CLR defaults, so AutoWatermark also
        /// starts off and the template id starts at 0.
        /// </summary>
        private bool _autoWatermark = false;

        private int _watermarkTemplateId = 0;

        private WatermarkType _watermarkType;

        private int _shopId;

        private bool _sKUWatermark = false;

        private bool _mainFigureWatermark = false;

        private bool _describeWatermark = false;

        /// <summary>
        /// Until set, UpdateTime holds DateTime.MinValue, and ImagePeciess below starts as null.
        /// </summary>
        private DateTime _updateTime;

        private string[] _imagePeciess;

        #endregion

        #region Clone
        /// <summary>
        /// Copies every property through its setter into a fresh object that has no subscribers, so
        /// no handler runs during the copy. ImagePeciess is the same array instance, not a
        /// duplicate, so element edits affect both objects.
        /// </summary>
        public WatermarkSettingDefault Clone()
        {
            return new WatermarkSettingDefault
            {
                AutoWatermark = this.AutoWatermark
                ,
                WatermarkTemplateId = this.WatermarkTemplateId
                ,
                WatermarkType = this.WatermarkType
                ,
                ShopId = this.ShopId
                ,
                SKUWatermark = this.SKUWatermark
                ,
                MainFigureWatermark = this.MainFigureWatermark
                ,
                DescribeWatermark = this.DescribeWatermark
                ,
                UpdateTime = this.UpdateTime
                ,
                ImagePeciess = this.ImagePeciess
            };
        }
        #endregion
    }
}
