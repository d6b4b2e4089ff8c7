/*
 * Builds signed seller-center request URLs for one user id and API key. The constructor picks the
 * host from the country code, lets an appSettings entry override it, and makes sure the shared
 * filter list exists. GetRequestUrl merges the fixed QueryStringRequest fields with a model's
 * public readable properties through GetParameterDic, which encodes the values, sorts the keys
 * ordinally and joins them. The HMAC-SHA256 of that exact string under the API key is then
 * appended as Signature. Subclasses such as OrderShip call GetRequestUrl and hand the URL to
 * HttpHelper.
 */
using MS.Cdiscount.Sdk.Enum;
using MS.Jumia.Sdk.Common;
using MS.Jumia.Sdk.Request;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Reflection;
using System.Web;

namespace MS.Cdiscount.Sdk
{
    public class JumiaBase
    {
        protected string _userID;

        protected string _apikey;

        /// <summary>
        /// Base endpoint with no path; GetRequestUrl appends "?" and the query directly to it.
        /// </summary>
        protected string _jumiaHost;

        /// <summary>
        /// Public, static and writable: one value shared by every instance, with a {0} placeholder
        /// for an id.
        /// </summary>
        public static string _serviceUrl = "http://img.imagehost.example/Image/Index?id={0}";

        /// <summary>
        /// Property names that GetParameterDic leaves without the extra HttpUtility.UrlEncode pass;
        /// it is static, so one list serves all instances.
        /// </summary>
        private static List<string> filters;

        public JumiaBase(string userID, string apikey, CountryCodeEnum countryCode)
        {
            _userID = userID;
            _apikey = apikey;

            // The enum member's name is formatted into the host, so ke gives a .co.ke host; ma
            // uses the name directly after jumia, and every other code uses .com.{code}.
            if (countryCode == CountryCodeEnum.ke)
            {
                _jumiaHost = string.Format("https://sellercenter-api.jumia.co.{0}", countryCode);
            }
            else if (countryCode == CountryCodeEnum.ma)
            {
                _jumiaHost = string.Format("https://sellercenter-api.jumia.{0}", countryCode);
            }
            else
            {
                _jumiaHost = string.Format("https://sellercenter-api.jumia.com.{0}", countryCode);
            }
            // appSettings Jumia:Host, when set, replaces the country host.
            _jumiaHost = ConfigurationManager.AppSettings["Jumia:Host"] ?? _jumiaHost;

            GetFilters();
        }

        /// <summary>
        /// Runs on every construction but fills the static list only when it is null or empty.
        /// </summary>
        public void GetFilters()
        {
            if (filters == null || !filters.Any())
            {
                filters = new List<string>()
                {
                    "CreatedAfter",
                    "CreatedBefore",
                    "UpdatedAfter",
                    "UpdatedBefore"
                };
            }
        }

        /// <summary>
        /// Order matters: the signature covers the sorted, encoded query exactly as it is sent, so
        /// no parameter may be added, reordered or re-encoded after Tools.HMACSHA256 runs.
        /// </summary>
        protected string GetRequestUrl<T>(string action, T model)
        {
            // Supplies Action, Format, Timestamp, UserID and Version; the key sits in a private
            // field, so it is used for signing but is not a query parameter.
            var request = new QueryStringRequest(action, _userID, _apikey);

            var querStr = GetParameterDic(request, model);

            var sign = Tools.HMACSHA256(_apikey, querStr);

            // Signature is appended after signing, so it is the one parameter outside the sorted,
            // signed string.
            string signedQuery = querStr + "&Signature=" + sign;

            return _jumiaHost + "?" + signedQuery;
        }

        /// <summary>
        /// 获取发送请求需要的url
        /// </summary>
        /// <param name="action"></param>
        /// <returns></returns>
        protected string GetRequestUrl(string action)
        {
            // T is string only to select the generic overload; the null model adds no parameters.
            return GetRequestUrl<string>(action, null);
        }

        /// <summary>
        /// 获取请求参数
        /// </summary>
        /// <param name="request"></param>
        /// <param name="objParameter"></param>
        /// <returns></returns>
        public string GetParameter(QueryStringRequest request, object objParameter = null)
        {
            List<string> parameterList = new List<string>();

            foreach (var prop in GetPropertys(request.GetType()))
            {
                object value = prop.GetValue(request, null);

                if (value != null)
                {
                    parameterList.Add(prop.Name + "=" + ToValue(value));
                }
            }

            if (objParameter != null)
            {
                foreach (var prop in GetPropertys(objParameter.GetType()))
                {
                    object value = prop.GetValue(objParameter, null);
                    if (value != null)
                    {
                        parameterList.Add(prop.Name + "=" + ToValue(value));
                    }
                }
            }

            return string.Join("&", parameterList);
        }

        /// <summary>
        /// 获取请求参数V2
        /// </summary>
        /// <param name="request"></param>
        /// <param name="objParameter"></param>
        /// <returns></returns>
        public string GetParameterDic(QueryStringRequest request, object objParameter = null)
        {
            Dictionary<string, object> parameterDic = new Dictionary<string, object>();

            foreach (var prop in GetPropertys(request.GetType()))
            {
                object value = prop.GetValue(request, null);

                if (value != null)
                {
                    // Timestamp and UserID get only ToValue's encoding; every other request field
                    // is encoded a second time with HttpUtility.UrlEncode.
                    if (prop.Name == "Timestamp" || prop.Name == "UserID")
                    {
                        parameterDic.Add(prop.Name, ToValue(value));
                    }
                    else
                    {
                        parameterDic.Add(prop.Name, HttpUtility.UrlEncode(ToValue(value)));
                    }
                }
            }

            if (objParameter != null)
            {
                foreach (var prop in GetPropertys(objParameter.GetType()))
                {
                    object value = prop.GetValue(objParameter, null);
                    if (value != null)
                    {
                        // Case-sensitive exact match against filters; matching model properties
                        // such as CreatedAfter skip the second encoding.
                        if (filters.Count(c => c == prop.Name) == 1)
                        {
                            parameterDic.Add(prop.Name, ToValue(value));
                        }
                        else
                        {
                            parameterDic.Add(prop.Name, HttpUtility.UrlEncode(ToValue(value)));
                        }
                    }
                }
            }

            // Ordinal key order; with a ReadyToShipRequest model this gives Action, DeliveryType,
            // Format, OrderItemIds, SerialNumber, ShippingProvider, Timestamp, TrackingNumber,
            // UserID, Version, and a null property is simply absent.
            var dictionarySort = new SortedDictionary<string, object>(parameterDic, StringComparer.Ordinal);

            var parameterList = new List<string>();

            foreach (var pair in dictionarySort)
            {
                parameterList.Add(pair.Key + "=" + pair.Value);
            }

            return string.Join("&", parameterList);
        }

        private static List<PropertyInfo> GetPropertys(Type type)
        {
            // Type.GetProperties lists public properties only, and the filter keeps those with a
            // getter; the name order shapes GetParameter's output, while GetParameterDic re-sorts
            // ordinally.
            return type.GetProperties().Where(p => p.CanRead).OrderBy(p => p.Name).ToList<PropertyInfo>();
        }

        /// <summary>
        /// Value types and strings use ToString, so an enum gives its member name (Format.JSON
        /// becomes JSON) whatever JsonConverter attribute it carries. Arrays and other objects
        /// become JSON, so int[] {1, 2} gives [1,2]. The text then passes through Tools.UrlEncode.
        /// </summary>
        private static string ToValue(object obj)
        {
            var type = obj.GetType();

            string v = obj.ToString();

            if ((!type.IsValueType && typeof(string) != type))
            {
                v = JsonConvert.SerializeObject(obj);
            }

            return Tools.UrlEncode(v);
        }
    }
}
