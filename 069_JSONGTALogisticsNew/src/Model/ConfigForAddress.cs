/*
 * Config item of the Address display type that carries no value of its own. It never reports a
 * validation error, ignores incoming properties and defers its output to the base ConfigTitle.
 */
using System.Collections.Generic;

namespace JSON.GTA.LogisticsNew.Model
{
    public class ConfigForAddress : ConfigTitle
    {
        public ConfigForAddress(string code, string title, bool isRequired)
            : base(code, title, isRequired) { }

        public override string this[string columnName]
        {
            get
            {
                return string.Empty;
            }
        }

        public override ConfigDisplayType InputType
        {
            get { return ConfigDisplayType.Address; }
        }

        public override string Error
        {
            get { return this.GetError(); }
        }

        /// <summary>
        /// Copies only the code, title and required flag, which is all this type holds.
        /// </summary>
        public override LogisticsChannelConfigBase Clone()
        {
            return new ConfigForAddress(this.Code, this.Title, this.IsRequired);
        }

        public override IEnumerable<LogisticsConfig> GetProperties()
        {
            return base.GetProperties();
        }

        public override void SetProperties(IEnumerable<LogisticsConfig> properties)
        {
        }
    }
}
