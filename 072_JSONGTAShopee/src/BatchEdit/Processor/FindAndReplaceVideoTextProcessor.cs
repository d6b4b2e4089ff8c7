/*
 * Defines a batch-edit step that gives products one chosen video, plus the argument object the
 * edit dialog binds to. The argument is built from the current shop and the product list, and
 * their distinct non-blank thumbnail URLs become the shared ItemTypes list. The user fills
 * VideoUrl, ThumbnailUrl and VideoUploadId, and Process copies those three values onto each
 * ProductVideoInfo that already has a video. The argument is saved and restored as JSON through
 * SerializeObject and DeserializeObject.
 */
using JSON.GTA.BatchEditBase;
using JSON.GTA.Commands;
using JSON.GTA.ControlLibrary;
using JSON.GTA.Entity;
using JSON.GTA.Shopee.BatchEdit.Model;
using JSON.GTA.Shopee.ViewModel;
using JSON.GTA.Utilities;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using JSON.GTA.Shopee.Entity;

namespace JSON.GTA.Shopee.BatchEdit.Processor
{
    internal class FindAndReplaceVideoTextProcessor : ProcessorBase<ProductVideoInfo, FindProductVideo>
    {
        private readonly OnlineShop _currentShop;
        private readonly ShopeeProductSimply[] _products;
        public FindAndReplaceVideoTextProcessor(OnlineShop currentShop, ShopeeProductSimply[] products)
        {
            // A shop is required because both argument factories below pass it to
            // FindProductVideo, whose constructor rejects null.
            if (currentShop == null) throw new System.ArgumentNullException("currentShop");
            _currentShop = currentShop;
            _products = products;
        }
        public override string Title { get { return "查找替换"; } }

        public override string DataTemplateKey { get { return "FindAndReplaceVideoTextProcessor"; } }

        public override void ResetArgument()
        {
            // A fresh argument also rebuilds the shared ItemTypes list from _products, and the
            // three video fields are then carried over so a reset keeps the chosen video.
            var argument = new FindProductVideo(_currentShop, _products);
            argument.VideoUrl = Argument.VideoUrl;
            argument.ThumbnailUrl = Argument.ThumbnailUrl;
            argument.VideoUploadId = Argument.VideoUploadId;
            Argument = argument;
        }

        protected override FindProductVideo GetArgumentDefault()
        {
            return new FindProductVideo(_currentShop, _products);
        }

        protected override ProductVideoInfo Process(ProductVideoInfo value, FindProductVideo argument)
        {
            if (argument != null)
            {
                // Only products that already have a non-blank video URL are changed, and products
                // without a video come back as they were. The three fields are always written
                // together, so URL, thumbnail and upload id stay matched.
                if (!(string.IsNullOrWhiteSpace(value.Info.VideoUrl)))
                {
                    value.Info.VideoUrl = argument.VideoUrl;
                    value.Info.ThumbnailUrl = argument.ThumbnailUrl;
                    value.Info.VideoUploadId = argument.VideoUploadId;
                }
            }
            return value;
        }
    }

    public class FindProductVideo : ProcessorConvert, IDataErrorInfo
    {
        private string itemType;
        public string ItemType
        {
            get { return itemType; }
            set
            {
                if (itemType != value)
                {
                    itemType = value;
                    OnPropertyChanged("ItemType");
                }
            }
        }

        /// <summary>
        /// Static, so every FindProductVideo instance shares one list, and each constructor call or
        /// ItemTypes set replaces it for all of them.
        /// </summary>
        public static  List<string> itemTypes = new List<string>();

        public List<string> ItemTypes
        {
            get { return itemTypes; }
            set
            {
                if (itemTypes != value)
                {
                    itemTypes = value;
                }
            }
        }
        public OnlineShop CurrentShop { get; private set; }
        public FindProductVideo(OnlineShop currentShop, ShopeeProductSimply[] products)
        {
            if (currentShop == null)
            {
                throw new ArgumentNullException("currentShop");
            }
            CurrentShop = currentShop;
            // Blank thumbnails are dropped and duplicates removed, for example thumbnails [a, "",
            // a, b] give [a, b].
            itemTypes = products.Where(e => !string.IsNullOrWhiteSpace(e.ThumbnailUrl)).Select(e => e.ThumbnailUrl).Distinct().ToList();
            
        }

        private string _videoUrl;
        public string VideoUrl
        {
            get
            {
                return _videoUrl;
            }
            set
            {
                if (_videoUrl != value)
                {
                    _videoUrl = value;
                    OnPropertyChanged("VideoUrl");
                }
            }
        }

        private string _thumbnailUrl;

        public string ThumbnailUrl
        {
            get
            {
                return _thumbnailUrl;
            }
            set
            {
                // Null is ignored, so assigning null keeps the previous thumbnail, and this also
                // happens when DeserializeObject reads JSON without a ThumbnailUrl key.
                if (_thumbnailUrl != value && value != null)
                {
                    _thumbnailUrl = value;
                    OnPropertyChanged("ThumbnailUrl");
                }
            }
        }

        private string _videoUploadId;
        public string VideoUploadId
        {
            get
            {
                return _videoUploadId;
            }
            set
            {
                if (_videoUploadId != value)
                {
                    _videoUploadId = value;
                    OnPropertyChanged("VideoUploadId");
                }
            }
        }
        /// <summary>
        /// Error repeats the VideoUrl check, so the argument is invalid only while VideoUrl is null
        /// or empty, and a whitespace-only URL passes.
        /// </summary>
        public string Error
        {
            get { return this["VideoUrl"]; }
        }

        public string this[string columnName]
        {
            get
            {
                if (columnName == "VideoUrl" && string.IsNullOrEmpty(this.VideoUrl))
                {
                    return "请输入内容";
                }
                return string.Empty;
            }
        }

        public override string ToString()
        {
            return string.Format("替换的内容：“{0}”", this.VideoUrl);
        }

        public override string SerializeObject()
        {
            return SerializeObject(
                new
                {
                    VideoUrl,
                    ThumbnailUrl,
                    VideoUploadId
                });
        }

        public override void DeserializeObject(string Data)
        {
            // Values are assigned through the setters, so each changed value raises
            // PropertyChanged.
            var json = JObject.Parse(Data);
            this.VideoUrl = json.Value<string>("VideoUrl");
            this.ThumbnailUrl = json.Value<string>("ThumbnailUrl");
            this.VideoUploadId = json.Value<string>("VideoUploadId");
        }
    }
}
