/*
 * Connects one carrier account to the shared logistics interfaces. Batch order creation and label
 * printing go through dialogs. Single submission and PDF label fetching post JSON to the carrier
 * endpoint that Common.GetSubmitUri picks for Company, with the method name filled into its {0}
 * slot. Each request puts the saved account's first two entries into a Verify block as LoginName
 * and Password. A successful submission builds a LogisticsResult2 whose fifth argument is a
 * comma-joined value led by the carrier bill id. GetPdfLabel later takes the first comma-separated
 * piece of PostAccountId as that bill id.
 */
using JSON.GTA.API.Contract;
using JSON.GTA.ControlLibrary;
using JSON.GTA.Logistics;
using JSON.GTA.Logistics.BeiE.Entity;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net;
using System.Text;
using System.Windows;

namespace JSON.GTA.Logistics.BeiE
{
    public class BeiELogistics : ILogistics2, IDisposable, ILogistics4, ILogistics5
    {
        /// <summary>
        /// Fixed at construction; it selects both the saved account and the endpoint for every
        /// call.
        /// </summary>
        public LogisticsCompany Company { get; private set; }

        public BeiELogistics(LogisticsCompany company)
        {
            Company = company;
        }


        public bool CreateOrders(ReadOnlyCollection<LogisticsOrder2> datas, ShopType type)
        {
            // The whole batch is handled by the main window dialog, and its result is returned as
            // is.
            return MainWindow.ShowDialog(datas, type, Company);
        }


        public LogisticsResult2 QueryLogisticsInfo(LogisticsPackage package, ShopType type)
        {
            // CheckAccount only needs two or more stored entries and does not test them for
            // blanks, unlike ValidationLogin.
            if (Common.CheckAccount(Company))
            {
                //下单的时候没有获取到wayBill，这里需要重新获取
                var account = Common.GetAccount(Company);
                string wayBill;
                // The lookup is keyed by the package's PostAccountId. On failure, the wayBill text
                // becomes the exception message.
                if (QueryTrackNumber.GetTrackNumber(package.PostAccountId, out wayBill, Company, account))
                {
                    MessageBoxHelper.ShowMessage("获取成功");
                    // Example: "A,B" has two pieces, so A is the tracking number and PostAccountId
                    // is kept. "A" alone gives A. "A,B,C" gives B and passes null for the fifth
                    // argument.
                    var wayBills = wayBill.Split(new string[] { "," }, StringSplitOptions.None);
                    if (wayBills.Length == 2)
                        return new LogisticsResult2(wayBills[0], null, null, null, package.PostAccountId, null, null, null, package.ActualCarrier);
                    else
                        return new LogisticsResult2(wayBills.Length == 1 ? wayBills[0] : wayBills[1], null, null, null, null, null, null, null, package.ActualCarrier);
                }
                else
                    throw new Exception(wayBill);
            }
            else
                throw new Exception("请先输入客户验证码及验证码后再试！");


        }


        public bool GetPrintLabels(LogisticsPackage[] packageList, ShopType type)
        {
            var ids = new List<string>();
            foreach (var item in packageList)
            {
                ids.Add(item.PostAccountId);
            }
            // Only the PostAccountId of each package is passed on; the print dialog works from
            // those ids and Company.
            return new PrintLabels(ids.ToArray(), Company).ShowDialog().Value;
        }

        public void Dispose()
        {
        }

        public LogisticsResult2 SubmitSingle(LogisticsOrder2 order, ShopType shopType)
        {
            var model = new BOrder(order, false);
            // Returns null when the response contains no item marked success.
            return this.GetSubmitData(model, order);
        }

        private LogisticsResult2 GetSubmitData(BOrder order, LogisticsOrder2 order2)
        {
            try
            {
                using (WebClient client = new WebClient())
                {
                    // Cleared first so the messages appended below describe only this attempt.
                    order.Source.Message = string.Empty;
                    client.Headers.Add("Content-Type", "application/xml");
                    var account = Common.GetAccount(this.Company);
                    // Checked here, before CreateData reads account[0] and account[1].
                    if (account == null)
                    {
                        throw new Exception("账号信息不能为空!");
                    }
                    string sendData = this.CreateData(order, account, order2);
                    // Posts to the createOrder method. The reply is parsed as JSON with a
                    // top-level statusCode and a returnDatas array.
                    JObject response = JObject.Parse(Encoding.UTF8.GetString(client.UploadData(string.Format(Common.GetSubmitUri(this.Company), "createOrder"), "POST", Encoding.UTF8.GetBytes(sendData))));
                    if (response["statusCode"].Value<string>() == "success")
                    {
                        // Returns on the first item marked success. Each failing item before it
                        // appends its message plus CRLF to the order's Message.
                        foreach (var item in response["returnDatas"].Value<JArray>())
                        {
                            if (item.Value<string>("statusCode") == "success")
                            {
                                string wayBill = item.Value<string>("corpBillid");
                                item.Value<string>("customerNumber");
                                string trackNum = item.Value<string>("trackNumber");
                                // Declared value and weight are sums of per-unit figures times
                                // Num. For example, items priced 5 with weight 0.2 and Num 3 and 1
                                // give 20 and 0.8. The fifth argument joins corpBillid, "1" and
                                // the channel code, dropping blank parts, so a blank corpBillid
                                // gives "1,CODE".
                                order.Source.NewLogistics = new LogisticsResult2(trackNum, order2.ThirdChannel.ChannelName, order.ProductList.Select((BOrderProduct t) => t.UnitPrice * t.Num).Sum(), order.ProductList.Select((BOrderProduct t) => t.Weight * t.Num).Sum(), string.Join(",", new string[]
                                {
                                        wayBill,
                                        "1",
                                        order2.ThirdChannel.ChannelCode
                                }.Where((string t) => !string.IsNullOrWhiteSpace(t))), null, null, null, order2.ThirdChannel.ChannelCode);
                                order.Source.Message = string.Empty;
                                // The result is also stored on the source order, which is marked
                                // submitted before returning.
                                order.Source.IsSubmited = true;
                                return order.Source.NewLogistics;
                            }
                            order.Source.Message += item.Value<string>("message") + "\r\n";
                        }
                    }
                    else
                    {
                        // On an overall failure, the item messages are joined without separators
                        // and the method falls through to return null.
                        foreach (var item in response["returnDatas"].Value<JArray>())
                        {
                            order.Source.Message += item.Value<string>("message");
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                // Any error, including network and JSON parsing errors, is recorded on the order
                // and rethrown as a new Exception that carries the same message.
                order.Source.Message = ex.Message;
                throw new Exception(ex.Message);
            }
            return null;
        }



        /// <summary>
        /// Builds the createOrder body: a Verify block, OperationType 1, and an OrderDatas list
        /// holding one order with its items and a single volume entry. Json.NET serializes it with
        /// the property names as written.
        /// </summary>
        private string CreateData(BOrder order, string[] account, LogisticsOrder2 order2)
        {
            var orderDatas = new
            {
                Verify = new
                {
                    LoginName = account[0],
                    Password = account[1]
                },
                OperationType = 1,
                OrderDatas = new ArrayList()
            };
            // PkgNo and the optional receiver fields become empty strings rather than null. Weight
            // and PieceCount are sums over ProductList; for example, Num 2 and 3 give PieceCount
            // 5.
            var orderInfo = new
            {
                CustomerOrderNo = order.CustomerOrderNo,
                PkgNo = string.IsNullOrWhiteSpace(order.TrackNum) ? "" : order.TrackNum,
                CustomerType = order2.ThirdChannel.ChannelCode,
                CountryCode = order.Country,
                Weight = order.ProductList.Sum(t => t.Weight * t.Num),
                DecLarePrice = order.TotalPrice,
                OriginCode = "",
                PieceCount = order.ProductList.Sum(t => t.Num),
                IsBattery = 0,
                Processingweight = string.Empty,
                Receiver = new
                {
                    ReceiverName = order.ReceiverName,
                    ReceiverCompanyName = string.IsNullOrWhiteSpace(order.CompanyName) ? string.Empty : order.CompanyName,
                    ReceiverAddress = string.IsNullOrWhiteSpace(order.Address1) ? string.Empty : order.Address1,
                    ReceiverAddress2 = string.IsNullOrWhiteSpace(order.Address2) ? string.Empty : order.Address2,
                    ReceiverTel = order.Tel,
                    ReceiverCellphone = order.Phone,
                    ReceiverState = order.State,
                    ReceiverCity = order.City,
                    ReceiverZip = order.Zip,
                    ReceiverEmail = order.Email,
                    ReceiverID = string.Empty
                },
                OrderItems = new ArrayList(),
                Volumes = new ArrayList()
            };
            // The order is added before its item list is filled. This still works because the list
            // is held by reference and serialization happens only at the end.
            orderDatas.OrderDatas.Add(orderInfo);
            foreach (var item in order.ProductList)
            {
                var single = new
                {
                    ItemCode = item.ItemCode,
                    PkgCnName = item.PkgCnName,
                    PkgEnName = item.PkgEnName,
                    DeclarePrice = item.UnitPrice,
                    DeclareWeight = item.Weight,
                    Quantity = item.Num,
                    Unit = item.Unit.Value,
                    MadeInChina = "",
                    MarkedModel = "",
                    MaterialCn = "",
                    MaterialEn = "",
                    Uses = "",
                    HsCode = string.IsNullOrWhiteSpace(item.HaikwanCode) ? string.Empty : item.HaikwanCode,
                    ItemEngCnName = item.Distribution
                };
                orderInfo.OrderItems.Add(single);
            }
            // One volume entry covers the whole shipment, using the order's ActualWeight with zero
            // dimensions.
            var volume = new
            {
                VWeight = order.ActualWeight,
                Pieces = order.ProductList.Sum(t => t.Num),
                Length = 0,
                Width = 0,
                Height = 0
            };
            orderInfo.Volumes.Add(volume);
            return JsonConvert.SerializeObject(orderDatas);

        }

        public void SetAccouct(Window owner)
        {
            // Set first because Login and Common.SetAccount read and save the account for
            // MainWindow.Company, not for this instance's field.
            MainWindow.Company = Company;
            Login.ShowDialog(owner);
        }

        public bool ValidationLogin()
        {
            string[] account = Common.GetAccount(Company);
            // Stricter than Common.CheckAccount: both the login name and the password entry must
            // be present and non-blank.
            if (account == null || account.Length < 2 || string.IsNullOrWhiteSpace(account[0]) || string.IsNullOrWhiteSpace(account[1]))
            {
                return false;
            }
            return true;
        }

        public byte[] GetPdfLabel(LogisticsPacket package, ShopType type)
        {
            var account = Common.GetAccount(this.Company);
            var orderDatas = new
            {
                Verify = new
                {
                    LoginName = account[0],
                    Password = account[1]
                },
                CorpBillidDatas = new ArrayList(),
                PrintType = "1",
                NeedUrl = "label"
            };
            var order = new
            {
                CorpBillid = package.PostAccountId.Split(',')[0]
            };
            orderDatas.CorpBillidDatas.Add(order);
            using (var client = new WebClient())
            {
                string result = string.Empty;
                try
                {
                    client.Headers.Add("Content-Type", "application/xml");
                    // This UploadData overload posts by default. The url in a successful reply is
                    // then downloaded with the same client, and those bytes are returned.
                    result = Encoding.UTF8.GetString(client.UploadData(string.Format(Common.GetSubmitUri(this.Company), "printOrderLabel"), Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(orderDatas))));
                    if (result != null)
                    {
                        var response = JObject.Parse(result);
                        if (response["statusCode"].Value<string>() == "success")
                        {
                            return client.DownloadData(response["url"].Value<string>());
                        }
                        else
                            throw new Exception(response["message"].Value<string>());
                    }
                    else
                        throw new Exception("请求失败,稍后重试!");

                }
                catch
                {
                    throw;
                }
            }

        }

    }
}
