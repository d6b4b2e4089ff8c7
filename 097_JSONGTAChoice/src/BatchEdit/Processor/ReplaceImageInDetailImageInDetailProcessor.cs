/*
 * Holds the settings for replacing chosen images inside product detail content, and is the
 * argument object that ReplaceImageInDetailProcessor works with. imageUrls lists the images to
 * find and ReplaceImageUrls the new URLs, paired by position among the non-null images.
 * IsWebDetail and IsMobileDetail pick which detail versions are edited. Validation runs through
 * IDataErrorInfo, and the settings round-trip through SerializeObject and DeserializeObject, while
 * the images class wraps one replacement URL so each entry can raise change notifications.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Xml.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using JSON.GTA.BatchEditBase;

namespace JSON.GTA.Choice.BatchEdit.Processor
{
    class ReplaceImageInDetailImageInDetailProcessor : ProcessorConvert, IDataErrorInfo
    {
        /// <summary>
        /// May contain null entries; the default argument starts with one null, and the conversion
        /// drops nulls before pairing.
        /// </summary>
        private ObservableCollection<DetailImageInfo> _imageUrls = new ObservableCollection<DetailImageInfo>();

        public ObservableCollection<DetailImageInfo> imageUrls
        {
            get { return _imageUrls; }
            set
            {
                if (_imageUrls != value)
                {
                    _imageUrls = value;
                    OnPropertyChanged("imageUrls");
                }
            }
        }

        /// <summary>
        /// Entry i supplies the new URL for the i-th non-null entry of imageUrls; entries beyond
        /// that count are ignored.
        /// </summary>
        private ObservableCollection<images> _replaceImageUrls = new ObservableCollection<images>();
        public ObservableCollection<images> ReplaceImageUrls
        {
            get { return _replaceImageUrls; }
            set
            {
                if (_replaceImageUrls != value)
                {
                    _replaceImageUrls = value;
                    OnPropertyChanged("ReplaceImageUrls");
                }
            }
        }

        bool _isMobileDetail = true;

        public bool IsMobileDetail
        {
            get { return _isMobileDetail; }
            set
            {
                if (_isMobileDetail != value)
                {
                    _isMobileDetail = value;
                    OnPropertyChanged(nameof(IsMobileDetail));
                }
            }
        }

        bool _IsWebDetail = true;

        public bool IsWebDetail
        {
            get { return _IsWebDetail; }
            set
            {
                if (_IsWebDetail != value)
                {
                    _IsWebDetail = value;
                    OnPropertyChanged(nameof(IsWebDetail));
                }
            }
        }

        public string Error
        {
            get
            {
                string[] arr = new string[]
                {
                    this[nameof(IsMobileDetail)], this[nameof(IsWebDetail)], this[nameof(imageUrls)]
                };
                // Each failing column adds one line; columns that pass return empty strings and
                // are dropped.
                return string.Join("\r\n", arr.Where(o => !string.IsNullOrEmpty(o)));
            }
        }
        public string this[string columnName]
        {
            get
            {
                string result = string.Empty;

                // Both flags share one rule: at least one of web detail and mobile detail must
                // stay selected, and either column reports it.
                if (columnName == nameof(IsMobileDetail) || columnName == nameof(IsWebDetail))
                {
                    if (!IsMobileDetail && !IsWebDetail)
                    {
                        return "请勾选详情描述和手机描述";
                    }
                }
                if (columnName == nameof(imageUrls) || columnName == nameof(ReplaceImageUrls))
                {
                    // This fails when a replacement paired with a chosen image is blank, since it
                    // would insert an empty URL. A spare slot left after fewer images are chosen
                    // is never used, so it is not checked.
                    if (ReplaceImageUrls.Take(imageUrls.Count(o => o != null)).Where(o => string.IsNullOrWhiteSpace(o?.Images)).Count() > 0)
                    {
                        return "替换项不能为空";
                    }
                    // This count includes null slots, so the default list holding a single null
                    // fails, while a list [null, a] has a count of 2 and passes.
                    if (imageUrls.Count() <= 1)
                    {
                        return "替换项不能为空";
                    }
                }
                return result;
            }
        }
        public override string SerializeObject()
        {
            // Both collections are first serialized to JSON strings and stored as string values,
            // so JSON is nested inside JSON. DeserializeObject must therefore read them as strings
            // and parse them again.
            return base.SerializeObject(new { IsWebDetail = this.IsWebDetail, IsMobileDetail = this.IsMobileDetail, ReplaceImageUrls = JsonConvert.SerializeObject(ReplaceImageUrls), imageUrls = JsonConvert.SerializeObject(imageUrls) });
        }
        public override void DeserializeObject(string Data)
        {
            var jo = JObject.Parse(Data);
            this.IsWebDetail = jo.Value<bool>("IsWebDetail");
            this.IsMobileDetail = jo.Value<bool>("IsMobileDetail");
            var ReplaceImageUrls = jo.Value<string>("ReplaceImageUrls");
            // Parses the nested string written by SerializeObject back into a collection, which
            // replaces the whole instance and raises a change notification.
            this.ReplaceImageUrls = JsonConvert.DeserializeObject<ObservableCollection<images>>(ReplaceImageUrls);

            var imageUrls = jo.Value<string>("imageUrls");
            this.imageUrls = JsonConvert.DeserializeObject<ObservableCollection<DetailImageInfo>>(imageUrls);
        }
        public override string ToString()
        {
            return "替换指定图片";
        }
    }

    public class images : INotifyPropertyChanged
    {
        /// <summary>
        /// Keeps the event handler out of serialized data, so listeners are not carried along with
        /// the value.
        /// </summary>
        [field: NonSerializedAttribute()]
        private PropertyChangedEventHandler _propertyChanged;
        public event PropertyChangedEventHandler PropertyChanged
        {
            add { this._propertyChanged += value; }
            remove { this._propertyChanged -= value; }
        }

        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        private string _images;
        public string Images
        {
            get { return _images; }
            set
            {
                if (_images != value)
                {
                    _images = value;
                    OnPropertyChanged("Images");
                }
            }
        }
    }
}
