using System;
using System.Text;

namespace JSON.GTA.Utilities
{
    public static class StringUtility
    {
        private static readonly Random random = new Random();

        /// <summary>
        /// Letters and digits, as long as asked.
        /// </summary>
        public static string BuildRandomString(int length)
        {
            const string chars = "abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789";
            var sb = new StringBuilder(length);
            lock (random)
            {
                for (int i = 0; i < length; i++)
                    sb.Append(chars[random.Next(chars.Length)]);
            }
            return sb.ToString();
        }

        /// <summary>
        /// Gives an address its scheme: "//host/a.jpg" becomes "http://host/a.jpg", a local path
        /// becomes a file URI, and a full URI stays as it is.
        /// </summary>
        public static string CompletionUri(this string uri)
        {
            if (string.IsNullOrWhiteSpace(uri))
                return uri;
            uri = uri.Trim();
            if (uri.StartsWith("//"))
                return "http:" + uri;
            if (System.IO.Path.IsPathRooted(uri) && !uri.Contains("://"))
                return new Uri(uri).AbsoluteUri;
            return uri;
        }

        /// <summary>
        /// Gives a picked image address as the products keep it: a file URI becomes its local path, any other address stays.
        /// </summary>
        public static string ConvertLocalUrl(string url)
        {
            Uri uri;
            if (!string.IsNullOrWhiteSpace(url) && Uri.TryCreate(url.Trim(), UriKind.Absolute, out uri) && uri.IsFile)
                return uri.LocalPath;
            return url;
        }

        /// <summary>
        /// Byte length counting one per ASCII character and two per other character (such as Chinese).
        /// </summary>
        public static int CountByteNumber(string value)
        {
            if (string.IsNullOrEmpty(value))
                return 0;
            int count = 0;
            foreach (var c in value)
                count += c > 127 ? 2 : 1;
            return count;
        }

        /// <summary>
        /// Replaces every oldValue in source, matching case or not; with repeat, it runs again
        /// until no oldValue is left (e.g. " a b b c " with " b " gives " a c ").
        /// </summary>
        public static string Replace(string source, string oldValue, string newValue, bool ignoreCase, bool repeat = false)
        {
            if (string.IsNullOrEmpty(source) || string.IsNullOrEmpty(oldValue))
                return source;
            var comparison = ignoreCase ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal;
            string result = source;
            int index;
            while ((index = result.IndexOf(oldValue, comparison)) >= 0)
            {
                var builder = new StringBuilder();
                int start = 0;
                for (; index >= 0; index = result.IndexOf(oldValue, start, comparison))
                {
                    builder.Append(result, start, index - start).Append(newValue);
                    start = index + oldValue.Length;
                }
                result = builder.Append(result, start, result.Length - start).ToString();
                if (!repeat)
                    break;
            }
            return result;
        }
    }
}
