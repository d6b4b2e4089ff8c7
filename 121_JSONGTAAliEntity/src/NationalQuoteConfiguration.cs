/*
 * Reads and writes a product's prices by country. Create builds the configuration from JSON text
 * or a parsed object, GetQuoteCountry lists the countries, and ToJsonString writes the form sent
 * on. The data is a list of string maps, one per country.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;

namespace JSON.GTA.Ali.Entity
{
    /// <summary>
    /// A product's prices by country.
    /// </summary>
    public class NationalQuoteConfiguration
    {
        public static NationalQuoteConfiguration Create(string json, object product)
        {
            // Blank text gives no rows and leaves the type at its default, without parsing. Other
            // text must be a JSON object, or JObject.Parse throws.
            return string.IsNullOrWhiteSpace(json) ? new NationalQuoteConfiguration { ConfigurationData = new List<Dictionary<string, string>>() } : Create(Newtonsoft.Json.Linq.JObject.Parse(json), product);
        }

        public static NationalQuoteConfiguration Create(Newtonsoft.Json.Linq.JObject jo, object product)
        {
            // A missing or empty configurationType becomes percentage. Otherwise the name is
            // matched ignoring case, so "PERCENTAGE" gives percentage, and an unknown name makes
            // Enum.Parse throw.
            var type = jo.Value<string>("configurationType");
            // configurationData may be absent or null, giving no rows; a string holding JSON,
            // parsed a second time; or an array, converted directly.
            var data = jo["configurationData"];
            return new NationalQuoteConfiguration
            {
                ConfigurationType = string.IsNullOrEmpty(type) ? NationalQuoteConfigurationType.percentage : (NationalQuoteConfigurationType)Enum.Parse(typeof(NationalQuoteConfigurationType), type, true),
                ConfigurationData = data == null || data.Type == Newtonsoft.Json.Linq.JTokenType.Null ? new List<Dictionary<string, string>>()
                    : data.Type == Newtonsoft.Json.Linq.JTokenType.String ? JsonConvert.DeserializeObject<List<Dictionary<string, string>>>(data.ToString())
                    : data.ToObject<List<Dictionary<string, string>>>()
            };
        }

        /// <summary>
        /// The countries quoted, joined by commas.
        /// </summary>
        public static string GetQuoteCountry(string json)
        {
            // Rows without shiptoCountry are left out: rows {shiptoCountry:US}, {percentage:5},
            // {shiptoCountry:FR} give "US,FR", and blank json gives an empty string.
            var config = Create(json, null);
            return string.Join(",", config.ConfigurationData.Select(d => { string c; d.TryGetValue("shiptoCountry", out c); return c; }).Where(c => c != null));
        }

        /// <summary>
        /// The configuration as the platform takes it; the chosen way of quoting goes with it.
        /// </summary>
        public string ToJsonString(NationalQuoteType selectType)
        {
            // The data is serialised to a string inside the outer JSON, the string form Create
            // accepts back, and selectType is written as its number.
            return JsonConvert.SerializeObject(new { configurationType = ConfigurationType.ToString(), configurationData = JsonConvert.SerializeObject(ConfigurationData), selectType = (int)selectType });
        }

        public NationalQuoteConfigurationType ConfigurationType { get; set; }

        public List<Dictionary<string, string>> ConfigurationData { get; set; }
    }
}
