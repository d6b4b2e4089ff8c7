/*
 * Entry point the host uses through ILogistics2: creating orders opens the CreateOrder dialog,
 * printing opens PrintLabels with the package codes, and tracking calls the findOrder interface.
 * The constructor also copies the company into the static Helper.Company, which Helper,
 * LoginWindow and CreateOrder all read, so the most recently constructed instance decides which
 * company's token and settings they use.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using JSON.GTA.API.Contract;
using JSON.GTA.Entity;
using JSON.GTA.ControlLibrary;
using JSON.GTA.Utilities;
using Newtonsoft.Json.Linq;
using JSON.GTA.Logistics.STGJ.Properties;
using JSON.GTA.Logistics.STGJ;

namespace JSON.GTA.Logistics.STGJ
{
    public class STGJLogistics : ILogistics2, IDisposable
    {

        public LogisticsCompany Company { get; set; }

        public STGJLogistics(LogisticsCompany company)
        {
            Company = company;

            Helper.Company = company;

        }
        public Boolean CreateOrders(ReadOnlyCollection<LogisticsOrder2> datas, ShopType type)
        {
            return CreateOrder.ShowDialog(datas, type);
        }
        public LogisticsResult2 QueryLogisticsInfo(LogisticsPackage package, ShopType type)
        {
            try
            {
                // The body is {"orderNo":"<PackageCode>"}; a package code of AB12 gives
                // {"orderNo":"AB12"}.
                String json = "{\"orderNo\":" + "\"" + package.PackageCode + "\"" + "}";
                var cacheResult = JObject.Parse(Helper.RequestClient("findOrder", json));

                // Success needs code "0" and a blank message; any other reply is thrown as
                // "code:message". On success only the first data element's transportNo is
                // returned.
                if ((cacheResult["code"]).Value<string>().Equals("0") && string.IsNullOrWhiteSpace(cacheResult.Value<string>("message")))
                {
                    var returndata = cacheResult["data"].Value<JArray>();
                    var returndata_first = returndata[0].Value<string>("transportNo");
                    MessageBoxHelper.ShowMessage("获取成功");
                    return new LogisticsResult2(returndata_first, null, null, null, package.PostAccountId);
                }
                else
                {
                    throw new Exception(string.Format("{0}:{1}", cacheResult["code"].Value<string>(), cacheResult.Value<string>("message")));
                }
            }
            catch (Exception ex)
            {
                // Every failure, including the one thrown above, leaves as a new Exception
                // carrying only the message text.
                throw new Exception(ex.Message);
            }
        }

        public Boolean GetPrintLabels(LogisticsPackage[] packageList, ShopType type)
        {
            var list = new List<String>();

            foreach (var item in packageList) { list.Add(item.PackageCode); }

            return new PrintLabels(list.ToArray()).ShowDialog() == true;
        }


        public void Dispose()
        {
           
        }
    }
}
