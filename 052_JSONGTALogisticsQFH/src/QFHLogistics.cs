/*
 * Adapts one logistics company to the host's ILogistics2 and ILogistics5 contracts. Order creation
 * and label printing are handed to dialogs, while tracking lookup and PDF label fetch post JSON to
 * Helper.Url endpoints through WebClient. Each request carries the stored account token as
 * userToken and an MD5 sign built from the token plus request fields. Each JSON reply is checked
 * for success and otherwise turned into an Exception holding its code and msg. PostAccountId is
 * read as a dash-separated value whose first segment is sent as the account.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows;
using JSON.GTA.API.Contract;
using JSON.GTA.BLL;
using JSON.GTA.Entity;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Net;
using System.Linq;
using System.Text;

namespace JSON.GTA.Logistics.QFH{
    public class QFHLogistics : ILogistics2, ILogistics5 {
        public LogisticsCompany Company {
            get {
                return LogisticsCompany.QFH;
            }
        }

        public bool CreateOrders(ReadOnlyCollection<LogisticsOrder2> datas, ShopType type) {
            // Passes the orders straight to CreateOrder.ShowDialog and returns its result.
            return CreateOrder.ShowDialog(datas, type);
        }

        public LogisticsResult2 QueryLogisticsInfo(LogisticsPackage package,ShopType type) {

            // Stops with an exception before any request when login details have not been filled
            // in.
            if (Helper.ValidationLogin()) {
                string[] accountPwd = Helper.GetAccountPwd();
                using (WebClient webClient = new WebClient()) {
                    webClient.Headers["userToken"] = accountPwd[0];
                    webClient.Headers["Content-Type"] = "application/json;charset=utf-8";
                    // The sign is MD5 of token, first dash segment of PostAccountId and
                    // PackageCode, in that order; e.g. token "T", PostAccountId "A-W", PackageCode
                    // "P" signs "TAP".
                    webClient.Headers["sign"] = Helper.GetStrMd5(accountPwd[0] + package.PostAccountId.Split('-')[0] + package.PackageCode);
                    var body = new
                    {
                        PostAccountId = package.PostAccountId.Split('-')[0],
                        orderNo = package.PackageCode
                    };
                    byte[] responseData = webClient.UploadData(Helper.Url + "/order/orderCallback", "post", System.Text.Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(body)));

                    JObject result = JObject.Parse(
                   System.Text.Encoding.UTF8.GetString(
                  responseData
                       )
                   );
                    if (result["success"].Value<bool>()) {
                        // When logistics_no yields null, a fallback message is returned as the
                        // tracking number instead.
                        return new LogisticsResult2(result["logistics_no"].Value<string>() ?? "请稍后重新获取", null, null, null, package.PackageCode, null, null,null);
                    } else {
                        throw new Exception(result["code"].Value<string>() + "：" + result["msg"].Value<string>());
                    }
                }
            } else {
                throw new Exception("需填写授权信息才能更新物流信息");
            }

          
        }

        public bool GetPrintLabels(LogisticsPackage[] packageList, ShopType type) {
        
           // True only when the dialog returns true; false or null both count as not printed.
           return new PrintLabels(packageList.ToArray()).ShowDialog() == true;

        }

        public void Dispose() {
           
        }

        /// <summary>
        /// Fetches a label for one packet and returns its raw bytes, either downloaded from a
        /// returned URL or decoded from returned base64.
        /// </summary>
        public byte[] GetPdfLabel(LogisticsPacket package, ShopType type) {
            String channelCode_One = String.Empty;
            string channelCode_F = String.Empty;
            // Only a value with a dash fills both fields; e.g. "A-W" sends PostAccountId "A" and
            // warehouseCode "W", while "A" leaves both empty.
            if (package.PostAccountId.Split('-').Count()>1)
            {
                channelCode_One = package.PostAccountId.Split('-')[0];
                channelCode_F = package.PostAccountId.Split('-')[1];
            }
            var body = new
            {
                channelCode = package.PackageId,
                PostAccountId = channelCode_One,
                orderNo = package.TrackNumber,
                warehouseCode = channelCode_F,
                isRePrint="N",
                pdfType="N",
                pdfSize="0"
            };
            using (WebClient webClient = new WebClient()) {
                string[] accountPwd = Helper.GetAccountPwd();
                webClient.Headers["userToken"] = accountPwd[0];
                // Unlike the tracking query, this sign also appends PackageId and TrackNumber
                // after the account segment.
                webClient.Headers["sign"] =
                    Helper.GetStrMd5(accountPwd[0] + package.PostAccountId.Split('-')[0] + package.PackageId+package.TrackNumber);
                webClient.Headers["Content-Type"] = "application/json;charset=utf-8";
                JObject result = JObject.Parse(
               System.Text.Encoding.UTF8.GetString(
              webClient.UploadData(Helper.Url + "/order/printOrder", "post", System.Text.Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(body)))
                   )
               );
                if (result["success"].Value<bool>()) {
                    // A type of "1" means the reply holds a URL to download; any other type is
                    // read from its base64 field.
                    if (result["type"].Value<string>().Equals("1")) {
                        return getBety(result["url"].Value<string>());
                    } else {
                        return Convert.FromBase64String(result["base64"].Value<string>());
                    }
                } else {
                    throw new Exception(result["code"].Value<string>() + "：" + result["msg"].Value<string>());
                }
            }
        }

        /// <summary>
        /// Downloads the bytes at the given URL with a fresh WebClient, without the auth headers.
        /// </summary>
        private static byte[] getBety(string item) {
            using (WebClient webClient = new WebClient()) {
                return  webClient.DownloadData(item);
               
            }

           
        }
    }
}
