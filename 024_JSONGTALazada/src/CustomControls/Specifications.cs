/*
 * Holds one specification entry for a product: a name in Value, an optional color thumbnail and a
 * list of related images. Each setter raises PropertyChanged only on a real change. After
 * notifying, setters invoke the assignable callbacks: ValueConvert for name changes, and
 * ImageUrlsConvert for thumbnail, thumbnail-flag or image-list changes.
 */
using System;
using System.ComponentModel;
using JSON.GTA.Lazada.Entity;

namespace JSON.GTA.Lazada.CustomControls
{
    /// <summary>
    /// 产品详情
    /// </summary>
    public class Specifications : INotifyPropertyChanged
    {
        /// <summary>
        /// The event is backed by the _propertyChanged field marked [NonSerialized], so subscriber
        /// delegates are left out of binary serialization.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged
        {
            add { _propertyChanged += value; }
            remove { _propertyChanged -= value; }
        }
        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// 是否是颜色值--->变更
        /// </summary>
        public Action<Specifications> ValueConvert;

        /// <summary>
        /// 关联图片地址--->变更
        /// </summary>
        public Action<Specifications> ImageUrlsConvert;

        [NonSerialized]
        private PropertyChangedEventHandler _propertyChanged;

        private LazadaProImage _colorThumbnail;
        /// <summary>
        /// 是否是颜色值
        /// </summary>
        public LazadaProImage ColorThumbnail
        {
            get { return _colorThumbnail; }
            set
            {
                // Setting a non-null thumbnail also sets IsThumbnail to true, whose setter fires
                // ImageUrlsConvert if the flag changed; the callback then fires again here. So
                // going from null to an image while the flag is false invokes it twice. Setting
                // null leaves IsThumbnail unchanged.
                if (_colorThumbnail != value)
                {
                    _colorThumbnail = value;
                    OnPropertyChanged("ColorThumbnail");
                    if (this.ColorThumbnail != null) this.IsThumbnail = true;
                    if (ImageUrlsConvert != null) ImageUrlsConvert(this);
                }
            }
        }

        private bool _isThumbnail;
        /// <summary>
        /// 是否是颜色值
        /// </summary>
        public bool IsThumbnail
        {
            get { return _isThumbnail; }
            set
            {
                if (_isThumbnail != value)
                {
                    _isThumbnail = value;
                    OnPropertyChanged("IsThumbnail");
                    if (ImageUrlsConvert != null) ImageUrlsConvert(this);
                }
            }
        }

        /// <summary>
        /// 名称
        /// </summary>
        public string OldValue { get; set; }

        private string _value;
        /// <summary>
        /// 名称
        /// </summary>
        public string Value
        {
            get { return _value; }
            set
            {
                // The previous name is saved to OldValue before overwriting, so ValueConvert sees
                // both names; for example changing "Red" to "Blue" leaves OldValue as "Red".
                if (_value != value)
                {
                    OldValue = _value;
                    _value = value;
                    OnPropertyChanged("Value");
                    if (ValueConvert != null) ValueConvert(this);
                }
            }
        }

        private LazadaProImage[] _imageUrls;
        /// <summary>
        /// 关联图片地址
        /// </summary>
        public LazadaProImage[] ImageUrls
        {
            get { return _imageUrls; }
            set
            {
                // Arrays are compared by reference, so editing elements of the current array
                // raises no notification or callback.
                if (_imageUrls != value)
                {
                    _imageUrls = value;
                    OnPropertyChanged("ImageUrls");
                    if (ImageUrlsConvert != null) ImageUrlsConvert(this);
                }
            }
        }
    }
}
