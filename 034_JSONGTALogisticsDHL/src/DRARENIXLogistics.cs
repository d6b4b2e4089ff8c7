/*
 * Implements ILogistics2 by handing order creation to the CreateOrder dialog and label printing to
 * PrintLabels. Tracking lookups are a form POST to the host from Helper.GetSubUri. The constructor
 * copies its company into the static Helper.Company, which the dialogs, address files and
 * credential reads rely on, so an instance must be built before any of them is used.
 */
using JSON.GTA.API.Contract;
using JSON.GTA.ControlLibrary;
using JSON.GTA.Utilities;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net;
using System.Text;

namespace JSON.GTA.Logistics.DHL
{
    public class DRARENIXLogistics : ILogistics2
    {
        public DRARENIXLogistics(LogisticsCompany company)
        {
            Company = company;
            Helper.Company = company;
        }


        public LogisticsCompany Company { get; set; }

        public bool CreateOrders(ReadOnlyCollection<LogisticsOrder2> datas, ShopType type)
        {
            return CreateOrder.ShowDialog(datas, type, Company);
        }

        public LogisticsResult2 QueryLogisticsInfo(LogisticsPackage package, ShopType type)
        {
            try
            {
                // Credentials are read for the shared Helper.Company rather than the Company
                // property, though the constructor sets both to the same value.
                string[] accountArr = LogisticsClientHelper.Read(Helper.Company);
                // The request is sent only when IsEmptyAndGreaterThanZero accepts the array, and
                // accountArr[0] becomes apiKey; otherwise the missing-credentials exception below
                // is thrown.
                if (LinqExtension.IsEmptyAndGreaterThanZero(accountArr))
                {
                    string postData = string.Format("apiKey={0}&type={1}&id={2}", accountArr[0], "2", package.PackageCode);
                    using (NewWebClient wc = new NewWebClient(6000))
                    {
                        wc.Headers[HttpRequestHeader.ContentType] = "application/x-www-form-urlencoded";
                        // GetSubUri's value ends in "/", so the path is appended directly to it.
                        byte[] responseData = wc.UploadData(string.Format("{0}waybill/searchWaybill", Helper.GetSubUri()), Encoding.UTF8.GetBytes(postData));
                        JObject response = JObject.Parse(Encoding.UTF8.GetString(responseData));

                        // status is compared as a string with "200"; any other value throws the
                        // text in msg.
                        if (response["status"].Value<string>().Equals("200"))
                        {
                            var waybillCode = response["data"].Value<string>("code");
                            MessageBoxHelper.ShowMessage("获取成功");
                            // Only the waybill code and the package's PostAccountId are filled in;
                            // the other result fields stay null.
                            return new LogisticsResult2(waybillCode, null, default(Double?), default(Double?), package.PostAccountId, null, null, null);
                        }
                        throw new Exception(response["msg"].Value<string>());
                    }
                }
                throw new Exception("授权信息为空,请去提交界面填写授权信息.");
            }

            catch (Exception ee)
            {
                // Every failure, including a missing status field or a JSON parse error, reaches
                // the caller as a plain Exception that carries only the original message.
                throw new Exception(ee.Message);
            }
        }




        /// <summary>
        /// Turns a known status code into its Chinese label; any code not listed comes back
        /// unchanged.
        /// </summary>
        public string orderStatus(string status)
        {
            switch (status)
            {
                case "01":
                    status = "制单";
                    break;
                case "91":
                    status = "已分仓";
                    break;
                case "03":
                    status = "审核";
                    break;
                case "94":
                    status = "发货中";
                    break;
                case "95":
                    status = "已发货";
                    break;
                case "98":
                    status = "关闭";
                    break;
                case "07":
                    status = "作废";
                    break;
            }
            return status;
        }

        /// <summary>
        /// 获取跟多易查询参数
        /// </summary>
        /// <param name="postAccountId">快递单号</param>
        /// <returns></returns>
        private string GetTrackJsonStr(string postAccountId)
        {
            return JsonConvert.SerializeObject(new TrackRequest<ArrayList>(new ArrayList() { postAccountId }));
        }

        public bool GetPrintLabels(LogisticsPackage[] packageList, ShopType type)
        {
            var postAccountIds = new List<string>();
            // One id is added per package, in order, with a null PostAccountId added as null. The
            // method returns true only when PrintLabels closes with DialogResult true.
            foreach (var package in packageList)
            {
                postAccountIds.Add(package.PostAccountId);
            }
            return new PrintLabels(postAccountIds.ToArray()).ShowDialog() == true;
        }

        public void Dispose()
        {

        }

    }
}
