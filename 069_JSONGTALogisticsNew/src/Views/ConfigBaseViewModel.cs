/*
 * Holds the logistics channel configurations and a read-only set of logistics configs for binding,
 * and raises PropertyChanged when either property is given a new reference. The constructor wraps
 * the single config it receives into a one-element Configs list. Notification depends only on
 * reference inequality, so adding to or removing from the existing list in place raises nothing.
 */
using JSON.GTA.API.Contract;
using JSON.GTA.API.Contract.Entity;
using JSON.GTA.BLL;
using JSON.GTA.Caching;
using JSON.GTA.ControlLibrary;
using JSON.GTA.LogisticsNew.Model;
using Microsoft.Win32;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using Garnevex.Logistics.Sdk;
using LogisticsConfig = JSON.GTA.LogisticsNew.Model.LogisticsConfig;
using Garnevex.Logistics.Sdk.Common;
using Garnevex.Logistics.Sdk.Enums;
using System.Collections.ObjectModel;
using JSON.GTA.LogisticsNew.ViewModel;

namespace JSON.GTA.LogisticsNew.Views
{
    public class ConfigBaseViewModel : System.ComponentModel.INotifyPropertyChanged
    {
        private List<LogisticsChannelConfigBase> _configs;
        public List<LogisticsChannelConfigBase> Configs
        {
            get { return _configs; }
            set
            {
                // Reference comparison: assigning the same list again raises no notification.
                if (_configs != value)
                {
                    _configs = value;
                    OnPropertyChanged("Configs");
                }
            }
        }

        /// <summary>
        /// The event's backing delegate lives in this field so the add and remove accessors below
        /// can combine handlers into it, and it is excluded from serialization.
        /// </summary>
        [field: NonSerialized]
        private PropertyChangedEventHandler _propertyChanged;
        public event PropertyChangedEventHandler PropertyChanged
        {
            add { _propertyChanged += value; }
            remove { _propertyChanged -= value; }
        }

        /// <summary>
        /// The property name is passed as a plain string and must match the property exactly, or
        /// bindings will not refresh; with no subscribers nothing is raised.
        /// </summary>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        private ReadOnlyCollection<LogisticsConfig> _logisticsConfigs;
        public ReadOnlyCollection<LogisticsConfig> LogisticsConfigs
        {
            get { return _logisticsConfigs; }
            set
            {
                if (_logisticsConfigs != value)
                {
                    _logisticsConfigs = value;
                    OnPropertyChanged("LogisticsConfigs");
                }
            }
        }

        public ConfigBaseViewModel(LogisticsChannelConfigBase logisticsConfig)
        {
            // The single config goes into a fresh list that is copied into a second new list, so
            // Configs never shares an instance with the caller.
            this.Configs = new List<LogisticsChannelConfigBase>(new List<LogisticsChannelConfigBase>(){ logisticsConfig});
        }
    }
}
