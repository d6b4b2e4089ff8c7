using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;

namespace JSON.GTA.BLL
{
    /// <summary>
    /// The member's common variant properties (a name and its values, such as Color: Red, Blue) that the variant editors
    /// fill options from; kept in the program's settings.
    /// </summary>
    public class CommonPropertyBLL
    {
        private const string SettingKey = "CommonProperties";

        /// <summary>
        /// Each property's name and values, in the order they were saved.
        /// </summary>
        public Dictionary<string, string[]> GetAll()
        {
            var json = SettingBLL.CreateInstance().GetSetting(SettingKey);
            return string.IsNullOrEmpty(json) ? new Dictionary<string, string[]>() : JsonConvert.DeserializeObject<Dictionary<string, string[]>>(json);
        }

        /// <summary>
        /// Saves the property with its distinct, non-blank values (a property of the same name, in any case, is replaced).
        /// </summary>
        public void Save(string name, IEnumerable<string> values)
        {
            if (string.IsNullOrWhiteSpace(name))
                throw new ArgumentException("属性名称不能为空");
            var all = GetAll();
            var old = all.Keys.FirstOrDefault(k => string.Equals(k, name.Trim(), StringComparison.OrdinalIgnoreCase));
            if (old != null)
                all.Remove(old);
            all[name.Trim()] = values.Select(v => v.Trim()).Where(v => v.Length > 0).Distinct(StringComparer.OrdinalIgnoreCase).ToArray();
            SettingBLL.CreateInstance().SaveSetting(SettingKey, JsonConvert.SerializeObject(all));
        }

        public void Delete(string name)
        {
            var all = GetAll();
            if (all.Remove(name))
                SettingBLL.CreateInstance().SaveSetting(SettingKey, JsonConvert.SerializeObject(all));
        }
    }
}
