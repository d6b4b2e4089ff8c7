/*
 * Small extension helpers used across the program: subset checks on sequences, JSON conversion
 * through Newtonsoft.Json, string splitting, MD5 hex hashing, escaping of '<', colour parsing, and
 * conversion to read-only or observable collections. Several helpers return null, default or their
 * input for null or empty values instead of throwing, and ToJoin, both IsAssignment overloads and
 * AddRange rely on IsEmptyAndGreaterThanZero to decide what counts as empty.
 */
using Newtonsoft.Json;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace JSON.GTA
{
    /// <summary>
    /// Linq扩展
    /// </summary>
    public static class LinqExtension
    {
        /// <summary>
        /// Distinct By X
        /// </summary>
        /// <typeparam name="TSource"></typeparam>
        /// <typeparam name="TKey"></typeparam>
        /// <param name="source"></param>
        /// <param name="keySelector"></param>
        /// <returns></returns>
        public static IEnumerable<TSource> DistinctBy<TSource, TKey>(this IEnumerable<TSource> source, Func<TSource, TKey> keySelector)
        {
            // Keeps the first element for each key, in source order, and yields lazily;
            // HashSet.Add returns false for a key already seen, so for keys a, b, a the output is
            // the first two elements.
            HashSet<TKey> seenKeys = new HashSet<TKey>();
            foreach (TSource element in source)
            {
                if (seenKeys.Add(keySelector(element)))
                {
                    yield return element;
                }
            }
        }

        /// <summary>
        /// 格式化JSONData数据
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public static string ToJsonData(this object data)
        {
            if (data == null)
            {
                return null;
            }
            // Uses the default Newtonsoft.Json settings.
            return JsonConvert.SerializeObject(data);
        }

        /// <summary>
        /// Returns the local path when Uri.IsLoopback is true and the text as originally written
        /// for any other URI; null gives null.
        /// </summary>
        public static String ToFilePath(this Uri uri) 
        {
            if (uri != null)
            {
                if (uri.IsLoopback)
                {
                    return uri.LocalPath;
                }
                else
                {
                    return uri.OriginalString;
                }
            }
            return null;
        }

        /// <summary>
        /// 转为实体类
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="data"></param>
        /// <returns></returns>
        public static T ToJsonData<T>(this string data)
        {
            // Empty or whitespace-only text gives default(T), so callers get null for reference
            // types and zero values for value types rather than a parse error.
            if (string.IsNullOrWhiteSpace(data))
            {
                return default(T);
            }
            return JsonConvert.DeserializeObject<T>(data);
        }

        /// <summary>
        /// 转成成字符串数据
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public static string ToJoin(this IEnumerable<String> data, string join = "\r\n")
        {
            // Null or empty input returns null rather than an empty string; by default the items
            // are joined with a carriage return and line feed.
            if (!data.IsEmptyAndGreaterThanZero())
            {
                return null;
            }
            return string.Join(join, data);
        }

        /// <summary>
        /// 转成成只读数据
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public static System.Collections.ObjectModel.ReadOnlyCollection<T> ToReadOnlyCollection<T>(this IList<T> data)
        {
            if (data == null)
            {
                return null;
            }
            // Wraps the same list rather than copying it, so later changes to the list show
            // through the read-only view.
            return new System.Collections.ObjectModel.ReadOnlyCollection<T>(data);
        }

        /// <summary>
        /// 转成成可观察数据
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public static System.Collections.ObjectModel.ObservableCollection<T> ToObservableCollection<T>(this IList<T> data)
        {
            if (data == null)
            {
                return null;
            }
            // Unlike ToReadOnlyCollection, this copies the items, so changes to the new collection
            // do not reach the source list.
            return new System.Collections.ObjectModel.ObservableCollection<T>(data);
        }

        /// <summary>
        /// 转成MD5编码（只有32位数长）
        /// </summary>
        /// <param name="strHash_"></param>
        /// <returns></returns>
        public static string GetMD5Hash(this string strHash_)
        {
            // Hashes the UTF-8 bytes of the text; the 16-byte digest becomes 32 lowercase hex
            // characters, two per byte via the x2 format.
            MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
            // 将字符串转换成字节数组   
            byte[] bytValue = Encoding.UTF8.GetBytes(strHash_);
            byte[] bytHash = md5.ComputeHash(bytValue);

            StringBuilder sOutput = new StringBuilder();
            for (int i = 0; i < bytHash.Length; i++)
            {
                sOutput.Append(bytHash[i].ToString("x2"));
            }
            return sOutput.ToString();
        }

        /// <summary>
        /// 扩展分割
        /// </summary>
        /// <param name="sourceString"></param>
        /// <param name="splitString"></param>
        /// <returns></returns>
        public static string[] SplitExt(this string sourceString, string splitString)
        {
            // Splits on the whole separator string rather than on its single characters, and keeps
            // empty pieces. "a,,b" split on "," gives a, an empty string and b, and "a," gives a
            // and an empty string. Text without the separator gives a one-element array holding
            // the text itself.
            var strings = new List<string>();
            var oneString = string.Empty;
            while (sourceString.IndexOf(splitString) > -1)
            {
                oneString = sourceString.Substring(0, sourceString.IndexOf(splitString));
                sourceString = sourceString.Substring(sourceString.IndexOf(splitString) + splitString.Length);
                strings.Add(oneString);
            }

            strings.Add(sourceString);
            return strings.ToArray();
        }

        /// <summary>
        /// 从HTML返回
        /// </summary>
        /// <param name="sourceString"></param>
        /// <returns></returns>
        public static System.Drawing.Color ToDrawFromHtml(this string sourceString)
        {
            // Accepts whatever ColorTranslator.FromHtml accepts, such as #RRGGBB forms and HTML
            // colour names.
            return System.Drawing.ColorTranslator.FromHtml(sourceString);
        }

        /// <summary>
        /// True only for a non-null sequence with at least one element; Count() may walk the whole
        /// sequence to decide.
        /// </summary>
        public static bool IsEmptyAndGreaterThanZero<TSource>(this IEnumerable<TSource> source)
        {
            if (null != source && source != null && source.Count() > 0)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 是否相等
        /// </summary>
        /// <param name="source"></param>
        /// <param name="include"></param>
        /// <returns></returns>
        public static bool IsAssignment(this IEnumerable<string> source, IEnumerable<string> include)
        {
            // Returns true when every item of include is found in source, so it tests for a
            // subset, not equality: source {a, b} with include {a} gives true. A null or empty
            // source with a non-empty include returns false at once, and an empty include gives
            // true.
            bool result = true;
            if (!source.IsEmptyAndGreaterThanZero() && include.IsEmptyAndGreaterThanZero())
            {
                result = false;
                return result;
            }
            foreach (var item in include)
            {
                if (!source.Contains(item))
                {
                    result = false;
                }
            }
            return result;
        }

        /// <summary>
        /// 是否相等
        /// </summary>
        /// <param name="source"></param>
        /// <param name="include"></param>
        /// <returns></returns>
        public static bool IsAssignment(this IEnumerable<long> source, IEnumerable<long> include)
        {
            // Same subset rule as the string overload, applied to long values.
            bool result = true;
            if (!source.IsEmptyAndGreaterThanZero() && include.IsEmptyAndGreaterThanZero())
            {
                result = false;
                return result;
            }
            foreach (var item in include)
            {
                if (!source.Contains(item))
                {
                    result = false;
                }
            }
            return result;
        }

        public static bool IsNullOrWhiteSpace(this String source)
        {
            return string.IsNullOrWhiteSpace(source);
        }

        /// <summary>
        /// Same test as IsNullOrWhiteSpace, so text made only of spaces counts as empty.
        /// </summary>
        public static bool IsEmpty(this String source) {
           return string.IsNullOrWhiteSpace(source);
        }

        /// <summary>
        /// Whether the object is null.
        /// </summary>
        public static bool IsNull(this object source)
        {
            return source == null;
        }

        /// <summary>
        /// Html转换 只转换Html开始字符  &lt;
        /// </summary>
        /// <param name="sourceString"></param>
        /// <returns></returns>
        public static string HtmlConvert(this string sourceString)
        {
            // Only '<' is replaced, while '>' and '&' stay as they are; null or whitespace-only
            // text is returned unchanged.
            if (!String.IsNullOrWhiteSpace(sourceString))
            {
                return sourceString.Replace("<", "&lt;");
            }
            return sourceString;
        }

        /// <summary>
        /// 添加集合
        /// </summary>
        /// <typeparam name="TSource"></typeparam>
        /// <typeparam name="TKey"></typeparam>
        /// <param name="source"></param>
        /// <param name="tKey"></param>
        /// <returns></returns>
        public static Dictionary<TSource, TKey> AddRange<TSource, TKey>(this Dictionary<TSource, TKey> source, Dictionary<TSource, TKey> tKey)
        {
            // A null source is replaced by a new dictionary, so callers must use the return value.
            // A key that is already present makes Dictionary.Add throw, and entries added before
            // that point stay.
            if (source == null)
            {
                source = new Dictionary<TSource, TKey>();
            }
            if (tKey.IsEmptyAndGreaterThanZero())
            {
                foreach (var item in tKey)
                {
                    source.Add(item.Key, item.Value);
                }
            }
            return source;
        }

        /// <summary>
        /// The object cast to T (a cast that fails throws InvalidCastException).
        /// </summary>
        public static T As<T>(this object source)
        {
            return (T)source;
        }
    }
}
