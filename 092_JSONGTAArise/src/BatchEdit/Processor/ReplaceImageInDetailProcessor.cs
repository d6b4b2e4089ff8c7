/*
 * Replaces chosen images inside product detail HTML with new addresses. Process takes the non-null
 * entries of the argument's imageUrls and, for each one, uses every address in its ImageMergeList,
 * or its Src when that list fails the IsEmptyAndGreaterThanZero check. Every case-insensitive
 * occurrence in the text is replaced with the ReplaceImageUrls entry paired with it by position.
 * The argument class holds the two bound collections and reports validation through
 * IDataErrorInfo; images wraps one replacement address with change notification.
 */
using JSON.GTA.BatchEditBase;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Text.RegularExpressions;
using JSON.GTA.Utilities;

namespace JSON.GTA.Arise.BatchEdit.Processor
{
    internal class ReplaceImageInDetailProcessor : ProcessorBase<string, ReplaceImageInDetailImageInDetailProcessor>
    {
        public override string Title
        {
            get { return "替换指定图片"; }
        }

        public override string DataTemplateKey
        {
            get { return nameof(ReplaceImageInDetailProcessor); }
        }

        protected override ReplaceImageInDetailImageInDetailProcessor GetArgumentDefault()
        {
            // The collection initializer adds one null entry, so the list starts with a single
            // empty slot. Process filters that slot out, and validation counts it.
            return new ReplaceImageInDetailImageInDetailProcessor() { imageUrls = { null } };
        }

        protected override string Process(string value, ReplaceImageInDetailImageInDetailProcessor argument)
        {
            // Null slots are dropped, so the position used to pick a replacement is the entry's
            // index among non-null entries only. Example: imageUrls {null, A, B} pairs A with
            // ReplaceImageUrls[0] and B with ReplaceImageUrls[1].
            var ImageUrls = argument.imageUrls.Where(o => o != null);
            if (!string.IsNullOrEmpty(value) && ImageUrls.IsEmptyAndGreaterThanZero())
            {
                foreach (var argumentImageUrl in ImageUrls)
                {

                    if (argumentImageUrl.ImageMergeList.IsEmptyAndGreaterThanZero())
                    {
                        foreach (var img in argumentImageUrl.ImageMergeList)
                        {
                            // new Uri throws for text that is not an absolute URI, and nothing
                            // here catches it.
                            var url = new Uri(img);
                            if (!url.IsLoopback && System.Text.RegularExpressions.Regex.IsMatch(img, @"https?://ae[\d]+.alicdn.com"))
                            {
                                value = System.Text.RegularExpressions.Regex.Replace(value, @"https?://ae[\d]+.alicdn.com" + url.AbsolutePath, argument.ReplaceImageUrls[ImageUrls.IndexOf(argumentImageUrl)].Images,RegexOptions.IgnoreCase);
                            }
                            else
                            {
                                // Any other address is escaped and replaced as literal text,
                                // ignoring case.
                                value = System.Text.RegularExpressions.Regex.Replace(value, System.Text.RegularExpressions.Regex.Escape(img), argument.ReplaceImageUrls[ImageUrls.IndexOf(argumentImageUrl)].Images, RegexOptions.IgnoreCase);
                            }
                        }
                    }
                    else
                    {
                        // Without a merge list, the entry's Src goes through the same two rules as
                        // above.
                        var img = argumentImageUrl.Src;
                        {
                            var url = new Uri(argumentImageUrl.Src);

                            if (!url.IsLoopback && System.Text.RegularExpressions.Regex.IsMatch(img, @"https?://ae[\d]+.alicdn.com"))
                            {
                                value = System.Text.RegularExpressions.Regex.Replace(value, @"https?://ae[\d]+.alicdn.com" + url.AbsolutePath, argument.ReplaceImageUrls[ImageUrls.IndexOf(argumentImageUrl)].Images, RegexOptions.IgnoreCase);
                            }
                            else
                            {
                                value = System.Text.RegularExpressions.Regex.Replace(value, System.Text.RegularExpressions.Regex.Escape(img), argument.ReplaceImageUrls[ImageUrls.IndexOf(argumentImageUrl)].Images, RegexOptions.IgnoreCase);
                            }
                        }
                    }

                }
            }

            return value;
        }
    }

    internal class ReplaceImageInDetailImageInDetailProcessor : INotifyPropertyChanged, System.ComponentModel.IDataErrorInfo
    {
        private ObservableCollection<DetailImageInfo> _imageUrls = new ObservableCollection<DetailImageInfo>();
        /// <summary>
        /// The setter swaps the whole collection and notifies only when the reference changes.
        /// Items added or removed are reported by the ObservableCollection itself.
        /// </summary>
        public ObservableCollection<DetailImageInfo> imageUrls
        {
            get
            {
                return _imageUrls;
            }
            set
            {
                if (!ReferenceEquals(_imageUrls, value))
                {
                    _imageUrls = value;
                    this.OnPropertyChanged(nameof(imageUrls));
                }
            }
        }

        private ObservableCollection<images> _replaceImageUrls = new ObservableCollection<images>();
        public ObservableCollection<images> ReplaceImageUrls
        {
            get
            {
                return _replaceImageUrls;
            }
            set
            {
                if (!ReferenceEquals(_replaceImageUrls, value))
                {
                    _replaceImageUrls = value;
                    this.OnPropertyChanged(nameof(ReplaceImageUrls));
                }
            }
        }

        #region 属性变更通知
        [NonSerialized]
        private System.ComponentModel.PropertyChangedEventHandler _propertyChanged;

        /// <summary>
        /// 属性改变时触发
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged
        {
            add
            {
                this._propertyChanged += value;
            }
            remove
            {
                this._propertyChanged -= value;
            }
        }

        /// <summary>
        /// 属性改变时触发
        /// </summary>
        /// <param name="propertyName">属性名</param>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (this._propertyChanged != null)
                this._propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }
        #endregion
        /// <summary>
        /// Only the imageUrls key yields a message; the other two keys fall through the indexer to
        /// an empty string, and the filter drops them.
        /// </summary>
        public string Error
        {
            get
            {
                return string.Join(Environment.NewLine, new[] { this["IsMobileDetail"], this["IsWebDetail"], this["imageUrls"] }.Where(o => !string.IsNullOrEmpty(o)));
            }
        }

        public string this[string columnName]
        {
            get
            {
                string result = string.Empty;
                if (columnName == nameof(imageUrls) || columnName == nameof(ReplaceImageUrls))
                {
                    // Fails when more than two replacement entries have a null or blank address.
                    if (ReplaceImageUrls.Where(o => string.IsNullOrWhiteSpace(o?.Images)).Count() > 2)
                    {
                        return "替换项不能为空";
                    }
                    // The default list already holds one null slot, so a count of one or less
                    // means no image has been added. Example: {null} gives 1 and fails, while
                    // {null, A} gives 2 and passes.
                    if (imageUrls.Count() <= 1  )
                    {
                        return "替换项不能为空";
                    }
                }
                return result;
            }
        }

        public override string ToString()
        {
            return "替换指定图片";

        }

    }

    /// <summary>
    /// Holds one replacement address. Instances fill ReplaceImageUrls, and Process reads Images
    /// from the one paired with each source image.
    /// </summary>
    public class images : INotifyPropertyChanged
    {
        private string _images;

        public string Images
        {
            get { return _images; }
            set
            {
                if (_images != value)
                {
                    _images = value;
                    OnPropertyChanged(nameof(Images));
                }
            }
        }


        [NonSerialized]
        private System.ComponentModel.PropertyChangedEventHandler _propertyChanged;

        /// <summary>
        /// 属性改变时触发
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged
        {
            add
            {
                this._propertyChanged += value;
            }
            remove
            {
                this._propertyChanged -= value;
            }
        }

        /// <summary>
        /// 属性改变时触发
        /// </summary>
        /// <param name="propertyName">属性名</param>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (this._propertyChanged != null)
                this._propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }
    }
}
