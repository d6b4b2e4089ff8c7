/*
 * Keeps carrier accounts in a per-company config file as repeating lines of name, password and an
 * in-use flag, and reads them back as a deduplicated account list. Two request paths use these
 * accounts. One wraps a JSON parameter string and the open account's key and token in a SOAP
 * envelope, and posts it to a root taken from settings or chosen by sandbox mode. The other posts
 * plain bodies to named service addresses from appSettings, with the credentials in the query
 * string. GetChannels loads warehouses before channels so it can label each channel, and Submit
 * sends one order and writes the tracking result or the error back onto it.
 */
using JSON.GTA.ControlLibrary;
using JSON.GTA.Utilities;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Windows;
using System.Xml;

namespace JSON.GTA.Logistics.RENLALOR
{
    public static class Helper
    {
        /// <summary>
        /// Selects the stored accounts, the file DeleteFile removes and the company named in error
        /// texts, so it must be set before those calls.
        /// </summary>
        public static LogisticsCompany Company { get; set; }
        #region Fields
        /// <summary>
        /// Needs at least one stored account whose IsOpen is true, because that account's password
        /// and name fill appToken and appKey.
        /// </summary>
        private static string CreatePostData(string method, string content = null)
        {
            using (var sw = new StringWriter())
            {
                var writer = XmlWriter.Create(sw);
                writer.WriteProcessingInstruction("xml", "version=\"1.0\" encoding=\"utf-8\"");
                writer.WriteStartElement("SOAP-ENV", "Envelope", "http://schemas.xmlsoap.org/soap/envelope/");
                writer.WriteAttributeString("xmlns", "ns1", null, "http://www.example.org/Ec/");
                writer.WriteStartElement("SOAP-ENV", "Body", null);
                writer.WriteStartElement("ns1", "callService", null);
                // FirstOrDefault takes the first open account left after GetAccounts
                // deduplication, so with several open entries the earliest in the file wins.
                var model = Helper.GetAccounts().FirstOrDefault(o => o.IsOpen);
                // paramsJson is written only for non-blank content and always ahead of the
                // credentials and service name, so a call without parameters sends just appToken,
                // appKey and service.
                if (!string.IsNullOrWhiteSpace(content))
                {
                    CreateXmlElement(writer, "paramsJson", content);
                }
                CreateXmlElement(writer, "appToken", model.AccountPwd);
                CreateXmlElement(writer, "appKey", model.AccountName);
                CreateXmlElement(writer, "service", method);
                // The three end calls close callService, Body and Envelope, in reverse order of
                // opening.
                writer.WriteEndElement();
                writer.WriteEndElement();
                writer.WriteEndElement();
                // this will _not_ close the document!
                writer.Flush();
                writer.Close();
                // sw is read only after the writer has flushed and closed, so the returned string
                // holds the whole envelope.
                return sw.ToString();
            }
        }

        private static void CreateXmlElement(System.Xml.XmlWriter writer, string name, string value)
        {
            writer.WriteElementString(name, value);
        }
        #endregion
        #region  Method

        /// <summary>
        /// Post请求
        /// </summary>
        /// <param name="method">调用方法名</param>
        /// <param name="content">参数(Json String)</param>
        /// <returns>返回数据</returns>
        public static string GetPostData(string method, string content = null)
        {
            using (var client = new WebClient())
            {
                // The envelope from CreatePostData is posted as UTF-8 XML to GetSubUri, and the
                // reply is decoded as UTF-8 as well.
                var requestData = CreatePostData(method, content);
                client.Headers["Content-Type"] = "text/xml; charset=utf-8";
                var resultStr = Encoding.UTF8.GetString(client.UploadData(GetSubUri(), Encoding.UTF8.GetBytes(requestData)));

                // A blank reply becomes an exception naming Company instead of an XML parse
                // failure.
                if (string.IsNullOrWhiteSpace(resultStr))
                    throw new Exception(string.Format("返回为空,请联系{0}", Helper.Company));
                XmlDocument doc = new XmlDocument();
                // With no resolver, the parser does not fetch external resources that the reply
                // refers to.
                doc.XmlResolver = null;
                doc.LoadXml(resultStr);
                // InnerText joins every text node of the reply, so callers receive the payload
                // text with the SOAP markup stripped.
                return doc.InnerText;
            }
        }

        /// <summary>
        /// 获取账号密码
        /// </summary>
        /// <returns>第一个是账号，第二个是密码</returns>
        public static string[] GetCusPas()
        {
            // Returns the raw stored entries for Company, not the parsed accounts that GetAccounts
            // builds.
            return LogisticsClientHelper.Read(Company);
        }

        public static bool ValidationLogin(ViewModels _viewModel)
        {
            // Returns true at once when the view model already holds an account; otherwise the
            // login window's result decides, and a null view model is passed on to it.
            if (_viewModel != null && _viewModel.Accounts != null && _viewModel.Accounts.Count > 0)
                return true;
            return LoginWindow.ShowWindow(_viewModel);
        }

        public static bool IsAskSuccess(Newtonsoft.Json.Linq.JObject jo)
        {
            // A reply without "ask" makes this throw, since the null value has no CompareTo;
            // otherwise a culture-aware compare yields 0 only for text equal to "Success".
            return jo.Value<string>("ask").CompareTo("Success") == 0;
        }

        public static string GetErrorMessage(Newtonsoft.Json.Linq.JObject jo)
        {
            // Prefers errCode and errMessage from the nested Error object; when both are blank, or
            // Error is missing so the calls on it throw, it falls back to the top-level err_code
            // and message.
            try
            {
                var error = jo.Value<Newtonsoft.Json.Linq.JObject>("Error");
                var message = error.Value<string>("errMessage");
                var code = error.Value<string>("errCode");
                // Error {errCode "E1", errMessage ""} still gives "code:E1,message:", because only
                // both being blank triggers the fallback.
                if(string.IsNullOrWhiteSpace(message) && string.IsNullOrWhiteSpace(code))
                    return string.Format("code:{0},message:{1}", jo.Value<string>("err_code"), jo.Value<string>("message"));

                return string.Format("code:{0},message:{1}", code, message);
            }
            catch (Exception)
            {
                return string.Format("code:{0},message:{1}", jo.Value<string>("err_code"), jo.Value<string>("message"));
            }
        }

        public static string GetSubUri()
        {
            // appSettings "RENLALOR:Host" points the plug-in at another service root (no ending "/").
            var host = System.Configuration.ConfigurationManager.AppSettings["RENLALOR:Host"];
            if (!string.IsNullOrEmpty(host))
            {
                return host;
            }
            // Reached only when no host is configured; sandbox mode and normal mode each have a
            // fixed root.
            if (LogisticsHelper.IsSandBox())
            {
                return "http://203.0.113.10:1001/hwc";
            }
            return "http://wms.example:8070/hwc-service";
        }

        public static ObservableCollection<QCType> GetAccounts()
        {
            var accounts = LogisticsClientHelper.Read(Company);
            List<QCType> qcAccount = new List<QCType>();
            // Fewer than two stored entries, or none at all, give an empty list.
            if (accounts != null && accounts.Length >= 2)
            {
                if (string.IsNullOrWhiteSpace(accounts[0].ToString()) && string.IsNullOrWhiteSpace(accounts[1].ToString()))
                {
                    // When both first entries are blank, a warning is shown and no account is
                    // added.
                    MessageBoxHelper.ShowMessage("客户编号与密码不能为空！");
                }
                else if (accounts.Length == 2)
                {
                    // A two-entry list is one account, and it is always treated as open.
                    qcAccount.Add(new QCType(accounts[0], accounts[1], true));
                }
                else if (accounts.Length == 3)
                {
                    // With exactly three entries the stored flag is ignored and the account is
                    // still open.
                    qcAccount.Add(new QCType(accounts[0], accounts[1], true));
                }
                else
                {
                    // Longer lists are read as name, password and flag triples; integer division
                    // drops a trailing partial group, so seven entries give two accounts.
                    // bool.Parse throws for a flag other than true or false.
                    for (int i = 0; i < accounts.Length / 3; i++)
                    {
                        qcAccount.Add(new QCType(accounts[i * 3], accounts[i * 3 + 1], bool.Parse(accounts[i * 3 + 2])));
                    }
                }
            }
            //累加的账户再次进行过滤，有相同账户密码的只保留一个
            List<QCType> resultQCType = new List<QCType>();
            // The first of any accounts sharing both name and password is kept, along with its
            // flag, and file order is preserved.
            foreach (var item in qcAccount)
            {
                if (resultQCType == null || resultQCType.Count == 0)
                {
                    resultQCType.Add(item);
                }
                else if (resultQCType.FirstOrDefault(t => t.AccountName == item.AccountName && t.AccountPwd == item.AccountPwd) == null)
                {
                    resultQCType.Add(item);
                }
            }
            return new System.Collections.ObjectModel.ObservableCollection<QCType>(resultQCType);
        }
        /// <summary>
        /// 添加账户密码
        /// </summary>
        /// <param name="company"></param>
        /// <param name="isAdd">是否是增加这个账户密码，true是增加，false是修改，修改时这个账户密码已经存在了，需要先删除在进行添加</param>
        /// <param name="datas">要添加的账户密码，第一个参数是账户，第二个是密码，第三个是是否使用这个账户，true用这个账户，然后其他的账户是false，列表的第一个账户就是默认账户</param>
        public static void WriteAccounts(LogisticsCompany company, bool isAdd, params string[] datas)
        {
            // An existing file is rewritten from the current list, in name, password, flag
            // triples. For example, A/p1 and B/p2 with datas B, q, true and isAdd false become A,
            // p1, false, B, q, true. With isAdd, the datas triple is appended after them.
            var path = GetConfigPath(company);
            if (File.Exists(path))
            {
                List<string> resultList = new List<string>();
                // The current list comes from GetAccounts, which reads Company, while the path
                // being written comes from the company argument.
                foreach (var item in Helper.GetAccounts())
                {
                    if (datas != null && item.AccountName == datas[0])
                    {
                        resultList.Add(datas[0]);
                        resultList.Add(datas[1]);
                        resultList.Add("true");
                    }
                    else
                    {
                        resultList.Add(item.AccountName);
                        resultList.Add(item.AccountPwd);
                        resultList.Add("false");
                    }
                }
                if (isAdd)
                {
                    resultList.Add(datas[0]);
                    resultList.Add(datas[1]);
                    resultList.Add(datas[2]);
                }
                File.WriteAllLines(path, resultList);
            }
            else
            {
                // With no file yet, datas is written line for line as given, so callers pass name,
                // password and flag in that order.
                File.WriteAllLines(path, datas);
            }
        }
        /// <summary>
        /// 删除账户密码
        /// </summary>
        /// <returns></returns>
        public static bool DeleteFile()
        {
            try
            {
                // File.Delete does not throw for a missing file, so this returns true then as
                // well; I/O or permission failures return false.
                File.Delete(GetConfigPath(Company));
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public static string GetConfigPath(LogisticsCompany company)
        {
            // The folder is created here, so every caller, writers included, gets a path whose
            // directory exists, for example <ExecPath>/Logistics/Config/<company>.config; the file
            // itself is not created.
            var config = Path.Combine(AppUtility.ExecPath, "Logistics", "Config");
            if (!Directory.Exists(config))
            {
                Directory.CreateDirectory(config);
            }
            var configPath = Path.Combine(config, company.ToString() + ".config");
            return configPath;
        }

        /// <summary>
        /// The address of a carrier service the code does not name (appSettings "RENLALOR:SubmitUri",
        /// "RENLALOR:QueryChannelUri", "RENLALOR:RegisterUri"); unset, the call fails saying so.
        /// </summary>
        public static string GetServiceUri(string name)
        {
            var uri = System.Configuration.ConfigurationManager.AppSettings["RENLALOR:" + name];
            // A blank setting counts as unset.
            if (string.IsNullOrWhiteSpace(uri))
                throw new Exception(string.Format("未配置{0}的服务地址(RENLALOR:{1})", Company, name));
            return uri;
        }

        static string Post(string uri, QCType account, string body, string contentType)
        {
            using (var client = new NewWebClient(6000))
            {
                client.Headers["Content-Type"] = contentType;
                // The account name and password go in the query string as customerId and token on
                // every request, whatever the body, and the reply is returned unparsed.
                return Encoding.UTF8.GetString(client.UploadData(string.Format("{0}?customerId={1}&token={2}", uri, account.AccountName, account.AccountPwd), Encoding.UTF8.GetBytes(body)));
            }
        }

        /// <summary>
        /// The account's channels, each named with its warehouse.
        /// </summary>
        public static List<Channel> GetChannels(QCType account)
        {
            var warehouses = new List<WarehouseChannel>();
            // Warehouses are fetched first with an empty body; a non-blank errorMsg leaves the
            // list empty, so channels keep their bare names instead of the call failing.
            var result = JObject.Parse(Post(GetServiceUri("RegisterUri"), account, string.Empty, "application/json"));
            if (string.IsNullOrWhiteSpace(result.Value<string>("errorMsg")))
            {
                warehouses.AddRange(result["data"].Value<JArray>().Select(w => new WarehouseChannel(w.Value<string>("warehouseId"), w.Value<string>("warehouseName"))));
            }
            var channels = new List<Channel>();
            // The channel service gets the credentials in a form body as well as the query string,
            // and its reply must be a top-level JSON array.
            foreach (var item in JArray.Parse(Post(GetServiceUri("QueryChannelUri"), account, string.Format("customerId={0}&token={1}", account.AccountName, account.AccountPwd), "application/x-www-form-urlencoded")))
            {
                // The first warehouse with the same id labels the channel: Name "Fast" in
                // warehouse "W1" named "East" becomes "Fast(East)", while an unmatched id keeps
                // "Fast".
                var warehouse = warehouses.FirstOrDefault(w => w.WarehouseId == item.Value<string>("warehouseId"));
                var name = warehouse == null ? item.Value<string>("Name") : item.Value<string>("Name") + "(" + warehouse.WarehouseName + ")";
                // The code and the raw warehouse id are stored apart from the display name.
                channels.Add(new Channel(name, item.Value<string>("Code"), item.Value<string>("warehouseId")));
            }
            return channels;
        }

        /// <summary>
        /// Sends one order (skipped once submitted) with the account; the carrier's tracking number
        /// goes back to the host order, its error to the order's message.
        /// </summary>
        public static bool Submit(Order order, QCType account)
        {
            // A submitted order is skipped and reports false without touching its message.
            if (order.IsSubmitted)
                return false;
            // A preset Error is copied into ErrorMessage, and nothing is sent.
            if (!string.IsNullOrWhiteSpace(order.Error))
            {
                order.ErrorMessage = order.Error;
                return false;
            }
            try
            {
                // The order becomes a one-element OrderList. totalQty sums quantities and
                // totalWeight sums weight times quantity, so 2 × 0.5 plus 1 × 1 gives totalQty 3
                // and totalWeight 2. Blank address lines are dropped before joining with a space,
                // and a null country yields null country fields.
                var json = Newtonsoft.Json.JsonConvert.SerializeObject(new
                {
                    OrderList = new[]
                    {
                        new
                        {
                            // Json.NET writes estimateSendTime in its default ISO 8601 form, with
                            // the local offset.
                            custVoucherId = order.OrderNumber,
                            packingRequire = order.Remark,
                            estimateSendTime = DateTime.Now,
                            transport = order.OrderChannel.Code,
                            remark = order.OrderRemark,
                            totalQty = order.ContainProduct.Sum(p => p.ProductQuantity),
                            totalWeight = order.ContainProduct.Sum(p => p.ProductWeight * p.ProductQuantity),
                            receiver = new
                            {
                                receivecountryEname = order.RecipientCountryCode?.NameEN,
                                receivecountryCode = order.RecipientCountryCode?.Code,
                                receiveProvince = order.RecipientProvince,
                                receiveCity = order.RecipientCity,
                                receiveAddress = string.Join(" ", new[] { order.RecipientAddress1, order.RecipientAddress2 }.Where(a => !string.IsNullOrWhiteSpace(a))),
                                receiveName = order.RecipientName,
                                receiveShortName = order.RecipientName,
                                receiveMobile = order.RecipientMobile,
                                receivePostcode = order.RecipientPostCode,
                                receiveTel = order.RecipientTelephone
                            },
                            orderDetail = order.ContainProduct.Select(p => new
                            {
                                productEName = p.ProductNameEn,
                                productSku = p.MerchantCode,
                                productCName = p.ProductNameCn,
                                proutcQty = p.ProductQuantity
                            })
                        }
                    }
                });
                var jo = JObject.Parse(Post(GetServiceUri("SubmitUri"), account, json, "application/json"));
                // Only the first element of data is read; it is null when data is missing or
                // empty.
                var data = jo.Value<JArray>("data")?.FirstOrDefault();
                // Success is read from errorCode as a boolean, with true meaning the order was
                // accepted.
                if (jo.Value<bool>("errorCode"))
                {
                    // The tracking and freight numbers, the channel name and the same weight total
                    // as in the request go to the host order's NewLogistics.
                    order.Source.NewLogistics = new LogisticsResult2(data.Value<string>("TrackingNumber"), order.OrderChannel.Name, null,
                        order.ContainProduct.Sum(p => p.ProductWeight * p.ProductQuantity), data.Value<string>("FreightNumber"));
                    // Marking the order submitted makes later calls skip it.
                    order.IsSubmitted = true;
                    order.ErrorMessage = string.Empty;
                    return true;
                }
                // The per-order ErrorMessage is preferred, and a blank one falls back to the
                // reply's errorMsg.
                var message = data?.Value<string>("ErrorMessage");
                order.ErrorMessage = string.IsNullOrWhiteSpace(message) ? jo.Value<string>("errorMsg") : message;
            }
            catch (Exception ex)
            {
                // Network, parse and missing-setting failures all end here, so the caller sees
                // them in ErrorMessage along with a false result.
                order.ErrorMessage = ex.Message;
            }
            return false;
        }
    }
    #endregion
}
