/*
 * Extension helpers shared across the ERP code: rounding, nullable defaults, string truncation,
 * Json.NET serialization with optional null skipping and error-swallowing parsing, enum and time
 * conversions, dictionary merging and parameter filling, paging-model conversion by JSON round
 * trip, and a readable duration string. The methods are independent except in two places: Convert
 * relies on ToJsonString and ToJsonModel, and TimeSpanToString relies on the If helper to drop
 * empty units.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace JSON.GTA.ERP.Common
{
    public static class DataExtentions
    {
        /// <summary>
        /// ToJsonString uses these settings when ignoreNull is true, so properties holding null are
        /// left out of the output instead of being written as null.
        /// </summary>
        private static readonly JsonSerializerSettings settings = new JsonSerializerSettings { NullValueHandling = NullValueHandling.Ignore };
        /// <summary>
        /// Math.Round's default midpoint rule rounds halves to the even digit: 2.345m becomes 2.34
        /// and 2.355m becomes 2.36.
        /// </summary>
        public static decimal ToAccurate(this decimal val, int decimals = 2)
        {
            return Math.Round(val, decimals);
        }

        public static double ToAccurate(this double val, int decimals = 2)
        {
            return Math.Round(val, decimals);
        }

        /// <summary>
        /// A null input yields 0.
        /// </summary>
        public static decimal ToValue(this decimal? val)
        {
            return val.GetValueOrDefault();
        }

        /// <summary>
        /// Null, blank and shorter strings come back unchanged; otherwise only the first length
        /// characters are kept, so "ABCDEFGH" becomes "ABCDEF".
        /// </summary>
        public static string ToCut(this string str, int length = 6)
        {
            if (string.IsNullOrWhiteSpace(str) || str.Length < length) return str;
            return str.Substring(0, length);
        }
        public static string ToJsonString<T>(this T obj, bool ignoreNull = false)
        {
            if (!ignoreNull)
                return JsonConvert.SerializeObject(obj);
            else
                return JsonConvert.SerializeObject(obj, settings);
        }

        /// <summary>
        /// Null or empty text gives default(T), but malformed JSON still throws; TryToJsonModel
        /// below returns default(T) on any parse failure instead.
        /// </summary>
        public static T ToJsonModel<T>(this string json)
        {
            if (string.IsNullOrEmpty(json))
            {
                return default(T);
            }
            else
            {
                return JsonConvert.DeserializeObject<T>(json);
            }
        }

        public static T TryToJsonModel<T>(this string json)
        {
            if (string.IsNullOrEmpty(json))
            {
                return default(T);
            }
            else
            {
                try
                {
                    return JsonConvert.DeserializeObject<T>(json);
                }
                catch
                {
                    return default(T);
                }
            }
        }

        /// <summary>
        /// When parsing fails, name keeps default(T), the enum's zero value, so bad input returns
        /// that value without any error.
        /// </summary>
        public static T ToEnum<T>(this string str) where T : struct
        {
            T name;
            System.Enum.TryParse(str, out name);
            return name;
        }

        /// <summary>
        /// 转美国洛杉矶时间时间 PST
        /// </summary>
        /// <param name="time"></param>
        /// <returns></returns>
        public static DateTime ToPacificStandardTime(this DateTime time)
        {
            // Uses a system time-zone id, so daylight saving follows the host's zone data; the
            // source is treated as UTC or local according to its Kind.
            return TimeZoneInfo.ConvertTimeBySystemTimeZoneId(time, "Pacific Standard Time");
        }

        /// <summary>
        /// 转unix时间戳（ms 毫秒）
        /// </summary>
        /// <param name="time"></param>
        /// <returns></returns>
        public static long ToUnix(this DateTime time)
        {
            DateTime startTime = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
            // time is converted to UTC first; a time that is not Utc-kind is taken as local.
            // Fractional milliseconds round up.
            return (long)Math.Ceiling((time.ToUniversalTime() - startTime).TotalMilliseconds);
        }

        /// <summary>
        /// Builds a new dictionary, and the caller's first is not altered. Entries are matched by
        /// key alone, and Union enumerates first before second, so a key present in both keeps
        /// first's value.
        /// </summary>
        public static Dictionary<TKey, TValue> UnionDistinctKey<TKey, TValue>(this Dictionary<TKey, TValue> first, Dictionary<TKey, TValue> second)
        {
            var comparer = WhereEqualityComparer.Comparer<KeyValuePair<TKey, TValue>>((a, b) =>
            {
                return Object.Equals(a.Key, b.Key);
            });

            first = first.Union(second, comparer).ToDictionary(k => k.Key, v => v.Value);

            return first;
        }

        public static DateTime ToDateTime(this long time)
        {
            // Milliseconds since 1970 UTC, in local time, as 015 reads them.
            return JSON.GTA.ConvertExt.ToDateTime(time);
        }

        /// <summary>
        /// 把非空的参数设置到Dictionary对象
        /// </summary>
        /// <param name="param"></param>
        /// <param name="key"></param>
        /// <param name="values"></param>
        public static void SetNotNullDictionary<TKey, TValue>(this Dictionary<TKey, object> param, TKey key, TValue[] values)
        {
            // Null or empty input leaves the dictionary untouched, so the key stays absent.
            // Otherwise duplicates are dropped, e.g. [3, 3, 5] stores [3, 5], and any earlier
            // value under the key is replaced.
            if (values == null || values.Length == 0) return;
            param[key] = values.ToList().Distinct().ToArray();
        }

        public static void SetNotNullDictionary<TKey, TValue>(this Dictionary<TKey, object> param, TKey key, List<TValue> values)
        {
            if (values == null || values.Count == 0) return;
            param[key] = values.Distinct().ToArray();
        }

        /// <summary>
        /// Whitespace-only strings count as empty and are not stored.
        /// </summary>
        public static void SetNotNullDictionary(this Dictionary<string, object> param, string key, string value)
        {
            if (!string.IsNullOrWhiteSpace(value))
                param[key] = value;
        }

        public static void SetNotNullDictionary<T>(this Dictionary<string, object> param, string key, T? value) where T : struct
        {
            if (value != null)
                param[key] = value.Value;
        }

        /// <summary>
        /// Unlike ToJsonModel, this has no empty-input guard; the text goes straight to Json.NET.
        /// </summary>
        public static T DeserializeObject<T>(this string json)
        {
            return JsonConvert.DeserializeObject<T>(json);
        }

        public static string SerializeObject<T>(this T entity)
        {
            // A null entity yields an empty string rather than the text null that Json.NET would
            // write.
            if (entity == null) return string.Empty;
            return JsonConvert.SerializeObject(entity);
        }
        /// <summary>
        /// Paging fields are copied as they are, and each row is serialized and parsed back as
        /// TResponse, so properties carry over by JSON name and unmatched ones stay at their
        /// defaults. A null pageList gives an empty model, and null Rows leaves Rows as the new
        /// model sets it.
        /// </summary>
        public static   JSON.GTA.ERP.Entity.PageListModel<TResponse> Convert<TResponse,TRequest>(this JSON.GTA.ERP.Entity.PageListModel<TRequest> pageList)
        {
            JSON.GTA.ERP.Entity.PageListModel<TResponse> result=new Entity.PageListModel<TResponse>();
            if(pageList!=null)
            {
                result.PageIndex = pageList.PageIndex;
                result.PageSize = pageList.PageSize;
                result.Total=pageList.Total;
                if(pageList.Rows!=null)
                {
                    result.Rows = new List<TResponse>();
                    foreach(var row in pageList.Rows)
                    {
                        result.Rows.Add(row.ToJsonString().ToJsonModel<TResponse>());
                    }
                }
            }
            return result;
        }
        /// <summary>
        /// 时间段转换时间文本
        /// </summary>
        /// <param name="timeSpan"></param>
        /// <returns></returns>
        public static string TimeSpanToString(this TimeSpan timeSpan)
        {
            // Each nonzero unit is appended in order and zero units are skipped; milliseconds get
            // a leading "余" only when something was written before them. Example: 1 h 0 min 5 s
            // 200 ms gives 1小时5秒余200毫秒. A zero span, or a negative one whose parts are all
            // negative, gives "0".
            StringBuilder sb = new StringBuilder();
            sb.Append(string.Format("{0}天", timeSpan.Days).If(timeSpan.Days > 0));
            sb.Append(string.Format("{0}小时", timeSpan.Hours).If(timeSpan.Hours > 0));
            sb.Append(string.Format("{0}分钟", timeSpan.Minutes).If(timeSpan.Minutes > 0));
            sb.Append(string.Format("{0}秒", timeSpan.Seconds).If(timeSpan.Seconds > 0));
            sb.Append(string.Format("{0}{1}毫秒",("余").If(sb.Length>0),timeSpan.Milliseconds).If(timeSpan.Milliseconds > 0));
            if (sb.Length == 0)
                sb.Append("0");
            return sb.ToString();
        }


        /// <summary>
        /// Enum.GetName returns null when the value matches no named member, such as a combination
        /// of flags.
        /// </summary>
        public static string GetEnumName<T>(this T value) where T : System.Enum
        {
            return System.Enum.GetName(typeof(T), value);
        }

    }
}
