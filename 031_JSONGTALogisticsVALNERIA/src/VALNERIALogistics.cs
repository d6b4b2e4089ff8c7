/*
 * Implements ILogistics2 for one company. The constructor stores the company both on the instance
 * and in the static Helper.Company that the windows and credential helpers read, so an instance
 * must exist before those windows open. Order creation and label printing go to modal windows. A
 * tracking lookup posts a form request to the address from Helper.GetSubUri and reads the tracking
 * number from the JSON reply.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using JSON.GTA.API.Contract;
using JSON.GTA.ControlLibrary;

namespace JSON.GTA.Logistics.VALNERIA
{
    /// <summary>
    /// 贝发运接口
    /// </summary>
    public class VALNERIALogistics : ILogistics2
    {
        #region ILogistics Members
        /// <summary>
        /// 物流公司
        /// </summary>
        public LogisticsCompany Company
        {
            get;
            set;
        }
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="company"></param>
        public VALNERIALogistics(LogisticsCompany company)
        {
            Company = company;
            // Helper.Company is static, so constructing an instance for another company switches
            // it for all code that reads Helper.Company.
            Helper.Company = company;
        }
        /// <summary>
        /// 批量提交订单
        /// </summary>
        /// <param name="datas"></param>
        /// <returns></returns>
        public bool CreateOrders(ReadOnlyCollection<LogisticsOrder2> datas,ShopType type)
        {
            return CreateOrder.ShowDialog(datas,type);
        }
        /// <summary>
        /// 查询 物流信息
        /// </summary>
        /// <param name="package"></param>
        /// <returns></returns>
        public LogisticsResult2 QueryLogisticsInfo(LogisticsPackage package, JSON.GTA.API.Contract.ShopType type)
        {
            try
            {
                var accountInfos = LogisticsClientHelper.Read(Helper.Company);
                // The stored credentials must pass this check before any request is made; the
                // first entry is then sent as appToken.
                if (LinqExtension.IsEmptyAndGreaterThanZero(accountInfos))
                {
                    string jsonStr = GetTrackJsonStr(package.PostAccountId);
                    string logisticsResultStr = string.Empty;
                    using (NewWebClient wc = new NewWebClient(6000))
                    {
                        wc.Headers[System.Net.HttpRequestHeader.ContentType] = "application/x-www-form-urlencoded";

                        // The form-encoded body carries serviceMethod GetTrackNo and a paramsJson
                        // holding the package's PostAccountId as serial_no.
                        byte[] responseArray = wc.UploadData(Helper.GetSubUri(), Encoding.UTF8.GetBytes(string.Format("appToken={0}&serviceMethod={1}&paramsJson={2}", accountInfos[0], "GetTrackNo", jsonStr)));

                        logisticsResultStr = Encoding.UTF8.GetString(responseArray);
                    }
                    var jObject = JObject.Parse(logisticsResultStr);
                    // success must be the string 1; then data.server_hawbcode becomes the tracking
                    // number and is returned with the PostAccountId, while any other value throws
                    // with the cnmessage text.
                    if(jObject["success"].Value<string>().Equals("1"))
                    { 
                        var dataJToken = jObject["data"];
                        var trackingNumber = dataJToken.Value<string>("server_hawbcode");

                        MessageBoxHelper.ShowMessage("获取成功");
                        return new LogisticsResult2(trackingNumber, null, null, null,package.PostAccountId, null, null, null);
                    }
                    else
                    {
                        throw new Exception(jObject["cnmessage"].Value<string>());
                    }
                }
                else
                {
                    throw new Exception("授权信息为空,请去提交界面填写授权信息.");
                }
            }
            catch(Exception ex)
            {
                // Every failure, including the explicit throws above and any network or parse
                // error, is rethrown as a plain Exception that carries only the original message.
                throw new Exception(ex.Message);
            }
        }
        private string GetTrackJsonStr(string trackingNumber)
        {
            // Builds a one-field object: a tracking number X1 gives {"serial_no":"X1"}.
            return JsonConvert.SerializeObject(new { serial_no = trackingNumber });
        }

        public bool GetPrintLabels(LogisticsPackage[] packageList,ShopType type)
        {
            // Tracking numbers are passed in package order, and the result is true only when the
            // PrintLabels dialog closes with DialogResult true.
            List<string> l = new List<string>();
            foreach(var e in packageList)
            {
                l.Add(e.TrackingNumber);
            }
            return new PrintLabels(l.ToArray()).ShowDialog() == true;
        }
        #endregion

        #region IDisposable Members

        /// <summary>
        /// Nothing is held between calls, so there is nothing to release.
        /// </summary>
        public void Dispose()
        {
        }

        #endregion
    }
}
