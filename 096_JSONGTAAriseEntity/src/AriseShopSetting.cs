/*
 * Holds per-shop settings and stores them as JSON through Newtonsoft.Json. The settings are
 * picture size with its pixel width and height, automatic sync and repeat flags, and a
 * minimum-price text with its toggle. Serialization writes the current instance. DeSerialization
 * reads a string into a separate new instance and falls back to a fresh default instance when the
 * JSON is null or cannot be parsed. Choosing a PictureSize sets width and height together to a
 * square preset.
 */
using JSON.GTA.Entity;
using Newtonsoft.Json;

namespace JSON.GTA.Arise.Entity
{
    public class AriseShopSetting : NotifyPropertyBase, IShopSetting
    {

        private ProductPictureSize _pictureSize;
        private int _pictureWidth;
        private int _pictureHeight;
        private bool _autoSyncProduct;
        /// <summary>
        /// AutoRepeatProduct is true on every new instance, including the fallback ones from
        /// DeSerialization. JSON without that key keeps the true default.
        /// </summary>
        private bool _autoRepeatProduct=true;

        /// <summary>
        /// The receiving instance's own values play no part. The result is always a different
        /// object.
        /// </summary>
        public IShopSetting DeSerialization(string settingstring)
        {
            try
            {
                var Seting = JsonConvert.DeserializeObject<AriseShopSetting>(settingstring);
                // DeserializeObject returns null for a JSON null, which is replaced by a default
                // instance here.
                if (Seting == null)
                    return new AriseShopSetting();
                else
                    return Seting;
            }
            catch
            {
                // Any parse error, such as malformed JSON, is swallowed and yields defaults, so
                // callers get no signal that the string was unusable.
                return new AriseShopSetting();
            }

        }

        public string Serialization()
        {
            return JsonConvert.SerializeObject(this);
        }

        public ProductPictureSize PictureSize
        {
            get { return _pictureSize; }
            set
            {
                // The field is set without a PictureSize notice; only the width and height setters
                // below raise notices.
                _pictureSize = value;
                // Each preset is square; for example, Three gives 100 by 100. A value outside One
                // to Seven leaves width and height as they were. During deserialization properties
                // are applied in JSON order, so a width or height appearing after PictureSize
                // overrides its preset.
                switch (value)
                {
                    case ProductPictureSize.One:
                        PictureWidth = 60;
                        PictureHeight = 60;
                        break;
                    case ProductPictureSize.Two:
                        PictureWidth = 80;
                        PictureHeight = 80;
                        break;
                    case ProductPictureSize.Three:
                        PictureWidth = 100;
                        PictureHeight = 100;
                        break;
                    case ProductPictureSize.Four:
                        PictureWidth = 120;
                        PictureHeight = 120;
                        break;
                    case ProductPictureSize.Five:
                        PictureWidth = 150;
                        PictureHeight = 150;
                        break;
                    case ProductPictureSize.Six:
                        PictureWidth = 300;
                        PictureHeight = 300;
                        break;
                    case ProductPictureSize.Seven:
                        PictureWidth = 400;
                        PictureHeight = 400;
                        break;
                }
            }
        }
        /// <summary>
        /// 最低折扣
        /// </summary>
        public string MinPrice
        {
            // Kept as text, and changing it raises no notice.
            get;
            set;
        }
   
        public int PictureWidth
        {
            get { return _pictureWidth; }
            set
            {
                // Equal widths stay silent, so choosing a preset that matches the current size
                // raises nothing.
                if (_pictureWidth != value)
                {
                    _pictureWidth = value;
                    OnPropertyChanged("PictureWidth");
                }
            }
        }

        public int PictureHeight
        {
            get { return _pictureHeight; }
            set
            {
                if (_pictureHeight != value)
                {
                    _pictureHeight = value;
                    OnPropertyChanged("PictureHeight");
                }
            }
        }

        public bool AutoRepeatProduct
        {
            get { return _autoRepeatProduct; }
            set
            {
                if (_autoRepeatProduct != value)
                {
                    _autoRepeatProduct = value;
                    OnPropertyChanged("AutoRepeatProduct");
                }
            }
        }

        public bool AutoSyncProduct
        {
            get { return _autoSyncProduct; }
            set
            {
                // Defaults to false, unlike AutoRepeatProduct.
                if (_autoSyncProduct != value)
                {
                    _autoSyncProduct = value;
                    OnPropertyChanged("AutoSyncProduct");
                }
            }
        }
        private bool _isMinPrice;

        /// <summary>
        /// 是否使用最低运费汇率作为折扣
        /// </summary>
        public bool IsMinPrice
        {
            get { return _isMinPrice; }
            set
            {
                // Only the flag is stored here; MinPrice holds the text and changes independently.
                if (_isMinPrice != value)
                {
                    _isMinPrice = value;
                    OnPropertyChanged("IsMinPrice");
                }
            }
        }
    }
}
