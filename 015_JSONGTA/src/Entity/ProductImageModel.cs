namespace JSON.GTA.Entity
{
    /// <summary>
    /// One image slot of a product editor: its caption and the picture in it.
    /// </summary>
    public class ProductImageModel : NotifyPropertyBase
    {
        private string _imageUri;
        private bool _isWatermark;

        public string Name { get; set; }

        public string ImageUri
        {
            get { return _imageUri; }
            set { if (_imageUri != value) { _imageUri = value; OnPropertyChanged("ImageUri"); } }
        }

        public bool IsWatermark
        {
            get { return _isWatermark; }
            set { if (_isWatermark != value) { _isWatermark = value; OnPropertyChanged("IsWatermark"); } }
        }
    }
}
