/*
 * Holds the video link picked for a batch replace, along with the distinct non-blank video links
 * collected from the products given to the constructor. ItemTypes offers that list to a bound view
 * and ItemType records the choice from it. VideoUrl and ThumbnailUrl raise change notifications
 * through OnPropertyChanged. Validation through IDataErrorInfo checks VideoUrl and nothing else.
 * The list sits in a static field, so all instances share one list and the most recent constructor
 * call decides what it holds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JSON.GTA.Lazada.Entity;
using JSON.GTA.Entity;
using JSON.GTA.Lazada.BatchEdit.Model;
using JSON.GTA.BatchEditBase;
using JSON.GTA.Lazada.BatchEdit;

namespace JSON.GTA.Lazada.BatchEdit.Processor
{
    class FindProductVideo:System.ComponentModel.INotifyPropertyChanged,System.ComponentModel.IDataErrorInfo
    {
        string itemType;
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
        /// Static, so it is shared by every instance, and both the ItemTypes getter and setter go
        /// through this field.
        /// </summary>
        public static List<string> itemTypes = new List<string>();
        public List<string> ItemTypes
        {
            get
            {
                return itemTypes;
            }
            set
            {
                if (itemTypes != value)
                {
                    itemTypes = value;
                }
            }
        }
        public OnlineShop CurrentShop { get; private set; }
        public FindProductVideo(OnlineShop currentShop, LazadaProductSimply[] products)
        {
            if (currentShop == null) throw new ArgumentNullException("currentShop");

            CurrentShop = currentShop;
            // Blank and whitespace links are dropped and duplicates collapse under ordinary string
            // equality, so links "a", "a", " " and "b" give ["a", "b"]. products must not be null,
            // because Where is called on it directly.
            itemTypes = products.Where(e => !string.IsNullOrWhiteSpace(e.VideoUrl)).Select(e => e.VideoUrl).Distinct().ToList();
        }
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
                // A null value is ignored, so once a thumbnail has been set this setter cannot
                // clear it back to null.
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
            // Mirrors the VideoUrl check, so Error is empty exactly when VideoUrl is non-empty.
            get { return this["VideoUrl"]; }
        }

        public string this[string columnName]
        {
            get
            {
                // Uses IsNullOrEmpty, so a link made only of whitespace passes this check.
                if (columnName == "VideoUrl" && string.IsNullOrEmpty(this.VideoUrl))
                {
                    return "请输入内容";
                }
                return string.Empty;
            }
        }
        #endregion

        public override string ToString()
        {
            return string.Format("替换的内容：“{0}”", this.VideoUrl);
        }
    }
}
