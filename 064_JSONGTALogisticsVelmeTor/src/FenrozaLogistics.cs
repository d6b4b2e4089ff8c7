/*
 * Connects one logistics company's web service to the ILogistics2 and ILogistics4 contracts: it
 * submits orders, looks up the tracking number for a package and prints labels. Submission and
 * tracking lookup work the same way. Each builds an XML request with XmlWriter, URL-encodes it
 * into a form field named xml, POSTs it with WebClient to Helper.GetUrl plus an action query, then
 * reads Ack, billid, corpbillid and Error from the XML reply. Batch creation and label printing
 * open dialogs instead, passing along the Company given to the constructor, which also picks the
 * URL and account for each request. Submission failures are reported through the source order's
 * Message rather than thrown.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Web;
using System.Windows;
using System.Xml;
using JSON.GTA.Utilities;

namespace JSON.GTA.Logistics.VelmeTor
{
    class FenrozaLogistics : ILogistics2, ILogistics4
    {
        /// <summary>
        /// The company is kept for the object's lifetime and used for URL and account lookup and as
        /// the dialogs' argument.
        /// </summary>
        public FenrozaLogistics(LogisticsCompany company)
        {
            this.Company = company;
        }

        #region ILogistics 成员

        public LogisticsCompany Company { get; private set; }

        public bool CreateOrders(ReadOnlyCollection<LogisticsOrder2> datas, API.Contract.ShopType type)
        {
            // Batch creation is done by the CreateOrders dialog, and its result is returned
            // unchanged.
            return VelmeTor.CreateOrders.ShowDialog(datas, type, this.Company);
        }

        public LogisticsResult2 QueryLogisticsInfo(LogisticsPackage package, API.Contract.ShopType type)
        {
            //获取账户相关信息
            var client = Helper.GetAccountLDO(this.Company).FirstOrDefault(s => s.IsDefault);

            if (client != null)
            {
                string postData = this.GetQueryData(client, package);


                using (WebClient wc = new WebClient())
                {
                    //设置http请求头
                    wc.Headers[System.Net.HttpRequestHeader.ContentType] = "application/x-www-form-urlencoded";
                    try
                    {
                        //将相应的信息post到wc
                        var reponseData = wc.UploadData(string.Format("{0}{1}", Helper.GetUrl(this.Company), "action=getBillidByCorpBillid"), "POST", Encoding.UTF8.GetBytes(string.Format("xml={0}", HttpUtility.UrlEncode(postData))));

                        string rdata = Encoding.UTF8.GetString(reponseData); //返回即时跟踪的结果数据
                        if (!string.IsNullOrWhiteSpace(rdata))
                        {
                            XmlDocument xmldoc = new XmlDocument();
                            // With no resolver, LoadXml does not fetch external DTDs or entities
                            // that the reply refers to.
                            xmldoc.XmlResolver = null;
                            xmldoc.LoadXml(rdata);
                            // The comparison is exact and case-sensitive, so only an Ack of
                            // exactly "true" counts as success; "True" or " true" goes to the
                            // Error branch.
                            if (string.Compare(xmldoc.GetElementInnerText("Ack"), "true") == 0)
                            {
                                var billid = xmldoc.GetElementInnerText("billid");
                                var corpbillid = xmldoc.GetElementInnerText("corpbillid");
                                // Only the tracking number (first argument) and company bill
                                // number (fifth argument) are filled in; every other result field
                                // stays null.
                                return new LogisticsResult2(billid, null, null, null, corpbillid, null, null, null);

                            }
                            else
                            {
                                throw new Exception(xmldoc.GetElementInnerText("Error"));
                            }
                        }
                        else
                        {
                            throw new Exception("根据公司单号获取追踪单号方法出现未知错误！");
                        }
                    }
                    catch (Exception ex)
                    {
                        // Every failure inside the try is rethrown as a plain Exception carrying
                        // only the message, including the Ack error and empty-reply cases above
                        // and WebClient or XML parse errors.
                        throw new Exception(ex.Message);
                    }
                }
            }
            else
                //没有获取到账号信息
                throw new UnlicensedException("无效的验证信息！");
        }

        /// <summary>
        /// Builds a GetBillidServiceRequest with authtoken, clientid and one corpbillid inside
        /// GetBillidArray, and returns it as a string.
        /// </summary>
        private string GetQueryData(API.Contract.Entity.LogisticsAccount strs, LogisticsPackage package)
        {
            using (StringWriter sw = new StringWriter())
            {
                XmlWriter writer = XmlWriter.Create(sw);
                writer.WriteProcessingInstruction("xml", "version=\"1.0\" encoding=\"utf-8\"");
                writer.WriteStartElement("GetBillidServiceRequest");
                WriteElement(writer, "authtoken", strs.AccountPassword);
                WriteElement(writer, "clientid", strs.AccountId);
                writer.WriteStartElement("GetBillidArray");
                // PostAccountId is sent when it has text, otherwise PackageCode, as in
                // GetPrintLabels.
                if (!string.IsNullOrWhiteSpace(package.PostAccountId))
                    WriteElement(writer, "corpbillid", package.PostAccountId);
                else
                    WriteElement(writer, "corpbillid", package.PackageCode);

                // The first call closes GetBillidArray and the second closes
                // GetBillidServiceRequest.
                writer.WriteEndElement();
                writer.WriteEndElement();
                writer.Flush();
                // The writer is not in a using block, so Close must come before reading sw;
                // otherwise buffered output could be left out of the returned string.
                writer.Close();
                return sw.ToString();
            }
        }

        /// <summary>
        /// Null, empty or whitespace values produce no element at all rather than an empty one. For
        /// example, a blank AccountPassword leaves out authtoken completely.
        /// </summary>
        private void WriteElement(XmlWriter writer, string name, string value)
        {
            if (!string.IsNullOrWhiteSpace(value)) writer.WriteElementString(name, value);
        }

        private string GetElementInnerText(XmlNode rootNode, string xPath)
        {
            var node = rootNode.SelectSingleNode(xPath);
            if (node == null)
                return string.Empty;
            else
                return node.InnerText;
        }

        /// <summary>
        /// Each package contributes one code, chosen the same way as in GetQueryData: PostAccountId
        /// when it has text, otherwise PackageCode. The order of packageList is kept.
        /// </summary>
        public bool GetPrintLabels(LogisticsPackage[] packageList, API.Contract.ShopType type)
        {
            List<string> _packageCodes = new List<string>();
            foreach (var package in packageList)
            {
                if (!string.IsNullOrWhiteSpace(package.PostAccountId))
                    _packageCodes.Add(package.PostAccountId);
                else
                    _packageCodes.Add(package.PackageCode);
            }
            var result = new PrintLabels(_packageCodes.ToArray(), this.Company).ShowDialog();
            // ShowDialog returns bool?, so a dialog closed with false or null both give false.
            return result == true;
        }
        #endregion


        #region IDisposable 成员

        public void Dispose()
        {
        }

        #endregion

        #region ILogistics2 成员

        public LogisticsResult2 SubmitSingle(LogisticsOrder2 order, API.Contract.ShopType shopType)
        {
            // The incoming order is wrapped in a FenrozaOrder, which provides the validation
            // Error, Channel and product list used by submit.
            return submit(new FenrozaOrder(order));
        }

        /// <summary>
        /// Returns the new result only on success. It returns null when the source order is already
        /// submitted, when validation fails, or when the service or network reports an error; in
        /// the last two cases the reason is left in order.Source.Message.
        /// </summary>
        private LogisticsResult2 submit(FenrozaOrder order)
        {
            if (!order.Source.IsSubmited)
            {
                // A non-empty Error means the order failed validation. No request is sent and the
                // text becomes the source message.
                var error = order.Error;
                if (string.IsNullOrWhiteSpace(error))
                {
                    try
                    {
                        // Clears the previous attempt's message, so a leftover failure text cannot
                        // remain after this attempt.
                        order.Source.Message = string.Empty;
                        using (WebClient wc = new WebClient())
                        {
                            string rdata = null;
                            var postData = BuildDataForCreateOrder(order);

                            //设置http请求头
                            wc.Headers[HttpRequestHeader.ContentType] = "application/x-www-form-urlencoded";
                            //将相应的信息post到wc       
                            rdata = Encoding.UTF8.GetString(wc.UploadData(string.Format("{0}{1}", Helper.GetUrl(this.Company), "action=addYBCorder"), "POST", Encoding.UTF8.GetBytes(string.Format("xml={0}", HttpUtility.UrlEncode(postData)))));

                            if (!string.IsNullOrWhiteSpace(rdata))
                            {
                                XmlDocument xd = new XmlDocument();
                                xd.XmlResolver = null;
                                xd.LoadXml(rdata);
                                // Success is detected by the success text appearing anywhere in
                                // Ack, not by an exact match as in QueryLogisticsInfo.
                                if (xd.GetElementInnerText("Ack").Contains("执行成功"))
                                {
                                    var billid = xd.GetElementInnerText("billid");
                                    var corpbillid = xd.GetElementInnerText("corpbillid");
                                    double? weight = 0;
                                    foreach (var product in order.ContainProduct)
                                    {
                                        weight += product.DeclaredValue;
                                    }
                                    // The result stores the tracking number, the channel name, the
                                    // summed value and the company bill number. It is also saved
                                    // on the source order before being returned.
                                    order.Source.NewLogistics = new LogisticsResult2(billid, order.Channel.Name, weight, 0, corpbillid, null, null, null);
                                    //返回物流结果
                                    order.IsSubmitted = true;
                                    order.Source.Message = string.Empty;
                                    return order.Source.NewLogistics;
                                }
                                else
                                {
                                    // The message is built as Ack, then Error, then DefineMessage
                                    // in parentheses when present. With Ack "A", Error "E" and
                                    // DefineMessage "D" it becomes "A E(D)"; without DefineMessage
                                    // it becomes "A E".
                                    order.Source.Message = xd.GetElementInnerText("Ack"); //异常信息
                                    string str = xd.GetElementInnerText("DefineMessage");
                                    if (string.IsNullOrWhiteSpace(str))
                                        order.Source.Message += string.Format(" {0}", xd.GetElementInnerText("Error"));
                                    else
                                        order.Source.Message += string.Format(" {0}({1})", xd.GetElementInnerText("Error"), str);
                                }
                            }
                            else
                            {
                                // This exception, like any from WebClient or LoadXml, is caught
                                // below and only its message is kept on the source order.
                                throw new Exception("提交订单出现未知错误！");
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        //异常信息
                        order.Source.Message = ex.Message;
                    }

                }
                else
                {
                    order.Source.Message = error;
                }
            }

            return null;
        }

        /// <summary>
        /// Builds the CreateAndPreAlertOrderService XML: credentials first, then one order request
        /// holding receiver fields and one DeclareInvoice element per product.
        /// </summary>
        private string BuildDataForCreateOrder(FenrozaOrder order)
        {
            StringBuilder sb = new StringBuilder();
            using (XmlWriter writer = XmlWriter.Create(sb))
            {
                writer.WriteProcessingInstruction("xml", "version=\"1.0\" encoding=\"utf-8\"");
                writer.WriteStartElement("CreateAndPreAlertOrderService");
                //获取登录信息

                var strs = LogisticsClientHelper.Read(Company); //从数据库中读取用户登录信息
                if (strs != null && strs.Length >= 2)
                {
                    WriteElement(writer, "authtoken", strs[1].Trim());
                    WriteElement(writer, "clientid", strs[0].Trim());
                }
                else
                {
                    WriteElement(writer, "authtoken", strs[1].Trim());
                    WriteElement(writer, "clientid", strs[0].Trim());
                }


                writer.WriteStartElement("CreateAndPreAlertOrderRequestArray");
                writer.WriteStartElement("CreateAndPreAlertOrderRequest");


                WriteElement(writer, "billid", order.TrackNumber);
                WriteElement(writer, "refernumb", order.Number);
                WriteElement(writer, "channelid", order.Channel.Id);
                WriteElement(writer, "recname", order.Receiver.Name);
                WriteElement(writer, "recaddr", order.Receiver.Street);
                WriteElement(writer, "recaddr1", order.Receiver.Street1);
                WriteElement(writer, "recaddr2", order.Receiver.Street2);
                WriteElement(writer, "rectel", order.Receiver.Phone);
                WriteElement(writer, "reccorp", order.Receiver.CompanyName);
                //可选
                WriteElement(writer, "recprovince", order.Receiver.State);
                WriteElement(writer, "reccity", order.Receiver.City);
                WriteElement(writer, "recpost", order.Receiver.Postcode);
                WriteElement(writer, "recemail", order.Receiver.Email);
                // A null country leaves out the country element through WriteElement's blank
                // check.
                WriteElement(writer, "country", order.Receiver.Country == null ? null : order.Receiver.Country.Code);
                writer.WriteStartElement("DeclareInvoiceArray");
                //可选

                foreach (FenrozaOrderProduct product in order.ContainProduct)
                {
                    writer.WriteStartElement("DeclareInvoice");
                    WriteElement(writer, "itemcont", product.NameCn);
                    WriteElement(writer, "itemcustoms", product.NameEn);
                    WriteElement(writer, "itempeihuo", product.PeihuoInfo);
                    // Value, count and unit price are formatted with ToString, so they are always
                    // present. Text fields such as HsCode or ImageUrl are left out when blank.
                    WriteElement(writer, "itemvalue", product.DeclaredValue.ToString());
                    WriteElement(writer, "itemnum", product.Count.ToString());
                    WriteElement(writer, "itemprodno", product.HsCode);
                    WriteElement(writer, "itemphnote", product.Remark);
                    WriteElement(writer, "itemunit", product.Unit);
                    WriteElement(writer, "itemsbprice", product.UnitPrice.ToString());
                    WriteElement(writer, "itemimgurl", product.ImageUrl);
                    writer.WriteEndElement();
                }
                // The four calls close, in order, DeclareInvoiceArray,
                // CreateAndPreAlertOrderRequest, CreateAndPreAlertOrderRequestArray and
                // CreateAndPreAlertOrderService.
                writer.WriteEndElement();
                writer.WriteEndElement();
                writer.WriteEndElement();
                writer.WriteEndElement();
                writer.Flush();
                writer.Close();
            }
            return sb.ToString();
        }

        public void SetAccouct(Window owner)
        {
            //无需实现此功能由服务端完成
        }

        #endregion

        #region ILogistics4 成员


        public bool ValidationLogin()
        {
            //此功能不实现
            return true;
        }

        #endregion
    }
}
