/*
 * Provides this provider's logistics entry points: creating orders through the CreateOrder dialog,
 * querying the tracking number of an outbound order, and opening a label-printing dialog. The
 * query builds the same signed JSON envelope as the order view model and posts it to Helper.GetUrl
 * with an Authorization header. It then reads the first row of the returned list. Company reports
 * one fixed value, and Dispose does nothing.
 */
using JSON.GTA.API.Contract;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Web.Security;

namespace JSON.GTA.Logistics.Winit
{
    public class WinitLogistics : ILogistics2, IDisposable
    {
        #region ILogistics2 Members

        /// <summary>
        /// 快递公司
        /// </summary>
        public LogisticsCompany Company
        {
            // Returns the same value that MappingWays passes to LogisticsHelper, so mapping and
            // this provider agree on the company.
            get { return LogisticsCompany._wn_Conglomerate; }
        }

        /// <summary>
        /// 创建订单
        /// </summary>
        public bool CreateOrders(ReadOnlyCollection<LogisticsOrder2> datas, ShopType type)
        {
            return CreateOrder.ShowDialog(datas, type);
        }

        /// <summary>
        /// 查询面单
        /// </summary>
        public LogisticsResult2 QueryLogisticsInfo(LogisticsPackage package, ShopType type)
        {
            // Posts queryOutboundOrder with the package's PostAccountId as orderNo.
            var postdata = GetPostDataJsonStr(GetPostDataJson(package.PostAccountId), "queryOutboundOrder");
            string msg = string.Empty;
            using (var httpManager = new System.Net.WebClient())
            {
                var auths = Helper.GetAccount();
                httpManager.Headers["Content-Type"] = "application/json";
                var channel = new List<MyTypes>();
                httpManager.Headers["Authorization"] = Helper.GetAuthorization();
                try
                {
                    msg = System.Text.Encoding.UTF8.GetString(httpManager.UploadData(Helper.GetUrl(), "POST", System.Text.Encoding.UTF8.GetBytes(postdata)));

                    if (!string.IsNullOrWhiteSpace(msg))
                    {
                        var jsonData = JObject.Parse(msg);

                        // A reply code other than "0" throws with the code and message. A blank
                        // reply, or a "0" reply whose list is empty, falls through to the generic
                        // exception below.
                        if (jsonData.Value<string>("code").Equals("0"))
                        {
                            var data = jsonData.Value<JObject>("data");

                            var rows = data.Value<JArray>("list");

                            // Only the first row is used. An empty tracking number throws a
                            // retry-later message; any other value is returned with the package's
                            // PostAccountId and ActualCarrier.
                            foreach (var row in rows)
                            {
                                var number = row.Value<string>("trackingNum");
                                if (number == "") { throw new Exception("正在分配，请稍后重试"); }
                                return new LogisticsResult2(number, null, default(double?), default(double?), package.PostAccountId, null, null, null, package.ActualCarrier);
                            }
                        }
                        else
                        {
                            var code = jsonData.Value<string>("code");
                            var message = jsonData.Value<string>("msg");
                            throw new Exception(String.Format("Code:{0},Message:{1}", code, message));
                        }
                    }
                    throw new Exception("货物物流信息无效，请重试或联系客服");

                }
                catch (Exception ex)
                {

                    // Every failure, including the exceptions thrown above, is rethrown as a new
                    // plain exception carrying only its message, so callers see the text but not
                    // the original type.
                    throw new Exception(ex.Message);

                }
            }
        }
        /// <summary>
        /// Same envelope and signature rules as the copy in ViewModel. A change to the fixed values
        /// must be mirrored in GetSign and in that other copy.
        /// </summary>
        private string GetPostDataJsonStr(object data, string method)
        {
            var auths = Helper.GetAccount();
            var timestramp = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            var sign = GetSign(data, method, timestramp, auths);

            var request = new
            {
                action = method,
                app_key = auths[0],
                data = data,
                format = "json",
                language = "zh_CN",
                platform = "SELLERERP",
                sign = sign,
                sign_method = "md5",
                timestamp = timestramp,
                version = "1.0"
            };
            return JsonConvert.SerializeObject(request);
        }

        private string GetSign(object data, string method, string timestamp, string[] auths)
        {
            var sb = new System.Text.StringBuilder();
            sb.Append(auths[2]);
            sb.AppendFormat("action{0}", method);
            sb.AppendFormat("app_key{0}", auths[0]);
            sb.AppendFormat("data{0}", JsonConvert.SerializeObject(data));
            sb.Append("formatjson");
            sb.Append("platformSELLERERPsign_methodmd5");
            sb.AppendFormat("timestamp{0}", timestamp);
            sb.Append("version1.0");
            sb.Append(auths[2]);
            return FormsAuthentication.HashPasswordForStoringInConfigFile(sb.ToString(), "MD5");
        }

        class OrderNumParams
        {
            public string orderNo { get; set; }
        }
        /// <summary>
        /// Returns the JSON text of the object rather than the object itself. The envelope's data
        /// field and the signed data segment therefore carry it as a quoted string, e.g.
        /// "{\"orderNo\":\"X1\"}".
        /// </summary>
        private object GetPostDataJson(string ordernum)
        {
            OrderNumParams onp = new OrderNumParams()
            {
                orderNo = ordernum
            };
            return JsonConvert.SerializeObject(onp);
        }

        /// <summary>
        /// 打印面单
        /// </summary>
        public bool GetPrintLabels(LogisticsPackage[] packageList, ShopType type)
        {
            // Requires a valid login, then collects each package's PostAccountId and opens
            // PrintLabels with them. It returns true only when that dialog returns true. An empty
            // package list or a failed login returns false without opening the print dialog.
            if (Helper.ValidationLogin())
            {
                var pkids = new List<string>();
                foreach (var p in packageList)
                {
                    pkids.Add(p.PostAccountId);
                }
                if (pkids.Count >= 1)
                {
                    return new PrintLabels(pkids.ToArray()).ShowDialog() == true;
                }
            }
            return false;
        }

        public void Dispose()
        {
        }

        #endregion
    }
}
