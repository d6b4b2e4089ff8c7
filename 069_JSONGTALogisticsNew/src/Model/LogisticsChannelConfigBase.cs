using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace JSON.GTA.LogisticsNew.Model
{
    /// <summary>
    /// One stored config value (code, title, text value): the form channels, accounts and orders keep
    /// their settings in as JSON arrays.
    /// </summary>
    public class LogisticsConfig
    {
        public string Code { get; set; }

        public string Title { get; set; }

        public string Value { get; set; }
    }

    /// <summary>
    /// One editable config item of a channel, an account or an order; it reads its value from and
    /// writes it to a list of LogisticsConfig.
    /// </summary>
    public abstract class LogisticsChannelConfigBase : INotifyPropertyChanged, IDataErrorInfo
    {
        protected LogisticsChannelConfigBase(string code, string title, bool isRequired)
        {
            this.Code = code;
            this.Title = title;
            this.IsRequired = isRequired;
        }

        public string Code { get; private set; }

        public string Title { get; private set; }

        public bool IsRequired { get; private set; }

        /// <summary>The choices of a choice field (code and title).</summary>
        public List<LogisticsConfig> Children { get; set; }

        public abstract ConfigDisplayType InputType { get; }

        public abstract string this[string columnName] { get; }

        public abstract string Error { get; }

        public abstract LogisticsChannelConfigBase Clone();

        public abstract IEnumerable<LogisticsConfig> GetProperties();

        public abstract void SetProperties(IEnumerable<LogisticsConfig> properties);

        public event PropertyChangedEventHandler PropertyChanged;

        public event EventHandler<ConfigChangedEventArgs> ValueChanged;

        protected void OnPropertyChanged(string propertyName)
        {
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        protected void OnValueChanged(ConfigChangedEventArgs e)
        {
            this.ValueChanged?.Invoke(this, e);
        }

        /// <summary>The item's error on its value, empty when valid.</summary>
        protected string GetError()
        {
            return this["Value"];
        }
    }

    /// <summary>
    /// A config item that shows its title; with no value of its own it exports nothing.
    /// </summary>
    public abstract class ConfigTitle : LogisticsChannelConfigBase
    {
        protected ConfigTitle(string code, string title, bool isRequired)
            : base(code, title, isRequired) { }

        public override IEnumerable<LogisticsConfig> GetProperties()
        {
            return new LogisticsConfig[0];
        }
    }
}
