/*
 * Reads paged announcements for the current shop through ApiHelper.DownloadString and turns each
 * JSON entry into an AliAeAnouncement. The reply is parsed as a JObject and checked with
 * CommonData.IsSuccess. Each entry's content is then split into text and a trailing link.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using JSON.GTA.Ali.Entity;
using JSON.GTA.Entity;
using JSON.GTA.Exceptions;

namespace JSON.GTA.Ali.API
{
    public class CommonAPI : ICommonAPI, IMustHaveShopInfo
    {
        public CommonAPI(OnlineShop currentShop)
        {
            CurrentShop = currentShop;
        }

        /// <summary>
        /// Returns one page of announcements and sets total from totalItem. A null or unsuccessful
        /// reply gives total 0 and null. A successful reply without anouncementList still sets
        /// total but returns null.
        /// </summary>
        public List<AliAeAnouncement> QueryAeAnouncement(int page, int pageSize, out int total)
        {
            Dictionary<string, string> param = new Dictionary<string, string>();
            param["page"] = page.ToString();
            param["pageSize"] = pageSize.ToString();

            var apiName = "api.queryAeAnouncement";
            try
            {
                var result = JsonConvert.DeserializeObject<JObject>(ApiHelper.DownloadString(CurrentShop, apiName, param, 3));
                if (result != null && CommonData.IsSuccess(result))
                {
                    total = result.Value<int>("totalItem");
                    var anouncementList = result.Value<JArray>("anouncementList");
                    if (anouncementList != null)
                    {
                        List<AliAeAnouncement> aeAnnouncementList = new List<AliAeAnouncement>();
                        foreach (JObject jObject in anouncementList)
                        {
                            AliAeAnouncement item = new AliAeAnouncement();
                            item.AnouncementId = jObject.Value<string>("anouncementId");
                            item.BusinessType = jObject.Value<string>("businessType");
                            item.CreateDatetime = jObject.Value<string>("createDatetime").ToDateTime();
                            var content = jObject.Value<string>("content");
                            if (!string.IsNullOrWhiteSpace(content))
                            {
                                // Everything from the last "http" onward becomes Uri, and the
                                // trimmed text before it becomes Content. For content "Fee change
                                // httpX", Content is "Fee change" and Uri is "httpX". Without
                                // "http", the whole content is kept and Uri stays unset.
                                int urlStart = content.LastIndexOf("http");
                                if (urlStart != -1)
                                {
                                    item.Content = content.Substring(0, urlStart).Trim();
                                    item.Uri = content.Substring(urlStart).Trim();
                                }
                                else
                                {
                                    item.Content = content;
                                }
                            }
                            aeAnnouncementList.Add(item);
                        }
                        return aeAnnouncementList;
                    }
                    return null;
                }
                else
                {
                    total = 0;
                    return null; 
                }
            }
            catch (JSON.GTA.Exceptions.AliApiException ex)
            {
                // Only AliApiException is caught; it is rethrown with this call's apiName and the
                // same code and message, and other exceptions pass through untouched.
                throw new AliApiException(apiName, ex.ErrorCode, ex.ErrorMessage);
            }
        }

        public OnlineShop CurrentShop { get; private set; }
    }
}
