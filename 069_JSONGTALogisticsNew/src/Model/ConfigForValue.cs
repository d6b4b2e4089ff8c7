/*
 * A config item's text value starts at its default and is validated through the indexer, which
 * Error reads for the "Value" column: a required item must not be blank, and an Int or Dec item
 * must parse as a decimal. Changing the value raises PropertyChanged and then ValueChanged.
 * SetProperties loads the value from the stored entry with the same Code. GetProperties writes it
 * back as one entry, or as nothing when the value is empty.
 */
using System.Collections.Generic;
using System.Linq;

namespace JSON.GTA.LogisticsNew.Model
{
    /// <summary>
    /// A text, number, choice, radio or link field; the value is kept as text and a choice field
    /// offers its options (code, title).
    /// </summary>
    public class ConfigForValue : ConfigTitle
    {
        private readonly ConfigDisplayType _inputType;

        public ConfigForValue(string code, string title, bool isRequired, ConfigDisplayType inputType, List<LogisticsConfig> options, string defaultValue)
            : base(code, title, isRequired)
        {
            _inputType = inputType;
            this.Children = options ?? new List<LogisticsConfig>();
            this.DefaultValue = defaultValue;
            // The value is set through the field, so construction raises no events.
            _value = defaultValue;
        }

        public string DefaultValue { get; private set; }

        public override ConfigDisplayType InputType
        {
            get { return _inputType; }
        }

        private string _value;
        public string Value
        {
            get { return _value; }
            set
            {
                // Assigning an equal value raises nothing, so reloading an unchanged setting stays
                // silent.
                if (_value != value)
                {
                    _value = value;
                    this.OnPropertyChanged("Value");
                    this.OnValueChanged(new ConfigChangedEventArgs(this));
                }
            }
        }

        public override string this[string columnName]
        {
            get
            {
                if (columnName == "Value")
                {
                    if (this.IsRequired && string.IsNullOrWhiteSpace(this.Value))
                        return "(" + Title + ")为必填，请输入值！";
                    decimal number;
                    // Both Int and Dec parse as decimal, so "12.5" passes for either kind and
                    // "abc" fails; blank values skip this check.
                    if (!string.IsNullOrWhiteSpace(this.Value) && (this.InputType == ConfigDisplayType.Int || this.InputType == ConfigDisplayType.Dec)
                        && !decimal.TryParse(this.Value, out number))
                        return "(" + Title + ")请输入数字！";
                }
                return string.Empty;
            }
        }

        public override string Error
        {
            get { return this.GetError(); }
        }

        public override LogisticsChannelConfigBase Clone()
        {
            // The clone shares the same options list and starts at the default, not at the current
            // value.
            return new ConfigForValue(this.Code, this.Title, this.IsRequired, _inputType, this.Children, this.DefaultValue);
        }

        public override IEnumerable<LogisticsConfig> GetProperties()
        {
            // An empty value falls back to ConfigTitle, which exports no entries.
            if (string.IsNullOrEmpty(this.Value))
                return base.GetProperties();
            return new[] { new LogisticsConfig { Code = this.Code, Title = this.Title, Value = this.Value } };
        }

        public override void SetProperties(IEnumerable<LogisticsConfig> properties)
        {
            // With a null list or no entry whose Code matches, the value resets to the default.
            var property = properties?.FirstOrDefault(p => p.Code == this.Code);
            this.Value = property != null ? property.Value : this.DefaultValue;
        }
    }
}
