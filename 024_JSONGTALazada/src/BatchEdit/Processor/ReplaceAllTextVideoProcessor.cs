/*
 * Implements the replace-all step for product videos. ReplaceAllTextVideoProcessor takes a
 * ProductVideo as its argument and writes its video and thumbnail links into the Info of the
 * ProductVideoInfo passed to Process. ProductVideo is the bindable argument object: it is tied to
 * a shop when it is built and it reports an error when the video link is blank. GetArgumentDefault
 * and ResetArgument both create a fresh ProductVideo for the same shop, and ResetArgument also
 * carries over the current links.
 */
using System;
using System.Linq;
using JSON.GTA.Lazada.Entity;
using JSON.GTA.Entity;
using JSON.GTA.Lazada.BatchEdit.Model;
using JSON.GTA.BatchEditBase;
using JSON.GTA.Lazada.BatchEdit;

namespace JSON.GTA.Lazada.BatchEdit.Processor
{
    class ReplaceAllTextVideoProcessor : ProcessorBase<ProductVideoInfo, ProductVideo>
    {
        /// <summary>
        /// This is the shop handed to every ProductVideo that this processor creates, and the
        /// constructor rejects null.
        /// </summary>
        readonly OnlineShop _currentShop;
        public ReplaceAllTextVideoProcessor(OnlineShop currentShop)
        {
            if (currentShop == null) throw new ArgumentNullException("currentShop");

            _currentShop = currentShop;
        }
        public override string Title
        {
            get { return "全部替换"; }
        }
        public override string DataTemplateKey
        {
            get { return "ReplaceAllTextVideoProcessor"; }
        }
        protected override ProductVideo GetArgumentDefault()
        {
            return new ProductVideo(_currentShop);
        }
        protected override ProductVideoInfo Process(ProductVideoInfo value, ProductVideo argument)
        {
            // With no argument the value passes through unchanged. Otherwise both links overwrite
            // the existing ones, and the argument's thumbnail is passed on even when it was never
            // set.
            if (argument != null)
            {
                value.Info.VideoUrl = argument.VideoUrl;
                value.Info.ThumbnailUrl = argument.ThumbnailUrl;
            }
            return value;
        }
        /// <summary>
        /// Swaps in a new instance rather than changing the current one, and copies both links into
        /// it. Argument must be set when this runs, because its fields are read directly.
        /// </summary>
        public override void ResetArgument()
        {
            ProductVideo info = new ProductVideo(_currentShop);
            info.VideoUrl = this.Argument.VideoUrl;
            info.ThumbnailUrl = this.Argument.ThumbnailUrl;
            this.Argument = info;
        }
    }

    class ProductVideo : System.ComponentModel.INotifyPropertyChanged, System.ComponentModel.IDataErrorInfo
    {

        #region INotifyPropertyChanged 成员

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propertyName)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion
        public ProductVideo(OnlineShop currentShop)
        {
            if (currentShop == null) throw new ArgumentNullException("currentShop");

            CurrentShop = currentShop;
        }

        public OnlineShop CurrentShop { get; private set; }

        string _videoUrl;
        public string VideoUrl
        {
            get { return _videoUrl; }
            set
            {
                if (_videoUrl != value)
                {
                    _videoUrl = value;
                    OnPropertyChanged("VideoUrl");
                }
            }
        }

        string _thumbnailUrl;
        public string ThumbnailUrl
        {
            get { return _thumbnailUrl; }
            set
            {
                // Null is ignored, so a new instance starts with a null thumbnail and keeps it
                // until a non-null value arrives.
                if (_thumbnailUrl != value && value != null)
                {
                    _thumbnailUrl = value;
                    OnPropertyChanged("ThumbnailUrl");
                }
            }
        }
        #region IDataErrorInfo 成员

        public string Error
        {
            get
            {
                string[] validationErrors = new[]
                {
                    this["VideoUrl"],
                    this["ThumbnailUrl"],
                };
                // Puts each non-blank message on its own line. The indexer only reports on
                // VideoUrl, so the ThumbnailUrl entry is always empty and the result is either
                // empty or the single VideoUrl message.
                return string.Join(Environment.NewLine, validationErrors.Where(e => !string.IsNullOrWhiteSpace(e)));
            }
        }


        public string this[string columnName]
        {
            get
            {
                // A link made only of whitespace counts as missing here.
                if (columnName == "VideoUrl" && string.IsNullOrWhiteSpace(this.VideoUrl))
                {
                    return "不能为空";
                }
                return string.Empty;
            }
        }
        #endregion

        public override string ToString()
        {
            // Returns the link as is; an unset link yields an empty string.
            return this.VideoUrl ?? string.Empty;
        }
    }
}
