/*
 * Connects one logistics company to the ILogistics2 contract. Order creation and label printing
 * are handed off to the CreateOrder and PrintLabels dialogs. Tracking lookup posts a JSON request
 * to the service directly. The company is also copied into the static Helper.Company, which every
 * instance shares, and GetPrintJsoData sets it again before reading the token.
 */
using JSON.GTA.API.Contract;
using JSON.GTA.ControlLibrary;
using JSON.GTA.Entity;
using JSON.GTA.Utilities;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Net;
using System.Resources;

namespace JSON.GTA.Logistics.SYBERIX
{
    public class SYBERIXLogistics : ILogistics2, IDisposable
    {

        public LogisticsCompany Company { get; set; }

        public SYBERIXLogistics(LogisticsCompany company)
        {
            Company = company;
            // Because Helper.Company is static, it holds the company of the most recently built
            // instance until GetPrintJsoData reassigns it.
            Helper.Company = company;
        }



        public bool CreateOrders(ReadOnlyCollection<LogisticsOrder2> datas, ShopType type)
        {
            // Only opens the dialog and returns whatever CreateOrder.ShowDialog reports.
            return CreateOrder.ShowDialog(datas, type, Company);
        }




        public LogisticsResult2 QueryLogisticsInfo(LogisticsPackage package, ShopType type)
        {
            try
            {
                string s = string.Empty;
                // The request body sends the package's PostAccountId as identity, with type
                // getLabel.
                string Json = GetPrintJsoData(package.PostAccountId);
                using (NewWebClient webClient = new NewWebClient(6000))
                {
                    webClient.Headers[HttpRequestHeader.ContentType] = "application/json";
                    s = System.Text.Encoding.UTF8.GetString(webClient.UploadData(string.Format("{0}default/api/rto-do", Helper.GetSubUri()), "post", System.Text.Encoding.UTF8.GetBytes(Json)));
                }
                var response = JObject.Parse(s);
                // A ret of "0" means success: TrackingNumber from the reply becomes the waybill
                // code, returned with the unchanged PostAccountId. Any other ret throws with the
                // reply's msg text.
                if (response["ret"].Value<string>().ToString() == "0")
                {
                    string NewWaybillCodes = response["TrackingNumber"].Value<string>();
                    MessageBoxHelper.ShowMessage("获取成功");
                    return new LogisticsResult2(NewWaybillCodes, null, null, null, package.PostAccountId, null, null, null);
                }
                else
                {
                    throw new Exception(response["msg"].Value<string>());
                }
            }
            catch (Exception e)
            {

                // Every failure, including network and JSON parse errors, leaves as a plain
                // Exception that keeps only the message.
                throw new Exception(e.Message);
            }
        }

        private string GetPrintJsoData(string postAccountId)
        {
            Helper.Company = Company;
            // Element 0 of the stored client data becomes the first field of the request body.
            string[] company = LogisticsClientHelper.Read(Company);
            var token = Helper.GetToken();
            return JsonConvert.SerializeObject(new
            {
                taobao_user_nick = company[0],
                request_from = 1,
                type = "getLabel",
                accessKey = token,
                identity = postAccountId
            });
        }

        public bool GetPrintLabels(LogisticsPackage[] packageList, ShopType type)
        {
            var l = new List<string>();

            foreach (var item in packageList)
            {
                l.Add(item.PostAccountId);
            }
            // Only each package's PostAccountId reaches the print dialog. The result is true only
            // when the dialog returns true, so a false or null DialogResult gives false.
            return new PrintLabels(l.ToArray()).ShowDialog() == true;
        }




        public void Dispose()
        {

        }
    }
}
