// Stand-in for the Qimen cloud gateway SDK's request base. A request names its API after its
// response type (AliexpressCategoryTreeListResponse -> aliexpress.category.tree.list) and hands its
// own properties on as gateway parameters, snake_case, lists joined by commas, objects as JSON.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Newtonsoft.Json;

namespace QimenCloud.Api
{
    public abstract class QimenCloudRequest<T> where T : QimenCloudResponse
    {
        /// <summary>
        /// The shop the gateway routes the call to.
        /// </summary>
        public string Id { get; set; }

        public string GetApiName()
        {
            var name = Regex.Replace(typeof(T).Name, "Response$", "");
            return string.Join(".", Regex.Matches(name, "[A-Z][a-z0-9]*").Cast<Match>().Select(m => m.Value.ToLowerInvariant()));
        }

        public IDictionary<string, string> GetParameters()
        {
            var result = new SortedDictionary<string, string>();
            foreach (var property in GetType().GetProperties())
            {
                var value = property.GetValue(this);
                if (value == null || property.Name == nameof(Id))
                {
                    continue;
                }
                result[SnakeCase.Of(property.Name.TrimEnd('_'))] = ToText(value);
            }
            return result;
        }

        private static string ToText(object value)
        {
            switch (value)
            {
                case string text:
                    return text;
                case bool flag:
                    return flag ? "true" : "false";
                case IEnumerable items when value.GetType().IsArray:
                    return string.Join(",", items.Cast<object>());
                case System.IConvertible convertible:
                    return convertible.ToString(System.Globalization.CultureInfo.InvariantCulture);
                default:
                    return JsonConvert.SerializeObject(value, SnakeCase.Settings);
            }
        }
    }
}
