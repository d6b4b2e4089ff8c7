/*
 * Connects the carrier to the host's logistics contracts. Order creation and label printing each
 * open a dialog, while GetPdfLabel calls the web service directly through Helper. The service
 * calls depend on the token/key pair that Helper.GetCusPas reads. GetPrintLabels asks for that
 * pair through Helper.ValidationLogin when it is absent, whereas GetPdfLabel expects both entries
 * to be stored already. Tracking queries are not supported for this carrier.
 */
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using JSON.GTA.API.Contract;
using JSON.GTA.Utilities;
using System.Net;
using System.Windows;
using System.Collections.ObjectModel;
using JSON.GTA.BLL;

namespace JSON.GTA.Logistics.HY_express
{
    public class HYLogistics : ILogistics2, ILogistics5
    {
        public LogisticsCompany Company
        {
            get { return LogisticsCompany.HYExpress; }
        }

        public bool CreateOrders(ReadOnlyCollection<LogisticsOrder2> datas, ShopType type)
        {
            // The whole batch goes to CreateOrder's modal dialog, and its result is returned
            // unchanged.
            return CreateOrder.ShowDialog(datas, type);
        }

        public LogisticsResult2 QueryLogisticsInfo(LogisticsPackage package, ShopType type)
        {
            // Any tracking request routed to this carrier ends in NotSupportedException.
            throw new NotSupportedException();
        }

        /// <summary>
        /// 通过包裹单、箱唛单、订单、交运单获取打印标签
        /// </summary>
        /// <param name="packageList">包裹列表</param>
        /// <param name="type">店铺类型</param>
        /// <returns>是否获取成功</returns>
        public bool GetPrintLabels(LogisticsPackage[] packageList, ShopType type)
        {
            // With no usable credentials stored, ValidationLogin shows the login window;
            // cancelling it returns false without opening the print dialog.
            if (Helper.ValidationLogin())
            {
                var ids = new List<string>();
                foreach (LogisticsPackage lp in packageList)
                {
                    // Only each package's PackageCode reaches the print dialog, in the order of
                    // packageList.
                    ids.Add(lp.PackageCode);
                }

                // ShowDialog returns bool?, so both false and null count as not printed.
                return new PrintLabels(ids.ToArray()).ShowDialog() == true;
            }
            return false;
        }

        public void Dispose()
        {
        }

        public byte[] GetPdfLabel(LogisticsPacket package, ShopType type)
        {
            // cus[0] is the app token and cus[1] the app key, the order in which LoginWindow saves
            // them.
            string[] cus = Helper.GetCusPas();
            var param = new List<ObtainOrderInfo>();
            // The request holds a single order, so data[0] in the reply is this package's label.
            param.Add(new ObtainOrderInfo
            {
                reference_no = package.PackageId
            });
            var json = Helper.ObjectToJson(new GetLabelInfo
            {
                configInfo = new ConfigInfo
                {
                    //10*10 与交运单一样
                    lable_content_type = "1",
                    //PDF格式
                    lable_file_type = "2",
                    lable_paper_type = "1",
                    //这些带出的字段都不需要
                    additional_info = new ConfigAdditionalInfoItem
                    {
                        lable_print_buyerid = "N",
                        lable_print_datetime = "N",
                        customsdeclaration_print_actualweight = "N",
                        lable_print_invoiceinfo = "N"
                    }
                },
                listorder = param
            });
            // "getnewlabel" is the method name passed through ServiceEntrance. The reply is a JSON
            // string whose success, data and cnmessage fields are read below.
            var jobj = JObject.Parse(Helper.ExecMethod(cus[0], cus[1], "getnewlabel", json));
            // Success is the string "1"; any other value goes to the exception branch.
            if (string.Compare(jobj["success"].Value<string>(), "1") == 0)
            {
                //从下载地址获取标签
                using (var client = new WebClient())
                {
                    // The reply does not carry the PDF itself. data[0].lable_file holds a download
                    // address, and the bytes fetched from it are returned.
                    return client.DownloadData(jobj["data"][0]["lable_file"].Value<string>());
                }
            }
            else
            {
                // The service's message becomes the exception text, so a failed request never
                // returns a byte array.
                throw new Exception(jobj["cnmessage"].Value<string>());
            }
        }
    }

}
