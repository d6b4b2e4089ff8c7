/*
 * Implements the logistics interface for the companies handled here. Constructing it records the
 * company both on the instance and in the static Helper.Company that the rest of the module reads.
 * Order creation and label printing open dialogs and return whether they ended with a true result.
 * QueryLogisticsInfo posts a waybill lookup using the first stored credential and returns the code
 * from the reply.
 */
using JSON.GTA.API.Contract;
using JSON.GTA.ControlLibrary;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;

namespace JSON.GTA.Logistics.WELVIRIO
{
    public class WELVIRIOLogistics : ILogistics2, IDisposable
    {
        public LogisticsCompany Company { get; set; }

        public WELVIRIOLogistics(LogisticsCompany company)
        {
            this.Company = company;
            // Static and shared, so the most recently constructed instance decides the company for
            // Helper, the login dialog and Order.
            Helper.Company = company;
        }

        public bool CreateOrders(ReadOnlyCollection<LogisticsOrder2> datas, ShopType type)
        {
            return CreateOrder.ShowDialog(datas, type);
        }

        public LogisticsResult2 QueryLogisticsInfo(LogisticsPackage package, ShopType type)
        {
            try
            {
                string[] CusPas = LogisticsClientHelper.Read(Helper.Company);
                // When this check on the stored credentials fails, the method throws, asking the
                // user to enter authorization details.
                if (CusPas.IsEmptyAndGreaterThanZero())
                {
                    // The first stored credential is sent as apiKey, with type 2 and the package
                    // code as id, in a form-encoded body.
                    string str = string.Format("apiKey={0}&type={1}&id={2}", CusPas[0], "2", package.PackageCode);

                    using (var client = new NewWebClient(6000))
                    {
                        client.Headers[HttpRequestHeader.ContentType] = "application/x-www-form-urlencoded";
                        var text = Encoding.UTF8.GetString(client.UploadData(string.Format("{0}waybill/searchWaybill", Helper.GetUri("")), Encoding.UTF8.GetBytes(str)));
                        var json = JObject.Parse(text);
                        // Only status "200" counts as success. The reply's data.code becomes the
                        // first value of the result, alongside PostAccountId, and a message box
                        // reports success before returning.
                        if (json["status"].Value<string>().Equals("200"))
                        {
                            var re = json["data"].Value<string>("code");
                            MessageBoxHelper.ShowMessage("获取成功");
                            return new LogisticsResult2(re, null, null, null, package.PostAccountId, null, null, null);
                        }
                        throw new Exception(json["msg"].Value<string>());
                    }
                }
                throw new Exception("授权信息为空,请去提交界面填写授权信息.");
            }
            catch (Exception ex)
            {
                // Every failure is rethrown as a plain Exception carrying only the message.
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// 订单状态码转换中文
        /// 新订单=01，已分仓=91，审核=03，发货中—94，已发货=95，关闭=98，作废=07
        /// </summary>
        /// <param name="str">接口返回的订单状态码</param>
        /// <returns>转换后的中文</returns>
        public string orderStatus(string str)
        {
            // Unknown codes come back unchanged; for example, "95" gives 已发货 and "99" stays "99".
            switch (str)
            {
                case "01":
                    str = "制单";
                    break;
                case "91":
                    str = "已分仓";
                    break;
                case "03":
                    str = "审核";
                    break;
                case "94":
                    str = "发货中";
                    break;
                case "95":
                    str = "已发货";
                    break;
                case "98":
                    str = "关闭";
                    break;
                case "07":
                    str = "作废";
                    break;
                default:
                    break;
            }

            return str;
        }

        /// <summary>
        /// 格单号集合转Json数据
        /// </summary>
        /// <param name="postAccountId">格单号</param>
        /// <returns></returns>
        private string GetTrackJsonStr(string postAccountId)
        {
            // Wraps one number in an array, so "X1" serializes as {"Number":["X1"]}.
            ArrayList numbers = new ArrayList() { postAccountId };
            var jsonData = new { Number = numbers };
            return JsonConvert.SerializeObject(jsonData);
        }

        public bool GetPrintLabels(LogisticsPackage[] packageList, ShopType type)
        {
            List<string> lists = new List<string>();
            // Tracking numbers are collected in package order; a null package list throws here.
            foreach (var d in packageList)
            {
                lists.Add(d.TrackingNumber);
            }
            // True only when the print dialog closes with DialogResult true; false or null gives
            // false.
            return new PrintLabels(lists.ToArray()).ShowDialog() == true;
        }

        public void Dispose()
        {

        }
    }
}
