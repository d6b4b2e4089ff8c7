/*
 * Serves as the China Postal logistics plug-in entry point: the constructor records the company
 * both on the instance and in the static Helper, and the other methods hand work to dialogs or to
 * Helper. Order creation and label printing open modal windows and report whether the user
 * confirmed them. GetPdfLabel fetches a label from the remote service and turns its hex payload
 * into bytes. Because Helper.Company is static, the constructor must run before any Helper call
 * that builds a service address or reads accounts.
 */
using JSON.GTA.API.Contract;
using JSON.GTA.ControlLibrary;
using JSON.GTA.Logistics;
using JSON.GTA.Logistics.ChinaPostalNew;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;

namespace JSON.GTA.Logistics.ChinaPostalNew
{
    public class ChinaPostalNewLogistics : ILogistics2, IDisposable, ILogistics5
    {
        /// <summary>
        /// Gets or sets the logistics company.
        /// </summary>
        /// <value>
        /// The logistics company.
        /// </value>
        public LogisticsCompany Company { get; set; }

        public ChinaPostalNewLogistics(LogisticsCompany company)
        {
            this.Company = company;
            // Helper.GetSubUri and Helper.GetAccounts read this static value, so the most recently
            // constructed instance decides the company for all later Helper calls.
            Helper.Company = company;
        }

        /// <summary>
        /// 批量创建物流订单
        /// </summary>
        /// <param name="datas"></param>
        /// <param name="type"></param>
        /// <returns></returns>
        public bool CreateOrders(ReadOnlyCollection<LogisticsOrder2> datas, ShopType type)
        {
            return CreateOrder.ShowDialog(datas, type);
        }

        public LogisticsResult2 QueryLogisticsInfo(LogisticsPackage package, ShopType type)
        {
            throw new NotSupportedException();
        }

        private string GetTrackJsonStr(string postAccountId)
        {
            var param = new ArrayList();
            param.Add(postAccountId);
            // Wraps the single id in a list, so an id of "A1" serializes as
            // {"PostAccountId":["A1"]}.
            var jsonLogistics = new
            {
                PostAccountId = param
            };
            return JsonConvert.SerializeObject(jsonLogistics);
        }

        /// <summary>
        /// 获取标签
        /// </summary>
        /// <param name="packageList"></param>
        /// <param name="type"></param>
        /// <returns></returns>
        public bool GetPrintLabels(LogisticsPackage[] packageList, ShopType type)
        {
            List<string> CodeList = new List<string>();
            foreach (LogisticsPackage package in packageList)
            {
                CodeList.Add(package.TrackingNumber);
            }
            // Tracking numbers are passed in package order; a dialog result of false or null both
            // give false.
            return new PrintLabels(CodeList.ToArray()).ShowDialog() == true;
        }

        public void Dispose()
        {
        }

        public byte[] GetPdfLabel(LogisticsPacket package, ShopType type)
        {
            // The tracking number is sent as the bar code with page type "RM"; the reply is read
            // as JSON with success, data, err_code and msg fields.
            var jsonReuslt = Newtonsoft.Json.Linq.JObject.Parse(Helper.GetPostData(package.TrackNumber, "RM"));
            if (jsonReuslt["success"].Value<bool>())
            {
                return Helper.HexStringToByteArray(jsonReuslt["data"].Value<string>());
            }
            else
            {
                // A failed reply becomes an exception whose message is err_code and msg joined by
                // a colon.
                throw new Exception(string.Format("{0}:{1}", jsonReuslt["err_code"].Value<string>(), jsonReuslt["msg"].Value<string>()));
            }
        }

    }

}
