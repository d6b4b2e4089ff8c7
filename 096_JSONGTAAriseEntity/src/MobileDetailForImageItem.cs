 /*
  * Represents one image block on a mobile detail page: its address, size, margin and
  * upload-failure flags, and an optional link target. Changes raise notifications, and
  * IDataErrorInfo checks cover the link and the size. GetImageSize builds a new item from a web or
  * local image, opening it with System.Drawing to read its width and height. HtmlConvert turns
  * several items into a run of img tags. Error joins the non-blank per-column messages for
  * TargetUrl, Width and Height with newlines.
  */
 using JSON.GTA.Entity;
using JSON.GTA.Utilities;
using System;
using System.ComponentModel;
using System.Linq;

namespace JSON.GTA.Arise.Entity
{
    /// <summary>
    /// 无线详情中图片功能模块实体
    /// </summary>
    public class MobileDetailForImageItem : System.ComponentModel.INotifyPropertyChanged, IDataErrorInfo
    {
        #region 属性
        /// <summary>
        /// 图片路径
        /// </summary>
        private string _imgUrl;
        /// <summary>
        /// 图片路径
        /// </summary>
        public string ImgUrl 
        {
            get { return _imgUrl; }
            set 
            {
                if (_imgUrl != value)
                {
                    _imgUrl = value;
                    OnPropertyChanged("ImgUrl");
                } 
            }
        }
        /// <summary>
        /// 上传是否失败
        /// </summary>
        private bool _isUploadFail;
        /// <summary>
        /// 上传是否失败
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
        /// 宽度
        /// </summary>
        private int _width;
        /// <summary>
        /// 宽度
        /// </summary>
        public int Width 
        {
            get { return _width; }
            set
            {
                if (_width != value)
                {
                    _width = value;
                    OnPropertyChanged("Width");
                }
            } 
        }
        /// <summary>
        /// 高度
        /// </summary>
        private int _height;
        /// <summary>
        /// 高度
        /// </summary>
        public int Height 
        {
            get { return _height; }
            set
            {
                if (_height != value)
                {
                    _height = value;
                    OnPropertyChanged("Height");
                }
            } 
        }
        private bool _isHasMargin;
        public bool IsHasMargin
        {
            get { return _isHasMargin; }
            set
            {
                if (_isHasMargin != value)
                {
                    _isHasMargin = value;
                    OnPropertyChanged("IsHasMargin");
                }
            }
        }
        /// <summary>
        /// 目标连接
        /// </summary>
        private string _targetUrl;
        /// <summary>
        /// 目标连接
        /// </summary>
        public string TargetUrl 
        {
            get { return _targetUrl; }
            set
            {
                if (_targetUrl != value)
                {
                    _targetUrl = value;
                    OnPropertyChanged("TargetUrl");
                    // HasTargetUrl is derived from TargetUrl, so it must be announced here for
                    // bindings to update.
                    OnPropertyChanged("HasTargetUrl");
                }
            } 
        }
        /// <summary>
        /// 为图片和链接记录不同值
        /// </summary>
        private bool _isThereAre  = true;
        /// <summary>
        /// 为图片和链接记录不同值
        /// </summary>
        public bool IsThereAre 
        {
            get { return _isThereAre; } 
            set
            {
                if (_isThereAre != value)
                {
                    _isThereAre = value;
                    OnPropertyChanged("IsThereAre");
                }
            } 
        }
        /// <summary>
        /// 是否有目标连接
        /// </summary>
        public bool HasTargetUrl { get { return !string.IsNullOrWhiteSpace(TargetUrl); } }
        #endregion
        #region 方法
        /// <summary>
        /// 获取图片的宽高
        /// </summary>
        /// <returns></returns>
        public static MobileDetailForImageItem GetImageSize(Uri uri, SelectImageType type)
        {
            // An item is returned even when loading fails. It keeps whatever was set before the
            // failure, for example ImgUrl filled but Width and Height left at 0.
            var item = new MobileDetailForImageItem();
            System.Drawing.Image image = null;
            try
            {
                // Client images are requested from the Uri with the current user's default
                // credentials. Any other SelectImageType is opened as a local file path.
                if (type == SelectImageType.Client)
                {
                    item.ImgUrl = uri.AbsoluteUri;
                    //从缓存里面获取本地已有的图片，绕过未授权的异常
                    System.Net.WebRequest wbRequest = System.Net.WebRequest.Create(uri.AbsoluteUri);
                    //获取或设置请求的身份验证信息
                    wbRequest.Credentials = System.Net.CredentialCache.DefaultCredentials;
                    System.IO.Stream s = wbRequest.GetResponse().GetResponseStream();
                    //将流读到BYTE数组中
                    byte[] mybytearray = new byte[74373];
                    // The MemoryStream wraps mybytearray itself, so the bytes read into the array
                    // below are what Image.FromStream decodes.
                    System.IO.MemoryStream ms = new System.IO.MemoryStream(mybytearray);
                    // A single Read copies up to 74373 bytes into the buffer. If decoding that
                    // buffer throws, the catch below downloads the whole resource with WebClient
                    // and decodes those bytes instead.
                    s.Read(mybytearray, 0, 74373);
                    s.Close();
                    try
                    {
                        image = System.Drawing.Image.FromStream(ms);
                    }
                    catch
                    {
                        using (System.Net.WebClient mywebclient = new System.Net.WebClient())
                        {
                            Byte[] pagedata = mywebclient.DownloadData(uri.AbsoluteUri);
                            image = System.Drawing.Image.FromStream(new System.IO.MemoryStream(pagedata));
                        }
                    }
                }
                else
                {
                    item.ImgUrl = uri.LocalPath;
                    image = System.Drawing.Image.FromFile(uri.LocalPath);
                }
                // These lines run only after an image was decoded. If every attempt threw, the
                // empty outer catch swallows the error and the size stays 0 × 0.
                item.Width = image.Width;
                item.Height = image.Height;
            }
            catch { }
            finally
            {
                // The finally block releases the decoded image whether or not reading its size
                // succeeded. The item keeps only the two numbers.
                if (image != null)
                    image.Dispose();
            }
            return item;
        }
        #endregion
        #region 事件
        [NonSerialized]
        private PropertyChangedEventHandler _propertyChanged;

        /// <summary>
        /// 属性改变事件处理
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged
        {
            add
            {
                _propertyChanged += value;
            }
            remove
            {
                _propertyChanged -= value;
            }
        }

        /// <summary>
        /// 属性已改变
        /// </summary>
        /// <param name="propertyName"></param>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (_propertyChanged != null)
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion
        #region IDataErrorInfo 成员

        public string Error
        {
            get 
            {
                // Each entry calls this class's indexer, so Error repeats exactly the per-column
                // checks. For example, an invalid link plus Height -1 gives two lines joined by a
                // newline.
                string[] columns = { this["TargetUrl"], this["Width"], this["Height"] };
                return string.Join(Environment.NewLine, columns.Where(e => !string.IsNullOrWhiteSpace(e)));
            }
        }

        public string this[string columnName]
        {
            get 
            {
                switch (columnName)
                {
                    case "TargetUrl":
                        // A blank TargetUrl is allowed. Only a non-blank value has to match
                        // RegexHelper's WebSite pattern.
                        if (!string.IsNullOrWhiteSpace(TargetUrl) && !RegexHelper.IsMatch(RegexKinds.WebSite, TargetUrl))
                            return "图片跳转链接无效";
                        break;
                    case "Width":
                        // Only negative sizes are errors. Zero passes, which is also what remains
                        // when GetImageSize could not read an image.
                        if (Width < 0)
                            return "图片宽度必须大于0";
                        break;
                    case "Height":
                        if (Height < 0)
                            return "图片高度必须大于0";
                        break;
                }
                return string.Empty;
            }
        }

        /// <summary>
        /// Items with a blank ImgUrl are skipped, and the rest are concatenated in argument order
        /// with no separator. Items "a" and "b" give &lt;img src="a" /&gt;&lt;img src="b" /&gt;,
        /// and no items give an empty string.
        /// </summary>
        public static string HtmlConvert(params MobileDetailForImageItem[] imageItems)
        {
            var desc = string.Empty;
            foreach (var item in imageItems)
            {
                if (!string.IsNullOrWhiteSpace(item.ImgUrl))
                    desc += string.Format("<img src=\"{0}\" />", item.ImgUrl);
            }
            return desc;
        }
        #endregion
    }
}
