/*
 * Holds the argument for removing chosen pictures from a detail: the list of pictures to remove,
 * plus ticks for the web and mobile details, both ticked by default. Setters raise a change notice
 * only when the value differs. IDataErrorInfo checks the fields for the editor, and
 * SerializeObject and DeserializeObject save and restore the same three fields.
 */
using JSON.GTA.BatchEditBase;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;

namespace JSON.GTA.Choice.BatchEdit.Processor
{
    class DetailImageInfoImageInDetailProcessor : ProcessorConvert, IDataErrorInfo
    {
        public ObservableCollection<DetailImageInfo> imageUrls { get { return _imageUrls; } set { if (this._imageUrls != value) { this._imageUrls = value; OnPropertyChanged("imageUrls"); } } }
        ObservableCollection<DetailImageInfo> _imageUrls = new ObservableCollection<DetailImageInfo>();

        public bool IsMobileDetail { get { return _isMobileDetail; } set { if (_isMobileDetail != value) { _isMobileDetail = value;
                    OnPropertyChanged("IsMobileDetail");
                } } }
        bool _isMobileDetail = true;
        public bool IsWebDetail { get { return _IsWebDetail; } set { if (_IsWebDetail != value) { _IsWebDetail = value; OnPropertyChanged("IsWebDetail"); } } }

        bool _IsWebDetail = true;

        #region 校验
        public string Error
        {
            // Joins the messages of all three fields with line breaks, empty messages included.
            get { return string.Join("\r\n", new[] { this["IsMobileDetail"], this["IsWebDetail"], this["imageUrls"], }); }
        }

        public string this[string columnName]
        {
            get
            {
                var msg = string.Empty;
                switch (columnName)
                {
                    case "IsMobileDetail":
                        // Both tick fields report the same message whenever neither is ticked, so
                        // both show an error until one of them is ticked.
                        if (!IsMobileDetail && !IsWebDetail)
                        {
                            return "请勾选详情描述和手机描述";
                        }
                        break;
                    case "IsWebDetail":
                        if (!IsMobileDetail && !IsWebDetail)
                        {
                            return "请勾选详情描述和手机描述";
                        }
                        break;
                    case "imageUrls":
                        // A picture list that fails the check is reported. Columns not named here
                        // yield the empty string, which means no error.
                        if (!imageUrls.IsEmptyAndGreaterThanZero())
                        {
                            return "需选择移除的图片";
                        }
                        break;
                }
                return msg;
            }
        }
        #endregion

        public override string SerializeObject()
        {
            // The picture list is first turned into its own JSON string and stored as a string
            // value inside the outer object. That is why DeserializeObject reads it with
            // Value<string> and parses it a second time.
            return base.SerializeObject(new { imageUrls = JsonConvert.SerializeObject(imageUrls), IsMobileDetail, IsWebDetail });
        }

        public override void DeserializeObject(string Data)
        {
            var jobj = JObject.Parse(Data);
            IsMobileDetail = jobj.Value<bool>("IsMobileDetail");
            IsWebDetail = jobj.Value<bool>("IsWebDetail");
            var imageUrlstxt = jobj.Value<string>("imageUrls");
            // Values are assigned through the setters, so restoring raises a change notice for
            // each field that differs.
            imageUrls = JsonConvert.DeserializeObject<ObservableCollection<DetailImageInfo>>(imageUrlstxt);
        }

        public override string ToString()
        {
            return "移除指定的图片";
        }
    }
}
