/*
 * Builds the signed JSON body for this warehouse API from app key, token, action name and payload.
 */
using Newtonsoft.Json;
using System;
using System.Web.Security;

namespace Garnevex.Logistics.Sdk.Logistics.Winit
{
    class WinitHelper
    {
        private const string Format = "json";
        private const string Platform = "SZJSON";
        private const string SignMethod = "md5";
        private const string Version = "1.0";
        public static string GetUserPostJson(string appKey, string token, object data, string method)
        {
            var timestamp = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            // The sign source is the token, then each parameter name and value in alphabetical key
            // order, then the token again; local_lang is sent but not signed, and the timestamp
            // uses local time.
            var signSource = token + "action" + method + "app_key" + appKey + "data" + JsonConvert.SerializeObject(data) + "format" + Format + "platform" + Platform + "sign_method" + SignMethod + "timestamp" + timestamp + "version" + Version + token;
            // Uppercase hex MD5 of that string.
            var sign = System.Web.Security.FormsAuthentication.HashPasswordForStoringInConfigFile(signSource, "MD5");

            // The body carries the same timestamp and values that were signed.
            return JsonConvert.SerializeObject(new
            {
                action = method,
                app_key = appKey,
                data = data,
                format = Format,
                local_lang = "zh_CN",
                platform = Platform,
                sign = sign,
                sign_method = SignMethod,
                timestamp = timestamp,
                version = Version,
            });
        }

    }
}
