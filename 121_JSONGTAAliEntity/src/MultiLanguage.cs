using System.Collections.Generic;
using Newtonsoft.Json;

namespace JSON.GTA.Ali.Entity
{
    /// <summary>
    /// A category's names by language, kept as JSON text in one column.
    /// </summary>
    public static class MultiLanguage
    {
        public static Dictionary<string, string> ConvertStringToDic(string text)
        {
            if (string.IsNullOrWhiteSpace(text))
                return new Dictionary<string, string>();
            return JsonConvert.DeserializeObject<Dictionary<string, string>>(text);
        }

        public static string ConvertDicToString(Dictionary<string, string> names)
        {
            return JsonConvert.SerializeObject(names ?? new Dictionary<string, string>());
        }
    }
}
