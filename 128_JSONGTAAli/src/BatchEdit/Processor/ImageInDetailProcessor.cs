using System.ComponentModel;

namespace JSON.GTA.Ali.BatchEdit.Processor
{
    /// <summary>
    /// The argument of the batch edits that put a picture in a detail: the picture, and which of the PC
    /// and mobile details get it (both by default; at least one must).
    /// </summary>
    public class ImageInDetailProcessor : ProcessorConvert, IDataErrorInfo
    {
        private string _imageUrl;
        private bool _isWebDetail = true;
        private bool _isMobileDetail = true;

        public string imageUrl
        {
            get { return _imageUrl; }
            set { _imageUrl = value; OnPropertyChanged("imageUrl"); }
        }

        public bool IsWebDetail
        {
            get { return _isWebDetail; }
            set { _isWebDetail = value; OnPropertyChanged("IsWebDetail"); OnPropertyChanged("IsMobileDetail"); }
        }

        public bool IsMobileDetail
        {
            get { return _isMobileDetail; }
            set { _isMobileDetail = value; OnPropertyChanged("IsMobileDetail"); OnPropertyChanged("IsWebDetail"); }
        }

        public string Error
        {
            get { return string.Join("\r\n", new[] { this["IsWebDetail"], this["imageUrl"] }).Trim(); }
        }

        public string this[string columnName]
        {
            get
            {
                switch (columnName)
                {
                    case "IsWebDetail":
                    case "IsMobileDetail":
                        return !IsWebDetail && !IsMobileDetail ? "请勾选详情描述和手机描述" : string.Empty;
                    case "imageUrl":
                        return string.IsNullOrWhiteSpace(imageUrl) ? "请选择图片" : string.Empty;
                }
                return string.Empty;
            }
        }

        public override string ToString()
        {
            return imageUrl;
        }
    }
}
