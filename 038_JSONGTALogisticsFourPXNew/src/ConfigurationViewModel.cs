/*
 * Loads the client settings once at construction by passing Helper.GetSettingClient's string to
 * ConfigurationData.JsonConvertData, and exposes them as a bindable property. save turns a
 * ConfigurationData back into JSON and returns whatever Helper.SaveSettingClient reports.
 */
using System;
using System.ComponentModel;
using System.Windows;
namespace JSON.GTA.Logistics.FourPXNew
{
    class ConfigurationViewModel : INotifyPropertyChanged
    {
        ConfigurationData _configurationData = null;
        public ConfigurationViewModel()
        {
            _ConfigurationData = ConfigurationData.JsonConvertData(Helper.GetSettingClient());         
        }
        #region method
        /// <summary>
        /// The parameter has the same name as the field, so the object passed in is the one saved,
        /// not necessarily the one held here.
        /// </summary>
        public Boolean save(ConfigurationData _configurationData)
        {
            return Helper.SaveSettingClient(ConfigurationData.ToJsonString(_configurationData));
        }
        #endregion
        #region 属性
        public ConfigurationData _ConfigurationData
        {
            get
            {
                return this._configurationData;
            }
            set
            {
                // Assigning a value that is not different under != raises no change notification.
                if (this._configurationData != value)
                {
                    this._configurationData = value;
                    OnPropertyChanged("_ConfigurationData");
                }
            }
        }
        #endregion
        #region INotifyPropertyChanged
        [NonSerialized]
        private PropertyChangedEventHandler _propertyChanged;
        public event PropertyChangedEventHandler PropertyChanged
        {
            add { this._propertyChanged += value; }
            remove { this._propertyChanged -= value; }
        }

        protected virtual void OnPropertyChanged(string propertyName)
        {
            // With no subscribers the delegate is null, so calling it without this check would
            // throw.
            if (this._propertyChanged != null)
            {
                this._propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion
    }
}
