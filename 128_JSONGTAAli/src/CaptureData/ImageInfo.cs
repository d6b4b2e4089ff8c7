using JSON.GTA.Entity;

namespace JSON.GTA.Ali.CaptureData
{
    /// <summary>
    /// A captured picture on the matching page: its address and name, whether it is chosen or watermarked,
    /// and how its download and upload went.
    /// </summary>
    public class ImageInfo : NotifyPropertyBase
    {
        private string _imageUri;
        private bool _isSelect;
        private bool _isWatermark;
        private string _message;

        public string ImageUri
        {
            get { return _imageUri; }
            set { _imageUri = value; OnPropertyChanged("ImageUri"); }
        }

        public string ImageName { get; set; }

        public bool IsSelect
        {
            get { return _isSelect; }
            set { _isSelect = value; OnPropertyChanged("IsSelect"); }
        }

        public bool IsWatermark
        {
            get { return _isWatermark; }
            set { _isWatermark = value; OnPropertyChanged("IsWatermark"); }
        }

        public bool IsDownloadSuccess { get; set; }

        public bool IsUploadSuccess { get; set; }

        public string Message
        {
            get { return _message; }
            set { _message = value; OnPropertyChanged("Message"); }
        }
    }
}
