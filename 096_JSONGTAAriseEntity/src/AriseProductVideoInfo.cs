 /*
  * Holds one product media entry: a poster image address, media type, media id and video address.
  * Each setter stores the new value and calls OnPropertyChanged with the property's own name only
  * when the value differs from the stored one, so bound views refresh without redundant events.
  */
 using JSON.GTA.Entity;

namespace JSON.GTA.Arise.Entity
{
    /// <summary>
    /// 产品视频信息
    /// </summary>
    public class AriseProductVideoInfo:NotifyPropertyBase
    {
        private string _posterUrl;
        public string PosterUrl
        {
            get { return this._posterUrl; }
            set
            {
                if (this._posterUrl != value)
                {
                    this._posterUrl = value;
                    OnPropertyChanged("PosterUrl");
                }
            }
        }
        private ProductMediaType _mediaType;
        public ProductMediaType MediaType
        {
            get { return this._mediaType; }
            set
            {
                if (this._mediaType != value)
                {
                    this._mediaType = value;
                    OnPropertyChanged("MediaType");
                }
            }
        }
        /// <summary>
        /// MediaId starts at 0. Assigning 0 to a fresh instance raises no notification because the
        /// guard sees no change.
        /// </summary>
        private long _mediaId;
        public long MediaId
        {
            get { return this._mediaId; }
            set
            {
                if (this._mediaId != value)
                {
                    this._mediaId = value;
                    OnPropertyChanged("MediaId");
                }
            }
        }
        private string _videoUrl;
        public string VideoUrl
        {
            get { return this._videoUrl; }
            set
            {
                if (this._videoUrl != value)
                {
                    this._videoUrl = value;
                    OnPropertyChanged("VideoUrl");
                }
            }
        }
    }
}
