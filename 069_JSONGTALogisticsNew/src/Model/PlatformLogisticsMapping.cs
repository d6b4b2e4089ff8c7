/*
 * Holds the user's choice of a delivery logistics way for one shop platform, as a bindable object
 * with change notification and IDataErrorInfo validation. Choosing SelectAliLogistics drives the
 * rest: it copies the way's SeqId into LogisticsId and, for ways that use a tracking website,
 * fills Other and LogisticsCarrier and sets a prompt in OtherToolTip. ShopType, LogisticsId, Other
 * and LogisticsCarrier are left for JSON, while the option lists, the selection and the tooltip
 * carry JsonIgnore.
 */
using JSON.GTA.API.Contract;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace JSON.GTA.LogisticsNew.Model
{
    public class PlatformLogisticsMapping : INotifyPropertyChanged, IDataErrorInfo
    {
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;
        protected virtual void OnPropertyChanged(string propertyName)
        {
            // Copying the delegate to a local first means a handler removed between the null check
            // and the call cannot cause a NullReferenceException.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        public ShopType ShopType { get; set; }
        [JsonIgnore]
        public List<MemberAliLogisticsWay> MemberAliLogistics { get; set; }
        [JsonIgnore]
        public List<JSON.GTA.Entity.AliWarehouse.LogisticsCarrierModel> LogisticsCarriers { get; set; }


        private MemberAliLogisticsWay _selectAliLogistics;
        [JsonIgnore]
        public MemberAliLogisticsWay SelectAliLogistics
        {
            set 
            {
                // The guard stops a reassignment of the same way from re-raising the event and
                // from overwriting an Other or LogisticsCarrier the user has since edited.
                if (this._selectAliLogistics != value)
                {
                    this._selectAliLogistics = value;
                    OnPropertyChanged("SelectAliLogistics");
                    // A null selection only clears the tooltip; LogisticsId, Other and
                    // LogisticsCarrier keep the values taken from the previous way.
                    if (value == null)
                    {
                        this.OtherToolTip = null;
                        return;
                    }
                    // LogisticsId is a plain auto-property, so this update raises no
                    // PropertyChanged of its own.
                    this.LogisticsId = value.SeqId;
                    // A tracking-website way overwrites Other and LogisticsCarrier with its own
                    // URL and carrier; for any other way those two are left untouched and only the
                    // prompt is removed.
                    if (value.IsTrackingWebsite)
                    {
                        this.Other = value.TrackingWebSite;
                        this.LogisticsCarrier = value.LogisticsCarrier;
                        this.OtherToolTip = "请填写追踪网址";
                    }
                    else
                    {
                        this.OtherToolTip = null;
                    }
                }
            }
            get { return _selectAliLogistics; }
        }

        public int LogisticsId { get; set; }

        private string _other;
        public string Other
        {
            set { 
                if (this._other != value)
                {
                    this._other = value;
                    OnPropertyChanged("Other");
                }
            }
            get { return _other; }
        }

        private string _otherToolTip;
        [JsonIgnore]
        public string OtherToolTip
        {
            set
            {
                if (_otherToolTip != value)
                {
                    _otherToolTip = value;
                    OnPropertyChanged("OtherToolTip");
                }
            }
            get { return _otherToolTip; }
        }

        private string _logisticsCarrier;
        public string LogisticsCarrier
        {
            set
            {
                if (_logisticsCarrier != value)
                {
                    _logisticsCarrier = value;
                    OnPropertyChanged("LogisticsCarrier");
                }
            }
            get { return _logisticsCarrier; }
        }

        public string Error
        {
            get { return ((IDataErrorInfo)this).GetError(); }
        }

        public string this[string columnName]
        {
            get
            {
                // Only the SelectAliLogistics column is checked, failing while no way is chosen,
                // with the platform named through ShopType's display name; every other column
                // returns string.Empty, meaning no error.
                if (columnName == "SelectAliLogistics" && this.SelectAliLogistics == null)
                {
                    return "请选择对应" + this.ShopType.GetDisplayName() + "平台的发货物流方式！";
                }
                return string.Empty;
            }
        }
    }
}
