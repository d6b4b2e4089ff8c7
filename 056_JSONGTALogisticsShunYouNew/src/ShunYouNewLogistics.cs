/*
 * The carrier entry point the host calls through ILogistics2 and ILogistics5. The constructor
 * copies the company into the static Helper.Company, which every Helper call reads. CreateOrders
 * hands the orders to the CreateOrder dialog. The other three calls check login and build the same
 * {customerName, customerCode, data} request that Helper.Post builds, post it to CreadOrderUri
 * with a method name, and read "ack", "data" and "resultList" themselves. QueryLogisticsInfo and
 * GetPdfLabel throw the carrier's "errorCode:errorMsg", while GetPrintLabels shows it in a message
 * box and returns false.
 */
using JSON.GTA.API.Contract;
using JSON.GTA.ControlLibrary;
using JSON.GTA.Logistics;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Concurrent;
using System.Linq;
using System.Net;
using System.Text;

namespace JSON.GTA.Logistics.ShunYouNew
{
    public class ShunYouNewLogistics : ILogistics2, ILogistics5
    {
        public LogisticsCompany Company { get; set; }
        public ShunYouNewLogistics(LogisticsCompany company)
        {
            this.Company = company;
            // Setting this shared static makes Helper work with the company of the most recently
            // constructed instance.
            Helper.Company = company;
        }

        public bool CreateOrders(ReadOnlyCollection<LogisticsOrder2> datas, ShopType type)
        {
            // Returns false without opening the dialog when no order has both a receiver and a
            // receiver country. Otherwise the whole collection goes to the dialog, including
            // orders that lack them.
            if (((datas.Where(d => d.Receiver != null && d.Receiver.Country != null)).ToArray()).Length == 0) return false;
            return CreateOrder.ShowDialog(datas, type);
        }

        public LogisticsResult2 QueryLogisticsInfo(LogisticsPackage package, ShopType type)
        {
            if (Helper.ValidationLogin())
            {
                string[] inf = Helper.GetCusPas();
                // PostAccountId is sent when it is set; TrackingNumber is used when it is blank.
                string number = package.PostAccountId;
                if (string.IsNullOrWhiteSpace(number))
                {
                    number = package.TrackingNumber;
                }
                using (WebClient wc = new WebClient())
                {
                    var postData = JsonConvert.SerializeObject(new
                    {
                        customerName = inf[0],
                        customerCode = inf[1],
                        data = new
                        {
                            queryParams = new ArrayList() { number }
                        }
                    });
                    wc.Headers["Content-Type"] = "application/json";
                    // "getPackagesTrackingNumber" fills the {0} placeholder of CreadOrderUri.
                    var jom = JObject.Parse(Encoding.UTF8.GetString(wc.UploadData(string.Format(Helper.CreadOrderUri(), "getPackagesTrackingNumber"), Encoding.UTF8.GetBytes(postData))));
                    if (jom["ack"].Value<string>() == "success")
                    {
                        // Only the first entry is used, because the loop returns on its first
                        // pass. The tracking number falls back to "orderNo". For example, orderNo
                        // "A1" with no trackingNumber gives LogisticsResult2("A1", null, 0, null,
                        // "A1").
                        foreach (var joj in jom["data"].Value<JObject>()["resultList"].Value<JArray>())
                        {
                            var ordernumber = joj.Value<string>("orderNo");
                            var trackingNumber = joj.Value<string>("trackingNumber");
                            if (string.IsNullOrWhiteSpace(trackingNumber))
                            {
                                trackingNumber = ordernumber;
                            }
                            // The success message appears once per query, before the result is
                            // returned.
                            MessageBoxHelper.ShowMessage("获取成功");
                            return new LogisticsResult2(trackingNumber, null, 0, null, ordernumber);
                        }
                    }
                    else
                    {
                        var errorCode = jom["errorCode"].Value<string>();
                        var errorMsg = jom["errorMsg"].Value<string>();
                        throw new Exception(errorCode + ":" + errorMsg);
                    }
                }
            }
            // Reached when login is refused, and also when "ack" is success but "resultList" is
            // empty.
            throw new Exception("请先登录后，再更新物流信息！");
        }

        public bool GetPrintLabels(LogisticsPackage[] packageList, ShopType type)
        {
            // Packages without PostAccountId are left out. If none has one, an empty queryParams
            // is still sent.
            List<string> lIds = new List<string>();
            foreach (var item in packageList)
            {
                if (!string.IsNullOrWhiteSpace(item.PostAccountId))
                {
                    lIds.Add(item.PostAccountId);
                }
            }
            // A refused login returns false without sending any request.
            if (Helper.ValidationLogin())
            {
                string[] inf = Helper.GetCusPas();
                var postData = JsonConvert.SerializeObject(new
                {
                    customerName = inf[0],
                    customerCode = inf[1],
                    data = new
                    {
                        queryParams = new ArrayList(lIds),
                        labelStyle = 0,//打印标签类型 0PDF,1 EPL模板,2ZPL模板
                        hasTitle = 1//是否打印标题(0打印标题,1不打印标题)
                    }
                });
                using (WebClient wc = new WebClient())
                {
                    wc.Headers["Content-Type"] = "application/json";
                    var jom = JObject.Parse(Encoding.UTF8.GetString(wc.UploadData(string.Format(Helper.CreadOrderUri(), "getPackagesLabel"), Encoding.UTF8.GetBytes(postData))));
                    if (jom["ack"].Value<string>() == "success")
                    {
                        var data = jom["data"].Value<JObject>();
                        // "labelPath" is read once from "data", so one path covers every package
                        // in the request.
                        var labelPath = data["labelPath"].Value<string>();
                        // The first entry that succeeds decides the result. The user is asked
                        // whether to open the path, and true is returned either way. Each failed
                        // entry before it shows its own message, and the loop goes on.
                        foreach (var label in data["resultList"].Value<JArray>())
                        {
                            if (label.Value<string>("processStatus") == "success")
                            {
                                if (MessageBoxHelper.ConfirmYesNo("提示", "是否打开文档？"))
                                {
                                    ProcessHelper.OpenUri(labelPath);
                                }
                                return true;
                            }
                            var errorCode = label.Value<string>("errorCode");
                            var errorMsg = label.Value<string>("errorMsg");
                            MessageBoxHelper.ShowMessage(errorCode + ":" + errorMsg);
                        }
                    }
                    else
                    {
                        var errorCode = jom["errorCode"].Value<string>();
                        var errorMsg = jom["errorMsg"].Value<string>();
                        MessageBoxHelper.ShowMessage(errorCode + ":" + errorMsg);
                    }
                }
            }

            // Returns false when login is refused, when "ack" fails, or when no entry succeeds.
            return false;
        }

        /// <summary>
        /// Holds nothing to release, because each method disposes its own WebClient through a using
        /// block.
        /// </summary>
        public void Dispose()
        {
        }

        /// <summary>
        /// Sends the same request as GetPrintLabels for a single package, and returns the label's
        /// bytes instead of offering to open it.
        /// </summary>
        public byte[] GetPdfLabel(LogisticsPacket package, ShopType type)
        {
            List<string> lIds = new List<string>();
            if (!string.IsNullOrWhiteSpace(package.PostAccountId))
            {
                lIds.Add(package.PostAccountId);
            }
            if (Helper.ValidationLogin())
            {
                string[] inf = Helper.GetCusPas();
                var postData = JsonConvert.SerializeObject(new
                {
                    customerName = inf[0],
                    customerCode = inf[1],
                    data = new
                    {
                        queryParams = new ArrayList(lIds),
                        labelStyle = 0,//打印标签类型 0PDF,1 EPL模板,2ZPL模板
                        hasTitle = 1//是否打印标题(0打印标题,1不打印标题)
                    }
                });
                using (WebClient wc = new WebClient())
                {
                    wc.Headers["Content-Type"] = "application/json";
                    var jom = JObject.Parse(Encoding.UTF8.GetString(wc.UploadData(string.Format(Helper.CreadOrderUri(), "getPackagesLabel"), Encoding.UTF8.GetBytes(postData))));
                    if (jom["ack"].Value<string>() == "success")
                    {
                        var data = jom["data"].Value<JObject>();
                        var labelPath = data["labelPath"].Value<string>();
                        // Only the first entry counts. On success the bytes come from
                        // LogisticsClientHelper.getBety for "labelPath"; on failure its error is
                        // thrown.
                        foreach (var label in data["resultList"].Value<JArray>())
                        {
                            if (label.Value<string>("processStatus") == "success")
                            {
                                return LogisticsClientHelper.getBety(labelPath);
                            }
                            var errorCode = label.Value<string>("errorCode");
                            var errorMsg = label.Value<string>("errorMsg");
                            throw new Exception(errorCode + ":" + errorMsg);
                        }
                    }
                    else
                    {
                        var errorCode = jom["errorCode"].Value<string>();
                        var errorMsg = jom["errorMsg"].Value<string>();
                        throw new Exception(errorCode + ":" + errorMsg);
                    }
                }
            }
            // Returns null when login is refused or when "resultList" is empty.
            return null;
        }
    }
}
