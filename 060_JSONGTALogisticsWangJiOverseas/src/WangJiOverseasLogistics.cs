/*
 * Implements the WangJi overseas carrier for the logistics contract. Order creation is handed to a
 * dialog, and tracking lookup calls the server's getServerProvider endpoint for the package's
 * posting account, authenticated with the logged-in account's token. The lookup needs a passed
 * login check, reads the JSON reply's meta block to decide success, and builds the result from the
 * data block's trackCode. Label printing is not supported, and Dispose has nothing to release.
 */
using System;
using System.Collections.ObjectModel;
using System.Text;
using System.Net;
using JSON.GTA.API.Contract;
using Newtonsoft.Json.Linq;

namespace JSON.GTA.Logistics.WangJiOverseas
{
    class WangJiOverseasLogistics : ILogistics2, IDisposable
    {
        #region 属性实现
        /// <summary>
        /// 物流公司
        /// </summary>
        public LogisticsCompany Company { get { return LogisticsCompany.WangJiOverseas; } }
        #endregion

        #region 接口实现
        /// <summary>
        /// 创建运单
        /// </summary> 
        public bool CreateOrders(ReadOnlyCollection<LogisticsOrder2> datas, ShopType type)
        {
            // The dialog's boolean result is returned unchanged; this method sends nothing itself.
            return CreateOrder.ShowDialog(datas, type);
        }
        /// <summary>
        /// 查询物流轨迹
        /// </summary>
        /// <param name="package"></param>
        /// <param name="type"></param>
        /// <returns></returns>
        public LogisticsResult2 QueryLogisticsInfo(LogisticsPackage package, ShopType type)
        {
            if (Helper.ValidationLogin())
            {
                using (var request = new WebClient())
                {
                    try
                    {
                        var accountId = package.PostAccountId;
                        request.Headers[HttpRequestHeader.ContentType] = "application/json";
                        request.Headers["access_token"] = Helper.Account.Token;
                        // The account id is appended to the path, so account 42 requests ServerUrl
                        // followed by api/public/getServerProvider/42, and the raw bytes are
                        // decoded as UTF-8.
                        var result = Encoding.UTF8.GetString(request.DownloadData(Helper.ServerUrl + string.Format("api/public/getServerProvider/{0}", accountId)));
                        if (!string.IsNullOrWhiteSpace(result))
                        {
                            var response = JObject.Parse(result);
                            var meta = response.Value<JObject>("meta");
                            // Success needs both meta.success true and meta.code equal to the
                            // string "0"; otherwise the server's message becomes the exception
                            // text.
                            if (meta.Value<bool>("success") && meta.Value<string>("code") == "0")
                            {
                                var data = response.Value<JObject>("data");
                                // Only trackCode is read from the reply; the other result fields
                                // stay null and the carrier is echoed from the package.
                                return new LogisticsResult2(data.Value<string>("trackCode"), null, null, null, null, null, null, null, package.ActualCarrier);
                            }
                            else
                            {
                                throw new Exception(meta.Value<string>("message"));
                            }
                        }
                        else
                        {
                            throw new Exception("更新物流信息异常，请联系客服！");
                        }
                    }
                    catch (Exception ex)
                    {
                        // Every failure above reaches the caller as a plain Exception carrying
                        // only the original message.
                        throw new Exception(ex.Message);
                    }
                }
            }
            else
            {
                // When the login check fails, no request is made.
                throw new NotSupportedException();
            }
        }
        /// <summary>
        /// 释放资源
        /// </summary>
        public void Dispose() { }
        /// <summary>
        /// 打印面单
        /// </summary>
        /// <param name="packageList"></param>
        /// <param name="type"></param>
        /// <returns></returns>
        public bool GetPrintLabels(LogisticsPackage[] packageList, ShopType type) {
            throw new NotSupportedException();
        }
        #endregion
    }
}
