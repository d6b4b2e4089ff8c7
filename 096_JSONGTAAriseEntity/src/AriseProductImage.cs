/*
 * Represents one product image: its address plus watermark, upload-failure and selection flags,
 * each raising a change notice only when its value differs. The static Create overloads build
 * images from addresses. They skip blank ones and hand each remaining address to the private
 * constructor, which completes it through StringUtility.CompletionUri and marks it as
 * unwatermarked. The public parameterless constructor followed by CreateNew gives an image whose
 * address is stored exactly as passed, with no completion step.
 */
using JSON.GTA.Entity;
using System;
using System.Collections.Generic;
using System.Linq;

namespace JSON.GTA.Arise.Entity
{
    /// <summary>
    /// 产品图片
    /// </summary>
    [Serializable]
    public class AriseProductImage : NotifyPropertyBase
    {
        /// <summary>
        /// 产品图片
        /// </summary>
        private string _imageUri;
        /// <summary>
        /// 是否带有水印
        /// </summary>
        private bool _isWatermark;
        /// <summary>
        /// 是否是上传失败的
        /// </summary>
        private bool _isUploadFail;
        /// <summary>
        /// 是否被选中
        /// </summary>
        private bool _isSelect;
        /// <summary>
        /// 产品图片地址
        /// </summary>
        public string ImageUri
        {
            get { return _imageUri; }
            set
            {
                if (_imageUri != value)
                {
                    _imageUri = value;
                    OnPropertyChanged("ImageUri");
                }
            }
        }
        /// <summary>
        /// 是否带有水印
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
        /// <summary>
        /// 是否是上传失败的
        /// </summary>
        public bool IsUploadFail
        {
            get { return _isUploadFail; }
            set
            {
                if (_isUploadFail != value)
                {
                    _isUploadFail = value;
                    OnPropertyChanged("IsUploadFail");
                }
            }
        }
        /// <summary>
        /// 是否被选中
        /// </summary>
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
        /// 创建一个图片
        /// </summary>
        /// <param name="imageUri"></param>
        public  void CreateNew(string imageUri)
        {
            // The address is stored as given, without CompletionUri, and ImageUri is raised only
            // if it changed.
            ImageUri = imageUri;
        }
        /// <summary>
        /// 初始化一个空图片
        /// </summary>
        public AriseProductImage()
        {

        }
        private AriseProductImage(string imageUri, bool isWatermark)
        {
            // A blank address throws here. Both Create overloads filter blanks first, so they
            // never reach this throw.
            if (string.IsNullOrWhiteSpace(imageUri))
            {
                throw new ArgumentNullException("imageUri");
            }
            // The stored address is the completed form returned by CompletionUri, so an incomplete
            // address from the interface ends up complete.
            ImageUri = Utilities.StringUtility.CompletionUri(imageUri);
            IsWatermark = isWatermark;
        }
        /// <summary>
        /// 创建产品图片
        /// </summary>
        /// <param name="imageUris">产品图片地址,如果接口中存在url不完整的,系统会补全</param>
        /// <returns></returns>
        public static AriseProductImage[] Create(IList<string> imageUris)
        {
            List<AriseProductImage> listImage = new List<AriseProductImage>();
            // If imageUris fails the IsEmptyAndGreaterThanZero check, the loop is skipped and an
            // empty array comes back, not null.
            if (imageUris.IsEmptyAndGreaterThanZero())
            {
                foreach (string imageUri in imageUris)
                {
                    // Blank entries are dropped, so the result can be shorter than the input.
                    // Three addresses of which one is whitespace give two images.
                    if (!string.IsNullOrWhiteSpace(imageUri))
                    {
                        listImage.Add(new AriseProductImage(imageUri, false));
                    }

                }
            }
            return listImage.ToArray();
        }
        /// <summary>
        ///  创建产品图片
        /// </summary>
        /// <param name="imageUri">产品图片地址,如果接口中存在url不完整的,系统会补全</param>
        /// <returns></returns>
        public static AriseProductImage Create(string imageUri)
        {
            // Unlike the list overload, a blank address gives null here rather than an empty
            // result, so callers must check for null.
            return  string.IsNullOrWhiteSpace( imageUri)? null :  new AriseProductImage(imageUri, false);
        }
    }
}
