/*
 * Shared static helpers for the Shopify API layer: they log request and response pairs, convert
 * strings to enums, build a ShopifyTools client for a shop once it is authorized, turn image URLs
 * or local files into base64, and rewrite known Shopify error messages. GetShopeeApi and
 * RaiseLoginEvent both send a shop back through its own login event when it is not authorized.
 * Apart from the lock object, the only shared state is the error table, which is filled on first
 * use.
 */
using JSON.GTA.Entity;
using JSON.GTA.Exceptions;
using JSON.GTA.Utilities;
using MS.Shopify.Sdk;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;

namespace JSON.GTA.Shopify.API
{
    internal static class ApiHelper
    {
        /// <summary>
        /// One logger for the whole class, used by callers of LoggerInfo.
        /// </summary>
        public static ILog Logger = LogProvider.GetCurrentClassLogger();

        /// <summary>
        /// 记录log
        /// </summary>
        /// <param name="apiName"></param>
        /// <param name="dictParam"></param>
        /// <param name="reponse"></param>
        public static void LoggerInfo(string apiName, string dictParam, object reponse)
        {
            Logger.Info($"Shopify请求参数：{apiName} => {dictParam} ---> Shopify返回结果：{reponse}");
        }

        public static string GetRequestData(params object[] paramList)
        {
            Dictionary<string, object> dict = new Dictionary<string, object>();
            foreach (var param in paramList)
            {
            }
            var json = JsonConvert.SerializeObject(dict);
            return json;
        }

        #region 字符串转枚举扩展方法

        /// <summary>
        /// 字符串转枚举值
        ///     1.字符串转换绑定到枚举类Type类型上:
        ///         System.Type type = typeof(EnumType); //建议直接将编译类型赋值给Type 用typeof() 要比使用type.GetType性能上高,type.GetType方法是获取运行时类型
        ///         2.调用Enum类下的Parse方法:public static Object Parse(Type enumType, String value, bool ignoreCase);
        ///             2.1.static的方法意味着参数类型为Type：用typeof() 要比使用type.GetType性能上高,type.GetType方法是获取运行时类型.
        ///             2.2.当ignoreCase等于真时不区分大小写
        ///     1.将Object 强转枚举类型时 必须进行拆箱操作
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="value"></param>
        /// <param name="ignoreCase"></param>
        /// <returns></returns>
        public static T ToEnum<T>(this string value, bool ignoreCase)
        {
            // Null, empty and whitespace-only input all fail here with ArgumentNullException
            // before Enum.Parse runs; a name with no matching member still throws from Enum.Parse,
            // e.g. "red" with ignoreCase true gives Red, but "purple" throws.
            if (string.IsNullOrWhiteSpace(value))
            {
                throw new ArgumentNullException("value");
            }
            return (T)Enum.Parse(typeof(T), value, ignoreCase);
        }

        #endregion

        private static readonly Dictionary<string, string> _shopeeDic = new Dictionary<string, string>();

        public static ShopifyTools GetShopeeApi(OnlineShop currentShop)
        {
            // The lock is on a static object, so the authorization check and login event from
            // concurrent callers run one at a time.
            lock (_shopeeDic)
            {
                // An unauthorized shop gets one login attempt through RaiseLoginEvent(false);
                // UnauthorizedException is thrown only if that attempt reports failure.
                if (!currentShop.Authrized)
                {
                    if (!currentShop.RaiseLoginEvent(false))
                        throw new UnauthorizedException();
                }
                // ShopIdentity must hold a numeric shop id, because long.Parse throws on any other
                // text.
                return new ShopifyTools(long.Parse(currentShop.ShopIdentity));
            }
        }

        /// <summary>
        /// 判断是否提示无权限，如果是，引发授权事件
        /// </summary>
        /// <param name="message">错误信息</param>
        /// <param name="currentShop"></param>
        public static string RaiseLoginEvent(string message, OnlineShop currentShop)
        {
            // Only messages containing this unauthorized phrase raise the login event; the message
            // is returned unchanged either way, so the caller can pass it straight on.
            if (message.Contains("未经授权"))
            {
                currentShop.RaiseLoginEvent(false);
            }
            return message;
        }

        #region 处理图片相关操作

        /// <summary>
        /// 根据一个url地址返回base64的字符串
        /// </summary>
        /// <param name="imgUrl"></param>
        /// <returns></returns>
        public static string GetImageBy(string imgUrl)
        {
            Uri uri;
            // The pattern is tested against the raw imgUrl rather than the completed URI, and it
            // has no anchors, so it can match anywhere in the string; a matching URL is returned
            // as is.
            const string pattern = @"https://[0-9A-Za-z]{3,8}.shopify.com";
            if (Uri.TryCreate(imgUrl.CompletionUri(), UriKind.Absolute, out uri))
            {
                // File URIs are read from local disk and encoded directly.
                if (uri.IsFile)
                {
                    return System.Convert.ToBase64String(System.IO.File.ReadAllBytes(uri.LocalPath));
                }
                // Any other absolute URL that does not match the Shopify pattern is downloaded and
                // base64 encoded, e.g. an external product image.
                if (!Regex.IsMatch(imgUrl, pattern))
                {
                    using (WebClient wc = new WebClient())
                    {
                        return System.Convert.ToBase64String(wc.DownloadData(uri));
                    }//将图片转成流
                }
            }
            // Reached for strings that do not parse as absolute URIs and for URLs that match the
            // pattern; both come back unchanged.
            return imgUrl;
        }

        #endregion

        private static Dictionary<string, string> _shopError = new Dictionary<string, string>();
        public static string ErrorBase(string message)
        {
            // The table is built on first use, or again if it is ever empty.
            if (_shopError == null || !_shopError.Any())
            {
                _shopError = new Dictionary<string, string>
                {
                    { "already exists in this collection", "" },
                    { "You need to add option values for", "规格必须有选项值" },
                    { "The pixel limit is 20 megapixels. Resize your image and upload it again.", "像素限制是2000万像素。调整图片大小并再次上传。" },
                    { "已存在于此产品系列中", "" },
                };
            }
            // The first key found as a substring wins, e.g. "You need to add option values for
            // Size" becomes the Chinese option-value message, and an "already exists in this
            // collection" error becomes an empty string.
            foreach (var kv in _shopError)
            {
                if (message.Contains(kv.Key))
                {
                    return _shopError[kv.Key];
                }
            }
            // Messages that match no key pass through unchanged.
            return message;
        }
    }
}
