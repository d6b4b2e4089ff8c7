namespace JSON.GTA.Logistics.TELVEZO
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using Newtonsoft.Json;
    using Newtonsoft.Json.Linq;

    using JSON.GTA.API.Contract;
    using JSON.GTA.ControlLibrary;

    /// <summary>
    /// The drarenix logistics.
    /// </summary>
    public class DRARENIXLogistics : ILogistics2, IDisposable
    {
        /// <summary>
        /// Gets or sets the company.
        /// </summary>
        public LogisticsCompany Company { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="DRARENIXLogistics"/> class.
        /// </summary>
        /// <param name="company">
        /// The company.
        /// </param>
        public DRARENIXLogistics(LogisticsCompany company)
        {
            Company = company;
            // Helper keeps the company statically; CreateOrder's title and the tracking query read
            // it from there.
            Helper.Company = company;
        }

        /// <summary>
        /// 订单提交
        /// </summary>
        /// <param name="datas">数据</param>
        /// <param name="type">The type.</param>
        /// <returns>
        /// 布尔值
        /// </returns>
        public bool CreateOrders(ReadOnlyCollection<LogisticsOrder2> datas, ShopType type)
        {
            return CreateOrder.ShowDialog(datas, type, Company);
        }

        /// <summary>
        /// The query logistics info.
        /// </summary>
        /// <param name="package">
        /// The package.
        /// </param>
        /// <param name="type">
        /// The type.
        /// </param>
        /// <returns>
        /// The <see cref="LogisticsResult2"/>.
        /// </returns>
        public LogisticsResult2 QueryLogisticsInfo(LogisticsPackage package, ShopType type)
        {
            try
            {
                // Tracking is queried only when saved login details exist; otherwise the user is
                // asked to enter them on the submit screen.
                if (LogisticsClientHelper.Read(Helper.Company).IsEmptyAndGreaterThanZero()) //如果授权信息不为空
                {
                    //数据
                    var jsonStr = this.GetTrackJsonStr(package.PackageCode);

                    //访问URL
                    using (var webClient = new NewWebClient(6000))
                    {
                        // Helper.RequestClient makes the call; the NewWebClient above is only
                        // created and disposed and is not used for it.
                        var response = JObject.Parse(Helper.RequestClient("waybillNo/query", jsonStr));
                        // A "code" of "0" means success; any other code throws with the service's
                        // "msg" text.
                        if (response["code"].Value<string>().Equals("0"))
                        {
                            var code = response["data"].Value<string>("waybillNo");
                            MessageBoxHelper.ShowMessage("获取成功");
                            // Only the waybill number is filled in; the other result fields stay
                            // null.
                            return new LogisticsResult2(code, null, null, null, package.PostAccountId);
                        }
                        else
                        {
                            throw new Exception(response["msg"].Value<string>());
                        }
                    }
                }
                else
                {
                    throw new System.Exception("授权信息为空,请去提交界面填写授权信息.");
                }
            }
            catch (System.Exception ex)
            {
                // Rethrowing only the message drops the original exception type and stack trace,
                // so callers get a plain Exception.
                throw new System.Exception(ex.Message);
            }
        }

        /// <summary>
        /// 获取字符串.
        /// </summary>
        /// <param name="postAccountId">The post account id.</param>
        /// <returns>The <see cref="string"/>.</returns>
        private string GetTrackJsonStr(string postAccountId)
        {
            // The package code is sent as uniqueNo, e.g. {"uniqueNo":"ABC123"}.
            var requestModel = new
            {
                uniqueNo = postAccountId
            };
            return JsonConvert.SerializeObject(requestModel);
        }

        /// <summary>
        /// 打印面单
        /// </summary>
        /// <param name="packageList">包裹列表</param>
        /// <param name="type">The type.</param>
        /// <returns>布尔值</returns>
        public bool GetPrintLabels(LogisticsPackage[] packageList, ShopType type)
        {
            var list = new List<string>();
            foreach (var item in packageList)
            {
                // Labels are requested by PostAccountId, one entry per package in the order given.
                list.Add(item.PostAccountId);
            }

            return new PrintLabels(list.ToArray()).ShowDialog() == true;
        }

        /// <summary>
        /// The dispose.
        /// </summary>
        public void Dispose()
        {
        }
    }
}
