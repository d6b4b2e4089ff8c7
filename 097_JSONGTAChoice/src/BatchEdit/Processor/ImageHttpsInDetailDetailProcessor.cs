/*
 * Stores the options for an image URL edit in product details: the ImageHttpsInDetail settings and
 * whether the mobile and web descriptions are targeted. IDataErrorInfo requires at least one
 * target to be ticked. SerializeObject and DeserializeObject save and restore all three values
 * through JSON, and they must stay in step on key names.
 */
#region

using System.ComponentModel;
using JSON.GTA.Choice.Entity;
using JSON.GTA.Utilities;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

#endregion

namespace JSON.GTA.Choice.BatchEdit.Processor
{
    internal class ImageHttpsInDetailDetailProcessor:ProcessorConvert,IDataErrorInfo
    {
        private ImageHttpsInDetail _imageUrl = new ImageHttpsInDetail();

        /// <summary>
        /// Both targets default to true, so a fresh instance passes validation.
        /// </summary>
        private bool _isMobileDetail = true;

        private bool _IsWebDetail = true;

        public ImageHttpsInDetail imageUrl
        {
            get { return _imageUrl; }
            set
            {
                if (_imageUrl != value)
                {
                    _imageUrl = value;
                    OnPropertyChanged("imageUrl");
                }
            }
        }

        public bool IsMobileDetail
        {
            get { return _isMobileDetail; }
            set
            {
                if (_isMobileDetail != value)
                {
                    _isMobileDetail = value;
                    OnPropertyChanged("IsMobileDetail");
                }
            }
        }

        public bool IsWebDetail
        {
            get { return _IsWebDetail; }
            set
            {
                if (_IsWebDetail != value)
                {
                    _IsWebDetail = value;
                    OnPropertyChanged("IsWebDetail");
                }
            }
        }

        #region IDataErrorInfo成员

        public string Error
        {
            // Both indexer checks test the same condition. If neither box is ticked, the message
            // appears twice, separated by CRLF. When both checks pass, the result is the separator
            // alone, and Trim turns it into "".
            get { return string.Join("\r\n", this["IsMobileDetail"], this["IsWebDetail"]).Trim(); }
        }

        public string this[string columnName]
        {
            get
            {
                var strError = string.Empty;
                switch (columnName)
                {
                    case "IsMobileDetail":
                        // Either column reports the error when both flags are false. This lets the
                        // UI mark both checkboxes at once.
                        if (!IsMobileDetail && !IsWebDetail)
                            return "请勾选详情描述和手机描述";
                        break;
                    case "IsWebDetail":
                        if (!IsMobileDetail && !IsWebDetail)
                            return "请勾选详情描述和手机描述";
                        break;
                }
                return strError;
            }
        }

        #endregion

        #region Overrides of ProcessorConvert

        public override string SerializeObject()
        {
            // imageUrl is written as a JSON string nested inside the outer JSON, not as a
            // sub-object. DeserializeObject reads it back as a string and parses it a second time.
            return base.SerializeObject(new
                {
                    IsMobileDetail,
                    IsWebDetail,
                    imageUrl = JsonConvert.SerializeObject(imageUrl),
                });
        }

        public override void DeserializeObject(string Data)
        {
            JObject json;
            json = JObject.Parse(Data);
            IsMobileDetail = json.Value<bool>("IsMobileDetail");
            IsWebDetail = json.Value<bool>("IsWebDetail");
            var imageUrl = json.Value<string>("imageUrl");
            // The local variable named imageUrl hides the property, so the assignment needs
            // "this." to reach the property.
            this.imageUrl = JsonConvert.DeserializeObject<ImageHttpsInDetail>(imageUrl);
        }

        #endregion
    }
}
