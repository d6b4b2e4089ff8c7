/*
 * Small conversion helpers for configuration and request code: a non-blank string check, Base64
 * and MD5 hex encoding, identity lookups in ConfigInfo lists, gram-to-kilogram rounding, a Unix
 * millisecond timestamp, and splitting a combined warehouse and channel code into an
 * OverseasModel. The methods are independent of one another and keep no state.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using System.Collections.Generic;
using System.Linq;

namespace Garnevex.Logistics.Sdk.Common.Common
{
    /// <summary>
    /// 数据转换
    /// </summary>
    public static class DataConvert
    {
        /// <summary>
        /// 是否有有效字符。null，空，空白，返回false，其它返回true
        /// </summary>
        /// <param name="source">字符</param>
        public static bool IsVaildString(this string source)
        {
            return !string.IsNullOrWhiteSpace(source);
        }

        /// <summary>
        /// 字符串转换为base64
        /// </summary>
        /// <param name="source">字符串</param>
        /// <param name="encoding">编码格式</param>
        public static string StringToBase64(string source, Encoding encoding)
        {
            var bytes = encoding.GetBytes(source);
            return Convert.ToBase64String(bytes, 0, bytes.Length);
        }

        /// <summary>
        /// 字符串转换为MD5
        /// </summary>
        /// <param name="source">字符串</param>
        /// <param name="encoding">编码格式</param>
        /// <returns></returns>
        public static string StringToMD5(this string source, Encoding encoding)
        {
            var bytes = encoding.GetBytes(source);
            var md5 = new MD5CryptoServiceProvider();
            var hash = md5.ComputeHash(bytes);
            var retString = new StringBuilder();
            for (var i = 0; i < hash.Length; i++)
                retString.Append(hash[i].ToString("x").PadLeft(2, '0'));

            return retString.ToString();
        }

        /// <summary>
        /// 字典取值方法
        /// </summary>
        public static string TryGetValue(string key, Dictionary<string, string> configValues)
        {
            var value = string.Empty;
            // For a missing key TryGetValue sets value to null, so callers get null here, not the
            // empty string it started as.
            configValues.TryGetValue(key, out value);
            return value;
        }

        /// <summary>
        /// 从单值集合中取值（只取第一个）
        /// </summary>
        /// <param name="key">标识</param>
        /// <param name="configValues">配置项</param>
        /// <returns></returns>
        public static ConfigInfo TryGetValue(string key, List<ConfigInfo> configValues)
        {
            if (configValues == null)
            {
                return null;
            }
            // Same trimmed, case-insensitive match as the ConfigInfo helpers, with the first match
            // winning.
            return configValues.FirstOrDefault(x => x.Identity.ToLower().Equals(key.Trim().ToLower()));
        }

        /// <summary>
        /// g转换为KG
        /// </summary>
        /// <param name="g">g</param>
        /// <param name="decimals">小数位数</param>
        /// <returns></returns>
        public static decimal ConvertToKG(this decimal g, int decimals = 2)
        {
            // Math.Round on decimal rounds halves to even, e.g. 2345 g gives 2.345 and then 2.34,
            // while 2355 g gives 2.36.
            return Math.Round(g / 1000, decimals);
        }

        /// <summary>
        /// 获得支付宝格式时间戳
        /// </summary>
        /// <returns></returns>
        public static string GetTimeStamp()
        {
            // UTC time minus the 1970 epoch in milliseconds, independent of the machine's time
            // zone.
            var ts = DateTime.UtcNow.Ticks;
            var dt = new DateTime(1970, 1, 1, 0, 0, 0, 0);
            // Ticks are 100 ns units, so dividing the difference by 10000 gives milliseconds.
            return Convert.ToInt64((ts - dt.Ticks) / 10000).ToString();
        }

        /// <summary>
        /// 切割6位复合仓库和渠道的编码
        /// </summary>
        /// <param name="channelCode"></param>
        /// <param name="split"></param>
        /// <returns></returns>
        public static OverseasModel OverseasChannelCodeSplit(string channelCode, char split = '&')
        {
            // "WH01&CH02" gives warehouse "WH01" and channel "CH02"; parts after the second are
            // ignored, and a code without the separator throws.
            var splitcode = channelCode.Split(split);
            //检查源仓库编码
            if (splitcode.Length < 2)
                throw new Exception("渠道配置不正确");

            return new OverseasModel
            {
                WarehouseCode = splitcode[0],
                ChannelCode = splitcode[1]
            };
        }

        /// <summary>
        /// Result holder for OverseasChannelCodeSplit.
        /// </summary>
        public class OverseasModel
        {
            public string WarehouseCode { get; set; }
            public string ChannelCode { get; set; }
        }
    }
}
