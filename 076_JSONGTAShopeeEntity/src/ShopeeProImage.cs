/*
 * Holds the state of one product image as it moves through upload and download: the local path to
 * upload, the IDs and URLs returned on success, outcome flags, a watermark flag, a selection flag
 * and a message. Every settable property compares the new value with its backing field and calls
 * OnPropertyChanged only when they differ, so a bound view is notified once per real change.
 * HasError is worked out from Message and has no backing field of its own.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace JSON.GTA.Shopee.Entity
{
    /// <summary>
    /// Shopee产品图片
    /// </summary>
    public class ShopeeProImage : INotifyPropertyChanged
    {
        /// <summary>
        /// The attribute targets the compiler-generated delegate field behind the event, so
        /// subscribed handlers are left out when the object goes through a formatter that honors
        /// NonSerialized.
        /// </summary>
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Does nothing when no handler has subscribed, because the event is then null; otherwise
        /// passes this instance and the given property name. Derived classes can override it to see
        /// every notification.
        /// </summary>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Leaves every field at its default: null lists and strings, false flags.
        /// </summary>
        public ShopeeProImage()
        {
        }

        /// <summary>
        /// 初始化图片URL
        /// </summary>
        /// <param name="imageUri">图片地址</param>
        public ShopeeProImage(string imageUri)
        {
            this.ImageUri = imageUri;
        }


        private List<string> _imageIds;
        /// <summary>
        /// 成功上传后返回的图片ID
        /// </summary>
        public List<string> ImageIds
        {
            get { return _imageIds; }
            set
            {
                // For the lists this is a reference comparison, so adding to or clearing the
                // current list in place raises no notification; only assigning a different list
                // instance does.
                if (_imageIds != value)
                {
                    _imageIds = value;
                    OnPropertyChanged("ImageIds");
                }
            }
        }

        private List<string> _imageUris;
        /// <summary>
        /// 上传成功获得的图片URLs
        /// </summary>
        public List<string> ImageUris
        {
            get { return _imageUris; }
            set
            {
                if (_imageUris != value)
                {
                    _imageUris = value;
                    OnPropertyChanged("ImageUris");
                }
            }
        }

        private string _imageUri;
        /// <summary>
        /// 即将上传的文件物理路径（上传成功后，请将此赋空否则再上传<see cref="ImageUris"/>中将产生重复）
        /// </summary>
        public string ImageUri
        {
            get { return _imageUri; }
            set
            {
                // String inequality compares contents, so assigning an equal path again raises
                // nothing.
                if (_imageUri != value)
                {
                    _imageUri = value;
                    OnPropertyChanged("ImageUri");
                }
            }
        }

        private bool _isUploadSuccess;
        /// <summary>
        /// 是否上传成功
        /// </summary>
        public bool IsUploadSuccess
        {
            get { return _isUploadSuccess; }
            set
            {
                if (_isUploadSuccess != value)
                {
                    _isUploadSuccess = value;
                    OnPropertyChanged("IsUploadSuccess");
                }
            }
        }

        private bool _isDownloadSuccess;
        /// <summary>
        /// 是否下载成功
        /// </summary>
        public bool IsDownloadSuccess
        {
            get { return _isDownloadSuccess; }
            set
            {
                if (_isDownloadSuccess != value)
                {
                    _isDownloadSuccess = value;
                    OnPropertyChanged("IsDownloadSuccess");
                }
            }
        }

        private bool _isWatermark;
        /// <summary>
        /// 是否包含水印(机器人判断)
        /// </summary>
        public bool IsWatermark
        {
            get { return _isWatermark; }
            set
            {
                if (_isWatermark != value)
                {
                    _isWatermark = value;
                    OnPropertyChanged("IsWatermark");
                }
            }
        }

        private string _Message;
        /// <summary>
        /// 相关描述
        /// </summary>
        public string Message
        {
            get { return _Message; }
            set
            {
                if (_Message != value)
                {
                    _Message = value;
                    OnPropertyChanged("Message");
                }
            }
        }

        private bool _isSelect;
        public bool IsSelect
        {
            get { return _isSelect; }
            set
            {
                if (_isSelect != value)
                {
                    _isSelect = value;
                    OnPropertyChanged("IsSelect");
                }
            }
        }

        /// <summary>
        /// Any non-empty Message, whatever it says, makes this true; null or empty makes it false.
        /// Setting Message raises a notification named Message only, so a view bound to HasError is
        /// not told that it changed.
        /// </summary>
        public bool HasError
        {
            get { return !string.IsNullOrEmpty(this.Message); }
        }
    }
}
