/*
 * Builds the signed parameter set for one API call: app key, current Unix timestamp, optional shop
 * id, then the caller's parameters, and finally a sign computed over all of these. Create is the
 * only way in; it adds access_token after the constructor has signed, so that token is never part
 * of the signed text.
 */
using Ms.TikTok.Sdk.Standard.Config;
using System;
using System.Collections.Generic;

namespace Ms.TikTok.Sdk.Standard.Common
{

    /// <summary>
    /// 请求参数签名集合
    /// </summary>
    public class DictionaryParams : Dictionary<string, string>
    {
        private TikTokConfig _config;
        private DictionaryParams(IDictionary<string, string> dict, string apiAction, string shopId)
        {
            _config = TikTokConfig.Instance;
            Add("app_key", _config.AppKey);
            // Unix seconds of the current time; see GetDateTimeStampUnix.
            Add("timestamp", Common.GetDateTimeStampUnix(DateTime.Now).ToString());
            if (!string.IsNullOrWhiteSpace(shopId))
            {
                Add("shop_id", shopId);
            }
            if (dict != null && dict.Count > 0)
            {
                foreach (var item in dict)
                {
                    // Save overwrites, so a caller key such as app_key or timestamp replaces the
                    // value added above before signing.
                    Save(item.Key, item.Value);
                }
            }
            // Signing runs last so every earlier key is covered, but not "sign" itself; a "sign"
            // key already in dict makes this Add throw, as Dictionary.Add rejects duplicates.
            Add("sign", GetSigna.SignRequest(this, apiAction, _config.AppSecret));
        }
        public static DictionaryParams Create(IDictionary<string, string> dict, string apiAction, string shopId, string accessToken)
        {
            var instance = new DictionaryParams(dict, apiAction, shopId);
            if (!string.IsNullOrWhiteSpace(accessToken))
            {
                instance.Save("access_token", accessToken);
            }
            return instance;
        }
        private void Save(string key, string value)
        {
            // Null or empty keys are dropped silently; a repeated key keeps its last value.
            if (string.IsNullOrEmpty(key)) return;
            if (!ContainsKey(key))
            {
                Add(key, value);
            }
            else
            {
                this[key] = value;
            }
        }
    }
}
