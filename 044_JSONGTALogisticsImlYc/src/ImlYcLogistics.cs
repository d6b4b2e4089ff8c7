/*
 * Connects the shared logistics interfaces to one carrier's web API. Order creation is handed to a
 * dialog. Tracking lookup posts a package code to the getTrackNumber action. Label requests post
 * to batchGetLabel, either through the PrintLabels window for many packages or as a direct PDF
 * download for one. Every request goes through the static Helper, whose Company the constructor
 * sets, so the login and label windows see the same company. Replies are parsed as JSON and
 * checked with Helper.IsAskSuccess, and any failure leaves as a new Exception carrying only the
 * original message.
 */
using JSON.GTA.BLL;
using JSON.GTA.API.Contract;
using JSON.GTA.ControlLibrary;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using JSON.GTA.Logistics;
using System.Collections;

namespace JSON.GTA.Logistics.ImlYc
{
    public class ImlYcLogistics : ILogistics2, IDisposable, ILogistics5
    {
        public LogisticsCompany Company { get; set; }

        public ImlYcLogistics(LogisticsCompany company)
        {
            this.Company = company;
            // Helper.Company is static, so the most recently constructed instance decides which
            // company all Helper calls, LoginWindow saves and the PrintLabels company check use.
            Helper.Company = company;
        }

        public bool CreateOrders(ReadOnlyCollection<LogisticsOrder2> datas, ShopType type)
        {
            // Returns whatever the dialog reports; this class does no posting of its own for order
            // creation.
            return CreateOrder.ShowDialog(datas, type);
        }

        public LogisticsResult2 QueryLogisticsInfo(LogisticsPackage package, ShopType type)
        {
            try
            {
                // The body is {"codes":[packageCode]}, so one package is queried per call.
                JObject json = JObject.Parse(Helper.GetPostData("getTrackNumber", GetTrackJsonStr(package.PackageCode)));
                if (Helper.IsAskSuccess(json))
                {
                    // Only the first entry of data is read; an empty or missing data array throws
                    // here and is rewrapped by the catch below.
                    string orderNumber = json["data"][0]["WayBillNumber"].Value<string>();
                    string trackNumber = json["data"][0]["TrackingNumber"].Value<string>();

                    if (!string.IsNullOrWhiteSpace(trackNumber))
                    {
                        MessageBoxHelper.ShowMessage("获取成功");
                    }
                    else
                    {
                        // An empty tracking number still returns a result below, after the first
                        // entry's msg is shown to the user.
                        MessageBoxHelper.ShowMessage(json["data"][0].Value<string>("msg"));
                    }

                    // TrackingNumber goes in the first argument and WayBillNumber in the fifth;
                    // the other slots stay null.
                    return new LogisticsResult2(trackNumber, null, null, null, orderNumber, null, null, null);
                }
                throw new Exception(Helper.GetErrorMessage(json));
            }
            catch (Exception err)
            {
                // Only the message carries over; the original exception type and stack trace are
                // not kept in the new exception.
                throw new Exception(err.Message);
            }
        }

        /// <summary>
        /// Wraps the single code in a list under codes, e.g. "P123" gives {"codes":["P123"]}.
        /// </summary>
        private string GetTrackJsonStr(string postAccountId)
        {
            ArrayList infoData = new ArrayList() { postAccountId };
            var data = new
            {
                codes = infoData,
            };

            return JsonConvert.SerializeObject(data);
        }

        public bool GetPrintLabels(LogisticsPackage[] packageList, ShopType type)
        {
            // When Helper.ValidationLogin returns false, no dialog opens and false is returned.
            if (Helper.ValidationLogin())
            {
                List<string> ids = new List<string>();
                foreach (LogisticsPackage package in packageList)
                {
                    ids.Add(package.PackageCode);
                }
                // PackageCode values go to the window, which sets DialogResult true only after its
                // label request succeeded.
                return new PrintLabels(ids.ToArray()).ShowDialog() == true;
            }
            return false;
        }

        public void Dispose()
        {

        }

        public byte[] GetPdfLabel(LogisticsPacket package, ShopType type)
        {
            using (System.Net.WebClient webclient = new System.Net.WebClient())
            {
                webclient.Headers["Content-Type"] = "text/xml; charset=utf-8";

                try
                {
                    // Unlike GetPrintLabels this sends PackageId, with a fixed empty content_type
                    // and label_type "1", and asks for no user choices.
                    string jsonDta = GetPrintJsoData(package);
                    JObject json = JObject.Parse(Helper.GetPostData("batchGetLabel", jsonDta));
                    if (Helper.IsAskSuccess(json))
                    {

                        // The loop returns on its first pass, so only the first result url is
                        // downloaded; an empty result array falls through to return null.
                        foreach (JObject error in json["result"].Value<JArray>())
                        {
                            return webclient.DownloadData(error["url"].Value<string>());
                        }
                    }
                    else
                    {
                        throw new Exception(Helper.GetErrorMessage(json));
                    }
                }
                catch (Exception err)
                {
                    throw new Exception(err.Message);
                }
            }
            return null;
        }

        private string GetPrintJsoData(LogisticsPacket package)
        {
            var data = new 
            {
                content_type = "",
                label_type = "1",
                codes = new ArrayList() { package.PackageId }
            };

            return JsonConvert.SerializeObject(data);
        }
    }
}
