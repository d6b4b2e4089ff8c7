/*
 * Carrier client used through ILogistics2. Its constructor sets the static Helper.Company, so
 * every later Helper path and credential lookup refers to this carrier, and the last instance
 * built wins. Order creation is handed to a dialog. Label printing collects tracking numbers,
 * checks the login, posts an XML request signed with the UTC date and an MD5 of the date and
 * secret, and saves a returned PDF. Status queries post a similar signed request and return the
 * dispatch number from the reply.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Xml;
using JSON.GTA.API.Contract;
using JSON.GTA.BLL;
using JSON.GTA.ControlLibrary;
using JSON.GTA.Entity;
using JSON.GTA.Utilities;
using JSON.GTA.BasicLibrary;
using Microsoft.Win32;
using Newtonsoft.Json;

namespace JSON.GTA.Logistics.QUATAVIA
{
    public class QUATAVIALogistics : ILogistics2, IDisposable
    {
        public QUATAVIALogistics(LogisticsCompany company)
        {
            this.Company = company;
            Helper.Company = company;
        }

        public LogisticsCompany Company { get; private set; }

        public bool CreateOrders(ReadOnlyCollection<LogisticsOrder2> datas, ShopType type)
        {
            return CreateOrder.ShowDialog(datas, type);
        }

        /// <summary>
        /// Any exception, from a refused login to server error text, is shown in a dialog and
        /// becomes false; true is returned even when the user cancels the save dialog.
        /// </summary>
        public bool GetPrintLabels(LogisticsPackage[] packageList, ShopType type)
        {
            try
            {
                List<string> list = new List<string>();
                foreach (var t in packageList)
                {
                    // A null tracking number later yields an empty DispatchNumber attribute, since
                    // AppendFormat writes null as empty.
                    list.Add(t.TrackingNumber);
                }
                Print(list.ToArray());
                return true;
            }
            catch (Exception ex)
            {
                MessageBoxHelper.ShowDialogMessage(ex.Message, null);
                return false;
            }
        }
        /// <summary>
        /// 打印面单
        /// </summary>
        /// <param name="trackNums"></param>
        private void Print(string[] trackNums)
        {
            // May open the login dialog; refusing it aborts printing with an exception.
            if (!Helper.ValidationLogin()) { throw new Exception("账户不存在"); }

            using (WebClient webclient = new WebClient())
            {
                byte[] result = null;
                try
                {
                    // The body is a form field named xml_request whose value is the raw XML, not
                    // URL-encoded.
                    webclient.Headers[HttpRequestHeader.ContentType] = "application/x-www-form-urlencoded";
                    result = webclient.UploadData(Helper.PrintUrl, "POST", Encoding.UTF8.GetBytes("xml_request=" + getPrintXmlStr(trackNums)));
                }
                catch (Exception ex)
                {
                    ///发网络请求异常，抛出异常
                    throw new Exception(ex.Message);
                }
                //判断返回的content-type，如果是 application/pdf ，则写入本身，完成打印面单
                if (webclient.ResponseHeaders.GetValues("Content-Type")[0] == "application/pdf")
                {
                    //弹出文件保存框
                    Microsoft.Win32.SaveFileDialog dialog = new Microsoft.Win32.SaveFileDialog();
                    // Reached only when the first Content-Type value is exactly application/pdf;
                    // the dialog defaults to a .pdf file named from the current time.
                    dialog.DefaultExt = "*.pdf";
                    dialog.Filter = "txt files(*.pdf)|*.pdf";
                    dialog.RestoreDirectory = true;
                    dialog.FileName = DateTime.Now.ToString("yyyyMMddhhmmss");
                    // Cancelling the dialog discards the PDF without raising an error.
                    if (dialog.ShowDialog() == true)
                    {
                        using (FileStream fileStream = new FileStream(dialog.FileName, FileMode.Create, FileAccess.Write))
                        {
                            fileStream.Write(result, 0, result.Length);
                        }
                        LogisticsClientHelper.OpenFile(dialog.FileName);
                    }
                }//如果不是PDF类型的返回内容，就直接拿返回值弹出提示框
                else
                {
                    // A non-PDF reply is decoded as UTF-8 and thrown, so GetPrintLabels shows its
                    // text.
                    throw new Exception(Encoding.UTF8.GetString(result));
                }
            }
        }

        private static string getPrintXmlStr(string[] trackNums)
        {
            StringBuilder builder = new StringBuilder(512);
            var sendDatas = Helper.CusIdAndToken();
            builder.Append(@"<?xml version=""1.0"" encoding=""UTF-8""?>");
            builder.AppendFormat(@"<OrdersPrint Date=""{0}"" Account =""{1}"" Secure =""{2}"" OrderCount =""{3}"" >",
                Helper.DateUtcTostring(DateTime.UtcNow), sendDatas[0], Helper.GenMD5(Helper.DateUtcTostring(DateTime.UtcNow) + "&" + sendDatas[1], Encoding.UTF8), trackNums.Length);
            foreach (var data in trackNums)
            {
                builder.AppendFormat(@"<Order DispatchNumber=""{0}"" />", data);
            }
            builder.AppendFormat(@"</OrdersPrint>");
            return builder.ToString();
        }

        public void Dispose()
        {
        }
        #region L

        /// <summary>
        /// Serializes an object with a single TrackingNumber property, for example
        /// {"TrackingNumber":"X1"}.
        /// </summary>
        public string JsonDatas(LogisticsPackage package)
        {
            var jsonDatas = JsonConvert.SerializeObject(
            new
            {
                TrackingNumber = package.TrackingNumber
            });
            return jsonDatas;
        }
        #endregion       
        /// <summary>
        /// 添加 方法中 数据判断;
        /// </summary>
        /// <param name="package"></param>
        /// <returns></returns>
        public LogisticsResult2 QueryLogisticsInfo(LogisticsPackage package, ShopType type)
        {
            // Without a confirmed login, the query throws instead of returning.
            if (Helper.ValidationLogin())
            {
                var datas = Helper.CusIdAndToken();
                using (NewWebClient webclient = new NewWebClient(6000))
                {
                    webclient.Headers["Content-Type"] = "application/x-www-form-urlencoded";
                    StringBuilder builder = new StringBuilder(1024);
                    builder.Append(@"<?xml version=""1.0"" encoding=""UTF-8"" standalone=""yes""?>");
                    // Signed the same way as label printing: Secure is the MD5 of the UTC date, an
                    // ampersand and the secret.
                    builder.AppendFormat(@"<StatusReport  DeveloperKey=""YOUR_DEVELOPER_KEY"" Date= ""{0}"" Account = ""{1}"" Secure = ""{2}"" >"
                        , Helper.DateUtcTostring(DateTime.UtcNow), datas[0], Helper.GenMD5(Helper.DateUtcTostring(DateTime.UtcNow) + "&" + datas[1], Encoding.UTF8));
                    builder.AppendFormat(@"<Order DispatchNumber=""{0}"">", package.TrackingNumber);
                    builder.Append("</Order></StatusReport>");

                    // HostUri lets appSettings redirect this host too; the reply is decoded as
                    // UTF-8 and parsed as XML.
                    var reqPost = Encoding.UTF8.GetString(webclient.UploadData(Helper.HostUri("https://integration.cdek.ru/status_report_h.php"), "POST", Encoding.UTF8.GetBytes("xml_request=" + builder.ToString())));

                    XmlDocument xmlDoc = new XmlDocument();
                    xmlDoc.XmlResolver = null;
                    xmlDoc.LoadXml(reqPost);
                    XmlNodeList nodeList = xmlDoc.GetElementsByTagName("Order");

                    string OrderNum = string.Empty;
                    string errorStr = string.Empty;
                    #region  判断一级节点是否 存在
                    // No Order element means an unrecognized reply, and its raw text becomes the
                    // exception message.
                    if (nodeList == null || nodeList.Count < 1)
                    {
                        throw new Exception(reqPost);
                    }
                    #endregion
                    // Both branches leave the loop, so only the first Order element counts: if it
                    // has a DispatchNumber attribute, that value is kept; otherwise its Msg
                    // becomes the error.
                    foreach (XmlNode node in nodeList)
                    {
                        if (null != node.Attributes["DispatchNumber"])
                        {
                            OrderNum = node.GetAttributeValue(@"DispatchNumber");
                            break;
                        }
                        var valueStr = node.GetAttributeValue(@"Msg");
                        // Removes letter=digits tokens before translation, so "Code=12 Not found"
                        // becomes " Not found".
                        var keyValue = System.Text.RegularExpressions.Regex.Replace(valueStr, @"[a-zA-Z]+=[0-9]+", "");
                        ////////物流信息不足
                        var translatedMessage = new TranslatorBLL().Translate(keyValue, false);
                        errorStr += @"" + translatedMessage + "\r\n";
                        throw new Exception(errorStr);
                    }

                    #region   数据发送 逻辑判断
                    if (!string.IsNullOrWhiteSpace(reqPost))
                    {
                        string trackingNum = string.Empty;
                        // The dispatch number is passed as the first constructor argument, with an
                        // empty second argument and the package's PostAccountId.
                        string message = OrderNum;
                        // A success message box is shown before the result is returned.
                        MessageBoxHelper.ShowMessage(@"获取成功");
                        return new LogisticsResult2(message, trackingNum, null, null, package.PostAccountId, null, null, null);
                    }
                    else
                    {
                        //该订单号在货代系统中还不存在运单号,无法获取
                        throw new Exception(string.Format("该订单号({0})在货代系统中还不存在运单号,无法获取!", package.PostAccountId));
                    }
                    #endregion
                }
            }
            else
            {
                throw new Exception(@"请先登录后，再更新物流信息！");
            }
        }
    }
}
