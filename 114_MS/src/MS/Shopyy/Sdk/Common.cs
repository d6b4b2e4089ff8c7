/*
 * Turns request objects into form fields and posts them to the shop API. Conver flattens a request
 * into a key map and adds its token. Post form-encodes that map, fills the endpoint template and
 * returns the raw reply text, which callers deserialize.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Web;

namespace MS.Shopyy.Sdk
{
    public static class Common
    {

        public static string Post(string url,string domainUrl,string name,Dictionary<string, object> dic)
        {
            try
            {
                List<string> list = new List<string>();
                if (dic != null && dic.Any())
                {
                    foreach (var item in dic)
                    {
                        // Only values are URL-encoded, not keys; a null value yields an empty
                        // field such as key=.
                        list.Add(item.Key + "=" + System.Web.HttpUtility.UrlEncode(item.Value?.ToString()));
                    }
                }
                using (System.Net.WebClient wc = new System.Net.WebClient())
                {
                    wc.Headers.Add("Content-Type", "application/x-www-form-urlencoded; charset=UTF-8");
                    // {0} takes the host and {1} the action, so Url1 with orderList gives
                    // api-erp-orderList.html on that host.
                    byte[] resByte = wc.UploadData(string.Format(url, domainUrl, name), "POST", Encoding.UTF8.GetBytes(string.Join("&", list)));
                    return Encoding.UTF8.GetString(resByte);
                }

            }
            catch (Exception ex)
            {

                throw new Exception(ex.Message);
            }
          
          
        }

        public static Dictionary<string, object> Conver<T>(this T data, string token)
        {
            try
            {
                Dictionary<string, object> keyValues = new Dictionary<string, object>();

                if (data != null)
                {
                    // JsonIgnore properties are left out here. Below, a null or whitespace-only
                    // value is dropped, while a non-nullable 0 is kept and sent.
                    var tempData = JsonConvert.SerializeObject(data);
                    var tempDic = JsonConvert.DeserializeObject<Dictionary<string, object>>(tempData);
                    foreach (var item in tempDic)
                    {
                        if (item.Value!=null) {
                            if (!string.IsNullOrWhiteSpace(item.Value?.ToString()))
                            {
                                keyValues.Add(item.Key, item.Value);
                            }
                        }
                    }
                }
                // Throws if the object already serialized a token key, since Add rejects duplicate
                // keys.
                keyValues.Add("token",token);
                return keyValues;
            }
            catch (Exception ex)
            {

                throw new Exception(ex.Message);
            }
          
        }
    }
}
