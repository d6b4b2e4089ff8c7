/*
 * Holds one product image's address plus flags for its download, upload and watermark progress and
 * a status message. It raises PropertyChanged whenever one of those four tracked values actually
 * changes, so bound views can refresh. ImageUri is set through the public constructor and does not
 * notify.
 */
using System;
using System.ComponentModel;

namespace JSON.GTA.Shopyy.Entity
{
    /// <summary>
    /// 产品图片
    /// </summary>
    public class ShopyyProImage : INotifyPropertyChanged
    {
        /// <summary>
        /// 图片地址
        /// </summary>
        public string ImageUri { get; set; }
        /// <summary>
        /// Applies to the event's delegate field, so binary serialization skips subscribed
        /// listeners.
        /// </summary>
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(String propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
        /// <summary>
        /// Parameterless construction is private, so code outside the class must supply an address.
        /// </summary>
        private ShopyyProImage()
        {

        }
        public ShopyyProImage(string imageUri)
        {
            this.ImageUri = imageUri;
        }

        private bool _isUploadSuccess;
        /// <summary>
        /// 图片已经被上传
        /// </summary>
        public bool IsUploadSuccess
        {
            get { return _isUploadSuccess; }
            // An equal value is ignored, so setting the same flag again raises no event.
            set { if (_isUploadSuccess != value) { _isUploadSuccess = value; OnPropertyChanged("IsUploadSuccess"); } }
        }

        private bool _isDownloadSuccess;
        /// <summary>
        /// 已经下载完成
        /// </summary>
        public bool IsDownloadSuccess
        {
            get { return _isDownloadSuccess; }
            set { if (_isDownloadSuccess != value) { _isDownloadSuccess = value; OnPropertyChanged("IsDownloadSuccess"); } }
        }

        private bool _isWatermark;
        /// <summary>
        /// 是否已加水印
        /// </summary>
        public bool IsWatermark
        {
            get { return _isWatermark; }
            set { if (_isWatermark != value) { _isWatermark = value; OnPropertyChanged("IsWatermark"); } }
        }

        private String _Message;

        /// 提示信息
        public String Message
        {
            get { return _Message; }
            set { if (_Message != value) { _Message = value; OnPropertyChanged("Message"); } }
        }
    }
}
