/*
 * Routes the host's logistics calls to one configured carrier company. Order batches and label
 * printing open dialogs. SubmitSingle posts one order as a hand-built XML request and turns the
 * XML reply into a LogisticsResult2. QueryLogisticsInfo fetches a tracking number, and GetPdfLabel
 * asks the label service for a file URL and then downloads it. Credentials and the endpoint come
 * from the shared Common.Current, which the constructor points at this company, so results depend
 * on that shared state and not on the instance alone.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.Xml;
using System.Net;
using System.Security;
using JSON.GTA.API.Contract;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace JSON.GTA.Logistics.YWSJ
{
    /// <summary>
    /// 邮政标准物流服务接口
    /// </summary>
    public class YWSJLogistics : ILogistics2, IDisposable, ILogistics4, ILogistics5
    {
        /// <summary>
        /// 物流公司对象
        /// </summary>
        public LogisticsCompany Company { get; private set; }
        /// <summary>
        /// 创建物流公司接口
        /// </summary>
        /// <param name="company">物流公司</param>
        public YWSJLogistics(LogisticsCompany company)
        {
            Company = company;
            // Sets the shared Common state, so the last instance created decides the company used
            // for URIs, file names and credentials; its saved account is loaded for it here.
            Common.Current.Company = company;
            Common.Current.GetAccount(company);
        }

        /// <summary>
        /// 创建物流订单
        /// </summary>
        /// <param name="datas">数据</param>
        /// <param name="type">平台类型</param>
        /// <returns>是否提交成功</returns>
        public bool CreateOrders(ReadOnlyCollection<LogisticsOrder2> datas, ShopType type)
        {
            // The whole batch flow runs inside MainWindow; this returns whatever that dialog
            // reports.
            return MainWindow.ShowDialog(datas, type, Company);
        }

        /// <summary>
        /// 查询物流信息
        /// </summary>
        /// <param name="package">包裹</param>
        /// <param name="type">平台类型</param>
        /// <returns>物流结果</returns>
        public LogisticsResult2 QueryLogisticsInfo(LogisticsPackage package, ShopType type)
        {
            // GetAccount reloads the credentials first; without a saved config file for the
            // company this throws instead of querying.
            if (Common.Current.GetAccount(Company))
            {
                string result;
                // On failure, result holds the error text, which becomes the exception message.
                if (QueryTrackNumber.GetTrackNumber(package.PackageCode, Company, out result))
                {
                    JSON.GTA.ControlLibrary.MessageBoxHelper.ShowMessage("获取成功");
                    // A two-part reply is taken as tracking number and carrier number; any other
                    // shape uses the second part only, and a reply with no comma uses the whole reply.
                    string[] strArray = result.Split(new string[] { "," }, StringSplitOptions.None);
                    if (strArray.Length == 2)
                        return new LogisticsResult2(strArray[0], null, null, null, strArray[1], null, null, null);
                    else
                        return new LogisticsResult2(strArray.Length == 1 ? strArray[0] : strArray[1], null);
                }
                else
                    throw new Exception(result);
            }
            else
                throw new Exception("请先输入客户验证码及验证码后再试！");
        }

        /// <summary>
        /// 高级打印接口
        /// </summary>
        /// <param name="packageList">物流运单号列表</param>
        /// <returns>是否打印成功</returns>
        public bool GetPrintLabels(LogisticsPackage[] packageList, ShopType type)
        {
            // The print dialog receives only the package codes, in the given order, and its dialog
            // result is returned.
            List<string> strList = new List<string>();
            foreach (LogisticsPackage package in packageList)
                strList.Add(package.PackageCode);
            return new PrintLabels(strList.ToArray()).ShowDialog().Value;
        }

        #region IDisposable 成员

        /// <summary>
        /// Nothing is kept between calls; each request creates and disposes its own WebClient.
        /// </summary>
        public void Dispose()
        {

        }

        #endregion

        #region ILogistics4 成员
        /// <summary>
        /// Converts the host order to the carrier's SJOrder shape. The original is passed along so
        /// its Message and IsSubmited can be updated.
        /// </summary>
        public LogisticsResult2 SubmitSingle(LogisticsOrder2 order, ShopType shopType)
        {
            return GetSubmitData(new Entity.SJOrder(order), order);
        }
        private LogisticsResult2 GetSubmitData(Entity.SJOrder order, LogisticsOrder2 order2)
        {
            try
            {
                using (WebClient wc = new WebClient())
                {
                    order.ErrorMessage = string.Empty;
                    wc.Headers[HttpRequestHeader.ContentType] = "text/json; charset=utf-8";
                    wc.Headers["SOAPAction"] = "";
                    var sendData = CreateData(order);
                    // The endpoint is used as a format string: a configured value containing {0}
                    // gets the method name, and one without placeholders is used unchanged.
                    string reply = Encoding.UTF8.GetString(wc.UploadData(string.Format(Common.GetSubmitUri(), "submitOrderForecast"),
                        "POST", Encoding.UTF8.GetBytes(sendData)));

                    XmlDocument xmldoc = new XmlDocument();
                    // With no resolver, LoadXml does not fetch external DTDs or entities that the
                    // reply refers to.
                    xmldoc.XmlResolver = null;
                    xmldoc.LoadXml(reply);
                    // Success needs an exact match of the Ack text. Any other reply leaves
                    // IsSubmited unchanged, copies the Error element into order2.Message and
                    // returns null instead of throwing.
                    if (xmldoc.GetElementInnerText("Ack").ToString() == "执行成功！")
                    {
                        string billId = xmldoc.GetElementInnerText("billid");
                        string referNum = xmldoc.GetElementInnerText("refernumb");
                        string corpBillId = xmldoc.GetElementInnerText("corpbillid");
                        string country = xmldoc.GetElementInnerText("country");
                        string channelId = xmldoc.GetElementInnerText("channelid");
                        // Declared value is the sum of UnitPrice × Num over all products, starting
                        // from 0; for example, two units at 3.5 and one at 10 give 17.
                        double? sumprice = 0;
                        foreach (Entity.SJOrderProduct item in order.ProductList)
                        {
                            sumprice += item.UnitPrice * item.Num;
                        }
                        order2.Message = string.Empty;
                        order2.IsSubmited = true;
                        return new LogisticsResult2(
                            billId,
                            order.PostType.Name,
                            sumprice,
                            null,
                            corpBillId
                        );
                    }
                    else
                        order2.Message = xmldoc.GetElementInnerText("Error");
                }
            }
            catch (Exception ex)
            {
                // Network and XML errors come out as a plain Exception carrying only the original
                // message.
                throw new Exception(ex.Message);
            }
            return null;
        }

        #endregion
        /// <summary>
        /// 创建提交数据
        /// </summary>
        /// <param name="order"></param>
        /// <returns></returns>
        string CreateData(Entity.SJOrder order)
        {
            // Builds a single CreateAndPreAlertOrderRequest inside the array wrapper. authtoken
            // carries the stored password and clientid the stored account ID.
            StringBuilder sbuilder = new StringBuilder();
            sbuilder.Append("<?xml version=\"1.0\" encoding=\"utf-8\"?>");
            sbuilder.Append("<CreateAndPreAlertOrderService>");
            sbuilder.AppendFormat("<authtoken>{0}</authtoken>", EscapeXml(Common.Current.AccountPassword));
            sbuilder.AppendFormat("<clientid>{0}</clientid>", EscapeXml(Common.Current.AccountId));
            sbuilder.Append("<CreateAndPreAlertOrderRequestArray>");
            sbuilder.Append("<CreateAndPreAlertOrderRequest>");
            {
                sbuilder.AppendFormat("<billid>{0}</billid>", EscapeXml(order.TrackNum));
                sbuilder.AppendFormat("<refernumb >{0}</refernumb >", EscapeXml(order.CustomerOrderNo));
                sbuilder.AppendFormat("<channelid>{0}</channelid>", EscapeXml(order.Source.ThirdChannel.ChannelCode));
                sbuilder.AppendFormat("<recname>{0}</recname>", EscapeXml(order.ReceiverName));
                sbuilder.AppendFormat("<recaddr1>{0}</recaddr1>", EscapeXml(order.Address1));
                sbuilder.AppendFormat("<recaddr2>{0}</recaddr2>", EscapeXml(order.Address2));
                sbuilder.AppendFormat("<rectel>{0}</rectel>", EscapeXml(order.Phone));
                sbuilder.AppendFormat("<reccorp>{0}</reccorp>", EscapeXml(order.CompanyName));
                sbuilder.AppendFormat("<recprovince>{0}</recprovince>", EscapeXml(order.State));
                sbuilder.AppendFormat("<reccity>{0}</reccity>", EscapeXml(order.City));
                sbuilder.AppendFormat("<recpost>{0}</recpost>", EscapeXml(order.Zip));
                sbuilder.AppendFormat("<recemail>{0}</recemail>", EscapeXml(order.Email));
                sbuilder.AppendFormat("<country>{0}</country>", EscapeXml(order.Country));
                // Numbers pass through Convert.ToString inside EscapeXml, so they use the current
                // culture's number format.
                sbuilder.AppendFormat("<weight>{0}</weight>", EscapeXml(order.TotalWeight));
                sbuilder.Append("<DeclareInvoiceArray>");
                // Adds one DeclareInvoice per product; UnitPrice fills both itemvalue and
                // itemsbprice.
                foreach (Entity.SJOrderProduct product in order.ProductList)
                {
                    sbuilder.Append("<DeclareInvoice>");
                    sbuilder.AppendFormat("<itemcont>{0}</itemcont>", EscapeXml(product.PkgCnName));
                    sbuilder.AppendFormat("<itemcustoms>{0}</itemcustoms>", EscapeXml(product.PkgEnName));
                    sbuilder.AppendFormat("<itempeihuo>{0}</itempeihuo>", EscapeXml(product.Distribution));
                    sbuilder.AppendFormat("<itemvalue>{0}</itemvalue>", EscapeXml(product.UnitPrice));
                    sbuilder.AppendFormat("<itemnum>{0}</itemnum>", EscapeXml(product.Num));
                    sbuilder.AppendFormat("<itemprodno>{0}</itemprodno>", EscapeXml(product.HaikwanCode));
                    sbuilder.AppendFormat("<itemphnote>{0}</itemphnote>", "");
                    sbuilder.AppendFormat("<itemunit>{0}</itemunit>", EscapeXml(product.Unit.Value));
                    sbuilder.AppendFormat("<itemsbprice>{0}</itemsbprice>", EscapeXml(product.UnitPrice));
                    sbuilder.AppendFormat("<itemweight>{0}</itemweight>", EscapeXml(product.Weight));
                    sbuilder.AppendFormat("<itemimgurl>{0}</itemimgurl>", EscapeXml(product.ProductUrl));
                    sbuilder.AppendFormat("<itemsku >{0}</itemsku >", EscapeXml(product.ItemCode));
                   
                    sbuilder.Append("</DeclareInvoice>");

                }
                sbuilder.Append("</DeclareInvoiceArray>");
            }

            sbuilder.Append("</CreateAndPreAlertOrderRequest>");
            sbuilder.Append("</CreateAndPreAlertOrderRequestArray>");
            sbuilder.Append("</CreateAndPreAlertOrderService>");
            return sbuilder.ToString();
        }

        /// <summary>
        /// Convert.ToString turns null into an empty string, so missing values become empty
        /// elements. SecurityElement.Escape then replaces &lt;, &gt;, &amp;, quotes and apostrophes
        /// with entities.
        /// </summary>
        private static string EscapeXml(object value)
        {
            return SecurityElement.Escape(Convert.ToString(value));
        }
        /// <summary>
        /// 设置账户
        /// </summary>
        public void SetAccouct(System.Windows.Window owner)
        {
            Login.ShowDialog(owner);
        }
        /// <summary>
        /// 验证登录
        /// </summary>
        /// <returns></returns>
        public bool ValidationLogin()
        {
            // Checks only that Common.Current holds a non-blank ID and password; no request goes
            // to the carrier.
            if (string.IsNullOrWhiteSpace(Common.Current.AccountId) || string.IsNullOrWhiteSpace(Common.Current.AccountPassword))
            {
                return false;
            }
            return true;
        }

        public byte[] GetPdfLabel(LogisticsPacket package, ShopType type)
        {
            string reply = string.Empty;
            try
            {
                string str = GetJsonStr(package);
                using (WebClient wc = new WebClient())
                {
                    // Uses two transports. This company takes a form-encoded POST with a JSON
                    // reply; all others take a SOAP call whose ServiceEntranceResult element holds
                    // JSON. In both, success is the string "1", and the first data entry's
                    // lable_file URL is downloaded as the label bytes. Otherwise cnmessage becomes
                    // the exception text.
                    if (Common.Current.Company == LogisticsCompany.贵州邮政)
                    {
                        wc.Headers["Content-Type"] = "application/x-www-form-urlencoded";
                        reply = Encoding.UTF8.GetString(wc.UploadData(Common.GetSubmitUri(), "POST", Encoding.UTF8.GetBytes(str)));
                        JObject jObj = JObject.Parse(reply);
                        if (jObj["success"].Value<string>() == "1")
                        {
                            return wc.DownloadData(jObj["data"][0]["lable_file"].Value<string>());
                        }
                        else
                        {
                            throw new Exception(jObj["cnmessage"].Value<string>());
                        }
                    }
                    else
                    {
                        wc.Headers["Content-Type"] = "text/xml; charset=utf-8";
                        wc.Headers["SOAPAction"] = "http://tempuri.org/ServiceEntrance";
                        // UploadData without a method argument sends the envelope as a POST.
                        reply = Encoding.UTF8.GetString(wc.UploadData(Common.GetSubmitUri(), Encoding.UTF8.GetBytes(str)));
                        var xDoc = new XmlDocument();
                        xDoc.XmlResolver = null;
                        xDoc.LoadXml(reply);
                        JObject jObj = JObject.Parse(xDoc.GetElementsByTagName("ServiceEntranceResult")[0].InnerText);
                        if (jObj.Value<string>("success") == "1")
                        {
                            var jArray = jObj.Value<JArray>("data");
                            return wc.DownloadData(jArray[0].Value<string>("lable_file"));
                        }
                        else
                        {
                            throw new Exception(jObj["cnmessage"].Value<string>());
                        }
                    }
                }
            }
            catch
            {
                throw;
            }
        }

        private string GetJsonStr(LogisticsPacket order)
        {
            // The request object holds one listorder entry, built from the packet's PackageId, and
            // Json.NET serializes it.
            _label label = new _label(new _content("2", "1", "1", new _contentsn("N", "N", "N", "N")), new System.Collections.ArrayList());
            _listorder listorder = new _listorder(order.PackageId);
            label.listorder.Add(listorder);
            string str = JsonConvert.SerializeObject(label);
            // The form variant joins the raw values and is the only one that sends LableToken as
            // identify. The SOAP variant XML-escapes the account ID, password and JSON into the
            // envelope.
            if (Common.Current.Company == LogisticsCompany.贵州邮政)
            {
                str = "appToken=" + Common.Current.AccountId + "&"
                   + "appKey=" + Common.Current.AccountPassword + "&"
                   + "serviceMethod=getnewlabel" + "&"
                   + "identify=" + Common.Current.LableToken + "&"
                   + "paramsJson=" + str;
                return str;
            }
            else
            {
                StringBuilder sbBuilder = new StringBuilder();
                sbBuilder.Append("<?xml version=\"1.0\" encoding=\"utf-8\"?>");
                sbBuilder.Append("<s:Envelope xmlns:s =\"http://schemas.xmlsoap.org/soap/envelope/\">");
                sbBuilder.Append("<s:Body>");
                sbBuilder.Append(" <ServiceEntrance xmlns=\"http://tempuri.org/\" xmlns:i =\"http://www.w3.org/2001/XMLSchema-instance\">");
                sbBuilder.AppendFormat("<appToken>{0}</appToken>", EscapeXml(Common.Current.AccountId));
                sbBuilder.AppendFormat("<appKey>{0}</appKey>", EscapeXml(Common.Current.AccountPassword));
                sbBuilder.AppendFormat("<serviceMethod>{0}</serviceMethod>", "getnewlabel");
                sbBuilder.AppendFormat("<paramsJson>{0}</paramsJson>", EscapeXml(str));
                sbBuilder.Append("</ServiceEntrance>");
                sbBuilder.Append("</s:Body>");
                sbBuilder.Append("</s:Envelope>");
                return sbBuilder.ToString();
            }
        }
    }
}
