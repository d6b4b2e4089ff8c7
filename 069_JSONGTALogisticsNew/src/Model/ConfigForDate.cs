/*
 * Date-valued config item that stores an optional DateTime and checks it when IsRequired is set.
 * It converts to and from LogisticsConfig entries keyed by Code. Changing the value raises
 * PropertyChanged and then a value-changed event that carries this item.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace JSON.GTA.LogisticsNew.Model
{
    public class ConfigForDate : ConfigTitle
    {
        public ConfigForDate(string code, string title, bool isRequired)
            : base(code, title, isRequired) { }

        /// <summary>
        /// The clone starts with no Value, because only the code, title and required flag are
        /// copied.
        /// </summary>
        public override LogisticsChannelConfigBase Clone()
        {
            return new ConfigForDate(this.Code, this.Title, this.IsRequired);
        }

        public override string this[string columnName]
        {
            get
            {
                switch (columnName)
                {
                    // Only Value is validated: a required item with no date yields a message
                    // naming Title, and an optional item is always valid.
                    case "Value":
                        if (this.IsRequired)
                            if (!this.Value.HasValue)
                                return "(" + Title + ")为必填，请输入值！";
                        break;
                    default:
                        break;
                }
                return string.Empty;
            }
        }

        public override ConfigDisplayType InputType
        {
            get { return ConfigDisplayType.Date; }
        }

        DateTime? _value;
        public DateTime? Value
        {
            get { return _value; }
            set
            {
                // PropertyChanged fires before the value-changed event, and neither fires when the
                // same date, or null over null, is assigned.
                if (_value != value)
                {
                    _value = value;
                    this.OnPropertyChanged("Value");
                    this.OnValueChanged(new ConfigChangedEventArgs(this));
                }
            }
        }

        public override string Error
        {
            get { return this.GetError(); }
        }

        public override IEnumerable<LogisticsConfig> GetProperties()
        {
            // With no date, the base output is returned in place of a dated entry. Otherwise one
            // entry is built, with the date formatted as year-month-day and 24-hour time.
            if (!this.Value.HasValue)
                return base.GetProperties();

            return new LogisticsConfig[1] { new LogisticsConfig() { Code = this.Code, Title = this.Title, 
            Value = this.Value.HasValue ? Convert.ToDateTime(Value).ToString("yyyy-MM-dd HH:mm:ss") : null  } };
        }

        public override void SetProperties(IEnumerable<LogisticsConfig> properties)
        {
            // Clearing first means a missing entry, or one with an empty Value, leaves the item
            // unset rather than keeping an old date. Only the first entry with a matching Code is
            // used.
            this.Value = null;
            if (properties != null)
            {
                var property = properties.FirstOrDefault(p => p.Code == this.Code);
                if (property != null)
                {
                    string v = property.Value;
                    if (!string.IsNullOrEmpty(v))
                        this.Value = v.ToDateTime();
                }
            }
        }

    }
}
