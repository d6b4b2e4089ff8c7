/*
 * Bindable argument for replacing a product video: a video URL, a thumbnail URL and an upload id,
 * each raising a change notification on a real change. Validation requires only VideoUrl.
 * SerializeObject writes just the two URLs, so VideoUploadId is not part of the stored form and
 * stays null on a freshly deserialized object. The shop is kept for the processors that create
 * this argument.
 */
using JSON.GTA.BatchEditBase;
using JSON.GTA.Shopee.BLL;
using JSON.GTA.Shopee.Entity;
using JSON.GTA.Utilities;
using JSON.GTA.Entity;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.ComponentModel;
using System.Linq;
using JSON.GTA.ControlLibrary;

namespace JSON.GTA.Shopee.BatchEdit.Processor
{
    /// <summary>
    /// 替换视频参数
    /// </summary>
    public class ProductVideo : ProcessorConvert, IDataErrorInfo
    {
        /// <summary>
        /// 修改产品视频
        /// </summary>
        private string _videoUrl;

        /// <summary>
        /// 修改视频封面图
        /// </summary>
        private string _thumbnailUrl;

        /// <summary>
        /// 修改视频Id
        /// </summary>
        private string _videoUploadId;

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="currentShop">当前店铺配置</param>
        public ProductVideo(OnlineShop currentShop)
        {
            // A null shop is rejected at construction.
            if (currentShop == null) { throw new ArgumentNullException("currentShop"); }
            this.CurrentShop = currentShop;
        }

        /// <summary>
        /// 当前店铺
        /// </summary>
        public OnlineShop CurrentShop { get; private set; }

        /// <summary>
        /// 修改视频地址
        /// </summary>
        public string VideoUrl
        {
            get { return this._videoUrl; }
            set
            {
                if (this._videoUrl != value)
                {
                    this._videoUrl = value;
                    this.OnPropertyChanged("VideoUrl");
                }
            }
        }

        /// <summary>
        /// 修改视频封面图
        /// </summary>
        public string ThumbnailUrl
        {
            get { return this._thumbnailUrl; }
            set
            {
                // Null is ignored, so once a thumbnail is set it cannot be cleared back to null.
                // For example, DeserializeObject reading a missing thumbnail leaves the previous
                // value in place.
                if (this._thumbnailUrl != value && value!=null )
                {
                    this._thumbnailUrl = value;
                    this.OnPropertyChanged("ThumbnailUrl");
                }
            }
        }

        /// <summary>
        /// 修改Id
        /// </summary>
        public string VideoUploadId
        {
            get { return this._videoUploadId; }
            set
            {
                if (this._videoUploadId != value)
                {
                    this._videoUploadId = value;
                    this.OnPropertyChanged("VideoUploadId");
                }
            }
        }

        /// <summary>
        /// IDataErrorInfo错误信息
        /// </summary>
        public string Error
        {
            get
            {
                // The ThumbnailUrl entry always gives an empty string because the indexer has no
                // case for it, so only VideoUrl can produce an error here.
                string[] ss = { this["VideoUrl"], this["ThumbnailUrl"] };
                return string.Join(Environment.NewLine, ss.Where(e => !string.IsNullOrWhiteSpace(e)));
            }
        }

        /// <summary>
        /// IDataErrorInfo索引器
        /// </summary>
        /// <param name="columnName">列名</param>
        public string this[string columnName]
        {
            get
            {
                switch (columnName)
                {
                    case "VideoUrl":
                        // Whitespace-only input counts as empty.
                        if (string.IsNullOrWhiteSpace(this.VideoUrl)) { return "不能为空"; }
                        break;
                }
                return string.Empty;
            }
        }

        /// <summary>
        /// 转换成字符串
        /// </summary>
        /// <returns>字符串</returns>
        public override string ToString()
        {
            // Returns the link as is; an unset link yields an empty string.
            return this.VideoUrl ?? string.Empty;
        }

        /// <summary>
        /// 序列化为JSON字符串
        /// </summary>
        /// <returns>字符串</returns>
        public override string SerializeObject()
        {
            // Only the URLs are written; VideoUploadId is left out.
            return base.SerializeObject(new
            {
                VideoUrl = this.VideoUrl,
                ThumbnailUrl = this.ThumbnailUrl,
            });
        }

        /// <summary>
        /// 反解JSON字符串
        /// </summary>
        /// <param name="Data">字符串</param>
        public override void DeserializeObject(string Data)
        {
            JObject json = JObject.Parse(Data);
            // Going through the setters raises change notifications, and a null thumbnail is
            // skipped by its setter.
            this.VideoUrl = json.Value<string>("VideoUrl");
            this.ThumbnailUrl = json.Value<string>("ThumbnailUrl");
        }
    }
}
