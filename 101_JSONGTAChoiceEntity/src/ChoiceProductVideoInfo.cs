/*
 * Describes one product video: poster URL, media type, media id and video URL, each notifying on
 * change. ToString reduces the entry to the text of its media id. An entry without a positive id
 * therefore formats as null rather than as "0".
 */
using JSON.GTA.Entity;

namespace JSON.GTA.Choice.Entity
{
    public class ChoiceProductVideoInfo : NotifyPropertyBase
    {

        #region
        private string _posterUrl;
        /// <summary>
        /// 视频封面url
        /// </summary>
        public string PosterUrl 
        {
            get
            {
                return _posterUrl;
            }
            set
            {
                if (this._posterUrl != value)
                {
                    this._posterUrl = value;
                    OnPropertyChanged("PosterUrl");
                }
            }
        }
        #endregion

        #region
        private ProductMediaType _mediaType;
        /// <summary>
        ///媒体库的媒体类型
        /// </summary>
        public ProductMediaType MediaType
        {
            get
            {
                return _mediaType;
            }
            set
            {
                if (this._mediaType != value)
                {
                    this._mediaType = value;
                    OnPropertyChanged("MediaType");
                }
            }
        }
        #endregion

        #region
        /// <summary>
        /// A value of 0 or below means no usable video, both in ToString and in how
        /// ChoiceProductSimply sets IsVideo.
        /// </summary>
        private long _mediaId;
        /// <summary>
        /// 视频Id
        /// </summary>
        public long MediaId
        {
            get
            {
                return _mediaId;
            }
            set
            {
                if (this._mediaId != value)
                {
                    this._mediaId = value;
                    OnPropertyChanged("MediaId");
                }
            }
        }
        #endregion

        #region
        private string _videoUrl;
        /// <summary>
        /// 视频url
        /// </summary>
        public string VideoUrl 
        {
            get
            {
                return _videoUrl;
            }
            set
            {
                if (this._videoUrl != value)
                {
                    this._videoUrl = value;
                    OnPropertyChanged("VideoUrl");
                }
            }
        }

        #endregion

        /// <summary>
        /// For example, MediaId 0 or -3 returns null, and 12345 returns "12345".
        /// </summary>
        public override string ToString()
        {
            if (MediaId <= 0)
            {
                return null;
            }
            return MediaId.ToString();
        }
    }
}
